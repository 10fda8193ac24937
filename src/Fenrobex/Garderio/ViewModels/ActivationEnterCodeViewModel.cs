/*
 * Lets the user type an activation code and submit it once it passes a length check.
 * ContinueCommand's can-execute state is tied to ValidateInput, and the ActivationCode setter
 * re-queries it on every real change. On submit, the code goes to MobileAPI.CheckActivationCode on
 * a background thread, then the field is cleared and the app moves to the password page.
 * Initialize separately schedules a client version check; if that check fails, it clears the
 * stored MobileWSAddress setting and ends the session.
 */
using GalaSoft.MvvmLight.Helpers;
using Microsoft.AppCenter.Analytics;
using Mobile.Core.Exceptions;
using Mobile.Interfaces.Navigation;
using Fenrobex.Garderio.Enums;
using Fenrobex.Garderio.Services;
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class ActivationEnterCodeViewModel : BaseViewModel
    {
        private string _activationCode;

        public ICommand ContinueCommand { get; }

        public string ActivationCode
        {
            get
            {
                return _activationCode;
            }
            set
            {
                // Set returns true only when the new value differs, so ChangeCanExecute runs only
                // on real edits and the button tracks ValidateInput.
                bool changed = Set("ActivationCode", ref _activationCode, value, false);
                if (changed)
                {
                    (ContinueCommand as Command).ChangeCanExecute();
                }
            }
        }

        public ActivationEnterCodeViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            // The can-execute delegate ignores its argument and depends only on the current
            // ActivationCode.
            ContinueCommand = new Command(ContinueCommand_OnExecuteAsync, obj => ValidateInput());
        }

        public override Task Initialize(object parameter = null)
        {
            // The check is posted to the main thread and not awaited, so Initialize returns base's
            // task before the version result is known.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CheckClientVersion(true);
                if (!result)
                {
                    SvcLocator.SettingService.Set(SettingName.MobileWSAddress.ToString(), "");
                    await App.UserProfileData.EndSession(false);
                }
            });

            return base.Initialize(parameter);
        }

        private async void ContinueCommand_OnExecuteAsync(Object obj)
        {
            // The IsBusy guard drops repeated taps while a submission is running; finally always
            // resets it, including on the early return below.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                if (!CheckInternetConnection(true))
                    return;

                // The call's return value is discarded, so only an exception stops the flow; it
                // skips the clear and navigation and goes to HandleException.
                await Task.Run(() => { return SvcLocator.MobileAPI.CheckActivationCode(ActivationCode); });

                // Clearing the code also disables ContinueCommand through the setter.
                ActivationCode = "";

                Analytics.TrackEvent("User.Activation.EnterCode.OK");

                await navigationService.NavigateTo(AppPages.ActivationEnterPasswordPage);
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
            if (string.IsNullOrWhiteSpace(ActivationCode))
                return false;

            // For example, "12345" is rejected and "123456" is accepted; a non-blank code with
            // spaces still counts them toward the length.
            if (ActivationCode.Length < 6)
                return false;

            return true;
        }

        public override void Cleanup()
        {
            // Clearing here leaves no earlier code in the field when the page is reused.
            ActivationCode = "";
            base.Cleanup();
        }
    }
}
