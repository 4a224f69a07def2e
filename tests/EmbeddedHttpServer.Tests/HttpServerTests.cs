using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using EmbeddedHttpServer.Utils;
using ICSharpCode.SharpZipLib.Zip;
using TemplateObjet;
using Xunit;

namespace EmbeddedHttpServer.Tests
{
    public class HttpServerTests : IDisposable
    {
        private readonly HttpServer _Server;
        private readonly string _Dir;
        private readonly int _Port;

        public HttpServerTests()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "ehs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_Dir, "sub"));
            File.WriteAllText(Path.Combine(_Dir, "index.html"), "<p>accueil</p>");
            File.WriteAllText(Path.Combine(_Dir, "sub", "a.txt"), "fichier a");

            _Server = new HttpServer("test", new ProgressTraitment());
            _Server.Configuration.BindAddresses.Add(new ListenAddressDirective(IPAddress.Loopback, 0, false));
            _Server.SetSessionManager(new HttpSessionsManager());
            _Server.RunAsync();
            _Port = _Server.CurrentlyListenOn.Single().Port;
        }

        public void Dispose()
        {
            _Server.Stop(5);
            Directory.Delete(_Dir, true);
        }

        private string Url(string path) { return "http://127.0.0.1:" + _Port + path; }

        private static HttpClient Client()
        {
            return new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(20) };
        }

        /// <summary>
        /// Sends raw bytes and returns everything the server writes until it closes the connection.
        /// </summary>
        private string Raw(string request)
        {
            using (var tcp = new TcpClient("127.0.0.1", _Port))
            {
                var s = tcp.GetStream();
                s.ReadTimeout = 20000;
                var bytes = Encoding.ASCII.GetBytes(request);
                s.Write(bytes, 0, bytes.Length);
                var mem = new MemoryStream();
                try { s.CopyTo(mem); } catch (IOException) { }
                return Encoding.UTF8.GetString(mem.ToArray());
            }
        }

        [Fact]
        public void ServesDirectoryWithIndexAndBlocksParentPath()
        {
            _Server.AddResource(new HttpResourceFromDirectory("/files/", _Dir));
            using (var client = Client())
            {
                Assert.Equal("<p>accueil</p>", client.GetStringAsync(Url("/files/")).Result);
                var r = client.GetAsync(Url("/files/sub/a.txt")).Result;
                Assert.Equal(HttpStatusCode.OK, r.StatusCode);
                Assert.Equal("text/plain", r.Content.Headers.ContentType.MediaType);
                Assert.Equal("fichier a", r.Content.ReadAsStringAsync().Result);
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync(Url("/files/sub/missing.txt")).Result.StatusCode);
            }
            // An encoded "../.." inside one segment must not reach a file above the folder.
            string outside = Path.Combine(Path.GetTempPath(), Path.GetFileName(_Dir) + ".txt");
            File.WriteAllText(outside, "secret");
            try
            {
                var raw = Raw("GET /files/sub/..%2F..%2F" + Path.GetFileName(outside) + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
                Assert.StartsWith("HTTP/1.1 404", raw);
            }
            finally
            {
                File.Delete(outside);
            }
        }

        [Fact]
        public void CallbackSessionAndRedirection()
        {
            _Server.AddResource(new HttpResourceFromCallback("/login", r =>
            {
                var session = new HttpSession("ep-1");
                r.Request.HttpServer.SessionsManager.RegisterSession(session, r);
                r.ConfigureResponseString(session.ID, "text/plain");
            }));
            _Server.AddResource(new HttpResourceFromCallback("/me/*", r =>
                r.ConfigureResponseString((r.Request.Session == null ? "anonyme" : r.Request.Session.EpId) + " " + r.Request.QueryData["q"], "text/plain")));
            _Server.AddResource(new HttpResourceRedirection("/old", "/me/x", true));

            using (var client = Client())
            {
                var login = client.GetAsync(Url("/login")).Result;
                string id = login.Content.ReadAsStringAsync().Result;
                var cookie = login.Headers.GetValues("Set-Cookie").Single();
                Assert.Equal("SESSION_ID=" + id + "; Path=/", cookie);
                Assert.Same(_Server.SessionsManager.FetchById(id), _Server.SessionsManager.FetchByEpId("ep-1"));

                var req = new HttpRequestMessage(HttpMethod.Get, Url("/me/x?q=a%20b"));
                req.Headers.Add("Cookie", "SESSION_ID=" + id);
                Assert.Equal("ep-1 a b", client.SendAsync(req).Result.Content.ReadAsStringAsync().Result);
                Assert.Equal("anonyme ", client.GetStringAsync(Url("/me/y")).Result);

                var redirect = client.GetAsync(Url("/old")).Result;
                Assert.Equal(HttpStatusCode.MovedPermanently, redirect.StatusCode);
                Assert.Equal("/me/x", redirect.Headers.Location.OriginalString);
            }
        }

        [Fact]
        public void SSLRedirectionCarriesBasicCredentialsEscaped()
        {
            var server = new HttpServer("ssl", new ProgressTraitment());
            server.Configuration.BindAddresses.Add(new ListenAddressDirective(IPAddress.Loopback, 0, false));
            server.Configuration.BindAddresses.Add(new ListenAddressDirective(IPAddress.Loopback, 0, true));
            server.SetSessionManager(new HttpSessionsManager());
            server.SetDefaultSSLCert(new X509Certificate2());
            server.AddResource(new HttpResourceFromCallback("/api", r => r.ConfigureResponseRedirectToSSL()));
            server.RunAsync();
            try
            {
                using (var client = Client())
                {
                    var req = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:" + server.CurrentlyListenOn.Single(l => !l.SSL).Port + "/api?q=1");
                    req.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("jean:p@ss/1")));
                    var r = client.SendAsync(req).Result;
                    Assert.Equal(HttpStatusCode.Found, r.StatusCode);
                    Assert.Equal("https://jean:p%40ss%2F1@127.0.0.1:" + server.CurrentlyListenOn.Single(l => l.SSL).Port + "/api?q=1", r.Headers.Location.AbsoluteUri);
                }
            }
            finally
            {
                server.Stop(5);
            }
        }

        [Fact]
        public void KeepAliveFormPostThenSecondRequestOnSameConnection()
        {
            _Server.AddResource(new HttpResourceFromCallback("/echo", r => r.ConfigureResponseString("nom=" + r.Request.QueryData["nom"], "text/plain")));
            var body = "nom=caf%C3%A9&x=1";
            var raw = Raw("POST /echo HTTP/1.1\r\nHost: 127.0.0.1\r\nConnection: keep-alive\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + Encoding.ASCII.GetByteCount(body) + "\r\n\r\n" + body
                + "GET /echo?nom=deux HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
            Assert.Contains("Keep-Alive: timeout=15", raw);
            Assert.Contains("nom=café", raw);
            Assert.EndsWith("nom=deux", raw);
            Assert.Contains("Connection: close", raw);
        }

        [Fact]
        public void StreamResourceAnswersByteRanges()
        {
            var data = Encoding.ASCII.GetBytes("0123456789abcdefghij");
            _Server.AddResource(new HttpResourceFromStream("/data.bin", "application/octet-stream", () => new MemoryStream(data)));

            var one = Raw("GET /data.bin HTTP/1.1\r\nHost: h\r\nRange: bytes=2-5\r\n\r\n");
            Assert.StartsWith("HTTP/1.1 206", one);
            Assert.Contains("Content-Range: bytes 2-5/20", one);
            Assert.EndsWith("\r\n\r\n2345", one);

            var multi = Raw("GET /data.bin HTTP/1.1\r\nHost: h\r\nRange: bytes=0-1,-3\r\n\r\n");
            Assert.Contains("Content-Type: multipart/byteranges; boundary=PC_BOUND_", multi);
            Assert.Contains("Content-Range: bytes 0-1/20\r\n\r\n01", multi);
            Assert.Contains("Content-Range: bytes 17-19/20\r\n\r\nhij", multi);

            Assert.StartsWith("HTTP/1.1 416", Raw("GET /data.bin HTTP/1.1\r\nHost: h\r\nRange: bytes=5-2\r\n\r\n"));
        }

        [Fact]
        public void RangeEndingPastTheDocumentStopsAtItsLastByte()
        {
            var data = Encoding.ASCII.GetBytes("0123456789abcdefghij");
            _Server.AddResource(new HttpResourceFromStream("/data.bin", "application/octet-stream", () => new MemoryStream(data)));
            var raw = Raw("GET /data.bin HTTP/1.1\r\nHost: h\r\nRange: bytes=15-25\r\n\r\n");
            Assert.StartsWith("HTTP/1.1 206", raw);
            Assert.Contains("Content-Range: bytes 15-19/20", raw);
            Assert.EndsWith("\r\n\r\nfghij", raw);
        }

        [Fact]
        public void MultipartRangesAreClosedAndMatchTheirLength()
        {
            var data = Encoding.ASCII.GetBytes("0123456789abcdefghij");
            _Server.AddResource(new HttpResourceFromStream("/data.bin", "application/octet-stream", () => new MemoryStream(data)));
            var raw = Raw("GET /data.bin HTTP/1.1\r\nHost: h\r\nRange: bytes=0-1,5-6\r\n\r\n");
            int end = raw.IndexOf("\r\n\r\n");
            string headers = raw.Substring(0, end), body = raw.Substring(end + 4);
            string boundary = headers.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Split('\r')[0];
            long length = long.Parse(headers.Split(new[] { "Content-Length: " }, StringSplitOptions.None)[1].Split('\r')[0]);
            Assert.Equal(length, Encoding.ASCII.GetByteCount(body));
            Assert.Contains("\r\n\r\n01\r\n--" + boundary + "\r\n", body);
            Assert.EndsWith("\r\n\r\n56\r\n--" + boundary + "--\r\n", body);
        }

        [Fact]
        public void AbsoluteRequestTargetKeepsItsPathAndQuery()
        {
            _Server.AddResource(new HttpResourceFromCallback("/echo", r => r.ConfigureResponseString("nom=" + r.Request.QueryData["nom"], "text/plain")));
            var raw = Raw("GET http://127.0.0.1:" + _Port + "/echo?nom=abs HTTP/1.1\r\nHost: 127.0.0.1:" + _Port + "\r\n\r\n");
            Assert.StartsWith("HTTP/1.1 200", raw);
            Assert.EndsWith("nom=abs", raw);
        }

        [Fact]
        public void CompressesLargeTextInGzipChunks()
        {
            string text = string.Concat(Enumerable.Repeat("ligne de texte compressible\n", 200));
            _Server.AddResource(new HttpResourceFromCallback("/big", r => r.ConfigureResponseString(text, "text/plain; charset=utf-8")));
            using (var client = Client())
            {
                var req = new HttpRequestMessage(HttpMethod.Get, Url("/big"));
                req.Headers.Add("Accept-Encoding", "gzip");
                var r = client.SendAsync(req).Result;
                Assert.Equal("gzip", r.Content.Headers.ContentEncoding.Single());
                Assert.True(r.Headers.TransferEncodingChunked);
                using (var gz = new GZipStream(new MemoryStream(r.Content.ReadAsByteArrayAsync().Result), CompressionMode.Decompress))
                using (var reader = new StreamReader(gz))
                {
                    Assert.Equal(text, reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void ErrorsBecomeStatusPages()
        {
            _Server.AddResource(new HttpResourceFromCallback("/boom", r => { throw new InvalidOperationException("panne <b>"); }));
            _Server.AddResource(new HttpResourceFromCallback("/gone", r => { throw new HttpErrorException(HttpStatusCode.Gone, "parti"); }));
            using (var client = Client())
            {
                var boom = client.GetAsync(Url("/boom")).Result;
                Assert.Equal(HttpStatusCode.InternalServerError, boom.StatusCode);
                Assert.Contains("panne &lt;b&gt;", boom.Content.ReadAsStringAsync().Result);
                Assert.Equal(HttpStatusCode.Gone, client.GetAsync(Url("/gone")).Result.StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync(Url("/nothing")).Result.StatusCode);
            }
        }

        [Fact]
        public void ZipEntriesAreServedWithIndexAtFolderPath()
        {
            var zipFile = Path.Combine(_Dir, "site.zip");
            using (var zip = new ZipOutputStream(File.Create(zipFile)))
            {
                foreach (var entry in new[] { "index.html", "doc/index.html" })
                {
                    zip.PutNextEntry(new ZipEntry(entry));
                    var b = Encoding.UTF8.GetBytes("page " + entry);
                    zip.Write(b, 0, b.Length);
                }
            }
            _Server.AddResourcesFromDisk("/site", zipFile);
            using (var client = Client())
            {
                Assert.Equal("page index.html", client.GetStringAsync(Url("/site/")).Result);
                Assert.Equal("page doc/index.html", client.GetStringAsync(Url("/site/doc/")).Result);
                Assert.Equal("page doc/index.html", client.GetStringAsync(Url("/site/doc/index.html")).Result);
            }
        }

        [Fact]
        public void BannedAddressIsDroppedUntilUnbanned()
        {
            _Server.AddResource(new HttpResourceFromCallback("/ping", r => r.ConfigureResponseString("pong", "text/plain")));
            Assert.Equal(LinkType.Local, _Server.GetLinkType(IPAddress.Loopback));
            _Server.BanIP(IPAddress.Loopback, TimeSpan.FromMinutes(1));
            Assert.NotNull(_Server.GetIsBanned(IPAddress.Loopback));
            Assert.Equal("", Raw("GET /ping HTTP/1.1\r\nHost: h\r\n\r\n"));
            _Server.UnbanIP(IPAddress.Loopback);
            Assert.EndsWith("pong", Raw("GET /ping HTTP/1.1\r\nHost: h\r\n\r\n"));
        }

        [Fact]
        public void NonHttpConnectionIsHandedOverWithBytesRead()
        {
            var got = new ManualResetEventSlim();
            byte[] alreadyRead = null;
            _Server.CompatibilityRequired += args =>
            {
                alreadyRead = args.BufferRead;
                var reply = Encoding.ASCII.GetBytes("OK-LEGACY");
                args.NetStream.Write(reply, 0, reply.Length);
                args.TcpLnk.Close();
                got.Set();
            };
            Assert.Equal("OK-LEGACY", Raw("HELLO legacy\n"));
            Assert.True(got.Wait(5000));
            Assert.Equal("HELLO legacy\n", Encoding.ASCII.GetString(alreadyRead));
        }
    }

    public class HttpSessionsManagerTests
    {
        [Fact]
        public void ExpiredSessionsAreCleaned()
        {
            var manager = new HttpSessionsManager();
            var old = new HttpSession("ep-old", TimeSpan.FromMinutes(1)) { LastUsed = DateTime.UtcNow.AddMinutes(-2) };
            var live = new HttpSession(null, TimeSpan.FromMinutes(1));
            manager.RegisterSession(old);
            manager.RegisterSession(live);
            manager.CleanSessions();
            Assert.Null(manager.FetchById(old.ID));
            Assert.Null(manager.FetchByEpId("ep-old"));
            Assert.Same(live, manager.FetchById(live.ID));
            Assert.Null(manager.FetchById("  "));
        }

        [Fact]
        public void ExpiredOlderSessionLeavesTheNewerOneOfItsEndpoint()
        {
            var manager = new HttpSessionsManager();
            var old = new HttpSession("ep-1", TimeSpan.FromMinutes(1)) { LastUsed = DateTime.UtcNow.AddMinutes(-2) };
            var newer = new HttpSession("ep-1", TimeSpan.FromMinutes(1));
            manager.RegisterSession(old);
            manager.RegisterSession(newer);
            manager.CleanSessions();
            Assert.Null(manager.FetchById(old.ID));
            Assert.Same(newer, manager.FetchByEpId("ep-1"));
        }
    }
}
