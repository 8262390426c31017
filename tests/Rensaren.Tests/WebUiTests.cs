using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using WebServiceCore;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The web interface (085's pages, scripts and style sheets, 084's forms) used in a browser: Debian's chromium, headless,
    /// driven through chromedriver's WebDriver protocol, on the web service linked to a replication service behind the
    /// licence check.
    /// </summary>
    [Collection("Fenêtres")]
    public class WebUiTests
    {
        /// <summary>A headless chromium of its own (a new profile folder), driven by chromedriver's HTTP commands.</summary>
        sealed class Navigateur : IDisposable
        {
            readonly Process _Pilote;
            readonly string _Adresse, _Profil = Path.Combine(Path.GetTempPath(), "chromium-" + Guid.NewGuid().ToString("N"));
            readonly JavaScriptSerializer _Json = new JavaScriptSerializer();

            public Navigateur()
            {
                int Port = WebServiceCoreTests.FreePort();
                _Adresse = "http://127.0.0.1:" + Port;
                _Pilote = Process.Start(new ProcessStartInfo("chromedriver", "--port=" + Port) { UseShellExecute = false });
                Attendre(() => { try { return Commande("GET", "/status", null) != null; } catch (WebException) { return false; } }, "chromedriver");
                object Session = Commande("POST", "/session", new Dictionary<string, object> { { "capabilities", new Dictionary<string, object> { { "alwaysMatch", new Dictionary<string, object> {
                    { "goog:chromeOptions", new Dictionary<string, object> { { "binary", "/usr/bin/chromium" }, { "args", new[] { "--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
                        "--disable-background-networking", "--disable-component-update", "--disable-sync", "--window-size=1280,1024", "--user-data-dir=" + _Profil } } } },
                    { "goog:loggingPrefs", new Dictionary<string, object> { { "browser", "ALL" } } } } } } } });
                _Adresse += "/session/" + ((IDictionary)Session)["sessionId"];
            }

            object Commande(string Methode, string Chemin, object Corps)
            {
                HttpWebRequest Requete = (HttpWebRequest)WebRequest.Create(_Adresse + Chemin);
                Requete.Method = Methode;
                Requete.Proxy = null;
                if (Corps != null)
                {
                    byte[] Octets = Encoding.UTF8.GetBytes(_Json.Serialize(Corps));
                    Requete.ContentType = "application/json";
                    using (Stream Flux = Requete.GetRequestStream())
                        Flux.Write(Octets, 0, Octets.Length);
                }
                HttpWebResponse Reponse;
                try { Reponse = (HttpWebResponse)Requete.GetResponse(); }
                catch (WebException Ex) when (Ex.Response != null) { Reponse = (HttpWebResponse)Ex.Response; }
                using (StreamReader Lecteur = new StreamReader(Reponse.GetResponseStream()))
                {
                    object Valeur = ((IDictionary)_Json.DeserializeObject(Lecteur.ReadToEnd()))["value"];
                    if (Reponse.StatusCode != HttpStatusCode.OK)
                        throw new InvalidOperationException(Chemin + " : " + ((IDictionary)Valeur)["message"]);
                    return Valeur;
                }
            }

            public static void Attendre(Func<bool> Condition, string Quoi)
            {
                for (DateTime Fin = DateTime.Now.AddSeconds(30); !Condition(); Thread.Sleep(200))
                    Assert.True(DateTime.Now < Fin, "Attendu : " + Quoi);
            }

            public void Ouvrir(string Url) { Commande("POST", "/url", new Dictionary<string, object> { { "url", Url } }); }

            public object Script(string Code) { return Commande("POST", "/execute/sync", new Dictionary<string, object> { { "script", Code }, { "args", new object[0] } }); }

            /// <summary>The element of the XPath, once shown; null until then.</summary>
            string Element(string XPath)
            {
                try
                {
                    string Id = (string)((IDictionary)Commande("POST", "/element", new Dictionary<string, object> { { "using", "xpath" }, { "value", XPath } })).Values.Cast<object>().First();
                    return (bool)Commande("GET", "/element/" + Id + "/displayed", null) ? Id : null;
                }
                catch (InvalidOperationException) { return null; }
            }

            public bool Visible(string XPath) { return Element(XPath) != null; }

            /// <summary>A click of the mouse on the element of the XPath, once shown (again if the page replaced it meanwhile).</summary>
            public void Cliquer(string XPath)
            {
                Attendre(() => { try { string Id = Element(XPath); return Id != null && Commande("POST", "/element/" + Id + "/click", new Dictionary<string, object>()) == null; } catch (InvalidOperationException) { return false; } }, XPath);
            }

            public void Taper(string XPath, string Texte)
            {
                string Id = null;
                Attendre(() => (Id = Element(XPath)) != null, XPath);
                Commande("POST", "/element/" + Id + "/clear", new Dictionary<string, object>());
                Commande("POST", "/element/" + Id + "/value", new Dictionary<string, object> { { "text", Texte } });
            }

            /// <summary>The lines of the tables that match the selector, their cells' texts joined by « | ».</summary>
            public string[] Lignes(string Selecteur)
            {
                return ((IEnumerable)Script("return $('" + Selecteur + " tr').map(function () { return $(this).children().map(function () { return $(this).text(); }).get().join('|'); }).get();")).Cast<string>().ToArray();
            }

            /// <summary>The browser's errors since the last call (scripts, resources the server refused).</summary>
            public string[] Erreurs()
            {
                return ((IEnumerable)Commande("POST", "/se/log", new Dictionary<string, object> { { "type", "browser" } })).Cast<IDictionary>()
                    .Where(e => (string)e["level"] == "SEVERE").Select(e => (string)e["message"]).ToArray();
            }

            public void Dispose()
            {
                try { Commande("DELETE", "", null); }
                finally
                {
                    _Pilote.Kill();
                    _Pilote.WaitForExit();
                    Directory.Delete(_Profil, true);
                }
            }
        }

        [Fact]
        public void TheInterfaceLogsInShowsTheMenuTheProductSheetOfTheDemoShirtAndAReportPreview()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "webui-" + Guid.NewGuid().ToString("N"));
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                WebServiceHost Web = WaReportsTests.Demarrer(Service, Dossier);
                try
                {
                    using (Navigateur Chromium = new Navigateur())
                    {
                        // « / » loads the pages' scripts, then shows the login page and the store's profiles
                        Chromium.Ouvrir("http://127.0.0.1:" + Web.WebServiceConfiguration.WebConfig.Port + "/");
                        Chromium.Cliquer("//ul[@id='login-profiles']/li[span[@class='name']='Gestion']");
                        // A wrong password is refused on the login page
                        Chromium.Taper("//input[@id='login-password']", "faux");
                        Chromium.Cliquer("//button[@id='login-continue']");
                        Navigateur.Attendre(() => Chromium.Visible("//p[@id='login-error' and .=\"Nom d'utilisateur ou mot de passe incorrect\"]"), "le refus du mot de passe");
                        Assert.Equal("/login", Chromium.Script("return location.pathname;"));
                        Assert.All(Chromium.Erreurs(), e => Assert.Contains("/core/login?username=Gestion&password=faux", e));

                        // The right one opens the interface on the user's menu, the server reachable
                        Chromium.Taper("//input[@id='login-password']", "demo");
                        Chromium.Cliquer("//button[@id='login-continue']");
                        Navigateur.Attendre(() => Chromium.Visible("//div[@id='WMenu']//span[@class='menu-title' and .='Analyses']"), "le menu");
                        Assert.False(Chromium.Visible("//div[@id='gdisconnected']"));

                        // The product sheet: the demo shirt chosen in its list shows its stock over the stores
                        Chromium.Cliquer("//span[@class='menu-title' and .='Fiche produits']");
                        Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span[@class='main']='ch100' and span='Bleu']");
                        Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").Contains("magasin de démonstration|20|39.90"), "le stock de ch100 bleu");
                        // its receptions and sales tabs, chosen in the tabs' list
                        Chromium.Cliquer("//p[@class='combohead' and .='Les informations principales sur votre produit']");
                        Chromium.Cliquer("//div[@class='WComboPopup']//li[span[@class='main']='Réceptions']");
                        Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").Contains("réception chemises|été 2026|magasin de démonstration|03/02/2026 10:00|25|10|10|5"), "la réception de ch100 bleu");
                        Chromium.Cliquer("//p[@class='combohead' and .='Vue synthétique des réceptions']");
                        Chromium.Cliquer("//div[@class='WComboPopup']//li[span[@class='main']='Ventes']");
                        Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").Contains("05/02/2026|magasin de démonstration|1|1|199.50||MARTIN Claire|5|2|3"), "la vente de ch100 bleu");

                        // A report's preview, from the menu's analyses
                        Chromium.Cliquer("//div[@class='WMenuHeader']");
                        Chromium.Cliquer("//span[@class='menu-title' and .='Analyses']");
                        Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='Stock par taille']");
                        Navigateur.Attendre(() => Chromium.Lignes(".WReportPreview table").FirstOrDefault() == "Libellé de taille|Stock", "l'aperçu de l'analyse");
                        Assert.Empty(Chromium.Erreurs());
                    }
                }
                finally
                {
                    Web.Stop(true, 5);
                    Directory.Delete(Dossier, true);
                }
            }
        }
    }
}
