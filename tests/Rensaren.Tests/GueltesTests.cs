using System;
using System.IO;
using System.Windows.Forms;
using piu_Gueltes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Salesperson incentive plans (054 piu-Gueltes): the report procedure that prints a plan's
    /// trigger, given the value read from the database or the enum itself.
    /// </summary>
    public class GueltesTests
    {
        [Fact]
        public void TriggerReadFromTheDatabaseIsPrintedAsItsDescription()
        {
            Assert.Equal("C.A. dépassé en une seule vente",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, (long)TypeDeclencheur.CAVente));
            Assert.Equal("% d'un panier moyen",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, TypeDeclencheur.PanierMoyen));
        }

        [Fact]
        public void UnreadableTriggerPrintsNothing()
        {
            Assert.Equal("", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, "CAVente"));
        }

        [Fact]
        public void RenewingASavedPlanGivesTheCopyNewTiersAndLeavesThePlansOwn()
        {
            ManageGuelte Plan = new ManageGuelte(Parametre.CurrentUser.Params) { NoPlanGuelte = "16384", LibellePlan = "Plan" };
            Plan.ListPaliers.Add(new Palier(1) { NoPalier = "16384", Gain = 5 });
            RepGestionBase.Replication.Instruction Copie = Plan.DuplicatePlanGueltes(null, new DateTime(2026, 12, 31));
            // The copy is a new plan whose tier is inserted, not the plan's tier 16384 updated
            Assert.IsType<RepGestionBase.Replication.InstructionInsert>(Copie);
            Assert.IsType<RepGestionBase.Replication.InstructionInsert>(Assert.Single(Copie.Instructions));
        }
    }
}

namespace Rensaren.Tests
{
    /// <summary>030 Gueltes: the plug-in's menu entry opens the list of incentive plans read from planguelte.</summary>
    [Collection("Fenêtres")]
    public class GueltesPlansTests
    {
        [Fact]
        public void MenuEntryOpensThePlansList()
        {
            // As the program's start does
            Filters.FilterComponent.ReconstructBuildinCategories();
            LienSGBDM.SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            FenetresDeTest.Run(() =>
            {
                ObnoTor.VForm Principale = new ObnoTor.VForm();
                Principale.Menu = new System.Windows.Forms.MainMenu();
                ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                Principale.Show();
                PlugIns.PluginEntry Entree = System.Linq.Enumerable.Single(new Gueltes.PluginInfos().PluginEntries, e => e.CallEntry == typeof(Gueltes.ListePlansGueltes));
                Assert.Equal("&Ventes|&Plans de Gueltes|&Plans de Gueltes", Entree.Name);
                // What the entry's Launch does once the licence and rights pass
                Gueltes.ListePlansGueltes Liste = (Gueltes.ListePlansGueltes)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                Browse.Browse Plans = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                Assert.True(FenetresDeTest.Pump(() => Plans.Items.Count > 0));
                Listes.BListViewItem Demo = Plans.Items[System.Linq.Enumerable.Single(System.Linq.Enumerable.Range(0, Plans.Items.Count), i => System.Convert.ToString(Plans.GetChampDeReference(i)) == "16384")];
                // Its start and end as drawn
                Assert.Equal(new[] { string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", new System.DateTime(2026, 1, 1)), string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", new System.DateTime(2026, 6, 30)) },
                    new[] { Demo.data[1].formatText(Plans.Columns[1]), Demo.data[2].formatText(Plans.Columns[2]) });
                Liste.Close();
                Principale.Close();
            });
        }

