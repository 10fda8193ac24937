/*
 * Builds the scan overlay's XAML content, passing any exception from InitializeComponent through
 * App.ExecuteInTryCatch.
 */
using Fenrobex.Garderio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenrobex.Garderio.Controls
{
    public partial class QRScanOverlay : ContentView
    {
        public QRScanOverlay()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
            }, true);
        }
    }
}
