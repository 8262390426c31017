using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IOLicence;
using LectureCodeBarres;
using piu_Pririfen;
using PlugIns;
using PlugIns.Addons;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 002 Pririfen: the "RB" voucher reader that the scan search (QueVeuxTu) calls when nothing
    /// matched the scanned code. 046 piu-Pririfen: its three tasks, listed in the task designer with
    /// their options windows (002), and run on the service as its scheduler runs them, behind the
    /// licence check (the licence names the specific « Pririfen »).
    /// </summary>
    [Collection("Fenêtres")]
    public class PririfenTests
    {
        const long Profil = 4040 * 16384L + 1;

        [Fact]
        public void LecteurBon_LaisseLeCodeAuxAutresPluginsQuandLOperateurDemandeUnClient()
        {
            // "RB" followed by a valid EAN 13: a Pririfen voucher code, but scanned after the
            // customer key, so the reader must not claim it.
            QueVeuxTu Recherche = new QueVeuxTu();
            Recherche.ChampRecherche = "RB4006381333931";
            Recherche.Action = QueVeuxTu.TAction.Client;
            PluginComportement.PluginComportementEnvironment Env = new PluginComportement.PluginComportementEnvironment(new object[] { Recherche });

            new PluginLectureCode(typeof(Pririfen.PluginCodeBon)).Launch(Env);

            Assert.Null(Env.NoReturns);
            Assert.Empty(Recherche.Informations);
        }

        /// <summary>The licence of the service (and of its sessions) names the specific the plug-in needs.</summary>
        static void Specifique(BehindLicence.Service Service)
        {
            ((Dictionary<IOLicenceOptions, string>)typeof(IOLicence.IOLicence).GetField("_Options", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(Service.Daemon.Licence))[IOLicenceOptions.Specifics] = "pririfen";
        }

        static CronArgsPririfen.MapMagasin Mapp(string No_Magasin, string Code)
        {
            return new CronArgsPririfen.MapMagasin { No_Magasin = No_Magasin, Mapping = Code };
        }

        [Fact]
        public void TheThreeTasksAreListedInTheTaskDesignerWithTheirOptionsWindows()
        {
            // The plug-ins found as the client finds them beside its program
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            CronArgsPririfen Export = new CronArgsPririfen { No_Fournisseur = "4915200", ExportVente = true, NbJours = 3 };
            Export.ListeMagasin.Add("16384");
            Export.MappingMagasin.Add(Mapp("16384", "MAG01"));
            Export.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = "/srv/pririfen" };
            CronArgsPririfenClient Clients = new CronArgsPririfenClient();
            Clients.URL.Path = "/srv/clients";
            Clients.MappingMagasin.Add(Mapp("16384", "mag01"));
            CronArgsVte Ventes = new CronArgsVte { EmailAddress = "ventes@exemple.fr", SansModifStock = true, Archive = true, CheminArchive = "/srv/archives" };
            Ventes.MappingMagasin.Add(Mapp("16384", "MAG01"));
            var Taches = new[] {
                new { Tache = typeof(TachePririfen), Options = typeof(Pririfen.ArgsPririfen), Xml = Export.ToXml() },
                new { Tache = typeof(TachePririfenClient), Options = typeof(Pririfen.ArgsPririfenClient), Xml = Clients.ToXml() },
                new { Tache = typeof(TacheVte), Options = typeof(Pririfen.ArgsVte), Xml = Ventes.ToXml() } };
            Dictionary<Type, string> Relus = new Dictionary<Type, string>();
            BaseSetupTests.Connecte(Service =>
            {
                Specifique(Service);
                foreach (var Tache in Taches)
                {
                    string Entree = PluginManager.DefaultManager.CronTasks.Single(t => t.TacheCronObjectType == Tache.Tache).GetUniqueIdentifier();
                    CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                    using (Form Fenetre = Fiche.GetNewRecordWindow())
                    {
                        Fenetre.Show();
                        // The task row as the record reads it from crontab: its task is chosen in the designer's list
                        typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Fiche, new object[] { new[] {
                            "16384", "16384", "pririfen", "0", "0", "*", "*", "*", "*", Entree, Tache.Xml, "0" } });
                        TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                        Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                        Control Options = Onglets.SelectedTab.Controls.Cast<Control>().Single();
                        Assert.IsType(Tache.Options, Options);
                        if (Options is Pririfen.ArgsVte)
                        {
                            // A second store mapping, entered in the options window
                            Control Mapping = Options.Controls.OfType<Pririfen.MappingMagasins>().Single();
                            Mapping.Controls.Find("vTextBoxCode", false).Single().Text = "DEP51";
                            AvTextBox.AvRechFile Magasin = (AvTextBox.AvRechFile)Mapping.Controls.Find("avMagasin", false).Single();
                            Magasin.Choix = "83574784";
                            Assert.True(FenetresDeTest.Pump(() => Magasin.Text != ""));
                            ((Button)Mapping.Controls.Find("vButtonAjouter", false).Single()).PerformClick();
                        }
                        string Xml = "";
                        FenetresDeTest.Pump(() => (Xml = ((ICronConfControl)Options).SaveToString()) != "");
                        Relus[Tache.Tache] = Xml;
                    }
                }
            });

            CronArgsPririfen Export2 = CronArgsPririfen.LoadFromXML(Relus[typeof(TachePririfen)]);
            Assert.Equal(new[] { "16384" }, Export2.ListeMagasin);
            Assert.Equal("MAG01", Export2.MappingMagasin.Single().Mapping);
            Assert.Equal(3, Export2.NbJours);
            Assert.True(Export2.ExportVente && !Export2.ExportArticle);
            Assert.Equal("4915200", Export2.No_Fournisseur);
            Assert.Equal("/srv/pririfen", Export2.URL.Path);
            Assert.Equal("mag01", CronArgsPririfenClient.LoadFromXML(Relus[typeof(TachePririfenClient)]).MappingMagasin.Single().Mapping);
            Assert.Equal("/srv/clients", CronArgsPririfenClient.LoadFromXML(Relus[typeof(TachePririfenClient)]).URL.Path);
            CronArgsVte Ventes2 = CronArgsVte.LoadFromXML(Relus[typeof(TacheVte)]);
            Assert.Equal(new[] { "MAG01=16384", "DEP51=83574784" }, Ventes2.MappingMagasin.Select(m => m.Mapping + "=" + m.No_Magasin));
            Assert.True(Ventes2.SansModifStock && Ventes2.Archive && !Ventes2.ModifVte);
            Assert.Equal("/srv/archives", Ventes2.CheminArchive);
            Assert.Equal("ventes@exemple.fr", Ventes2.EmailAddress);
        }

        [Fact]
        public void TheSalesImportOptionsSayWhyAnEmptyAddressIsRefused()
        {
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                Specifique(Service);
                string Entree = PluginManager.DefaultManager.CronTasks.Single(t => t.TacheCronObjectType == typeof(TacheVte)).GetUniqueIdentifier();
                CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                using (Form Fenetre = Fiche.GetNewRecordWindow())
                {
                    Fenetre.Show();
                    typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Fiche, new object[] { new[] {
                        "16384", "16384", "ventes jl", "0", "0", "*", "*", "*", "*", Entree, new CronArgsVte().ToXml(), "0" } });
                    TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    // Validated with no address: refused, and the user told why
                    string Message = null;
                    using (System.Windows.Forms.Timer Reponse = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        Reponse.Tick += delegate
                        {
                            Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                            if (Boite == null) return;
                            // Its title and the text it draws (Mono's MessageBoxForm)
                            Message = Boite.Text + " / " + Boite.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Boite);
                            Boite.DialogResult = DialogResult.OK;
                        };
                        Reponse.Start();
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Message != null), "message");
                    }
                    Assert.Contains("Saisie invalide", Message);
                    Assert.Contains("Veuillez indiquer l'adresse e-mail.", Message);
                    Assert.False(Fiche.GetIfRecordValidated());
                }
            });
        }

        /// <summary>
        /// Logged in to the service (a profile of the test's own that exports data), the plug-ins of
        /// the service found beside it, its licence naming the specific; Test gets the session's stream.
        /// </summary>
        static void Connecte(Action<BehindLicence.Service, RepClient.RepStream> Test)
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            BehindLicence.Profil(Pool, Profil, "pririfen", ((int)CSTRights.DataExport).ToString());
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    Specifique(Service);
                    Test(Service, BehindLicence.Login(Service, "pririfen", "demo"));
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM imessage_profil WHERE no_profil = @n; DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", Profil);
                Pool.CloseConnections();
            }
        }

        /// <summary>
        /// Launches the task on the service as the designer's « launch » does (launchcron), its report
        /// sent to the profile; gives the report once written.
        /// </summary>
        static string Lance(BehindLicence.Service Service, RepClient.RepStream Stream, Type Tache, string Config)
        {
            string Libelle = "pririfen " + Guid.NewGuid().ToString("N");
            CronTacheLaunchArgs Launch = new CronTacheLaunchArgs(Libelle, "piu-Pririfen", Tache, CronTabOptions.SendToProfil, Config);
            Assert.Equal(250, (int)Stream.Send(new ProgressTraitment(), Launch.GetQuery()).AnswerCode);
            object Rapport = null;
            for (int i = 0; i < 600 && (Rapport = BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT corps FROM imessage WHERE sujet LIKE @s", "@s", "%" + Libelle + "%")) == null; i++)
                Thread.Sleep(100);
            BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM imessage WHERE sujet LIKE @s", "@s", "%" + Libelle + "%");
            Assert.NotNull(Rapport);
            return (string)Rapport;
        }

        static void SansErreur(string Rapport)
        {
            Assert.False(Rapport.Contains("erreurs suivantes"), Rapport);
        }

        static string Dossier()
        {
            string Chemin = Path.Combine(Path.GetTempPath(), "pririfen-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Chemin);
            return Chemin;
        }

        /// <summary>The lines of the file Nom of the archive that the export sent.</summary>
        static string[] Archive(string Dossier, string Zip, string Nom)
        {
            string Chemin = Path.Combine(Dossier, Zip);
            Assert.True(File.Exists(Chemin), Zip + " absent : " + string.Join(", ", Directory.GetFiles(Dossier)));
            using (ICSharpCode.SharpZipLib.Zip.ZipFile Archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(Chemin))
            using (StreamReader Lecteur = new StreamReader(Archive.GetInputStream(Archive.GetEntry(Nom))))
                return Lecteur.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void ExportWritesTheArticlesStoresAndSalesOfTheDemo()
        {
            string Sortie = Dossier();
            try
            {
                Connecte((Service, Stream) =>
                {
                    CronArgsPririfen Args = new CronArgsPririfen { No_Fournisseur = "4915200", ExportArticle = true, ExportMagasin = true, ExportVente = true, NbJours = 0, Date = "11032025" };
                    Args.ListeMagasin.Add("16384");
                    Args.MappingMagasin.Add(Mapp("16384", "MAG01"));
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Sortie };

                    string Rapport = Lance(Service, Stream, typeof(TachePririfen), Args.ToXml());

                    SansErreur(Rapport);
                    string Jour = DateTime.Now.ToString("yyyyMMdd");
                    // The supplier's pullover in its two sizes, at its cost and price in cents
                    string[] Articles = Archive(Sortie, "Article" + Jour + ".zip", "Article" + Jour + ".Txt");
                    Assert.Equal(2, Articles.Length);
                    Assert.All(Articles, l => Assert.Contains(";pull01;", l));
                    Assert.All(Articles, l => Assert.Contains(";2000;4900;", l));
                    Assert.Equal(new[] { "MAG01;magasin de d?monstration" }, Archive(Sortie, "Magasin" + Jour + ".zip", "Magasin" + Jour + ".Txt"));
                    // The two sales of the demo day, in the partner's fixed-width layout: the shirt paid in
                    // cash, then the trousers (2 × 80,00 sold 150,00) and the belt paid by cheque and by card
                    string[] Ventes = Archive(Sortie, "VTEFIDMAG01" + Jour + ".zip", "VTEFIDMAG01" + Jour + ".Txt");
                    Assert.All(Ventes, l => Assert.Equal(92, l.Length));
                    Assert.Equal("Z 011 0000  0311101201", Ventes[0].Substring(0, 22));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "ESPECE       0000000004500" && l.EndsWith(" 1     0001000001Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "0000000000000" + "00002" + "00008000" && l.EndsWith("0001000002Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "REMISE F     0000000001000" && l.EndsWith(" F     0001000002Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "CHEQUE BANCAI0000000010000" && l.EndsWith(" 2     0001000002Z"));
                });
            }
            finally { Directory.Delete(Sortie, true); }
        }

        [Fact]
        public void ExportWritesASaleWithoutSellerUnderSellerCode00()
        {
            string Sortie = Dossier();
            try
            {
                Connecte((Service, Stream) =>
                {
                    // The demo depot's sale of the demo day, its receipt and line without seller (its seller taken off, given back)
                    const string Vendeur = "UPDATE ligvte SET no_vendeur = @n WHERE no_ligvte = 83607552; UPDATE detvte SET no_vendeur = @n WHERE no_detvte = 83623936";
                    BaseLocale.Executer(Service.Daemon.SqlPool, Vendeur, "@n", DBNull.Value);
                    try
                    {
                    CronArgsPririfen Args = new CronArgsPririfen { No_Fournisseur = "4915200", ExportVente = true, NbJours = 0, Date = "11032025" };
                    Args.ListeMagasin.Add("83574784");
                    Args.MappingMagasin.Add(Mapp("83574784", "DEP51"));
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Sortie };

                    SansErreur(Lance(Service, Stream, typeof(TachePririfen), Args.ToXml()));
                    string[] Ventes = Archive(Sortie, "VTEFIDDEP51" + DateTime.Now.ToString("yyyyMMdd") + ".zip", "VTEFIDDEP51" + DateTime.Now.ToString("yyyyMMdd") + ".Txt");
                    Assert.All(Ventes, l => Assert.StartsWith("Z 511 0000  0311170500" + "0000000000000", l));
                    }
                    finally { BaseLocale.Executer(Service.Daemon.SqlPool, Vendeur, "@n", 83574784L); }
                });
            }
            finally { Directory.Delete(Sortie, true); }
        }

        [Fact]
        public void CustomerImportCreatesTheCustomerOfAFile()
        {
            string Source = Dossier();
            const string Client = "DELETE FROM adresses WHERE no_adresses IN (SELECT f.no_adresses FROM familleclient AS f JOIN membre AS m ON (m.no_familleclient = f.no_familleclient) WHERE m.nom ILIKE 'pririfen-essai') " +
                "OR no_membre IN (SELECT no_membre FROM membre WHERE nom ILIKE 'pririfen-essai'); " +
                "DELETE FROM codecarte WHERE no_carte IN (SELECT c.no_carte FROM carte AS c JOIN membre AS m ON (m.no_membre = c.no_membre) WHERE m.nom ILIKE 'pririfen-essai'); " +
                "DELETE FROM code WHERE code = '999904040001'; DELETE FROM carte WHERE no_membre IN (SELECT no_membre FROM membre WHERE nom ILIKE 'pririfen-essai'); " +
                "DELETE FROM familleclient WHERE no_familleclient IN (SELECT no_familleclient FROM membre WHERE nom ILIKE 'pririfen-essai'); DELETE FROM membre WHERE nom ILIKE 'pririfen-essai'";
            // The partner's customer file of its store « mag01 »: a header, then one customer per line
            File.WriteAllLines(Path.Combine(Source, "clientmag01.txt"), new[] { "entete",
                ";0999904040001;Mr;Pririfen-Essai;Jean;12/05/1970;1 rue du test;;69001;Lyon;;;;120" });
            try
            {
                Connecte((Service, Stream) =>
                {
                    // The settings the service runs the task with: the demo store's (its country) and the task's profile's, saved
                    // as Paramétrages saves them (the customers module's default card)
                    BaseLocale.Executer(Service.Daemon.SqlPool, Client + "; INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                        "VALUES (@n, 16384, @n, 'ParamsCarteDefaut', '16384')", "@n", Profil);
                    CronArgsPririfenClient Args = new CronArgsPririfenClient();
                    Args.URL.Path = Source;
                    Args.MappingMagasin.Add(Mapp("16384", "mag01"));

                    string Rapport = Lance(Service, Stream, typeof(TachePririfenClient), Args.ToXml());
                    SansErreur(Rapport);
                    // The customer, of the mapped store, with his address, his card code (without its leading zeros) and points
                    Assert.Equal("jean|lyon|999904040001|120|16384", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT lower(m.prenom) || '|' || lower(a.ville) || '|' || co.code || '|' || c.n_point || '|' || f.no_magasin FROM membre AS m " +
                        "JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) JOIN adresses AS a ON (a.no_adresses = f.no_adresses) " +
                        "JOIN carte AS c ON (c.no_membre = m.no_membre) JOIN codecarte AS cc ON (cc.no_carte = c.no_carte) JOIN code AS co ON (co.no_code = cc.no_code) WHERE m.nom ILIKE 'pririfen-essai'")));
                    BaseLocale.Executer(Service.Daemon.SqlPool, Client);
                });
            }
            finally { Directory.Delete(Source, true); }
        }

        /// <summary>The sale of the test in store 16384, till 7, the day before: its rows, the codes of its articles.</summary>
        const string Vente = "DELETE FROM modreg WHERE no_ligvte IN (SELECT l.no_ligvte FROM ligvte AS l JOIN entvte AS e ON (e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.caisse = 7 AND e.date_vte = @j); " +
            "DELETE FROM detvte WHERE no_ligvte IN (SELECT l.no_ligvte FROM ligvte AS l JOIN entvte AS e ON (e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.caisse = 7 AND e.date_vte = @j); " +
            "DELETE FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = 16384 AND caisse = 7 AND date_vte = @j); " +
            "DELETE FROM entvte WHERE no_magasin = 16384 AND caisse = 7 AND date_vte = @j";

        /// <summary>Quantity sold (qvt) of the shirt CH100 in sizes S and M.</summary>
        static string Vendus(BehindLicence.Service Service)
        {
            return Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(CAST(qvt AS text), ' ' ORDER BY no_article) FROM article WHERE no_article IN (327680, 344064)"));
        }

        [Fact]
        public void SalesImportWritesBackTheSaleOfTheExportedFile()
        {
            string Echange = Dossier();
            DateTime Jour = DateTime.Today.AddDays(-1);
            Connecte((Service, Stream) =>
            {
                string Avant = Vendus(Service);
                try
                {
                    // The shirt's « JL » code (size S) and GVV code (size M), then a sale of the test: one S, two M sold
                    // 69,80 instead of 79,80, by the seller of code 1, paid 109,70 by card; its receipt 7 of till 7
                    BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO code (no_code, code, type) VALUES (66191361, '3251110000012', 1), (66191362, '8800000000017', 1); " +
                        "INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (66191361, 327680, 327680), (66191362, 327680, 344064); " +
                        "INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (66191361, 16384, @j, 7); " +
                        "INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, typevente) VALUES (66191361, 66191361, 114695, 327680, 0); " +
                        "INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, code, qt_vte, pv, pvt, taxe1, date_vte, heure) VALUES " +
                        "(66191361, 66191361, 327680, 327680, 327680, '3251110000012', 1, 39.90, 39.90, 1.2, @j, @h), (66191362, 66191361, 327680, 327680, 344064, '8800000000017', 2, 39.90, 69.80, 1.2, @j, @h); " +
                        "INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg) VALUES (66191361, 66191361, 83607552, @h, 109.70)", "@j", Jour, "@h", Jour.AddHours(11.5));
                    CronArgsPririfen Export = new CronArgsPririfen { No_Fournisseur = "4915200", ExportVente = true, NbJours = 0, Date = Jour.ToString("ddMMyyyy") };
                    Export.ListeMagasin.Add("16384");
                    Export.MappingMagasin.Add(Mapp("16384", "JL001"));
                    Export.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Echange };
                    SansErreur(Lance(Service, Stream, typeof(TachePririfen), Export.ToXml()));
                    BaseLocale.Executer(Service.Daemon.SqlPool, Vente, "@j", Jour);

                    // The export's file read back for the store mapped to the partner's code, first without the stock
                    CronArgsVte Args = new CronArgsVte { SansModifStock = true };
                    Args.URL.Path = Echange;
                    Args.MappingMagasin.Add(Mapp("16384", "JL001"));
                    SansErreur(Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
                    Func<string> Ecrit = () => Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT string_agg(l.n_debit || ' ' || v.code_vendeur || ' ' || d.code || ' ' || d.no_article || ' ' || d.qt_vte || ' ' || d.pv || ' ' || d.pvt || ' ' || d.taxe1 || ' ' || to_char(d.heure, 'HH24:MI') " +
                        "|| ' ' || d.no_sous_famille || ' ' || COALESCE(CAST(d.date_vte = e.date_vte AS text), 'sans jour'), ', ' ORDER BY d.code) || ' / ' || (SELECT string_agg(r.type_reg || ' ' || m.rg, ', ') FROM modreg AS m JOIN reglement AS r ON (r.no_reglement = m.no_reglement) JOIN ligvte AS l2 ON (l2.no_ligvte = m.no_ligvte) " +
                        "JOIN entvte AS e2 ON (e2.no_entvte = l2.no_entvte) WHERE e2.no_magasin = 16384 AND e2.caisse = 7 AND e2.date_vte = @j) FROM detvte AS d JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) " +
                        "JOIN entvte AS e ON (e.no_entvte = l.no_entvte) JOIN vendeur AS v ON (v.no_vendeur = d.no_vendeur) WHERE e.no_magasin = 16384 AND e.caisse = 7 AND e.date_vte = @j", "@j", Jour));
                    // (its lines on their sale's day, taxed at 20 %)
                    const string Relu = "114695 1 3251110000012 327680 1 39.9000 39.9000 1.2000 11:30 327680 true, 114695 1 8800000000017 344064 2 39.9000 69.8000 1.2000 11:30 327680 true / cc 109.7000";
                    Assert.Equal(Relu, Ecrit());
                    Assert.Equal(Avant, Vendus(Service));

                    // Read again once the sale is gone, the stock moved: one S and two M more sold
                    BaseLocale.Executer(Service.Daemon.SqlPool, Vente, "@j", Jour);
                    Args.SansModifStock = false;
                    SansErreur(Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
                    Assert.Equal(Relu, Ecrit());
                    int[] Qvt = Avant.Split(' ').Select(int.Parse).ToArray();
                    Assert.Equal((Qvt[0] + 1) + " " + (Qvt[1] + 2), Vendus(Service));

                    // Read a third time, the sale already there: left as it is
                    Assert.Contains("déjà présent", Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
                    Assert.Equal(Relu, Ecrit());
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, Vente, "@j", Jour);
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM critcode WHERE no_code IN (66191361, 66191362); DELETE FROM code WHERE no_code IN (66191361, 66191362)");
                    string[] Qvt = Avant.Split(' ');
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qvt = CAST(@s AS int) WHERE no_article = 327680; UPDATE article SET qvt = CAST(@m AS int) WHERE no_article = 344064; " +
                        VentesCaisseTests.DatesRendues, "@s", Qvt[0], "@m", Qvt[1], "@j", Jour);
                    Directory.Delete(Echange, true);
                }
            });
        }

        [Fact]
        public void SalesImportTakesTheOptionsSellerAndSubFamilyWhereTheFileNamesNone()
        {
            string Source = Dossier();
            DateTime Jour = DateTime.Today.AddDays(-1);
            // A receipt 9 of till 7 in the export's layout: a seller code (42) and an article code the base does not know,
            // one piece at 25,00 paid in cash
            string Entete = "Z 017 0000  " + Jour.ToString("MMdd") + "1000" + "42" + "0000000000000";
            File.WriteAllLines(Path.Combine(Source, "VTEFIDJL001" + DateTime.Today.ToString("yyyyMMdd") + ".Txt"), new[] {
                Entete + "2999999999999" + "00001" + "00002500" + new string(' ', 15) + "     0007000009Z",
                Entete + "ESPECE       " + "00000" + "00002500" + "0000000000000 1" + "     0007000009Z" });
            Connecte((Service, Stream) =>
            {
                try
                {
                    CronArgsVte Args = new CronArgsVte { No_Vendeur = "83574784", No_Sous_Famille = "327680" };
                    Args.URL.Path = Source;
                    Args.MappingMagasin.Add(Mapp("16384", "JL001"));

                    SansErreur(Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
                    Assert.Equal("147463 83574784 83574784 327680  1 25.0000 / 25.0000", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT l.n_debit || ' ' || l.no_vendeur || ' ' || d.no_vendeur || ' ' || d.no_sous_famille || ' ' || COALESCE(CAST(d.no_article AS text), '') || ' ' || d.qt_vte || ' ' || d.pvt " +
                        "|| ' / ' || m.rg FROM detvte AS d JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) JOIN modreg AS m ON (m.no_ligvte = l.no_ligvte) JOIN entvte AS e ON (e.no_entvte = l.no_entvte) " +
                        "WHERE e.no_magasin = 16384 AND e.caisse = 7 AND e.date_vte = @j", "@j", Jour)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, Vente, "@j", Jour);
                    Directory.Delete(Source, true);
                }
            });
        }

        [Fact]
        public void ASalesImportFromAMissingFolderSaysSoInItsReport()
        {
            string Absent = Path.Combine(Path.GetTempPath(), "pririfen-absent-" + Path.GetRandomFileName());
            Connecte((Service, Stream) =>
            {
                // Its report mailed too, where the service has no mail server
                CronArgsVte Args = new CronArgsVte { EmailAddress = "ventes@exemple.fr" };
                Args.URL.Path = Absent;
                Args.MappingMagasin.Add(Mapp("16384", "JL001"));

                Assert.Contains(Absent, Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
            });
        }

        [Fact]
        public void AnUnreadableSalesFileIsArchived()
        {
            string Source = Dossier(), Archives = Path.Combine(Dossier(), "archives");
            File.WriteAllText(Path.Combine(Source, "VTEFIDJL00120261214.Txt"), "Z 01 illisible\r\n");
            try
            {
                Connecte((Service, Stream) =>
                {
                    CronArgsVte Args = new CronArgsVte { Archive = true, CheminArchive = Archives };
                    Args.URL.Path = Source;
                    Args.MappingMagasin.Add(Mapp("16384", "JL001"));

                    Assert.Contains("VTEFIDJL00120261214.Txt ne peut être lu", Lance(Service, Stream, typeof(TacheVte), Args.ToXml()));
                    Assert.Equal("Z 01 illisible\r\n", File.ReadAllText(Path.Combine(Archives, "VTEFIDJL00120261214.Txt")));
                });
            }
            finally
            {
                Directory.Delete(Source, true);
                Directory.Delete(Path.GetDirectoryName(Archives), true);
            }
        }
    }
}
