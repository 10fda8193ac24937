/*
 * Android helpers for the platform interface: connectivity check, app version and build number
 * from the package manager, a build date derived from the assembly version, embedded sample
 * resources, and process termination.
 */
using System;
using System.Reflection;
using Mobile.Interfaces.Platform;
using System.Resources;

namespace Mobile.Core.Platform;


public class PlatformUtils : IPlatformUtils
{

    public static System.IO.Stream LoadSample(string name)
    {
        var assembly = Assembly.GetAssembly(typeof(PlatformUtils));
        // GetManifestResourceStream returns null when no resource has that full name, so callers
        // receive null for an unknown sample.
        return assembly.GetManifestResourceStream("Welvilio.MobileBank.App.Android.samples." + name);
    }

    public bool HasDataConnection()
    {
        try
        {
            // Only full internet access counts. Limited or local-only access, or any exception
            // while reading the state, returns false.
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                return true;
            }
        }
        catch { }
        return false;
    }

    public string GetAppVersion()
    {
        var context = Android.App.Application.Context;
        return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
    }

    public string GetAppVersionWithBuild()
    {
        DateTime date = GetBuildDate();
        return $"{GetAppVersion()} (build {GetBuildNumber()}) {date.ToString("dd-MM-yyyy")}";
    }

    public int GetBuildNumber()
    {
        var context = Android.App.Application.Context;
        return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
    }

    public DateTime GetBuildDate()
    {
        DateTime result = new(2000, 1, 1);
        try
        {
            Version vers = Assembly.GetExecutingAssembly().GetName().Version;
            // Build is counted as days and Revision as two-second steps from the base. Example:
            // Build 10 and Revision 1800 give the base plus 10 days and 3600 seconds. If reading
            // the version fails, the base date itself is returned.
            result = result.AddDays(vers.Build).AddSeconds(vers.Revision * 2);
        }
        catch { }
        return result;
    }

    public void CloseApplication()
    {
        // Kills the current process at once, with no normal shutdown of activities.
        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
    }
}
