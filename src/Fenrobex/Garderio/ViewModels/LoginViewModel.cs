/*
 * Logs in on an activated device: the entered password decrypts the stored API settings, which
 * initialise the API client, and the same password fetches a session cookie. The response is
 * mapped, stored in the user profile and passed to the confirmation page. Any failure, an empty or
 * wrong password included, goes to the exception service, and IsBusy blocks a second tap while the
 * call runs.
 */
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.MobileAPI.Utils;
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
    /// Login on an activated device: the password opens the stored API settings and logs in.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        string _pin;
        public string PIN
        {
            get => _pin;
            set => Set(nameof(PIN), ref _pin, value);
        }

        public ICommand LoginCommand { get; }

        public LoginViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            LoginCommand = new Command(LoginCommand_OnExecuteAsync);
        }

        private async void LoginCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // The message reaches the user through the exception service in the catch below.
                if (string.IsNullOrWhiteSpace(PIN))
                    throw new Exception("Prosim vpišite geslo!");

                // A wrong password fails to decrypt the settings ("Napačno geslo!").
                var info = SvcLocator.SettingService.GetDecrypted<MobileAPIInfo>(SettingName.MobileAPISettings.ToString(), PIN);

                // Decryption comes before this check, so a wrong password is reported even when
                // offline.
                if (!CheckInternetConnection(true))
                    return;

                SvcLocator.MobileAPI.Init(info);

                // Copied to a local so the worker thread uses the value as it was when the login
                // started, not one the binding changes meanwhile.
                var pin = PIN;
                ResponseValue resp = await Task.Run(() => SvcLocator.MobileAPI.SessionLogin_GetCookie(pin));

                // Cleared only after a successful call; when login fails, the typed value stays in
                // the field.
                PIN = "";

                var loginResponse = MobileAPIMapper.ToLoginResponse(resp);
                App.UserProfileData.SetLoginData(loginResponse);

                Analytics.TrackEvent("User.Login.OK");

                // Passing loginResponse makes LoginSuccessViewModel.Initialize use it instead of
                // falling back to the profile.
                await navigationService.NavigateTo(AppPages.LoginSuccessPage, loginResponse);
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

        public override void Cleanup()
        {
            // Clears the password when the locator resets the view models.
            PIN = "";
            base.Cleanup();
        }
    }
}
