using System;
using System.Collections.Generic;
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

        static string Lire(string Requete)
        {
            using (Npgsql.NpgsqlConnection Connexion = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren"))
            {
                Connexion.Open();
                using (Npgsql.NpgsqlCommand Cmd = new Npgsql.NpgsqlCommand(Requete, Connexion))
                    return Convert.ToString(Cmd.ExecuteScalar());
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
                        Filtrer(Liste, Fenetre => Coche(Fenetre.Controls.OfType<ExtractionWindow.FiltersControl>().Single(), "Collections", "été 2026"));
                        Assert.True(Listes(Modeles, 180224L, 278528L, 327680L), "filtered: " + Modeles.Items.Count);

                        // « Modification massive des modèles » on the filtered list: season « été 2027 »
                        ComboBox Travaux = Travail.Controls.OfType<ComboBox>().Single();
                        Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == "Modification massive des modèles");
                        Travail.Controls.OfType<MelnoBex.VButton>().Single().PerformClick();
                        FicheStock.Masse.ModificationMassif Masse = null;
                        Assert.True(FenetresDeTest.Pump(() => (Masse = Application.OpenForms.OfType<FicheStock.Masse.ModificationMassif>().FirstOrDefault()) != null));
                        Browse.Browse ListeMasse = (Browse.Browse)Masse.Controls.Find("browse1", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => ListeMasse.Items.Count == 3 && !FenetresDeTest.Lit(ListeMasse)));
                        ((AvTextBox.AvRechFile)Masse.Controls.Find("vSaison", true).Single()).ChoixNo = 8192001;
                        Button Appliquer = Masse.Controls.OfType<Button>().Single(b => b.Text == "&Appliquer");
                        // as a user waits for the window's input to come back
                        Assert.True(FenetresDeTest.Pump(() => Appliquer.Enabled), "Appliquer");
                        Appliquer.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Lire("SELECT count(*) FROM critmod WHERE no_critmod IN (180224, 278528, 327680) AND no_saison = 8192001")) == 3, 20000), "saved");
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                }, 74 * 16384L + 1, "travaux74");
            }
            finally
            {
                Lire(Saisons);
            }
        }

        /// <summary>« Filtres » of the list clicked; in the filter window it opens, Choix made, then Ok</summary>
        static void Filtrer(ListeAction Liste, Action<Form> Choix)
        {
            Timer Filtre = new Timer { Interval = 100 };
            Filtre.Tick += delegate
            {
                Form Fenetre = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<ExtractionWindow.FiltersControl>().Any());
                if (Fenetre == null) return;
                Filtre.Stop();
                Choix(Fenetre);
                ((Button)Fenetre.AcceptButton).PerformClick();
            };
            Filtre.Start();
            Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<ExtractionWindow.FiltreBouton>().Single().PerformClick();
        }

        /// <summary>In the filters, of the category Categorie, none but Element</summary>
        static void Coche(ExtractionWindow.FiltersControl Filtres, string Categorie, string Element)
        {
            ListBox Categories = Filtres.Controls.OfType<ListBox>().Single(l => !(l is CheckedListBox));
            Categories.SelectedItem = Categories.Items.Cast<object>().Single(c => c.ToString() == Categorie);
            Filtres.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Tout décocher").PerformClick();
            CheckedListBox Elements = Filtres.Controls.OfType<CheckedListBox>().Single();
            Elements.SetItemChecked(Elements.Items.Cast<object>().ToList().FindIndex(e => e.ToString() == Element), true);
        }

        /// <summary>The model list, read again, shows the colours Numeros</summary>
        static bool Listes(Browse.Browse Modeles, params long[] Numeros)
        {
            return FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Modeles) && Enumerable.Range(0, Modeles.Items.Count).Select(i => Convert.ToInt64(Modeles.GetChampDeReference(i))).OrderBy(n => n).SequenceEqual(Numeros));
        }

        /// <summary>
        /// A model filter built in « Travaux sur listes » is saved under a name, listed in Système › Gestion des filtres, reopened
        /// and changed there, reused in the list's filters, then deleted from its list
        /// </summary>
        [Fact]
        public void AModelFilterSavedUnderANameIsListedChangedThereReusedAndDeleted()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            const long Profil = 74 * 16384L + 2;
            BaseSetupTests.Connecte(Service =>
            {
                List<string> Erreurs = new List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                try
                {
                    ModeleAction Liste = Ouvre<ModeleAction>();
                    Browse.Browse Modeles = Liste.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 2 && !FenetresDeTest.Lit(Modeles)));

                    // « Filtres » : the collection « été 2026 », kept as « Chemises d'été », Ok
                    Filtrer(Liste, Fenetre =>
                    {
                        Coche(Fenetre.Controls.OfType<ExtractionWindow.FiltersControl>().Single(), "Collections", "été 2026");
                        ComboBox Nom = Fenetre.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<ComboBox>()).Single();
                        Nom.Text = "Chemises d'été";
                        Fenetre.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Enregistrer").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Nom.SelectedIndex >= 0, 20000), "kept");
                    });
                    Assert.True(Listes(Modeles, 180224L, 278528L, 327680L), "filtered");
                    Assert.Equal("critmod AS c, modele AS m", Lire("SELECT concerned_tables FROM mr_filtre WHERE nom = 'chemises d''été' AND no_profil = " + Profil));

                    // Système › Gestion des filtres lists it; « Modifier »: the collection « printemps 2025 » instead
                    PluginManager.DefaultManager.GetAllEntries().Single(e => e.CallEntry == typeof(SelectionUniversel.Filtres.ListeFiltre)).Launch();
                    SelectionUniversel.Filtres.ListeFiltre Gestion = null;
                    Assert.True(FenetresDeTest.Pump(() => (Gestion = Application.OpenForms.OfType<SelectionUniversel.Filtres.ListeFiltre>().FirstOrDefault()) != null), "management");
                    Browse.Browse Gardes = (Browse.Browse)Gestion.Controls.Find("browse", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Gardes) && Gardes.Items.Count == 1 && Convert.ToString(Gardes.Items[0].data[0].donnee) == "chemises d'été"), "listed");
                    Gardes.Selected = 0;
                    ((Button)Gestion.Controls.Find("vButtonModify", true).Single()).PerformClick();
                    SelectionUniversel.Filtres.Modificationfiltres Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("Modificationfiltres", true))
                        .OfType<SelectionUniversel.Filtres.Modificationfiltres>().FirstOrDefault()) != null && Fiche.Controls.Find("vTextBoxNom", true).Single().Text == "chemises d'été", 20000), "reopened");
                    Coche((ExtractionWindow.FiltersControl)Fiche.Controls.Find("filtersControl", true).Single(), "Collections", "printemps 2025");
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated() && Fiche.IsDisposed, 20000), "changed");

                    // Reused: in the list's filters, its name chosen, Ok: the model of « printemps 2025 »
                    Filtrer(Liste, Fenetre =>
                    {
                        ComboBox Nom = Fenetre.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<ComboBox>()).Single();
                        Nom.SelectedIndex = Nom.Items.IndexOf("chemises d'été");
                    });
                    Assert.True(Listes(Modeles, 83574784L), "reused");

                    // « Supprimer », confirmed
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Gardes) && Gardes.Items.Count == 1));
                    Gardes.Selected = 0;
                    using (Timer Reponses = new Timer { Interval = 100 })
                    {
                        Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
                        Reponses.Start();
                        ((Button)Gestion.Controls.Find("vButtonDelete", true).Single()).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Lire("SELECT count(*) FROM mr_filtre WHERE no_profil = " + Profil) == "0", 20000), "deleted");
                    }
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Gardes) && Gardes.Items.Count == 0), "gone from the list");
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                    lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
                }
                finally
                {
                    logger.RensarenLogs.logs.NewLogError -= Journal;
                    Lire("DELETE FROM mr_filtre WHERE no_profil = " + Profil);
                }
            }, Profil, "filtres74");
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
