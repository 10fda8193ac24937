/*
 * Pairs the current and minimum supported versions, each parsed by VersionInfo.Create from a
 * "version|build" string. Null or malformed input yields a default VersionInfo, never null.
 */
namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class VersionSupportInfo
    {
        public VersionInfo CurrentVersion { get; protected set; }
        public VersionInfo MinimumVersion { get; protected set; }

        public static VersionSupportInfo Create(string currentVersion, string minimumVersion)
        {
            return new VersionSupportInfo
            {
                CurrentVersion = VersionInfo.Create(currentVersion),
                MinimumVersion = VersionInfo.Create(minimumVersion)
            };
        }
    }
}
