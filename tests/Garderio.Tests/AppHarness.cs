extern alias server;
using System;
using System.IO;
using System.Linq;
using MobileApiServer = server::Garderio.Server.MobileApiServer;
using Device = server::Garderio.Server.Device;

namespace Garderio.Tests
{
    /// <summary>
    /// The server replacement on a free loopback port and a fresh phone that starts the app as
    /// Android does; commands are the phone's own.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        public const string Password = "Geslo123!";

        public MobileApiServer Server { get; }
        public Garderio.Phone.Phone Phone { get; private set; }
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "garderio-phone-" + Guid.NewGuid().ToString("N"));
        public Device Device => Server.Devices[0];

        public AppHarness(Func<string, string> changeData = null)
        {
            var dataFile = MobileApiServer.DefaultDataFile;
            if (changeData != null)
            {
                dataFile = DataDir + "-server.xml";
                File.WriteAllText(dataFile, changeData(File.ReadAllText(MobileApiServer.DefaultDataFile)));
            }
            Server = new MobileApiServer(dataFile);
            Server.Start();
        }

        /// <summary>Switches the phone on (again); the data folder stays.</summary>
        public string Start()
        {
            Phone?.Dispose();
            Phone = Garderio.Phone.Phone.Start("Fenrobex.Garderio.Droid.MainLauncher", DataDir);
            return Phone.Screen();
        }

        /// <summary>Runs the commands in turn and returns the last screen.</summary>
        public string Do(params string[] commands)
        {
            return commands.Aggregate("", (screen, command) => Phone.Execute(command));
        }

        public string ScanQrCode()
        {
            return Do("tap NADALJUJTE Z ZAJEMOM QR KODE", "scan " + Server.QrText(Device));
        }

        /// <summary>Activation from a new device to LoginSuccessPage.</summary>
        public string Activate()
        {
            Start();
            ScanQrCode();
            return Do("type 1 " + Device.ActivationCode, "tap POTRDI", "type 1 " + Password, "type 2 " + Password, "tap POTRDI");
        }

        /// <summary>Activation, conditions accepted: the session is open.</summary>
        public string ActivateAndStartSession()
        {
            Activate();
            return Do("check 1", "tap NADALJUJ");
        }

        /// <summary>Opens a menu entry of an open session.</summary>
        public string Open(string menuEntry)
        {
            return Do("menu", "tap " + menuEntry);
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Server.Stop();
        }
    }
}
