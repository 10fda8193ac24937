/*
 * Builds the activation-code page, running its setup through App.ExecuteInTryCatch.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivationEnterCodePage : BaseContentPage
	{
		public ActivationEnterCodePage()
		{
			App.ExecuteInTryCatch(() =>
			{
				InitializeComponent();

				// Subscribed after InitializeComponent, which assigns entryCode; completing the
				// code moves focus to the confirm button.
				entryCode.Completed += (sender, args) =>
				{
					btnConfirm.Focus();
				};
			}, true);
		}
	}
}
