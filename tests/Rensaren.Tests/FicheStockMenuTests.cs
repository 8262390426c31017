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
            // A profile of the test's own that may consult the stock sheet (CSTRights.Params_ReadFicheStock)
            const long No = 700 * 16384L + 1;
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'fichestock', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,159,210', '', 16384);" + SupprimeSolde +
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
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0));
                    Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "327680");
                    Modeles.AnnounceNewSelection();
                    BListView Liste = Champ<BListView>(Criteres, "browse2");
                    Assert.True(FenetresDeTest.Pump(() => Liste.Columns.Cast<BColumnHeader>().Any(c => c.Text == "M")));
                    FenetresDeTest.Pump(200);
                    BListViewItem Ligne = Liste.Items.Cast<BListViewItem>().Single();
                    Assert.Equal("bleu", Convert.ToString(Ligne.data[0].donnee));
                    decimal Stock = 0;
                    foreach (BColumnHeader Colonne in Liste.Columns)
                        if (Colonne.Tag != null && Ligne.data[Colonne.Index].donnee != null)
                            Stock += Convert.ToDecimal(Ligne.data[Colonne.Index].donnee);
                    Assert.Equal(20m, Stock);

                    // The codes tab: the model's codes S, M and L, S marked down by the plan (returnsolde), M and L not
                    TabForm Codes = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == "CodeArticle");
                    Conteneur.SelectedIndex = Array.IndexOf(Onglets, "CodeArticle");
                    Modeles.AnnounceNewSelection();
                    BListView ListeCodes = Champ<BListView>(Codes, "browse2");
                    Assert.True(FenetresDeTest.Pump(() => ListeCodes.Items.Count == 3), ListeCodes.Items.Count + " codes");
                    int Solde = ListeCodes.Columns.Cast<BColumnHeader>().Single(c => c.Text == "P.V. soldé").Index;
                    Assert.Equal(new[] { 29.90m, 0m, 0m }, ListeCodes.Items.Cast<BListViewItem>().Select(l => Convert.ToDecimal(l.data[Solde].Donnees[0])));
                    // Its label button opens the label window on the size chosen
                    ListeCodes.Selected = 0;
                    Champ<Button>(Codes, "vButtonEtq").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Any()), "EditEtiquette");
                    Assert.Equal("CH100 S", Application.OpenForms.OfType<FicheStock.Etiquette.EditEtiquette>().Single().Controls["vLabelArticle"].Text);
                    // Each price under its header: the hidden columns (tariffs B-F, purchase prices) keep no width
                    Assert.Empty(ListeCodes.Columns.Cast<BColumnHeader>().Where(c => c.NonVisible && c.Width != 0).Select(c => c.Text));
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

        const string SupprimeSolde = "DELETE FROM soldeprix WHERE no_soldeprix IN (@n, @n + 1); DELETE FROM soldemagasin WHERE no_soldemagasin IN (@n, @n + 1); DELETE FROM soldeentete WHERE no_soldeentete = @n;";

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
