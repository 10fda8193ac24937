/*
 * Shared download flow for pages that fetch one file from the server. A derived class supplies
 * GetFile and may block downloads through CanDownload, and DownloadCommand does the rest. The
 * command skips when busy or blocked and checks the connection. It then reads the session cookie
 * on the UI thread, runs GetFile on a worker thread and hands the name and bytes to the file
 * helper. Failures go to the exception service, and IsBusy is cleared on every path.
 */
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Services;
using Mobile.Core.Files;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Common part of the pages that download a file from the server, save it and open it.
    /// </summary>
    public abstract class FileDownloadViewModel : BaseViewModel
    {
        // Kept as a field: the helper waits for the save location as a message subscriber.
        private readonly FileHelper _fileHelper = new FileHelper();

        /// <summary>
        /// Raises change notification through Set; PrintPDFViewModel fills it from the server and
        /// returns it as its CanDownload.
        /// </summary>
        bool _isAnnualPayment;
        public bool IsAnnualPayment
        {
            get => _isAnnualPayment;
            set => Set(nameof(IsAnnualPayment), ref _isAnnualPayment, value);
        }

        public ICommand DownloadCommand { get; }

        protected FileDownloadViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            DownloadCommand = new Command(DownloadCommand_OnExecuteAsync);
        }

        protected virtual bool CanDownload => true;

        /// <summary>
        /// Called inside Task.Run, off the UI thread, so the cookie is read beforehand and passed
        /// in.
        /// </summary>
        protected abstract FileData GetFile(string cookie);

        private async void DownloadCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy || !CanDownload)
                return;

            try
            {
                IsBusy = true;

                // The return inside try still runs finally, so IsBusy is reset when offline.
                if (!CheckInternetConnection(true))
                    return;

                var cookie = App.UserProfileData.Cookie;
                var file = await Task.Run(() => GetFile(cookie));

                _fileHelper.SaveAndOpenFile(file.file_name, file.file_data);
            }
            catch (Exception ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
