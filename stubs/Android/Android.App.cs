// Stands in for Mono.Android's Android.App, Android.Widget and Android.Graphics (what the app calls):
// activities with their lifecycle as Android runs them, the application context, dialogs, toasts, typefaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Garderio.Stubs;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Application : Context
    {
        /// <summary>The application context.</summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        /// <summary>The back stack, top last.</summary>
        public static readonly List<Activity> Stack = new List<Activity>();
        public static Activity Top => Stack.LastOrDefault();

        public Window Window { get; } = new Window();
        bool NoHistory => GetType().GetCustomAttributes(typeof(ActivityAttribute), true).Cast<ActivityAttribute>().Any(a => a.NoHistory);

        /// <summary>Creates the activity and runs OnCreate, OnStart, OnResume; the one below stops (and goes if NoHistory).</summary>
        public static Activity Launch(Type type)
        {
            var below = Top;
            below?.OnPause();
            var activity = (Activity)Activator.CreateInstance(type);
            Stack.Add(activity);
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
            if (below != null)
            {
                below.OnStop();
                if (below.NoHistory) { Stack.Remove(below); below.OnDestroy(); }
            }
            return activity;
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        /// <summary>
        /// Returns true without passing the event anywhere, unlike Android, where the activity
        /// hands it on to its window and views.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => true;

        /// <summary>The back button: finishes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            if (!Stack.Contains(this)) return;
            bool wasTop = Top == this;
            if (wasTop) OnPause();
            OnStop();
            Stack.Remove(this);
            OnDestroy();
            if (Stack.Count == 0) Host.Kill();
            else if (wasTop) { Top.OnStart(); Top.OnResume(); }
        }

        /// <summary>The system's document picker answers a create-document request with a file in Downloads.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionCreateDocument)
            {
                Host.Say("no activity answers " + intent.Action);
                return;
            }
            intent.Extras.TryGetValue(Intent.ExtraTitle, out var name);
            // No picker is shown. The result names a file in Downloads at once, as a file URI,
            // while Android lets the user choose and returns a content URI.
            var file = new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath, name ?? "document"));
            MainLoop.Run(() => OnActivityResult(requestCode, Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(file) }));
        }
    }

    public class DialogClickEventArgs : EventArgs { }

    public class AlertDialog
    {
        string title, message;
        List<string> buttons = new List<string>();

        /// <summary>Shows as a line: title, message and buttons.</summary>
        public void Show() => Host.Say($"dialog: {title}: {message} [{string.Join("] [", buttons)}]");

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { dialog.title = title; return this; }
            public Builder SetMessage(string message) { dialog.message = message; return this; }
            /// <summary>
            /// The click handler is dropped, so no button ever runs it, unlike Android, which calls
            /// it when the button is tapped.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add(text); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons.Add(text); return this; }
            public AlertDialog Create() => dialog;
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Host.Say("toast: " + text);
    }

    public class TextView
    {
        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) { }
    }
}

namespace Android.Graphics
{
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface
    {
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface();
    }
}
