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
    /// ensembles) on the demo models TS300 and CH100, behind the login.</summary>
    [Collection("Fenêtres")]
    public class LotTests
    {
        private const string Menu = "&Ventes|&Lots, ventes quantitatives et promotions par ensembles";

        /// <summary>The plans' list, opened from its menu entry as the entry's Launch does once the licence passes.</summary>
        internal static VForm Liste()
        {
            PlugIns.PluginEntry Entree = new GestionVte.PluginParametrage().PluginEntries.Single(e => e.Name == Menu && e.CallEntry.Name == "GestionLot");
            VForm Fenetre = (VForm)Entree.CreatePluginObject();
            Fenetre.RunPlug(Entree, null);
            return Fenetre;
        }

        /// <summary>The plan window the list's button Bouton opens, once its plan is loaded.</summary>
        internal static VForm Plan(VForm Liste, string Bouton)
        {
            Form[] Avant = Application.OpenForms.Cast<Form>().ToArray();
            Champ<Button>(Liste, Bouton).PerformClick();
            VForm Plan = null;
            Assert.True(FenetresDeTest.Pump(() => (Plan = Application.OpenForms.OfType<VForm>().FirstOrDefault(f => f.GetType().Name == "SaisiePlanLot" && !Avant.Contains(f))) != null
                && V(Plan, "_LotPlan") != null));
            return Plan;
        }

        /// <summary>
        /// The demo store ticked in Plan once its store list is read: at the end of that reading the window shows the plan's
        /// own stores (none for a new plan), as a user sees them before ticking one.
        /// </summary>
        internal static void MagasinDeDemonstration(VForm Plan)
        {
            AvControl.AvMultiMag Magasins = Champ<AvControl.AvMultiMag>(Plan, "avMultiMag1");
            ListeAvecBouton Liste = (ListeAvecBouton)V(Magasins, "browseMag");
            Assert.True(FenetresDeTest.Pump(() => (bool)V(Magasins, "_LecteurUneFois") && !FenetresDeTest.Lit(Liste)), "stores");
            FenetresDeTest.Pump(300);
            Magasins.LoadListMags(new System.Collections.Generic.List<string> { "16384" });
        }

        /// <summary>The quantity-sale grid of Plan for bundles of Qte of the demo model, once read.</summary>
        internal static BrowseMem<GestionVte.Lot.DonneeSaisieQte> Quantites(VForm Plan, int Qte)
        {
            Champ<MelnoBex.VNumericUpDown>(Plan, "vNumericQte").Value = Qte;
            SelectionUniversel.AvListeRecherCriteres Modeles = Champ<SelectionUniversel.AvListeRecherCriteres>(Plan, "avListeRecherCriteres1");
            FenetresDeTest.ModelesListes(Modeles);
            Modeles.SetForceSelection("180224");
            BrowseMem<GestionVte.Lot.DonneeSaisieQte> Grille = Champ<BrowseMem<GestionVte.Lot.DonneeSaisieQte>>(Plan, "vSaisieLotQuantite");
            Assert.True(FenetresDeTest.Pump(() => Grille.Items.Count == 2 && (int)V(Grille, "QteLot") == Qte));
            return Grille;
        }

        internal static int Taille(BrowseMem<GestionVte.Lot.DonneeSaisieQte> Grille, string No_LibTaille)
        {
            return Enumerable.Range(0, Grille.Items.Count).Single(i => Grille.GetChampDeReference(i).No_LibTaille == No_LibTaille);
        }

        [Fact]
        public void AQuantitySaleOfThreeEnteredInANewPlanIsSavedAsABundleAndReadBack()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile of the test's own that may change the bundle plans (CSTRights.Lot_Read, Lot_Write)
            Fenetres("lots", "0,1,2,253,254", 990082080L, SansPlanDeLots(Libelle), () =>
            {
                VForm Lots = Liste();
                // Opened as a new user sees it (no layout of their own saved): the demo's two stores and two rows of the plan's models in sight
                TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("nouveau-" + Guid.NewGuid().ToString("N"));
                VForm Saisie;
                try { Saisie = Plan(Lots, "vButtonCreate"); }
                finally { Parametre.CurrentUser.ConfortParams = Confort; }
                Func<BListView, int> Rangs = l => (((Control)V(l, "bPanel")).ClientSize.Height - (int)typeof(BListView).GetMethod("_TailleEntete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l, null)) / (int)V(l, "_Tailleligne");
                BListView Magasins = (BListView)V(Champ<Control>(Saisie, "avMultiMag1"), "browseMag"), Modeles = Champ<BListView>(Saisie, "bModeleLot");
                Assert.True(Rangs(Magasins) >= 2 && Rangs(Modeles) >= 2, "rows in sight: " + Rangs(Magasins) + ", " + Rangs(Modeles));
                // its dates' labels whole, each as wide as its text, beside its date
                Label[] Dates = new[] { "vLabel3", "vLabel2" }.Select(n => Champ<Label>(Saisie, n)).ToArray();
                Assert.True(Dates.All(l => l.PreferredWidth <= l.Width && l.Right <= Champ<Control>(Saisie, "avDateDeb").Left), string.Join(", ", Dates.Select(l => l.Text + " " + l.Width + " for " + l.PreferredWidth)));

                // The plan's name and the demo store; three TS300 of size M sold together for 39
                Champ<Control>(Saisie, "vLibelle").Text = Libelle;
                MagasinDeDemonstration(Saisie);
                // (the window opens on the tab last used)
                Champ<TabControl>(Saisie, "vTabSaisie").SelectedTab = Champ<TabPage>(Saisie, "vTabLotQ");
                BrowseMem<GestionVte.Lot.DonneeSaisieQte> Grille = Quantites(Saisie, 3);
                int M = Taille(Grille, "344064");
                // The grid gives the three articles' price and cost, and the bundles their stock allows
                Assert.Equal(45m, Convert.ToDecimal(Grille.Items[M].data[3].donnee));
                Assert.Equal(15m, Convert.ToDecimal(Grille.Items[M].data[2].donnee));
                Assert.Equal(3, Convert.ToInt32(Grille.Items[M].data[6].donnee));
                Grille.EditCase(M, 5);
                Grille.GetControlSaisie().Donnee = 39m;
                Assert.False((bool)typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grille, new object[] { EventArgsEdit.SensValidation.Suivant }));
                Assert.Equal(13.33m, Convert.ToDecimal(Grille.Items[M].data[4].donnee));
                Champ<Button>(Saisie, "vOk").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Ligne("SELECT COUNT(*) FROM lotprix AS lp JOIN lot AS l ON l.no_lot = lp.no_lot JOIN lotplan AS pl ON pl.no_lotplan = l.no_lotplan WHERE pl.libelle = @l", "@l", Libelle)[0]) == 1, 30000));

                // Saved: the plan for the store, a bundle of 3 whose model is TS300-x3, its price on its article (size M in the store) and its one component
                object[] Lu = Ligne("SELECT pm.no_magasin, l.qte, m.code_modele, lp.pv, a.no_magasin, a.no_libtaille, lc.no_critmod, lc.no_libtaille, lc.qte, lp.no_article FROM lotplan AS pl " +
                    "JOIN lotplanmagasin AS pm ON pm.no_lotplan = pl.no_lotplan JOIN lot AS l ON l.no_lotplan = pl.no_lotplan JOIN critmod AS c ON c.no_critmod = l.no_critmod " +
                    "JOIN modele AS m ON m.no_modele = c.no_modele JOIN lotprix AS lp ON lp.no_lot = l.no_lot JOIN article AS a ON a.no_article = lp.no_article " +
                    "JOIN lotcomposant AS lc ON lc.no_lotprix = lp.no_lotprix WHERE pl.libelle = @l", "@l", Libelle);
                Assert.Equal(16384L, Convert.ToInt64(Lu[0]));
                Assert.Equal(3, Convert.ToInt32(Lu[1]));
                Assert.Equal("ts300-x3", Lu[2]);
                Assert.Equal(39m, Convert.ToDecimal(Lu[3]));
                Assert.Equal(16384L, Convert.ToInt64(Lu[4]));
                Assert.Equal(344064L, Convert.ToInt64(Lu[5]));
                Assert.Equal(180224L, Convert.ToInt64(Lu[6]));
                Assert.Equal(344064L, Convert.ToInt64(Lu[7]));
                Assert.Equal(1, Convert.ToInt32(Lu[8]));

                // Valider reads the model's bundles back from the base: the grid's entry is the saved bundle price's
                Func<GestionVte.Lot.DonneeSaisieLot> Saisi = () => ((System.Collections.Generic.Dictionary<string, GestionVte.Lot.DonneeSaisieLot>)V(Grille, "DicSaisieLot")).Where(d => d.Key == "16384-3-344064").Select(d => d.Value).SingleOrDefault();
                Assert.True(FenetresDeTest.Pump(() => Saisi() != null && Saisi().No_Article == Convert.ToString(Lu[9]), 30000));
                Assert.Equal(39m, Saisi().Pv);
                Assert.Equal(39m, Convert.ToDecimal(Grille.Items[Taille(Grille, "344064")].data[5].donnee));
                Assert.Equal(0m, Convert.ToDecimal(Grille.Items[Taille(Grille, "327680")].data[5].donnee));
                Saisie.Close();
                Lots.Close();
            });
        }

        [Fact]
        public void ABundlePlanSavedAndClosedReopensFromTheListForAUserWhoMayReactivateIt()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile of the test's own that may change the bundle plans and reactivate a plan set aside (CSTRights.Admin_Fantome)
            Fenetres("lots", "0,1,2,212,253,254", 990082112L, SansPlanDeLots(Libelle), () =>
            {
                VForm Lots = Liste();
                VForm Saisie = Plan(Lots, "vButtonCreate");
                // Two TS300 of size S sold together for 25
                Champ<Control>(Saisie, "vLibelle").Text = Libelle;
                // (TS300 chosen before the store is ticked, as a user may, then again once it is: its grid read then)
                SelectionUniversel.AvListeRecherCriteres Modeles = Champ<SelectionUniversel.AvListeRecherCriteres>(Saisie, "avListeRecherCriteres1");
                FenetresDeTest.ModelesListes(Modeles);
                Modeles.SetForceSelection("180224");
                MagasinDeDemonstration(Saisie);
                Champ<TabControl>(Saisie, "vTabSaisie").SelectedTab = Champ<TabPage>(Saisie, "vTabLotQ");
                BrowseMem<GestionVte.Lot.DonneeSaisieQte> Grille = Quantites(Saisie, 2);
                int S = Taille(Grille, "327680");
                Grille.EditCase(S, 5);
                Grille.GetControlSaisie().Donnee = 25m;
                Assert.False((bool)typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grille, new object[] { EventArgsEdit.SensValidation.Suivant }));
                Champ<Button>(Saisie, "vOk").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Ligne("SELECT COUNT(*) FROM lotprix AS lp JOIN lot AS l ON l.no_lot = lp.no_lot JOIN lotplan AS pl ON pl.no_lotplan = l.no_lotplan WHERE pl.libelle = @l", "@l", Libelle)[0]) == 1, 30000));
                Saisie.Close();
                // (the window's closing sets the plan aside, on its own thread: maj Suppression)
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt32(Ligne("SELECT maj FROM lotplan WHERE libelle = @l", "@l", Libelle)[0]) == (int)DalvaFen.OpMaj.Suppression), "set aside");

                // The saved plan in the list, opened again
                Lots.Close();
                Lots = Liste();
                Browse.Browse Plans = Champ<Browse.Browse>(Lots, "browse");
                Func<int, bool> LePlan = i => string.Equals(Convert.ToString(Plans.Items[i].data[0].donnee), Libelle, StringComparison.OrdinalIgnoreCase);
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Plans) && Enumerable.Range(0, Plans.Items.Count).Any(LePlan)), "the saved plan listed");
                Plans.Selected = Enumerable.Range(0, Plans.Items.Count).Single(LePlan);
                // The plan closed after its save is set aside (maj Suppression): « Modifier » reactivates it, for a user holding
                // the right (ReActivation, CSTRights.Admin_Fantome), and opens it
                VForm Relu = Plan(Lots, "vButtonModify");
                Assert.Equal((int)DalvaFen.OpMaj.Modification, Convert.ToInt32(Ligne("SELECT maj FROM lotplan WHERE libelle = @l", "@l", Libelle)[0]));
                Assert.True(FenetresDeTest.Pump(() => string.Equals(Champ<Control>(Relu, "vLibelle").Text, Libelle, StringComparison.OrdinalIgnoreCase)), "the plan reopened");
                Relu.Close();
                Lots.Close();
            });
        }

        /// <summary>
        /// A plan named Libelle made in the list's « Créer », tab « Modèles par lots »: a lot « duo » of CH100 (a model without
        /// category) in the colour Chemise, bleu by default, and TS300 in the demo's size grid, at 50 in size S (and at PrixM in M, if
        /// given), once « Valider » saved it; the plan's window is given back.
        /// </summary>
        internal static VForm LotDuo(VForm Lots, string Libelle, decimal PrixM = 0, string Chemise = "327680")
        {
            VForm Saisie = Plan(Lots, "vButtonCreate");
            Champ<Control>(Saisie, "vLibelle").Text = Libelle;
            MagasinDeDemonstration(Saisie);
            Champ<TabControl>(Saisie, "vTabSaisie").SelectedTab = Champ<TabPage>(Saisie, "vTabModele");
            BListView Modeles = Champ<BListView>(Saisie, "vListModeleLot");
            Champ<AvTextBox.AvRechFile>(Saisie, "avGrille").Choix = "327680";
            Assert.True(FenetresDeTest.Pump(() => Modeles.Columns.Cast<BColumnHeader>().Count(c => c.Tag != null) == 3), "size grid");
            // Each model chosen in the search box, then « + »
            foreach (string Critmod in new[] { Chemise, "180224" })
            {
                ((AvTextBox.AvCritmod)V(Champ<Control>(Saisie, "avCritModSelect1"), "avCritmod")).Choix = Critmod;
                Clique(Saisie, "vAddModele");
                Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count == (Critmod == Chemise ? 1 : 2)), "model " + Critmod);
            }
            // The lot's model: its code and labels; its categories and levels, labelled (the models share blank levels 1, 3 and 4, and
            // differ in the others), its label layout and taxes (they differ)
            GestionVte.Lot.ChampModele Fiche = Champ<GestionVte.Lot.ChampModele>(Saisie, "champModele1");
            Fiche.avModele.Text = "duo";
            Fiche.vLibelleModele.Text = "duo chemise t-shirt";
            Fiche.vLibelleCritere.Text = "bleu et blanc";
            foreach (AvTextBox.AvRechFile Categorie in new[] { Fiche.avCat1, Fiche.avCat2, Fiche.avCat3, Fiche.avCat4 })
                Categorie.Choix = "180224";
            foreach (AvTextBox.AvRechFile Niveau in new[] { Fiche.avNiveau1, Fiche.avNiveau3, Fiche.avNiveau4 })
                Niveau.Choix = "16384004";
            Fiche.avNiveau2.Choix = "16384002";
            Fiche.avEtiquette.Choix = "180224";
            Fiche.avTaxes.Choix = "180224";
            BrowseMem<GestionVte.Lot.DonneeSaisieQte> Prix = Champ<BrowseMem<GestionVte.Lot.DonneeSaisieQte>>(Saisie, "vListeQuantiteLot");
            FenetresDeTest.Saisit(Prix, Taille(Prix, "327680"), 5, 50m);
            if (PrixM != 0)
                FenetresDeTest.Saisit(Prix, Taille(Prix, "344064"), 5, PrixM);
            Clique(Saisie, "vOk");
            // (the window empties its entry once the lot is saved)
            Assert.True(FenetresDeTest.Pump(() => LotLu(Libelle) != "" && Modeles.Items.Count == 0, 30000), "the lot saved");
            return Saisie;
        }

        /// <summary>The button Bouton of Fenetre clicked once the window takes input again (it takes none while it reads).</summary>
        internal static void Clique(VForm Fenetre, string Bouton)
        {
            Button Cible = Champ<Button>(Fenetre, Bouton);
            Assert.True(FenetresDeTest.Pump(() => Cible.CanSelect), Bouton);
            Cible.PerformClick();
        }

        /// <summary>The lots of the plan Libelle, each size's price and components, their articles on the lot's model.</summary>
        static string LotLu(string Libelle)
        {
            return Convert.ToString(Ligne("SELECT string_agg(m.code_modele || ' ' || lt.libelle || ' ' || ROUND(lp.pv) || ' ' || (SELECT string_agg(lc.no_critmod || ':' || lc.no_libtaille, ',' ORDER BY lc.no_critmod) " +
                "FROM lotcomposant AS lc WHERE lc.no_lotprix = lp.no_lotprix), ' | ' ORDER BY lt.ordre) FROM lotplan AS pl JOIN lot AS l ON l.no_lotplan = pl.no_lotplan JOIN lotprix AS lp ON lp.no_lot = l.no_lot " +
                "JOIN article AS a ON a.no_article = lp.no_article AND a.no_critmod = l.no_critmod JOIN libtaille AS lt ON lt.no_libtaille = a.no_libtaille JOIN critmod AS c ON c.no_critmod = l.no_critmod " +
                "JOIN modele AS m ON m.no_modele = c.no_modele WHERE pl.libelle = @l", "@l", Libelle)[0]);
        }

        [Fact]
        public void ALotOfCH100BlancAndTS300IsSavedThenReopenedByModifierChangedAndSavedAgain()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile of the test's own that may change the bundle plans (CSTRights.Lot_Read, Lot_Write)
            Fenetres("lots", "0,1,2,253,254", 990082128L, SansPlanDeLots(Libelle), () => EntreesDeMenuTests.SansErreur(() =>
            {
                VForm Lots = Liste();
                VForm Saisie = LotDuo(Lots, Libelle, Chemise: "278528");
                Assert.Equal("duo S 50 180224:327680,278528:327680", LotLu(Libelle));
                // « Modifier » on the lot listed under the plan: its model's fields and its price read back
                BrowseMem<GestionVte.Lot.DonneeSaisieQte> Prix = Modifier(Saisie);
                GestionVte.Lot.ChampModele Fiche = Champ<GestionVte.Lot.ChampModele>(Saisie, "champModele1");
                Assert.Equal(new[] { "bleu et blanc", "Bleu" }, new[] { Fiche.vLibelleCritere.Text, Fiche.avNiveau2.Text });
                Assert.Equal(50m, Convert.ToDecimal(Prix.Items[Taille(Prix, "327680")].data[5].donnee));
                // S at 48 and M, new, at 52, saved again in the same lot and model
                FenetresDeTest.Saisit(Prix, Taille(Prix, "327680"), 5, 48m);
                FenetresDeTest.Saisit(Prix, Taille(Prix, "344064"), 5, 52m);
                Clique(Saisie, "vOk");
                Assert.True(FenetresDeTest.Pump(() => LotLu(Libelle) == "duo S 48 180224:327680,278528:327680 | duo M 52 180224:344064,278528:344064" && Prix.Items.Count == 0, 30000), LotLu(Libelle));
                Saisie.Close();
                Lots.Close();
            }));
        }

        /// <summary>« Modifier » on the lot listed under the plan of Saisie, once its two models, its model and its prices are read back
        /// in the window; their grid is given back.</summary>
        internal static BrowseMem<GestionVte.Lot.DonneeSaisieQte> Modifier(VForm Saisie)
        {
            Browse.Browse Enregistres = Champ<Browse.Browse>(Saisie, "bModeleLot");
            Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Enregistres) && Enregistres.Items.Count == 1), "the lot listed");
            Enregistres.Selected = 0;
            Clique(Saisie, "vModif");
            GestionVte.Lot.ChampModele Fiche = Champ<GestionVte.Lot.ChampModele>(Saisie, "champModele1");
            BrowseMem<GestionVte.Lot.DonneeSaisieQte> Prix = Champ<BrowseMem<GestionVte.Lot.DonneeSaisieQte>>(Saisie, "vListeQuantiteLot");
            Assert.True(FenetresDeTest.Pump(() => Champ<BListView>(Saisie, "vListModeleLot").Items.Count == 2 && Fiche.avModele.Text == "duo" && Prix.Items.Count == 2), "the lot reopened");
            return Prix;
        }

        /// <summary>What a bundle plan named Libelle wrote: its bundles' models, articles and codes, prices, components and stores.</summary>
        internal static string SansPlanDeLots(string Libelle)
        {
            string Plans = "(SELECT no_lotplan FROM lotplan WHERE libelle = '" + Libelle + "')";
            string Critmods = "(SELECT no_critmod FROM lot WHERE no_lotplan IN " + Plans + ")";
            return "DELETE FROM lotcomposant WHERE no_lotprix IN (SELECT no_lotprix FROM lotprix WHERE no_lot IN (SELECT no_lot FROM lot WHERE no_lotplan IN " + Plans + ")); " +
                "DELETE FROM code WHERE no_code IN (SELECT no_code FROM critcode WHERE no_critmod IN " + Critmods + "); DELETE FROM critcode WHERE no_critmod IN " + Critmods + "; " +
                "DELETE FROM article WHERE no_critmod IN " + Critmods + "; DELETE FROM modele WHERE no_modele IN (SELECT no_modele FROM critmod WHERE no_critmod IN " + Critmods + "); " +
                "DELETE FROM critmod WHERE no_critmod IN " + Critmods + "; DELETE FROM lotprix WHERE no_lot IN (SELECT no_lot FROM lot WHERE no_lotplan IN " + Plans + "); " +
                "DELETE FROM lot WHERE no_lotplan IN " + Plans + "; DELETE FROM lotplanmagasin WHERE no_lotplan IN " + Plans + "; DELETE FROM lotplan WHERE libelle = '" + Libelle + "'";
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
                MagasinDeDemonstration(Saisie);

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
