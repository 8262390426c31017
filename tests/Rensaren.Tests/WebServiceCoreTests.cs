using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NetworkLayer.Utilitaires;
using RepGestionBase.Replication;
using TemplateObjet;
using WebServiceCore;
using WebServiceCore.TelsaVanconnection;
using Xunit;
using Token = RepClient.RepStream.SessionToken;

namespace Rensaren.Tests
{
    /// <summary>
    /// The web service core (086) on the embedded HTTP server (018), listening on 127.0.0.1 and
    /// linked to a replication service that has no licence installed.
    /// </summary>
    public class WebServiceCoreTests : IDisposable
    {
        /// <summary>The replication service as the web service sees it: its database, no licence.</summary>
        class ServiceSansLicence : RepServiceConnector
        {
            bool _Connected;
            public ServiceSansLicence(RensarenWebService service) : base(service) { }
            public override bool Connected { get { return _Connected; } }
            protected override void OnConnect(ProgressTraitment connectTraitment) { _Connected = true; }
            protected override void OnDisconnect(ProgressTraitment disconnectTraitment) { _Connected = false; }
            protected override RepServiceConnectInfos OnGetRepServiceInformation(ProgressTraitment getTraitment)
            {
                RepServiceConnectInfos infos = new RepServiceConnectInfos();
                infos.BddURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                return infos;
            }
            protected override Token OnProfilConnect(ProgressTraitment connectTraitment, string no_profil) { return null; }
            protected override void OnDisconnectAllProfiles(ProgressTraitment disconnectTraitment) { }
            protected override void OnProfilDisconnect(ProgressTraitment disconnectTraitment, Token usedToken) { }
            protected override string OnBeginTransaction(ProgressTraitment beginTransactionTraitment, WebServiceSession forSession) { throw new NotSupportedException(); }
            protected override NoReturns OnCommit(ProgressTraitment commitTraitment, WebServiceSession forSession, string transactionName) { throw new NotSupportedException(); }
            protected override void OnRollback(ProgressTraitment rollbackTraitment, WebServiceSession forSession, string transactionName) { throw new NotSupportedException(); }
            protected override NoReturns OnSave(ProgressTraitment saveTraitment, WebServiceSession forSession, RepJob job) { throw new NotSupportedException(); }
        }

        class Service : RensarenWebService
        {
            public Service(string configPath) : base(configPath, true) { }
            protected override RepServiceConnector OnNewRepServiceConnector() { return new ServiceSansLicence(this); }
        }

        readonly string _Dossier = Path.Combine(Path.GetTempPath(), "webservicecore-" + Guid.NewGuid().ToString("N"));
        readonly int _Port;
        readonly Service _Service;

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public WebServiceCoreTests()
        {
            Directory.CreateDirectory(_Dossier);
            WebServiceConfig config = new WebServiceConfig();
            config.WebConfig.BindTo = new string[] { "127.0.0.1" };
            config.WebConfig.Port = _Port = FreePort();
            config.WebConfig.PortSSL = FreePort();
            config.WebConfig.MaxConcurrentRequests = 4;
            config.CacheDir = Path.Combine(_Dossier, "cache");
            string fichier = Path.Combine(_Dossier, "webserviceconf.xml");
            config.SaveToHumanXmlFile(fichier, Encoding.UTF8);
            _Service = new Service(fichier);
        }

        public void Dispose()
        {
            _Service.Stop(true, 5);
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
        public void WithoutLicenceTheCoreAnswersButNobodyLogsIn()
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => _Service.Start());
            Assert.Contains("Aucune licence", ex.Message);
            Assert.Null(_Service.Licence);
            // The web-ui plug-in, compiled into the service's own assembly, is registered.
            Assert.Contains(PlugIns.PluginManager.DefaultManager.GetPluginsRefList().Values, p => p is web_ui.PluginDefaults);

            int code;
            string aide = Get("/core/help", out code);
            Assert.Equal(200, code);
            Assert.Contains("/core/login", aide);

            string refus = Get("/core/login?username=admin&password=faux", out code);
            Assert.Equal(403, code);
            Assert.Equal("Nom d'utilisateur ou mot de passe incorrect", refus);

            // Right password, but the service never linked up to the replication service: no session.
            Get("/core/login?username=admin&password=admin", out code);
            Assert.Equal(500, code);

            // An API that needs a session is refused without one.
            Get("/core/diaporama-info", out code);
            Assert.Equal(403, code);
        }
    }
}
