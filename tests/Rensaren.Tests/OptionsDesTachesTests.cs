using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The options windows that the entries of 054, 051, 056, 055 and 048 name, as the task record (011
    /// CronTabRecord) finds and opens them on its tab « Options de la tâche », and the task run as the
    /// service starts it with what the window saved.
    /// </summary>
    [Collection("Fenêtres")]
    public class OptionsDesTachesTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>The task's entry, among the plug-ins found as the client and the service find them.</summary>
        internal static PlugIns.PluginCronTache Entree(Type Tache)
        {
            return PlugIns.PluginManager.DefaultManager.CronTasks.Cast<PlugIns.PluginCronTache>().Single(t => t.TacheCronObjectType == Tache);
        }

        /// <summary>
        /// The task row as the record reads it from cron_tab, with Config; the options tab chosen; gives the window
        /// it shows.
        /// </summary>
        internal static ICronConfControl Onglet(CronDesigner.CronTabRecord Fiche, Type Tache, string Config)
        {
            typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", Prive).Invoke(Fiche, new object[] { new[] {
                "16384", "16384", "tâche", "0", "0", "*", "*", "*", "*", Entree(Tache).GetUniqueIdentifier(), Config, "0" } });
            TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", Prive).GetValue(Fiche);
            Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", Prive).GetValue(Fiche);
            return (ICronConfControl)Onglets.SelectedTab.Controls.Cast<Control>().Single();
        }

        /// <summary>Opens the record, shows Tache's options with Config and gives what the window saves (once Pret, what it reads, is there).</summary>
        private static string Enregistre(Type Tache, string Config, Type Fenetre, Func<ICronConfControl, bool> Pret = null)
        {
            CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
            using (Form F = Fiche.GetNewRecordWindow())
            {
                F.Show();
                ICronConfControl Options = Onglet(Fiche, Tache, Config);
                Assert.IsType(Fenetre, Options);
                if (Pret != null)
                    Assert.True(FenetresDeTest.Pump(() => Pret(Options)), "read " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)) + " " + ((Control)Options).IsHandleCreated + ((Control)Options).Visible);
                return Options.SaveToString();
            }
        }

        /// <summary>Système › Gestion des tâches automatisées, opened from the menu</summary>
        internal static CronDesigner.GeneralCronTab ListeDesTaches()
        {
            FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|Gestion des &tâches automatisées...").Launch();
            CronDesigner.GeneralCronTab Liste = null;
            Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<CronDesigner.GeneralCronTab>().FirstOrDefault()) != null), "list");
            return Liste;
        }

        /// <summary>The task record the list's « Créer » or « Modifier » opened, once it is there</summary>
        static CronDesigner.CronTabRecord FicheOuverte()
        {
            CronDesigner.CronTabRecord Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("CronTabRecord", true)).OfType<CronDesigner.CronTabRecord>().FirstOrDefault()) != null), "record");
            return Fiche;
        }

        /// <summary>The record's options tab chosen once the task's options are in it; gives their control</summary>
        static Control OngletOptions(CronDesigner.CronTabRecord Fiche)
        {
            TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", Prive).GetValue(Fiche);
            TabPage Options = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", Prive).GetValue(Fiche);
            Assert.True(FenetresDeTest.Pump(() => Onglets.TabPages.Contains(Options)), "options tab");
            Onglets.SelectedTab = Options;
            return Options.Controls.Cast<Control>().Single();
        }

        /// <summary>Système › Gestion des tâches automatisées › Créer, Tache chosen in the new record (its icon clicked); gives the record and the list</summary>
        internal static CronDesigner.CronTabRecord NouvelleTache(PlugIns.PluginCronTache Tache, out CronDesigner.GeneralCronTab Liste)
        {
            Liste = ListeDesTaches();
            ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
            CronDesigner.CronTabRecord Fiche = FicheOuverte();
            AvControl.Categoriseur Taches = (AvControl.Categoriseur)typeof(CronDesigner.CronTabRecord).GetField("bListTasks", Prive).GetValue(Fiche);
            Assert.True(Taches.SelectedEntry(Tache.Id));
            // (its icon clicked)
            typeof(Control).GetMethod("OnClick", Prive).Invoke(typeof(AvControl.Categoriseur).GetField("_Liste", Prive).GetValue(Taches), new object[] { EventArgs.Empty });
            return Fiche;
        }

        /// <summary>
        /// The task as the service starts it (RepDaemon.RunCronTache): made from its entry, with the options the window
        /// saved, in the environment the service gives it (its profile's settings); gives the message it reports.
        /// </summary>
        internal static string Lance(BehindLicence.Service Service, Type Tache, string Config)
        {
            CronTache T = CronTache.CreateFromOperation(Entree(Tache).GetUniqueIdentifier());
            T.NoProfil = BaseSetupTests.NoProfil.ToString();
            T.Config = Config;
            IDbConnection Cnx = Service.Daemon.SqlPool.GetConnection(null);
            try { return T.Run(new TemplateObjet.ProgressTraitment(), Service.Daemon.EnvironnementTache(new TemplateObjet.ProgressTraitment(), Cnx, T.NoProfil, new IOLicence.Rights(true)), Cnx, "service"); }
            finally { Service.Daemon.SqlPool.Close(Cnx); }
        }

        [Fact]
        public void EachTasksOptionsTabShowsTheWindowItsEntryNamesAndSavesWhatTheTaskReads()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                piu_Gueltes.CronArgsGueltes Gueltes = new piu_Gueltes.CronArgsGueltes();
                Gueltes.GueltesOptions.Detailed = false;
                Gueltes.GueltesOptions.UnePageParEntite = true;
                Gueltes.GueltesOptions.Beneficiaire = piu_Gueltes.BeneficiaireGueltes.Magasin;
                Gueltes.ReportOptions.FTP_URL = new VNWURL { Protocol = "file", Path = "/srv/gueltes" };
                piu_Gueltes.CronArgsGueltes G = piu_Gueltes.CronArgsGueltes.LoadFromXML(Enregistre(typeof(piu_Gueltes.CronTaskGueltesResults), Gueltes.ToXml(), typeof(Gueltes.ArgsGueltesResultsConf)));
                Assert.False(G.GueltesOptions.Detailed);
                Assert.True(G.GueltesOptions.UnePageParEntite);
                Assert.Equal(piu_Gueltes.BeneficiaireGueltes.Magasin, G.GueltesOptions.Beneficiaire);
                Assert.Equal("/srv/gueltes", G.ReportOptions.FTP_URL.Path);
                Assert.Equal(Gueltes.ReportOptions.Name, G.ReportOptions.Name);

                EditionsSpec.Cron.ExportPhotosModeleCronArgs Photos = new EditionsSpec.Cron.ExportPhotosModeleCronArgs();
                Photos.URL = VNWURL.FromString("ftp://photos:secret@ftp.exemple.fr:2121/modeles");
                Photos.Width = 300;
                Photos.Height = 200;
                Photos.Strict = true;
                Photos.Filename = "<Modele>-<Ordre>";
                // No background colour saved yet: white is proposed, as the resizing needs one
                EditionsSpec.Cron.ExportPhotosModeleCronArgs P = EditionsSpec.Cron.ExportPhotosModeleCronArgs.LoadFromXML(Enregistre(typeof(EditionsSpec.Cron.ExportPhotosModele), Photos.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsExportPhotosModeleConf)));
                Assert.Equal("ftp.exemple.fr", P.URL.Host);
                Assert.Equal(2121, P.URL.Port);
                Assert.Equal(new[] { 300, 200 }, new[] { P.Width, P.Height });
                Assert.True(P.Strict);
                Assert.Equal("#FFFFFF", P.HTMLColor);
                Assert.Equal("<Modele>-<Ordre>", P.Filename);

                sydaZo.Importation.ImportSOAPInternetSiteCronArgs Import = new sydaZo.Importation.ImportSOAPInternetSiteCronArgs();
                Import.ServerURL = new VNWURL("pop.exemple.fr", 995) { Protocol = "pop3", User = "commandes", Password = "secret" };
                VNWURL U = sydaZo.Importation.ImportSOAPInternetSiteCronArgs.LoadFromXML(Enregistre(typeof(sydaZo.Importation.ImportSOAPInternetSite), Import.ToXml(), typeof(iCatalog.PluginsTacheCron.ArgsImportSOAPInternetSiteConf))).ServerURL;
                Assert.Equal(new[] { "pop3", "pop.exemple.fr", "995", "commandes", "secret" }, new[] { U.Protocol, U.Host, U.Port.ToString(), U.User, U.Password });

                obteLin.CronArgsHistorique Historique = new obteLin.CronArgsHistorique { TypeDeRecolte = obteLin.TypeDeRecolte.Mois, HPermanent = true };
                obteLin.CronArgsHistorique H = obteLin.CronArgsHistorique.LoadFromXML(Enregistre(typeof(obteLin.TacheHistorique), Historique.ToXml(), typeof(Historique.ArgsHistorique)));
                Assert.Equal(obteLin.TypeDeRecolte.Mois, H.TypeDeRecolte);
                Assert.True(H.HPermanent);

                solreVo.CronArgsTFS Nettoyage = new solreVo.CronArgsTFS { TraitementArticle = true, RelicatCde = true, Journaux = true, MoisJournaux = 18, Annee = 5 };
                // The demo collection « printemps 2025 », ticked in the list of the base's collections
                Nettoyage.ListeDesCollection.Add("83574784");
                solreVo.CronArgsTFS N = solreVo.CronArgsTFS.LoadFromXML(Enregistre(typeof(solreVo.TacheTFS), Nettoyage.ToXml(), typeof(CleanBase.CleanOptions)));
                Assert.True(N.TraitementArticle && N.RelicatCde && N.Journaux);
                Assert.False(N.TraitementBon || N.Photo || N.TraiementClient || N.GeneralResyncAfterTraitment);
                Assert.Equal(Nettoyage.ListeDesCollection, N.ListeDesCollection);
                Assert.Equal(new[] { 18, 5 }, new[] { N.MoisJournaux, N.Annee });
            }, BaseSetupTests.NoProfil, "gestionnaire", Options: new[] { IOLicence.IOLicenceOptions.OptionSiteInternet });
        }

        [Fact]
        public void IncentivePlansResultsAreSentToTheFolderSetInTheWindow()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "gueltes-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                try
                {
                    piu_Gueltes.CronArgsGueltes Args = new piu_Gueltes.CronArgsGueltes();
                    Args.ReportOptions.FTP_URL = new VNWURL { Protocol = "file", Path = Dossier };
                    Args.ReportOptions.RenderCultureCode = "fr-FR";
                    string Message = Lance(Service, typeof(piu_Gueltes.CronTaskGueltesResults), Enregistre(typeof(piu_Gueltes.CronTaskGueltesResults), Args.ToXml(), typeof(Gueltes.ArgsGueltesResultsConf)));

                    // One PDF a plan: the demo's (3_demo.sql)
                    Assert.True(File.Exists(Path.Combine(Dossier, "Rapport intéressements «plan de démonstration».pdf")), Message + string.Join(", ", Directory.GetFiles(Dossier)));
                }
                finally { Directory.Delete(Dossier, true); }
            });
        }

        [Fact]
        public void TransferInvoiceOptionsRefuseSlipsWithoutTheirCollectionAndWithItTheInvoiceIsWritten()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "facture-tra-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                try
                {
                    // The demo transfer's slip, its collection left empty
                    EditionsSpec.FactureTraCumulee.CronFactureTraArgs Args = new EditionsSpec.FactureTraCumulee.CronFactureTraArgs();
                    Args.FacturesOptions.CodeBons = new[] { new CronArgsBon.PlageBon("16384") };
                    Args.ReportOptions.FTP_URL = new VNWURL { Protocol = "file", Path = Dossier };
                    Args.ReportOptions.Name = "facture";
                    string Config;
                    CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                    using (Form F = Fiche.GetNewRecordWindow())
                    {
                        F.Show();
                        ICronConfControl Options = Onglet(Fiche, typeof(EditionsSpec.Cron.EditFactureTraCumulee), Args.ToXml());
                        AvTextBox.AvRechFile Collection = SetupRensarenTests.Controles((Control)Options).OfType<AvTextBox.AvRechFile>().Single(c => c.TableToUse == AvTextBox.AvRechFile.table.Collection);
                        Assert.Equal("", Options.SaveToString());
                        Assert.Same(Collection, typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", Prive).GetValue(Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().Last()));
                        // The slips' collection chosen
                        Collection.ChoixNo = 83574784;
                        Config = Options.SaveToString();
                    }
                    string Message = Lance(Service, typeof(EditionsSpec.Cron.EditFactureTraCumulee), Config);
                    Assert.True(File.Exists(Path.Combine(Dossier, "facture.pdf")), Message + string.Join(", ", Directory.GetFiles(Dossier)));
                }
                finally { Directory.Delete(Dossier, true); }
            });
        }

        [Fact]
        public void WeeklyHistoryHarvestStoresTheWeeksSalesUnderOneDayOfTheWeek()
        {
            const long No = 839 * 16384L + 4;
            // A Wednesday of the week before, stored by a weekly harvest under the Tuesday (its Sunday + 2)
            DateTime Mercredi = DateTime.Today.AddDays(-7 - (int)DateTime.Today.DayOfWeek + 3), Mardi = Mercredi.AddDays(-1);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // Last harvested today; since then, a sale of 3 shirts of the demo model (3_demo.sql) on that Wednesday
                BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_base WHERE params_key = 'histodate'; INSERT INTO params_base (no_params_base, params_key, params_value) VALUES (@n, 'histodate', @j); " +
                    "INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (@n, 16384, @d, 1); INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, maj) VALUES (@n, @n, 1, 327680, 2); " +
                    "INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, qt_vte, pv, pvt, date_vte, maj) VALUES (@n, @n, 327680, 327680, 327680, 3, 39.90, 119.70, @d, 2)",
                    "@n", No, "@j", DateTime.Today.ToString("yyyy-MM-dd"), "@d", Mercredi);
                try
                {
                    obteLin.CronArgsHistorique Args = new obteLin.CronArgsHistorique { TypeDeRecolte = obteLin.TypeDeRecolte.Semaine };
                    string Message = Lance(Service, typeof(obteLin.TacheHistorique), Enregistre(typeof(obteLin.TacheHistorique), Args.ToXml(), typeof(Historique.ArgsHistorique)));

                    Assert.True(3 == Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qt_vte) FROM historique WHERE date = @m AND no_magasin = 16384 AND no_marque = 327680 AND quarantaine = 0", "@m", Mardi)), Message);
                    Assert.Equal(0L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM historique WHERE date > @m AND date < @m + interval '5 days'", "@m", Mardi)));
                }
                finally { BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM detvte WHERE no_detvte = @n; DELETE FROM ligvte WHERE no_ligvte = @n; DELETE FROM entvte WHERE no_entvte = @n; " +
                    "DELETE FROM params_base WHERE no_params_base = @n", "@n", No); }
            });
        }

        [Fact]
        public void MonthlyHistoryCountsTheDemoSalesInTheirMonthAndKeepsOneRunDate()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // A run before the demo's sales, whose date the run moves on
                BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM historique; DELETE FROM params_base WHERE params_key = 'histodate'; " +
                    "INSERT INTO params_base (no_params_base, params_key, params_value) VALUES (839 * 16384 + 6, 'histodate', '2025-01-01')");
                try
                {
                    obteLin.CronArgsHistorique Args = new obteLin.CronArgsHistorique { TypeDeRecolte = obteLin.TypeDeRecolte.Mois };
                    string Message = Lance(Service, typeof(obteLin.TacheHistorique), Enregistre(typeof(obteLin.TacheHistorique), Args.ToXml(), typeof(Historique.ArgsHistorique)));

                    // chem-01, sold on 11 March 2025 at the demo store and at the depot (3_demo.sql), under March's 15th
                    Assert.True("16384:1,83574784:1" == Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_magasin || ':' || qt_vte, ',' ORDER BY no_magasin) " +
                        "FROM historique WHERE date = '2025-03-15' AND qt_vte <> 0 AND quarantaine = 0")), Message);
                    Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(params_value, ',') FROM params_base WHERE params_key = 'histodate'")));
                }
                finally { BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM historique; DELETE FROM params_base WHERE params_key = 'histodate'"); }
            });
        }

        [Fact]
        public void ModelPhotosExportSendsTheDemoPhotoResizedWhereTheWindowSays()
        {
            const long No = 839 * 16384L + 1;
            string Dossier = Path.Combine(Path.GetTempPath(), "photos-modeles-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // The demo photo, third of a sequence of the test's own, shown by a colour of the demo model CH100 (on the
                // blank levels, as the base's colours)
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO photo (no_photo, md5, size, data, last_modified) SELECT @n, md5, size, data, last_modified FROM photo WHERE no_photo = 83574784; " +
                    "INSERT INTO sequencephoto (no_sequencephoto, nom) VALUES (@n, 'export'); INSERT INTO listesequencephoto (no_photo, no_sequencephoto, index) VALUES (@n, @n, 3); " +
                    "INSERT INTO critmod (no_critmod, no_modele, libelle, no_sequencephoto, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@n, 278528, 'écru', @n, 16384001, 16384001, 16384001, 16384001)", "@n", No);
                try
                {
                    EditionsSpec.Cron.ExportPhotosModeleCronArgs Args = new EditionsSpec.Cron.ExportPhotosModeleCronArgs();
                    Args.URL = new VNWURL { Protocol = "file", Path = Dossier };
                    Args.Width = 40;
                    Args.Height = 20;
                    Args.Strict = true;
                    Args.Filename = "<Modele>-<Ordre>";
                    string Message = Lance(Service, typeof(EditionsSpec.Cron.ExportPhotosModele), Enregistre(typeof(EditionsSpec.Cron.ExportPhotosModele), Args.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsExportPhotosModeleConf)));

                    Assert.True(File.Exists(Path.Combine(Dossier, "ch100-3.jpg")), Message);
                    using (System.Drawing.Image Photo = System.Drawing.Image.FromFile(Path.Combine(Dossier, "ch100-3.jpg")))
                    {
                        Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, Photo.RawFormat.Guid);
                        Assert.Equal(new System.Drawing.Size(40, 20), Photo.Size);
                    }
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM critmod WHERE no_critmod = @n; DELETE FROM listesequencephoto WHERE no_photo = @n; DELETE FROM sequencephoto WHERE no_sequencephoto = @n; DELETE FROM photo WHERE no_photo = @n", "@n", No);
                    Directory.Delete(Dossier, true);
                }
            });
        }

        [Fact]
        public void EndOfSeasonWorkWithOldVouchersTickedPurgesOnlyTheOldVouchers()
        {
            const long Ancien = 839 * 16384L + 2;
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // A copy of the demo voucher, issued in 1990 under its own code
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO code (no_code, code, type) VALUES (@n, '2990000000019', 0); INSERT INTO bon (no_bon, no_code, no_monnaies, libelle, type_bon, montant, date_validite, date_emis) " +
                    "SELECT @n, @n, no_monnaies, libelle, type_bon, montant, '1991-06-30', '1990-01-02 10:00:00' FROM bon WHERE no_bon = 3276800", "@n", Ancien);
                try
                {
                    // Vouchers issued more than 20 years ago
                    solreVo.CronArgsTFS Args = new solreVo.CronArgsTFS { TraitementBon = true, MoisBon = 240 };
                    string Message = Lance(Service, typeof(solreVo.TacheTFS), Enregistre(typeof(solreVo.TacheTFS), Args.ToXml(), typeof(CleanBase.CleanOptions)));

                    Assert.True(1 == Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT quarantaine FROM bon WHERE no_bon = @n", "@n", Ancien)), Message);
                    Assert.Equal(0, Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT quarantaine FROM bon WHERE no_bon = 3276800")));
                    Assert.True(Message == "", Message);
                }
                finally { BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM bon WHERE no_bon = @n; DELETE FROM code WHERE no_code = @n", "@n", Ancien); }
            });
        }
    
        [Fact]
        public void EndOfSeasonWorkOnACollectionQuarantinesWhatNoLiveSlipHolds()
        {
            const long N = 839 * 16384L + 10;
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // A collection of 2019 and a model of it: colour N on an order of that collection, colour N+1 on an order of été 2026
                // (its article N+1) and, without stock, twice at the demo store beside it (N+2, N+3)
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO collection (no_collection, libelle, date_debut) VALUES (@n, 'hiver 2019', '2019-01-01'); " +
                    "INSERT INTO modele (no_modele, no_marque, no_grille_taille, code_modele, libelle) VALUES (@n, 327680, 327680, 'hiv-19', 'pull'); " +
                    "INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle) VALUES (@n, @n, @n, 'gris'), (@n + 1, @n, @n, 'noir'); " +
                    "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille) VALUES (@n, @n, 16384, 327680), (@n + 1, @n + 1, 16384, 327680), (@n + 2, @n + 1, 16384, 327680), (@n + 3, @n + 1, 16384, 327680); " +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, code_ent, date_ent) VALUES (@n, @n, 16384, 91, '2019-02-01'), (@n + 1, 327680, 16384, 92, '2026-02-01'); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod) VALUES (@n, @n, @n), (@n + 1, @n + 1, @n + 1); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde) VALUES (@n, @n, @n, 0), (@n + 1, @n + 1, @n + 1, 0)", "@n", N);
                try
                {
                    solreVo.CronArgsTFS Args = new solreVo.CronArgsTFS { TraitementArticle = true, TraitementTableArticle = true };
                    Args.ListeDesCollection.Add(N.ToString());
                    string Message = Lance(Service, typeof(solreVo.TacheTFS), Enregistre(typeof(solreVo.TacheTFS), Args.ToXml(), typeof(CleanBase.CleanOptions)));

                    // The collection's order, and the colour it alone held; the other colour kept, and one of its two articles alike
                    Assert.True("1,0;1,0;1" == Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT (SELECT string_agg(quarantaine::text, ',' ORDER BY no_entcde) FROM entcde WHERE no_entcde >= @n) || ';' || " +
                        "(SELECT string_agg(quarantaine::text, ',' ORDER BY no_critmod) FROM critmod WHERE no_modele = @n) || ';' || (SELECT SUM(quarantaine) FROM article WHERE no_article IN (@n + 2, @n + 3))", "@n", N)), Message);
                    Assert.True(Message == "", Message);
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM detcde WHERE no_detcde IN (@n, @n + 1); DELETE FROM ligcde WHERE no_ligcde IN (@n, @n + 1); DELETE FROM entcde WHERE no_entcde IN (@n, @n + 1); " +
                        "DELETE FROM article WHERE no_critmod IN (@n, @n + 1); DELETE FROM critmod WHERE no_modele = @n; DELETE FROM modele WHERE no_modele = @n; DELETE FROM collection WHERE no_collection = @n", "@n", N);
                }
            });
        }

        /// <summary>The store and supplier priorities the replenishment's window saves for the profile (on its own thread), taken back.</summary>
        private static void RetirePriorites(BehindLicence.Service Service)
        {
            FenetresDeTest.Pump(1500);
            BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM priomagasin WHERE no_profil = @p; DELETE FROM priofournisseur WHERE no_profil = @p", "@p", BaseSetupTests.NoProfil);
        }

        [Fact]
        public void TheReplenishmentAnalysisMessageAndBackupTasksAreOfferedWithTheirOptionsTab()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                foreach (Tuple<Type, Type, string> Tache in new[] {
                    Tuple.Create(typeof(norteRo.StockMini.TacheCronReappro), typeof(StockIdeal.Reappro), "Stock"),
                    Tuple.Create(typeof(EditionsSpec.Cron.EditMReport), typeof(CronDesigner.CronTabConfControls.ArgsMReportConf), "Editions"),
                    Tuple.Create(typeof(TacheCronMessage), typeof(CronDesigner.CronTabConfControls.ArgsMessageConf), "Administration"),
                    Tuple.Create(typeof(TacheCronSaveBDD), typeof(CronDesigner.CronTabConfControls.ArgsSaveBDDConf), "Administration") })
                {
                    // A new task (« Créer »): listed in its category, and its options tab shows its window
                    CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                    using (Form F = Fiche.GetNewRecordWindow())
                    {
                        F.Show();
                        AvControl.Categoriseur Taches = (AvControl.Categoriseur)typeof(CronDesigner.CronTabRecord).GetField("bListTasks", Prive).GetValue(Fiche);
                        Assert.True(Taches.SelectedEntry(Entree(Tache.Item1).Id), Tache.Item1.Name);
                        Assert.Equal(Tache.Item3, Entree(Tache.Item1).CategoryPath);
                        Assert.IsType(Tache.Item2, Onglet(Fiche, Tache.Item1, ""));
                    }
                }
                RetirePriorites(Service);
            });
        }

        [Fact]
        public void ANewReplenishmentTaskIsSavedAsItOpens()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_crontab::text, ',') FROM crontab"));
                try
                {
                    // Système › Gestion des tâches automatisées › Créer, « Réapprovisionnement » chosen, its options shown once their stores are read
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, LienSGBDM.SGBDM.ListeConnexions, null);
                    CronDesigner.GeneralCronTab Liste;
                    CronDesigner.CronTabRecord Fiche = NouvelleTache(Entree(typeof(norteRo.StockMini.TacheCronReappro)), out Liste);
                    StockIdeal.Reappro Reappro = (StockIdeal.Reappro)OngletOptions(Fiche);
                    StockIdeal.BrowseMag Recepteurs = (StockIdeal.BrowseMag)typeof(StockIdeal.Reappro).GetField("listeAvecBoutonPrioMagsR", Prive).GetValue(Reappro);
                    Assert.True(FenetresDeTest.Pump(() => Recepteurs.Items.Count > 0), "stores");
                    // The record's buttons and the options' texts and boxes each beside the others, the buttons and the alert stock's boxes whole in sight
                    Control[] EnVue = new[] { Fiche.FindForm().Controls.Find("vPanelBottom", true).Single(), (Control)typeof(StockIdeal.Reappro).GetField("vGroupBoxStockAlerte", Prive).GetValue(Reappro) };
                    Assert.Empty(EnVue.Concat(SetupRensarenTests.Controles(Reappro).OfType<GroupBox>()).SelectMany(FenetresDeTest.Chevauchements));
                    Assert.True(EnVue.SelectMany(g => g.Controls.Cast<Control>()).Where(c => c.Visible).All(FenetresDeTest.EnVueEntier), "in sight");
                    // « Forcer le stock d'alerte à » ticked by a click, 4 typed in its box
                    typeof(Control).GetMethod("OnClick", Prive).Invoke(typeof(StockIdeal.Reappro).GetField("vCheckBoxRedifStockMini", Prive).GetValue(Reappro), new object[] { EventArgs.Empty });
                    ((NumericUpDown)typeof(StockIdeal.Reappro).GetField("vNumericUpDownForceStockAlerte", Prive).GetValue(Reappro)).Value = 4;

                    // Saved, on a type of request its list holds
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    string Config = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT args FROM crontab WHERE NOT no_crontab::text = ANY(string_to_array(@a, ','))", "@a", Avant));
                    Assert.Equal(DalvaFen.OpTra._OpAstock, (DalvaFen.OpTra)norteRo.StockMini.ReapproArgs.LoadFromXML(Config).ModeTransfert);
                    Assert.Equal(4, norteRo.StockMini.ReapproArgs.LoadFromXML(Config).ForcedStockMini);
                    Liste.Close();
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM crontab WHERE NOT no_crontab::text = ANY(string_to_array(@a, ','))", "@a", Avant);
                    RetirePriorites(Service);
                }
            });
        }

        [Fact]
        public void AMessageTaskPutsItsMessageInEveryProfilesBox()
        {
            const string Nettoyage = "DELETE FROM imessage_profil WHERE no_imessage IN (SELECT no_imessage FROM imessage WHERE corps = 'inventaire lundi'); DELETE FROM imessage WHERE corps = 'inventaire lundi'";
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                try
                {
                    CronArgsMessage Args = new CronArgsMessage { Message = "inventaire lundi", SendToAllNetwork = true };
                    string Message = Lance(Service, typeof(TacheCronMessage), Enregistre(typeof(TacheCronMessage), Args.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsMessageConf)));

                    // Every profile has it in its inbox
                    Assert.True(0 == Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM profil p WHERE p.quarantaine = 0 AND NOT EXISTS (SELECT 1 FROM imessage_profil b " +
                        "JOIN imessage m ON m.no_imessage = b.no_imessage WHERE b.no_profil = p.no_profil AND b.repertoire = 'INBOX' AND m.corps = 'inventaire lundi')")), Message);
                    Assert.True(Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM profil WHERE quarantaine = 0")) > 1);
                }
                finally { BaseLocale.Executer(Service.Daemon.SqlPool, Nettoyage); }
            });
        }

        [Fact]
        public void ABalanceTaskSavedAndTestedSendsItsReportToItsOwnerAndToTheUserNamedInItsRecipients()
        {
            string Sujet = "balance " + Guid.NewGuid().ToString("N");
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_crontab::text, ',') FROM crontab"));
                try
                {
                    // Système › Gestion des tâches automatisées › Créer, « Balance clients », its report sent by internal message, the demo till's user typed in « Destinataires »
                    CronDesigner.GeneralCronTab Liste;
                    CronDesigner.CronTabRecord Fiche = NouvelleTache(Entree(typeof(EditionsSpec.Cron.EditBalanceClients)), out Liste);
                    CronDesigner.LocalControls.CronReportConfig Envoi = SetupRensarenTests.Controles(OngletOptions(Fiche)).OfType<CronDesigner.LocalControls.CronReportConfig>().Single();
                    ((RadioButton)typeof(CronDesigner.LocalControls.CronReportConfig).GetField("vRadioIMsg", Prive).GetValue(Envoi)).Checked = true;
                    ((TextBox)typeof(CronDesigner.LocalControls.CronReportConfig).GetField("vTextBoxDestinataires", Prive).GetValue(Envoi)).Text = "caisse";
                    ((TextBox)typeof(CronDesigner.LocalControls.CronReportConfig).GetField("vTextBoxSubject", Prive).GetValue(Envoi)).Text = Sujet;

                    // « Enregistrer et tester »: the report reaches the task's owner and « caisse », in their « Rapports de tâches »
                    Fiche.FindForm().Controls.Find("vPanelBottom", true).Single().Controls.OfType<Button>().Single(b => b.Text == "Enregistrer et tester").PerformClick();
                    string Recus = null;
                    Assert.True(FenetresDeTest.Pump(() => (Recus = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(b.no_profil || ' ' || b.repertoire, ', ' ORDER BY b.no_profil) " +
                        "FROM imessage_profil AS b JOIN imessage AS m ON m.no_imessage = b.no_imessage WHERE m.sujet = @s", "@s", Sujet))) != "", 60000), "sent");
                    Assert.Equal("32768 Rapports de tâches, " + BaseSetupTests.NoProfil + " Rapports de tâches", Recus);
                    Liste.Close();
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM crontab WHERE NOT no_crontab::text = ANY(string_to_array(@a, ',')); DELETE FROM imessage_profil WHERE no_imessage IN (SELECT no_imessage FROM imessage WHERE sujet = @s); " +
                        "DELETE FROM imessage WHERE sujet = @s", "@a", Avant, "@s", Sujet);
                }
            });
        }

        [Fact]
        public void ABackupTaskWritesTheBaseAsSqlThatLoadsIntoAnEmptyDatabase()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "sauvegarde-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            string Base = "rensaren_sauvegarde_" + Path.GetRandomFileName().Replace(".", "");
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                try
                {
                    CronArgsSaveBDD Args = new CronArgsSaveBDD { Name = "sauvegarde-{j}" };
                    Args.FTP_URL = new VNWURL { Protocol = "file", Path = Dossier };
                    string Message = Lance(Service, typeof(TacheCronSaveBDD), Enregistre(typeof(TacheCronSaveBDD), Args.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsSaveBDDConf)));

                    // The base as SQL (gzip, as the restore reads it) under the name typed
                    string Fichier = Path.Combine(Dossier, "sauvegarde-" + DateTime.Now.DayOfWeek + ".rensaren.sav");
                    Assert.True(File.Exists(Fichier), Message + string.Join(", ", Directory.GetFiles(Dossier)));
                    string Sql = Path.Combine(Dossier, "base.sql");
                    using (FileStream Source = File.OpenRead(Fichier))
                    using (System.IO.Compression.GZipStream Zip = new System.IO.Compression.GZipStream(Source, System.IO.Compression.CompressionMode.Decompress))
                    using (FileStream Cible = File.Create(Sql))
                        Zip.CopyTo(Cible);

                    // Loaded into an empty database, it holds the demo rows
                    BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE DATABASE " + Base);
                    System.Diagnostics.ProcessStartInfo Psql = new System.Diagnostics.ProcessStartInfo("psql", "-v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U rensaren -d " + Base + " -f \"" + Sql + "\"")
                        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
                    Psql.EnvironmentVariables["PGPASSWORD"] = "rensaren";
                    using (System.Diagnostics.Process P = System.Diagnostics.Process.Start(Psql))
                    {
                        System.Threading.Tasks.Task<string> Sortie = P.StandardOutput.ReadToEndAsync();
                        string Erreurs = P.StandardError.ReadToEnd();
                        P.WaitForExit();
                        Assert.True(P.ExitCode == 0, Erreurs);
                    }
                    RepGestionSQL.SqlConnectionsPool Chargee = new RepGestionSQL.SqlConnectionsPool { DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/" + Base) };
                    Assert.Equal("chemise oxford", Convert.ToString(BaseLocale.Lire(Chargee, "SELECT libelle FROM modele WHERE code_modele = 'ch100'")));
                    Assert.Equal(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM article"), BaseLocale.Lire(Chargee, "SELECT COUNT(*) FROM article"));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DROP DATABASE IF EXISTS " + Base + " WITH (FORCE)");
                    Directory.Delete(Dossier, true);
                }
            });
        }

        [Fact]
        public void AReplenishmentSettingKeepsItsDeliveryDateAndDropsTheAlertConditionUnticked()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                try
                {
                    // Saved by orders, delivered on 17 May 2030, the alert stock forced below 3
                    norteRo.StockMini.ReapproArgs Args = new norteRo.StockMini.ReapproArgs { MethodeReappro = norteRo.StockMini.ManageReappro.MethReappro.Cde, ModeTransfert = (int)DalvaFen.OpTra._OpAstock,
                        DatePrevLivraison = new DateTime(2030, 5, 17), ForceStockMiniInfA = 3 };
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, LienSGBDM.SGBDM.ListeConnexions, null);
                    // Opened once its stores are read, the condition's box unticked, saved again
                    string Config = Enregistre(typeof(norteRo.StockMini.TacheCronReappro), Args.ToXml(), typeof(StockIdeal.Reappro), Options =>
                    {
                        if (((StockIdeal.BrowseMag)typeof(StockIdeal.Reappro).GetField("listeAvecBoutonPrioMagsR", Prive).GetValue(Options)).Items.Count == 0) return false;
                        ((CheckBox)typeof(StockIdeal.Reappro).GetField("vCheckBoxConditionForce", Prive).GetValue(Options)).Checked = false;
                        return true;
                    });
                    Assert.Equal(new DateTime(2030, 5, 17), norteRo.StockMini.ReapproArgs.LoadFromXML(Config).DatePrevLivraison.Date);
                    Assert.Equal(-1, norteRo.StockMini.ReapproArgs.LoadFromXML(Config).ForceStockMiniInfA);
                }
                finally { RetirePriorites(Service); }
            });
        }

        [Fact]
        public void AReplenishmentTaskWritesAnOrderSlipForAnIdealStockAboveTheStockAndNamesIt()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // The slips there were, and an ideal stock of 20 CH100 S at the demo store, which holds 8
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_entcde::text, ',') FROM entcde"));
                BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = 20 WHERE no_article = 327680");
                try
                {
                    norteRo.StockMini.ReapproArgs Args = new norteRo.StockMini.ReapproArgs { MethodeReappro = norteRo.StockMini.ManageReappro.MethReappro.Cde, ModeTransfert = (int)DalvaFen.OpTra._OpAstock };
                    // (saved once the window has read the stores it gives their priorities, among those the login leaves)
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, LienSGBDM.SGBDM.ListeConnexions, null);
                    // The demo store ticked among the receivers in the stores' lists (which the forced priorities open, as a click on
                    // its box), then the saved priorities chosen
                    string Config = Enregistre(typeof(norteRo.StockMini.TacheCronReappro), Args.ToXml(), typeof(StockIdeal.Reappro), Options =>
                    {
                        StockIdeal.BrowseMag Recepteurs = (StockIdeal.BrowseMag)typeof(StockIdeal.Reappro).GetField("listeAvecBoutonPrioMagsR", Prive).GetValue(Options);
                        Listes.BListViewItem Magasin = Recepteurs.Items.Cast<Listes.BListViewItem>().FirstOrDefault(i => Recepteurs.GetChampDeReference(i).No_Magasin == "16384");
                        if (Magasin == null) return false;
                        ((RadioButton)typeof(StockIdeal.Reappro).GetField("vRadioButtonForcePrioMag", Prive).GetValue(Options)).Checked = true;
                        Assert.True(Recepteurs.Enabled, "receivers' list");
                        Magasin.data[0].Check = CheckState.Checked;
                        typeof(StockIdeal.Reappro).GetMethod("listeAvecBoutonPrioMagsE_EventCheckBoxChange", Prive).Invoke(Options, new object[] { Recepteurs, new Listes.EventArgsCheckBox(new System.Collections.Generic.List<Listes.BListViewItem> { Magasin }, Recepteurs.Columns[0]) });
                        ((RadioButton)typeof(StockIdeal.Reappro).GetField("vRadioButtonUseSavedPrio", Prive).GetValue(Options)).Checked = true;
                        return true;
                    });
                    string Message = Lance(Service, typeof(norteRo.StockMini.TacheCronReappro), Config);

                    // An order slip of the 12 missing, from the model's supplier, named in the report
                    Assert.True("327680:12" == Commande(Service, Avant), Message);
                    Assert.Matches("le bon de commande [0-9-]+ a été généré dans la collection été 2026", Message);
                }
                finally { RetireCommandes(Service, Avant); }
            });
        }

        /// <summary>The order slips written since Avant (the slips there were) taken back, with CH100 S's ideal stock and the priorities.</summary>
        private static void RetireCommandes(BehindLicence.Service Service, string Avant)
        {
            BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE cde AS " + Nouvelles + "; DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_entcde IN (SELECT no_entcde FROM cde)); " +
                "DELETE FROM ligcde WHERE no_entcde IN (SELECT no_entcde FROM cde); DELETE FROM entcde WHERE no_entcde IN (SELECT no_entcde FROM cde); DROP TABLE cde", "@a", Avant);
            BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = 0 WHERE no_article = 327680");
            RetirePriorites(Service);
        }

        private const string Nouvelles = "SELECT no_entcde FROM entcde WHERE NOT no_entcde::text = ANY(string_to_array(@a, ','))";

        /// <summary>The articles and quantities of the order slips from the demo model's supplier written since Avant.</summary>
        private static string Commande(BehindLicence.Service Service, string Avant)
        {
            return Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(d.no_article || ':' || d.qt_cde, ',') FROM entcde e JOIN ligcde l ON l.no_entcde = e.no_entcde " +
                "JOIN detcde d ON d.no_ligcde = l.no_ligcde WHERE e.no_entcde IN (" + Nouvelles + ") AND e.no_fournisseur = 327680", "@a", Avant));
        }

        /// <summary>
        /// The replenishment's options saved by orders, on « Définir manuellement la priorité des magasins », the demo store ticked among the
        /// receivers (once the window has read them, among the stores the login leaves); Vu sees its row first.
        /// </summary>
        private static string PrioritesManuelles(Action<StockIdeal.BrowseMag, Listes.BListViewItem> Vu = null)
        {
            norteRo.StockMini.ReapproArgs Args = new norteRo.StockMini.ReapproArgs { MethodeReappro = norteRo.StockMini.ManageReappro.MethReappro.Cde, ModeTransfert = (int)DalvaFen.OpTra._OpAstock };
            LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, LienSGBDM.SGBDM.ListeConnexions, null);
            return Enregistre(typeof(norteRo.StockMini.TacheCronReappro), Args.ToXml(), typeof(StockIdeal.Reappro), Options =>
            {
                StockIdeal.BrowseMag Recepteurs = (StockIdeal.BrowseMag)typeof(StockIdeal.Reappro).GetField("listeAvecBoutonPrioMagsR", Prive).GetValue(Options);
                Listes.BListViewItem Magasin = Recepteurs.Items.Cast<Listes.BListViewItem>().FirstOrDefault(i => Recepteurs.GetChampDeReference(i).No_Magasin == "16384");
                if (Magasin == null) return false;
                ((RadioButton)typeof(StockIdeal.Reappro).GetField("vRadioButtonForcePrioMag", Prive).GetValue(Options)).Checked = true;
                if (Vu != null) Vu(Recepteurs, Magasin);
                Magasin.data[0].Check = CheckState.Checked;
                typeof(StockIdeal.Reappro).GetMethod("listeAvecBoutonPrioMagsE_EventCheckBoxChange", Prive).Invoke(Options, new object[] { Recepteurs, new Listes.EventArgsCheckBox(new System.Collections.Generic.List<Listes.BListViewItem> { Magasin }, Recepteurs.Columns[0]) });
                return true;
            });
        }

        [Fact]
        public void AReplenishmentOverEveryDemoModelOrdersWhatEachLacks()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // Every article of the demo store one above what it holds and has on order
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_entcde::text, ',') FROM entcde"));
                BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = GREATEST(stock, 0) + cde + 1 WHERE no_magasin = 16384");
                try
                {
                    string Message = Lance(Service, typeof(norteRo.StockMini.TacheCronReappro), PrioritesManuelles());
                    Assert.True(0 == Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM article WHERE no_magasin = 16384 AND stock + cde < qsm")), Message);
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = 0 WHERE no_magasin = 16384");
                    RetireCommandes(Service, Avant);
                }
            });
        }

        [Fact]
        public void AReplenishmentOnManualPrioritiesOrdersWhatIsMissingOnce()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // An ideal stock of 20 CH100 S at the demo store, which holds 8
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_entcde::text, ',') FROM entcde"));
                BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = 20 WHERE no_article = 327680");
                try
                {
                    // (the demo store named in the receivers' list)
                    string Config = PrioritesManuelles((Recepteurs, Magasin) => Assert.Contains("démonstration", Magasin.data[0].formatText(Recepteurs.Columns[0]).ToLower()));

                    // An order slip of the 12 missing; run again, nothing more is ordered
                    string Message = Lance(Service, typeof(norteRo.StockMini.TacheCronReappro), Config);
                    Assert.True("327680:12" == Commande(Service, Avant), Message);
                    Message = Lance(Service, typeof(norteRo.StockMini.TacheCronReappro), Config);
                    Assert.True("327680:12" == Commande(Service, Avant), Message);
                }
                finally { RetireCommandes(Service, Avant); }
            });
        }

        [Fact]
        public void AReplenishmentTaskReopenedWithModifierShowsItsTickedStoreAndSavedAgainStillOrders()
        {
            const long Tache = 712 * 16384L + 1;
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // A task saved with the demo store ticked among the receivers; an ideal stock of 20 CH100 S at the demo store, which holds 8
                string Avant = Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(no_entcde::text, ',') FROM entcde"));
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO crontab (no_crontab, no_profil, no_rep_replicateur, libelle, operation, args, minutes, heures, jom, mois, annee, jos) VALUES (@n, @p, 0, 'réassort', @o, @a, '0', '6', '*', '*', '*', '*')",
                    "@n", Tache, "@p", BaseSetupTests.NoProfil, "@o", Entree(typeof(norteRo.StockMini.TacheCronReappro)).GetUniqueIdentifier(), "@a", PrioritesManuelles());
                // (the priorities the window also kept for the profile taken back: the task's options hold the store)
                RetirePriorites(Service);
                BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET qsm = 20 WHERE no_article = 327680");
                try
                {
                    // Système › Gestion des tâches automatisées, the task chosen, « Modifier », its options tab
                    CronDesigner.GeneralCronTab Liste = ListeDesTaches();
                    Browse.Browse Taches = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    Func<int> Ligne = () => Enumerable.Range(0, Taches.Items.Count).Where(i => Convert.ToInt64(Taches.GetChampDeReference(i)) == Tache).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0 && !FenetresDeTest.Lit(Taches)), "task listed");
                    Taches.Selected = Ligne();
                    ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                    CronDesigner.CronTabRecord Fiche = FicheOuverte();
                    Control Options = OngletOptions(Fiche);

                    // The demo store reads ticked among the receivers
                    StockIdeal.BrowseMag Recepteurs = (StockIdeal.BrowseMag)typeof(StockIdeal.Reappro).GetField("listeAvecBoutonPrioMagsR", Prive).GetValue(Options);
                    Func<Listes.BListViewItem> Magasin = () => Recepteurs.Items.Cast<Listes.BListViewItem>().FirstOrDefault(i => Recepteurs.GetChampDeReference(i).No_Magasin == "16384");
                    Assert.True(FenetresDeTest.Pump(() => Magasin() != null), "stores");
                    FenetresDeTest.Pump(1000);
                    Assert.Equal(CheckState.Checked, Magasin().data[0].Check);

                    // Saved again, the task still orders the 12 missing
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    Liste.Close();
                    string Message = Lance(Service, typeof(norteRo.StockMini.TacheCronReappro), Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT args FROM crontab WHERE no_crontab = @n", "@n", Tache)));
                    Assert.True("327680:12" == Commande(Service, Avant), Message);
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM crontab WHERE no_crontab = @n", "@n", Tache);
                    RetireCommandes(Service, Avant);
                }
            });
        }

        [Fact]
        public void AnAnalysisTaskSendsThePdfOfTheAnalysisWithTheTotalsOfTheBase()
        {
            const long No = 839 * 16384L + 5;
            string Dossier = Path.Combine(Path.GetTempPath(), "analyse-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                // An analysis of the base: the stock (2_basedata.sql's element) of each model (3_demo.sql's label designation)
                ManagedReports.Params.EMEdition Edition = new ManagedReports.Params.EMEdition();
                Edition.Title[System.Globalization.CultureInfo.CurrentCulture] = "stock des modèles";
                Edition.Levels.Add(new ManagedReports.Params.EMEditionLevel("{2fb8cfd0-9f21-440b-9145-4415a36b52bb}"));
                Edition.Columns.Add(new ManagedReports.Params.EMEditionColumn("{6eb10b31-33ff-4c25-9c69-212e3a27f92d}"));
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO mr_report (no_mr_report, no_profil, libelle, xml_def) VALUES (@n, @p, 'stock des modèles', @x)", "@n", No, "@p", BaseSetupTests.NoProfil, "@x", Edition.ToXml());
                try
                {
                    CronArgsMReport Args = new CronArgsMReport { NoEdition = No.ToString() };
                    Args.ReportOptions.FTP_URL = new VNWURL { Protocol = "file", Path = Dossier };
                    Args.ReportOptions.Name = "analyse";
                    Args.ReportOptions.RenderCultureCode = "fr-FR";
                    // (saved once the window has listed the analyses and chosen the saved one)
                    string Message = Lance(Service, typeof(EditionsSpec.Cron.EditMReport), Enregistre(typeof(EditionsSpec.Cron.EditMReport), Args.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsMReportConf),
                        Options => ((AvControl.Categoriseur)typeof(CronDesigner.CronTabConfControls.ArgsMReportConf).GetField("categoriseurAnalyses1", Prive).GetValue(Options)).SelectedItem != null));
                    Assert.True(File.Exists(Path.Combine(Dossier, "analyse.pdf")), Message + string.Join(", ", Directory.GetFiles(Dossier)));
                    System.Diagnostics.ProcessStartInfo Info = new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + Path.Combine(Dossier, "analyse.pdf") + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
                    string Texte;
                    using (System.Diagnostics.Process P = System.Diagnostics.Process.Start(Info)) { Texte = P.StandardOutput.ReadToEnd(); P.WaitForExit(); }
                    // Its total, the base's stock, and the stock of a model's line
                    Assert.Matches(@"TOTAL GÉNÉRAL\s+" + BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(stock) FROM article WHERE quarantaine = 0") + "\n", Texte);
                    Assert.Matches(@"ch100 chemise oxford\s+" + BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(a.stock) FROM article a JOIN critmod c ON c.no_critmod = a.no_critmod JOIN modele m ON m.no_modele = c.no_modele WHERE m.code_modele = 'ch100' AND a.quarantaine = 0") + "\n", Texte);
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM mr_report WHERE no_mr_report = @n", "@n", No);
                    Directory.Delete(Dossier, true);
                }
            });
        }
    }
}
