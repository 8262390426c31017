using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using RepClient;
using RepGestionSQL;
using TemplateObjet;
using WebServiceCore;
using WebServiceCore.TelsaVanconnection;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The web reports of 084 (waReports.dll, loaded by the web service with LookForPlugins("wa*.dll")) served by
    /// the web service (086, web-ui of 085) linked to a replication service behind the licence check.
    /// </summary>
    [Collection("Fenêtres")]
    public class WaReportsTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>GET on the web service with the session cookie, which a Set-Cookie answer replaces; sent from Depuis, which the
        /// service sees as the caller's address (127.0.0.1 by default).</summary>
        internal static string Get(int Port, string Chemin, ref string Cookie, out int Code, System.Net.IPAddress Depuis = null)
        {
            using (TcpClient Client = new TcpClient(new System.Net.IPEndPoint(Depuis ?? System.Net.IPAddress.Loopback, 0)))
            {
                Client.Connect(System.Net.IPAddress.Loopback, Port);
                Stream S = Client.GetStream();
                byte[] Req = Encoding.UTF8.GetBytes("GET " + Chemin + " HTTP/1.1\r\nHost: localhost\r\nConnection: close\r\n" + (Cookie != null ? "Cookie: " + Cookie + "\r\n" : "") + "\r\n");
                S.Write(Req, 0, Req.Length);
                MemoryStream Tout = new MemoryStream();
                S.CopyTo(Tout);
                string Reponse = Encoding.UTF8.GetString(Tout.ToArray());
                int Fin = Reponse.IndexOf("\r\n\r\n");
                string Entetes = Reponse.Substring(0, Fin);
                Code = int.Parse(Entetes.Split(' ')[1]);
                Match M = Regex.Match(Entetes, "Set-Cookie: (ehssid=[^;]*)");
                if (M.Success)
                    Cookie = M.Groups[1].Value;
                return Reponse.Substring(Fin + 4);
            }
        }

        /// <summary>
        /// The web service of a configuration of its own (127.0.0.1, a free port, its cache in Dossier), started with
        /// the link a valid licence would leave: the service's serverinfos hands no licence text (none can pass), the
        /// web service holds the replication service's licence object.
        /// </summary>
        internal static WebServiceHost Demarrer(BehindLicence.Service Service, string Dossier)
        {
            // As MisaTia starts: the filters' built-in categories, which the analyses' computation reads
            Filters.FilterComponent.ReconstructBuildinCategories();
            WebServiceConfig Config = new WebServiceConfig();
            Config.WebConfig.BindTo = new string[] { "127.0.0.1" };
            Config.WebConfig.Port = WebServiceCoreTests.FreePort();
            Config.WebConfig.PortSSL = WebServiceCoreTests.FreePort();
            Config.RepServiceAddress = "127.0.0.1:" + Service.Port;
            Config.CacheDir = Path.Combine(Dossier, "cache");
            Directory.CreateDirectory(Dossier);
            string Fichier = Path.Combine(Dossier, "webserviceconf.xml");
            Config.SaveToHumanXmlFile(Fichier, Encoding.UTF8);
            WebServiceHost Web = new WebServiceHost(Fichier, false, new RepConfig[] { Service.Daemon.Config });
            RepServiceConnector Lien = (RepServiceConnector)typeof(WebServiceHost).GetMethod("OnNewRepServiceConnector", Prive).Invoke(Web, null);
            Lien.Connect(new ProgressTraitment());
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = Lien.ServiceInformation.BddURL;
            typeof(RensarenWebService).GetField("_SqlPool", Prive).SetValue(Web, Pool);
            typeof(RensarenWebService).GetField("_Licence", Prive).SetValue(Web, Service.Daemon.Licence);
            typeof(RensarenWebService).GetField("_NoMagasin", Prive).SetValue(Web, Lien.ServiceInformation.NoMagasin);
            typeof(RensarenWebService).GetField("_RepServiceConnector", Prive).SetValue(Web, Lien);
            Web.ElementsLibrary.ReloadFromBdd(new ProgressTraitment(), Pool);
            Web.Start();
            return Web;
        }

        [Fact]
        public void TheProductSheetShowsTheDemoModelOfTheMenu()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "wareports-" + Guid.NewGuid().ToString("N"));
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                WebServiceHost Web = Demarrer(Service, Dossier);
                WebServiceConfig Config = Web.WebServiceConfiguration;
                try
                {
                    int Code;
                    string Cookie = null;
                    string Login = Get(Config.WebConfig.Port, "/core/login?username=gestion&password=demo", ref Cookie, out Code);
                    Assert.Equal("ok", Login);
                    string Page = Get(Config.WebConfig.Port, "/", ref Cookie, out Code);
                    Assert.Equal(200, Code);
                    string Menu = Regex.Match(Page, "sendEvent\\('([^']*)', 'launch', 'plugin=waReports.FicheProduit.WFormFicheProduit'").Groups[1].Value;
                    Assert.NotEqual("", Menu);
                    string Fiche = Get(Config.WebConfig.Port, "/iw/ui?id=" + Menu + "&event=launch&plugin=waReports.FicheProduit.WFormFicheProduit", ref Cookie, out Code);
                    Assert.Equal(200, Code);
                    // The header names the user logged in
                    Assert.Contains("Gestion // ", Page);
                    // The sheet's product list: each model by its photo (the number of its photos' sequence, none for CH100 bleu),
                    // code, label, brand, category, rayon, famille, RFS, stock summed over its articles, prices; then its criterion,
                    // colour and collection; the sheet opens on the first, CH100 blanc
                    string Liste = Regex.Match(Fiche, "\\$\\(\\\\'#(\\w+)\\\\'\\)\\.wselectionlist\\(").Groups[1].Value;
                    string Produits = Get(Config.WebConfig.Port, "/iw/rc?id=" + Liste, ref Cookie, out Code);
                    Assert.Contains("\"Id\": \"s327680\", \"Data\": [ null, \"CH100\", \"Chemise oxford\", \"DEMO WEAR\", \"\", \"Prêt-à-porter\", \"Hauts\", \"111-chemises\", \"20\", \"39.90\", \"12.00\", \"\", \"\" ] } ,  { \"Type\": 2, \"Id\": \"p327680\", \"Data\": [ \"Bleu\", \"Bleu\", \"Été 2026\" ] }", Produits);
                    Assert.Contains("\"Id\": \"s278528\", \"Selected\": true, \"Data\": [ \"278528\", \"CH100\", ", Produits);
                    // The tabs' descriptions as written
                    Assert.DoesNotContain("?#", Fiche);

                    // The demo model picked in the list: its stock in the general tab's grid, by store
                    string Grille = Regex.Match(Fiche, "\\$\\(\\\\'#(\\w+)\\\\'\\)\\.data\\(\\\\'griddata\\\\', \\\\'\\{ \"Title\": \"Informations générales par magasins\"").Groups[1].Value;
                    Get(Config.WebConfig.Port, "/iw/ui?id=" + Liste + "&event=select&selected=ip327680", ref Cookie, out Code);
                    Assert.Equal(200, Code);
                    string Stock = Get(Config.WebConfig.Port, "/iw/rc?id=" + Grille, ref Cookie, out Code);
                    Assert.Contains("\"Rows\": [ { \"Data\": [\"magasin de démonstration\", \"20\", \"20.00 %\", \"3.33\", \"3.33\", \"\", \"10\", \"\", \"25\", \"5\", \"\", \"\", \"\", \"240.00\", \"\", \"12.00\", \"39.90\", \"05/02/2026\"] } ]", Stock);

                    // Its receptions and sales tabs, chosen in the tabs' list (headed by its tab's title and explanation): the reception of its three sizes, its sale of 5
                    string Onglets = Regex.Match(Fiche, "<div id=\\\\'(\\w+)\\\\' class=\\\\'WComboBox\\\\'><p class=\\\\'combohead\\\\'>Informations générales Les informations principales").Groups[1].Value;
                    string Choix = Get(Config.WebConfig.Port, "/iw/ui?id=" + Onglets + "&event=getcontent", ref Cookie, out Code);
                    Func<string, string> Onglet = Image =>
                    {
                        string Id = Regex.Match(Choix, "\"Type\": 0, \"Id\": \"p(\\w+)\"[^\\[]*\\[ \"/iw/imgs/" + Image + "\"").Groups[1].Value;
                        string Contenu = Get(Config.WebConfig.Port, "/iw/ui?id=" + Onglets + "&event=select&selected=ip" + Id, ref Cookie, out Code);
                        return Get(Config.WebConfig.Port, "/iw/rc?id=" + Regex.Match(Contenu, "#(\\w+)\\\\?'\\)\\.data\\(\\\\?'griddata").Groups[1].Value, ref Cookie, out Code);
                    };
                    Assert.Contains("\"Rows\": [ { \"Data\": [\"réception chemises\", \"été 2026\", \"BR\", \"magasin de démonstration\", \"03/02/2026 10:00\", \"1\", \"25\"], \"SubData\": [\"10\",\"10\",\"5\"] } ]", Onglet("fstock-logo-reception.png"));
                    Assert.Contains("\"Rows\": [ { \"Data\": [\"05/02/2026\", \"magasin de démonstration\", \"1\", \"1\", \"199.50\", \"\", \"MARTIN Claire\", \"5\"], \"SubData\": [\"2\",\"3\"] } ]", Onglet("fstock-logo-vente.png"));
                    // with the menu's and the tabs' images the plug-in publishes
                    Get(Config.WebConfig.Port, "/iw/imgs/fstock-logo-general.png", ref Cookie, out Code);
                    Assert.Equal(200, Code);
                }
                finally
                {
                    Web.Stop(true, 5);
                    Directory.Delete(Dossier, true);
                }
            }
        }

        /// <summary>Test run on the web service (Demarrer, its cache in a folder of its own), stopped and its folder deleted after</summary>
        internal static void AvecLeServiceWeb(Action<WebServiceHost> Test)
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "wareports-" + Guid.NewGuid().ToString("N"));
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                WebServiceHost Web = Demarrer(Service, Dossier);
                try { Test(Web); }
                finally
                {
                    Web.Stop(true, 5);
                    Directory.Delete(Dossier, true);
                }
            }
        }

        [Fact]
        public void ThePhotosOfAListAskedAtOnceAreAllServed()
        {
            AvecLeServiceWeb(Web =>
            {
                // A list's models each ask their sequence's thumbnail as a browser does, side by side; sequences without a photo share
                // the generic picture, written once in the cache
                int[] Codes = ParallelEnumerable.Range(1, 16).WithDegreeOfParallelism(16).Select(i =>
                {
                    int Code;
                    string Cookie = null;
                    Get(Web.WebServiceConfiguration.WebConfig.Port, "/core/photo?type=thumb&isDiapo=vrai&id=" + i, ref Cookie, out Code);
                    return Code;
                }).ToArray();
                Assert.All(Codes, c => Assert.Equal(200, c));
            });
        }

        [Fact]
        public void APhotoNumberThatTheBaseDoesNotHoldIsNotFound()
        {
            AvecLeServiceWeb(Web =>
            {
                int Code;
                string Cookie = null;
                Get(Web.WebServiceConfiguration.WebConfig.Port, "/core/photo?type=small&id=999999", ref Cookie, out Code);
                Assert.Equal(404, Code);
            });
        }
    }
}
