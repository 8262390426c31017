using System;
using System.Linq;
using System.Windows.Forms;
using iCatalog.ManageWebsites;
using iCatalog.UserInterface;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using ObnoTor;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>031 iCatalog, the web back office: its plug-in menu, the web orders and the web sites, behind the login.</summary>
    [Collection("Fenêtres")]
    public class ICatalogTests
    {
        const long NoProfil = 16384L * 16 + 1;
        // The demo web order (3_demo.sql), paid, of the demo site 16384 * 16
        const long Commande = 16384L * 16;

        private static T Champ<T>(Control Fenetre, string Nom) where T : Control
        {
            return Fenetre.Controls.Find(Nom, true).OfType<T>().Single();
        }

        private static string Lire(string Sql, params object[] Parametres)
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try { return Convert.ToString(BaseLocale.Lire(Pool, Sql, Parametres)); }
            finally { Pool.CloseConnections(); }
        }

        private static void Executer(string Sql, params object[] Parametres)
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try { BaseLocale.Executer(Pool, Sql, Parametres); }
            finally { Pool.CloseConnections(); }
        }

        /// <summary>
        /// Runs the test in a window session logged in as "webcat", a profile of the test's own holding every right, on the
        /// service of the demo store with the web sites option, the module registered as formRensaren registers it and its
        /// menu built into the main window's menu, checked against the licence and the user's rights.
        /// </summary>
        private static void BackOffice(Action<VForm, MainMenu> Test)
        {
            string Droits = string.Join(",", Enum.GetValues(typeof(CSTRights)).Cast<int>().Distinct());
            Executer("DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'webcat', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @d, '', 16384)", "@n", NoProfil, "@d", Droits);
            Filters.FilterComponent.ReconstructBuildinCategories();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.OptionSiteInternet))
                {
                    Service.Daemon.Config.RemoteConfiguration.NoMagasin = "16384";
                    BehindLicence.Login(Service, "webcat", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = new VForm();
                        MelnoBex.VMainMenu Menu = new MelnoBex.VMainMenu();
                        Principale.Menu = Menu;
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        PlugIns.PluginManager Gestionnaire = new PlugIns.PluginManager();
                        Gestionnaire.AddPlugin(new iCatalog.PluginInfos(), true);
                        Gestionnaire.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
                        PluginMenuEntry.AlterMenuUI(Gestionnaire, Menu.MenuItems);
                        PluginMenuEntry.SecurityRecurCheckMenuItem(Menu.MenuItems, Gestionnaire.Licence, Gestionnaire.Rights);
                        try { Test(Principale, Menu); }
                        finally
                        {
                            // Closed without asking about unsaved changes
                            foreach (Form Fenetre in Application.OpenForms.Cast<Form>().Where(f => f != Principale && !(f is VCtrlHotSpot)).ToList())
                            {
                                if (Fenetre is VForm) ((VForm)Fenetre).ForceClose = true;
                                Fenetre.Close();
                            }
                            Principale.Close();
                        }
                    });
                }
            }
            finally
            {
                Executer("DELETE FROM profil WHERE no_profil = @n", "@n", NoProfil);
            }
        }

        private static MenuItem Entree(Menu Menu, params string[] Chemin)
        {
            foreach (string Texte in Chemin)
                Menu = Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", "") == Texte);
            return (MenuItem)Menu;
        }

        private static T Ouverte<T>() where T : Form
        {
            T Fenetre = null;
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<T>().FirstOrDefault()) != null), typeof(T).Name);
            return Fenetre;
        }

        [Fact]
        public void TheModuleMenuOffersTheWebOrdersParcelsAndSitesWindows()
        {
            BackOffice((Principale, Menu) =>
            {
                Assert.Equal(new[] { "Gestion des commandes internet", "Gestion des commentaires internet", "Gestion des colis internet" },
                    Entree(Menu, "Ventes").MenuItems.Cast<MenuItem>().Where(m => m.Visible && m.Text != "-").Select(m => m.Text.Replace("&", "")));
                MenuItem Sites = Entree(Menu, "Base de travail", "Sites Internet");
                Assert.Equal(new[] { "Gestion des canevas", "Gestion des sites Internet", "Gestion des transporteurs", "Publication en masse des produits" },
                    Sites.MenuItems.Cast<MenuItem>().Select(m => m.Text.Replace("&", "")));
                Entree(Sites, "Gestion des transporteurs").PerformClick();
                Browse.Browse Transporteurs = Champ<Browse.Browse>(Ouverte<TransporteursList>(), "browse");
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Transporteurs.Items.Count).Any(i => Convert.ToString(Transporteurs.GetChampDeReference(i)) == "91750400")), "carriers");
            });
        }
        /// <summary>
        /// The record T created from the list its entry of 007's menu opens, once its container Conteneur holds a tab
        /// </summary>
        private static ObnoTor.FormFlottante.ConteneurTabForm Onglets<T>(PlugIns.PluginManager Gestionnaire, Type Liste, string Conteneur) where T : Control
        {
            Gestionnaire.GetPluginEntry(Liste).Launch();
            Form Fenetre = null;
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == Liste)) != null), Liste.Name);
            Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
            ObnoTor.FormFlottante.ConteneurTabForm Onglets = null;
            Assert.True(FenetresDeTest.Pump(() => (Onglets = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(typeof(T).Name, true)).OfType<T>()
                .SelectMany(c => c.Controls.Find(Conteneur, true)).OfType<ObnoTor.FormFlottante.ConteneurTabForm>().FirstOrDefault(c => c.TabForms.Count > 0)) != null), typeof(T).Name);
            return Onglets;
        }

        /// <summary>
        /// In the back office, as the program after the login: the plug-ins Modules in the default manager, which record
        /// windows ask for their tabs, given the session's licence and rights; one of the test's own, the shared one given back after
        /// </summary>
        private static void AvecModules(Action<PlugIns.PluginManager> Test, params PlugIns.Plugin[] Modules)
        {
            BackOffice((Principale, Menu) =>
            {
                PlugIns.PluginManager Partage = PlugIns.PluginManager.DefaultManager;
                PlugIns.PluginManager Gestionnaire = PlugIns.PluginManager.DefaultManager = new PlugIns.PluginManager();
                foreach (PlugIns.Plugin Module in Modules)
                    Gestionnaire.AddPlugin(Module, true);
                Gestionnaire.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
                try { Test(Gestionnaire); }
                finally { PlugIns.PluginManager.DefaultManager = Partage; }
            });
        }

        [Fact]
        public void TheCategoryStoreKeywordAndBrandRecordsOfTheBaseSetupMenuShowTheWebSiteTab()
        {
            AvecModules(Gestionnaire =>
            {
                Assert.IsType<iCatalog.PluginsBaseSetup.Categorie1>(Onglets<BaseSetup.ParamCategorie1Modif>(Gestionnaire, typeof(BaseSetup.ParamCategorie1), "vContainer").TabForms.Cast<object>().Single());
                Assert.IsType<iCatalog.PluginsBaseSetup.Magasin>(Onglets<BaseSetup.ParamMagasinsModif>(Gestionnaire, typeof(BaseSetup.ParamMagasins), "vContainer").TabForms.Cast<object>().Single());
                Assert.IsType<iCatalog.PluginsBaseSetup.Theme>(Onglets<BaseSetup.ParamThemesModif>(Gestionnaire, typeof(BaseSetup.ParamThemes), "vContainer").TabForms.Cast<object>().Single());
                ObnoTor.FormFlottante.ConteneurTabForm Marque = Onglets<BaseSetup.ParamMarquesModif>(Gestionnaire, typeof(BaseSetup.ParamMarques), "vContainer");
                Assert.IsType<iCatalog.PluginsBaseSetup.Marque>(Marque.TabForms.Cast<object>().Single());
                // The brand keeps 007's tabs in its vTabFormConteneur, on vContainer's first page
                Assert.Equal(new[] { typeof(BaseSetup.GestionContacts), typeof(BaseSetup.GestionFournisseurs) },
                    Marque.Controls.Find("vTabFormConteneur", true).OfType<ObnoTor.FormFlottante.ConteneurTabForm>().Single().TabForms.Cast<object>().Select(t => t.GetType()));
            }, new BaseSetup.PlugInfos(), new iCatalog.PluginInfos());
        }

        [Fact]
        public void TheModelRecordShowsTheModelAndCriteriaWebSiteTabs()
        {
            AvecModules(Gestionnaire =>
            {
                // Opened without a model (the stock sheet's « Modifier » gives it one)
                FicheStock.ParamModeleModif Fiche = new FicheStock.ParamModeleModif();
                Fiche.Show();
                Assert.True(FenetresDeTest.Pump(() => Fiche.LoadedAddons != null && Fiche.LoadedAddons.All(a => a != null)));
                Func<string, Type[]> Onglets = Nom => Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Fiche, Nom).TabForms.Cast<object>().Select(t => t.GetType()).ToArray();
                Assert.Equal(new[] { typeof(iCatalog.PluginsBaseSetup.Modele) }, Onglets("vContainerModele"));
                Assert.Equal(new[] { typeof(iCatalog.PluginsBaseSetup.Critmod) }, Onglets("vContainerInfoComp"));
            }, new iCatalog.PluginInfos());
        }

        [Fact]
        public void APublicationFromAFilteredModelListPublishesTheModelsOfTheListOnly()
        {
            const string Retirer = "DELETE FROM si_critmod WHERE no_si_site = @s";
            Executer(Retirer, "@s", Site);
            try
            {
                AvecModules(Gestionnaire =>
                {
                    // Analyses › Travaux sur listes ou filtres de modèles, its list filtered to two models
                    PlugIns.PluginEntry Entree = Gestionnaire.GetAllEntries().Single(e => e.CallEntry == typeof(SelectionUniversel.SelectionAction.ModeleAction));
                    SelectionUniversel.SelectionAction.ModeleAction Liste = (SelectionUniversel.SelectionAction.ModeleAction)Entree.CreatePluginObject();
                    Liste.RunPlug(Entree, null);
                    ExtractionWindow.FrontEndFilterComponent Filtre = new ExtractionWindow.FrontEndFilterComponent();
                    Filtre.FilterQuery(PlugIns.PluginSelectModele.SQL);
                    Filtre.ExcludeAll("Modele");
                    Filtre.Include("Modele", "4915200");
                    Filtre.Include("Modele", "327680");
                    Liste.ImporteXMLFilter(Filtre.XMLFilter);
                    Browse.Browse Modeles = Liste.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count == 2 && !FenetresDeTest.Lit(Modeles)), "models");

                    // Its job « Publication en masse des produits » on the web shop
                    ComboBox Travaux = Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<ComboBox>().Single();
                    Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == "Publication en masse des produits");
                    Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => !(b is ExtractionWindow.FiltreBouton)).PerformClick();
                    iCatalog.PublishCritmodDirect Publication = Ouverte<iCatalog.PublishCritmodDirect>();
                    AvTextBox.AvRechFile ChoixSite = Champ<AvTextBox.AvRechFile>(Publication, "avRechFileSite");
                    ChoixSite.Choix = Site.ToString();
                    Assert.True(FenetresDeTest.Pump(() => ChoixSite.Text != ""), "site read");
                    Champ<Button>(Publication, "vButtonAppliquer").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Lire("SELECT string_agg(no_critmod || ':' || published, ',' ORDER BY no_critmod) FROM si_critmod WHERE no_si_site = @s", "@s", Site) == "327680:1,4915200:1", 20000), "published");
                }, new SelectionUniversel.PluginInfos(), new iCatalog.PluginInfos());
            }
            finally { Executer(Retirer, "@s", Site); }
        }

        /// <summary>The demo web order back to paid, without the parcels, payments and sales a test made.</summary>
        private static void CommandeDeDemo()
        {
            // Its sales are named after it (« Expédition / Acompte commande internet n°... »); the stock they moved goes back
            Executer("CREATE TEMP TABLE ventes AS SELECT no_ligvte FROM ligvte WHERE libelle LIKE '% commande internet n°0260000000016'; " +
                "UPDATE article AS a SET qvt = a.qvt - v.qt FROM (SELECT no_article, SUM(qt_vte) AS qt FROM detvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes) AND maj = 2 GROUP BY no_article) AS v WHERE a.no_article = v.no_article; " +
                "DELETE FROM detvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); DELETE FROM modreg WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); " +
                "DELETE FROM ligvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); DROP TABLE ventes; " +
                "DELETE FROM entvte AS e WHERE e.caisse = 9 AND NOT EXISTS (SELECT 1 FROM ligvte AS l WHERE l.no_entvte = e.no_entvte); " +
                "DELETE FROM si_modreg WHERE no_si_entcdecli = @c AND no_si_modreg <> @c", "@c", Commande);
            Executer("DELETE FROM si_colisdet WHERE no_si_colis IN (SELECT no_si_colis FROM si_colis WHERE no_si_entcdecli = @c); " +
                "DELETE FROM si_colis WHERE no_si_entcdecli = @c; UPDATE si_entcdecli SET etat = 3, no_profil = 49152 WHERE no_si_entcdecli = @c; " +
                "UPDATE si_detcdecli SET qte_exp = 0 WHERE no_si_detcdecli = @c", "@c", Commande);
        }

        private static int Ligne(Browse.Browse Liste, object Reference)
        {
            return Enumerable.Range(0, Liste.Items.Count).Where(i => Convert.ToString(Liste.GetChampDeReference(i)) == Convert.ToString(Reference)).DefaultIfEmpty(-1).First();
        }

        [Fact]
        public void AWebOrderOfTheListIsPreparedInAParcelAndWaitsForShipping()
        {
            CommandeDeDemo();
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    Entree(Menu, "Ventes", "Gestion des commandes internet").PerformClick();
                    ListeCdeInternet Liste = Ouverte<ListeCdeInternet>();
                    // The paid demo order is to be handled, shown with its number and state
                    TabControl Onglets = Champ<TabControl>(Liste, "vTabControlCdes");
                    Onglets.SelectedTab = Onglets.TabPages.Cast<TabPage>().Single(t => t.Name == "vTabPageAtraiter");
                    Browse.Browse Commandes = Champ<Browse.Browse>(Liste, "browseCdes");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, Commande) >= 0 && !FenetresDeTest.Lit(Commandes)), "order listed");
                    Func<string, string> Texte = Colonne =>
                    {
                        Browse.BrowseColumnHeader Col = Commandes.Columns.OfType<Browse.BrowseColumnHeader>().Single(c => c.Text == Colonne);
                        return Commandes.Items[Ligne(Commandes, Commande)].data[Col.Index].formatText(Col);
                    };
                    Assert.Equal("0260000000016", Texte("Numéro"));
                    Assert.Equal("0-000016", Texte("N° IPSv2"));
                    Assert.Equal("Validée, totalement réglée", Texte("Etat"));
                    Commandes.Selected = Ligne(Commandes, Commande);
                    Button Gerer = Champ<Button>(Liste, "vButtonGerer");
                    Assert.True(Gerer.Enabled);
                    Gerer.PerformClick();

                    // Its window: its line, nothing left to pay, so a parcel can be made
                    Listes.ListeAvecBouton Details;
                    PrepareColis Colis = NouveauColis(out Details);
                    // More than is left to send: said to the user, nothing put in the parcel
                    string Message = null;
                    using (Timer Reponse = new Timer { Interval = 50 })
                    {
                        Reponse.Tick += delegate
                        {
                            Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                            if (Boite == null) return;
                            Message = Boite.Text + " / " + Boite.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Boite);
                            Boite.DialogResult = DialogResult.OK;
                        };
                        Reponse.Start();
                        Champ<NumericUpDown>(Colis, "vNumericUpDownQte").Value = 4;
                        Champ<Button>(Colis, "vButtonQte").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Message != null), "message");
                    }
                    Assert.Equal("Attention / Vous ne pouvez pas livrer plus d'articles que le client n'en a commandé !", Message);
                    Assert.Equal("0", Convert.ToString(Details.Items[0].data[3].donnee));
                    Champ<NumericUpDown>(Colis, "vNumericUpDownQte").Value = 3;
                    Champ<Button>(Colis, "vButtonQte").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Details.Items.Count == 1 && Convert.ToString(Details.Items[0].data[3].donnee) == "3"), "in the parcel");
                    Champ<Button>(Colis, "vButtonValider").PerformClick();

                    // Saved: the parcel of the three articles, by the order's carrier, and the order waits for shipping
                    Assert.True(FenetresDeTest.Pump(() => Lire("SELECT etat FROM si_entcdecli WHERE no_si_entcdecli = @c", "@c", Commande) == "20", 20000), "order state");
                    Assert.Equal("262144;3", Lire("SELECT c.no_si_transporteur || ';' || sum(d.qte_liv) FROM si_colis AS c JOIN si_colisdet AS d ON d.no_si_colis = c.no_si_colis " +
                        "WHERE c.no_si_entcdecli = @c GROUP BY c.no_si_transporteur", "@c", Commande));
                    // The parcel window closes once the order is read back into its window (that reload holds the connection)
                    Assert.True(FenetresDeTest.Pump(() => Colis.IsDisposed, 20000), "order reloaded");

                    // Sent from the parcels list: the order is shipped, its sale written (its 3 articles, no shipping charge)
                    Envoie(Menu, Commande, Lire("SELECT no_si_colis FROM si_colis WHERE no_si_entcdecli = @c", "@c", Commande), "40");
                    Assert.Equal("3 90.00", Lire("SELECT sum(d.qt_vte) || ' ' || round(sum(d.pvt), 2) FROM si_colis AS c JOIN detvte AS d ON d.no_ligvte = c.no_ligvte WHERE c.no_si_entcdecli = @c", "@c", Commande));
                });
            }
            finally { CommandeDeDemo(); }
        }

        [Fact]
        public void AnOrderDeletedOnceListedIsLeftOutOfTheAssignmentWithoutError()
        {
            // A paid order of the test's own, a copy of the demo's, deleted once listed (as another workstation deletes it)
            const long Copie = Commande + 2;
            Executer("CREATE TEMP TABLE copie AS SELECT * FROM si_entcdecli WHERE no_si_entcdecli = @c; ALTER TABLE copie DROP COLUMN date_cde_year; " +
                "UPDATE copie SET no_si_entcdecli = @n, code_ent = @n, etat = 3; INSERT INTO si_entcdecli SELECT * FROM copie; DROP TABLE copie", "@c", Commande, "@n", Copie);
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    Entree(Menu, "Ventes", "Gestion des commandes internet").PerformClick();
                    ListeCdeInternet Liste = Ouverte<ListeCdeInternet>();
                    TabControl Onglets = Champ<TabControl>(Liste, "vTabControlCdes");
                    Onglets.SelectedTab = Onglets.TabPages.Cast<TabPage>().Single(t => t.Name == "vTabPageAtraiter");
                    Browse.Browse Commandes = Champ<Browse.Browse>(Liste, "browseCdes");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, Copie) >= 0 && !FenetresDeTest.Lit(Commandes)), "order listed");
                    Commandes.Selected = Ligne(Commandes, Copie);
                    Executer("DELETE FROM si_entcdecli WHERE no_si_entcdecli = @n", "@n", Copie);
                    // Assigned to the user's profile: the list read again, without it
                    AvTextBox.AvRechFile Profil = Champ<AvTextBox.AvRechFile>(Liste, "avRechFileProfil");
                    Profil.Choix = NoProfil.ToString();
                    Assert.True(FenetresDeTest.Pump(() => Profil.Text != ""), "profile read");
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        Champ<Button>(Liste, "vButtonAffecter").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, Copie) < 0 && !FenetresDeTest.Lit(Commandes)), "list read again");
                    });
                });
            }
            finally { Executer("DELETE FROM si_entcdecli WHERE no_si_entcdecli = @n", "@n", Copie); }
        }

        [Fact]
        public void AWebOrderOfASiteWhosePreparerIsTheSellerIsBookedPreparedAndSentWithoutSeller()
        {
            // The site saved with « Le préparateur est le vendeur » (flags 8, no seller), its order paid on the web and not yet booked
            CommandeDeDemo();
            Executer("UPDATE si_site SET flags = 8, no_vendeur = NULL WHERE no_si_site = @s; UPDATE si_modreg SET prisencompte = 0 WHERE no_si_entcdecli = @c", "@s", Site, "@c", Commande);
            try
            {
                BackOffice((Principale, Menu) => EntreesDeMenuTests.SansErreur(() =>
                {
                    Entree(Menu, "Ventes", "Gestion des commandes internet").PerformClick();
                    Browse.Browse Commandes = Champ<Browse.Browse>(Ouverte<ListeCdeInternet>(), "browseCdes");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, Commande) >= 0 && !FenetresDeTest.Lit(Commandes)), "order listed");
                    Commandes.Selected = Ligne(Commandes, Commande);
                    Champ<Button>(Commandes.FindForm(), "vButtonGerer").PerformClick();
                    // Its three articles in a parcel, saved with the order (its payment booked as a deposit), then sent
                    Listes.ListeAvecBouton Details;
                    PrepareColis Colis = NouveauColis(out Details);
                    Champ<NumericUpDown>(Colis, "vNumericUpDownQte").Value = 3;
                    Champ<Button>(Colis, "vButtonQte").PerformClick();
                    Champ<Button>(Colis, "vButtonValider").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Colis.IsDisposed, 20000), "order reloaded");
                    Envoie(Menu, Commande, Lire("SELECT no_si_colis FROM si_colis WHERE no_si_entcdecli = @c", "@c", Commande), "40");
                    // The deposit and the parcel's sale (deposit taken back), neither with a seller
                    Assert.Equal("Acompte 90.0000 1654784 -; Expédition 90.0000 393216 -", Lire("SELECT string_agg(split_part(l.libelle, ' ', 1) || ' ' || m.rg || ' ' || m.no_reglement || ' ' || " +
                        "coalesce(l.no_vendeur::text, '-'), '; ' ORDER BY l.libelle) FROM ligvte AS l JOIN modreg AS m ON m.no_ligvte = l.no_ligvte WHERE l.libelle LIKE '% commande internet n°0260000000016' AND m.rg > 0"));
                }));
            }
            finally
            {
                Executer("UPDATE si_site SET flags = 0, no_vendeur = 91750400 WHERE no_si_site = @s; UPDATE si_modreg SET prisencompte = 1 WHERE no_si_entcdecli = @c", "@s", Site, "@c", Commande);
                CommandeDeDemo();
            }
        }
        /// <summary>« Créer un colis » in the order's window (its one line loaded): the parcel's window, its order line (Details) chosen.</summary>
        private static PrepareColis NouveauColis(out Listes.ListeAvecBouton Details)
        {
            PrepareCde Preparation = Ouverte<PrepareCde>();
            Button CreerColis = Champ<Button>(Preparation, "vButtonCreerColis");
            Assert.True(FenetresDeTest.Pump(() => Champ<Listes.ListeAvecBouton>(Preparation, "browseCde").Items.Count == 1 && CreerColis.Enabled), "order loaded");
            CreerColis.PerformClick();
            PrepareColis Colis = Ouverte<PrepareColis>();
            Listes.ListeAvecBouton Lignes = Details = Champ<Listes.ListeAvecBouton>(Colis, "browseDetails");
            Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 1 && !FenetresDeTest.Lit(Lignes)), "order lines");
            Lignes.Selected = 0;
            return Colis;
        }

        /// <summary>
        /// The parcel NoColis of the order NoCde sent from « Gestion des colis internet » (its « Bon livraison » shown first if Bon), its invoice
        /// shown if the user's settings say so (AutoGenerateFacture): the order then in the state Etat, the parcel off the list.
        /// </summary>
        private static void Envoie(MainMenu Menu, object NoCde, string NoColis, string Etat, bool Bon = false)
        {
            Entree(Menu, "Ventes", "Gestion des colis internet").PerformClick();
            SendColis Envoi = Ouverte<SendColis>();
            Browse.Browse ListeColis = Champ<Browse.Browse>(Envoi, "browseColis");
            Assert.True(FenetresDeTest.Pump(() => Ligne(ListeColis, NoColis) >= 0 && !FenetresDeTest.Lit(ListeColis)), "parcel listed");
            ListeColis.Selected = Ligne(ListeColis, NoColis);
            if (Bon)
            {
                string Erreur;
                Assert.True(FenetresDeTest.PdfDeLApercu(() => Champ<Button>(Envoi, "vButtonBL").PerformClick(), out Erreur) != null && Erreur == "", Erreur);
            }
            Button Envoyer = Champ<Button>(Envoi, "vButtonEnvoyer");
            Assert.True(Envoyer.Enabled, "Envoyer");
            if (Parametre.CurrentUser.Params.GetBool("AutoGenerateFacture"))
            {
                string Erreur;
                Assert.True(FenetresDeTest.PdfDeLApercu(Envoyer.PerformClick, out Erreur) != null && Erreur == "", "invoice " + Erreur);
            }
            else Envoyer.PerformClick();
            Assert.True(FenetresDeTest.Pump(() => Lire("SELECT etat FROM si_entcdecli WHERE no_si_entcdecli = @c", "@c", NoCde) == Etat, 30000), "order state " + Etat);
            Assert.True(FenetresDeTest.Pump(() => Ligne(ListeColis, NoColis) < 0 && !FenetresDeTest.Lit(ListeColis)), "parcel sent");
            Envoi.Close();
        }

        /// <summary>
        /// The demo order of the first demo site (2 of its 3 articles to send, its parcel DEMO-1 holding 1, ready to send) as the demo
        /// has it, paid by a payment of the test's own so that a parcel can be made: the sales of its parcels and their stock taken back.
        /// </summary>
        private static void CommandeAuColisDeDemo()
        {
            Executer("CREATE TEMP TABLE ventes AS SELECT no_ligvte FROM si_colis WHERE no_si_entcdecli = 91750400 AND no_ligvte IS NOT NULL; " +
                "UPDATE article AS a SET qvt = a.qvt - v.qt FROM (SELECT no_article, SUM(qt_vte) AS qt FROM detvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes) AND maj = 2 GROUP BY no_article) AS v WHERE a.no_article = v.no_article; " +
                "DELETE FROM detvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); DELETE FROM modreg WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); " +
                "UPDATE si_colis SET no_ligvte = NULL, date_envoi = NULL WHERE no_si_entcdecli = 91750400; DELETE FROM ligvte WHERE no_ligvte IN (SELECT no_ligvte FROM ventes); DROP TABLE ventes; " +
                "DELETE FROM entvte AS e WHERE e.caisse = 9 AND NOT EXISTS (SELECT 1 FROM ligvte AS l WHERE l.no_entvte = e.no_entvte); " +
                "DELETE FROM si_colisdet WHERE no_si_colis IN (SELECT no_si_colis FROM si_colis WHERE no_si_entcdecli = 91750400 AND no_si_colis <> 91750400); " +
                "DELETE FROM si_colis WHERE no_si_entcdecli = 91750400 AND no_si_colis <> 91750400; DELETE FROM si_modreg WHERE no_si_entcdecli = 91750400; " +
                "UPDATE si_entcdecli SET etat = 10 WHERE no_si_entcdecli = 91750400; UPDATE si_detcdecli SET qte_exp = 1 WHERE no_si_detcdecli = 91750400");
        }

        [Fact]
        public void TheDemoParcelSentAfterItsDeliveryNoteIsSoldAndTheWindowAnswersAfter()
        {
            CommandeAuColisDeDemo();
            Executer("INSERT INTO si_modreg (no_si_modreg, no_si_entcdecli, no_reglement, date_reg, rg, prisencompte) VALUES (91750401, 91750400, 1654784, '2026-01-05 10:00:00', 60, 1)");
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    // The editions', the sales' and the web orders' settings (stock updated, invoice on sending) and the fonts, as after the login
                    BehindLicence.ReglagesDuLogin(new VReport.ParametresPlugin(), new Ventes.PluginParametrage(), new sydaZo.Importation.PluginImport());
                    VReport.Renderer.PolicesDejaVu.Installe();
                    // « Bon livraison » on DEMO-1, then « Envoyer » (its invoice shown): its sale, the deposit it takes back and the stock; the list read again after
                    Envoie(Menu, 91750400, "91750400", "30", true);
                    Assert.Equal("30.0000 393216", Lire("SELECT string_agg(m.rg || ' ' || m.no_reglement, ', ' ORDER BY m.rg) FROM si_colis AS c JOIN modreg AS m ON m.no_ligvte = c.no_ligvte WHERE c.no_si_colis = 91750400"));
                    Assert.Equal("4 1", Lire("SELECT stock || ' ' || qvt FROM article WHERE no_article = 91750400"));
                });
            }
            finally { CommandeAuColisDeDemo(); }
        }

        [Fact]
        public void TheDemoOrdersTwoParcelsSentOneAfterTheOtherAreSoldUnderTwoNumbersAndTheSecondCompletesTheOrder()
        {
            CommandeAuColisDeDemo();
            Executer("INSERT INTO si_modreg (no_si_modreg, no_si_entcdecli, no_reglement, date_reg, rg, prisencompte) VALUES (91750401, 91750400, 1654784, '2026-01-05 10:00:00', 60, 1)");
            // A shipping charge (paid with the articles), its carrier's sub-family (« frais de port ») in the demo's 20 % group
            Executer("UPDATE si_entcdecli SET frais_de_port = 5.90 WHERE no_si_entcdecli = 91750400; UPDATE si_modreg SET rg = 65.90 WHERE no_si_modreg = 91750401; UPDATE sous_famille SET no_groupe_taxe = 180224 WHERE no_sous_famille = 91750400");
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    // DEMO-1 sent: 1 article of the 2 left, the order partly sent; its sale holds the charge, taxed as its articles
                    Envoie(Menu, 91750400, "91750400", "30");
                    Assert.Equal("30.0000 1.2000;5.9000 1.2000", Lire("SELECT string_agg(d.pvt || ' ' || d.taxe1, ';' ORDER BY d.pvt DESC) FROM si_colis AS c JOIN detvte AS d ON d.no_ligvte = c.no_ligvte WHERE c.no_si_colis = 91750400"));
                    // A parcel of the last article, made from the order's window
                    Entree(Menu, "Ventes", "Gestion des commandes internet").PerformClick();
                    ListeCdeInternet Liste = Ouverte<ListeCdeInternet>();
                    TabControl Onglets = Champ<TabControl>(Liste, "vTabControlCdes");
                    Onglets.SelectedTab = Onglets.TabPages.Cast<TabPage>().Single(t => t.Name == "vTabPageToutes");
                    Browse.Browse Commandes = Champ<Browse.Browse>(Liste, "browseCdes");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, 91750400) >= 0 && !FenetresDeTest.Lit(Commandes)), "order listed");
                    Commandes.Selected = Ligne(Commandes, 91750400);
                    Champ<Button>(Liste, "vButtonGerer").PerformClick();
                    Listes.ListeAvecBouton Details;
                    PrepareColis Colis = NouveauColis(out Details);
                    Champ<NumericUpDown>(Colis, "vNumericUpDownQte").Value = 1;
                    Champ<Button>(Colis, "vButtonQte").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Convert.ToString(Details.Items[0].data[3].donnee) == "1"), "in the parcel");
                    Champ<Button>(Colis, "vButtonValider").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Colis.IsDisposed, 20000), "order reloaded");
                    string Second = Lire("SELECT no_si_colis FROM si_colis WHERE no_si_entcdecli = 91750400 AND no_si_colis <> 91750400");
                    // Sent: nothing left to send, the order is done (its mail the shipment's, not the partial one's)
                    Envoie(Menu, 91750400, Second, "40");
                    // Two sales, each under its own number in the web site's till (so two invoice numbers)
                    Assert.Equal("2 2", Lire("SELECT count(DISTINCT l.n_debit) || ' ' || count(*) FILTER (WHERE l.n_debit >> 14 > 0) FROM si_colis AS c JOIN ligvte AS l ON l.no_ligvte = c.no_ligvte WHERE c.no_si_entcdecli = 91750400"));
                });
            }
            finally
            {
                Executer("UPDATE si_entcdecli SET frais_de_port = 0 WHERE no_si_entcdecli = 91750400; UPDATE sous_famille SET no_groupe_taxe = NULL WHERE no_sous_famille = 91750400");
                CommandeAuColisDeDemo();
            }
        }

        [Fact]
        public void AChequeAddedToAWebOrderIsSavedWithItsSale()
        {
            CommandeDeDemo();
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    Entree(Menu, "Ventes", "Gestion des commandes internet").PerformClick();
                    ListeCdeInternet Liste = Ouverte<ListeCdeInternet>();
                    Browse.Browse Commandes = Champ<Browse.Browse>(Liste, "browseCdes");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Commandes, Commande) >= 0 && !FenetresDeTest.Lit(Commandes)), "order listed");
                    Commandes.Selected = Ligne(Commandes, Commande);
                    Champ<Button>(Liste, "vButtonGerer").PerformClick();
                    PrepareCde Preparation = Ouverte<PrepareCde>();
                    Button Nouveau = Champ<Button>(Preparation, "vButtonNewRegl");
                    Assert.True(FenetresDeTest.Pump(() => Champ<Listes.ListeAvecBouton>(Preparation, "browseCde").Items.Count == 1 && Nouveau.Enabled), "order loaded");
                    Nouveau.PerformClick();

                    // A cheque of 15.00 on the paid order: the window asks whether to take more than is owed
                    AddReglement Reglement = Ouverte<AddReglement>();
                    Champ<AvTextBox.AvRechFile>(Reglement, "avRechFileRegl").Choix = "32768";
                    Button Valider = Champ<Button>(Reglement, "vButtonValider");
                    Assert.True(FenetresDeTest.Pump(() => Valider.Enabled), "payment kind read");
                    Champ<NumericUpDown>(Reglement, "vNumericUpDownMontant").Value = 15;
                    string Question = null;
                    using (Timer Reponse = new Timer { Interval = 50 })
                    {
                        Reponse.Tick += delegate
                        {
                            Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                            if (Boite == null) return;
                            Question = Boite.Text;
                            Boite.DialogResult = DialogResult.Yes;
                        };
                        Reponse.Start();
                        Valider.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Reglement.IsDisposed, 20000), "payment saved");
                    }
                    Assert.Equal("Attention", Question);
                    // The order's payments and its sale: the cheque, taken as a deposit
                    Assert.Equal("15.0000 32768", Lire("SELECT rg || ' ' || no_reglement FROM si_modreg WHERE no_si_entcdecli = @c AND no_si_modreg <> @c", "@c", Commande));
                    Assert.Equal("-15.0000 376832, 15.0000 32768", Lire("SELECT string_agg(m.rg || ' ' || m.no_reglement, ', ' ORDER BY m.rg) FROM ligvte AS l JOIN modreg AS m ON m.no_ligvte = l.no_ligvte " +
                        "WHERE l.libelle = 'Acompte commande internet n°0260000000016'"));
                });
            }
            finally { CommandeDeDemo(); }
        }

        const long Site = 16384L * 16;

        private static WebsiteModif FicheSite()
        {
            WebsiteModif Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("WebsiteModif", true)).OfType<WebsiteModif>().FirstOrDefault()) != null), "site record");
            return Fiche;
        }

        [Fact]
        public void AWebSiteOfTheListOpensInItsRecordAndItsChangesAreSaved()
        {
            const string Remettre = "UPDATE si_site SET description = 'la boutique en ligne', flags = 0, lang_iso = 'fr', contact_mail = 'web@demonstration.test' WHERE no_si_site = @s";
            Executer(Remettre, "@s", Site);
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    Entree(Menu, "Base de travail", "Sites Internet", "Gestion des sites Internet").PerformClick();
                    WebsitesList Liste = Ouverte<WebsitesList>();
                    Browse.Browse Sites = Champ<Browse.Browse>(Liste, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Sites, Site) >= 0 && !FenetresDeTest.Lit(Sites)), "site listed");
                    // Opened from the menu, not to pick one: its buttons whole in the window, and a double click on the site opens its record
                    foreach (string Bouton in new[] { "vButtonCreate", "vButtonModify", "vButtonDelete", "vButtonClose" })
                        Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Champ<Button>(Liste, Bouton)) && Liste.ClientRectangle.Contains(Champ<Button>(Liste, Bouton).Bounds)
                            && !Champ<Control>(Liste, "vTabControl").Bounds.IntersectsWith(Champ<Button>(Liste, Bouton).Bounds)), Bouton);
                    Assert.False(Champ<Button>(Liste, "vButtonSelect").Visible);
                    Sites.Selected = Ligne(Sites, Site);
                    typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Sites, new object[] { EventArgs.Empty });

                    // The stored site, its language among them
                    WebsiteModif Fiche = FicheSite();
                    Assert.True(FenetresDeTest.Pump(() => Champ<TextBox>(Fiche, "vTextBoxNomSite").Text == "Boutique du web"), "site loaded");
                    Assert.Equal(CodeISO.fr, Champ<ComboBox>(Fiche, "avComboBoxEnumCodeIso").SelectedItem);
                    Assert.False(Champ<CheckBox>(Fiche, "vCheckBoxMails").Checked);

                    // Mails on, another description and language: saved as the site's flags and fields
                    Champ<CheckBox>(Fiche, "vCheckBoxMails").Checked = true;
                    Champ<TextBox>(Fiche, "vTextBoxDesc").Text = "Les Nouveautés";
                    Champ<ComboBox>(Fiche, "avComboBoxEnumCodeIso").SelectedItem = CodeISO.en;
                    Champ<TextBox>(Fiche, "schemaTextBoxContactEmail").Text = "contact@boutique.test";
                    // The record stays open after saving: closed by the save, the window asks about unsaved changes
                    Fiche.CloseWindowAfterSave = false;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    Assert.True(FenetresDeTest.Pump(() => Lire("SELECT flags || ';' || description || ';' || lang_iso || ';' || contact_mail FROM si_site WHERE no_si_site = @s", "@s", Site) == "1;les nouveautés;en;contact@boutique.test"), "stored");
                    Assert.Equal("contact@boutique.test", Champ<TextBox>(Fiche, "schemaTextBoxContactEmail").Text);
                    Assert.False(Fiche.ContainHasBeenModified());
                });
            }
            finally { Executer(Remettre, "@s", Site); }
        }
        [Fact]
        public void AWebSiteSavedWithThePreparerAsItsSellerKeepsItOnReopening()
        {
            const string Remettre = "UPDATE si_site SET flags = 0, no_vendeur = 91750400 WHERE no_si_site = @s";
            try
            {
                BackOffice((Principale, Menu) => EntreesDeMenuTests.SansErreur(() =>
                {
                    Entree(Menu, "Base de travail", "Sites Internet", "Gestion des sites Internet").PerformClick();
                    WebsitesList Liste = Ouverte<WebsitesList>();
                    Browse.Browse Sites = Champ<Browse.Browse>(Liste, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Sites, Site) >= 0 && !FenetresDeTest.Lit(Sites)), "site listed");
                    Func<WebsiteModif> Ouvre = () =>
                    {
                        Sites.Selected = Ligne(Sites, Site);
                        Champ<Button>(Liste, "vButtonModify").PerformClick();
                        WebsiteModif Lue = FicheSite();
                        Assert.True(FenetresDeTest.Pump(() => Champ<TextBox>(Lue, "vTextBoxNomSite").Text == "Boutique du web"), "site loaded");
                        return Lue;
                    };
                    Action<WebsiteModif> Valide = Fiche =>
                    {
                        Form Fenetre = Fiche.FindForm();
                        Champ<Button>(Fenetre, "vButtonOk").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed, 20000), "saved");
                    };
                    // « Le préparateur est le vendeur » ticked (the seller emptied and greyed), « Valider »: saved, the window closed
                    WebsiteModif Premiere = Ouvre();
                    Champ<CheckBox>(Premiere, "vCheckBoxPreparateur").Checked = true;
                    Valide(Premiere);
                    // Reopened ticked, and saved again
                    WebsiteModif Seconde = Ouvre();
                    Assert.True(Champ<CheckBox>(Seconde, "vCheckBoxPreparateur").Checked);
                    Valide(Seconde);
                    Assert.Equal("8 -", Lire("SELECT flags || ' ' || coalesce(no_vendeur::text, '-') FROM si_site WHERE no_si_site = @s", "@s", Site));
                }));
            }
            finally { Executer(Remettre, "@s", Site); }
        }

        [Fact]
        public void AWebSiteClosesWithoutAskingUntilSomethingIsTyped()
        {
            BackOffice((Principale, Menu) =>
            {
                Entree(Menu, "Base de travail", "Sites Internet", "Gestion des sites Internet").PerformClick();
                WebsitesList Liste = Ouverte<WebsitesList>();
                Browse.Browse Sites = Champ<Browse.Browse>(Liste, "browse");
                Assert.True(FenetresDeTest.Pump(() => Ligne(Sites, Site) >= 0), "site listed");
                Func<WebsiteModif> Ouvre = () =>
                {
                    Sites.Selected = Ligne(Sites, Site);
                    Champ<Button>(Liste, "vButtonModify").PerformClick();
                    WebsiteModif Fiche = FicheSite();
                    Assert.True(FenetresDeTest.Pump(() => Champ<TextBox>(Fiche, "vTextBoxNomSite").Text == "Boutique du web"), "site loaded");
                    FenetresDeTest.Pump(500);
                    return Fiche;
                };
                Assert.False(FermetureTests.FermeEnDemandant(Ouvre().FindForm()), "asked with nothing typed");
                WebsiteModif Modifiee = Ouvre();
                Champ<TextBox>(Modifiee, "vTextBoxDesc").Text = "une autre description";
                Assert.True(FermetureTests.FermeEnDemandant(Modifiee.FindForm()), "did not ask once changed");
                Liste.Close();
            });
        }

        [Fact]
        public void ANewWebSiteWithoutItsNamesTextsAndContactIsRefusedOnEachOfThem()
        {
            BackOffice((Principale, Menu) =>
            {
                Entree(Menu, "Base de travail", "Sites Internet", "Gestion des sites Internet").PerformClick();
                Champ<Button>(Ouverte<WebsitesList>(), "vButtonCreate").PerformClick();
                WebsiteModif Fiche = FicheSite();
                string Compte = Lire("SELECT count(*) FROM si_site");
                Fiche.SaveData();
                FenetresDeTest.Pump(500);
                Assert.False(Fiche.GetIfRecordValidated());
                // Every required field is marked at once: the names, texts and contact, and the four choices that must exist
                System.Reflection.FieldInfo Controle = typeof(VCtrlHotSpot).GetField("FormControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Assert.Equal(new[] { "avRechFileMagRef", "avRechFileTCarte", "avRechFileTemplate", "avRechFileVendeur", "schemaTextBoxContactEmail", "schemaTextBoxTitreSite", "vTextBoxDesc", "vTextBoxKeywords", "vTextBoxNomSite" },
                    Application.OpenForms.OfType<VCtrlHotSpot>().Select(h => ((Control)Controle.GetValue(h)).Name).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal(Compte, Lire("SELECT count(*) FROM si_site"));
            });
        }
    

        [Fact]
        public void AReviewDeletedFromItsListIsNoLongerListed()
        {
            // claire bernard's review of the shirt CH100 on the demo site
            const long Avis = 990089001L;
            Executer("DELETE FROM si_userrating WHERE no_si_userrating = @n; INSERT INTO si_userrating (no_si_userrating, no_si_site, no_modele, no_membre, date_rating, rate, libelle, avis, published) " +
                "VALUES (@n, 16384, 327680, 14745601, '2026-12-01 10:00:00', 2, 'trop petite', 'taille petit', 1)", "@n", Avis);
            try
            {
                BackOffice((Principale, Menu) =>
                {
                    Entree(Menu, "Ventes", "Gestion des commentaires internet").PerformClick();
                    ListeUserRating Liste = Ouverte<ListeUserRating>();
                    Browse.Browse Avis_ = Champ<Browse.Browse>(Liste, "browse");
                    Func<int> Ligne = () => Enumerable.Range(0, Avis_.Items.Count).Where(i => Convert.ToInt64(Avis_.GetChampDeReference(i)) == Avis).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0), "listed");
                    Avis_.Selected = Ligne();
                    // « Supprimer », confirmed
                    System.Collections.Generic.List<string> Vus = new System.Collections.Generic.List<string>();
                    logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Vus) Vus.Add("erreur : " + Entry.Message); };
                    Timer Guet = new Timer { Interval = 100 };
                    Guet.Tick += (s, e) =>
                    {
                        foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                            Boite.DialogResult = DialogResult.Yes;
                    };
                    logger.RensarenLogs.logs.NewLogError += Journal;
                    Guet.Start();
                    try
                    {
                        Champ<Button>(Liste, "vButtonDelete").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Lire("SELECT quarantaine FROM si_userrating WHERE no_si_userrating = @n", "@n", Avis) != "0"), "deleted");
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Avis_) && Ligne() < 0), "still listed");
                    }
                    finally { Guet.Dispose(); logger.RensarenLogs.logs.NewLogError -= Journal; }
                    Assert.Empty(Vus);
                });
            }
            finally
            {
                Executer("DELETE FROM si_userrating WHERE no_si_userrating = @n", "@n", Avis);
            }
        }
    }
}
