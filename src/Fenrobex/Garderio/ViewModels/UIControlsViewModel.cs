/*
 * Page view model that only sets the page title and has no commands or state of its own.
 */
using Mobile.Interfaces.Navigation;

namespace Fenrobex.Garderio.ViewModels
{
    public class UIControlsViewModel : BaseViewModel
    {
        public UIControlsViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = "UI KONTROLE";
        }
    }
}
