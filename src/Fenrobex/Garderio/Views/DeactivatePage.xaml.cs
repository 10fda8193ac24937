/*
 * Compiled XAML page whose constructor loads its layout through App.ExecuteInTryCatch with the
 * flag true, the same way ContactDataPage does.
 */
using Fenrobex.Garderio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class DeactivatePage : BaseContentPage
	{
		public DeactivatePage ()
		{
            App.ExecuteInTryCatch(() => 
            {
                InitializeComponent();
            }, true);
		}
	}
}
