/*
 * Builds the page inside App.ExecuteInTryCatch and chains the entries' Completed events, so
 * finishing the first password moves focus to the second and finishing the second moves focus to
 * the confirm button.
 */
using Fenrobex.Garderio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationEnterPasswordPage : BaseContentPage
    {
        public ActivationEnterPasswordPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();

                entryPass1.Completed += (sender, args) => entryPass2.Focus();
                entryPass2.Completed += (sender, args) => btnConfirm.Focus();
            }, true);
        }
    }
}
