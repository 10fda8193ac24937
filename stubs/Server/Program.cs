// Stands in for the Garderio mobile API server and the web application's activation screen: starts
// the SOAP server, prints the QR code text and SMS activation code of each registered device, and
// serves until standard input closes or the process is killed.
using System;

namespace Garderio.Server
{
    public static class Program
    {
        /// <summary>
        /// Arguments: [port, default 5080] [data file, default data.xml beside the exe].
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var server = new MobileApiServer(args.Length > 1 ? args[1] : MobileApiServer.DefaultDataFile, port);
            server.Start();

            Console.WriteLine("Garderio Mobile API: " + server.Url);
            foreach (var device in server.Devices)
            {
                Console.WriteLine("QR: " + server.QrText(device));
                Console.WriteLine("SMS: " + device.ActivationCode);
            }
            Console.Out.Flush();

            while (Console.ReadLine() != null)
            {
            }

            server.Stop();
        }
    }
}
