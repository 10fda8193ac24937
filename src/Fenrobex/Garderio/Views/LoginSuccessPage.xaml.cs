/*
 * Builds the post-login page within App.ExecuteInTryCatch and passes the received login response
 * to the base page as its view-model parameter.
 */
using Fenrobex.Garderio.Models;
using Fenrobex.Garderio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginSuccessPage : BaseContentPage
    {
        /// <summary>
        /// Yields null when the binding context is unset or another type, because of the as cast.
        /// </summary>
        public LoginSuccessViewModel ViewModel => this.BindingContext as LoginSuccessViewModel;

        public LoginSuccessPage(LoginResponse loginData)
        {
            App.ExecuteInTryCatch(() => 
            {
                InitializeComponent();

                this.ParameterForViewModel = loginData;
            }, true);
        }
    }
}
