/*
 * A Label subclass with its own compiled XAML markup, which the constructor loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppTitleViewLabel : Label
    {
        public AppTitleViewLabel ()
		{
            // InitializeComponent runs inside App.ExecuteInTryCatch with the flag set to true.
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
