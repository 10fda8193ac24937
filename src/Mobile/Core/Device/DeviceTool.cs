/*
 * Builds text descriptions of the current device from the DeviceInfo plugin: a long pipe-separated
 * summary for diagnostics and a shorter underscore-joined string used as an identifier. Every
 * value is read from CrossDeviceInfo.Current at call time.
 */
using System;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;

namespace Mobile.Core.Device;

public class DeviceTool
{
    public IDeviceInfo CurrentDevice
    {
        get { return CrossDeviceInfo.Current; }
    }

    public string GetDeviceFullInfoString()
    {
        // Result shape:
        // "id:<Id>|<Platform>_<Idiom>|<Manufacturer>_<DeviceName>(model:<Model>)|version:<Version>(<VersionNumber>)|app-build:<AppBuild>|app-v:<AppVersion>".
        return "id:" + CrossDeviceInfo.Current.Id +
                $"|{CrossDeviceInfo.Current.Platform}_{CrossDeviceInfo.Current.Idiom}" +
                "|" + CrossDeviceInfo.Current.Manufacturer + "_" + CrossDeviceInfo.Current.DeviceName + "(model:" + CrossDeviceInfo.Current.Model + ")" +
                $"|version:{CrossDeviceInfo.Current.Version}({ CrossDeviceInfo.Current.VersionNumber})" +
                "|app-build:" + CrossDeviceInfo.Current.AppBuild +

                "|app-v:" + CrossDeviceInfo.Current.AppVersion;
    }

    public string GetDeviceStringForIdentifier()
    {
        // Result shape: "<Id>_<Platform>_<Idiom>_<Manufacturer>_<DeviceName>(model:<Model>)". It
        // has no app or OS version, so the string stays the same across app updates.
        return CrossDeviceInfo.Current.Id +
               $"_{CrossDeviceInfo.Current.Platform}_{CrossDeviceInfo.Current.Idiom}" +
               "_" + CrossDeviceInfo.Current.Manufacturer + "_" + CrossDeviceInfo.Current.DeviceName + "(model:" + CrossDeviceInfo.Current.Model + ")";
    }
}
