/*
 * Fills the About page with the app version and, when a data connection exists, the Mobile API
 * version from the server; Initialize holds IsBusy for its whole run and hands any failure to the
 * exception service.
 */
using Fenrobex.Garderio.Services;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;

namespace Fenrobex.Garderio.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        string _mobileAPIVersion;
        public string MobileAPIVersion
        {
            get => _mobileAPIVersion;
            set => Set(nameof(MobileAPIVersion), ref _mobileAPIVersion, value);
        }

        string _appVersion;
        public string AppVersion
        {
            get => _appVersion;
            set => Set(nameof(AppVersion), ref _appVersion, value);
        }

        public AboutViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "O PROGRAMU";
        }

        public override async Task Initialize(object parameter = null)
        {
            try
            {
                IsBusy = true;
                AppVersion = SvcLocator.PlatformUtils.GetAppVersionWithBuild();

                // Offline, the API version stays unset and no alert is shown, because showAlert
                // defaults to false; the server call runs on a worker thread through Task.Run.
                if (CheckInternetConnection())
                    MobileAPIVersion = await Task.Run(() => SvcLocator.MobileAPI.GetAPIVersion());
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
