/*
 * Content page whose constructor only loads its XAML layout, wrapped in App.ExecuteInTryCatch.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    public partial class PrintPDFPage : BaseContentPage
    {
        public PrintPDFPage()
        {
			App.ExecuteInTryCatch(() =>
			{
				InitializeComponent();
			}, true);
        }
    }
}
