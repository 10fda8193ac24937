/*
 * Collects a new password twice during activation and keeps the continue command disabled until
 * both entries are non-blank and at least eight characters long. On continue, it sets the password
 * as the PIN through the mobile API and stores the API info and service URL in settings. It then
 * logs in with the password and passes the login response to the success page. An activity monitor
 * started in Initialize ends the session and shows an alert if it fires first. The monitor is
 * stopped once login succeeds.
 */
using Microsoft.AppCenter.Analytics;
using Mobile.Interfaces.Navigation;
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.MobileAPI.Utils;
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.Services;
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ActivationEnterPasswordViewModel : BaseViewModel
    {
        private string _pass1;
        private string _pass2;

        public string Pass1
        {
            get
            {
                return _pass1;
            }
            set
            {
                // Set reports whether the value changed, and only then is CanExecute re-queried,
                // so the button state follows each edit of either field.
                bool changed = Set("Pass1", ref _pass1, value, false);
                if (changed)
                {
                    (ContinueCommand as Command).ChangeCanExecute();
                }
            }
        }

        public string Pass2
        {
            get
            {
                return _pass2;
            }
            set
            {
                bool changed = Set("Pass2", ref _pass2, value, false);
                if (changed)
                {
                    (ContinueCommand as Command).ChangeCanExecute();
                }
            }
        }

        public ICommand ContinueCommand { get; }

        public ActivationEnterPasswordViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            // ValidateInput is both the CanExecute predicate and the first check inside the
            // handler.
            ContinueCommand = new Command(ContinueCommand_OnExecuteAsync, obj => ValidateInput());
        }

        public override Task Initialize(object parameter = null)
        {
            InitActivityMonitorForPasswordEntry();

            return base.Initialize(parameter);
        }

        private void InitActivityMonitorForPasswordEntry()
        {
            // The callback switches to the main thread before ending the session and showing the
            // alert, because the monitor may fire it from another thread.
            SvcLocator.ActivityMonitor.Init(180000, () =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.UserProfileData.EndSession(false);

                    await SvcLocator.DialogService.DisplayAlert("Aktivacija", "Časovna omejitev za vnos gesla je potekla. Prosimo ponovite postopek aktivacije.", "OK");
                });
            });
            SvcLocator.ActivityMonitor.Start();
        }

        private async void ContinueCommand_OnExecuteAsync(Object obj)
        {
            // A second tap during a running attempt is ignored; the finally block resets IsBusy on
            // every exit path.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                if (!ValidateInput())
                {
                    throw new Exception("Prosim vpišite vse podatke!");
                }

                // For example, "abcdefgh" and "abcdefgH" both pass ValidateInput but are rejected
                // here.
                if (Pass1 != Pass2)
                {
                    throw new Exception("Gesli se ne ujemata!");
                }

                // Returning here still runs finally, so IsBusy is cleared and the monitor keeps
                // running.
                if (!CheckInternetConnection(true))
                    return;

                // The blocking API calls run on the thread pool so the UI thread stays responsive
                // while awaiting them.
                await Task.Run(() => { return SvcLocator.MobileAPI.SetPIN("", Pass1); });
                MobileAPIInfo info = SvcLocator.MobileAPI.GetAPIInfo();

                SvcLocator.SettingService.SetEncrypted(SettingName.MobileAPISettings.ToString(), Pass1, info);
                SvcLocator.SettingService.Set(SettingName.MobileWSAddress.ToString(), info.url);

                ResponseValue resp = await Task.Run(() => { return SvcLocator.MobileAPI.SessionLogin_GetCookie(Pass1); });

                // Both fields are cleared after login; each setter re-queries CanExecute, so the
                // button disables again.
                Pass1 = "";
                Pass2 = "";

                // The time limit is for entering the password only; it is over once logged in.
                SvcLocator.ActivityMonitor.Stop();

                // If any earlier step throws, control jumps to the catch blocks, so the monitor is
                // left running and no navigation happens.
                LoginResponse loginResponse = MobileAPIMapper.ToLoginResponse(resp);

                App.UserProfileData.SetLoginData(loginResponse);

                Analytics.TrackEvent("User.Activation.EnterPassword.OK");

                await navigationService.NavigateTo(AppPages.LoginSuccessPage, loginResponse);
            }
            catch (ExceptionMessage ex)
            {
                await SvcLocator.ExceptionService.HandleException(ex);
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

        private bool ValidateInput()
        {

            // For example, a seven-character entry such as "1234567" fails here even if both
            // fields match.
            if (string.IsNullOrWhiteSpace(Pass1) || string.IsNullOrWhiteSpace(Pass2))
                return false;

            if (Pass1.Length < 8 || Pass2.Length < 8)
                return false;


            return true;
        }

        public override void Cleanup()
        {
            // The passwords are cleared before base cleanup runs.
            Pass1 = "";
            Pass2 = "";
            base.Cleanup();
        }
    }
}
