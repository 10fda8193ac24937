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
                InitializeComponent();

                entryPassOld.Completed += (e, a) => entryPass1.Focus();
                entryPass1.Completed += (e, a) => entryPass2.Focus();
                // On the last field, Completed only moves focus to the button; the change itself
                // runs through ChangeCommand, bound as both ReturnCommand and the button's
                // Command.
                entryPass2.Completed += (e, a) => btnConfirm.Focus();
            }, true);
        }

        protected override void OnDisappearing()
        {
            // ViewModel comes from the shared locator, so cleanup runs whenever the page
            // disappears.
            ViewModel.Cleanup();

            base.OnDisappearing();
        }
    }
}
