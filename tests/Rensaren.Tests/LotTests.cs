using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Listes;
using ObnoTor;
using Xunit;
using static Rensaren.Tests.GestionVteFenetresTests;

namespace Rensaren.Tests
{
    /// <summary>026's bundle and quantity-sale plans (Ventes › Lots, ventes quantitatives et promotions par
    /// ensembles) on the demo model TS300, behind the login.</summary>
    [Collection("Fenêtres")]
    public class LotTests
    {
        private const string Menu = "&Ventes|&Lots, ventes quantitatives et promotions par ensembles";

        /// <summary>The plans' list, opened from its menu entry as the entry's Launch does once the licence passes.</summary>
        private static VForm Liste()
        {
            PlugIns.PluginEntry Entree = new GestionVte.PluginParametrage().PluginEntries.Single(e => e.Name == Menu && e.CallEntry.Name == "GestionLot");
            VForm Fenetre = (VForm)Entree.CreatePluginObject();
            Fenetre.RunPlug(Entree, null);
            return Fenetre;
        }

        /// <summary>The plan window the list's button Bouton opens, once its plan is loaded.</summary>
        private static VForm Plan(VForm Liste, string Bouton)
        {
            Form[] Avant = Application.OpenForms.Cast<Form>().ToArray();
            Champ<Button>(Liste, Bouton).PerformClick();
            VForm Plan = null;
            Assert.True(FenetresDeTest.Pump(() => (Plan = Application.OpenForms.OfType<VForm>().FirstOrDefault(f => f.GetType().Name == "SaisiePlanLot" && !Avant.Contains(f))) != null
                && V(Plan, "_LotPlan") != null));
            return Plan;
        }

        [Fact]
        public void APromotionBySetsEnteredInANewPlanIsSavedWithItsElement()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Plans = "(SELECT no_lotplan FROM lotplan WHERE libelle = '" + Libelle + "')";
            // A profile of the test's own that may change the bundle plans (CSTRights.Lot_Read, Lot_Write)
            Fenetres("lots", "0,1,2,253,254", 990082096L, "DELETE FROM promounite WHERE no_promogroup IN (SELECT no_promogroup FROM promogroup WHERE no_lotplan IN " + Plans + "); " +
                "DELETE FROM promogroup WHERE no_lotplan IN " + Plans + "; DELETE FROM lotplanmagasin WHERE no_lotplan IN " + Plans + "; DELETE FROM lotplan WHERE libelle = '" + Libelle + "'", () =>
            {
                VForm Lots = Liste();
                VForm Saisie = Plan(Lots, "vButtonCreate");
                Champ<Control>(Saisie, "vLibelle").Text = Libelle;
                Champ<AvControl.AvMultiMag>(Saisie, "avMultiMag1").LoadListMags(new System.Collections.Generic.List<string> { "16384" });

                // Promotions par ensembles: 20 % off a set of two articles
                TabControl Onglets = Champ<TabControl>(Saisie, "vTabSaisie");
                Onglets.SelectedTab = Champ<TabPage>(Saisie, "vTabEnsemble");
                Control Promo = Champ<Control>(Saisie, "saisiePormo1");
                Champ<Control>(Promo, "vLibelle").Text = "deux pour le prix";
                Champ<NumericUpDown>(Promo, "vPourcentage").Value = 20;
                Champ<Button>(Promo, "vAjoute").PerformClick();
                BListView Elements = Champ<BListView>(Promo, "browseUnites");
                Elements.EditCase(0, 1);
                Elements.GetControlSaisie().Donnee = 2;
                Assert.False((bool)typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Elements, new object[] { EventArgsEdit.SensValidation.Suivant }));
                Champ<Button>(Saisie, "vOk").PerformClick();

                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Ligne("SELECT COUNT(*) FROM promounite AS pu JOIN promogroup AS pg ON pg.no_promogroup = pu.no_promogroup JOIN lotplan AS pl ON pl.no_lotplan = pg.no_lotplan WHERE pl.libelle = @l", "@l", Libelle)[0]) == 1, 30000));
                object[] Lu = Ligne("SELECT pg.libelle, pg.pourcentage, pg.isfixe, pu.qte, pm.no_magasin FROM lotplan AS pl JOIN lotplanmagasin AS pm ON pm.no_lotplan = pl.no_lotplan " +
                    "JOIN promogroup AS pg ON pg.no_lotplan = pl.no_lotplan JOIN promounite AS pu ON pu.no_promogroup = pg.no_promogroup WHERE pl.libelle = @l", "@l", Libelle);
                Assert.Equal("deux pour le prix", Convert.ToString(Lu[0]).ToLower());
                Assert.Equal(0.2m, Convert.ToDecimal(Lu[1]));
                Assert.False(Convert.ToBoolean(Lu[2]));
                Assert.Equal(2, Convert.ToInt32(Lu[3]));
                Assert.Equal(16384L, Convert.ToInt64(Lu[4]));
                Assert.True(FenetresDeTest.Pump(() => Champ<Control>(Promo, "vLibelle").Text == ""));
                Saisie.Close();
                Lots.Close();
            });
        }
    }
}
