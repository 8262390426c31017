using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NetworkLayer.Comm;
using RepClient;
using WebServiceCore;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The web service (086, with the web UI of 085) on the embedded HTTP server (018), listening on
    /// 127.0.0.1 and linked through RepStream to the replication service (MisaTia's farm) that has no
    /// licence installed.
    /// </summary>
    public class WebServiceCoreTests : IDisposable
    {
        readonly string _Dossier = Path.Combine(Path.GetTempPath(), "webservicecore-" + Guid.NewGuid().ToString("N"));
        readonly int _Port;
        readonly RepDaemon.RepServicesFarm _Farm;
        readonly Thread _Runner;
        readonly WebServiceHost _Service;

        /// <summary>One generator for every call: two made in the same tick start alike (the same port twice, HTTP and HTTPS).</summary>
        private static readonly Random Hasard = new Random();

        /// <summary>A free port below 32768 (the replication service's ListenPort is a short).</summary>
        internal static int FreePort()
        {
            int Depart;
            lock (Hasard) Depart = 20000 + Hasard.Next(10000);
            for (int candidate = Depart; ; candidate++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, candidate);
                try { probe.Start(); return candidate; }
                catch (SocketException) { }
                finally { probe.Stop(); }
            }
        }

        public WebServiceCoreTests()
        {
            Directory.CreateDirectory(_Dossier);
            // The replication service, started from its repdconf.xml as MisaTia starts it
            int portService = FreePort();
            RepConfigsCollection services = new RepConfigsCollection();
            services.RepServices[0].ListenAddress = "127.0.0.1";
            services.RepServices[0].ListenPort = (short)portService;
            services.RepServices[0].LicencePath = _Dossier + Path.DirectorySeparatorChar;
            services.RepServices[0].TmpPath = Path.Combine(_Dossier, "tmp");
            services.SaveToXmlFile(Path.Combine(_Dossier, "repdconf.xml"));
            _Farm = new RepDaemon.RepServicesFarm(Path.Combine(_Dossier, "repdconf.xml"), new logger.VLogger());
            _Farm.Prepare();
            _Runner = new Thread(_Farm.Run);
            _Runner.Start();
            TALDABEXClient probe = new TALDABEXClient();
            for (int i = 0; i < 50 && !probe.IsConnected; i++)
            {
                try { probe.Open("127.0.0.1", portService); }
                catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
            }
            probe.Close();

            WebServiceConfig config = new WebServiceConfig();
            config.WebConfig.BindTo = new string[] { "127.0.0.1" };
            config.WebConfig.Port = _Port = FreePort();
            config.WebConfig.PortSSL = FreePort();
            config.WebConfig.MaxConcurrentRequests = 4;
            config.RepServiceAddress = "127.0.0.1:" + portService;
            config.CacheDir = Path.Combine(_Dossier, "cache");
            string fichier = Path.Combine(_Dossier, "webserviceconf.xml");
            config.SaveToHumanXmlFile(fichier, Encoding.UTF8);
            _Service = new WebServiceHost(fichier, false, services.RepServices);
        }

        public void Dispose()
        {
            _Service.Stop(true, 5);
            _Farm.Stop();
            _Runner.Join(10000);
            Directory.Delete(_Dossier, true);
        }

        static string ReadLine(Stream s)
        {
            StringBuilder b = new StringBuilder();
            int c;
            while ((c = s.ReadByte()) != -1 && c != '\n')
                if (c != '\r') b.Append((char)c);
            return b.ToString();
        }

        string Get(string path, out int code)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", _Port))
            {
                Stream s = client.GetStream();
                byte[] req = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: localhost\r\nConnection: close\r\n\r\n");
                s.Write(req, 0, req.Length);
                code = int.Parse(ReadLine(s).Split(' ')[1]);
                int length = 0;
                string line;
                while ((line = ReadLine(s)) != "")
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(15).Trim());
                byte[] body = new byte[length];
                for (int read = 0; read < length;)
                    read += s.Read(body, read, length - read);
                return Encoding.UTF8.GetString(body);
            }
        }

        [Fact]
        public void WithoutLicenceTheServiceRefusesTheLinkAndNobodyLogsIn()
        {
            // The replication service answers 506 (not installed) to hello: the link is refused.
            logger.UEG_Exception ex = Assert.Throws<logger.UEG_Exception>(() => _Service.Start());
            Assert.Equal(33554491, ex.UError.IdErr);
            Assert.Null(_Service.Licence);
            // The web-ui plug-in, compiled into the service's own assembly, is registered.
            Assert.Contains(PlugIns.PluginManager.DefaultManager.GetPluginsRefList().Values, p => p is web_ui.PluginDefaults);

            int code;
            string aide = Get("/core/help", out code);
            Assert.Equal(200, code);
            Assert.Contains("/core/login", aide);

            // Without the link the service has no database: every login is refused.
            string refus = Get("/core/login?username=admin&password=admin", out code);
            Assert.Equal(403, code);
            Assert.Equal("Base de données injoignable pour le moment, initialisation en cours...", refus);
        }
    }

    /// <summary>The profiles list of the web service linked behind the licence check, asked from a local link and from this machine's network address.</summary>
    [Collection("Fenêtres")]
    public class WebServiceCoreProfilesTests
    {
        [Fact]
        public void TheProfilesListAnswersNoProfileToALinkThatIsNotLocal()
        {
            IPAddress Reseau = NetworkInterface.GetAllNetworkInterfaces().SelectMany(i => i.GetIPProperties().UnicastAddresses).Select(u => u.Address)
                .First(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            WaReportsTests.AvecLeServiceWeb(Web =>
            {
                string Cookie = null;
                int Code;
                Assert.Contains("\"Username\":\"Gestion\"", WaReportsTests.Get(Web.WebServiceConfiguration.WebConfig.Port, "/core/profiles-list", ref Cookie, out Code));
                Assert.Equal("{\"Profiles\":[]}", WaReportsTests.Get(Web.WebServiceConfiguration.WebConfig.Port, "/core/profiles-list", ref Cookie, out Code, Reseau));
            });
        }
    }
}
