/*
 * Page whose constructor loads its XAML-defined layout by calling InitializeComponent inside
 * App.ExecuteInTryCatch.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Views
{
    public partial class ActivationStartPage : BaseContentPage
    {
        public ActivationStartPage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
