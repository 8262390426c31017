using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LienSGBDM;
using Listes;
using ObnoTor;
using PlanAchat;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 060's purchase plan entry (SaisiePLan) on the demo plan of 3_demo.sql, behind the login: the
    /// plan's brand is chosen, the buyer's allowance is entered on row 7 and saved through the
    /// server, and a new window reads it back.
    /// </summary>
    [Collection("Fenêtres")]
    public class SaisiePlanTests
    {
        const string Rensaren = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";
        const long NoPlan = 700 * 16384L;
        const BindingFlags Prive = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void AnAllowanceEnteredForTheBrandIsSavedAndReadBack()
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            // A profile of the test's own that may order and enter plans (Mouvement_Commande, PLanAchat_read/write)
            const long No = 700 * 16384L + 2;
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'planachat', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,170,214,215', '', 16384)", "@n", No);
            BaseLocale.Executer(Pool, "UPDATE detplan SET qtesai = 0, pasai = 0 WHERE no_entplan = @p", "@p", NoPlan);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "planachat", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        Filters.FilterComponent.ReconstructBuildinCategories();
                        SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                        VForm Principale = new VForm();
                        Principale.Menu = new MainMenu();
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();

                        SaisiePLan Saisie = Ouvre();
                        BListView Detail = Champ<BListView>(Saisie, "bListDonnee");
                        // The brand's figures: sales 5 for 60, orders 10 for 120 (as drawn); nothing entered yet
                        BListViewItem Commandes = Detail.Items.Cast<BListViewItem>().Single(l => Convert.ToString(l.data[0].donnee) == "Commandes");
                        Assert.Equal(new[] { "120", "10", string.Format("{0:n" + Parametre.CurrentUser.Params.Comportement.TailleDecimal + "}", 12m) },
                            Enumerable.Range(1, 3).Select(i => Commandes.data[i].formatText((BColumnHeader)Detail.Columns[i])));
                        Assert.Equal(0, (int)Champ<object>(Saisie, "_SavQte"));
                        // Row 7 entered: 12 for 150, then Ok saves through the server and closes
                        Saisie.GetType().GetField("_Qte", Prive).SetValue(Saisie, 12);
                        Saisie.GetType().GetField("_PA", Prive).SetValue(Saisie, 150m);
                        Champ<Button>(Saisie, "vOk").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Saisie.IsDisposed));

                        SaisiePLan Relue = Ouvre();
                        Assert.Equal(12, (int)Champ<object>(Relue, "_SavQte"));
                        Assert.Equal(150m, (decimal)Champ<object>(Relue, "_SavPA"));
                        Relue.Close();
                        Principale.Close();
                    });
                }
                Assert.Equal("12 150", BaseLocale.Lire(Pool, "SELECT qtesai || ' ' || ROUND(pasai) FROM detplan WHERE no_entplan = @p", "@p", NoPlan));
            }
            finally
            {
                BaseLocale.Executer(Pool, "UPDATE detplan SET qtesai = 0, pasai = 0 WHERE no_entplan = @p; DELETE FROM profil WHERE no_profil = @n", "@p", NoPlan, "@n", No);
                Pool.CloseConnections();
            }
        }

        /// <summary>Opens the demo plan and chooses its brand, as a click in the brand list does.</summary>
        static SaisiePLan Ouvre()
        {
            SaisiePLan Saisie = new SaisiePLan(NoPlan.ToString());
            Saisie.Show();
            BrowseRetract Marques = Champ<BrowseRetract>(Saisie, "bMarque");
            Assert.True(FenetresDeTest.Pump(() => Marques.Items.Count > 0));
            Marques.Selected = Enumerable.Range(0, Marques.Items.Count).First(i => Convert.ToString(Marques.GetChampDeReference(i)) == "327680");
            Marques.AnnounceNewSelection();
            Assert.True(FenetresDeTest.Pump(() => Champ<BListView>(Saisie, "bListDonnee").Items.Count >= 9));
            FenetresDeTest.Pump(200);
            return Saisie;
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive | BindingFlags.Public).GetValue(Objet);
        }
    }
}
