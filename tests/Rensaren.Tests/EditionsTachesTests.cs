using System;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.IO;
using RepClient;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The scheduled tasks of 051 EditionsSpec ("Editions", "Import - Export") run on the service
    /// over the demo rows of 3_demo.sql, their files sent to a folder (file:// address). Each test
    /// begins behind the licence check: the task's own run, on the service's environment.
    /// </summary>
    public class EditionsTachesTests : IDisposable
    {
        private readonly RepDaemon.RepDaemon _Service;
        private readonly IDbConnection _Cnx;
        private readonly string _Dossier = Path.Combine(Path.GetTempPath(), "editions-" + Path.GetRandomFileName());

        static EditionsTachesTests()
        {
            VReport.Renderer.PolicesDejaVu.Installe();
            // As the service does at start (062/063)
            Filters.FilterComponent.ReconstructBuildinCategories();
        }

        public EditionsTachesTests()
        {
            Directory.CreateDirectory(_Dossier);
            // The service of the demo store, prepared once the plug-ins it loads at start have been found (MisaTia.Main)
            PlugIns.PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(RepDaemon.RepDaemon).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
            _Service = new RepDaemon.RepDaemon(new logger.VLogger(), new RepConfigsCollection(), new RepConfig { RemoteConfiguration = new RepRemoteConfig { NoMagasin = "16384" } }, "");
            _Service.Prepare();
            _Service.SqlPool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            _Cnx = _Service.SqlPool.GetConnection(null);
        }

        public void Dispose()
        {
            _Service.SqlPool.Close(_Cnx);
            Directory.Delete(_Dossier, true);
        }

        /// <summary>Runs Texte on the test's connection.</summary>
        private void Sql(string Texte)
        {
            using (IDbCommand Commande = _Cnx.CreateCommand()) { Commande.CommandText = Texte; Commande.ExecuteNonQuery(); }
        }

        /// <summary>The environment the service gives a task of the demo store's central profile.</summary>
        private RepEnvironment Environnement()
        {
            return _Service.EnvironnementTache(new ProgressTraitment(), _Cnx, "16384", new IOLicence.Rights(true));
        }

        private CronArgsReport Envoi(string Nom)
        {
            CronArgsReport Envoi = new CronArgsReport();
            Envoi.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = _Dossier };
            Envoi.Name = Nom;
            Envoi.RenderCultureCode = "fr-FR";
            return Envoi;
        }

        /// <summary>Text of a PDF the task sent, as pdftotext reads it.</summary>
        private string Texte(string Fichier)
        {
            string Chemin = Path.Combine(_Dossier, Fichier);
            Assert.True(File.Exists(Chemin), Fichier + " absent : " + string.Join(", ", Directory.GetFiles(_Dossier)));
            ProcessStartInfo Info = new ProcessStartInfo("pdftotext", "-layout \"" + Chemin + "\" -");
            Info.UseShellExecute = false;
            Info.RedirectStandardOutput = true;
            using (Process P = Process.Start(Info))
            {
                string Texte = P.StandardOutput.ReadToEnd();
                P.WaitForExit();
                return Texte;
            }
        }

        /// <summary>
        /// The task's own run (CronTache.Run once CanExecute let it through), with its settings as
        /// the task record saves them.
        /// </summary>
        private CronTache.CronTacheRunOutArgs Lance(CronTache Tache, string Config)
        {
            const System.Reflection.BindingFlags Protege = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            Tache.Config = Config;
            typeof(CronTache).GetField("Environment", Protege).SetValue(Tache, Environnement());
            CronTache.CronTacheRunOutArgs Out = new CronTache.CronTacheRunOutArgs();
            try
            {
                Tache.GetType().GetMethod("Run", Protege, null, new[] { typeof(ProgressTraitment), typeof(IDbConnection), typeof(CronTache.CronTacheRunOutArgs) }, null)
                    .Invoke(Tache, new object[] { new ProgressTraitment(), _Cnx, Out });
            }
            catch (System.Reflection.TargetInvocationException Err) { throw Err.InnerException; }
            return Out;
        }

        /// <summary>Runs a task that prints, and gives the text of the PDF it sent.</summary>
        private string Edition(CronTache Tache, string Config, string Fichier)
        {
            CronTache.CronTacheRunOutArgs Out = Lance(Tache, Config);
            Assert.False(Out.IsError, Out.Message);
            return Texte(Fichier);
        }

        /// <summary>The till journal or the daily sheet of the demo day (3_demo.sql, store 16384, till 1).</summary>
        private string Journee(bool FeuilleJournee, string Nom)
        {
            return Journee(FeuilleJournee, Nom, new DateTime(2025, 3, 11), 1);
        }

        /// <summary>The till journal or the daily sheet of the demo store's till Caisse on Jour.</summary>
        internal string Journee(bool FeuilleJournee, string Nom, DateTime Jour, int Caisse)
        {
            CronArgsBrouillard Args = new CronArgsBrouillard();
            Args.FeuilleJournee = FeuilleJournee;
            Args.ReportOptions = Envoi(Nom);
            // The day as the task's filter panel saves it
            Args.XMLFilters = Filters.FilterComponent.CreateForEntvte(_Service.SqlPool, null, Jour, Jour, false, Caisse, Caisse, new[] { "16384" }).XMLFilter;
            return Edition(new EditionsSpec.Cron.EditBrouillard(), Args.ToXml(), Nom + ".pdf");
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Objet);
        }

        /// <summary>The output of a task's options (011 CronReportConfig) set as a user does: a file in the test's folder.</summary>
        private void EnvoiChoisi(System.Windows.Forms.Control Options, string Nom)
        {
            CronDesigner.LocalControls.CronReportConfig Sortie = SetupRensarenTests.Controles(Options).OfType<CronDesigner.LocalControls.CronReportConfig>().Single();
            Champ<System.Windows.Forms.RadioButton>(Sortie, "vRadioFile").Checked = true;
            Champ<System.Windows.Forms.TextBox>(Sortie, "vTextBoxPath").Text = _Dossier;
            Champ<System.Windows.Forms.TextBox>(Sortie, "vTextBoxFilename").Text = Nom;
            System.Windows.Forms.ComboBox Langue = Champ<System.Windows.Forms.ComboBox>(Sortie, "vComboBoxCulture");
            Langue.SelectedItem = Langue.Items.Cast<System.Globalization.CultureInfo>().Single(c => c.Name == "fr");
        }

        [Fact]
        public void BrouillardAndFeuilleDeJourneeOfTheStoreDayAndTillChosenInTheirOptions()
        {
            foreach (bool FeuilleJournee in new[] { false, true })
            {
                string Nom = FeuilleJournee ? "feuille-choisie" : "brouillard-choisi", Config = null;
                BaseSetupTests.Connecte(Service =>
                {
                    // The options tab of the task record (011 CronTabRecord) on a new task
                    using (System.Windows.Forms.Form Fiche = new System.Windows.Forms.Form { ClientSize = new System.Drawing.Size(600, 700) })
                    {
                        CronDesigner.CronTabConfControls.ArgsBrouillardConf Options = new CronDesigner.CronTabConfControls.ArgsBrouillardConf { Dock = System.Windows.Forms.DockStyle.Fill };
                        Fiche.Controls.Add(Options);
                        Fiche.Show();
                        ICronConfControl Conf = Options;
                        Conf.PostData("1");
                        Conf.LoadFromString("");
                        Champ<System.Windows.Forms.CheckBox>(Options, "vCheckBoxFeuilleJournee").Checked = FeuilleJournee;
                        // The till days' filters, in sight: the demo store, 11 March 2025, till 1
                        ExtractionWindow.FiltersControl Filtres = SetupRensarenTests.Controles(Options).OfType<ExtractionWindow.FiltersControl>().Single();
                        FenetresDeTest.Pump(200);
                        Assert.True(FenetresDeTest.EnVue(Filtres), "filters shown");
                        System.Windows.Forms.ListBox Categories = Champ<System.Windows.Forms.ListBox>(Filtres, "_Categories");
                        System.Func<string, object> Categorie = Titre => Categories.Items.Cast<object>().SingleOrDefault(c => c.ToString() == Titre)
                            ?? throw new Exception(Titre + " : " + string.Join(", ", Categories.Items.Cast<object>()));
                        System.Action<string, string> Coche = (Titre, Element) =>
                        {
                            Categories.SelectedItem = Categorie(Titre);
                            Champ<System.Windows.Forms.Button>(Filtres, "_ToutDecocher").PerformClick();
                            System.Windows.Forms.CheckedListBox Elements = Champ<System.Windows.Forms.CheckedListBox>(Filtres, "_Elements");
                            int i = Elements.Items.Cast<object>().ToList().FindIndex(m => m.ToString() == Element);
                            Assert.True(i >= 0, Element + " : " + string.Join(", ", Elements.Items.Cast<object>()));
                            Elements.SetItemChecked(i, true);
                        };
                        Coche("Magasins", "magasin de démonstration");
                        Coche("Caisses", "1");
                        Categories.SelectedItem = Categorie("Date de vente");
                        System.Windows.Forms.ComboBox Mode = Champ<System.Windows.Forms.ComboBox>(Filtres, "_Mode");
                        Mode.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(Filters.Extractor.FilterDateData)), Filters.Extractor.FilterDateData.Personalized);
                        Champ<System.Windows.Forms.DateTimePicker>(Filtres, "_Du").Value = new DateTime(2025, 3, 11);
                        Champ<System.Windows.Forms.DateTimePicker>(Filtres, "_Au").Value = new DateTime(2025, 3, 11);
                        EnvoiChoisi(Options, Nom);
                        Config = Conf.SaveToString();
                    }
                });
                // Run as the service runs it: that day of that till only, its sales' total as entvte and modreg hold it
                string Pdf = Edition(new EditionsSpec.Cron.EditBrouillard(), Config, Nom + ".pdf");
                if (FeuilleJournee)
                {
                    Assert.Contains("mardi 11 mars 2025, caisse 1", Pdf);
                    Assert.Matches(@"Total CA :\s+215\.00", Pdf);
                }
                else
                {
                    Assert.Matches(@"TOTAL C\.A\. T\.T\.C\s.*215,00", Pdf);
                    Assert.Matches(@"Nombre de débits\s+2,00", Pdf);
                }
            }
        }

        [Fact]
        public void GueltesResultsNameTheSellerOfTheDemoDaysSalesWithHerReward()
        {
            // A plan of the test's own on the demo day's shirts CHEM-01 (its filter as DefinePlan saves it): 5.00 for each sale of 40 or more
            const long Plan = 54 * 16384L + 1;
            Filters.FilterComponent Filtre = new Filters.UserFilterComponent(_Service.SqlPool, null, "");
            Filtre.FilterQuery(PlugIns.PluginSelectModele.SQL);
            Filtre.ExcludeAll("Modele");
            Filtre.Include("Modele", "83574784");
            Sql("INSERT INTO planguelte (no_planguelte, libelle, datedebut, datefin, filtre, typedeclencheur, typegain) VALUES (" + Plan + ", 'plan h8', '2025-03-11', '2025-03-11', '" + Filtre.XMLFilter.Replace("'", "''") + "', 3, 2); " +
                "INSERT INTO palierguelte (no_palierguelte, no_planguelte, valeur, gain) VALUES (" + Plan + ", " + Plan + ", 40, 5)");
            try
            {
                piu_Gueltes.CronArgsGueltes Args = new piu_Gueltes.CronArgsGueltes();
                Args.ReportOptions = Envoi("gueltes");
                string Pdf = Edition(new piu_Gueltes.CronTaskGueltesResults(), Args.ToXml(), "Rapport intéressements «plan h8».pdf");
                // The seller (her code 1) with her two sales' rewards, each under its sale, on the sales' day
                Assert.Matches(@"Vendeur\s+1\s+90[.,]00\s+10[.,]00", Pdf);
                Assert.Matches(@"83574784\s+45[.,]00\s+5[.,]00", Pdf);
                Assert.Matches(@"(03/11|11/03)/2025", Pdf);
            }
            finally
            {
                Sql("DELETE FROM palierguelte WHERE no_planguelte = " + Plan + "; DELETE FROM planguelte WHERE no_planguelte = " + Plan);
            }
        }

        [Fact]
        public void BrouillardDeCaisseListsTheDaysSalesAndPayments()
        {
            string Pdf = Journee(false, "brouillard");
            Assert.Contains("BROUILLARD DE CAISSE", Pdf);
            // The two sales of the demo day, their payments, and the Z of the till: 45 in cash,
            // 100 by cheque, 70 by card; the cash box holds its 150 float plus the 45 in cash
            Assert.Matches(@"Chèque\s+100,00", Pdf);
            Assert.Matches(@"TOTAL C\.A\. T\.T\.C\s.*215,00", Pdf);
            Assert.Matches(@"Total Espèces\s+195,00", Pdf);
            Assert.Matches(@"Nombre de débits\s+2,00", Pdf);
        }

        [Fact]
        public void FeuilleDeJourneeListsTheDaysSalesAndPayments()
        {
            string Pdf = Journee(true, "feuille");
            // Each sale line under its reference (the sale line's number), here the depot's shirt
            Assert.Matches(@"\n\s*83\W?574\W?784\s+1\s+45,00", Pdf);
            Assert.Contains("mardi 11 mars 2025, caisse 1", Pdf);
            // The payments box: cash and cheques count as collected, the card does not
            Assert.Matches(@"CH Cheque \(x1\)\s+100\.00", Pdf);
            Assert.Matches(@"Total CA :\s+215\.00", Pdf);
            Assert.Matches(@"Total encaissé :\s+145\.00", Pdf);
            Assert.Matches(@"dont CA Promotions\s+150\.00", Pdf);
        }

        [Fact]
        public void FeuilleDeJourneeTakesALineSoldAtADiscount()
        {
            // The belt of the demo day sold with a discount (statutvte 3, DalvaFen.StatutVte.RemisePs)
            Sql("UPDATE detvte SET statutvte = 3 WHERE no_detvte = 83607552");
            try { Assert.Matches(@"Total CA :\s+215\.00", Journee(true, "feuille-remise")); }
            finally { Sql("UPDATE detvte SET statutvte = 0 WHERE no_detvte = 83607552"); }
        }

        [Fact]
        public void FeuilleDeJourneeTakesADebitWithoutArticle()
        {
            // A payment on a customer's account at the demo day's till: a debit with no sale line
            const string Nettoyage = "DELETE FROM modreg WHERE no_modreg = 990051001; DELETE FROM ligvte WHERE no_ligvte = 990051001;";
            Sql(Nettoyage + "INSERT INTO ligvte (no_ligvte, no_entvte, n_debit) VALUES (990051001, 83574784, 49153);" +
                "INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg) VALUES (990051001, 990051001, 114688, '2025-03-11 16:00:00', 30);");
            try { Assert.Matches(@"Total CA :\s+215\.00", Journee(true, "feuille-compte")); }
            finally { Sql(Nettoyage); }
        }

        [Fact]
        public void TheReceptionChosenInTheReceptionsListPrintsItsMovementSlip()
        {
            string Pdf = BonChoisi(DalvaFen.TypeBon.Mouvement, "ListeREC", "bon-reception", Lignes =>
            {
                // its fees, in the store's currency
                Browse.BrowseColumnHeader Frais = Lignes.Columns.Cast<Listes.BColumnHeader>().OfType<Browse.BrowseColumnHeader>().Single(c => c.Text == "Frais");
                Assert.Equal(15m, Convert.ToDecimal(((object[])Lignes.Items[Lignes.Selected].data[Frais.Index].donnee)[0]));
            });
            // The slip, as the service prints it: the reception's sizes as detmvt holds them, each in its column (10 S, 10 M, 5 L), the colour under the model
            Assert.Matches(@"CH100-bleu\s*\n.*\s25\s+10\s+10\s+5\s*\n\s*bleu\n", Pdf);
            Assert.Matches(@"TOTAUX DU BON\s+25\s", Pdf);
            // under its heading: its kind and number
            Assert.Contains("BON DE RÉCEPTION N° 0-000001", Pdf);
            // and its infos whole, each of their lines wrapped in their block: the date and time of its last change, its label
            Assert.Matches(@"dernière modification sur cette livraison le\s+\d\d/\d\d/\d{4} à \d\d:\d\d:\d\d\s+réception chemises\n", Pdf);
        }

        [Fact]
        public void ThePurchaseOrderChosenInTheOrdersListPrintsItsSlipWithStoreSupplierAndDate()
        {
            // The orders' list shows its amount ordered, 10 shirts at 12.00; « Présenter la date de livraison prévisionnelle » ticked
            string Pdf = BonChoisi(DalvaFen.TypeBon.Commande, "ListeCDE", "bon-commande", Lignes =>
            {
                Browse.BrowseColumnHeader Pa = Lignes.Columns.Cast<Listes.BColumnHeader>().OfType<Browse.BrowseColumnHeader>().Single(c => c.Text == "PA HT commandé");
                Assert.Matches(@"\b120[.,]00", Lignes.Items[Lignes.Selected].data[Pa.Index].formatText(Pa));
            }, "Présenter la date de livraison prévisionnelle");
            // Order 0-000001 of 10 May 2026 from the demo store to its supplier, its 6 M and 4 L, to deliver on 1 June 2026
            Assert.Contains("Date de livraison prévisionnelle des articles suivants : 01/06/2026", Pdf);
            Assert.Contains("0-000001", Pdf);
            Assert.Contains("Commande du 10/05/2026", Pdf);
            Assert.Matches(@"Magasin:\s+Fournisseur:\s+1\s.*TISSAGES DU NORD\s+1 rue de la démonstration", Pdf);
            Assert.Matches(@"TOTAUX DU BON\s+10\s+6\s+4", Pdf);
        }

        /// <summary>
        /// « Edition des bons de mouvements » of the kind Type on the shirts' collection (the task's options as its record opens
        /// them): the range's start and end chosen by their « ? » in the slips' list Liste (the shirts' slip, number 327680, checked by Verifier),
        /// sent as a file Nom, the option Case (if any) ticked by a click; the text of the slip the service then prints.
        /// </summary>
        private string BonChoisi(DalvaFen.TypeBon Type, string Liste, string Nom, Action<Browse.Browse> Verifier, string Case = null)
        {
            string Config = null;
            System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
            logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
            logger.RensarenLogs.logs.NewLogError += Journal;
            try
            {
                BaseSetupTests.Connecte(Service => Erreurs.AddRange(FermetureTests.Erreurs(() =>
                {
                    using (System.Windows.Forms.Form Fiche = new System.Windows.Forms.Form { ClientSize = new System.Drawing.Size(600, 700) })
                    {
                        // (a task saved so, as the task record opens it)
                        CronDesigner.CronTabConfControls.ArgsBonsConf Options = new CronDesigner.CronTabConfControls.ArgsBonsConf { Dock = System.Windows.Forms.DockStyle.Fill };
                        ICronConfControl Conf = Options;
                        Conf.PostData("1");
                        CronArgsBon Args = new CronArgsBon();
                        Args.TBon = Type;
                        Args.NoCollection = "327680";
                        Conf.LoadFromString(Args.ToXml());
                        Fiche.Controls.Add(Options);
                        Fiche.Show();
                        FenetresDeTest.Pump(300);
                        if (Case != null) typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(SetupRensarenTests.Controles(Options).OfType<System.Windows.Forms.CheckBox>().Single(c => c.Text == Case), new object[] { EventArgs.Empty });
                        AvControl.AvBonsSelect Bons = SetupRensarenTests.Controles(Options).OfType<AvControl.AvBonsSelect>().Single();
                        // « ? » of the range's start, then of its end (whole in sight): the slips' list, drawn, the demo slip chosen
                        foreach (string Bouton in new[] { "vButton1", "vButton2" })
                        {
                            System.Windows.Forms.Button Choix = (System.Windows.Forms.Button)Bons.Controls.Find(Bouton, true).Single();
                            Assert.True(FenetresDeTest.EnVueEntier(Choix), Bouton + " in sight");
                            Choix.PerformClick();
                            System.Windows.Forms.Form Fenetre = null;
                            Assert.True(FenetresDeTest.Pump(() => (Fenetre = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Name == Liste)) != null), Liste + " " + string.Join(", ", System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Select(f => f.Name)));
                            Browse.Browse Lignes = SetupRensarenTests.Controles(Fenetre).OfType<Browse.Browse>().Single();
                            Func<int> Demo = () => Enumerable.Range(0, Lignes.Items.Count).Where(i => Convert.ToString(Lignes.GetChampDeReference(i)) == "327680").DefaultIfEmpty(-1).First();
                            Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Demo() >= 0), "rows " + Lignes.Items.Count);
                            Fenetre.Refresh();
                            FenetresDeTest.Pump(300);
                            Lignes.Selected = Demo();
                            Verifier(Lignes);
                            ((System.Windows.Forms.Button)Fenetre.Controls.Find("vButtonTemplate1", true).Single()).PerformClick();
                            Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed));
                        }
                        // its range added, as the reception's number (16384: slip 1 of node 0)
                        Assert.Equal("16384-16384", string.Join(",", Bons.GetSelection().Select(p => p.Start + "-" + p.End)));
                        EnvoiChoisi(Options, Nom);
                        Config = Conf.SaveToString();
                    }
                }).Select(e => e.ToString())));
            }
            finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
            Assert.Empty(Erreurs);
            return Edition(new EditionsSpec.Cron.EditBon(), Config, Nom + ".pdf");
        }

        [Fact]
        public void BonsDeTransfertPrintTheDemoTransfer()
        {
            CronArgsBon Args = new CronArgsBon();
            Args.TBon = DalvaFen.TypeBon.Transfert;
            // Slip number 1 of the spring collection, as the slip selector saves it
            Args.NoCollection = "83574784";
            Args.NoBons = new[] { new CronArgsBon.PlageBon("16384") };
            Args.ReportOptions = Envoi("bons");

            string Pdf = Edition(new EditionsSpec.Cron.EditBon(), Args.ToXml(), "bons.pdf");
            Assert.Contains("BON DE TRANSFERT", Pdf);
            // Slip 0-000001 from store 1 to store 51, its line of 3 shirts in size M
            Assert.Contains("0-000001-1/51", Pdf);
            Assert.Matches(@"CHEM-01\s*\n.*\s3\s+3\s*\n\s*bleu\n", Pdf);
            Assert.Matches(@"TOTAUX DU BON\s+3\s+3", Pdf);
        }

        [Fact]
        public void BonsWithThePromotionalPriceGiveThePriceOfThePlanRunningToday()
        {
            CronArgsBon Args = new CronArgsBon();
            Args.TBon = DalvaFen.TypeBon.Transfert;
            Args.NoCollection = "83574784";
            Args.NoBons = new[] { new CronArgsBon.PlageBon("16384") };
            Args.Options = DalvaFen.ParamMvtEdition.LibCrit;
            // « PV promo » ticked by a click in the options tab of the task's record (011 UIParamBon), each option whole in sight
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                using (System.Windows.Forms.Form F = Fiche.GetNewRecordWindow())
                {
                    F.Show();
                    ICronConfControl Conf = OptionsDesTachesTests.Onglet(Fiche, typeof(EditionsSpec.Cron.EditBon), Args.ToXml());
                    FenetresDeTest.Pump(300);
                    System.Windows.Forms.CheckBox[] Cases = SetupRensarenTests.Controles(SetupRensarenTests.Controles((System.Windows.Forms.Control)Conf).OfType<CronDesigner.LocalControls.UIParamBon>().Single())
                        .OfType<System.Windows.Forms.CheckBox>().ToArray();
                    Assert.True(Cases.Length == 14 && Cases.All(FenetresDeTest.EnVueEntier), "in sight: " + string.Join(", ", Cases.Where(FenetresDeTest.EnVueEntier).Select(c => c.Text)));
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(Cases.Single(c => c.Text == "Faire figurer le prix promotionnel en cours"), new object[] { EventArgs.Empty });
                    EnvoiChoisi((System.Windows.Forms.Control)Conf, "bons-promo");
                    Args = CronArgsBon.LoadFromXML(Conf.SaveToString());
                }
            });
            Assert.Equal(DalvaFen.ParamMvtEdition.LibCrit | DalvaFen.ParamMvtEdition.PVPromoOHT, Args.Options);
            string Pdf = Edition(new EditionsSpec.Cron.EditBon(), Args.ToXml(), "bons-promo.pdf");
            // The size columns, and no promotional price: no plan runs today
            Assert.Contains("Grille de tailles S M L", Pdf);
            Assert.Matches(@"CHEM-01\s*\n.*ΣQuantités\s+3\s+3\s*\n\s*bleu\n", Pdf);

            // A markdown plan (026) of the sending store's article, running today: 31,50
            const string Nettoyage = "DELETE FROM soldeprix WHERE no_soldeprix = 990061002; DELETE FROM soldemagasin WHERE no_soldemagasin = 990061002; DELETE FROM soldeentete WHERE no_soldeentete = 990061002;";
            Sql(Nettoyage + "INSERT INTO soldeentete (no_soldeentete, libelle) VALUES (990061002, 'soldes du bon');" +
                "INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin, date1, date_fin) VALUES (990061002, 990061002, 16384, current_date - 1, current_date + 1);" +
                "INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, p1, pvs1) VALUES (990061002, 990061002, 83574784, 0.3, 31.50);");
            try
            {
                Args.ReportOptions = Envoi("bons-soldes");
                Pdf = Edition(new EditionsSpec.Cron.EditBon(), Args.ToXml(), "bons-soldes.pdf");
                Assert.Matches(@"CHEM-01\s*\n.*ΣQuantités\s+3\s+3\s+31,50\s*\n\s*bleu\n", Pdf);
            }
            finally { Sql(Nettoyage); }
        }

        [Fact]
        public void FactureDeTransfertsCumulesBillsTheDemoTransfer()
        {
            EditionsSpec.FactureTraCumulee.CronFactureTraArgs Args = new EditionsSpec.FactureTraCumulee.CronFactureTraArgs();
            Args.FacturesOptions.NoCollection = "83574784";
            Args.FacturesOptions.CodeBons = new[] { new CronArgsBon.PlageBon("16384") };
            Args.ReportOptions = Envoi("facture");

            string Pdf = Edition(new EditionsSpec.Cron.EditFactureTraCumulee(), Args.ToXml(), "facture.pdf");
            // Billed to the receiving store: 3 shirts at the transfer price, purchase 18,00 × 1,25
            Assert.Contains("DÉPÔT DE DÉMONSTRATION", Pdf);
            Assert.Matches(@"chemise oxford\s*\n.*CHEM-01\s+3\s+22,50\s+67,50\s*\n\s*bleu\n", Pdf);
            // once: the report's grand total line is not printed
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Pdf, "chemise oxford"));
            Assert.Matches(@"Total H\.T\.\s+67,50", Pdf);
            Assert.Matches(@"Total général T\.T\.C\.\s+81,00", Pdf);
        }

        [Fact]
        public void FactureDeTransfertsCumulesAddsTheClothingTaxAtItsRate()
        {
            EditionsSpec.FactureTraCumulee.CronFactureTraArgs Args = new EditionsSpec.FactureTraCumulee.CronFactureTraArgs();
            Args.FacturesOptions.NoCollection = "83574784";
            Args.FacturesOptions.CodeBons = new[] { new CronArgsBon.PlageBon("16384") };
            // 10 %, as the task's options save a typed rate (011 FactureTraCumuleeParamControl: over 100)
            Args.FacturesOptions.TaxeHabillement = true;
            Args.FacturesOptions.ValeurTaxeHabillement = 0.10m;
            Args.ReportOptions = Envoi("facture-tph");

            string Pdf = Edition(new EditionsSpec.Cron.EditFactureTraCumulee(), Args.ToXml(), "facture-tph.pdf");
            // 10 % of the 67,50 before tax, added to the 81,00 with VAT
            Assert.Matches(@"Taxes TPH \(10(,0+)?%\)\s+6,75", Pdf);
            Assert.Matches(@"Total général T\.T\.C\.\s+87,75", Pdf);
        }

        [Fact]
        public void BalanceClientsGivesEachCustomersAccount()
        {
            EditionsSpec.BalanceClients.BalanceClientsCronArgs Args = new EditionsSpec.BalanceClients.BalanceClientsCronArgs();
            Args.ReportOptions = Envoi("balance");

            string Pdf = Edition(new EditionsSpec.Cron.EditBalanceClients(), Args.ToXml(), "balance.pdf");
            Assert.Contains("BALANCE CLIENTS", Pdf);
            // Jean Dupont's deposit of 100,00 less the 40,00 taken back; Marie Durand, with no
            // movement, is left out (zero balances are excluded by default)
            Assert.Matches(@"DUPONT Jean\s+60,00\s+-60,00", Pdf);
            Assert.DoesNotContain("DURAND", Pdf);
        }

        private static string B64(string Sql)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Sql));
        }

        [Fact]
        public void ExportationDeDonneesWritesOneFilePerStore()
        {
            EditionsSpec.Cron.ExportCronArgs Args = new EditionsSpec.Cron.ExportCronArgs();
            // The day's takings per store, the day given by the task
            Args.ListRequet.Add(new EditionsSpec.Cron.ExportCronArgs.BlockRequet
            {
                b64SqlQueryFields = B64("m.code_magasin, m.nom, COUNT(DISTINCT l.no_ligvte), SUM(d.pvt)"),
                b64SqlQueryJoin = B64("entvte AS e LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) LEFT JOIN ligvte AS l ON (l.no_entvte = e.no_entvte) LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte)"),
                b64SqlQueryWhere = B64("e.date_vte = '<date>'"),
                b64SqlQueryNext = B64(" GROUP BY m.code_magasin, m.nom"),
            });
            Args.UseDate = true;
            Args.Date = new DateTime(2025, 3, 11);
            Args.Name = "ventes-{mag:3}.csv";
            Args.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = _Dossier };

            CronTache.CronTacheRunOutArgs Out = Lance(new EditionsSpec.Cron.Export(), Args.ToXml());

            Assert.False(Out.IsError, Out.Message);
            Assert.Equal(new[] { "\"1\";\"magasin de démonstration\";\"2\";\"215.0000\"" }, File.ReadAllLines(Path.Combine(_Dossier, "ventes-001.csv")));
            Assert.Equal(new[] { "\"51\";\"dépôt de démonstration\";\"1\";\"45.0000\"" }, File.ReadAllLines(Path.Combine(_Dossier, "ventes-051.csv")));
        }

        [Fact]
        public void ExportationDePhotosSendsThemResizedByFtp()
        {
            // An FTP server of Debian's python3-pyftpdlib on a free port of 127.0.0.1, writing to a
            // folder of the test
            System.Net.Sockets.TcpListener Sonde = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            Sonde.Start();
            int Port = ((System.Net.IPEndPoint)Sonde.LocalEndpoint).Port;
            Sonde.Stop();
            string Depot = Path.Combine(_Dossier, "ftp");
            Directory.CreateDirectory(Depot);
            ProcessStartInfo Info = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d \"" + Depot + "\"");
            Info.UseShellExecute = false;
            Info.RedirectStandardError = true;
            using (Process Ftp = Process.Start(Info))
            {
                try
                {
                    Ftp.ErrorDataReceived += delegate { };
                    Ftp.BeginErrorReadLine();
                    for (int i = 0; i < 50; i++)
                    {
                        try { new System.Net.Sockets.TcpClient("127.0.0.1", Port).Close(); break; }
                        catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
                    }

                    EditionsSpec.Cron.ExportPhotosCronArgs Args = new EditionsSpec.Cron.ExportPhotosCronArgs();
                    Args.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "pftp", Host = "127.0.0.1", Port = (ushort)Port, Path = "/" };
                    Args.Width = 32;
                    Args.Height = 16;
                    Args.Strict = true;
                    Args.HTMLColor = "#FFFFFF";

                    CronTache.CronTacheRunOutArgs Out = Lance(new EditionsSpec.Cron.ExportPhotos(), Args.ToXml());

                    Assert.False(Out.IsError, Out.Message);
                    Assert.Contains("1 photos ont été exportées", Out.Message);
                    // The demo photo, as a JPEG of the asked size
                    using (System.Drawing.Image Photo = System.Drawing.Image.FromFile(Path.Combine(Depot, "photo-83574784.jpg")))
                    {
                        Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, Photo.RawFormat.Guid);
                        Assert.Equal(new System.Drawing.Size(32, 16), Photo.Size);
                    }
                }
                finally
                {
                    Ftp.Kill();
                    Ftp.WaitForExit(5000);
                }
            }
        }

        [Fact]
        public void FactureOfATillSaleIsPrinted()
        {
            // As the till prints the invoice of the sale it validated (082 OVentes, then
            // LienSGBDM.Impressions.VReporter): the report is built, then rendered to PDF
            EditionsSpec.Facture.Factures Facture = new EditionsSpec.Facture.Factures(Environnement().UserParams, "83607552");
            ProgressTraitment Traitment = new ProgressTraitment();
            Facture.OnCreateTraitment(Traitment);
            VReport.Formaters.IPrintableFormater Edition = (VReport.Formaters.IPrintableFormater)Facture.Build(new RepGestionSQL.SqlDirectConnection(_Service.SqlPool, _Cnx), Traitment, new System.Globalization.CultureInfo("fr-FR"));
            new VReport.Renderer.PDF(Edition).Render(Traitment, Facture.UserParams, Path.Combine(_Dossier, "facture-client.pdf"));

            string Pdf = Texte("facture-client.pdf");
            // The depot's sale of the demo day: the shirt, its size M on a second line, paid in cash, VAT 20 %
            // included; the invoice reads the parities of the depot's two currencies (euro, franc)
            Assert.Contains("Facture n° 110325-051-01-1", Pdf);
            Assert.Matches(@"CHEM-01 chemise oxford bleu\s*\n.*CHEM-01\s+20,0.*45,00\s+1\s+45,00\s*\n\s*Taille m\n", Pdf);
            Assert.Matches(@"Total T\.T\.C\.\s+45,00", Pdf);
            Assert.Matches(@"Dont T\.V\.A\.\s+7,50", Pdf);
            Assert.Matches(@"Net à payer\s+0,00", Pdf);
        }

        [Fact]
        public void FactureOfAStoreWithoutSecondCurrencyIsBuilt()
        {
            // The depot without its franc, in a transaction of the test's connection that is rolled back
            Sql("BEGIN; UPDATE magasin SET no_double_monnaie = NULL WHERE no_magasin = 83574784");
            try
            {
                EditionsSpec.Facture.Factures Facture = new EditionsSpec.Facture.Factures(Environnement().UserParams, "83607552");
                ProgressTraitment Traitment = new ProgressTraitment();
                Facture.OnCreateTraitment(Traitment);
                Assert.NotNull(Facture.Build(new RepGestionSQL.SqlDirectConnection(_Service.SqlPool, _Cnx), Traitment, new System.Globalization.CultureInfo("fr-FR")));
            }
            finally { Sql("ROLLBACK"); }
        }
    }
}
