/*
 * Tests the HttpClient wrapper against a local HttpListener. One test downloads a file and keeps
 * the name given in Content-Disposition. The other checks that Basic credentials go only to the
 * host they were set for, and that an error reply keeps its status and body in the WebException.
 * Serve answers a fixed number of requests on a background thread and then closes the listener, so
 * each test passes the number of requests it makes.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace NetworkLayer.Tests
{
    public class HttpClientTests
    {
        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped right
            // away so HttpListener can bind the same port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Serves Count requests with Handler on 127.0.0.1, then stops.</summary>
        private static string Serve(int Count, Action<HttpListenerContext> Handler, out Thread Server)
        {
            // The prefix ends with "/" as HttpListener requires, and test URLs are built by
            // appending paths to it.
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Server = new Thread(() =>
            {
                try
                {
                    for (int i = 0; i < Count; i++)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        // Each answer closes its connection: on a kept-alive connection Mono's client at times read HTTP headers into the downloaded body
                        ctx.Response.KeepAlive = false;
                        Handler(ctx);
                        // Closing the response sends it and ends the connection before the next
                        // request is taken.
                        ctx.Response.Close();
                    }
                }
                finally { listener.Close(); }
            }) { IsBackground = true };
            Server.Start();
            return prefix;
        }

        [Fact]
        public void DownloadsFileUnderServerName()
        {
            byte[] body = Encoding.ASCII.GetBytes("PK-update-archive");
            Thread server;
            // Two requests are served because GetFileInfos and DownloadFileTo each make one.
            string prefix = Serve(2, ctx =>
            {
                ctx.Response.AddHeader("Content-Disposition", "attachment; filename=\"polaris_42.zip\"");
                ctx.Response.ContentLength64 = body.Length;
                // Only GET receives the body; any other method gets the headers and length alone.
                if (ctx.Request.HttpMethod == "GET")
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
            }, out server);

            string dir = Path.Combine(Path.GetTempPath(), "nwtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Equal("polaris_42.zip", NetworkLayer.Utilitaires.HttpClient.GetFileInfos(prefix + "updates/latest").FileName);
                var file = new NetworkLayer.Utilitaires.HttpClient().DownloadFileTo(prefix + "updates/latest", dir);
                Assert.Equal("polaris_42.zip", file.ServerFilename);
                // The file is saved in the target folder under the server's name, not under the
                // last segment of the URL.
                Assert.Equal(Path.Combine(dir, "polaris_42.zip"), file.Path);
                Assert.Equal(body, File.ReadAllBytes(file.Path));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void CredentialsGoOnlyToTheirHostAndErrorsKeepTheBody()
        {
            string[] auth = new string[2];
            string form = null;
            Thread server;
            int n = 0;
            string prefix = Serve(2, ctx =>
            {
                // Records the Authorization header of each request in order; n counts the requests
                // served so far.
                auth[n++] = ctx.Request.Headers["Authorization"];
                form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = 500;
                byte[] err = Encoding.UTF8.GetBytes("solde indisponible");
                ctx.Response.OutputStream.Write(err, 0, err.Length);
            }, out server);

            var client = new NetworkLayer.Utilitaires.HttpClient();
            client.SetCredentials("127.0.0.1", "ABC-12", "secret");
            NameValueCollection vars = new NameValueCollection { { "date", "2024-01-31" } };
            // The 500 status makes UploadValues throw, and the exception still carries the
            // response.
            WebException ex = Assert.Throws<WebException>(() => client.UploadValues(prefix + "api/releve", vars));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)ex.Response).StatusCode);
            Assert.Equal("solde indisponible", new StreamReader(ex.Response.GetResponseStream()).ReadToEnd());
            // The expected header is "Basic " followed by the base64 of "ABC-12:secret" in UTF-8.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("ABC-12:secret")), auth[0]);
            Assert.Equal("date=2024-01-31", form);

            // Credentials for another host are not sent here
            var other = new NetworkLayer.Utilitaires.HttpClient();
            other.SetCredentials("comm-api.example", "ABC-12", "secret");
            // The server answers 500 again, so this throws as well, but the request carries
            // credentials set for a different host.
            Assert.Throws<WebException>(() => other.DownloadString(prefix + "api/solde"));
            // Join waits up to 5 seconds for the server thread to finish, so the handler has
            // recorded the second header before it is checked.
            server.Join(5000);
            Assert.Null(auth[1]);
        }
    }
}
