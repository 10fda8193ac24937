using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
using Microsoft.AppCenter.Analytics;
using Mobile.Interfaces.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Unregisters the device and forgets its API settings, so the app starts with activation.
    /// </summary>
    public class DeactivateViewModel : BaseViewModel
    {
        public ICommand DeactivateCommand { get; }

        public DeactivateViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "DEAKTIVACIJA";
            DeactivateCommand = new Command(DeactivateCommand_OnExecuteAsync);
        }

        private async void DeactivateCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // The server is told only while a session is open; the cookie proves the device.
                var cookie = App.UserProfileData.Cookie;
                if (!string.IsNullOrEmpty(cookie))
                    await Task.Run(() => SvcLocator.MobileAPI.UnregisterDevice(cookie));

                // The unregistered device's session is gone on the server: no logout is sent for it.
                App.UserProfileData.Reset();

                SvcLocator.SettingService.Remove(SettingName.MobileAPISettings.ToString());
                SvcLocator.SettingService.Remove(SettingName.MobileWSAddress.ToString());

                Analytics.TrackEvent("User.Deactivate.OK");

                await App.UserProfileData.EndSession();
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
