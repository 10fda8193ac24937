/*
 * Lets the user activate by scanning a QR code with a ZXing camera view or by typing the code text
 * by hand. Both paths feed one handler, which turns analysis off so only the first result is
 * accepted. It then passes that result to the view model's scan-completed command. Scanning and
 * the handler subscription start in OnAppearing and are undone in OnDisappearing, so results are
 * handled only while the page is shown.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Fenrobex.Garderio.Controls;
using Fenrobex.Garderio.ViewModels;
namespace Fenrobex.Garderio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationScanQRCodePage : BaseContentPage
    {
        public ActivationScanQRCodePage()
        {
            App.ExecuteInTryCatch(() =>
            {
                InitializeComponent();
                InitializeScanner();
            }, true);
        }

        void InitializeScanner()
        {
            // Only QR codes are decoded, frames are analysed at most every 250 ms, and the first
            // analysis waits 2000 ms; TryHarder trades speed for accuracy.
            this.zXingScannerView.Options = new ZXing.Mobile.MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                DelayBetweenAnalyzingFrames = 250,
                DelayBetweenContinuousScans = 250,
                PossibleFormats = new List<BarcodeFormat>
                    {
                        BarcodeFormat.QR_CODE
                    },
                TryHarder = true,
                InitialDelayBeforeAnalyzingFrames = 2000
            };
        }

        protected override void OnAppearing ()
        {
			base.OnAppearing ();

			// The matching removal in OnDisappearing keeps a single subscription however often the
			// page reappears.
			this.zXingScannerView.OnScanResult += this.zXingScannerView_OnScanResult;

            this.zXingScannerView.IsScanning = true;
            this.zXingScannerView.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            this.zXingScannerView.IsAnalyzing = false;
            this.zXingScannerView.IsScanning = false;
			this.zXingScannerView.OnScanResult -= this.zXingScannerView_OnScanResult;

            base.OnDisappearing();
        }

        void autoFocus(object sender, EventArgs e)
        {
			// Camera autofocus is requested only when the view does not report IsFocused.
			if ((!this.zXingScannerView.IsFocused))
				this.zXingScannerView.AutoFocus();
        }

        void qrClicked(object sender, EventArgs e)
        {
            var stringFromEntry = qrText.Text;
            if (!string.IsNullOrEmpty(stringFromEntry))
            {
                // Typed text becomes a Result with no raw bytes or points, so manual entry shares
                // the camera path's guard and command; null or empty text is ignored.
                var res = new ZXing.Result(stringFromEntry, null, null, BarcodeFormat.QR_CODE);
                zXingScannerView_OnScanResult(res);
            }
        }

		void zXingScannerView_OnScanResult(ZXing.Result result)
		{
            // Only OnAppearing turns analysis back on, so after one accepted result any later scan
            // or tap is dropped until the page reappears.
            if (!zXingScannerView.IsAnalyzing)
                return;
            // Turned off before the main thread is queued, so a second frame or tap is dropped.
            zXingScannerView.IsAnalyzing = false;

			// The scanner raises results off the UI thread, so the command runs on the main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
                (ViewModel as ActivationScanQRCodeViewModel)?.ScanCompletedCommand.Execute(result);
            });
		}
	}
}
