// Stands in for the App Center SDK (calls written as a line to stderr), Plugin.Connectivity (the phone's network),
// Plugin.DeviceInfo (a stable id kept in the phone's data folder), Plugin.Settings (kept in the phone's data
// folder), Plugin.Permissions (granted), Plugin.CurrentActivity and Xamarin.Essentials' Connectivity and Launcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Garderio.Stubs;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The app secret is ignored and nothing is sent, as the call is only written to stderr.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            Console.Error.WriteLine("telemetry: start " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine("telemetry: event " + name + Crashes.Crashes.Format(properties));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine($"telemetry: error {exception.GetType().Name}: {exception.Message}" + Format(properties));

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity { bool IsConnected { get; } }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        class Connected : Abstractions.IConnectivity { public bool IsConnected => Host.Online; }
        public static bool IsSupported => true;
        public static Abstractions.IConnectivity Current { get; } = new Connected();
    }
}

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android }
    public enum Idiom { Unknown, Phone }

    public interface IDeviceInfo
    {
        string Id { get; }
        Platform Platform { get; }
        Idiom Idiom { get; }
        string Manufacturer { get; }
        string DeviceName { get; }
        string Model { get; }
        string Version { get; }
        Version VersionNumber { get; }
        string AppBuild { get; }
        string AppVersion { get; }
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        /// <summary>Made once per device (data folder) and kept there.</summary>
        public string Id
        {
            get
            {
                var file = Host.DataFile("device-id");
                // A random 16-hex-digit id kept in the data folder, unlike the plugin on Android,
                // which reports the device's Android id.
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file).Trim();
            }
        }
        public Platform Platform => Platform.Android;
        public Idiom Idiom => Idiom.Phone;
        public string Manufacturer => "Stand-in";
        public string DeviceName => "text-phone";
        public string Model => "TP-1";
        public string Version => "11";
        public Version VersionNumber => new Version(11, 0);
        public string AppBuild => Host.Manifest("versionCode");
        public string AppVersion => Host.Manifest("versionName");
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool Contains(string key);
        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>The app's preferences, in settings.xml of the phone's data folder.</summary>
    class FileSettings : ISettings
    {
        string File => Host.DataFile("settings.xml");

        T Locked<T>(Func<Dictionary<string, string>, T> use)
        {
            lock (this)
            {
                // The whole file is read again on every call, and int values are stored as text,
                // while the plugin keeps them in Android's shared preferences.
                var values = System.IO.File.Exists(File)
                    ? XElement.Load(File).Elements("setting").ToDictionary(e => (string)e.Attribute("key"), e => e.Value)
                    : new Dictionary<string, string>();
                return use(values);
            }
        }

        bool Save(Dictionary<string, string> values)
        {
            new XElement("settings", values.Select(v => new XElement("setting", new XAttribute("key", v.Key), v.Value))).Save(File);
            return true;
        }

        public string GetValueOrDefault(string key, string defaultValue) => Locked(v => v.TryGetValue(key, out var s) ? s : defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => int.TryParse(GetValueOrDefault(key, null), out var i) ? i : defaultValue;
        public bool AddOrUpdateValue(string key, string value) => Locked(v => { v[key] = value; return Save(v); });
        public bool AddOrUpdateValue(string key, int value) => AddOrUpdateValue(key, value.ToString());
        public bool Contains(string key) => Locked(v => v.ContainsKey(key));
        public void Remove(string key) => Locked(v => v.Remove(key) && Save(v));
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Camera, Storage }
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    /// <summary>The user grants every permission asked.</summary>
    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// Every permission reads as granted and no system prompt is shown, unlike Android, where
        /// the user can deny it.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.ToDictionary(p => p, p => PermissionStatus.Granted));
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();
        public Android.App.Activity Activity { get; set; }
        /// <summary>
        /// Activity changes only through Init or the setter, while the plugin on Android also
        /// follows later activities through lifecycle callbacks.
        /// </summary>
        public void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => Activity = activity;
    }
}

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Gives only Internet or None, following Host.Online.
        /// </summary>
        public static NetworkAccess NetworkAccess => Host.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            // Only reports the URI, and no browser or app opens.
            Host.Say("launched " + uri);
            return Task.CompletedTask;
        }
    }
}
