// Stands in for Mono.Android's Android.OS, Android.Views and Android.Runtime (what the app calls): an Android 11
// device, its Downloads folder in the phone's data folder, KillProcess closing the app, the window flags.
using System;
using Garderio.Stubs;

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { Q = 29, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at R (30), so version checks see Android 11 on every run.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public static string DirectoryDownloads = "Download";
        public static string ExternalStorageState => MediaMounted;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var dir = Host.DataFile(type);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>
        /// The pid is ignored, and any call ends the app.
        /// </summary>
        public static void KillProcess(int pid) => Host.Kill();
    }
}

namespace Android.Views
{
    public class MotionEvent { }

    [Flags]
    public enum WindowManagerFlags { Secure = 0x2000 }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
