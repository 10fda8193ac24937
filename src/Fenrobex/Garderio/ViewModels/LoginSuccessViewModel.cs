/*
 * Confirmation page after login: it shows the login response and lets the user open the general
 * conditions. ContinueCommand starts the session only once the conditions are ticked.
 * AreConditionsAccepted drives the command's CanExecute, and Cleanup clears it so the next visit
 * starts unticked.
 */
using Fenrobex.Garderio.Models;
using Mobile.Interfaces.Navigation;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    /// <summary>
    /// Shows who logged in; the session starts once the general conditions are accepted.
    /// </summary>
    public class LoginSuccessViewModel : BaseViewModel
    {
        LoginResponse _loginData;
        public LoginResponse LoginData
        {
            get => _loginData;
            set => Set(nameof(LoginData), ref _loginData, value);
        }

        public string ConditionsText { get; } = "Strinjam se s splošnimi pogoji uporabe.";

        bool _areConditionsAccepted;
        public bool AreConditionsAccepted
        {
            get => _areConditionsAccepted;
            set
            {
                // ChangeCanExecute runs only when Set reports a change, and makes bound controls
                // query the predicate again to enable or disable the button.
                if (Set(nameof(AreConditionsAccepted), ref _areConditionsAccepted, value))
                    (ContinueCommand as Command).ChangeCanExecute();
            }
        }

        public ICommand ShowGeneralConditionsCommand { get; }
        public ICommand ContinueCommand { get; }

        public LoginSuccessViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            ShowGeneralConditionsCommand = new Command(async () => await ShowGeneralConditions());
            // The predicate ignores its parameter and reads only AreConditionsAccepted.
            ContinueCommand = new Command(ContinueCommand_OnExecuteAsync, obj => AreConditionsAccepted);
        }

        /// <summary>
        /// Without a parameter the page shows the login data of the current profile.
        /// </summary>
        public override Task Initialize(object parameter = null)
        {
            // The as cast yields null for any parameter that is not a LoginResponse, so such
            // parameters also fall back to the profile's data.
            LoginData = parameter as LoginResponse ?? App.UserProfileData.LoginData;

            return base.Initialize(parameter);
        }

        private async void ContinueCommand_OnExecuteAsync(object obj)
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // No catch here: an exception from StartSession is not handled by this method, but
                // finally still clears IsBusy.
                await App.UserProfileData.StartSession();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void Cleanup()
        {
            // Goes through the setter, so the Continue command's CanExecute is refreshed as well.
            AreConditionsAccepted = false;
            base.Cleanup();
        }
    }
}
