// The phone's command line: mono Garderio.Phone.exe [--data DIR] [--reset] <launcher activity type>, then one
// command a line on stdin (tap, type, pick, date, check, row, menu, back, scan, network on|off, answer, wait, quit).
using System;
using System.IO;
using System.Linq;
using Garderio.Stubs;

namespace Garderio.Phone
{
    static class Program
    {
        static int Main(string[] args)
        {
            var list = args.ToList();
            string data = null;
            var at = list.IndexOf("--data");
            if (at >= 0 && at + 1 < list.Count) { data = list[at + 1]; list.RemoveRange(at, 2); }
            bool reset = list.Remove("--reset");
            if (list.Count != 1)
            {
                Console.Error.WriteLine("usage: Garderio.Phone.exe [--data DIR] [--reset] <launcher activity type>");
                return 2;
            }
            Host.DataDir = data;
            if (reset && Directory.Exists(Host.DataDir)) Directory.Delete(Host.DataDir, true);

            var phone = Phone.Start(list[0], Host.DataDir);
            Console.Write(phone.Screen());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                Console.WriteLine();
                Console.Write(phone.Execute(line));
            }
            phone.Dispose();
            return 0;
        }
    }
}
