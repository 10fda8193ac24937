/*
 * Platform queries for data connection, app version, build number and build date, plus a call to
 * close the app.
 */
using System;

namespace Mobile.Interfaces.Platform
{
    public interface IPlatformUtils
    {
        bool HasDataConnection();
        string GetAppVersion();

        string GetAppVersionWithBuild();
        int GetBuildNumber();

        DateTime GetBuildDate();
        void CloseApplication();
    }
}
