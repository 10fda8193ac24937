using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppFlexActivityIndicator : FlexLayout
    {
        public AppFlexActivityIndicator()
        {
            App.ExecuteInTryCatch(() =>
            {
                // Shown over the page, and blocking its touches, while the inherited
                // BindingContext's IsBusy is true.
                InitializeComponent();
            }, true);
        }
    }
}
