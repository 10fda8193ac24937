// Stands in for ZXing.Net.Mobile.Forms' ZXingScannerView and Platform.Init, and ZXing.Net.Mobile's
// MobileBarcodeScanningOptions and PermissionsHandler: the camera is the phone's `scan <text>` command.
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public ZXing.Mobile.MobileBarcodeScanningOptions Options { get; set; }
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; }
        public event ScanResultDelegate OnScanResult;

        public void AutoFocus() { }

        /// <summary>The camera saw a QR code holding the text; only a scanning, analysing view reports it.</summary>
        public bool See(string text)
        {
            if (!IsScanning || !IsAnalyzing) return false;
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return true;
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init() { }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public int DelayBetweenAnalyzingFrames { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public int InitialDelayBeforeAnalyzingFrames { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool? TryHarder { get; set; }
    }
}
