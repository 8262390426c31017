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
        static readonly RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool { DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };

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

            /// <summary>The interface at « / » of the web service, its login page's profile « Gestion » clicked, MotDePasse typed, « Continuer ».</summary>
            public void Connexion(WebServiceHost Web, string MotDePasse)
            {
                Ouvrir("http://127.0.0.1:" + Web.WebServiceConfiguration.WebConfig.Port + "/");
                Cliquer("//ul[@id='login-profiles']/li[span[@class='name']='Gestion']");
                Taper("//input[@id='login-password']", MotDePasse);
                Cliquer("//button[@id='login-continue']");
            }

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

            /// <summary>The lines of the open popup list (a selection list's choices), their values joined by « | ».</summary>
            public string[] Choix()
            {
                return ((IEnumerable)Script("return $('.WComboPopup li').map(function () { return $(this).children('span').map(function () { return $(this).text(); }).get().join('|'); }).get();")).Cast<string>().ToArray();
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

        /// <summary>Test run with a browser of its own on the web service linked to a replication service behind the licence check.</summary>
        static void DansLeNavigateur(Action<Navigateur, WebServiceHost> Test)
        {
            WaReportsTests.AvecLeServiceWeb(Web =>
            {
                using (Navigateur Chromium = new Navigateur())
                    Test(Chromium, Web);
            });
        }

        [Fact]
        public void TheInterfaceLogsInShowsTheMenuTheProductSheetOfTheDemoShirtAndAReportPreview()
        {
            DansLeNavigateur((Chromium, Web) =>
            {
                // « / » loads the pages' scripts, then shows the login page and the store's profiles; a wrong password is refused there
                Chromium.Connexion(Web, "faux");
                Navigateur.Attendre(() => Chromium.Visible("//p[@id='login-error' and .=\"Nom d'utilisateur ou mot de passe incorrect\"]"), "le refus du mot de passe");
                Assert.Equal("/login", Chromium.Script("return location.pathname;"));
                Assert.All(Chromium.Erreurs(), e => Assert.Contains("/core/login?username=Gestion&password=faux", e));

                // The right one opens the interface on the user's menu, the server reachable
                Chromium.Taper("//input[@id='login-password']", "demo");
                Chromium.Cliquer("//button[@id='login-continue']");
                Navigateur.Attendre(() => Chromium.Visible("//div[@id='WMenu']//span[@class='menu-title' and .='Analyses']"), "le menu");
                Assert.False(Chromium.Visible("//div[@id='gdisconnected']"));

                // The product sheet: the demo shirt chosen in its list (by its code and criterion) shows every column of
                // each tab, chosen in the tabs' list, with the base's figures over the stores
                const string Magasins = "(//div[@class='WSelectionListsGroup']/div[@class='WComboBox'])[1]/p[@class='combohead']";
                Action<string> Onglet = Nom =>
                {
                    Chromium.Cliquer("(//div[@class='WSelectionListsGroup']/div[@class='WComboBox'])[2]/p[@class='combohead']");
                    Chromium.Cliquer("//div[@class='WComboPopup']//li[span='" + Nom + "']");
                };
                Action<string, string[]> Grilles = (Quoi, Lignes) => Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").SequenceEqual(Lignes), Quoi);
                const string General = "Magasin|Stock|Performance|Multiplicateur|Coefficient de sortie|Pourcentage de soldes|Commandes|Stock début|Réceptions|Ventes|Ventes soldées|Transferts +|Transferts -|Valeur du stock|Stock d'alerte|↓ Prix d'achat HT|↓ Prix de vente|↓ Dernière date de vente";
                Chromium.Cliquer("//span[@class='menu-title' and .='Fiche produits']");
                // (it opens on the list's first product, a named one: CH100 blanc)
                Navigateur.Attendre(() => Chromium.Visible("//div[contains(@class,'WPanelInfo') and .//div[div[@class='title']='Code modèle' and div[@class='value']='CH100'] and .//div[div[@class='title']='Coloris' and div[@class='value']='blanc']]"), "la première fiche");
                // CHEM-01's two sales, the store's and the depot's, counted with their date, and its stock taken over at each (11, 1)
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='CHEM-01']");
                Grilles("chem-01", new[] { General, "magasin de démonstration|7|12.50 %|2.50|||||11|1|||3|126.00||18.00|45.00|03/11/2025",
                    "dépôt de démonstration|3|25.00 %|2.50|||||1|1||3||54.00||18.00|45.00|03/11/2025", "Total|10|16.67 %|2.50|||||12|2||3|3|180.00||18.00|45.00|03/11/2025" });
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='CH100' and span='Bleu']");
                Grilles("le stock de ch100 bleu par magasin", new[] { General, "magasin de démonstration|20|20.00 %|3.33|3.33||10||25|5||||240.00||12.00|39.90|05/02/2026",
                    "Total|20|20.00 %|3.33|3.33||10||25|5||||240.00||12.00|39.90|05/02/2026" });
                // ts300's 21 in stock, from its stock taken over; then back to the shirt
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='TS300']");
                Grilles("le stock de ts300 par magasin", new[] { General, "magasin de démonstration|21||3.00|||||21|||||105.00||5.00|15.00|", "Total|21||3.00|||||21|||||105.00||5.00|15.00|" });
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='CH100' and span='Bleu']");
                Onglet("Détails");
                Grilles("ch100 bleu par taille", new[] { "Taille|S|M|L|Total", "Stock début||||", "Commandes||6|4|10", "Réceptions|10|10|5|25", "Transferts +||||", "Transferts -||||",
                    "Ventes|2|3||5", "Ventes soldées||||", "Stock|8|7|5|20", "Performance|20.00 %|30.00 %||20.00 %", "Ventes|2|3||5", "Stock d'alerte||||", "Commandes clients en cours|1|||1" });
                // Orders and receptions: each type by its name (its code where the column asks for it); the total rows sum
                // the quantities only, no date, type, code or line
                Onglet("Commandes");
                Grilles("la commande de ch100 bleu", new[] { "Type de commande|Quantité commandée|Quantité livrée|Quantité annulée|Reste à livrer|M|L", "Commande de saison|10|||10|6|4", "Total|10|||10|6|4",
                    "Date de commande|Collection du bon|Type de commande|Commande|Magasin|Quantité commandée|Quantité livrée|Quantité annulée|Reste à livrer|M|L",
                    "05/10/2026 09:00|été 2026|SCD|0-000001|magasin de démonstration|10|||10|6|4", "Total|||||10|||10|6|4" });
                // The « Type de commande » filter lists both types; each one chosen alone filters the orders' detail
                string[] Commandes = Chromium.Lignes("table.WDataGrid");
                Chromium.Cliquer("//div[@class='WComboBox']/p[@class='combohead' and .='Type de commande']");
                Navigateur.Attendre(() => Chromium.Choix().SequenceEqual(new[] { "|RCD = Commande de réassort", "|SCD = Commande de saison" }), "les types de commande");
                Chromium.Cliquer("//div[@class='WComboPopup']//li[span='RCD = Commande de réassort']");
                Grilles("aucune commande de réassort", Commandes.Take(3).Concat(new[] { Commandes[3].Replace("|M|L", ""), "Total||||||||" }).ToArray());
                Chromium.Cliquer("//div[@class='WComboPopup']//li[span='RCD = Commande de réassort']");
                Chromium.Cliquer("//div[@class='WComboPopup']//li[span='SCD = Commande de saison']");
                Grilles("la commande de saison", Commandes);
                Onglet("Réceptions");
                Grilles("la réception de ch100 bleu", new[] { "Réception|Collection du bon|Type de réception|Magasin|Date de réception|Ligne|Quantité reçue|S|M|L",
                    "réception chemises|été 2026|BR|magasin de démonstration|03/02/2026 10:00|1|25|10|10|5", "Total||||||25|10|10|5" });
                // « Codes articles »: a line per barcode, with its code, its size and the stock of its size; the total, their stocks alone
                Onglet("Codes articles");
                const string Codes = "Code|Taille|Stock|Prix d'achat HT|Prix de vente|Prix de vente soldé|Prix de vente promotionnel|Prix d'achat|Premier prix d'achat";
                Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").Take(6).SequenceEqual(new[] { Codes, "2001474560012|S|8|12.00|39.90|||12.00|12.00", "2103276800003|S|8|12.00|39.90|||12.00|12.00",
                    "2001474560029|M|7|12.00|39.90|||12.00|12.00", "2103440640008|M|7|12.00|39.90|||12.00|12.00", "2001474560036|L|5|12.00|39.90|||12.00|12.00" }), "les codes de ch100 bleu");
                Assert.Equal("Total||35||||||", Chromium.Lignes("table.WDataGrid").Last());
                Onglet("Ventes");
                Grilles("la vente de ch100 bleu", new[] { "Date de vente|Magasin|Caisse|Ticket|Montant|Client|Vendeur|Quantité vendue|S|M",
                    "05/02/2026|magasin de démonstration|1|1|199.50||MARTIN Claire|5|2|3", "Total||||199.50|||5|2|3" });

                // The store chooser names the stores of the shirt's articles; the depot alone chosen, the tabs show its figures:
                // no movement of the shirt, no stock of its barcodes; the depot's own shirt, its transfer in and its sale
                Chromium.Cliquer(Magasins);
                Navigateur.Attendre(() => Chromium.Choix().SequenceEqual(new[] { "Magasin de démonstration|Paris|Société De Démonstration", "Dépôt de démonstration|Lyon|Société De Démonstration" }), "les magasins");
                Chromium.Cliquer("//div[@class='WComboPopup']//li[span='Dépôt de démonstration']");
                Navigateur.Attendre(() => Chromium.Visible("//p[@class='combohead' and .='Dépôt de démonstration Lyon Société De Démonstration']"), "le dépôt choisi");
                Grilles("la vente de ch100 bleu au dépôt", new[] { "Date de vente|Magasin|Caisse|Ticket|Montant|Client|Vendeur|Quantité vendue", "Total|||||||" });
                Onglet("Codes articles");
                Navigateur.Attendre(() => Chromium.Lignes("table.WDataGrid").Skip(1).First() == "2001474560012|S||12.00|39.90|||12.00|12.00", "les codes de ch100 bleu au dépôt");
                Onglet("Informations générales");
                Grilles("ch100 bleu au dépôt", new[] { General, "Total|||||||||||||||||" });
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='CHEM-01']");
                Grilles("chem-01 au dépôt", new[] { General, "dépôt de démonstration|3|25.00 %|2.50|||||1|1||3||54.00||18.00|45.00|03/11/2025", "Total|3|25.00 %|2.50|||||1|1||3||54.00||18.00|45.00|03/11/2025" });
                Onglet("Ventes");
                Grilles("la vente de chem-01 au dépôt", new[] { "Date de vente|Magasin|Caisse|Ticket|Montant|Client|Vendeur|Quantité vendue|m",
                    "03/11/2025|dépôt de démonstration|1|1|45.00||MARTIN Claire|1|1", "Total||||45.00|||1|1" });

                // A report's preview, from the menu's analyses
                Chromium.Cliquer("//div[@class='WMenuHeader']");
                Chromium.Cliquer("//span[@class='menu-title' and .='Analyses']");
                Chromium.Cliquer("//div[contains(@class,'WSelectionList')]//li[span='Stock par taille']");
                Navigateur.Attendre(() => Chromium.Lignes(".WReportPreview table").FirstOrDefault() == "Libellé de taille|Stock", "l'aperçu de l'analyse");
                Assert.Empty(Chromium.Erreurs());
            });
        }

        [Fact]
        public void TheAnalysesPageShowsTheFirstReportAtOnceTheRowsPast50AndAReportByStoreAndModelWithItsStockValue()
        {
            // 57 reports: the demo's, 55 copies after it, and a last one by store and model code: its stock and stock value
            BaseLocale.Executer(Pool, "INSERT INTO mr_report (no_mr_report, no_profil, uid_export, options, libelle, loc_path, xml_def) SELECT 90000000 + n, no_profil, CAST(n AS text), options, " +
                "libelle || ' ' || to_char(n, 'FM00'), loc_path, xml_def FROM mr_report, generate_series(1, 55) AS n WHERE no_mr_report = 16384; " +
                "INSERT INTO mr_report (no_mr_report, no_profil, uid_export, options, libelle, loc_path, xml_def) SELECT 90000056, no_profil, '56', options, 'Valeur du stock', loc_path, " +
                "replace(replace(xml_def, '<Columns>', '<Columns><EMEditionColumn><UID_Element>{623804c8-9f54-44dc-8234-d997245dd7f1}</UID_Element><NormalStyle /><StyleOnCondition /><StyleCondition /><Order>1</Order></EMEditionColumn>'), " +
                "'<Levels><EMEditionLevel><UID_Element>{b39e4706-7b4e-4d15-8e5b-ec6051fa65ef}</UID_Element>', '<Levels><EMEditionLevel><UID_Element>{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}</UID_Element><NormalStyle /><StyleOnCondition /><StyleCondition /><Order>0</Order><ShowCondition /></EMEditionLevel>" +
                "<EMEditionLevel><UID_Element>{e98ee897-7ce9-4908-bd98-659a86f7af8e}</UID_Element>') FROM mr_report WHERE no_mr_report = 16384");
            try
            {
                DansLeNavigateur((Chromium, Web) =>
                {
                    Chromium.Connexion(Web, "demo");
                    // « Analyses »: the first report chosen, its table shown without a click
                    Chromium.Cliquer("//span[@class='menu-title' and .='Analyses']");
                    Navigateur.Attendre(() => Chromium.Lignes(".WReportPreview table").FirstOrDefault() == "Libellé de taille|Stock", "l'aperçu de la première analyse");
                    // 50 reports shown, « Suivants » the 7 others: the last one chosen
                    const string Liste = "//div[contains(@class,'WSelectionList')]";
                    Assert.Equal(50, Convert.ToInt32(Chromium.Script("return $('.WSelectionList li:not(.more)').length;")));
                    Chromium.Cliquer(Liste + "//li[.='Suivants']");
                    Chromium.Cliquer(Liste + "//li[span='Valeur du stock']");
                    // Its lines by store and model, each by its name, and the stock value of their articles at their purchase prices (390.00 for
                    // CH100 in the store on the demo base: 10 × 15 + 20 × 12)
                    Func<string, string, string> Ligne = (Libelle, Modele) => Convert.ToString(BaseLocale.Lire(Pool, "SELECT @l || '|' || SUM(a.stock) || '|' || CAST(SUM(a.stock * a.pa) AS numeric(15,2)) " +
                        "FROM article AS a JOIN critmod AS c ON (c.no_critmod = a.no_critmod) JOIN modele AS m ON (m.no_modele = c.no_modele) WHERE a.no_magasin = 16384 AND m.code_modele LIKE @m", "@l", Libelle, "@m", Modele));
                    string[] Attendues = { "Magasin|Code modèle|Stock|Valeur du stock", "dépôt de démonstration||3|54.00", "|CHEM-01|3|54.00", Ligne("magasin de démonstration|", "%"), Ligne("|CH100", "ch100") };
                    Func<bool> Lignes = () => Chromium.Lignes(".WReportPreview table").Intersect(Attendues).Count() == 5;
                    Navigateur.Attendre(Lignes, "l'analyse par magasin et modèle");
                    // The page reloaded: the report still chosen, its table shown
                    Chromium.Ouvrir((string)Chromium.Script("return location.href;"));
                    Navigateur.Attendre(() => Chromium.Visible(Liste + "//li[contains(@class,'selected') and span='Valeur du stock']") && Lignes(), "l'analyse choisie, la page rechargée");
                    Assert.Empty(Chromium.Erreurs());
                });
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM mr_report WHERE no_mr_report > 90000000");
                Pool.CloseConnections();
            }
        }
    }
}
