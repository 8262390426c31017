using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Clients;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using ObnoTor;
using RepGestionSQL;
using TemplateObjet;
using LectureCodeBarres;
using PlugIns.Addons;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>009 Clients: the customer list of the menu Clients › Fiche clients and its record, behind the login.</summary>
    [Collection("Fenêtres")]
    public class ClientsTests
    {
        const long NoProfil = 16384L * 400 + 1;

        internal static T Champ<T>(Control Fenetre, string Nom) where T : Control
        {
            return Fenetre.Controls.Find(Nom, true).OfType<T>().Single();
        }

        /// <summary>
        /// Runs the test in a window session logged in as "fichecli", a profile of the test's own holding every right, on the
        /// service of the demo store, with the module's settings declared and applied by its PlugInfos (the user's default
        /// card: the demo loyalty card) and the demo store's (its default country, BaseSetup's); then removes the customers of the given names (family, address, card, card code).
        /// </summary>
        internal static void FicheClient(Action<VForm, Clients.PlugInfos> Test, params string[] Noms)
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            string Droits = string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct());
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'fichecli', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @d, '', 16384); " +
                // his default card, in the base (the service in this process applies the profile's settings to the modules too)
                "DELETE FROM params_magasin_profil WHERE no_profil = @n; INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                "VALUES (@n, 16384, @n, 'paramscartedefaut', '6553600')", "@n", NoProfil, "@d", Droits);
            string Carte = DalvaFen.OptionClient.CarteDefaut;
            TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
            Filters.FilterComponent.ReconstructBuildinCategories();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    // The service of the demo store, whose store the new customers get
                    Service.Daemon.Config.RemoteConfiguration.NoMagasin = "16384";
                    // A main window closed by an earlier test would still take the login (formRensaren.Replicateur_AfterLogin)
                    FieldInfo ApresLogin = typeof(RepClient.RepStream).GetField("AfterLogin", BindingFlags.NonPublic | BindingFlags.Instance);
                    Delegate Abonnes = (Delegate)ApresLogin.GetValue(SGBDM.Replicateur);
                    foreach (Delegate Abonne in Abonnes == null ? new Delegate[0] : Abonnes.GetInvocationList())
                        if (Abonne.Target is Control && ((Control)Abonne.Target).IsDisposed)
                            Abonnes = Delegate.Remove(Abonnes, Abonne);
                    ApresLogin.SetValue(SGBDM.Replicateur, Abonnes);
                    BehindLicence.Login(Service, "fichecli", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = new VForm();
                        Principale.Menu = new MainMenu();
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        // The module as formRensaren starts it: its settings declared, then the user's applied after the login
                        // (ApplyOptions), his default card being the demo loyalty card
                        Clients.PlugInfos Module = new Clients.PlugInfos();
                        norroZo.Parametre.MetierParametre Utilisateur = BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos(), Module, new GestionVteBis.PluginParametrage());
                        Module.ApplyParams(Parametre.CurrentUser.Params = Utilisateur);
                        // Registered with the user's licence and rights, so its tabs join the windows they name
                        PlugIns.PluginManager Gestionnaire = new PlugIns.PluginManager();
                        Gestionnaire.AddPlugin(Module, true);
                        Gestionnaire.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
                        try { Test(Principale, Module); }
                        finally
                        {
                            foreach (Form Fiche in Application.OpenForms.Cast<Form>().Where(f => f.Controls.Find("ClientsModif", true).Any()).ToList())
                                Fiche.Close();
                            Principale.Close();
                        }
                    });
                }
            }
            finally
            {
                DalvaFen.OptionClient.CarteDefaut = Carte;
                Parametre.CurrentUser.Params = Avant;
                BaseLocale.Executer(Pool, "DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", NoProfil);
                foreach (string Nom in Noms)
                    Efface(Pool, Nom);
                Pool.CloseConnections();
            }
        }

        /// <summary>Removes the customers of that name (family, address, card, card code).</summary>
        private static void Efface(SqlConnectionsPool Pool, string Nom)
        {
            BaseLocale.Executer(Pool, "CREATE TEMP TABLE cli AS SELECT m.no_membre, m.no_familleclient, f.no_adresses, c.no_carte, cc.no_code FROM membre AS m " +
                "LEFT JOIN familleclient AS f ON f.no_familleclient = m.no_familleclient LEFT JOIN carte AS c ON c.no_membre = m.no_membre " +
                "LEFT JOIN codecarte AS cc ON cc.no_carte = c.no_carte WHERE lower(m.nom) = lower(@n); " +
                "DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM cli); DELETE FROM code WHERE no_code IN (SELECT no_code FROM cli); " +
                "DELETE FROM carte WHERE no_carte IN (SELECT no_carte FROM cli); DELETE FROM membre WHERE no_membre IN (SELECT no_membre FROM cli); " +
                "DELETE FROM familleclient WHERE no_familleclient IN (SELECT no_familleclient FROM cli); DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM cli); " +
                "DROP TABLE cli", "@n", Nom);
        }

        /// <summary>
        /// « Créer » of the customers' list, then the new customer's record. The service runs in this process: its sessions and
        /// tasks apply their profiles' settings to the same modules as this client (a process of its own elsewhere), the default
        /// card among them; the user's are applied again first, as his client keeps them.
        /// </summary>
        internal static ClientsModif Creer(Form Liste, Clients.PlugInfos Module)
        {
            Module.ApplyParams(Parametre.CurrentUser.Params);
            Champ<Button>(Liste, "vButtonCreate").PerformClick();
            return FicheOuverte();
        }

        internal static ClientsModif FicheOuverte(string Carte = "6553600")
        {
            ClientsModif Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ClientsModif", true)).OfType<ClientsModif>().FirstOrDefault()) != null), "record window");
            // The new customer is filled once the card type's options are read: the user's store, the default country and card
            string[] Choix = { "avRechercheMagasin", "avPays1", "avRechFileCarte" };
            Assert.True(FenetresDeTest.Pump(() => Choix.All(c => Champ<AvTextBox.AvRechFile>(Fiche, c).Text != "")), "filled");
            Assert.Equal(new[] { "16384", "16384", Carte }, Choix.Select(c => Champ<AvTextBox.AvRechFile>(Fiche, c).Choix));
            return Fiche;
        }

        internal static string Lire(string Sql, object Nom)
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try { return Convert.ToString(BaseLocale.Lire(Pool, Sql, "@n", Nom)); }
            finally { Pool.CloseConnections(); }
        }

        [Fact]
        public void ANewCustomerWithoutANameIsRefusedAndWithOneIsSavedAndListed()
        {
            string Nom = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            FicheClient((Principale, Module) =>
            {
                // The menu entry Clients › Fiche clients, as its Launch does once the licence and rights pass
                PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients));
                Assert.Equal("&Clients|&Fiche clients", Entree.Name);
                ListeClients Liste = (ListeClients)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                // With the module's tabs under the list: members, account and purchases, cards, internal cards, memo, addresses, vouchers, invoices
                Assert.Equal(new[] { typeof(ListeMembres), typeof(ListeComptesAchats), typeof(ListeCartes), typeof(ListeCarteInterne), typeof(ListeMemo),
                    typeof(ListeAdresses), typeof(ListeBons), typeof(ListeFactures) }, Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm").TabForms.Cast<object>().Select(t => t.GetType()));
                Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
                ClientsModif Fiche = Creer(Liste, Module);

                // No name: refused, the balloon on the name carries the code's message
                Fiche.SaveData();
                FenetresDeTest.Pump(500);
                Assert.False(Fiche.GetIfRecordValidated());
                VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().Last();
                Assert.Same(Champ<Control>(Fiche, "vTextBoxNom"), typeof(VCtrlHotSpot).GetField("FormControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle));
                Assert.Equal(new logger.UEG_Error(150994945).Cause, (string)typeof(VCtrlHotSpot).GetField("_Description", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle));

                // A name: saved, then listed
                Champ<Control>(Fiche, "vTextBoxNom").Text = Nom;
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                Lignes.GeneListe();
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Lignes.Items[i].data.Any(d => string.Equals(Convert.ToString(d.donnee), Nom, StringComparison.OrdinalIgnoreCase)))), "listed");
                // Selected in the list, the customer shows the card he was given in the list's cards tab
                ObnoTor.FormFlottante.ConteneurTabForm Onglets = Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
                ListeCartes Cartes = Onglets.TabForms.OfType<ListeCartes>().Single();
                Onglets.SelectedTab = Cartes.TabPageInsert;
                Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(i => Lignes.Items[i].data.Any(d => string.Equals(Convert.ToString(d.donnee), Nom, StringComparison.OrdinalIgnoreCase)));
                Browse.Browse LignesCartes = Champ<Browse.Browse>(Cartes, "browseOnglet");
                Assert.True(FenetresDeTest.Pump(() => LignesCartes.Items.Count == 1 && LignesCartes.Items[0].data.Any(d => Convert.ToString(d.donnee) == "carte de fidélité")), "cards tab");
                // The head of a new family, in the user's store, with the default card and an address in the default country
                Assert.Equal("true;6553600;16384;16384", Lire("SELECT m.chef || ';' || c.no_typecarte || ';' || a.no_pays || ';' || f.no_magasin FROM membre AS m " +
                    "JOIN familleclient AS f ON f.no_familleclient = m.no_familleclient LEFT JOIN carte AS c ON c.no_membre = m.no_membre " +
                    "LEFT JOIN adresses AS a ON a.no_adresses = f.no_adresses WHERE lower(m.nom) = lower(@n)", Nom));
                Liste.Close();
            }, Nom);
        }

        [Fact]
        public void ANewCustomerIsCreatedByAProfileWithoutSettingsOnceParametragesGaveItsDefaultCard()
        {
            const long No = 16384L * 400 + 4;
            string Nom = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            BehindLicence.Profil(Pool, No, "sansreglages", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
            string Carte = DalvaFen.OptionClient.CarteDefaut;
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    // The service of the demo store
                    Service.Daemon.Config.RemoteConfiguration.NoMagasin = "16384";
                    FenetresDeTest.Run(() =>
                    {
                        TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                        TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
                        Rensaren.formRensaren Main = new Rensaren.formRensaren();
                        try
                        {
                            Main.Show();
                            BehindLicence.Login(Service, "sansreglages", "demo");
                            FenetresDeTest.Pump(500);
                            // Système › Paramétrages, « Fichier client »: the default card type shows the standard card of the base; Valider
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
                            Parametrage.WinParams Reglages = null;
                            Parametrage.ParamsUsers Liste = null;
                            Assert.True(FenetresDeTest.Pump(() => (Reglages = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                                && (Liste = LoginTests.Champ<Parametrage.ParamsUsers>(Reglages, "ParamsUsers")).MetierParametre != null), "settings");
                            Control Page = Liste.GetControls(Parametre.Params.Set.BuildCategoryTree("default").Single(c => c.Category.Name == "Client"));
                            // the default card type and 024's card type of a customer created from a scanned card, both empty
                            AvTextBox.AvRechFile[] Types = SetupRensarenTests.Controles(Page).OfType<AvTextBox.AvRechFile>().ToArray();
                            Assert.True(FenetresDeTest.Pump(() => Types.Length == 2 && Types.All(t => t.Text == "Carte client")), "standard card");
                            LoginTests.Champ<Button>(Reglages, "vButtonTemplateOk").PerformClick();
                            Assert.True(FenetresDeTest.Pump(() => Reglages.IsDisposed && Parametre.CurrentUser.Params == Liste.MetierParametre), "saved");
                            FenetresDeTest.Pump(200);
                            // read at the next login
                            LienSGBDM.SGBDM.Replicateur.Close();
                            FenetresDeTest.Pump(500);
                            BehindLicence.Login(Service, "sansreglages", "demo");
                            FenetresDeTest.Pump(500);

                            // Clients › Fiche clients › « Créer »: the new customer in the store, country and standard card; a name, Valider
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(ListeClients)).PerformClick();
                            ListeClients Clients = null;
                            Assert.True(FenetresDeTest.Pump(() => (Clients = Application.OpenForms.OfType<ListeClients>().FirstOrDefault()) != null), "customers");
                            Champ<Button>(Clients, "vButtonCreate").PerformClick();
                            ClientsModif Fiche = FicheOuverte("16384");
                            Champ<Control>(Fiche, "vTextBoxNom").Text = Nom;
                            Fiche.SaveData();
                            Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "customer saved");
                            Assert.Equal("16384;16384;16384", Lire("SELECT c.no_typecarte || ';' || a.no_pays || ';' || f.no_magasin FROM membre AS m JOIN familleclient AS f ON f.no_familleclient = m.no_familleclient " +
                                "LEFT JOIN carte AS c ON c.no_membre = m.no_membre LEFT JOIN adresses AS a ON a.no_adresses = f.no_adresses WHERE lower(m.nom) = lower(@n)", Nom));
                            Clients.Close();
                        }
                        finally
                        {
                            LienSGBDM.SGBDM.Replicateur.Close();
                            Main.Kill();
                            Parametre.CurrentUser.ConfortParams = Confort;
                            Parametre.CurrentUser.Params = Avant;
                        }
                    });
                }
            }
            finally
            {
                DalvaFen.OptionClient.CarteDefaut = Carte;
                BaseLocale.Executer(Pool, "DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", No);
                Efface(Pool, Nom);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void ANewCustomerTakesTheDefaultAccountTypeOfTheSettings()
        {
            string Nom = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            FicheClient((Principale, Module) =>
            {
                // « Fichier client »: one account per member for the new customers
                ((norroZo.Parametre.MetierParametre)Parametre.CurrentUser.Params).SetValue("TypeCompteDefaut", DalvaFen.TypeCompte.MULTIPLE);
                PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients));
                ListeClients Liste = (ListeClients)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                ClientsModif Fiche = Creer(Liste, Module);
                Champ<Control>(Fiche, "vTextBoxNom").Text = Nom;
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                Assert.Equal("1", Lire("SELECT f.tcompte FROM membre AS m JOIN familleclient AS f ON f.no_familleclient = m.no_familleclient WHERE lower(m.nom) = lower(@n)", Nom));
                Liste.Close();
            }, Nom);
        }

        [Fact]
        public void ACustomerSavedWithANewTownThatTheGeocoderKnowsStoresTheTownWithItsCoordinates()
        {
            string Nom = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            FicheClient((Principale, Module) =>
            {
                System.Diagnostics.Process Geocodeur = FenetresDeTest.Geocodeur();
                try
                {
                    // Clients › Fiche clients › « Créer »: a customer of Marseille (13001), a town the base lacks, asked of the
                    // geocoder of the settings (the demo's: the stand-in) once the customer is saved
                    ListeClients Liste = (ListeClients)Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients)).CreatePluginObject();
                    Liste.RunPlug(Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients)), null);
                    ClientsModif Fiche = Creer(Liste, Module);
                    Champ<Control>(Fiche, "vTextBoxNom").Text = Nom;
                    Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileCPVille").Text = "13001 Marseille";
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    Assert.True(FenetresDeTest.Pump(() => Lire("SELECT string_agg(lat || ' ' || lng || ' ' || no_pays, ',') FROM code_postal WHERE code_poste = @n AND ville = 'marseille'", "13001") != "", 20000), "town");
                    Assert.Equal("43.299900 5.383900 16384", Lire("SELECT string_agg(lat || ' ' || lng || ' ' || no_pays, ',') FROM code_postal WHERE code_poste = @n AND ville = 'marseille'", "13001"));
                    Liste.Close();
                }
                finally
                {
                    Geocodeur.Kill();
                    Geocodeur.Dispose();
                    Lire("DELETE FROM code_postal WHERE code_poste = @n", "13001");
                }
            }, Nom);
        }

        /// <summary>The customer list of the menu entry Clients › Fiche clients, its tab T shown and the customer No selected in it.</summary>
        internal static T OngletDuClient<T>(Clients.PlugInfos Module, string No, out ListeClients Liste) where T : ObnoTor.FormFlottante.TabForm
        {
            PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients));
            Liste = (ListeClients)Entree.CreatePluginObject();
            Liste.RunPlug(Entree, null);
            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
            ObnoTor.FormFlottante.ConteneurTabForm Onglets = Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
            T Onglet = Onglets.TabForms.OfType<T>().Single();
            Onglets.SelectedTab = Onglet.TabPageInsert;
            Lignes.GeneListe();
            Func<int, bool> Ligne = i => Convert.ToString(Lignes.GetChampDeReference(i)) == No;
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(Ligne) && !FenetresDeTest.Lit(Lignes)), "listed");
            // (the list may have the customer selected already, as its first row)
            Lignes.Selected = -1;
            Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(Ligne);
            return Onglet;
        }

        const long Famille = 16384L * 400 + 2;

        /// <summary>
        /// Runs the test in FicheClient's session with a family of the test's own in the demo store (number Famille): its head
        /// Chef, jean, and a second member Membre, anne, numbered Famille + 1, with an address and a loyalty card of the demo
        /// type (number Famille) that gathered 15 of gift cheques; then removes them.
        /// </summary>
        private static void AvecFamille(string Chef, string Membre, Action<VForm, Clients.PlugInfos> Test)
        {
            const string Effacer = "DELETE FROM compte WHERE no_membre IN (@f, @f + 1); DELETE FROM achats WHERE no_membre IN (@f, @f + 1); DELETE FROM carte WHERE no_carte = @f; DELETE FROM membre WHERE no_familleclient = @f; DELETE FROM familleclient WHERE no_familleclient = @f; " +
                "DELETE FROM adresses WHERE no_adresses = @f; ";
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try
            {
                BaseLocale.Executer(Pool, Effacer + "INSERT INTO adresses (no_adresses, no_membre, no_pays) VALUES (@f, @f, 16384); " +
                    "INSERT INTO familleclient (no_familleclient, no_magasin, no_adresses) VALUES (@f, 16384, @f); INSERT INTO membre (no_membre, no_familleclient, nom, prenom, chef) " +
                    "VALUES (@f, @f, @c, 'jean', true), (@f + 1, @f, @m, 'anne', false); " +
                    "INSERT INTO carte (no_carte, no_membre, no_typecarte, montant_cadeaux) VALUES (@f, @f, 6553600, 15)", "@f", Famille, "@c", Chef, "@m", Membre);
                FicheClient(Test);
            }
            finally
            {
                BaseLocale.Executer(Pool, Effacer, "@f", Famille);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void AMemberOfTheFamilyOpensFromTheMembersTabAndIsRenamedAndTheHeadsPhoneSavedThereShowsAtOnceInTheCustomerList()
        {
            string Suffixe = Guid.NewGuid().ToString("N").Substring(0, 8);
            string Chef = "chef" + Suffixe, Membre = "membre" + Suffixe, Renomme = "renomme" + Suffixe;
            AvecFamille(Chef, Membre, (Principale, Module) =>
            {
                PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ListeClients));
                ListeClients Liste = (ListeClients)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
                ObnoTor.FormFlottante.ConteneurTabForm Onglets = Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
                ListeMembres Membres = Onglets.TabForms.OfType<ListeMembres>().Single();
                Onglets.SelectedTab = Membres.TabPageInsert;
                Func<int, bool> LigneChef = i => Lignes.Items[i].data.Any(d => string.Equals(Convert.ToString(d.donnee), Chef, StringComparison.OrdinalIgnoreCase));
                Lignes.GeneListe();
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(LigneChef)), "listed");
                Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(LigneChef);

                // The members tab lists the whole family; the second member opens in his record
                Browse.Browse LignesMembres = Champ<Browse.Browse>(Membres, "browseOnglet");
                Assert.True(FenetresDeTest.Pump(() => LignesMembres.Items.Count == 2), "members");
                Func<long, string, MembreModif> Ouvre = (No, Nom) =>
                {
                    LignesMembres.Selected = Enumerable.Range(0, 2).Single(i => Convert.ToString(LignesMembres.GetChampDeReference(i)) == No.ToString());
                    Champ<Button>(Membres, "vButtonModify").PerformClick();
                    MembreModif Ouverte = null;
                    Assert.True(FenetresDeTest.Pump(() => (Ouverte = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("MembreModif", true)).OfType<MembreModif>().FirstOrDefault()) != null
                        && string.Equals(Champ<Control>(Ouverte, "vTextBoxNom").Text, Nom, StringComparison.OrdinalIgnoreCase)), "member record");
                    return Ouverte;
                };
                MembreModif Fiche = Ouvre(Famille + 1, Membre);
                Champ<Control>(Fiche, "vTextBoxNom").Text = Renomme;
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                Assert.Equal(Renomme + ";anne;false", Lire("SELECT lower(nom) || ';' || prenom || ';' || chef FROM membre WHERE no_membre = @n", Famille + 1));
                // The head's phone changed in his record from the tab: his row of the customer list shows it at once
                Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed && LignesMembres.Items.Count == 2), "members again");
                Fiche = Ouvre(Famille, Chef);
                Champ<Control>(Fiche, "vTextBoxTel1").Text = "0601020304";
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "head saved");
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => LigneChef(i) && Lignes.Items[i].data.Any(d => (d.donnee as object[] ?? new[] { d.donnee }).Contains("0601020304")))), "the phone in the list");
                Liste.Close();
            });
        }

        [Fact]
        public void TheDemoCustomersRecordShowsHerNamesAndHerMemberRecordClosedUnchangedAsksNothing()
        {
            FicheClient((Principale, Module) =>
            {
                ListeClients Liste;
                ListeMembres Membres = OngletDuClient<ListeMembres>(Module, "14745601", out Liste);
                // claire bernard's record, opened by « Modifier » of the customer list: her names, in the theme's input colour on the fields' background
                Liste.Controls.Find("vButtonModify", true).OfType<Button>().Single(b => !Champ<Control>(Liste, "conteneurTabForm").Contains(b)).PerformClick();
                ClientsModif Client = null;
                Assert.True(FenetresDeTest.Pump(() => (Client = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ClientsModif", true)).OfType<ClientsModif>().FirstOrDefault()) != null
                    && Champ<Control>(Client, "vTextBoxNom").Text != ""), "customer record");
                foreach (TextBox Nom in new[] { Champ<TextBox>(Client, "vTextBoxNom"), Champ<TextBox>(Client, "vTextBoxPrenom") })
                    Assert.NotEqual(Nom.BackColor.ToArgb(), Nom.ForeColor.ToArgb());
                Assert.Equal("bernard claire", (Champ<Control>(Client, "vTextBoxNom").Text + " " + Champ<Control>(Client, "vTextBoxPrenom").Text).ToLower());
                ((VForm)Client.FindForm()).Kill();
                // her member record, opened by « Modifier » of the members tab as the customer list builds it
                Browse.Browse Lignes = Champ<Browse.Browse>(Membres, "browseOnglet");
                Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 1), "members");
                Lignes.Selected = 0;
                Champ<Button>(Membres, "vButtonModify").PerformClick();
                MembreModif Fiche = null;
                Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("MembreModif", true)).OfType<MembreModif>().FirstOrDefault()) != null
                    && Champ<Control>(Fiche, "vTextBoxNom").Text != ""), "member record");
                FenetresDeTest.Pump(300);
                Assert.False(FermetureTests.FermeEnDemandant(Fiche.FindForm()));
                Liste.Close();
            });
        }

        [Fact]
        public void TheListsAccountAndMemoTabsShowTheSelectedCustomers()
        {
            FicheClient((Principale, Module) =>
            {
                // The demo customer claire bernard (16384 * 900 + 1): her credit of 25 on her account, opened as a new user sees the list (no layout saved)
                ListeClients Liste;
                TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("nouveau-" + Guid.NewGuid().ToString("N"));
                ListeComptesAchats Comptes;
                // (opened after other windows, as a user does: Mono opens each new window further right)
                FenetresDeTest.FenetresOuvertesAvant();
                try { Comptes = OngletDuClient<ListeComptesAchats>(Module, "14745601", out Liste); }
                finally { Parametre.CurrentUser.ConfortParams = Confort; }
                ObnoTor.FormFlottante.ConteneurTabForm Onglets = Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
                Browse.Browse LignesComptes = Champ<Browse.Browse>(Comptes, "browseComptes");
                Assert.True(FenetresDeTest.Pump(() => LignesComptes.Items.Count == 1 && Convert.ToString(LignesComptes.GetChampDeReference(0)) == "14745601"), "account");
                // drawn at the window's size, under the quick filters by payment kind, the first four in sight
                Control Corps = (Control)typeof(Listes.BListView).GetField("bPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LignesComptes);
                Func<int> Place = () => Corps.ClientSize.Height - (int)typeof(Listes.BListView).GetMethod("_TailleEntete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(LignesComptes, null);
                Assert.True(FenetresDeTest.Pump(() => Place() >= LignesComptes.Items[0].Height), "row in sight: " + Place() + " for " + LignesComptes.Items[0].Height);
                Control Filtres = Champ<Control>(Comptes, "vPanelFiltres");
                Assert.True(FenetresDeTest.Pump(() => Filtres.Controls.Count == 7), "quick filters");
                Assert.Equal(new[] { "&Avoir", "&Crédit", "Ac&ompte", "Arr&hes", "&Bon", "Ch Ca&deaux", "&Tout" }, Filtres.Controls.Cast<Control>().Select(b => b.Text));
                Assert.True(Filtres.Controls.Cast<Control>().All(FenetresDeTest.EnVueEntier), "in sight: " + string.Join(", ", Filtres.Controls.Cast<Control>().Where(FenetresDeTest.EnVueEntier).Select(b => b.Text)));
                // « Crédit » keeps the lines of the account's payment kinds (her line has none), « Tout » every line again
                foreach (Tuple<string, int> Filtre in new[] { Tuple.Create("&Crédit", 0), Tuple.Create("&Tout", 1) })
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        Filtres.Controls.Cast<Button>().Single(b => b.Text == Filtre.Item1).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(LignesComptes) && LignesComptes.Items.Count == Filtre.Item2), Filtre.Item1 + ": " + LignesComptes.Items.Count);
                    }, Filtre.Item1);
                // and her memo, read-only from the list
                ListeMemo Memo = Onglets.TabForms.OfType<ListeMemo>().Single();
                Onglets.SelectedTab = Memo.TabPageInsert;
                TextBox Texte = Champ<TextBox>(Memo, "vTextBox1");
                Assert.True(FenetresDeTest.Pump(() => Texte.Text == "préfère être appelée le matin"), "memo");
                Assert.True(Texte.ReadOnly);
                Liste.Close();
            });
        }

        [Fact]
        public void TheMassModificationPutsTheSelectedCustomersOnTheMailings()
        {
            string Suffixe = Guid.NewGuid().ToString("N").Substring(0, 8);
            AvecFamille("chef" + Suffixe, "membre" + Suffixe, (Principale, Module) =>
            {
                // The customers chosen in the list's filter, handed on by the selection menu's entry
                PlugIns.PluginSelectClient Entree = Module.PluginEntries.OfType<PlugIns.PluginSelectClient>().Single(e => e.CallEntry == typeof(Clients.Masse.ModificationMassif));
                Assert.Equal("Modification massive des clients", Entree.Name);
                Filters.FilterComponent Filtre = new Filters.UserFilterComponent(SGBDM.ListeConnexions, null, "");
                Filtre.FilterQuery("SELECT m.no_membre FROM membre AS m");
                Filtre.ExcludeAll("Client");
                Filtre.Include("Client", Famille.ToString());
                Filtre.Include("Client", (Famille + 1).ToString());
                Clients.Masse.ModificationMassif Fenetre = (Clients.Masse.ModificationMassif)Entree.CreatePluginObject();
                Fenetre.RunPlug(Entree, new object[] { PlugIns.PluginSelectList.TypeParam.ListClient, Filtre, null });
                Champ<CheckBox>(Fenetre, "vCheckBoxMailing").Checked = true;
                Champ<Button>(Fenetre, "vButtonAppliquer").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Lire("SELECT string_agg(mailing::text, ',' ORDER BY no_membre) FROM membre WHERE no_familleclient = @n", Famille) == "1,1"), "mailing");
                // and them only
                Assert.Equal("0", Lire("SELECT mailing FROM membre WHERE no_membre = @n", 14745601L));
                Fenetre.Close();
            });
        }

        [Fact]
        public void TheLoyaltyMenuListsTheCardTypesTheCardsAndTheCardsOwedGiftCheques()
        {
            string Suffixe = Guid.NewGuid().ToString("N").Substring(0, 8);
            AvecFamille("chef" + Suffixe, "membre" + Suffixe, (Principale, Module) =>
            {
                // Each entry of Clients › Fidélisation opens its list, which shows its row (its reference column)
                foreach (Tuple<string, Type, string> Cas in new[] {
                    Tuple.Create("&Clients|F&idélisation|&Type des cartes", typeof(Clients.Carte.ParamTypeCarte), "6553600"),
                    Tuple.Create("&Clients|F&idélisation|&Liste des cartes", typeof(AllCartes), Famille.ToString()),
                    Tuple.Create("&Clients|F&idélisation|&Chèques cadeaux en automatique", typeof(Clients.Carte.ChAuto), Famille.ToString()) })
                {
                    PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == Cas.Item2);
                    Assert.Equal(Cas.Item1, Entree.Name);
                    Templates.ManagingWindow Liste = (Templates.ManagingWindow)Entree.CreatePluginObject();
                    Liste.RunPlug(Entree, null);
                    Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Convert.ToString(Lignes.GetChampDeReference(i)) == Cas.Item3)), Cas.Item1);
                    if (Cas.Item2 == typeof(Clients.Carte.ChAuto))
                        // only the cards owed gift cheques
                        Assert.Equal("0", Lire("SELECT count(*) FROM carte WHERE montant_cadeaux = 0 AND no_carte::text = ANY(string_to_array(@n, ','))",
                            string.Join(",", Enumerable.Range(0, Lignes.Items.Count).Select(i => Convert.ToString(Lignes.GetChampDeReference(i))))));
                    Liste.Close();
                }
            });
        }

        [Fact]
        public void AScannedUnknownCardCodeOpensANewCustomerWithThatCodeAndHandsHimBack()
        {
            string Nom = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // 002's reader takes a valid EAN 13 beginning with 9999
            const string Code = "9999123456782";
            FicheClient((Principale, Module) =>
            {
                QueVeuxTu Recherche = new QueVeuxTu(null, Principale, null);
                Recherche.ChampRecherche = Code;
                PluginComportement.PluginComportementEnvironment Env = new PluginComportement.PluginComportementEnvironment(new object[] { Recherche });
                new PluginLectureCode(typeof(Pririfen.PluginCodeClient)).Launch(Env);
                Assert.Equal("Attendre", Env.NoReturns);

                ClientsModif Fiche = FicheOuverte();
                Champ<Control>(Fiche, "vTextBoxNom").Text = Nom;
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Recherche.Informations.Count > 0), "handed back");
                // The customer handed back is the one saved, with the scanned code on his card
                string No_Membre = Recherche.Informations.OfType<QueVeuxTu.RetourClient>().Single().No_Membre;
                Assert.Equal(No_Membre + ";" + Code, Lire("SELECT m.no_membre || ';' || co.code FROM membre AS m JOIN carte AS c ON c.no_membre = m.no_membre " +
                    "JOIN codecarte AS cc ON cc.no_carte = c.no_carte JOIN code AS co ON co.no_code = cc.no_code WHERE lower(m.nom) = lower(@n)", Nom));
            }, Nom);
        }

        /// <summary>
        /// In the customer list's tab « Comptes et achats », on the family's head selected: « Créer » of one of its two lists opens
        /// its record (the customer's name from the list), a save with the required field Champ empty is refused with the record's
        /// message, one with made-up values is read back by the list, and « Modifier » on that row opens it with those values.
        /// </summary>
        private static void LigneDuClient<T>(string Liste, string Creer, string Modifier, string Champ, string Table, Action<T> Remplir, Action<T> Verifier) where T : TemplateRecord.RecordSQLObject
        {
            string Suffixe = Guid.NewGuid().ToString("N").Substring(0, 8);
            AvecFamille("chef" + Suffixe, "membre" + Suffixe, (Principale, Module) =>
            {
                ListeClients Clients;
                ListeComptesAchats Onglet = OngletDuClient<ListeComptesAchats>(Module, Famille.ToString(), out Clients);
                Browse.Browse LignesOnglet = Champ<Browse.Browse>(Onglet, Liste);
                Func<T> Fiche = () => Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(typeof(T).Name, true)).OfType<T>().FirstOrDefault(f => !f.IsDisposed);
                T Nouvelle = null;
                Champ<Button>(Onglet, Creer).PerformClick();
                Assert.True(FenetresDeTest.Pump(() => (Nouvelle = Fiche()) != null), "record");
                // (the list may still show the name of an earlier test's family of the same number)
                Assert.Matches("^Client : chef[0-9a-f]{8} jean$", Champ<Control>(Nouvelle, "vLabelClient").Text);
                // The required field empty: refused with the record's message on it
                Nouvelle.SaveData();
                FenetresDeTest.Pump(500);
                Assert.False(Nouvelle.GetIfRecordValidated());
                VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().Last();
                Assert.Same(Champ<Control>(Nouvelle, Champ), typeof(VCtrlHotSpot).GetField("FormControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle));
                Assert.Equal(new logger.UEG_Error(150994945).Cause, (string)typeof(VCtrlHotSpot).GetField("_Description", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle));
                // Made-up values: saved for the member, read back by the list
                Remplir(Nouvelle);
                Nouvelle.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Nouvelle.GetIfRecordValidated()), "saved");
                string No = Lire("SELECT no_" + Table + " FROM " + Table + " WHERE no_membre = @n", Famille);
                Assert.NotEqual("", No);
                Assert.True(FenetresDeTest.Pump(() => LignesOnglet.Items.Count == 1 && Convert.ToString(LignesOnglet.GetChampDeReference(0)) == No), "listed back");
                // « Modifier » opens it with those values; closed unchanged, it asks nothing
                LignesOnglet.Selected = 0;
                Champ<Button>(Onglet, Modifier).PerformClick();
                T Relue = null;
                Assert.True(FenetresDeTest.Pump(() => (Relue = Fiche()) != null && Relue != Nouvelle && !Relue.IsInCreation && Relue.Visible), "modify");
                Verifier(Relue);
                Relue.FindForm().Close();
                Assert.True(Relue.IsDisposed);
                Clients.Close();
            });
        }

        private static void Choisir(Control Fiche, string Nom, string Valeur)
        {
            AvTextBox.AvRechFile Saisie = Champ<AvTextBox.AvRechFile>(Fiche, Nom);
            Saisie.Choix = Valeur;
            Assert.True(FenetresDeTest.Pump(() => Saisie.Text != ""), Nom);
        }

        [Fact]
        public void AnAccountLineIsCreatedFromTheCustomersAccountListAndReadBack()
        {
            LigneDuClient<ModifCompte>("browseComptes", "vButtonCreaC", "vButtonModC", "avMagasin", "compte", Fiche =>
            {
                Choisir(Fiche, "avMagasin", "16384");
                Choisir(Fiche, "avReglement", "16384");
                Champ<Control>(Fiche, "vTypeReg").Text = "ea";
                Champ<NumericUpDown>(Fiche, "vMontant").Value = 42.5m;
                Champ<NumericUpDown>(Fiche, "vCaisse").Value = 3;
            }, Fiche =>
            {
                Assert.True(FenetresDeTest.Pump(() => Champ<AvTextBox.AvRechFile>(Fiche, "avReglement").Text != ""));
                Assert.Equal("16384", Champ<AvTextBox.AvRechFile>(Fiche, "avMagasin").Choix);
                Assert.Equal("ea", Champ<Control>(Fiche, "vTypeReg").Text);
                Assert.Equal(42.5m, Champ<NumericUpDown>(Fiche, "vMontant").Value);
                Assert.Equal(3m, Champ<NumericUpDown>(Fiche, "vCaisse").Value);
            });
        }

        [Fact]
        public void APurchaseIsCreatedFromTheCustomersPurchasesListAndReadBack()
        {
            LigneDuClient<ModifAchat>("browseAchats", "vButtonCreaA", "vButtonModA", "avMagasin", "achats", Fiche =>
            {
                Choisir(Fiche, "avMagasin", "16384");
                Choisir(Fiche, "avSousFamille", "16384");
                Champ<Control>(Fiche, "vTaille").Text = "xl";
                Champ<NumericUpDown>(Fiche, "vQte").Value = 2;
                Champ<NumericUpDown>(Fiche, "vPvt").Value = 59.8m;
            }, Fiche =>
            {
                Assert.True(FenetresDeTest.Pump(() => Champ<AvTextBox.AvRechFile>(Fiche, "avSousFamille").Text != ""));
                Assert.Equal("16384", Champ<AvTextBox.AvRechFile>(Fiche, "avSousFamille").Choix);
                Assert.Equal("xl", Champ<Control>(Fiche, "vTaille").Text);
                Assert.Equal(2m, Champ<NumericUpDown>(Fiche, "vQte").Value);
                Assert.Equal(59.8m, Champ<NumericUpDown>(Fiche, "vPvt").Value);
            });
        }

        [Fact]
        public void TheDemoCustomersAccountLineAndPurchaseAreOpenedChangedAndSaved()
        {
            try
            {
                FicheClient((Principale, Module) =>
                {
                    // claire bernard's account line and purchase, from the list's tab « Comptes et achats »: « Modifier », a new amount, Valider
                    ListeClients Liste;
                    ListeComptesAchats Onglet = OngletDuClient<ListeComptesAchats>(Module, "14745601", out Liste);
                    foreach (string[] Ligne in new[] { new[] { "browseComptes", "vButtonModC", "vMontant", "SELECT rg FROM compte WHERE no_compte = @n" }, new[] { "browseAchats", "vButtonModA", "vPvt", "SELECT pvt FROM achats WHERE no_achats = @n" } })
                    {
                        Browse.Browse Lignes = Champ<Browse.Browse>(Onglet, Ligne[0]);
                        Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 1), Ligne[0]);
                        Lignes.Selected = 0;
                        Champ<Button>(Onglet, Ligne[1]).PerformClick();
                        ModifLigneClient Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Control>()).OfType<ModifLigneClient>().FirstOrDefault()) != null
                            && Fiche.Visible && Champ<AvTextBox.AvRechFile>(Fiche, "avMagasin").Text != ""), "record");
                        Assert.Equal("Client : bernard claire", Champ<Control>(Fiche, "vLabelClient").Text);
                        Champ<NumericUpDown>(Fiche, Ligne[2]).Value = 30m;
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                        Assert.Equal(30m, Convert.ToDecimal(Lire(Ligne[3], 14745601L)));
                    }
                    Liste.Close();
                });
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE compte SET rg = 25 WHERE no_compte = 14745601; UPDATE achats SET pvt = 39.90 WHERE no_achats = 14745601");
            }
        }

        [Fact]
        public void TheCardListOpensADemoCustomerWithTheDefaultCardTypeOfTheDemoProfiles()
        {
            const long No = 16384L * 400 + 3;
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // A user who may change the cards, with the user settings the demo data gives the demo profile gestion
            BehindLicence.Profil(Pool, No, "cartesdemo", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
            BaseLocale.Executer(Pool, "INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                "SELECT @n, no_magasin, @n, params_key, params_value FROM params_magasin_profil WHERE no_profil = 49152 AND params_key = 'paramscartedefaut'", "@n", No);
            string Carte = DalvaFen.OptionClient.CarteDefaut;
            TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
            Filters.FilterComponent.ReconstructBuildinCategories();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "cartesdemo", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        // As formRensaren: the modules' settings declared, the user's read after the login and applied
                        Clients.PlugInfos Module = new Clients.PlugInfos();
                        BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos(), Module);
                        PlugIns.PluginEntry Entree = FenetresDeTest.EntreeDuMenu(Module, "&Clients|F&idélisation|&Liste des cartes");
                        Form Principale = WindowsManager.Manager.MainWindow;
                        try
                        {
                            AllCartes Liste = (AllCartes)Entree.CreatePluginObject();
                            Liste.RunPlug(Entree, null);
                            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse");
                            Func<int> Ligne = () => Enumerable.Range(0, Lignes.Items.Count).Where(i => Convert.ToString(Lignes.GetChampDeReference(i)) == "14745601").DefaultIfEmpty(-1).First();
                            Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0), "card listed");
                            Lignes.Selected = Ligne();
                            Champ<Button>(Liste, "vButtonModify").PerformClick();
                            ClientsModif Fiche = null;
                            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ClientsModif", true)).OfType<ClientsModif>().FirstOrDefault()) != null), "customer record");
                            Assert.True(FenetresDeTest.Pump(() => Champ<TextBox>(Fiche, "vTextBoxNom").Text.ToLower() == "bernard"), "customer loaded");
                            ((VForm)Fiche.FindForm()).Kill();
                            Liste.Close();
                        }
                        finally { Principale.Close(); }
                    });
                }
            }
            finally
            {
                DalvaFen.OptionClient.CarteDefaut = Carte;
                Parametre.CurrentUser.Params = Avant;
                BaseLocale.Executer(Pool, "DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", No);
                Pool.CloseConnections();
            }
        }
    }
}
