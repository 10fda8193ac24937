/*
 * Code-behind for a compiled XAML page derived from BaseContentPage; its constructor builds the
 * XAML controls only inside App.ExecuteInTryCatch, passing true.
 */
using Fenrobex.Garderio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class ContactDataPage : BaseContentPage
	{
		public ContactDataPage ()
		{

            App.ExecuteInTryCatch(() => 
            {
                InitializeComponent ();
            }, true);
		}
	}
}
