using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FicheStock;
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

        [Fact]
        public void ChoosingAModelFillsTheTabsOfTheStockSheet()
        {
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Rensaren);
            Filters.FilterComponent.ReconstructBuildinCategories();
            // The rights a login leaves on the stream (the purchase prices of the sheet may be shown)
            IOLicence.Rights Droits = new IOLicence.Rights(false);
            Droits[IOLicence.CSTRights.PaFicheST] = true;
            FieldInfo Courants = typeof(RepClient.RepStream).GetField("_CurrentRights", BindingFlags.NonPublic | BindingFlags.Instance);
            Courants.SetValue(SGBDM.Replicateur, Droits);
            // A transfer of 2 S of the demo model to a second store of the test's own
            Sql(SupprimeTransfert);
            Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies, no_societe) VALUES (@m, 99, 'magasin du test', 16384, 16384, 16384);" +
                "INSERT INTO enttra (no_enttra, code_ent, date_ent) VALUES (@t, '3', '2026-05-20');" +
                "INSERT INTO ligtra (no_ligtra, no_enttra, no_magasinc, no_magasind, no_critmod, date_tra) VALUES (@t, @t, 16384, @m, 327680, '2026-05-20');" +
                "INSERT INTO dettra (no_dettra, no_ligtra, no_articlec, qt_t) VALUES (@t, @t, 327680, 2);");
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
                    string[] Onglets = { "GeneralMagasin", "Vente", "Reception", "Detail", "Magasin", "Ecoulement", "Commande", "Transfert" };
                    TabForm[] Tabs = Onglets.Select(n => (TabForm)Activator.CreateInstance(typeof(FSMere).Assembly.GetType("FicheStock." + n))).ToArray();
                    foreach (TabForm Tab in Tabs)
                    {
                        Conteneur.TabForms.Add(Tab);
                        Tab.OnPluginInserted(Fiche);
                    }
                    Fiche.Show();
                    // Tous les magasins
                    Fiche.CurrentMagasin.Checked = true;
                    Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0));
                    int Ligne = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == "327680");

                    foreach (TabForm Tab in Tabs)
                    {
                        Conteneur.SelectedIndex = Array.IndexOf(Tabs, Tab);
                        Modeles.Selected = Ligne;
                        Modeles.AnnounceNewSelection();
                        BListView Liste = Champ<BListView>(Tab, Tab.GetType().Name == "Ecoulement" ? "bListView1" : "browse2");
                        Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0), Tab.GetType().Name);
                    }

                    Assert.Equal("CH100", Champ<IModele>(Tabs[1], "infoModele1").CodeModele);
                    // Ventes : deux débits (2 en S, 3 en M) ; réceptions : une ligne de 25 (10, 10, 5)
                    Browse.Browse Ventes = Champ<Browse.Browse>(Tabs[1], "browse2");
                    Assert.Equal(new[] { "2", "3" }, Ventes.Items.Cast<BListViewItem>().Select(l => Quantite(Ventes, l)).OrderBy(q => q));
                    Browse.Browse Receptions = Champ<Browse.Browse>(Tabs[2], "browse2");
                    Assert.Single(Receptions.Items.Cast<BListViewItem>());
                    Assert.Equal("25", Quantite(Receptions, Receptions.Items[0]));
                    // Commandes : une ligne de 10 (6 M, 4 L) ; transferts : 2 S vers le magasin du test
                    Browse.Browse Commandes = Champ<Browse.Browse>(Tabs[6], "browse2");
                    Assert.Equal(new[] { "10" }, Commandes.Items.Cast<BListViewItem>().Select(l => Quantite(Commandes, l)));
                    Browse.Browse Transferts = Champ<Browse.Browse>(Tabs[7], "browse2");
                    Assert.Equal(new[] { "2" }, Transferts.Items.Cast<BListViewItem>().Select(l => Quantite(Transferts, l)));
                    Fiche.Close();
                }
            });
            }
            finally
            {
                Courants.SetValue(SGBDM.Replicateur, null);
                Sql(SupprimeTransfert);
            }
        }

        const string SupprimeTransfert = "DELETE FROM dettra WHERE no_dettra = @t; DELETE FROM ligtra WHERE no_ligtra = @t; DELETE FROM enttra WHERE no_enttra = @t; DELETE FROM magasin WHERE no_magasin = @m;";

        static void Sql(string Requete)
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString(Rensaren);
            try { BaseLocale.Executer(Pool, Requete, "@m", 999 * 16384L + 20, "@t", 999 * 16384L + 20); }
            finally { Pool.CloseConnections(); }
        }

        /// <summary>Sum of the size columns of a line.</summary>
        static string Quantite(Browse.Browse Liste, BListViewItem Ligne)
        {
            decimal Total = 0;
            foreach (BColumnHeader Colonne in Liste.Columns)
                if (Colonne.Tag != null && Ligne.data[Colonne.Index].donnee != null)
                    Total += Convert.ToDecimal(Ligne.data[Colonne.Index].donnee);
            return Total.ToString("0");
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
