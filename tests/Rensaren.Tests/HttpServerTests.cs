using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The embedded HTTP server (018) as the web service runs it, listening on 127.0.0.1 only.</summary>
    public class HttpServerTests : IDisposable
    {
        class TestServer : HttpServer { }

        class SessionData : IHttpSessionData
        {
            public string Name;
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        readonly TestServer _Server = new TestServer();

        /// <summary>
        /// The port the system gave the server's plain listener as it bound it (Port 0: a port asked of the system then bound
        /// later could be taken meanwhile, or given twice, « Address already in use »)
        /// </summary>
        int _Port
        {
            get
            {
                object Ecoute = ((Array)typeof(HttpServer).GetField("_AccessPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Server)).GetValue(0);
                return ((IPEndPoint)((TcpListener)Ecoute.GetType().GetField("TcpListener").GetValue(Ecoute)).LocalEndpoint).Port;
            }
        }

        public HttpServerTests()
        {
            HttpConfig config = new HttpConfig();
            config.BindTo = new string[] { "127.0.0.1" };
            config.Port = 0;
            config.PortSSL = 0;
            config.MaxConcurrentRequests = 4;
            _Server.Configuration = config;
        }

        public void Dispose()
        {
            _Server.Stop(true, 5);
        }

        class Reply
        {
            public int Code;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body;
            public string Text { get { return Encoding.UTF8.GetString(Body); } }
        }

        static string ReadLine(Stream s)
        {
            StringBuilder b = new StringBuilder();
            int c;
            while ((c = s.ReadByte()) != -1 && c != '\n')
                if (c != '\r') b.Append((char)c);
            return b.ToString();
        }

        static Reply Read(Stream s)
        {
            Reply r = new Reply();
            r.Code = int.Parse(ReadLine(s).Split(' ')[1]);
            string line;
            while ((line = ReadLine(s)) != "")
            {
                int i = line.IndexOf(':');
                r.Headers[line.Substring(0, i)] = line.Substring(i + 1).Trim();
            }
            r.Body = new byte[int.Parse(r.Headers["Content-Length"])];
            for (int read = 0; read < r.Body.Length;)
                read += s.Read(r.Body, read, r.Body.Length - read);
            return r;
        }

        Reply Get(string path, string moreHeaders = "")
        {
            using (TcpClient client = new TcpClient("127.0.0.1", _Port))
            {
                Stream s = client.GetStream();
                byte[] req = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: localhost\r\n" + moreHeaders + "Connection: close\r\n\r\n");
                s.Write(req, 0, req.Length);
                return Read(s);
            }
        }

        [Fact]
        public void ServesADynamicResourceWithItsArguments()
        {
            _Server.AddResource(new HttpDynamicResource("/hello", r => r.Write("bonjour {0}", r.Request.QueryData["nom"]), "text/plain; charset=utf-8"));
            _Server.Start();

            Reply reply = Get("/hello?nom=J%C3%A9r%C3%B4me");

            Assert.Equal(200, reply.Code);
            Assert.Equal("text/plain; charset=utf-8", reply.Headers["Content-Type"]);
            Assert.Equal("bonjour Jérôme", reply.Text);
        }

        [Fact]
        public void PostedFormJoinsTheQueryArguments()
        {
            _Server.AddResource(new HttpDynamicResource("/core/login", r => r.Write(r.Request.QueryData["username"] + "/" + r.Request.QueryData["password"] + "/" + r.Request.QueryData["format"])));
            _Server.Start();

            using (TcpClient client = new TcpClient("127.0.0.1", _Port))
            {
                Stream s = client.GetStream();
                string form = "username=caisse&password=p%26ss+1";
                byte[] req = Encoding.ASCII.GetBytes("POST /core/login?format=json HTTP/1.1\r\nHost: localhost\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + form.Length + "\r\nConnection: close\r\n\r\n" + form);
                s.Write(req, 0, req.Length);

                Assert.Equal("caisse/p&ss 1/json", Read(s).Text);
            }
        }

        [Fact]
        public void UnknownPathGetsTheNotFoundPage()
        {
            _Server.Start();

            Reply reply = Get("/nowhere");

            Assert.Equal(404, reply.Code);
            Assert.Equal("NotFound", reply.Text);
        }

        [Fact]
        public void FailingResourceGetsTheExceptionPage()
        {
            _Server.AddResource(new HttpDynamicResource("/boom", r => { throw new InvalidOperationException("panne <totale>"); }));
            _Server.Start();

            Reply reply = Get("/boom");

            Assert.Equal(500, reply.Code);
            Assert.Contains("<!-- ##!! ERROR !!## -->", reply.Text);
            Assert.Contains("panne &lt;totale&gt;", reply.Text);
        }

        [Fact]
        public void SessionFollowsItsCookieUntilDestroyed()
        {
            SessionData data = new SessionData { Name = "caisse 1" };
            _Server.AddResource(new HttpDynamicResource("/login", r => r.Session = data));
            _Server.AddResource(new HttpDynamicResource("/who", r =>
            {
                SessionData d = r.Session as SessionData;
                r.Write(d == null ? "personne" : d.Name);
            }));
            _Server.Start();

            string cookie = Get("/login").Headers["Set-Cookie"].Split(';')[0];

            Assert.Equal("caisse 1", Get("/who", "Cookie: " + cookie + "\r\n").Text);
            Assert.Equal("personne", Get("/who").Text);

            _Server.DestroySession(data);

            Assert.True(data.Disposed);
            Assert.Equal("personne", Get("/who", "Cookie: " + cookie + "\r\n").Text);
        }

        [Fact]
        public void TextIsGzippedWhenTheClientAcceptsIt()
        {
            string text = new string('a', 2000);
            _Server.AddResource(new HttpDynamicResource("/long", r => r.Write(text)));
            _Server.Start();

            Reply reply = Get("/long", "Accept-Encoding: gzip, deflate\r\n");

            Assert.Equal("gzip", reply.Headers["Content-Encoding"]);
            using (GZipStream zip = new GZipStream(new MemoryStream(reply.Body), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip))
                Assert.Equal(text, reader.ReadToEnd());
            Assert.Equal(text, Get("/long").Text);

            Reply deflated = Get("/long", "Accept-Encoding: deflate\r\n");
            Assert.Equal("deflate", deflated.Headers["Content-Encoding"]);
            Assert.Equal(0x78, deflated.Body[0]);
            using (DeflateStream zip = new DeflateStream(new MemoryStream(deflated.Body, 2, deflated.Body.Length - 6), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip))
                Assert.Equal(text, reader.ReadToEnd());
        }

        [Fact]
        public void ManifestResourcesAreServedThenNotModified()
        {
            Assembly core = typeof(HttpServer).Assembly;
            string name = Array.Find(core.GetManifestResourceNames(), n => n.StartsWith("SetupRensaren.Resources.Sql."));
            string expected;
            using (StreamReader reader = new StreamReader(core.GetManifestResourceStream(name)))
                expected = reader.ReadToEnd();
            _Server.AddResourcesFromManifest("/sql", "SetupRensaren.Resources.Sql", core);
            _Server.Start();
            string path = "/sql/" + name.Substring("SetupRensaren.Resources.Sql.".Length);

            Reply first = Get(path);
            Reply again = Get(path, "If-Modified-Since: " + first.Headers["Last-Modified"] + "\r\n");

            Assert.Equal(200, first.Code);
            Assert.Equal(expected, first.Text);
            Assert.Equal(304, again.Code);
            Assert.Empty(again.Body);
        }

        [Fact]
        public void KeepAliveConnectionServesSeveralRequests()
        {
            int count = 0;
            _Server.AddResource(new HttpDynamicResource("/count", r => r.Write((++count).ToString())));
            _Server.Start();

            using (TcpClient client = new TcpClient("127.0.0.1", _Port))
            {
                Stream s = client.GetStream();
                byte[] req = Encoding.ASCII.GetBytes("GET /count HTTP/1.1\r\nHost: localhost\r\n\r\n");
                s.Write(req, 0, req.Length);
                Reply first = Read(s);
                s.Write(req, 0, req.Length);
                Reply second = Read(s);

                Assert.Equal("keep-alive", first.Headers["Connection"]);
                Assert.Equal("1", first.Text);
                Assert.Equal("2", second.Text);
            }
        }
    }
}
