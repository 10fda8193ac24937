/*
 * Implements the dialog Show for Android with a native AlertDialog built on the activity passed to
 * the constructor. The dialog has an OK button and a Close button, and each one shows a short
 * toast when pressed.
 */
using Android.App;
using Android.Content;
using Android.Widget;

namespace Mobile.Core.Dialog;

public class NativeDialog : NativeDialogBase
{
    private Activity activity;

    public NativeDialog(Activity currentActivity)
    {
        activity = currentActivity;
    }

    public override void Show(string title, string message)
    {
        // The builder needs an Activity context; an application context is not used for building
        // the dialog.
        var alert = new Android.App.AlertDialog.Builder(activity);

        alert.SetTitle(title);
        alert.SetMessage(message);
        alert.SetPositiveButton("OK", (senderAlert, args) =>
        {
            Toast.MakeText(Android.App.Application.Context.ApplicationContext, "OK", ToastLength.Long).Show();
        });

        alert.SetNegativeButton("Close", (senderAlert, args) =>
        {
            Toast.MakeText(Android.App.Application.Context.ApplicationContext, "Cancel", ToastLength.Long).Show();
        });

        Android.App.AlertDialog diag = alert.Create();
        // Show returns at once and does not wait for a button press, so callers cannot learn which
        // button was chosen.
        diag.Show();
    }
}
