/*
 * Checks the Refit client against a local HTTP listener. A background task accepts one request,
 * records its method, path, authorization and version headers and its body, and answers with a
 * plain text password. The client must return that text as the call's result.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Refit;
using Xunit;
using ZalnoRo.Common.Win.WebApi;

namespace ZalnoRo.Tests.CommonWin
{
    public class WebApiTests
    {
        [Fact]
        public async Task ResetPasswordPostsTheEmailWithTheTokenAndApiVersion()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped again
            // so that HttpListener can take the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var http = new HttpListener();
            listener.Stop();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            try
            {
                var server = Task.Run(() =>
                {
                    var context = http.GetContext();
                    var request = context.Request;
                    var seen = $"{request.HttpMethod} {request.Url.AbsolutePath} {request.Headers["Authorization"]} {request.Headers["x-api-version"]} {new StreamReader(request.InputStream).ReadToEnd()}";
                    var body = Encoding.UTF8.GetBytes("new-password");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    return seen;
                });
                var client = RestService.For<IZalnoRoWebApiClient>($"http://127.0.0.1:{port}");
                var password = await client.ResetAdminPassword(new ResetAdminPasswordModel("owner@studio.example"), "Bearer token-1");
                Assert.Equal("new-password", password);
                // Awaiting the server task after the call also raises any exception thrown while
                // the request was handled.
                var seenRequest = await server;
                Assert.StartsWith("POST /resetpassword Bearer token-1 1.0 ", seenRequest);
                Assert.Contains("owner@studio.example", seenRequest);
            }
            finally
            {
                http.Stop();
            }
        }
    }
}
