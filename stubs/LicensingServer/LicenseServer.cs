// Stand-in for the licensing and update web API (a remote service that cannot be had here): a
// local HTTP server on 127.0.0.1 that grants nothing.
//   GET  .../updates/productvariants/{id}?currentVersion=V
//                     when the server was given an update version newer than V: 200 with that
//                     update ({"version": ...}); else 200 with null, no update is offered
//   GET  (any other path)  200 with the JSON body null: no licence is found for a machine
//   any other method  403 with a JSON string: every activation, trial and validation is refused
// Each request is written to the console.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicensingServer
{
    public class LicenseServer : IDisposable
    {
        public const string RefusalMessage = "This licensing server grants no activation, trial or validation.";

        readonly HttpListener listener = new HttpListener();
        Thread thread;

        /// <param name="updateVersion">The version of the update offered to callers of an older one; none when null.</param>
        public LicenseServer(int port = 0, string updateVersion = null)
        {
            Port = port != 0 ? port : FreePort();
            UpdateVersion = updateVersion == null ? null : Version.Parse(updateVersion);
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
        }

        public int Port { get; }

        /// <summary>The update offered to a caller whose current version is older.</summary>
        public Version UpdateVersion { get; }

        /// <summary>The address the program's API base address settings must start with.</summary>
        public Uri BaseUri { get { return new Uri(string.Format("http://127.0.0.1:{0}/", Port)); } }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>The update for a caller of the update lookup whose current version is older than the one offered, as JSON; else null.</summary>
        string Update(HttpListenerRequest request)
        {
            if (UpdateVersion == null || request.Url.AbsolutePath.IndexOf("/updates/productvariants/", StringComparison.OrdinalIgnoreCase) < 0)
                return "null";
            // A product version may carry a suffix after its numbers (1.2.3+build).
            string current = (request.QueryString["currentVersion"] ?? "").Split('+', '-', ' ')[0];
            if (!Version.TryParse(current, out Version version) || version >= UpdateVersion)
                return "null";
            return "{\"version\":\"" + UpdateVersion + "\"}";
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            bool lookup = request.HttpMethod == "GET";
            int status = lookup ? 200 : 403;
            string body = lookup ? Update(request) : "\"" + RefusalMessage + "\"";
            Console.WriteLine("{0} {1} -> {2} {3}", request.HttpMethod, request.Url.PathAndQuery, status, body);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
