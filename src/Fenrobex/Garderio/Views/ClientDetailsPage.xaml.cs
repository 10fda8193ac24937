/*
 * Constructs the client details page, building its XAML layout inside App.ExecuteInTryCatch
 * instead of calling it directly.
 */
using Fenrobex.Garderio.ViewModels;
using Fenrobex.Garderio.Services;
using Mobile.Core.Behaviors;
using Mobile.Core.Converters;

using Xamarin.Forms;

namespace Fenrobex.Garderio.Views
{
	public partial class ClientDetailsPage : BaseContentPage
	{
		public ClientDetailsPage()
		{         
			App.ExecuteInTryCatch(()=> {
				// InitializeComponent creates the controls declared in the page's XAML, and
				// without it the page shows nothing.
				InitializeComponent();
			}, true);
		}
	}
}
