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
            // The reports' settings, as the client's start declares them
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            BaseSetupTests.Connecte(Service =>
            {
                // The labels of CH100 S, the window as the codes tab's button opens it (CodeArticle.DisplayEditEtiquettes,
                // the button itself in FicheStockMenuTests), on the model « standard »
                FicheStock.Etiquette.EditEtiquette Edition = new FicheStock.Etiquette.EditEtiquette();
                Edition.ChangeToModele("327680", "CH100", "S");
                Edition.ShowOwned(WindowsManager.Manager.MainWindow);
                AvTextBox.AvRechFile Modele = Champ<AvTextBox.AvRechFile>(Edition, "vModele");
                Modele.Choix = "180224";
                Assert.True(FenetresDeTest.Pump(() => Modele.Text == "Standard"));
                string Erreur;
                // The errors logged, which the client shows in error windows
                System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                byte[] Pdf;
                try { Pdf = FenetresDeTest.PdfDeLApercu(() => Champ<Button>(Edition, "vApercu").PerformClick(), out Erreur); }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                // Nothing but the preview: no error window before it
                lock (Erreurs) Erreur += string.Join(" | ", Erreurs);
                Assert.True(Pdf != null && Erreur == "", Erreur);
                string Texte = FenetresDeTest.TexteDuPdf(Pdf);
                // One label: the model, the size and the price
                Assert.Equal(new[] { "ch100 chemise oxford", "S", "39.90" }, Texte.Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray());
                Edition.Close();
            });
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
