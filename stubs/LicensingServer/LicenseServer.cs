// Stand-in for the licensing and update web API (a remote service that cannot be had here): a
// local HTTP server on 127.0.0.1 that grants nothing.
//   GET  (any path)   200 with the JSON body null: no licence is found for a machine, no update
//                     is offered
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

        public LicenseServer(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
        }

        public int Port { get; }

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

        static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            bool lookup = request.HttpMethod == "GET";
            int status = lookup ? 200 : 403;
            string body = lookup ? "null" : "\"" + RefusalMessage + "\"";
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
