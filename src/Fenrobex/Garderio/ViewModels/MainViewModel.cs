/*
 * Main page view model with no state or commands beyond those of BaseViewModel.
 */
using Mobile.Interfaces.Navigation;

namespace Fenrobex.Garderio.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
        }
    }
}
