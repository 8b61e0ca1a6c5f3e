// Stand-in program for the CardConnect Bolt terminal API and the CardPointe gateway API:
// serves CardConnectServer on 127.0.0.1 until it is killed.
// Usage: mono CardConnectServer.exe [port] [merchantId] [hsn ...]
using System;
using System.Linq;
using System.Threading;

namespace Stubs.CardConnect
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string merchantId = args.Length > 1 ? args[1] : "800000000001";
            string[] hsns = args.Length > 2 ? args.Skip(2).ToArray() : new[] { "C032UQ00000001", "17101PP00000001" };

            var server = new CardConnectServer(merchantId, hsns);
            server.Start(port);
            Console.WriteLine($"CardConnect stand-in on {server.BaseAddress}, merchant {merchantId}, terminals {string.Join(", ", hsns)}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
