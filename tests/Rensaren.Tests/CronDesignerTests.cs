using CronDesigner.CronTabConfControls;
using CronDesigner.PreparationImpression;
using EditionsSpec.FactureTraCumulee;
using Microsoft.Win32;
using RepGestionBase.Utilitaire.TacheCron;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The task designer's configuration controls, driven as CronTabRecord drives them (ICronConfControl).</summary>
    [Collection("Fenêtres")]
    public class CronDesignerTests
    {
        [Fact]
        public void MessageTaskConfigurationIsLoadedAndSavedBack()
        {
            FenetresDeTest.Run(() =>
            {
                CronArgsMessage Saved = new CronArgsMessage();
                Saved.Message = "Inventaire ce soir";
                Saved.SendToAllNetwork = true;

                using (ArgsMessageConf Control = new ArgsMessageConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    CronArgsMessage Result = CronArgsMessage.LoadFromXML(Conf.SaveToString());
                    Assert.Equal("Inventaire ce soir", Result.Message);
                    Assert.True(Result.SendToAllNetwork);
                }
            });
        }
    
        [Fact]
        public void CumulativeTransferInvoiceTaskKeepsItsOptionsAndOutput()
        {
            FenetresDeTest.Run(() =>
            {
                CronFactureTraArgs Saved = new CronFactureTraArgs();
                Saved.FacturesOptions.TotalMarque = true;
                Saved.FacturesOptions.Tri = FactureTraCumuleeTris.Modele_Date;
                Saved.FacturesOptions.CodeBons = new CronArgsBon.PlageBon[] { new CronArgsBon.PlageBon("100", "120") };
                // The slips' numbers are those of a collection (the demo's spring collection), chosen with them
                LienSGBDM.SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                Saved.FacturesOptions.NoCollection = "83574784";
                Saved.ReportOptions.FTP_URL.Protocol = "email";
                Saved.ReportOptions.EmailAddress = "compta@exemple.fr";

                using (ArgsFactureTraConf Control = new ArgsFactureTraConf { Dock = DockStyle.Fill })
                using (Form Fenetre = new Form { ClientSize = new System.Drawing.Size(700, 600) })
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());
                    // Shown, its collection's field with its « ? » and its filters whole in sight
                    Fenetre.Controls.Add(Control);
                    Fenetre.Show();
                    FenetresDeTest.Pump(300);
                    System.Windows.Forms.Control Options = SetupRensarenTests.Controles(Control).OfType<CronDesigner.TransfertCumule.FactureTraCumuleeParamControl>().Single();
                    Assert.True(new[] { "avRechFileCollection", "filtersControl" }.All(n => FenetresDeTest.EnVueEntier(GestionVteFenetresTests.Champ<System.Windows.Forms.Control>(Options, n))), "in sight");

                    CronFactureTraArgs Result = CronFactureTraArgs.LoadFromXML(Conf.SaveToString());
                    Assert.True(Result.FacturesOptions.TotalMarque);
                    Assert.Equal(FactureTraCumuleeTris.Modele_Date, Result.FacturesOptions.Tri);
                    Assert.Equal("120", Assert.Single(Result.FacturesOptions.CodeBons).End);
                    Assert.Equal("83574784", Result.FacturesOptions.NoCollection);
                    Assert.Equal("email", Result.ReportOptions.FTP_URL.Protocol);
                    Assert.Equal("compta@exemple.fr", Result.ReportOptions.EmailAddress);
                    Assert.Equal("1", Result.ReportOptions.NoDestinataire);
                }
            });
        }
    
        [Fact]
        public void BrouillardTaskSavesItsPartsAndTheTillDaysItFilters()
        {
            FenetresDeTest.Run(() =>
            {
                // As the client does at start and once connected: the filters read the base's schema
                Filters.FilterComponent.ReconstructBuildinCategories();
                LienSGBDM.SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                CronArgsBrouillard Saved = new CronArgsBrouillard();
                Saved.Options = CronArgsBrouillard.BrouillardOptions.Details | CronArgsBrouillard.BrouillardOptions.Vendeurs | CronArgsBrouillard.BrouillardOptions.Comptable;
                Saved.XMLFilters = Filters.FilterComponent.CreateForEntvte(null, null, new System.DateTime(2025, 3, 11), new System.DateTime(2025, 3, 11), false, 1, 1, new[] { "16384" }).XMLFilter;
                Saved.ReportOptions.FTP_URL.Protocol = "email";
                Saved.ReportOptions.EmailAddress = "caisse@exemple.fr";

                using (ArgsBrouillardConf Control = new ArgsBrouillardConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    CronArgsBrouillard Result = CronArgsBrouillard.LoadFromXML(Conf.SaveToString());
                    Assert.False(Result.FeuilleJournee);
                    Assert.Equal(Saved.Options, Result.Options);
                    // EditBrouillard reads the days, stores and tills from XMLFilters
                    Filters.FilterComponent Jours = new Filters.UserFilterComponent(null, null, "", "FROM entvte");
                    Jours.XMLFilter = Result.XMLFilters;
                    Assert.Equal(new System.DateTime(2025, 3, 11), ((Filters.Extractor.DateFilter)Jours.RAWFilter["Date.Vte"]).FirstDate);
                    Assert.Equal("caisse@exemple.fr", Result.ReportOptions.EmailAddress);
                }
            });
        }

        [Fact]
        public void PhotoExportTaskSavesItsServerAndSize()
        {
            FenetresDeTest.Run(() =>
            {
                EditionsSpec.Cron.ExportPhotosCronArgs Saved = new EditionsSpec.Cron.ExportPhotosCronArgs();
                Saved.FTP_URL = NetworkLayer.Utilitaires.VNWURL.FromString("ftp://photos:secret@ftp.exemple.fr:2121/catalogue");
                Saved.Width = 300;
                Saved.Height = 200;

                using (ArgsExportPhotosConf Control = new ArgsExportPhotosConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    // No background colour saved yet: white is proposed, as the task needs one
                    EditionsSpec.Cron.ExportPhotosCronArgs Result = EditionsSpec.Cron.ExportPhotosCronArgs.LoadFromXML(Conf.SaveToString());
                    Assert.Equal("ftp.exemple.fr", Result.FTP_URL.Host);
                    Assert.Equal(2121, Result.FTP_URL.Port);
                    Assert.Equal(300, Result.Width);
                    Assert.Equal(200, Result.Height);
                    Assert.Equal("#FFFFFF", Result.HTMLColor);
                    Assert.Equal("photo-", Result.Filename);
                }
            });
        }

        [Fact]
        public void DataExportTaskSavesItsQueryBlocksAndFileFormat()
        {
            FenetresDeTest.Run(() =>
            {
                EditionsSpec.Cron.ExportCronArgs Saved = new EditionsSpec.Cron.ExportCronArgs();
                foreach (string Table in new[] { "magasin", "societe" })
                    Saved.ListRequet.Add(new EditionsSpec.Cron.ExportCronArgs.BlockRequet
                    {
                        b64SqlQueryFields = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("nom")),
                        b64SqlQueryJoin = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Table)),
                    });
                Saved.Name = "noms-{mag:3}.csv";
                Saved.FTP_URL.Protocol = "file";
                Saved.FTP_URL.Path = "/srv/exports";
                Saved.Separateur = "tab";
                Saved.Encodage = EditionsSpec.Cron.ExportEncodage.ANSI;

                using (ArgsExportConf Control = new ArgsExportConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    EditionsSpec.Cron.ExportCronArgs Result = EditionsSpec.Cron.ExportCronArgs.LoadFromXML(Conf.SaveToString());
                    Assert.Equal(new[] { "magasin", "societe" }, Result.ListRequet.ConvertAll(b => System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(b.b64SqlQueryJoin))).ToArray());
                    Assert.Equal("noms-{mag:3}.csv", Result.Name);
                    Assert.Equal("file", Result.FTP_URL.Protocol);
                    Assert.Equal("/srv/exports", Result.FTP_URL.Path);
                    Assert.Equal("tab", Result.Separateur);
                    Assert.Equal(EditionsSpec.Cron.ExportEncodage.ANSI, Result.Encodage);
                }
            });
        }

        [Fact]
        public void AccountingExportTaskOpensItsOptionsPanelNamedByTheOldAssembly()
        {
            // 050's entry names its panel "ECompta.ComptaOptions, ECompta"; the plug-ins are found as the client finds them
            PlugIns.PluginManager.DefaultManager.LookForPlugins(System.AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            valsaNo.CronArgsCompta Saved = new valsaNo.CronArgsCompta();
            Saved.ListeMagasin.Add("16384");
            Saved.ListJournaux.Add(DalvaFen.JournauxCompta.Reglement);
            Saved.Format = valsaNo.FormatCompta.EBP;
            Saved.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = "/tmp" };
            string Entree = PlugIns.PluginManager.DefaultManager.CronTasks.Cast<PlugIns.PluginCronTache>().Single(t => t.VisualConfigObjectType == "ECompta.ComptaOptions, ECompta").GetUniqueIdentifier();
            BaseSetupTests.Connecte(Service =>
            {
                CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                using (Form Fenetre = Fiche.GetNewRecordWindow())
                {
                    Fenetre.Show();
                    // The task row as the record reads it from cron_tab
                    typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Fiche, new object[] { new[] {
                        "16384", "16384", "export compta", "0", "0", "*", "*", "*", "*", Entree, Saved.ToXml(), "0" } });
                    TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    ECompta.ComptaOptions Options = Onglets.SelectedTab.Controls.OfType<ECompta.ComptaOptions>().Single();
                    string Xml = "";
                    FenetresDeTest.Pump(() => (Xml = ((ICronConfControl)Options).SaveToString()) != "");
                    Assert.Contains(Saved.ListeMagasin[0], valsaNo.CronArgsCompta.LoadFromXML(Xml).ListeMagasin);
                    Assert.NotEqual("", Xml);
                    valsaNo.CronArgsCompta Result = valsaNo.CronArgsCompta.LoadFromXML(Xml);
                    Assert.Equal(DalvaFen.JournauxCompta.Reglement, Assert.Single(Result.ListJournaux));
                    Assert.Equal(valsaNo.FormatCompta.EBP, Result.Format);
                }
            });
        }

        [Fact]
        public void TheProfileRecordsTasksTabListsOnlyTheProfilesTasks()
        {
            const long Profil = 711 * 16384L + 1, Tache = 711 * 16384L + 1, Autre = 711 * 16384L + 2;
            BaseSetupTests.Connecte(Service =>
            {
                BaseSetupTests.Sql("DELETE FROM crontab WHERE no_crontab IN (@p0, @p1)", Tache, Autre);
                BaseSetupTests.Sql("INSERT INTO crontab (no_crontab, no_profil, libelle) VALUES (@p0, @p1, 'tâche du profil'), (@p2, 49152, 'tâche d''un autre profil')", Tache, Profil, Autre);
                try
                {
                    // The client's system plug-in adds the tab to the profile record; its menu opens the users' list
                    PlugIns.PluginManager.DefaultManager.AddPlugin(new Rensaren.MasterPlugin(), false);
                    PlugIns.PluginManager.DefaultManager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                    PlugIns.PluginManager.DefaultManager.GetPluginEntry(typeof(BaseSetup.ParamProfils)).Launch();
                    BaseSetup.ParamProfils Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<BaseSetup.ParamProfils>().FirstOrDefault()) != null));
                    Browse.Browse Profils = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    System.Func<int> Ligne = () => Enumerable.Range(0, Profils.Items.Count).Where(i => System.Convert.ToInt64(Profils.GetChampDeReference(i)) == Profil).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0), "profile listed");
                    Profils.Selected = Ligne();
                    ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();

                    Browse.Browse Taches = null;
                    Assert.True(FenetresDeTest.Pump(() => (Taches = Application.OpenForms.OfType<ObnoTor.VForm>().Where(f => f.LoadedAddons != null).SelectMany(f => f.LoadedAddons.OfType<CronDesigner.CronTabUserList>())
                        .SelectMany(o => o.Controls.OfType<Browse.Browse>()).FirstOrDefault()) != null && Taches.Items.Count > 0), "tasks listed");
                    FenetresDeTest.Pump(300);
                    Assert.Equal(new[] { Tache }, Enumerable.Range(0, Taches.Items.Count).Select(i => System.Convert.ToInt64(Taches.GetChampDeReference(i))));
                    Taches.FindForm().Close();
                    Liste.Close();
                }
                finally
                {
                    BaseSetupTests.Sql("DELETE FROM crontab WHERE no_crontab IN (@p0, @p1)", Tache, Autre);
                }
            }, Profil, "tachesprofil");
        }

        [Fact]
        public void ANewTaskClosesWithoutAskingUntilSomethingIsTyped()
        {
            BaseSetupTests.Connecte(Service =>
            {
                PlugIns.PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|Mes tâches &automatisées...");
                Entree.Launch();
                CronDesigner.UserCronTab Liste = null;
                Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<CronDesigner.UserCronTab>().FirstOrDefault()) != null), "list");
                System.Func<CronDesigner.CronTabRecord> Nouvelle = () =>
                {
                    ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                    CronDesigner.CronTabRecord Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("CronTabRecord", true)).OfType<CronDesigner.CronTabRecord>().FirstOrDefault()) != null), "record");
                    FenetresDeTest.Pump(1500);
                    return Fiche;
                };
                Assert.False(FermetureTests.FermeEnDemandant(Nouvelle().FindForm()), "asked with nothing typed");
                CronDesigner.CronTabRecord Nommee = Nouvelle();
                Nommee.Controls.Find("vTextBox1", true).Single().Text = "une tâche";
                Assert.True(FermetureTests.FermeEnDemandant(Nommee.FindForm()), "did not ask once named");
                Liste.Close();
            });
        }

        [Fact]
        public void TheSystemsTaskListShowsASavedTaskWithItsNextAndLastRun()
        {
            const long Tache = 711 * 16384L + 3;
            BaseSetupTests.Connecte(Service =>
            {
                BaseSetupTests.Sql("DELETE FROM crontab WHERE no_crontab = @p0", Tache);
                BaseSetupTests.Sql("INSERT INTO crontab (no_crontab, no_profil, libelle, nextexecution, lastexecution) VALUES (@p0, 49152, 'tâche datée', '2027-01-15 08:30:00', '2027-01-14 08:30:00')", Tache);
                try
                {
                    CronDesigner.GeneralCronTab Liste = OptionsDesTachesTests.ListeDesTaches();
                    Browse.Browse Taches = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    System.Func<int> Ligne = () => Enumerable.Range(0, Taches.Items.Count).Where(i => System.Convert.ToInt64(Taches.GetChampDeReference(i)) == Tache).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0 && !FenetresDeTest.Lit(Taches)), "task listed");
                    // The list stands in its window, and its row shows the two dates
                    Assert.True(Liste.RectangleToScreen(Liste.ClientRectangle).Contains(Taches.PointToScreen(new System.Drawing.Point(1, 1))), "list in its window");
                    string[] Dates = new[] { "Prochaine exécution", "Dernière exécution" }.Select(t => Taches.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == t))
                        .Select(c => Taches.Items[Ligne()].data[c.Index].formatText(c)).ToArray();
                    Assert.True(Dates[0].Contains("15") && Dates[1].Contains("14") && Dates.All(d => d.Contains("2027")), string.Join(" | ", Dates));
                    Liste.Close();
                }
                finally
                {
                    BaseSetupTests.Sql("DELETE FROM crontab WHERE no_crontab = @p0", Tache);
                }
            });
        }

        [Fact]
        public void TheTownLocatingTaskCreatedAndStartedFillsTheCoordinatesItFindsAndLogsTheTownsItCannotLocate()
        {
            const long Connue = 711 * 16384L + 10, Inconnue = 711 * 16384L + 11;
            PlugIns.PluginManager.DefaultManager.LookForPlugins(System.AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                System.Func<string, object> Lire = Sql => BaseLocale.Lire(Service.Daemon.SqlPool, Sql);
                string Avant = System.Convert.ToString(Lire("SELECT string_agg(no_crontab::text, ',') FROM crontab"));
                long Journaux = System.Convert.ToInt64(Lire("SELECT COALESCE(max(no_logapplicatif), 0) FROM logapplicatif"));
                // Two towns without coordinates: one the geocoder of the settings (the demo's: the stand-in) knows, one it does not
                BaseSetupTests.Sql("INSERT INTO code_postal (no_code_postal, no_pays, code_poste, ville) VALUES (@p0, 16384, '33000', 'bordeaux'), (@p1, 16384, '99999', 'nulle part')", Connue, Inconnue);
                BehindLicence.ReglagesDuLogin(new GestionVteBis.PluginParametrage());
                System.Diagnostics.Process Geocodeur = FenetresDeTest.Geocodeur();
                try
                {
                    // Système › Gestion des tâches automatisées › Créer: « Localisation des villes », offered with the built-in tasks of
                    // « Administration », chosen and saved as it is (it has no options)
                    PlugIns.PluginCronTache Entree = PlugIns.PluginManager.DefaultManager.CronTasks.Cast<PlugIns.PluginCronTache>().Single(t => t.TacheCronObjectType.FullName == "norteRo.TacheCronCoordonnees");
                    Assert.Equal("Administration", Entree.CategoryPath);
                    CronDesigner.GeneralCronTab Liste;
                    CronDesigner.CronTabRecord Fiche = OptionsDesTachesTests.NouvelleTache(Entree, out Liste);
                    Assert.True(FenetresDeTest.Pump(() => Fiche.Controls.Find("vTextBox1", true).Single().Text == "Localisation des villes"), "named");
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    string Tache = System.Convert.ToString(Lire("SELECT no_crontab FROM crontab WHERE NOT no_crontab::text = ANY(string_to_array('" + Avant + "', ','))"));

                    // Listed, selected, « Démarrer »: the service runs it
                    Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    Lignes.GeneListe();
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Enumerable.Range(0, Lignes.Items.Count).Any(i => System.Convert.ToString(Lignes.GetChampDeReference(i)) == Tache)), "listed");
                    Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).Single(i => System.Convert.ToString(Lignes.GetChampDeReference(i)) == Tache);
                    ((Button)Liste.Controls.Find("vButtonRun", true).Single()).PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => System.Convert.ToString(Lire("SELECT lat || ' ' || lng FROM code_postal WHERE no_code_postal = " + Connue)) != "", 30000), "located");
                    Assert.Equal("44.837800 -0.579200", Lire("SELECT lat || ' ' || lng FROM code_postal WHERE no_code_postal = " + Connue));
                    Assert.Equal(System.DBNull.Value, Lire("SELECT lat FROM code_postal WHERE no_code_postal = " + Inconnue));
                    // The task's log (Système › Journaux du système) names the town it could not locate
                    Assert.Contains("La ville nulle part - 99999 n'a pas pu être localisée !", System.Convert.ToString(Lire("SELECT string_agg(d.message, ' | ') FROM detlog AS d " +
                        "JOIN logapplicatif AS l ON l.no_logapplicatif = d.no_logapplicatif WHERE l.no_logapplicatif > " + Journaux)));
                    Liste.Close();
                }
                finally
                {
                    Geocodeur.Kill();
                    Geocodeur.Dispose();
                    BaseSetupTests.Sql("DELETE FROM code_postal WHERE no_code_postal IN (@p0, @p1); DELETE FROM crontab WHERE NOT no_crontab::text = ANY(string_to_array(@p2, ','))", Connue, Inconnue, Avant);
                    BaseSetupTests.Sql("DELETE FROM detlog WHERE no_logapplicatif > @p0; DELETE FROM logapplicatif WHERE no_logapplicatif > @p0", Journaux);
                }
            });
        }

        [Fact]
        public void PreparedPrintListShowsTheStoredTypeAndStatusAsLabels()
        {
            // The list columns read the stored integer codes of prepaimpression.
            Assert.Equal("Étiquettes", ManagePrepaImpression.PTypeImpression(null, 0));
            Assert.Equal("A imprimer", ManagePrepaImpression.PStatutImpression(null, 1));
            Assert.Equal("", ManagePrepaImpression.PTypeImpression(null, "x"));
        }

        [Fact]
        public void PreparedPrintsOpenFromTheStockMenuOnWhatTheTasksPrepared()
        {
            EntreesDeMenuTests.Connecte(() => EntreesDeMenuTests.SansErreur(() =>
            {
                // Stock › Impressions préparées: the labels the service prepared, to print, under their labels
                Form Impressions = EntreesDeMenuTests.Ouvre(new CronDesigner.PlugInfos(), typeof(PrepasImpression));
                Browse.Browse Liste = EntreesDeMenuTests.Trouve<Browse.Browse>(Impressions, "listeAvecBouton1");
                Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0 && !FenetresDeTest.Lit(Liste)), "prepared prints");
                System.Func<int> Ligne = () => Enumerable.Range(0, Liste.Items.Count).Single(i => System.Convert.ToString(Liste.GetChampDeReference(i)) == "16384");
                System.Func<string[]> Rangee = () => Liste.Columns.Cast<Listes.BColumnHeader>().Select(c => Liste.Items[Ligne()].data[c.Index].formatText(c)).ToArray();
                string[] Textes = Rangee();
                Assert.Contains("A imprimer", Textes);
                Assert.Contains("Étiquettes", Textes);
                Assert.Contains(Textes, t => t.ToLower() == "étiquettes de la réception");
                // « Imprimer » reads its job and hands its A4 sheet to the PDF reader it prints with: the stand-in, installed as its
                // script does, prints it through CUPS (lp), here one that keeps the file it is given; no question, no error window
                System.Collections.Generic.List<string> Questions = new System.Collections.Generic.List<string>();
                Timer Guet = new Timer { Interval = 100 };
                Guet.Tick += (s, e) =>
                {
                    foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Questions.Add(System.Convert.ToString(Boite.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Boite)));
                        Boite.DialogResult = DialogResult.Cancel;
                    }
                };
                string Imprimante = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Imprime = Path.Combine(Imprimante, "imprime.pdf"), Chemins = System.Environment.GetEnvironmentVariable("PATH");
                bool Installe = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Foxit Software") != null;
                System.Func<string, long> Lire = Sql => System.Convert.ToInt64(BaseLocale.Lire(LienSGBDM.SGBDM.ListeConnexions, Sql));
                long Journaux = Lire("SELECT COALESCE(max(no_logapplicatif), 0) FROM logapplicatif");
                Directory.CreateDirectory(Imprimante);
                File.WriteAllText(Path.Combine(Imprimante, "lp"), "#!/bin/sh\nfor f; do :; done\ncp \"$f\" \"" + Imprime + "\"\n");
                try
                {
                    System.Environment.SetEnvironmentVariable("PATH", Imprimante + ":" + Chemins);
                    foreach (string[] Commande in new[] { new[] { "chmod", "+x \"" + Path.Combine(Imprimante, "lp") + "\"" }, new[] { "sh", "\"" + Path.Combine(BehindLicence.Racine(), "stubs", "LecteurPdf", "installe.sh") + "\"" } })
                        using (System.Diagnostics.Process Installation = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Commande[0], Commande[1]) { UseShellExecute = false }))
                        {
                            Installation.WaitForExit();
                            Assert.Equal(0, Installation.ExitCode);
                        }
                    Guet.Start();
                    Liste.Selected = Ligne();
                    ((Button)Impressions.Controls.Find("vButtonImprimer", true).Single()).PerformClick();
                    // (done when it has logged the print, Système › Journaux du système)
                    Assert.True(FenetresDeTest.Pump(() => Questions.Count > 0 || Lire("SELECT count(*) FROM logapplicatif WHERE no_logapplicatif > " + Journaux) > 0, 30000), "printed");
                    Assert.Empty(Questions);
                    // The sheet printed, its labels on it, and the row marked printed
                    Assert.Contains("ch100 chemise oxford", FenetresDeTest.TexteDuPdf(File.ReadAllBytes(Imprime)));
                    Liste.GeneListeNonThread();
                    Textes = Rangee();
                    Assert.Contains("Imprimé", Textes);
                    Assert.DoesNotContain("A imprimer", Textes);
                }
                finally
                {
                    Guet.Dispose();
                    System.Environment.SetEnvironmentVariable("PATH", Chemins);
                    Directory.Delete(Imprimante, true);
                    if (!Installe)
                    {
                        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Foxit Software", false);
                        Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Foxit Software", false);
                    }
                    BaseSetupTests.Sql("UPDATE prepaimpression SET statut = 1, dateimpression = NULL WHERE no_prepaimpression = 16384; " +
                        "DELETE FROM detlog WHERE no_logapplicatif > @p0; DELETE FROM logapplicatif WHERE no_logapplicatif > @p0", Journaux);
                }
                Impressions.Close();
            }));
        }
    }
}
