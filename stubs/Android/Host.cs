// The stand-in phone's own side of the stand-ins (no real library): where the device keeps its data,
// where Android-side effects are reported, and the app's manifest.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Garderio.Stubs
{
    public static class Host
    {
        static string dataDir;

        /// <summary>The device's storage; settings, device id and Downloads live here between runs.</summary>
        public static string DataDir
        {
            get => dataDir ??= System.Environment.GetEnvironmentVariable("GARDERIO_PHONE_DATA")
                ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".garderio-phone");
            set => dataDir = value;
        }

        public static string DataFile(string name)
        {
            Directory.CreateDirectory(DataDir);
            return Path.Combine(DataDir, name);
        }

        /// <summary>Receives each Android-side effect as a line (file saved, link launched, app closed).</summary>
        public static Action<string> Say = line => Console.WriteLine(line);

        /// <summary>Set when the app's process is killed; the phone stops.</summary>
        public static event Action Killed;
        public static bool IsKilled { get; private set; }

        /// <summary>The device's network; the phone's "network off" takes it away.</summary>
        public static bool Online { get; set; } = true;

        public static void Kill()
        {
            if (IsKilled) return;
            IsKilled = true;
            Say("app closed");
            Killed?.Invoke();
        }

        /// <summary>The app's assembly (that of the launched activity), holding AndroidManifest.xml.</summary>
        public static Assembly AppAssembly { get; set; }

        static XElement manifest;
        public static string Manifest(string attribute)
        {
            if (manifest == null)
            {
                var stream = AppAssembly?.GetManifestResourceStream("AndroidManifest.xml");
                manifest = stream == null ? new XElement("manifest") : XElement.Load(stream);
            }
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return (string)manifest.Attribute(android + attribute) ?? (string)manifest.Attribute(attribute);
        }
    }
}
