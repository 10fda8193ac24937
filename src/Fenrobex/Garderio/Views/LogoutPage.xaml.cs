/*
 * Builds the page's compiled XAML layout inside App.ExecuteInTryCatch with endSessionOnError set
 * to true; the page defines nothing else.
 */
namespace Fenrobex.Garderio.Views
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPage : BaseContentPage
    {
        public LogoutPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, endSessionOnError: true);
        }
    }
}
