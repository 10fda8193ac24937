/*
 * Code-behind for a page whose constructor builds its compiled XAML layout inside
 * App.ExecuteInTryCatch, with endSessionOnError set to true.
 */
namespace Fenrobex.Garderio.Views
{
    using Services;
    using ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstPage : BaseContentPage
    {
        public FirstPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();

            }, endSessionOnError: true);
        }
    }
}
