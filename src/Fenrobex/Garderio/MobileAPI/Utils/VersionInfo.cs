/*
 * Represents a version string with a build number and an optional build date, parsed from a
 * "version|build" string. Versions are compared by version first and then by build number.
 * IsNewerThan compares numerically when both versions parse as System.Version, and otherwise falls
 * back to string comparison.
 */
using System;
using System.Linq;

namespace Fenrobex.Garderio.MobileAPI.Utils
{
    public class VersionInfo
    {
        public string Version { get; protected set; } = "0.0";
        public int BuildNo { get; protected set; }
        public DateTime? BuildDate { get; protected set; }

        /// <summary>
        /// Passes "", so this constructor overrides the "0.0" initializer and default instances end
        /// up with an empty Version.
        /// </summary>
        public VersionInfo() : this("", 0)
        { }

        public VersionInfo(string version, int buildNo, DateTime? buildDate = null)
        {
            this.Version = version;
            this.BuildNo = buildNo;

            if (buildDate.HasValue)
            {
                this.BuildDate = buildDate;
            }
        }

        public static VersionInfo Create(string versionInfoString)
        {
            if (versionInfoString == null)
            {
                return new VersionInfo();
            }

            // Exactly one '|' is required. "1.2|7" gives Version "1.2" and BuildNo 7, while "1.2"
            // or "1|2|3" give the default instance; BuildDate is never set here.
            string[] arrParts = versionInfoString.Split("|".ToCharArray());
            if (arrParts.Count() != 2)
            {
                return new VersionInfo();
            }

            string version = arrParts.First();

            int buildNo = 0;
            // A non-numeric build part is not rejected and simply leaves BuildNo at 0.
            int.TryParse(arrParts.Last(), out buildNo);

            return new VersionInfo()
            {
                Version = version,
                BuildNo = buildNo
            };
        }

        public bool IsNewerThan(VersionInfo v)
        {
            System.Version thisVersion, otherVersion;
            // For example, "1.10" and "1.9" both parse, so 1.10 counts as newer, whereas as plain
            // strings "1.10" sorts before "1.9".
            int comparison = System.Version.TryParse(Version, out thisVersion) && System.Version.TryParse(v.Version, out otherVersion)
                ? thisVersion.CompareTo(otherVersion)
                : Version.CompareTo(v.Version);

            if (comparison > 0)
                return true;

            // The build number decides only when the version strings are identical, so "1.2" build
            // 8 is newer than "1.2" build 7.
            if (Version.Equals(v.Version) && BuildNo > v.BuildNo)
                return true;

            return false;
        }

        public bool IsEqualTo(VersionInfo v)
        {
            if (Version.Equals(v.Version) && BuildNo == v.BuildNo)
                return true;

            return false;
        }

        public override string ToString()
        {
            // Version "1.2" with BuildNo 7 gives "v1.2.7", followed by a space and the
            // day-month-year date when one is set.
            return String.Format("v{0}.{1}{2}", Version, BuildNo, BuildDate.HasValue ? " " + BuildDate.Value.ToString("dd-MM-yyyy") : "");
        }
    }
}
