using Mobile.Interfaces.Navigation;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenrobex.Garderio.ViewModels
{
    public class LogoutViewModel : BaseViewModel
    {
        public ICommand LogoutCommand { get; }

        public LogoutViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "ODJAVA";
            // Ending the session rebuilds the navigation, which opens the login page.
            LogoutCommand = new Command(async () => await App.UserProfileData.EndSession());
        }
    }
}
