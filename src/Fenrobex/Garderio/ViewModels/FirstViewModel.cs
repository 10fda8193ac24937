/*
 * Start page view model whose only work is setting the page title to the application title.
 */
using Mobile.Interfaces.Navigation;

namespace Fenrobex.Garderio.ViewModels
{
    public class FirstViewModel : BaseViewModel
    {
        public FirstViewModel(IAppNavigationService navigationService) : base(navigationService)
        {
            Title = Consts.ApplicationTitle;
        }
    }
}
