/*
 * Launcher activity that displays the splash theme and immediately starts MainActivity; NoHistory
 * removes it from the back stack once it leaves the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Fenrobex.Garderio.Droid
{
    [Activity(Label = "Fenrobex Garderio Splas", MainLauncher = true, Theme = "@style/MainTheme.Splash", NoHistory=true, ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class MainLauncher : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Back navigation from MainActivity therefore exits rather than returning here.
            StartActivity(typeof(MainActivity));
        }
    }
}
