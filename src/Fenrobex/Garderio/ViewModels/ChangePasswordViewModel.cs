/*
 * Changes the password in a fixed order: it validates the three fields, proves the old password by
 * decrypting the stored API settings with it, checks the connection, calls SetPIN on the server,
 * and then re-encrypts the local settings. It clears the fields and navigates back only after all
 * of these succeed. IsBusy blocks a second run, and every failure ends in the exception service.
 */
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
    /// Sets a new password on the server and re-encrypts the stored API settings with it.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel
    {
        string _oldPass;
        public string OldPass
        {
            get => _oldPass;
            set => Set(nameof(OldPass), ref _oldPass, value);
        }

        string _newPass1;
        public string NewPass1
        {
            get => _newPass1;
            set => Set(nameof(NewPass1), ref _newPass1, value);
        }

        string _newPass2;
        public string NewPass2
        {
            get => _newPass2;
            set => Set(nameof(NewPass2), ref _newPass2, value);
        }

        public ICommand ChangeCommand { get; }

        public ChangePasswordViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "MENJAVA GESLA";
            ChangeCommand = new Command(ChangeCommand_OnExecuteAsync);
        }

        /// <summary>
        /// async void because Command takes an Action; every error is caught inside, since an
        /// exception escaping an async void handler cannot be observed by the caller.
        /// </summary>
        private async void ChangeCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                // The same rules as at activation: every field filled, at least 8 characters.
                if (string.IsNullOrWhiteSpace(OldPass) || string.IsNullOrWhiteSpace(NewPass1) || string.IsNullOrWhiteSpace(NewPass2)
                    || NewPass1.Length < 8 || NewPass2.Length < 8)
                    throw new Exception("Prosim vpišite vse podatke!");

                // Checked after the length rule, so the mismatch message appears only when both
                // new passwords are filled and long enough.
                if (NewPass1 != NewPass2)
                    throw new Exception("Gesli se ne ujemata!");

                // A wrong old password fails here, before anything is changed.
                SvcLocator.SettingService.GetDecrypted<MobileAPIInfo>(SettingName.MobileAPISettings.ToString(), OldPass);

                // Checked after the local password test, so a wrong old password is reported even
                // offline; returning here still runs finally, which clears IsBusy.
                if (!CheckInternetConnection(true))
                    return;

                // Local copies are taken before Task.Run, so the worker uses the values as they
                // were when the command ran, even if the bound fields change meanwhile.
                string oldPass = OldPass, newPass = NewPass1;
                await Task.Run(() => SvcLocator.MobileAPI.SetPIN(oldPass, newPass));
                // Runs only after the server has accepted the change; if SetPIN throws, the stored
                // settings stay encrypted with the old password.
                SvcLocator.SettingService.ChangePassword<MobileAPIInfo>(SettingName.MobileAPISettings.ToString(), oldPass, newPass);

                Cleanup();
                Analytics.TrackEvent("User.ChangePassword.OK");

                await SvcLocator.DialogService.DisplayAlert(Title, "Geslo je uspešno spremenjeno.", "Zapri");
                await navigationService.GoBack();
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

        /// <summary>
        /// Called after a successful change so the bound password fields are emptied before the
        /// base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            OldPass = "";
            NewPass1 = "";
            NewPass2 = "";
            base.Cleanup();
        }
    }
}
