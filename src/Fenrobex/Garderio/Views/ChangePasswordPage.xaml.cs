/*
 * Code-behind for a password-change page that builds its XAML, moves focus through the fields as
 * each one is completed, and cleans up its view model when the page disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : BaseContentPage
    {
        public ChangePasswordPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                // Must run before the handlers below, because the named controls they use are
                // assigned here.
                InitializeComponent();

                // Completing a field focuses the next one: old password, then new password, then
                // its repeat, then the confirm button.
                entryPassOld.Completed += (sender, args) => entryPass1.Focus();
                entryPass1.Completed += (sender, args) => entryPass2.Focus();
                entryPass2.Completed += (sender, args) => btnConfirm.Focus();
            }, true);
        }

        protected override void OnDisappearing()
        {
            ViewModel.Cleanup();

            base.OnDisappearing();
        }
    }
}
