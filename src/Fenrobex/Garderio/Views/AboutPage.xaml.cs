/*
 * Code-behind for a XAML content page whose constructor loads its compiled layout through
 * App.ExecuteInTryCatch, passing true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : BaseContentPage
    {
        public AboutPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
