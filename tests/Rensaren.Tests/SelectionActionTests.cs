using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using PlugIns;
using SelectionUniversel.SelectionAction;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 074: Analyses › Travaux sur listes ou filtres de modèles: the model list, filtered, is handed to a
    /// job another plug-in declares for model lists (030's plan of incentives on models).
    /// </summary>
    [Collection("Fenêtres")]
    public class SelectionActionTests
    {
        /// <summary>The window as its menu entry opens it under the main window, the plug-ins loaded as the program does</summary>
        static T Ouvre<T>() where T : ListeAction
        {
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            Principale.Menu = new MainMenu();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            // What formRensaren does at its start and after the login
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            PluginManager.DefaultManager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
            PluginEntry Entree = PluginManager.DefaultManager.GetAllEntries().Single(e => e.CallEntry == typeof(T));
            T Liste = (T)Entree.CreatePluginObject();
            Liste.RunPlug(Entree, null);
            return Liste;
        }

        static object Lire(string Requete)
        {
            using (Npgsql.NpgsqlConnection Connexion = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren"))
            {
                Connexion.Open();
                using (Npgsql.NpgsqlCommand Cmd = new Npgsql.NpgsqlCommand(Requete, Connexion))
                    return Cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void AFilterOnTheSummer2026CollectionBuiltInTheWindowListsItsModelsWhoseSeasonTheMassChangeSets()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // The demo colours' seasons, given back at the end
            string Saisons = Convert.ToString(Lire("SELECT string_agg(format('UPDATE critmod SET no_saison = %s WHERE no_critmod = %s', COALESCE(no_saison::text, 'NULL'), no_critmod), '; ') FROM critmod"));
            try
            {
                // A profile of this test's own holding every right (the mass change wants Params_WriteFicheStock)
                BaseSetupTests.Connecte(Service =>
                {
                        ModeleAction Liste = Ouvre<ModeleAction>();
                        Browse.Browse Modeles = Liste.Controls.OfType<Browse.Browse>().Single();
                        Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 2 && !FenetresDeTest.Lit(Modeles)));
                        FlowLayoutPanel Travail = Liste.Controls.OfType<FlowLayoutPanel>().Single();

                        // « Filtres » : the collections, none but « été 2026 », Ok
                        Timer Filtre = new Timer { Interval = 100 };
                        Filtre.Tick += delegate
                        {
                            Form Fenetre = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<ExtractionWindow.FiltersControl>().Any());
                            if (Fenetre == null) return;
                            Filtre.Stop();
                            ExtractionWindow.FiltersControl Filtres = Fenetre.Controls.OfType<ExtractionWindow.FiltersControl>().Single();
                            ListBox Categories = Filtres.Controls.OfType<ListBox>().Single(l => !(l is CheckedListBox));
                            Categories.SelectedItem = Categories.Items.Cast<object>().Single(c => c.ToString() == "Collections");
                            Filtres.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Tout décocher").PerformClick();
                            CheckedListBox Elements = Filtres.Controls.OfType<CheckedListBox>().Single();
                            Elements.SetItemChecked(Elements.Items.Cast<object>().ToList().FindIndex(e => e.ToString() == "été 2026"), true);
                            ((Button)Fenetre.AcceptButton).PerformClick();
                        };
                        Filtre.Start();
                        Travail.Controls.OfType<ExtractionWindow.FiltreBouton>().Single().PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Modeles) && Modeles.Items.Count == 2
                            && new[] { 0, 1 }.Select(i => Convert.ToInt64(Modeles.GetChampDeReference(i))).OrderBy(n => n).SequenceEqual(new[] { 180224L, 327680L })), "filtered: " + Modeles.Items.Count);

                        // « Modification massive des modèles » on the filtered list: season « été 2027 »
                        ComboBox Travaux = Travail.Controls.OfType<ComboBox>().Single();
                        Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == "Modification massive des modèles");
                        Travail.Controls.OfType<MelnoBex.VButton>().Single().PerformClick();
                        FicheStock.Masse.ModificationMassif Masse = null;
                        Assert.True(FenetresDeTest.Pump(() => (Masse = Application.OpenForms.OfType<FicheStock.Masse.ModificationMassif>().FirstOrDefault()) != null));
                        Browse.Browse ListeMasse = (Browse.Browse)Masse.Controls.Find("browse1", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => ListeMasse.Items.Count == 2 && !FenetresDeTest.Lit(ListeMasse)));
                        ((AvTextBox.AvRechFile)Masse.Controls.Find("vSaison", true).Single()).ChoixNo = 8192001;
                        Button Appliquer = Masse.Controls.OfType<Button>().Single(b => b.Text == "&Appliquer");
                        // as a user waits for the window's input to come back
                        Assert.True(FenetresDeTest.Pump(() => Appliquer.Enabled), "Appliquer");
                        Appliquer.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Lire("SELECT count(*) FROM critmod WHERE no_critmod IN (180224, 327680) AND no_saison = 8192001")) == 2, 20000), "saved");
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                }, 74 * 16384L + 1, "travaux74");
            }
            finally
            {
                Lire(Saisons);
            }
        }

        [Fact]
        public void TheModelListFilteredToTheDemoModelIsHandedToTheIncentivePlanOnModels()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                FenetresDeTest.Run(() =>
                {
                    ModeleAction Liste = Ouvre<ModeleAction>();

                    ExtractionWindow.FrontEndFilterComponent Filtre = new ExtractionWindow.FrontEndFilterComponent();
                    Filtre.FilterQuery(PluginSelectModele.SQL);
                    Filtre.ExcludeAll("Modele");
                    Filtre.Include("Modele", "4915200");
                    Liste.ImporteXMLFilter(Filtre.XMLFilter);
                    Browse.Browse Modeles = Liste.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count == 1 && Convert.ToInt64(Modeles.GetChampDeReference(0)) == 4915200));

                    ComboBox Travaux = Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<ComboBox>().Single();
                    Assert.DoesNotContain(Travaux.Items.Cast<object>(), t => t.ToString() == "Plan de gueltes sur clients");
                    Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == "Plan de gueltes sur modèles");
                    Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<MelnoBex.VButton>().Single().PerformClick();

                    Gueltes.DefinePlan Plan = null;
                    Assert.True(FenetresDeTest.Pump(() => (Plan = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Gueltes.DefinePlan>()).FirstOrDefault()) != null));
                    Filters.FilterComponent FiltreDuPlan = (Filters.FilterComponent)typeof(Gueltes.DefinePlan).GetField("frontEndFilterComponent1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Plan);
                    FiltreDuPlan.FilterQuery(PluginSelectModele.SQL);
                    Assert.Contains("4915200", FiltreDuPlan.SQLFilter);
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
            }
        }
    

        [Fact]
        public void TheCustomerListFilteredToTwoCustomersIsHandedToTheCustomerFileAndToTheMassChange()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            string Demo = "(14745601, 83574784, 83591168, 91750400)";
            Lire("UPDATE membre SET mailing = 0 WHERE no_membre IN " + Demo);
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    // The customer list filtered to claire bernard and jean dupont (of the four demo customers)
                    ClientAction Liste = Ouvre<ClientAction>();
                    ExtractionWindow.FrontEndFilterComponent Filtre = new ExtractionWindow.FrontEndFilterComponent();
                    Filtre.FilterQuery(PluginSelectClient.SQL);
                    Filtre.ExcludeAll("Client");
                    Filtre.Include("Client", "14745601");
                    Filtre.Include("Client", "83574784");
                    Liste.ImporteXMLFilter(Filtre.XMLFilter);
                    Browse.Browse Clients = Liste.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Clients.Items.Count == 2 && !FenetresDeTest.Lit(Clients)), "filtered: " + Clients.Items.Count);
                    FlowLayoutPanel Travail = Liste.Controls.OfType<FlowLayoutPanel>().Single();
                    ComboBox Travaux = Travail.Controls.OfType<ComboBox>().Single();
                    Action<string> Execute = Nom =>
                    {
                        Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == Nom);
                        Travail.Controls.OfType<MelnoBex.VButton>().Single().PerformClick();
                    };
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        // « Fiche clients » lists them
                        Execute("Fiche clients");
                        Clients.ListeClients Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.OfType<Clients.ListeClients>().FirstOrDefault()) != null), "customer file");
                        Browse.Browse Lignes = (Browse.Browse)Fiche.Controls.Find("browse1", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Lignes.Items.Count == 2
                            && Enumerable.Range(0, 2).Select(i => Convert.ToInt64(Lignes.GetChampDeReference(i))).OrderBy(n => n).SequenceEqual(new[] { 14745601L, 83574784L })), "listed: " + Lignes.Items.Count);
                        Fiche.Close();

                        // « Modification massive des clients » › « Inclure dans les mailings » › « Appliquer »: those two only
                        Execute("Modification massive des clients");
                        Clients.Masse.ModificationMassif Masse = null;
                        Assert.True(FenetresDeTest.Pump(() => (Masse = Application.OpenForms.OfType<Clients.Masse.ModificationMassif>().FirstOrDefault()) != null), "mass change");
                        ((CheckBox)Masse.Controls.Find("vCheckBoxMailing", true).Single()).Checked = true;
                        ((Button)Masse.Controls.Find("vButtonAppliquer", true).Single()).PerformClick();
                        string Inscrits = "SELECT string_agg(no_membre::text, ',' ORDER BY no_membre) FROM membre WHERE mailing = 1 AND no_membre IN " + Demo;
                        Assert.True(FenetresDeTest.Pump(() => Convert.ToString(Lire(Inscrits)) == "14745601,83574784", 20000), "mailing: " + Lire(Inscrits));
                        FenetresDeTest.Pump(500);
                        Assert.Equal("14745601,83574784", Convert.ToString(Lire(Inscrits)));
                    }, "travaux sur clients");
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                }, 74 * 16384L + 2, "travauxclients");
            }
            finally
            {
                Lire("UPDATE membre SET mailing = 0 WHERE no_membre IN " + Demo);
            }
        }
    }
}
