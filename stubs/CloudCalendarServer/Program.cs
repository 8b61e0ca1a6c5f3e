// Stand-in for the cloud-calendar web API: console host. Usage:
//   mono CloudCalendarServer.exe [port] [folder]
// Serves http://127.0.0.1:<port>/api/calendar/ (port 0 or none: a free one) and keeps calendars in
// <folder> (default ./cloud-calendars). Point the program's "CloudCalendarBaseUri" setting at the
// address it prints.
using System;
using System.IO;

namespace CloudCalendarServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "cloud-calendars");
            using (var server = new CalendarServer(folder, port))
            {
                server.Start();
                Console.WriteLine("Cloud calendar stand-in at {0}, storing in {1}. Press Enter to stop.", server.BaseUri, folder);
                if (Console.In.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
