using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventaires;
using LienSGBDM;
using Listes;
using ObnoTor;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 035's plug-in as the program loads it, behind the login of the demo profile « inventoriste »: its menu
    /// entry Stock › Inventaires lists the demo inventory (3_demo.sql, 278528: a shirt in S and M, 4 and 6 in
    /// stock, prepared, nothing counted yet), which opens its entry window.
    /// </summary>
    [Collection("Fenêtres")]
    public class InventairesTests
    {
        const long Inventaire = 278528, ArticleS = 278528, ArticleM = 278529, Ch100 = 327680, Ch100L = 360448;

        /// <summary>The list opened by the plug-in's menu entry, as formRensaren registers the plug-in after the login.</summary>
        private static ListeInventaires OuvreLaListe()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new Inventaires.PlugInfos(), "&Stock|&Inventaires");
            Assert.Equal(typeof(ListeInventaires), Entree.CallEntry);
            Entree.Launch();
            ListeInventaires Liste = Application.OpenForms.OfType<ListeInventaires>().Single();
            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
            Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire) >= 0));
            Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Lignes)));
            return Liste;
        }

        private static int Ligne(Browse.Browse Liste, long Reference)
        {
            return Enumerable.Range(0, Liste.Items.Count).Where(i => Convert.ToInt64(Liste.GetChampDeReference(i)) == Reference).DefaultIfEmpty(-1).First();
        }

        /// <summary>The entry window of the demo inventory, opened as the list's modify button opens it.</summary>
        private static Form OuvreLaSaisie(ListeInventaires Liste, long Reference = Inventaire)
        {
            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
            Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Reference) >= 0));
            Lignes.Selected = Ligne(Lignes, Reference);
            Champ<Button>(Liste, "vButtonTemplateModif").PerformClick();
            Form Saisie = null;
            Assert.True(FenetresDeTest.Pump(() => (Saisie = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "Inventaires.SaisieInventaire")) != null));
            return Saisie;
        }

        [Fact]
        public void TheMenuEntryListsTheDemoInventoryAndOpensItsEntryWindow()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A second model in the inventory, CH100 bleu, which has no photo sequence (as most models)
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO invcritmod (no_invcritmod, no_invent, no_critmod) VALUES (278529, @i, 327680)", "i", Inventaire);
                try
                {
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        // No error on the way, nor on a click on each of its models (most have no photo sequence)
                        EntreesDeMenuTests.SansErreur(() =>
                        {
                            ListeInventaires Liste = OuvreLaListe();
                            // its date as the list draws it
                            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
                            BColumnHeader Date = Champ<BColumnHeader>(Liste, "browseColumnHeaderDate");
                            Assert.Equal(BListView.ReturnDate(new DateTime(2026, 6, 30)), Lignes.Items[Ligne(Lignes, Inventaire)].data[Date.Index].formatText(Date));
                            Form Saisie = OuvreLaSaisie(Liste);
                            Assert.Equal("Modification de l'inventaire «inventaire des chemises»", Saisie.Text);
                            Browse.Browse Modeles = Champ<Browse.Browse>(Saisie, "browseListArticle");
                            Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 1 && !FenetresDeTest.Lit(Modeles)));
                            for (int i = 0; i < Modeles.Items.Count; i++)
                            {
                                Modeles.Selected = i;
                                Modeles.AnnounceNewSelection();
                                FenetresDeTest.Pump(100);
                            }
                        });
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM invcritmod WHERE no_invcritmod = 278529");
                }
            }
        }

        /// <summary>The demo inventory's entry window on a model (its shirt unless told): the count grid of the model, once loaded with a barcode of its.</summary>
        private static BListView GrilleDeComptage(Form Saisie, string Grille, string Onglet, long Modele = 278528, string Code = "2027852800013")
        {
            TabControl Onglets = Champ<TabControl>(Saisie, "vTabControl2");
            Onglets.SelectedTab = Champ<TabPage>(Saisie, Onglet);
            Browse.Browse Modeles = Champ<Browse.Browse>(Saisie, "browseListArticle");
            Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0));
            // a model picked once the window's input is back, as a user picks it: a save reads its model again meanwhile
            Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Saisie, "vButtonAjust").CanSelect));
            Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).Single(i => Convert.ToInt64(Modeles.GetChampDeReference(i)) == Modele);
            Modeles.AnnounceNewSelection();
            BListView Liste = Champ<BListView>(Champ<ListeSaisieDirecte>(Saisie, Grille), "listeSaisie");
            // the model's sizes, not those of the model the window showed before
            Assert.True(FenetresDeTest.Pump(() => Liste.Items.ListTree != null && Liste.Items.ListTree.Cast<BListViewItem>().Any(l => l.Tag != null && l.data.Any(d => (d.Tag as ListeSaisieDirecte.SaisieDirecteInfos)?.Code_barres == Code))));
            // its sizes' columns shown under their label, the others hidden with no width (under Mono, X gives a hidden one its width back)
            FenetresDeTest.Pump(300);
            Assert.Empty(Liste.Columns.Cast<BColumnHeader>().Where(c => c.Index > 1 && (c.Tag == null) != (c.Width == 0)).Select(c => c.Index + " " + c.Text));
            return Liste;
        }

        /// <summary>Enters a value in the demo store's editable row, in the cell of a barcode, as typed in the grid and validated; false when refused.</summary>
        private static bool Saisit(BListView Liste, string Code, int Valeur)
        {
            var Case = (from l in Enumerable.Range(0, Liste.Items.Count) where Equals(Liste.Items[l].Tag, true)
                        from c in Enumerable.Range(2, Liste.Columns.Count - 2)
                        let Infos = Liste.Items[l].data[c].Tag as ListeSaisieDirecte.SaisieDirecteInfos
                        where Infos != null && Infos.Code_barres == Code && Infos.No_Magasin == "16384"
                        select new { Ligne = l, Colonne = c }).Single();
            int Ligne = Case.Ligne, Colonne = Case.Colonne;
            Liste.EditCase(Ligne, Colonne);
            Assert.True(Liste.CaseEditActivate);
            FenetresDeTest.Pump(300);
            Liste.ControlSaisies[1].Donnee = Valeur;
            // ValidetedEdit answers true when the entry is refused
            return !(bool)typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Liste, new object[] { EventArgsEdit.SensValidation.Aucun });
        }

        /// <summary>« Ajustements auto. » of the entry window, validated; the windows then closed.</summary>
        private static void Ajuste(Form Saisie)
        {
            // the window blocks its input while it reads its lists
            Button Ajuster = Champ<Button>(Saisie, "vButtonAjust");
            Assert.True(FenetresDeTest.Pump(() => Ajuster.CanSelect));
            Ajuster.PerformClick();
            AjustementsAuto Ajustements = null;
            Assert.True(FenetresDeTest.Pump(() => (Ajustements = Application.OpenForms.OfType<AjustementsAuto>().FirstOrDefault()) != null));
            Champ<Button>(Ajustements, "vButtonTemplateOK").PerformClick();
            Assert.True(FenetresDeTest.Pump(() => Ajustements.IsDisposed || !Ajustements.Visible, 20000));
            foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                Ouverte.Close();
        }

        private static long Qsi(BehindLicence.Service Service, long Article)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qsi FROM invarticle WHERE no_invent = @i AND no_article = @a", "i", Inventaire, "a", Article));
        }

        [Fact]
        public void ACountEnteredForASizeIsSavedIntoTheInventory()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        Form Saisie = OuvreLaSaisie(OuvreLaListe());
                        BListView Grille = GrilleDeComptage(Saisie, "listeSaisieDirecte1", "vTabPageSaisie");
                        // The stock as the grid draws it, in the demo store: 10 in all, 4 S and 6 M
                        Assert.Contains("10|4|6", Grille.Items.ListTree.Cast<BListViewItem>().Where(l => Equals(l.data[0].donnee, "Quantité en stock")).Select(l => string.Join("|",
                            Grille.Columns.Cast<BColumnHeader>().Where(c => c.Index > 0).OrderBy(c => c.Index).Select(c => l.data[c.Index].formatText(c)).Where(t => t != ""))));
                        // A negative count is refused, nothing to save; then 3 S counted
                        Assert.False(Saisit(Grille, "2027852800013", -2));
                        Assert.False(Champ<ListeSaisieDirecte>(Saisie, "listeSaisieDirecte1").NeedSaving());
                        Assert.True(Saisit(Grille, "2027852800013", 3));
                        // Its apply button: the count goes to the inventory's barcode file, which the service applies
                        Champ<Button>(Champ<ListeSaisieDirecte>(Saisie, "listeSaisieDirecte1"), "vButtonApply").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Qsi(Service, ArticleS) != 0, 20000));
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                    Assert.Equal(3L, Qsi(Service, ArticleS));
                    Assert.Equal(0L, Qsi(Service, ArticleM));
                    Assert.Equal(3L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT tqsi FROM invent WHERE no_invent = @i", "i", Inventaire)));
                    Assert.Equal(3L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(c.qte_d) FROM invcode c JOIN entinvbar e ON e.no_entinvbar = c.no_entinvbar WHERE e.no_invent = @i AND c.code = '2027852800013'", "i", Inventaire)));
                }
                finally
                {
                    Remet(Service);
                }
            }
        }

        [Fact]
        public void AutomaticAdjustmentsWriteTheCountedDifferenceAsAStockMovement()
        {
            TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    // Counted: 3 S of the 4 in stock, the 6 M
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE invarticle SET qsi = 3 WHERE no_invarticle = @s; UPDATE invarticle SET qsi = 6 WHERE no_invarticle = @m", "s", ArticleS, "m", ArticleM);
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    // The user's settings: the demo store's default collection, which the movements take
                    BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                    FenetresDeTest.Run(() =>
                    {
                        Ajuste(OuvreLaSaisie(OuvreLaListe()));
                    });
                    // One inventory movement of the store, linked to the inventory: -1 S, nothing for M
                    Assert.Equal("16384|278528|-1|inventaire des chemises", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT string_agg(e.no_magasin || '|' || d.no_article || '|' || d.qt_liv || '|' || e.libelle, ';') FROM entmvt e JOIN ligmvt l ON l.no_entmvt = e.no_entmvt " +
                        "JOIN detmvt d ON d.no_ligmvt = l.no_ligmvt WHERE e.flag_type = @t AND e.entmulti = (SELECT e2.entmulti FROM entmvt e2 JOIN invent i ON i.no_entmvt = e2.no_entmvt WHERE i.no_invent = @i)",
                        "t", (int)DalvaFen.TypeMvt.Inventaire, "i", Inventaire)));
                    // The stock the inventory compares with now holds the adjustment
                    Assert.Equal(3L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qsr FROM invarticle WHERE no_invarticle = @s", "s", ArticleS)));
                    Assert.Equal(6L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qsr FROM invarticle WHERE no_invarticle = @m", "m", ArticleM)));
                }
                finally
                {
                    Parametre.CurrentUser.Params = Avant;
                    Remet(Service);
                }
            }
        }

        [Fact]
        public void APreparationLeftMoreThanThreeHoursIsLockedAloneInTheList()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    // Two preparations of the test's own: one last changed five hours ago, one an hour ago
                    BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO invent (no_invent, no_monnaies, libelle, date, date_derniere_prepa, state) VALUES " +
                        "(@a, 16384, 'préparation abandonnée', now(), now() - interval '5 hours', 1), (@b, 16384, 'préparation en cours', now(), now() - interval '1 hour', 1)",
                        "a", Inventaire + 1, "b", Inventaire + 2);
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        ListeInventaires Liste = OuvreLaListe();
                        Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
                        // Both under « En cours », the tab the list opens on
                        Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire + 2) >= 0 && Ligne(Lignes, Inventaire + 1) >= 0));
                        Assert.Equal(1, Convert.ToInt32(Lignes.GetCustomData(Ligne(Lignes, Inventaire + 1), 2)));
                        Assert.Equal(0, Convert.ToInt32(Lignes.GetCustomData(Ligne(Lignes, Inventaire + 2), 2)));
                        Assert.Equal(0, Convert.ToInt32(Lignes.GetCustomData(Ligne(Lignes, Inventaire), 2)));
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM invent WHERE no_invent IN (@a, @b)", "a", Inventaire + 1, "b", Inventaire + 2);
                }
            }
        }

        [Fact]
        public void AnInventoryOfTheDemoStoreIsPreparedThenCounted()
        {
            // The plug-ins the service loads at start (MisaTia.Main): the preparation is its task
            PluginManager.DefaultManager.LookForPlugins(System.IO.Path.GetDirectoryName(typeof(RepDaemon.RepDaemon).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
            TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        // Créer: the preparation window, its store chosen in « Données concernées »
                        ListeInventaires Liste = OuvreLaListe();
                        Champ<Button>(Liste, "vButtonTemplateCreate").PerformClick();
                        Preparation Prepa = null;
                        Assert.True(FenetresDeTest.Pump(() => (Prepa = Application.OpenForms.OfType<Preparation>().FirstOrDefault()) != null));
                        InvPreparationCtrl Ctrl = Champ<InvPreparationCtrl>(Prepa, "invPreparationCtrl1");
                        Champ<TextBox>(Ctrl, "vTextBox1").Text = "inventaire du magasin";
                        ExtractionWindow.FiltersControl Filtres = Champ<ExtractionWindow.FiltersControl>(Ctrl, "filtersControl1");
                        ListBox Categories = Champ<ListBox>(Filtres, "_Categories");
                        // (the window drawn, as a user sees it before choosing)
                        CheckedListBox Magasins = Champ<CheckedListBox>(Filtres, "_Elements");
                        Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Magasins)));
                        FenetresDeTest.Pump(500);
                        Categories.SelectedItem = Categories.Items.Cast<object>().Single(c => c.ToString() == "Magasins");
                        // Both stores (no filter: all) drawn ticked, as the screen shows them; then unticked
                        Assert.True(FenetresDeTest.Pump(() => Magasins.Items.Count == 2));
                        FenetresDeTest.Pump(500);
                        string Coche = Case(Magasins, 0);
                        Assert.Equal(Coche, Case(Magasins, 1));
                        Champ<Button>(Filtres, "_ToutDecocher").PerformClick();
                        FenetresDeTest.Pump(500);
                        Assert.NotEqual(Coche, Case(Magasins, 1));
                        Magasins.SetItemChecked(Magasins.Items.Cast<object>().ToList().FindIndex(m => m.ToString() == "magasin de démonstration"), true);
                        Champ<Button>(Prepa, "vButtonTemplateOK").PerformClick();
                        PreparationDemarree Notice = null;
                        Assert.True(FenetresDeTest.Pump(() => (Notice = Application.OpenForms.OfType<PreparationDemarree>().FirstOrDefault()) != null));
                        // The notice's button closes it, then the preparation window
                        Champ<Button>(Notice, "vButtonTemplate1").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Notice.IsDisposed && Prepa.IsDisposed), "preparation closed");
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                    // The service prepares it: the store's articles with their stock, ready to count
                    Assert.True(FenetresDeTest.Pump(() => Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM invent WHERE libelle = 'inventaire du magasin' AND state = 2")) == 1, 30000));
                    Assert.Equal("4|6", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(i.qsr::text, '|' ORDER BY i.no_article) FROM invarticle i JOIN invent e ON e.no_invent = i.no_invent " +
                        "WHERE e.libelle = 'inventaire du magasin' AND i.no_article IN (@s, @m)", "s", ArticleS, "m", ArticleM)));
                    long Nouvel = Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT no_invent FROM invent WHERE libelle = 'inventaire du magasin'"));
                    // Counted 3 S and 5 M, applied, then adjusted: the store's stock takes the counts
                    BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                    FenetresDeTest.Run(() =>
                    {
                        Form Saisie = OuvreLaSaisie(OuvreLaListe(), Nouvel);
                        BListView Grille = GrilleDeComptage(Saisie, "listeSaisieDirecte1", "vTabPageSaisie");
                        Assert.True(Saisit(Grille, "2027852800013", 3));
                        Assert.True(Saisit(Grille, "2027852800020", 5));
                        Champ<Button>(Champ<ListeSaisieDirecte>(Saisie, "listeSaisieDirecte1"), "vButtonApply").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qsi) FROM invarticle WHERE no_invent = @i", "i", Nouvel)) == 8, 20000));
                        // then 4 L of the ch100, by the barcode of its L
                        Grille = GrilleDeComptage(Saisie, "listeSaisieDirecte1", "vTabPageSaisie", Ch100, "2001474560036");
                        Assert.True(Saisit(Grille, "2001474560036", 4));
                        Champ<Button>(Champ<ListeSaisieDirecte>(Saisie, "listeSaisieDirecte1"), "vButtonApply").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qsi) FROM invarticle WHERE no_invent = @i", "i", Nouvel)) == 12, 20000));
                        Ajuste(Saisie);
                    });
                    // The inventory's stock movement of the store: -1 S, -1 M, -1 ch100 L; the stock the inventory compares with and the articles' stock hold the counts
                    Assert.Equal("278528|-1;278529|-1;360448|-1", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(d.no_article || '|' || d.qt_liv, ';' ORDER BY d.no_article) FROM entmvt e " +
                        "JOIN ligmvt l ON l.no_entmvt = e.no_entmvt JOIN detmvt d ON d.no_ligmvt = l.no_ligmvt WHERE e.libelle = 'inventaire du magasin' AND e.no_magasin = 16384 AND d.no_article IN (@s, @m, @l)", "s", ArticleS, "m", ArticleM, "l", Ch100L)));
                    Assert.Equal("3|5|4", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(qsr::text, '|' ORDER BY no_article) FROM invarticle WHERE no_invent = @i AND no_article IN (@s, @m, @l)", "i", Nouvel, "s", ArticleS, "m", ArticleM, "l", Ch100L)));
                    Assert.Equal("3|5|4", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(stock::text, '|' ORDER BY no_article) FROM article WHERE no_article IN (@s, @m, @l)", "s", ArticleS, "m", ArticleM, "l", Ch100L)));
                }
                finally
                {
                    Parametre.CurrentUser.Params = Avant;
                    BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE inv AS SELECT no_invent, no_entmvt FROM invent WHERE libelle = 'inventaire du magasin' UNION SELECT NULL, no_entmvt FROM entmvt WHERE libelle = 'inventaire du magasin'; UPDATE invent SET no_entmvt = NULL WHERE no_invent IN (SELECT no_invent FROM inv); " +
                        "DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM inv)); DELETE FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM inv); " +
                        "DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM inv); DELETE FROM invcode WHERE no_entinvbar IN (SELECT no_entinvbar FROM entinvbar WHERE no_invent IN (SELECT no_invent FROM inv)); " +
                        "DELETE FROM entinvbar WHERE no_invent IN (SELECT no_invent FROM inv); DELETE FROM invarticle WHERE no_invent IN (SELECT no_invent FROM inv); DELETE FROM invcritmod WHERE no_invent IN (SELECT no_invent FROM inv); " +
                        "DELETE FROM invent WHERE no_invent IN (SELECT no_invent FROM inv); DROP TABLE inv");
                }
            }
        }

        [Fact]
        public void APreparationWithItsLabelEmptiedIsRefused()
        {
            // The plug-ins the service loads at start: the preparation is its task
            PluginManager.DefaultManager.LookForPlugins(System.IO.Path.GetDirectoryName(typeof(RepDaemon.RepDaemon).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    BehindLicence.Login(Service, "inventoriste", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        Champ<Button>(OuvreLaListe(), "vButtonTemplateCreate").PerformClick();
                        Preparation Prepa = null;
                        Assert.True(FenetresDeTest.Pump(() => (Prepa = Application.OpenForms.OfType<Preparation>().FirstOrDefault()) != null && Prepa.Visible));
                        Champ<TextBox>(Champ<InvPreparationCtrl>(Prepa, "invPreparationCtrl1"), "vTextBox1").Text = "";
                        Champ<Button>(Prepa, "vButtonTemplateOK").PerformClick();
                        // the balloon on the label, and no preparation started: no notice, the window stays
                        Assert.False(FenetresDeTest.Pump(() => Application.OpenForms.OfType<PreparationDemarree>().Any(), 3000));
                        Assert.False(Prepa.IsDisposed);
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM invarticle WHERE no_invent IN (SELECT no_invent FROM invent WHERE libelle LIKE 'Inventaire du %'); " +
                        "DELETE FROM invcritmod WHERE no_invent IN (SELECT no_invent FROM invent WHERE libelle LIKE 'Inventaire du %'); DELETE FROM invent WHERE libelle LIKE 'Inventaire du %'");
                }
            }
        }

        [Fact]
        public void TheSelectionListStillChoosesAnInventoryAfterAVisitToAnotherTab()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "inventoriste", "demo");
                FenetresDeTest.Run(() =>
                {
                    // Opened in selection mode as a window of the program opens (ThemeForm.RunPlug)
                    BehindLicence.Principale();
                    ListeInventaires Liste = new ListeInventaires(true, "comptage.txt", "comptage.txt");
                    WindowsManager.Manager.Open(null, Liste);
                    Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire) >= 0 && !FenetresDeTest.Lit(Lignes)), "inventory listed");
                    // Every inventory, then the current ones again
                    TabControl Onglets = Champ<TabControl>(Liste, "vTabControl1");
                    Onglets.SelectedTab = Champ<TabPage>(Liste, "vTabPageAll");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire) >= 0 && !FenetresDeTest.Lit(Lignes)), "all listed");
                    Onglets.SelectedTab = Champ<TabPage>(Liste, "vTabPageCurrent");
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire) >= 0 && !FenetresDeTest.Lit(Lignes)), "current listed again");
                    Lignes.Selected = Ligne(Lignes, Inventaire);
                    Button Choisir = Champ<Button>(Liste, "vButtonSelect");
                    Assert.True(FenetresDeTest.Pump(() => Choisir.TopLevelControl == Liste && FenetresDeTest.EnVue(Choisir)), "« Sélectionner » in sight");
                    FenetresDeTest.Clic(Choisir);
                    Assert.True(FenetresDeTest.Pump(() => Liste.No_Inventaire != ""), "chosen");
                    Assert.Equal(Convert.ToString(Inventaire), Liste.No_Inventaire);
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
            }
        }

        /// <summary>The demo inventory back as it ships: nothing counted, no barcode file, no adjustment.</summary>
        private static void Remet(BehindLicence.Service Service)
        {
            BaseLocale.Executer(Service.Daemon.SqlPool,
                "DELETE FROM invcode WHERE no_entinvbar IN (SELECT no_entinvbar FROM entinvbar WHERE no_invent = @i); DELETE FROM entinvbar WHERE no_invent = @i; " +
                "CREATE TEMP TABLE mvt AS SELECT no_entmvt FROM entmvt WHERE flag_type = @t AND libelle = 'inventaire des chemises'; " +
                "DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt)); " +
                "DELETE FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); UPDATE invent SET no_entmvt = NULL WHERE no_invent = @i; " +
                "DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); DROP TABLE mvt; " +
                "UPDATE invarticle SET qsi = 0, qsr = qsb WHERE no_invent = @i", "i", Inventaire, "t", (int)DalvaFen.TypeMvt.Inventaire);
        }

        /// <summary>The pixels of an item's check box, as the screen shows the list</summary>
        static string Case(CheckedListBox Liste, int Item)
        {
            System.Drawing.Rectangle Zone = Liste.RectangleToScreen(Liste.GetItemRectangle(Item));
            using (System.Drawing.Bitmap Image = new System.Drawing.Bitmap(Zone.Height, Zone.Height))
            {
                using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Image))
                    G.CopyFromScreen(Zone.Location, System.Drawing.Point.Empty, Image.Size);
                return string.Join(",", Enumerable.Range(0, Image.Width * Image.Height).Select(i => Image.GetPixel(i % Image.Width, i / Image.Width).ToArgb()));
            }
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
