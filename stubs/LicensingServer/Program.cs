// Stand-in for the licensing and update web API: console host. Usage:
//   mono LicensingServer.exe [port] [update version]
// Serves http://127.0.0.1:<port>/ (port 0 or none: a free one). Point the programs' API base
// address settings (006: XrmsApiBaseUrl, DesktopApiBaseUrl) at the address it prints. Given an
// update version (e.g. 2.0), it offers that update to callers of an older version.
using System;

namespace LicensingServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var server = new LicenseServer(port, args.Length > 1 ? args[1] : null))
            {
                server.Start();
                Console.WriteLine("Licensing stand-in at {0}: it grants nothing{1}. Press Enter to stop.", server.BaseUri,
                    server.UpdateVersion == null ? "" : ", it offers update " + server.UpdateVersion);
                if (Console.In.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
