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
                BaseLocale.Executer(Pool, "DELETE FROM imessage_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", Profil);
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

                    Assert.DoesNotContain("erreurs", Rapport);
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
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "ESPECE       0000000004500" && l.EndsWith(" 1     0001000000Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "0000000000000" + "00002" + "00008000" && l.EndsWith("0002000000Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "REMISE F     0000000001000" && l.EndsWith(" F     0002000000Z"));
                    Assert.Contains(Ventes, l => l.Substring(35, 26) == "CHEQUE BANCAI0000000010000" && l.EndsWith(" 2     0002000000Z"));
                });
            }
            finally { Directory.Delete(Sortie, true); }
        }
    }
}
