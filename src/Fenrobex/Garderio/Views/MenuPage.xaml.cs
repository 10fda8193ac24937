/*
 * Menu page that loads its XAML inside App.ExecuteInTryCatch, clears the on-appearing view-model
 * init flag, and lets callers re-run initialization through ReInitialize.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : BaseContentPage
    {
        public MenuPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
                IsViewModelInitOnAppearingEnabled = false;
            }, true);
        }

        public async Task ReInitialize()
        {
            // Re-runs the view model's initialization with a null argument, and callers can await
            // it to finish.
            await ViewModel.Initialize(null);
        }
    }
}
