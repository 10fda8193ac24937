/*
 * A Label subclass whose look is set by its paired XAML; that markup is compiled at build time and
 * loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppTitleViewGarderioLabel : Label
    {
		public AppTitleViewGarderioLabel ()
		{
            // The markup is loaded through App.ExecuteInTryCatch with true, not by calling
            // InitializeComponent directly.
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
