// Stands in for Mono.Android's Android.Content (Context, Intent, ContentResolver, PackageManager and the
// PM enums), Android.Net.Uri, Android.Database.ICursor, Android.Provider.MediaStore, Java.IO.File and
// AndroidX.Core.Content.FileProvider: what the app calls, working on the phone's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Garderio.Stubs;

namespace Android.Content
{
    public class Context
    {
        public Context ApplicationContext => Android.App.Application.Context;
        public string PackageName => Host.Manifest("package");
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        /// <summary>Starts an activity of the app: it is created after the caller's current work, as Android does.</summary>
        public void StartActivity(Type type) => MainLoop.Run(() => Android.App.Activity.Launch(type));

        /// <summary>Another app answers: a viewer opens the file or link.</summary>
        public void StartActivity(Intent intent) =>
            Host.Say(intent.Action != Intent.ActionView ? "started " + intent.Action
                : $"opened {intent.Data?.Path}" + (intent.Type == null ? "" : $" ({intent.Type})"));
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, NewDocument = 0x80000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action) { Action = action; }

        public string Action { get; set; }
        public string Type { get; private set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }
        public readonly List<string> Categories = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();

        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }

    public class ContentResolver
    {
        /// <summary>
        /// Opens the URI's path as a local file with FileMode.Create, not through a content
        /// provider as Android does.
        /// </summary>
        public Java.IO.OutputStream OpenOutputStream(Android.Net.Uri uri) => new Java.IO.OutputStream(uri.Path);

        /// <summary>One row: the file's display name and type.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            new Android.Database.FileCursor(uri.Path);
    }
}

namespace Android.Content.Res
{
    public class AssetManager { }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1, SensorPortrait = 7 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>Answers from the app's AndroidManifest.xml.</summary>
    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo
        {
            VersionName = Host.Manifest("versionName"),
            VersionCode = int.TryParse(Host.Manifest("versionCode"), out var code) ? code : 0,
        };
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Path => text.StartsWith("file://") ? text.Substring(7) : text;
        public override string ToString() => text;
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
    }

    class FileCursor : ICursor
    {
        readonly string path;
        int row = -1;
        public FileCursor(string path) { this.path = path; }
        public bool MoveToNext() => ++row == 0;
        /// <summary>
        /// Any other column name gives index 1, which reads as null, while Android returns -1 for a
        /// column the cursor lacks. The query's projection and selection are ignored.
        /// </summary>
        public int GetColumnIndex(string columnName) => columnName == Android.Provider.MediaStore.MediaColumns.DisplayName ? 0 : 1;
        public string GetString(int columnIndex) => columnIndex == 0 ? System.IO.Path.GetFileName(path) : null;
        public void Dispose() { }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class MediaColumns
        {
            public const string DisplayName = "_display_name";
            public const string MimeType = "mime_type";
            public const string DocumentId = "document_id";
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
        public bool SetReadable(bool readable) => true;
    }

    /// <summary>A file stream that says, when closed, which file was saved.</summary>
    public class OutputStream : FileStream
    {
        public OutputStream(string path) : base(path, FileMode.Create) { }
        public void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        protected override void Dispose(bool disposing)
        {
            var saved = disposing && CanWrite;
            base.Dispose(disposing);
            if (saved) Host.Say($"file saved: {Name} ({new FileInfo(Name).Length} bytes)");
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>
        /// The authority is ignored and a file URI comes back, while AndroidX returns a content URI
        /// under that authority.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.FromFile(file);
    }
}