        /// <summary>
        /// Ventes › Plans de Gueltes › Créer: a plan of the test's own on 12 March 2025, 5.00 for each sale, the box
        /// Case ticked, saved; its results as the service's task « Résultats des plans d'intéressements » sends them.
        /// That day four sales of the test's own by the demo seller, one CH100 each: 1933319 with a card discount
        /// of 5.00 (detvte.remise), 1933320 marked down to 29.90 (statutvte 2), 1933321 at its 39.90, 1933322 with 20 % typed
        /// in the till's « Remise » cell (statutvte 3, as the till writes it).
        /// </summary>
        static string Resultats(string Case)
        {
            string Texte = null, Dossier = Path.Combine(Path.GetTempPath(), "gueltes-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Sql("INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (1933318, 16384, '2025-03-12', 1);" +
                "INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur) VALUES (1933319, 1933318, 1, 83574784), (1933320, 1933318, 2, 83574784), (1933321, 1933318, 3, 83574784), (1933322, 1933318, 4, 83574784);" +
                "INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_article, qt_vte, pv, pvt, remise, statutvte, date_vte) VALUES " +
                "(1933319, 1933319, 83574784, 327680, 1, 39.90, 39.90, 5, 0, '2025-03-12'), (1933320, 1933320, 83574784, 344064, 1, 39.90, 29.90, 0, 2, '2025-03-12'), " +
                "(1933321, 1933321, 83574784, 360448, 1, 39.90, 39.90, 0, 0, '2025-03-12'), (1933322, 1933322, 83574784, 344064, 1, 39.90, 31.92, 0, 3, '2025-03-12')");
            try
            {
                BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    Form Liste = EntreesDeMenuTests.Ouvre(new Gueltes.PluginInfos(), typeof(Gueltes.ListePlansGueltes));
                    ((Button)Liste.Controls.Find("vButtonCreate", true)[0]).PerformClick();
                    Gueltes.DefinePlan Plan = EntreesDeMenuTests.Trouve<Gueltes.DefinePlan>(null);
                    Func<string, Control> Champ = Nom => Plan.Controls.Find(Nom, true)[0];
                    Champ("vTextBoxGuelteName").Text = "plan des remises";
                    ((ObnoTor.AvDate)Champ("avDateDebut")).Date = new DateTime(2025, 3, 12);
                    ((ObnoTor.AvDateNull)Champ("avDateFin")).IsUsed = true;
                    ((ObnoTor.AvDateNull)Champ("avDateFin")).Date = new DateTime(2025, 3, 12);
                    ((ComboBox)Champ("avComboBoxEnumDeclencheurs")).SelectedItem = TypeDeclencheur.CAVente;
                    ((ComboBox)Champ("avComboBoxEnumGains")).SelectedItem = TypeGain.MontantFixe;
                    // its « Gains » tab: « Ajouter un palier » (1), its gain typed in
                    ((TabControl)Champ("vTabControlDefineGuelte")).SelectedIndex = 1;
                    ((Button)Champ("vButtonAddPalier")).PerformClick();
                    Listes.ListeAvecBouton Paliers = (Listes.ListeAvecBouton)Champ("listPaliers");
                    Assert.True(FenetresDeTest.Pump(() => Paliers.Items.Count == 1 && !FenetresDeTest.Lit(Paliers)), "tier");
                    FenetresDeTest.Saisit(Paliers, 0, 1, 5m);
                    ((CheckBox)Champ(Case)).Checked = true;
                    Plan.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Plan.IsDisposed, 20000), "saved");
                    Liste.Close();

                    CronArgsGueltes Args = new CronArgsGueltes();
                    Args.ReportOptions.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                    Args.ReportOptions.RenderCultureCode = "fr-FR";
                    string Message = OptionsDesTachesTests.Lance(Service, typeof(CronTaskGueltesResults), Args.ToXml());
                    string Pdf = Path.Combine(Dossier, "Rapport intéressements «plan des remises».pdf");
                    Assert.True(File.Exists(Pdf), Message);
                    Texte = FenetresDeTest.TexteDuPdf(File.ReadAllBytes(Pdf));
                }, "plan de gueltes"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM palierguelte WHERE no_planguelte IN (SELECT no_planguelte FROM planguelte WHERE libelle = 'plan des remises');" +
                    "DELETE FROM planguelte WHERE libelle = 'plan des remises'; DELETE FROM detvte WHERE no_detvte IN (1933319, 1933320, 1933321, 1933322);" +
                    "DELETE FROM ligvte WHERE no_entvte = 1933318; DELETE FROM entvte WHERE no_entvte = 1933318");
                Directory.Delete(Dossier, true);
            }
            return Texte;
        }

        [Fact]
        public void APlanIgnoringDiscountedOrMarkedDownSalesLeavesThemOutOfItsResults()
        {
            string Texte = Resultats("vCheckBoxOptVteRemise");
            Assert.DoesNotContain("1933319", Texte);
            Assert.DoesNotContain("1933322", Texte);
            Assert.Matches(@"1933320\s+29[.,]90\s+5[.,]00", Texte);
            Assert.Matches(@"1933321\s+39[.,]90\s+5[.,]00", Texte);
            Texte = Resultats("vCheckBoxOptVteSolde");
            Assert.DoesNotContain("1933320", Texte);
            Assert.Matches(@"1933319\s+34[.,]90\s+5[.,]00", Texte);
            Assert.Matches(@"1933322\s+31[.,]92\s+5[.,]00", Texte);
            Assert.Matches(@"1933321\s+39[.,]90\s+5[.,]00", Texte);
        }
    }
}
