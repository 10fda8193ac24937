/*
 * Gives every view model the Title and IsBusy properties the pages bind to and the navigation
 * service passed in at construction. It also offers shared steps: a data-connection check, a check
 * that the server still supports this app version, and a dialog showing the general conditions
 * text. Server calls run on worker threads through Task.Run, and their failures go to the
 * exception service.
 */
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Services;
using GalaSoft.MvvmLight;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;

namespace Fenrobex.Garderio.ViewModels
{
    public class BaseViewModel : ViewModelBase
    {
        protected readonly IAppNavigationService navigationService;

        string _title = string.Empty;
        public string Title
        {
            get => _title;
            set => Set(nameof(Title), ref _title, value);
        }

        /// <summary>
        /// Set raises PropertyChanged only when the value changes; the derived view models use
        /// IsBusy both as a progress flag and as a guard against running a command twice.
        /// </summary>
        bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => Set(nameof(IsBusy), ref _isBusy, value);
        }

        public BaseViewModel(IAppNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Runs each time the page appears, with the parameter the page was opened with.
        /// </summary>
        public virtual Task Initialize(object parameter = null)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the platform's data-connection state; with showAlert, the alert is started but
        /// not awaited, so the method stays synchronous and returns false at once.
        /// </summary>
        public bool CheckInternetConnection(bool showAlert = false)
        {
            var connected = SvcLocator.PlatformUtils.HasDataConnection();
            if (!connected && showAlert)
                _ = SvcLocator.DialogService.DisplayAlert("Napaka", "Preverite internetno povezavo", "V redu");

            return connected;
        }

        /// <summary>
        /// False when the server no longer supports this version of the application or the check
        /// fails; without an answer from the server the version counts as supported.
        /// </summary>
        public async Task<bool> CheckClientVersion(bool showAlert)
        {
            try
            {
                var platform = SvcLocator.PlatformUtils;
                // The version and build number go into one VersionInfo, which is compared with the
                // server's minimum and also printed in the alert.
                var appVersion = new VersionInfo(platform.GetAppVersion(), platform.GetBuildNumber());

                var support = await Task.Run(() => SvcLocator.MobileAPI.GetClientVersion(Xamarin.Forms.Device.RuntimePlatform,
                    appVersion.Version, appVersion.BuildNo.ToString(), platform.GetBuildDate()));

                // A null answer, or a minimum that IsNewerThan does not report as newer, returns
                // true with no alert.
                if (support == null || !support.MinimumVersion.IsNewerThan(appVersion))
                    return true;

                if (showAlert)
                    await SvcLocator.DialogService.DisplayAlert("Različica", $"Različica aplikacije {appVersion} ni več podprta. Najnižja podprta različica je {support.MinimumVersion}, zadnja {support.CurrentVersion}. Prosimo, posodobite aplikacijo.", "V redu");

                return false;
            }
            catch (Exception ex)
            {
                // On failure, showAlert is passed on as well, and the version counts as
                // unsupported.
                await SvcLocator.ExceptionService.HandleException(ex, showAlert);
                return false;
            }
        }

        /// <summary>
        /// Shows the legal notice text read from the server.
        /// </summary>
        protected async Task ShowGeneralConditions()
        {
            try
            {
                var text = await Task.Run(() => SvcLocator.MobileAPI.GetLegalNoticeText());
                await SvcLocator.DialogService.DisplayAlert("Splošni pogoji", text, "Zapri");
            }
            catch (Exception ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
            }
        }
    }
}
