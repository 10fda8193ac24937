/*
 * Base page that, whenever it appears, awaits its view model's Initialize with the
 * constructor-supplied parameter and then calls the base OnAppearing. Subclasses can turn
 * initialization off through IsViewModelInitOnAppearingEnabled. Errors are wrapped with the page's
 * name and passed to the exception service.
 */
using Fenrobex.Garderio.Extensions;
using Fenrobex.Garderio.Services;
using Fenrobex.Garderio.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenrobex.Garderio.Views
{
    public class BaseContentPage : ContentPage
    {
        public object ParameterForViewModel { get; protected set; }

        public BaseViewModel ViewModel => BindingContext as BaseViewModel;

        public bool IsViewModelInitOnAppearingEnabled { get; protected set; } = true;

        public BaseContentPage()
        {

        }

        public BaseContentPage(object parameterForViewModel)
        {
            ParameterForViewModel = parameterForViewModel;
        }

        /// <summary>
        /// Because this override is async void, nothing awaits it, so its failures are caught here
        /// rather than reaching a caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                if (IsViewModelInitOnAppearingEnabled)
                {
                    await (ViewModel?.Initialize(ParameterForViewModel) ?? Task.CompletedTask);
                }
                
                base.OnAppearing();

            }
            catch (System.Exception e)
            {
                await SvcLocator.ExceptionService.HandleException(new System.Exception(this.ToString() + " :OnAppearing: " + e.Message, e), true, true);
            }
        }       
    }
}
