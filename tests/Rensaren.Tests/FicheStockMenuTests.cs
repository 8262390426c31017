using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FicheStock;
using LienSGBDM;
using Listes;
using ObnoTor;
using ObnoTor.FormFlottante;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 020's plug-in as the program loads it, behind the login: its menu entry Analyses › Fiche Stock
    /// opens the stock sheet with the tabs the plug-in adds to it; its codes tab lists the prices and opens the label window.
    /// </summary>
    [Collection("Fenêtres")]
    public class FicheStockMenuTests
    {
        [Fact]
        public void TheMenuEntryOpensTheStockSheetWithItsTabs()
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // A profile of the test's own that may consult the stock sheet and its purchase prices (CSTRights.Params_ReadFicheStock, PaFicheST)
            const long No = 700 * 16384L + 1;
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'fichestock', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,159,210,244', '', 16384);" + SupprimeSolde +
                // A markdown plan of the day as 026's window writes it: CH100 S at 29.90 in the demo store and the depot (the codes tab gives
                // the stores' average)
                "INSERT INTO soldeentete (no_soldeentete, libelle) VALUES (@n, 'soldes du test'); INSERT INTO soldemagasin (no_soldemagasin, " +
                "no_soldeentete, no_magasin, date1, date_fin) VALUES (@n, @n, 16384, CURRENT_DATE - 1, CURRENT_DATE + 1), (@n + 1, @n, 83574784, CURRENT_DATE - 1, CURRENT_DATE + 1); " +
                "INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, p1, pvs1) VALUES (@n, @n, 327680, 25, 29.90), (@n + 1, @n + 1, 376832, 25, 29.90)", "@n", No);
            try
            {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "fichestock", "demo");
                FenetresDeTest.Run(() =>
                {
                    Filters.FilterComponent.ReconstructBuildinCategories();
                    SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                    // As formRensaren after the login: the plug-in registered, the session's licence and rights given
                    PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new PlugInfos(), "&Analyses|&Fiche Stock");
                    Assert.Equal(typeof(FSMere), Entree.CallEntry);
                    Entree.Launch();
                    FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
                    ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName);
                    string[] Onglets = Conteneur.TabForms.Cast<TabForm>().Select(t => t.GetType().Name).ToArray();
                    foreach (string Nom in new[] { "GeneralMagasin", "Detail", "Commande", "Reception", "CodeArticle", "Transfert", "Vente", "PrixSolde", "Magasin", "Critere", "Ecoulement", "Lots", "VisioCdesClient" })
                        Assert.True(Onglets.Contains(Nom), Nom + " : " + string.Join(",", Onglets));

                    // The criteria tab of the demo model: its one criterion and its stock of 20 (8 S, 7 M, 5 L)
                    TabForm Criteres = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == "Critere");
                    Conteneur.SelectedIndex = Array.IndexOf(Onglets, "Critere");
                    Fiche.CurrentMagasin.Checked = true;
                    Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0), "models");
                    Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "327680");
                    Modeles.AnnounceNewSelection();
                    BListView Liste = Champ<BListView>(Criteres, "browse2");
                    Assert.True(FenetresDeTest.Pump(() => Liste.Columns.Cast<BColumnHeader>().Any(c => c.Text == "M")), "sizes");
                    FenetresDeTest.Pump(200);
                    BListViewItem Ligne = Liste.Items.Cast<BListViewItem>().Single();
                    Assert.Equal("bleu", Convert.ToString(Ligne.data[0].donnee));
                    decimal Stock = 0;
                    foreach (BColumnHeader Colonne in Liste.Columns)
                        if (Colonne.Tag != null && Ligne.data[Colonne.Index].donnee != null)
                            Stock += Convert.ToDecimal(Ligne.data[Colonne.Index].donnee);
                    Assert.Equal(20m, Stock);

                    // The codes tab: the model's sizes S, M and L, S marked down by the plan (returnsolde), M and L not
                    TabForm Codes = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == "CodeArticle");
                    Conteneur.SelectedIndex = Array.IndexOf(Onglets, "CodeArticle");
                    Modeles.AnnounceNewSelection();
                    BListView ListeCodes = Champ<BListView>(Codes, "browse2");
                    Assert.True(FenetresDeTest.Pump(() => ListeCodes.Items.Count == 3), ListeCodes.Items.Count + " codes");
                    int Solde = ListeCodes.Columns.Cast<BColumnHeader>().Single(c => c.Text == "P.V. soldé").Index;
                    Assert.Equal(new[] { 29.90m, 0m, 0m }, ListeCodes.Items.Cast<BListViewItem>().Select(l => Convert.ToDecimal(l.data[Solde].Donnees[0])));
                    // Each size's EAN 13 code in its branch, under its reference code
                    foreach (BListViewItem Taille in ListeCodes.Items.Cast<BListViewItem>().ToArray())
                        Taille.OpenTree();
                    int Code = ListeCodes.Columns.Cast<BColumnHeader>().Single(c => c.Text == "Code").Index;
                    Assert.Equal(new[] { "2001474560012", "2103276800003", "2001474560029", "2103440640008", "2001474560036" }, ListeCodes.Items.Cast<BListViewItem>().Select(l => Convert.ToString(l.data[Code].donnee)));
                    // Its purchase prices as drawn (the demo's 12 of S), with no error
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        foreach (string Prix in new[] { "P.A.H.T.", "P.C.F.H.T.", "PAMP" })
                        {
                            BColumnHeader Colonne = ListeCodes.Columns.Cast<BColumnHeader>().Single(c => c.Text == Prix);
                            Assert.Matches(@"(^|\D)12[.,]00(\D|$)", ListeCodes.Items[0].data[Colonne.Index].formatText(Colonne));
                        }
                        ListeCodes.Refresh();
                    }, "purchase prices");
                    // Its label button opens the label window on the size chosen
                    ListeCodes.Selected = 0;
                    Champ<Button>(Codes, "vButtonEtq").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Any()), "EditEtiquette");
                    Assert.Equal("ch100 S", Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Single().Controls["vLabelArticle"].Text);
                    // and, from a code in a size's branch, on that size too
                    Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Single().Close();
                    FenetresDeTest.Pump(200);
                    ListeCodes.Selected = 1;
                    Champ<Button>(Codes, "vButtonEtq").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Any()), "EditEtiquette of the branch");
                    Assert.Equal("ch100 S", Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Single().Controls["vLabelArticle"].Text);
                    // Each price under its header: the hidden columns (tariffs B-F, purchase prices) keep no width
                    Assert.Empty(ListeCodes.Columns.Cast<BColumnHeader>().Where(c => c.NonVisible && c.Width != 0).Select(c => c.Text));
                    // The receptions tab: its total line, its label « Total » under the store and the 25 received (10 S, 10 M, 5 L),
                    // drawn with no error; then the wheel over the model list
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        TabForm Receptions = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == "Reception");
                        Conteneur.SelectedIndex = Array.IndexOf(Onglets, "Reception");
                        Modeles.AnnounceNewSelection();
                        BListView ListeReceptions = Champ<BListView>(Receptions, "browse2");
                        Func<string, string> Total = Nom => ListeReceptions.Columns.Cast<BColumnHeader>().Where(c => c.Text == Nom).Select(c => ListeReceptions.donneeTotal.data[c.Index].formatText(c)).Single();
                        Assert.True(FenetresDeTest.Pump(() => ListeReceptions.Items.Count == 1 && !FenetresDeTest.Lit((ListeAvecBouton)ListeReceptions) && Total("S") != ""), "receptions " + ListeReceptions.Items.Count + " " + Total("S") + " " + Total("Total"));
                        Assert.Equal(new[] { "Total", "25", "10", "10", "5" }, new[] { "Magasins", "Total", "S", "M", "L" }.Select(Total));
                        ListeReceptions.Refresh();
                        // (a notch down, as Mono raises it: a plain MouseEventArgs) shows the next models when some are out of sight
                        int Premiere = Modeles.PremierVisible;
                        bool Cachees = Modeles.DernierVisible < Modeles.Items.Count - 1;
                        typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Modeles, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120) });
                        Assert.True(!Cachees || Modeles.PremierVisible > Premiere, "wheel " + Modeles.Items.Count + " " + Premiere + " " + Modeles.PremierVisible);
                    }, "receptions");
                    // Closed without an error (its lists' headers are no longer painted once gone)
                    Assert.Empty(FermetureTests.Erreurs(() =>
                    {
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                        FenetresDeTest.Pump(500);
                    }).Select(e => e.ToString()));
                });
            }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n;" + SupprimeSolde, "@n", No);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void TheAnalysesTabShowsTheDemoAnalysisForTheModelChosen()
        {
            // A profile of this test's own holding every right (the tab wants ApercuAnalyses)
            BaseSetupTests.Connecte(Service =>
            {
                Filters.FilterComponent.ReconstructBuildinCategories();
                SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                FenetresDeTest.EntreeDuMenu(new PlugInfos(), "&Analyses|&Fiche Stock").Launch();
                FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
                ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName);
                FicheStock.TabForms.Analyses Onglet = Conteneur.TabForms.OfType<FicheStock.TabForms.Analyses>().Single();
                Conteneur.SelectedIndex = Conteneur.TabForms.IndexOf(Onglet);
                Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0));
                Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "327680");
                Modeles.AnnounceNewSelection();

                // The demo analysis chosen in the tab's list: CH100's stock by size (S 8, M 7, L 5)
                MReportDesigner.Manager.CategoriseurAnalyses Analyses = (MReportDesigner.Manager.CategoriseurAnalyses)typeof(MReportDesigner.Manager.MiniReporterTab).GetField("categoriseurAnalyses1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Onglet);
                ListView Liste = Analyses.Controls.OfType<ListView>().Single();
                ListViewItem Demo = null;
                Assert.True(FenetresDeTest.Pump(() => (Demo = Liste.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "Stock par taille")) != null), "analysis listed");
                // Clicked
                Demo.Selected = true;
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Liste, new object[] { EventArgs.Empty });
                GraphStat.Statistique Graphique = (GraphStat.Statistique)typeof(MReportDesigner.Manager.MiniReporterTab).GetField("statistique1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Onglet);
                Func<string> Tailles = () => { lock (Graphique.Stat) return string.Join(" ", Graphique.Stat.Series.Cast<VReport.Graphs.TypeDonnees.Serie>().SelectMany(x => x).Select(d => d.Legende + "=" + d.Valeur.ToString("0"))); };
                Assert.True(FenetresDeTest.Pump(() => Tailles() == "S=8 M=7 L=5", 20000), "drawn: " + Tailles());
                Fiche.Close();
            }, 20 * 16384L + 41, "analysesfs");
        }

        [Fact]
        public void TheDetailTabShowsTheReceptionDatesOfAModelAndOpensOnOneWithout()
        {
            BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
            {
                // ch100 blanc (3_demo.sql, the inventory's model): 4 S and 6 M received on 1 June 2026
                TabForm Detail = Onglet("Detail", "278528");
                BListView Stocks = Champ<BListView>(Detail, "browse2");
                // its stock as the tab counts it from its moves: 10, 4 S and 6 M
                BListViewItem Stock = Stocks.Items.Cast<BListViewItem>().Single(l => Convert.ToString(l.data[0].donnee) == "Stocks");
                Assert.Equal(new[] { "10", "4", "6" }, new[] { "Total", "S", "M" }.Select(Nom => Stocks.Columns.Cast<BColumnHeader>().Where(c => c.Text == Nom).Select(c => Stock.data[c.Index].formatText(c)).Single()));
                BListView Prix = Champ<BListView>(Detail, "Browse1");
                Assert.True(FenetresDeTest.Pump(() => Prix.Items.Count > 0), "prices");
                // its prices: bought 15, sold 39, its stock of 10 worth 150; its first and last reception, 1 June 2026
                Func<string, string> Valeur = Nom => Prix.Columns.Cast<BColumnHeader>().Where(c => c.Text == Nom).Select(c => Prix.Items[0].data[c.Index].formatText(c)).Single();
                Func<string[]> Dates = () => new[] { "Première date de réception", "Dernière date de réception" }.Select(Valeur).ToArray();
                Assert.Matches(@"(^|\D)15[.,]00$", Valeur("P.A.H.T."));
                Assert.Matches(@"(^|\D)39[.,]00$", Valeur("Prix de vente"));
                Assert.Matches(@"(^|\D)150[.,]00$", Valeur("P.A. du Stock"));
                Assert.Equal(new[] { "06/01/2026", "06/01/2026" }, Dates());
                // ts300, whose stock was taken over and never received, clicked on: its prices (bought 5), no reception date
                Browse.Browse Modeles = Champ<Browse.Browse>(Detail.FindForm(), "browse1");
                Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "180224");
                Modeles.AnnounceNewSelection();
                Assert.True(FenetresDeTest.Pump(() => Prix.Items.Count > 0 && System.Text.RegularExpressions.Regex.IsMatch(Valeur("P.A.H.T."), @"(^|\D)5[.,]00$")), "ts300");
                Assert.Equal(new[] { "", "" }, Dates());
                foreach (Form Ouverte in Application.OpenForms.OfType<FSMere>().ToArray())
                    Ouverte.Close();
            }), 20 * 16384L + 42, "detailfs");
        }

        [Fact]
        public void TheDetailTabOfChem01CountsInEachStoreTheStockOfItsGeneralTab()
        {
            BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
            {
                // CHEM-01 (3_demo.sql) clicked on: its stock taken over, its sale and its transfer from the demo store to the depot
                TabForm Detail = Onglet("Detail", "327680");
                FSMere Fiche = (FSMere)Detail.FindForm();
                Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "83574784");
                Modeles.AnnounceNewSelection();
                BListView Stocks = Champ<BListView>(Detail, "browse2"), Prix = Champ<BListView>(Detail, "Browse1");
                Func<string> Stock = () => Stocks.Items.Cast<BListViewItem>().Where(l => Convert.ToString(l.data[0].donnee) == "Stocks").Select(l => Stocks.Columns.Cast<BColumnHeader>()
                    .Where(c => c.Text == "Total").Select(c => l.data[c.Index].formatText(c)).Single()).SingleOrDefault() + " " + (Prix.Items.Count == 0 ? "" : Prix.Columns.Cast<BColumnHeader>()
                    .Where(c => c.Text == "P.A.M.P.").Select(c => Prix.Items[0].data[c.Index].formatText(c)).Single());
                // read for every store (10), then each store chosen in the sheet's list once the last reading ended: the stock its « Général » gives
                // (7 left at the store, 3 at the depot), at its average cost of 18
                Func<string, bool> Lu = Attendu => !FenetresDeTest.Lit((ListeAvecBouton)Stocks) && System.Text.RegularExpressions.Regex.IsMatch(Stock(), "^" + Attendu + @" .*\b18[.,]00$");
                Assert.True(FenetresDeTest.Pump(() => Lu("10")), "all: " + Stock());
                // its size columns as wide as the user's size columns (TailleDefaut), and the positions its grid lacks (all but m's) show nothing
                BColumnHeader[] Tailles = Stocks.Columns.Cast<BColumnHeader>().Skip(2).ToArray();
                Assert.Equal(new[] { "m " + Parametre.CurrentUser.Params.Comportement.TailleDefaut }, Tailles.Where(c => !c.NonVisible).Select(c => c.Text + " " + c.Width));
                Assert.Empty(Tailles.Where(c => c.NonVisible).SelectMany(c => Stocks.Items.Cast<BListViewItem>().Select(l => l.data[c.Index].formatText(c))).Where(t => t != ""));
                ComboBox Magasins = (ComboBox)typeof(AvTextBox.AvChoixTous).GetField("comboChoix", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche.CurrentMagasin);
                Fiche.CurrentMagasin.Checked = false;
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit((ListeAvecBouton)Stocks)));
                foreach (string[] Magasin in new[] { new[] { "16384", "7" }, new[] { "83574784", "3" } })
                {
                    Magasins.SelectedIndex = Enumerable.Range(0, Magasins.Items.Count)
                        .First(i => ((InfosReaders.InfosMagasin)Magasins.Items[i].GetType().GetField("Magasin").GetValue(Magasins.Items[i])).NoMagasin == Magasin[0]);
                    Assert.True(FenetresDeTest.Pump(() => Lu(Magasin[1])), Magasin[0] + ": " + Stock());
                }
                Fiche.Close();
            }), 20 * 16384L + 44, "chem01fs");
        }

        [Fact]
        public void TheSalesTabOpensTenTimesWithoutError()
        {
            BaseSetupTests.Connecte(Service =>
            {
                for (int Fois = 0; Fois < 10; Fois++)
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        Form[] Avant = Application.OpenForms.Cast<Form>().ToArray();
                        // ch100 bleu, then ch100 blanc and back as a user clicks on: the screen lays the headers out (sorting the columns) while a reading walks them
                        TabForm Tab = Onglet("Vente", "327680");
                        Browse.Browse Modeles = Champ<Browse.Browse>(Tab.FindForm(), "browse1");
                        foreach (string Modele in new[] { "278528", "327680" })
                        {
                            FenetresDeTest.Pump(Fois * 3);
                            Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == Modele);
                            Modeles.AnnounceNewSelection();
                        }
                        // its two sales (2 S, 3 M), once its readings began (ch100 blanc has none) and ended
                        BListView Ventes = Champ<BListView>(Tab, "browse2");
                        FenetresDeTest.Pump(300);
                        Assert.True(FenetresDeTest.Pump(() => Ventes.Items.Count == 2 && !FenetresDeTest.Lit((ListeAvecBouton)Ventes)));
                        // the sheet, then the main window it was opened from (the user has one, not one more each time)
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().Except(Avant).Reverse().ToArray())
                            Ouverte.Close();
                    }, "opening " + Fois);
            }, 20 * 16384L + 42, "ventesfs", 150000);
        }

        [Fact]
        public void TheStockSheetOpensTheModelRecordWithItsColourTabsAndPhotoAndItStoresTheColoursCollection()
        {
            // ch100 blanc published on the demo web shop
            BaseSetupTests.Sql("INSERT INTO si_modele (no_si_modele, no_modele, no_si_site, description, published) VALUES (@p0, 278528, 16384, 'chemise en ligne', 1)", 20 * 16384L + 43);
            try
            {
                BaseSetupTests.Connecte(Service => FenetresDeTest.Modules(Gestionnaire => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Analyses › Fiche Stock, ch100 blanc (its photo slideshow) chosen, « Modifier »
                    FSMere Fiche;
                    Browse.Browse Modeles = FicheStock(Gestionnaire, out Fiche);
                    Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "278528");
                    ParamModeleModif Modele;
                    // Its colour on its page Modèle; the web site's tabs, its publication listed; the colour's slideshow
                    BListView Criteres = FicheDuModele(Fiche, out Modele);
                    Assert.Equal("blanc", Convert.ToString(Criteres.Items[0].data[0].donnee));
                    BaseSetupMenuTests.Lisible(Modele);
                    Browse.Browse Sites = (Browse.Browse)Champ<ConteneurTabForm>(Modele, "vContainerModele").TabForms.OfType<iCatalog.PluginsBaseSetup.Modele>().Single().Controls.Find("browseSiteInternet", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Sites.Items.Count == 1 && Convert.ToString(Sites.Items[0].data[1].donnee) == "chemise en ligne"), "published");
                    Assert.Single(Champ<ConteneurTabForm>(Modele, "vContainerInfoComp").TabForms.OfType<iCatalog.PluginsBaseSetup.Critmod>());
                    Assert.Equal("278528", EntreesDeMenuTests.Tous(Modele).OfType<FicheStock.Modele.BlockPhoto>().Single().No_SequencePhoto);
                    // Another collection and season chosen in their cells, « Valider »
                    foreach (Tuple<int, string, string, string> Choix in new[] { Tuple.Create(5, "printemps 2025", "83574784", "Printemps 2025"), Tuple.Create(6, "été 2027", "8192001", "Été 2027") })
                    {
                        Criteres.EditCase(0, Choix.Item1);
                        FenetresDeTest.Pump(300);
                        Criteres.ControlSaisies[Choix.Item1].Donnee = new object[] { Choix.Item2, Choix.Item3 };
                        Assert.False((bool)typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Criteres, new object[] { EventArgsEdit.SensValidation.Aucun }));
                        Assert.Equal(Choix.Item4, Criteres.Items[0].data[Choix.Item1].formatText(Criteres.Columns[Choix.Item1]));
                    }
                    // (once its readings are over: the window takes no input during them)
                    Assert.True(FenetresDeTest.Pump(() => EntreesDeMenuTests.Lue(Modele)), "read");
                    Champ<Button>(Modele, "vValider").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Modele.IsDisposed, 20000), "closed");
                    Assert.Equal("83574784 8192001", Convert.ToString(BaseLocale.Lire(SGBDM.ListeConnexions, "SELECT no_collection || ' ' || no_saison FROM critmod WHERE no_critmod = 278528")));
                    // Opened again, the colour shows them
                    Criteres = FicheDuModele(Fiche, out Modele);
                    Assert.Equal(new[] { "Printemps 2025", "Été 2027" }, new[] { 5, 6 }.Select(i => Criteres.Items[0].data[i].formatText(Criteres.Columns[i])));
                    Modele.Close();
                    Fiche.Close();
                }), new PlugInfos(), new iCatalog.PluginInfos()), 20 * 16384L + 43, "modelefs", Options: new[] { IOLicence.IOLicenceOptions.OptionSiteInternet });
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE critmod SET no_collection = 327680, no_saison = 327680 WHERE no_critmod = 278528");
                BaseSetupTests.Sql("DELETE FROM si_modele WHERE no_si_modele = @p0", 20 * 16384L + 43);
            }
        }

        [Fact]
        public void EveryDemoModelsRecordOpenedFromTheStockSheetIsSavedUnchangedByValider()
        {
            BaseSetupTests.Connecte(Service => FenetresDeTest.Modules(Gestionnaire => EntreesDeMenuTests.SansErreur(() =>
            {
                FSMere Fiche;
                Browse.Browse Modeles = FicheStock(Gestionnaire, out Fiche);
                string[] Listees = Enumerable.Range(0, Modeles.Items.Count).Select(i => Convert.ToString(Modeles.GetChampDeReference(i))).ToArray();
                // Each demo colour chosen, « Modifier », « Valider » with nothing changed, twice: the record closes
                string[] Couleurs = { "327680", "278528", "180224", "16384001", "4915200", "83574784", "8192001", "91750400" };
                foreach (string Couleur in Couleurs.Concat(Couleurs))
                {
                    Modeles.Selected = Array.IndexOf(Listees, Couleur);
                    ParamModeleModif Modele;
                    FicheDuModele(Fiche, out Modele);
                    Champ<Button>(Modele, "vValider").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Modele.IsDisposed, 20000), "saved " + Couleur);
                }
                Fiche.Close();
            }), new PlugInfos()), 20 * 16384L + 44, "modelesfs");
        }

        [Fact]
        public void AStockSheetClosedWithItsAnalysesTabUnseenLeavesTheNextSheetsStoreChoiceWithoutError()
        {
            BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
            {
                Filters.FilterComponent.ReconstructBuildinCategories();
                SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                // Analyses › Fiche Stock, its models listed, « Fermer » on its first tab; opened again, « Tous les » magasins ticked
                Func<FSMere> Ouvre = () =>
                {
                    FenetresDeTest.EntreeDuMenu(new PlugInfos(), "&Analyses|&Fiche Stock").Launch();
                    FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Champ<Browse.Browse>(Fiche, "browse1").Items.Count > 0), "models");
                    return Fiche;
                };
                Champ<Button>(Ouvre(), "vButtonClose").PerformClick();
                FSMere Seconde = Ouvre();
                Seconde.CurrentMagasin.Checked = true;
                Seconde.Close();
            }), 20 * 16384L + 44, "magasinsfs");
        }

        [Fact]
        public void ItsAnalysesTabFloatedOutOfTheStockSheetLeavesItsStoreChoiceWithoutError()
        {
            BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
            {
                Filters.FilterComponent.ReconstructBuildinCategories();
                SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                FenetresDeTest.EntreeDuMenu(new PlugInfos(), "&Analyses|&Fiche Stock").Launch();
                FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
                // The « Analyses » tab in a window of its own (a double click on its title), then « Tous les » magasins ticked
                TabForm Onglet = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName).TabForms.OfType<FicheStock.TabForms.Analyses>().Single();
                Onglet.Flottante();
                Fiche.CurrentMagasin.Checked = true;
                Onglet.Encrage();
                Fiche.Close();
            }), 20 * 16384L + 44, "magasinsfs");
        }

        [Fact]
        public void TheStockSheetShowsItsStoreBoxAndTheInventoryValuesOfItsModelWhole()
        {
            BaseSetupTests.Connecte(Service => FenetresDeTest.Modules(Gestionnaire => EntreesDeMenuTests.SansErreur(() =>
            {
                // Analyses › Fiche Stock: « Tous les magasins » beside its box (Mono's box takes 15 px and pads the text by 4, else wraps it)
                SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                Gestionnaire.GetPluginEntry(typeof(FSMere)).Launch();
                FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
                CheckBox Tous = EntreesDeMenuTests.Tous(Fiche.CurrentMagasin).OfType<CheckBox>().Single();
                Assert.True(FenetresDeTest.EnVueEntier(Tous) && TextRenderer.MeasureText(Tous.Text, Tous.Font).Width + 19 <= Tous.Width, Tous.Text + " " + Tous.Bounds);
                // ch100 blanc (3_demo.sql's inventory) clicked, « Inventaires »: each cell's text within its column, its stock worth 60.00 in S and 90.00 in M
                Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0), "models");
                ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName);
                Conteneur.SelectedIndex = Conteneur.TabForms.IndexOf(Conteneur.TabForms.OfType<Inventaires.InventByModele>().Single());
                Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "278528");
                Modeles.AnnounceNewSelection();
                ListeAvecBouton Liste = Champ<ListeAvecBouton>(Conteneur.TabForms.OfType<Inventaires.InventByModele>().Single(), "listeAvecBouton1");
                Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0 && !FenetresDeTest.Lit(Liste)), "inventory");
                Assert.Matches(@"60[.,]00.*90[.,]00", string.Join(" ", Liste.Items.Cast<BListViewItem>().Single(l => Convert.ToString(l.data[0].donnee) == "Valeur du stock").data.Skip(1).Select(d => Convert.ToString(d.donnee))));
                Assert.Empty(Liste.Columns.Cast<BColumnHeader>().SelectMany(c => Liste.Items.Cast<BListViewItem>().Select(l => l.data[c.Index].formatText(c))
                    .Where(t => TextRenderer.MeasureText(t, c.ColFont).Width > c.Width).Select(t => t + " in " + c.Text + " " + c.Width)));
                Fiche.Close();
            }), new PlugInfos(), new Inventaires.PlugInfos()), 20 * 16384L + 45, "inventairesfs");
        }

        [Fact]
        public void TheLotsTabListsALotMadeInItsPlanUnderEachOfItsModels()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Ventes › Lots…: the lot « duo » of CH100 bleu and TS300, at 50 in S
                    SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                    VForm Lots = LotTests.Liste();
                    LotTests.LotDuo(Lots, Libelle).Close();
                    Lots.Close();
                    // The « Lots » tab of each model: the plan, a lot of 1, one piece of the model in S
                    foreach (string Modele in new[] { "327680", "180224" })
                    {
                        BListView Liste = Champ<BListView>(Onglet("Lots", Modele), "browse2");
                        Func<string, string> Lu = Nom => Liste.Columns.Cast<BColumnHeader>().Where(c => c.Text == Nom).Select(c => Convert.ToString(Liste.Items[0].data[c.Index].donnee)).Single();
                        Assert.True(Liste.Items.Count == 1 && string.Equals(Lu("Plan de lots"), Libelle, StringComparison.OrdinalIgnoreCase), Modele + ": " + Liste.Items.Count);
                        Assert.Equal(new[] { "1", "1" }, new[] { "Lots", "S" }.Select(Lu));
                        foreach (Form Ouverte in Application.OpenForms.OfType<FSMere>().ToArray())
                            Ouverte.Close();
                    }
                }), 20 * 16384L + 43, "lotsfs");
            }
            finally
            {
                BaseSetupTests.Sql(LotTests.SansPlanDeLots(Libelle));
            }
        }

        /// <summary>Analyses › Fiche Stock as its entry opens it (Fiche), once its list of models, given back, was read.</summary>
        static Browse.Browse FicheStock(PluginManager Gestionnaire, out FSMere Fiche)
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            Gestionnaire.GetPluginEntry(typeof(FSMere)).Launch();
            Fiche = Application.OpenForms.OfType<FSMere>().Single();
            Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
            Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0 && !FenetresDeTest.Lit(Modeles)), "models");
            return Modeles;
        }

        /// <summary>« Modifier » of the stock sheet: the record of the chosen model (Modele), once read; its one colour's grid is given back.</summary>
        static BListView FicheDuModele(FSMere Fiche, out ParamModeleModif Modele)
        {
            Champ<Button>(Fiche, "vButtonModele").PerformClick();
            ParamModeleModif Ouvert = null;
            Assert.True(FenetresDeTest.Pump(() => (Ouvert = Application.OpenForms.OfType<ParamModeleModif>().FirstOrDefault()) != null && Ouvert.LoadedAddons != null), "record");
            BListView Liste = (BListView)Ouvert.Controls.Find("browseCriteres", true).Single();
            Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count == 1 && EntreesDeMenuTests.Lue(Ouvert)), "colours");
            Modele = Ouvert;
            return Liste;
        }

        /// <summary>The stock sheet as the menu opens it, on the tab named and the model (colour) given, once its list was read.</summary>
        static TabForm Onglet(string Nom, string Modele)
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            FenetresDeTest.EntreeDuMenu(new PlugInfos(), "&Analyses|&Fiche Stock").Launch();
            FSMere Fiche = Application.OpenForms.OfType<FSMere>().Single();
            ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName);
            TabForm Tab = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == Nom);
            Conteneur.SelectedIndex = Conteneur.TabForms.IndexOf(Tab);
            Fiche.CurrentMagasin.Checked = true;
            Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
            Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0), "models");
            Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == Modele);
            Modeles.AnnounceNewSelection();
            BListView Liste = Champ<BListView>(Tab, "browse2");
            Assert.True(FenetresDeTest.Pump(() => Liste.Columns.Cast<BColumnHeader>().Any(c => c.Text == "M") && !FenetresDeTest.Lit((ListeAvecBouton)Liste)), "sizes");
            FenetresDeTest.Pump(200);
            return Tab;
        }

        const string SupprimeSolde = "DELETE FROM soldeprix WHERE no_soldeprix IN (@n, @n + 1); DELETE FROM soldemagasin WHERE no_soldemagasin IN (@n, @n + 1); DELETE FROM soldeentete WHERE no_soldeentete = @n;";

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
