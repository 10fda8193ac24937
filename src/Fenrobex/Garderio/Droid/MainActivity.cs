/*
 * Hosts the Xamarin.Forms app on Android: OnCreate starts Forms, the ZXing scanner, the
 * current-activity plugin and App Center, registers services in SimpleIoc, then loads App. On
 * Android 11 and later, while the activity is started, it turns SaveFileBegin messages into a
 * CREATE_FILE activity launch and turns successful results into SaveFileComplete messages.
 * Permission results and touches are forwarded to helper libraries.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Mobile.Core.Dialog;
using Mobile.Core.Exceptions;
using Mobile.Core.Files;
using Fenrobex.Garderio.Data.MobileAPI;
using Fenrobex.Garderio.Droid.Implementations;
using static Fenrobex.Garderio.Services.SvcLocator;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Android;
using IPlatformUtils = Mobile.Interfaces.Platform.IPlatformUtils;
using PlatformUtils = Mobile.Core.Platform.PlatformUtils;


namespace Fenrobex.Garderio.Droid
{
    [Activity(Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleInstance)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // The tab and toolbar layouts are set before base.OnCreate, which uses them while
                // building its views.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                base.OnCreate(bundle);
                Forms.Init(this, bundle);
                ZXing.Net.Mobile.Forms.Android.Platform.Init();
                CrossCurrentActivity.Current.Init(this, bundle);
                AppCenter.Start("<app-center-secret>",
                               typeof(Analytics), typeof(Crashes));

                // These guards skip registration when OnCreate runs again in a process whose
                // container already holds these services, because SimpleIoc would reject a second
                // registration.
                if (!SimpleIoc.Default.IsRegistered<IPlatformUtils>())
                {
                    SimpleIoc.Default.Register<IPlatformUtils, PlatformUtils>();
                }

                if (!SimpleIoc.Default.IsRegistered<IMobileAPI>())
                {
                    var api = new Implementations.MobileAPI();
                    // The factory returns the one captured instance, so every resolution of
                    // IMobileAPI yields the same object.
                    SimpleIoc.Default.Register<IMobileAPI>(() => api);
                }

                LoadApplication(new App());
                // FLAG_SECURE blocks screenshots and screen recording of this window.
                Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
            }
            catch (Exception ex)
            {
                // Any startup failure is shown in a native dialog. If the dialog itself fails, the
                // error is dropped so OnCreate still returns.
                try
                {
                    var dialog = new NativeDialog(this);
                    dialog.Show(ex, null);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode,
            Intent data)
        {
            // CREATE_FILE must match the request code used in the SaveFileBegin handler; cancelled
            // results send nothing, so SaveFileComplete never arrives.
            if (requestCode == Consts.CREATE_FILE && resultCode == Result.Ok)
            {
                MessagingCenter.Send(this, Consts.SaveFileComplete, data);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Each touch is passed on unchanged, and activity is reported only when
            // EndlessLoop.IfExpired invokes the callback.
            EndlessLoop.IfExpired(() =>
            {
                ActivityMonitor.ReportActivity();
            });
            return base.DispatchTouchEvent(ev);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The save-file route exists only on Android 11 (API 30) and later. On older versions,
            // no SaveFileBegin handler is registered here.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                MessagingCenter.Subscribe<FileHelper, Intent>
                (
                    this,
                    Consts.SaveFileBegin,
                    (FileHelper sender, Intent intent) =>
                    {
                        try
                        {
                            StartActivityForResult(intent, Consts.CREATE_FILE);
                        }
                        catch (Exception)
                        {
                            // A launch failure, such as no app being able to handle the Intent,
                            // surfaces as a BusinessException with code -1 instead of the platform
                            // exception.
                            throw new BusinessException("Napaka pri shranjevanju priponke.", -1);
                        }
                    }
                );
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                // This uses the same version check as OnStart, so only a subscription that was
                // actually made gets removed.
                MessagingCenter.Unsubscribe<FileHelper, Intent>(this, Consts.SaveFileBegin);
            }
        }
    }
}
