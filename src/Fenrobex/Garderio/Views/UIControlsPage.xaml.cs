/*
 * Code-behind for a XAML page compiled at build time; its constructor only builds the controls
 * declared in the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenrobex.Garderio.Controls;
using Fenrobex.Garderio.ViewModels;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UIControlsPage : BaseContentPage
    {
        public UIControlsPage()
        {
            // Loading the XAML runs inside App.ExecuteInTryCatch, with true as its second
            // argument.
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
