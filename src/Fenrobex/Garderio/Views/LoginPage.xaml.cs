/*
 * Builds the login page from compiled XAML and moves focus to the confirm button once password
 * entry is completed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseContentPage
    {
        public LoginPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();

                // Subscribed only after InitializeComponent, which assigns the XAML-named
                // entryPass field.
                entryPass.Completed += (sender, args) =>
                {
                    btnConfirm.Focus();
                };

            }, true);
        }

    }
}
