using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Listes;
using PlanAchat;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 060's purchase plan entry (SaisiePLan) on the demo plan of 3_demo.sql, behind the login: a
    /// brand is chosen, the buyer's allowance is typed in row 7 and saved through the server as
    /// another brand is chosen or « Ok » is clicked.
    /// </summary>
    [Collection("Fenêtres")]
    public class SaisiePlanTests
    {
        const long NoPlan = 700 * 16384L;
        const BindingFlags Prive = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void BudgetsTypedForTwoBrandsAreSavedAndThePlansTotalFollowsEachAutomaticSave()
        {
            // A profile of the test's own that may order and enter plans (Mouvement_Commande, PLanAchat_read/write)
            GestionVteFenetresTests.Fenetres("planachat", "0,1,2,170,214,215", 700 * 16384L + 2, "UPDATE detplan SET qtesai = 0, pasai = 0 WHERE no_entplan = 11468800; " +
                "DELETE FROM detplan WHERE no_entplan = 11468800 AND no_detplan <> 11468800", () =>
            {
                SaisiePLan Saisie = Ouvre();
                BListView Total = Champ<BListView>(Saisie, "bListDonneeT"), Detail = Champ<BListView>(Saisie, "bListDonnee");
                Func<BListView, string> Budget = l => l.Items[7].data[1].donnee + " " + l.Items[7].data[2].donnee;
                Func<decimal, int, string> Lu = (Montant, Qte) => string.Format("{0:n0} {1}", Montant, Qte);
                // Demo Wear's budget typed in row 7, then Lin du Nord chosen: the change of brand saves Demo Wear's, which « Total du plan » adds
                Marque(Saisie, "327680");
                // (its figures: orders 10 for 120, as drawn)
                BListViewItem Commandes = Detail.Items.Cast<BListViewItem>().Single(l => Convert.ToString(l.data[0].donnee) == "Commandes");
                Assert.Equal(new[] { "120", "10", string.Format("{0:n" + Parametre.CurrentUser.Params.Comportement.TailleDecimal + "}", 12m) },
                    Enumerable.Range(1, 3).Select(i => Commandes.data[i].formatText(Detail.Columns[i])));
                Tape(Detail, 1450m, 95);
                Marque(Saisie, "8192001");
                Assert.True(FenetresDeTest.Pump(() => Budget(Total) == Lu(1450m, 95)), Budget(Total));
                Tape(Detail, 780m, 60);
                Marque(Saisie, "327680");
                Assert.True(FenetresDeTest.Pump(() => Budget(Total) == Lu(2230m, 155)), Budget(Total));
                // Demo Wear's read back, changed, and Lin du Nord's read back in its turn
                Assert.Equal(Lu(1450m, 95), Budget(Detail));
                Tape(Detail, 1600m, 110);
                Marque(Saisie, "8192001");
                Assert.True(FenetresDeTest.Pump(() => Budget(Total) == Lu(2380m, 170)), Budget(Total));
                Assert.Equal(Lu(780m, 60), Budget(Detail));
                Champ<Button>(Saisie, "vOk").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Saisie.IsDisposed));
                Assert.Equal("327680 1600 110, 8192001 780 60", GestionVteFenetresTests.Ligne("SELECT string_agg(no_marque || ' ' || ROUND(pasai) || ' ' || qtesai, ', ' ORDER BY no_marque) " +
                    "FROM detplan WHERE no_entplan = @p", "@p", NoPlan)[0]);
            });
        }

        /// <summary>The demo plan opened by « Modifier » in the list of Stock › Commandes › Plans d'achats.</summary>
        static SaisiePLan Ouvre()
        {
            PlanDAchat Liste = GestionVteFenetresTests.Ouvre<PlanDAchat>(new PluginInfos(), "&Stock|&Commandes|&Plans d'achats");
            GestionVteFenetresTests.Selectionne(Champ<Browse.Browse>(Liste, "browse"), NoPlan.ToString());
            Champ<Button>(Liste, "vButtonModify").PerformClick();
            SaisiePLan Saisie = null;
            Assert.True(FenetresDeTest.Pump(() => (Saisie = Liste.OwnedForms.OfType<SaisiePLan>().FirstOrDefault()) != null));
            return Saisie;
        }

        /// <summary>The brand No chosen in the plan's brand list, as a click on its row does, once its figures are read.</summary>
        static void Marque(SaisiePLan Saisie, string No)
        {
            BListView Detail = Champ<BListView>(Saisie, "bListDonnee");
            object Avant = Detail.Items;
            GestionVteFenetresTests.Selectionne(Champ<BrowseRetract>(Saisie, "bMarque"), No);
            Assert.True(FenetresDeTest.Pump(() => Detail.Items != Avant && Detail.Items.Count >= 9), "figures of " + No);
        }

        /// <summary>The budget typed in the entry row (7) of the plan's figures: its amount, then its quantity.</summary>
        static void Tape(BListView Detail, decimal Montant, int Qte)
        {
            FenetresDeTest.Saisit(Detail, 7, 1, Montant);
            FenetresDeTest.Saisit(Detail, 7, 2, Qte);
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive | BindingFlags.Public).GetValue(Objet);
        }
    }
}
