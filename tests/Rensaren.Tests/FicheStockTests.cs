using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FicheStock;
using InfosReaders;
using LienSGBDM;
using Listes;
using NetworkLayer.Utilitaires;
using ObnoTor;
using ObnoTor.FormFlottante;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The stock sheet of a model (020 FSMere) on the demo model CH100 of 3_demo.sql: the tabs are
    /// put in its container as the plug-in loader puts them (TabForms.Add, OnPluginInserted), the
    /// model is chosen in the sheet's list and each tab fills from the database.
    /// </summary>
    [Collection("Fenêtres")]
    public class FicheStockTests
    {
        const string Rensaren = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";
        const long NoTest = 999 * 16384L + 20;

        [Fact]
        public void ChoosingAModelFillsTheTabsOfTheStockSheet()
        {
            string[] Onglets = { "GeneralMagasin", "Vente", "Reception", "Detail", "Magasin", "Ecoulement", "Commande", "Transfert" };
            AvecFiche(Onglets, true, (Fiche, Tabs) =>
            {
                Assert.Equal("ch100", Champ<IModele>(Tabs[1], "infoModele1").CodeModele);
                // Ventes : deux débits (2 en S, 3 en M) ; réceptions : une ligne de 25 (10, 10, 5)
                Assert.Equal(new[] { "2", "3" }, Quantites(Tabs[1]).OrderBy(q => q));
                Assert.Equal(new[] { "25" }, Quantites(Tabs[2]));
                // Commandes : une ligne de 10 (6 M, 4 L) ; transferts : 2 S du magasin du test
                Assert.Equal(new[] { "10" }, Quantites(Tabs[6]));
                Assert.Equal(new[] { "2" }, Quantites(Tabs[7]));
            });
        }

        [Fact]
        public void TheSaleThroughTabCountsTheStockBackFromSalesAndReceptionsNotFromOrders()
        {
            // A delivered order (maj 2) of the test's own: 7 CH100 M in April 2026
            const string SupprimeCommande = "DELETE FROM detcde WHERE no_detcde = @t; DELETE FROM ligcde WHERE no_ligcde = @t; DELETE FROM entcde WHERE no_entcde = @t;";
            Sql(SupprimeCommande + "INSERT INTO entcde (no_entcde, no_magasin, date_ent, flag_type, maj) VALUES (@t, 16384, '2026-04-15', 0, 2);" +
                "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod) VALUES (@t, @t, 327680);" +
                "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_liv) VALUES (@t, @t, 344064, 7);");
            try
            {
                AvecFiche(new[] { "Ecoulement" }, true, (Fiche, Tabs) =>
                {
                    // Two rows a kind (Stock, Ventes, Livraisons, Commandes), the first one of the last twelve months
                    BListView Liste = FicheStockTests.Liste(Tabs[0]);
                    Func<int, int, int> Cellule = (Ligne, Mois) => Convert.ToInt32(Liste.Items[Ligne].data[Liste.Columns.Cast<BColumnHeader>()
                        .Single(c => c.ContextData is object[] Date && (int)Date[0] == Mois && (int)Date[1] == 2026).Index].donnee);
                    Assert.Equal(7, Cellule(6, 4));
                    // Before April the stock is what it was in April, and before the demo's reception of 25 in March, 25 less
                    Assert.Equal(Cellule(0, 4), Cellule(0, 3));
                    Assert.Equal(Cellule(0, 3) - 25, Cellule(0, 2));
                });
            }
            finally { Sql(SupprimeCommande); }
        }

        [Fact]
        public void ChoosingAStoreLimitsTheTabsToIt()
        {
            AvecFiche(new[] { "Vente", "Transfert" }, false, (Fiche, Tabs) =>
            {
                // The test's store sent the transfer and sold nothing
                Assert.Equal(new[] { "2" }, Quantites(Tabs[1]));
                Assert.Empty(Liste(Tabs[0]).Items.Cast<BListViewItem>());
            });
        }

        [Fact]
        public void ALabelOfASizePreviewsOnTheDemoLabelModel()
        {
            // The labels of CH100 S on the model « standard »: one label, the model, the size and the price
            Assert.Equal(new[] { "ch100 chemise oxford", "S", "39.90" }, Etiquettes("327680", "CH100", "S", "180224", "Standard"));
        }

        [Fact]
        public void ALabelOfAModelInARunningMarkdownPrintsItAtThatMarkdownsPrice()
        {
            // The demo's PO200 S (3_demo.sql) in four markdowns of the test's own: running in the stores (35.00), running on the
            // web only (40.00), ended (45.00), to come (25.00); a label model of its own, « standard » with the markdown price
            // (an analysis element of its own, soldeprix.pvs1) in place of the price
            const string Prix = "'{00000000-0000-4000-8000-000001933335}'";
            BaseSetupTests.Sql("INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) SELECT 1933335, " + Prix + ", 0, 'Prix soldé', " +
                "replace(replace(xml_def, uid, " + Prix + "), 'article.pva', 'soldeprix.pvs1'), 1 FROM mr_element WHERE no_mr_element = 180226;" +
                "INSERT INTO etiquette (no_etiquette, libelle, xml_def) SELECT 1933335, 'soldes', replace(xml_def, '{903f6bd2-d825-45bd-90ca-930f92fd33d7}', " + Prix + ") FROM etiquette WHERE no_etiquette = 180224;" +
                "INSERT INTO soldeentete (no_soldeentete, libelle, magasin) VALUES (1933331, 'en cours', true), (1933332, 'site', false), (1933333, 'finie', true), (1933334, 'à venir', true);" +
                "INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin, date1, date_fin) SELECT n, n, 16384, now() + d * interval '1 day', now() + (d + 10) * interval '1 day' " +
                "FROM (VALUES (1933331, -5), (1933332, -5), (1933333, -50), (1933334, 20)) AS v (n, d);" +
                "INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, pvs1) SELECT n, n, 16384001, p FROM (VALUES (1933331, 35), (1933332, 40), (1933333, 45), (1933334, 25)) AS v (n, p)");
            try
            {
                // The label of PO200 S on it: once, at the price of the markdown running in the stores
                Assert.Equal(new[] { "po200 polo piqué", "S", "35.00" }, Etiquettes("16384001", "PO200", "S", "1933335", "Soldes"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM soldeprix WHERE no_soldeprix BETWEEN 1933331 AND 1933334; DELETE FROM soldemagasin WHERE no_soldemagasin BETWEEN 1933331 AND 1933334;" +
                    "DELETE FROM soldeentete WHERE no_soldeentete BETWEEN 1933331 AND 1933334; DELETE FROM etiquette WHERE no_etiquette = 1933335; DELETE FROM mr_element WHERE no_mr_element = 1933335");
            }
        }

        /// <summary>
        /// The lines of the labels of the article NoArticle (its model Code, its size Taille) previewed on the label model
        /// NoEtiquette (shown as Libelle), in the window the codes tab's button opens (CodeArticle.DisplayEditEtiquettes, the
        /// button itself in FicheStockMenuTests); no error window before the preview.
        /// </summary>
        static string[] Etiquettes(string NoArticle, string Code, string Taille, string NoEtiquette, string Libelle)
        {
            // The reports' settings, as the client's start declares them
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            string[] Lignes = null;
            BaseSetupTests.Connecte(Service =>
            {
                FicheStock.Etiquette.EditEtiquette Edition = new FicheStock.Etiquette.EditEtiquette();
                Edition.ChangeToModele(NoArticle, Code, Taille);
                Edition.ShowOwned(WindowsManager.Manager.MainWindow);
                AvTextBox.AvRechFile Modele = Champ<AvTextBox.AvRechFile>(Edition, "vModele");
                Modele.Choix = NoEtiquette;
                Assert.True(FenetresDeTest.Pump(() => Modele.Text == Libelle));
                string Erreur;
                // The errors logged, which the client shows in error windows
                System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                byte[] Pdf;
                try { Pdf = FenetresDeTest.PdfDeLApercu(() => Champ<Button>(Edition, "vApercu").PerformClick(), out Erreur); }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                lock (Erreurs) Erreur += string.Join(" | ", Erreurs);
                Assert.True(Pdf != null && Erreur == "", Erreur);
                Lignes = FenetresDeTest.TexteDuPdf(Pdf).Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();
                Edition.Close();
            });
            return Lignes;
        }

        /// <summary>
        /// Opens the sheet with the tabs named, on all stores or on the test's store, chooses the
        /// demo model and waits for each tab to be read.
        /// </summary>
        static void AvecFiche(string[] Onglets, bool TousLesMagasins, Action<FSMere, TabForm[]> Test)
        {
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Rensaren);
            Filters.FilterComponent.ReconstructBuildinCategories();
            // The rights a login leaves on the stream (the purchase prices of the sheet may be shown)
            IOLicence.Rights Droits = new IOLicence.Rights(false);
            Droits[IOLicence.CSTRights.PaFicheST] = true;
            FieldInfo Courants = typeof(RepClient.RepStream).GetField("_CurrentRights", BindingFlags.NonPublic | BindingFlags.Instance);
            Courants.SetValue(SGBDM.Replicateur, Droits);
            // A transfer of 2 S of the demo model from a second store of the test's own
            Sql(SupprimeTransfert);
            Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies, no_societe) VALUES (@t, 99, 'magasin du test', 16384, 16384, 16384);" +
                "INSERT INTO enttra (no_enttra, code_ent, date_ent) VALUES (@t, '3', '2026-05-20');" +
                "INSERT INTO ligtra (no_ligtra, no_enttra, no_magasinc, no_magasind, no_critmod, date_tra) VALUES (@t, @t, 16384, @t, 327680, '2026-05-20');" +
                "INSERT INTO dettra (no_dettra, no_ligtra, no_articlec, qt_t) VALUES (@t, @t, 327680, 2);");
            // The stores a login leaves to the store choices
            SGBDM.Magasins = InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            try
            {
                FenetresDeTest.Run(() =>
                {
                    using (Form Main = new Form())
                    using (FSMere Fiche = new FSMere())
                    {
                        WindowsManager.Manager.SetMainWindow(Main);
                        Main.Show();
                        ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FSMere.Tab1ControlName);
                        TabForm[] Tabs = Onglets.Select(n => (TabForm)Activator.CreateInstance(typeof(FSMere).Assembly.GetType("FicheStock." + n))).ToArray();
                        foreach (TabForm Tab in Tabs)
                        {
                            Conteneur.TabForms.Add(Tab);
                            Tab.OnPluginInserted(Fiche);
                        }
                        Fiche.Show();
                        Fiche.CurrentMagasin.Checked = TousLesMagasins;
                        if (!TousLesMagasins)
                        {
                            ComboBox Choix = (ComboBox)typeof(AvTextBox.AvChoixTous).GetField("comboChoix", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche.CurrentMagasin);
                            Choix.SelectedIndex = Enumerable.Range(0, Choix.Items.Count).First(i => { Choix.SelectedIndex = i; return Fiche.CurrentMagasin.Choix == NoTest.ToString(); });
                        }
                        Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                        Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0));
                        int Ligne = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "327680");
                        foreach (TabForm Tab in Tabs)
                        {
                            Conteneur.SelectedIndex = Array.IndexOf(Tabs, Tab);
                            Modeles.Selected = Ligne;
                            Modeles.AnnounceNewSelection();
                            // A tab is read once its list was built on the model's size grid and its reading ended
                            Assert.True(FenetresDeTest.Pump(() => (Liste(Tab).Items.Count > 0 || Liste(Tab).Columns.Cast<BColumnHeader>().Any(c => c.Text == "M"))
                                && !(Liste(Tab) is Listes.ListeAvecBouton Lue && FenetresDeTest.Lit(Lue))), Tab.GetType().Name);
                        }
                        FenetresDeTest.Pump(200);
                        Test(Fiche, Tabs);
                        Fiche.Close();
                    }
                });
            }
            finally
            {
                Courants.SetValue(SGBDM.Replicateur, null);
                SGBDM.Magasins = InfosMagasins.Empty;
                Sql(SupprimeTransfert);
            }
        }

        const string SupprimeTransfert = "DELETE FROM dettra WHERE no_dettra = @t; DELETE FROM ligtra WHERE no_ligtra = @t; DELETE FROM enttra WHERE no_enttra = @t; DELETE FROM magasin WHERE no_magasin = @t;";

        static void Sql(string Requete)
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString(Rensaren);
            try { BaseLocale.Executer(Pool, Requete, "@t", NoTest); }
            finally { Pool.CloseConnections(); }
        }

        static BListView Liste(TabForm Tab)
        {
            return Champ<BListView>(Tab, Tab.GetType().Name == "Ecoulement" ? "bListView1" : "browse2");
        }

        /// <summary>Per line of a tab's list, the sum of its size columns.</summary>
        static string[] Quantites(TabForm Tab)
        {
            BListView Liste = FicheStockTests.Liste(Tab);
            return Liste.Items.Cast<BListViewItem>().Select(Ligne =>
            {
                decimal Total = 0;
                foreach (BColumnHeader Colonne in Liste.Columns)
                    if (Colonne.Tag != null && Ligne.data[Colonne.Index].donnee != null)
                        Total += Convert.ToDecimal(Ligne.data[Colonne.Index].donnee);
                return Total.ToString("0");
            }).ToArray();
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
