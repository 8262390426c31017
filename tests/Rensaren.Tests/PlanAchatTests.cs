using System.Collections.Generic;
using DalvaFen;
using PlanAchat;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A purchase plan cell is found by the plan number and one key column per level of detail
    /// chosen for the plan.
    /// </summary>
    public class PlanAchatTests
    {
        [Fact]
        public void PlanCellConditionHasOneParameterPerLevel()
        {
            List<string> Champs = new List<string>();
            string Condition = "";

            InfoPlan.CalculBorne(Champs, ref Condition, ElementDeSaisie.Marque | ElementDeSaisie.PointDeVente);

            Assert.Equal("no_entplan = '{0}' AND no_magasin = '{1}' AND no_marque = '{2}'", Condition);
            Assert.Equal(new[] { "no_entplan", "no_magasin", "no_marque" }, Champs.ToArray());
        }
    }
}

namespace Rensaren.Tests
{
    /// <summary>
    /// 060's plug-in entry opens the list of purchase plans (PlanDAchat, the window AvRechFile.table.PlanAchat
    /// names); the demo plan opens from it in its entry window on its own number.
    /// </summary>
    [Xunit.Collection("Fenêtres")]
    public class PlanDAchatTests
    {
        const string Rensaren = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";
        const long NoProfil = 12 * 16384L + 2;

        [Xunit.Fact]
        public void MenuEntryListsThePlansAndOpensOneInItsEntryWindow()
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            // A profile of the test's own that may read the plans (PLanAchat_read)
            BehindLicence.Profil(Pool, NoProfil, "plans", "0,1,2,214");
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "plans", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        ObnoTor.VForm Principale = BehindLicence.Principale();
                        PlugIns.PluginEntry Entree = System.Linq.Enumerable.Single(new PluginInfos().PluginEntries, e => e.CallEntry == typeof(PlanDAchat));
                        Xunit.Assert.Equal("&Stock|&Commandes|&Plans d'achats", Entree.Name);
                        PlanDAchat Liste = (PlanDAchat)Entree.CreatePluginObject();
                        Liste.RunPlug(Entree, null);
                        Browse.Browse Plans = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                        Xunit.Assert.True(FenetresDeTest.Pump(() => Plans.Items.Count > 0));
                        int Ligne = System.Linq.Enumerable.Single(System.Linq.Enumerable.Range(0, Plans.Items.Count), i => System.Convert.ToString(Plans.GetChampDeReference(i)) == "11468800");
                        Xunit.Assert.Equal("plan été 2026", System.Convert.ToString(Plans.Items[Ligne].data[0].donnee));

                        Plans.Selected = Ligne;
                        ((System.Windows.Forms.Button)Liste.Controls.Find("vButtonModify", true)[0]).PerformClick();
                        SaisiePLan Saisie = Xunit.Assert.Single(System.Linq.Enumerable.OfType<SaisiePLan>(Liste.OwnedForms));
                        Xunit.Assert.Equal("11468800", Saisie.No_EntPlan);
                        Saisie.Close();
                        Liste.Close();
                        Principale.Close();
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n", "@n", NoProfil);
                Pool.CloseConnections();
            }
        }

        [Xunit.Fact]
        public void APlanOpenedThreeTimesShowsItsTotalWholeEachTime()
        {
            TroisFois((Saisie, Fois) =>
            {
                // « Total du plan » under « Sélection », as wide as it
                Listes.BListView Total = (Listes.BListView)Saisie.Controls.Find("bListDonneeT", true)[0], Selection = (Listes.BListView)Saisie.Controls.Find("bListDonnee", true)[0];
                System.Drawing.Point Bas = Total.PointToScreen(System.Drawing.Point.Empty), Haut = Selection.PointToScreen(System.Drawing.Point.Empty);
                Xunit.Assert.True(Bas.X == Haut.X && Bas.Y > Haut.Y + Selection.Height && Total.Width == Selection.Width, Fois + ": " + Bas + " " + Total.Size + ", " + Haut + " " + Selection.Size);
            });
        }

        [Xunit.Fact]
        public void APlanOpenedThreeTimesShowsItsFiguresRowWholeEachTime()
        {
            TroisFois((Saisie, Fois) =>
            {
                // C.A., Remises… and % Marge…: each table's row whole in its body, under its header, clear of the other table
                Listes.BListView[] Tables = System.Array.ConvertAll(new[] { "bListInfo1", "bListInfo2" }, n => (Listes.BListView)Saisie.Controls.Find(n, true)[0]);
                foreach (Listes.BListView Table in Tables)
                {
                    System.Windows.Forms.Control Corps = (System.Windows.Forms.Control)typeof(Listes.BListView).GetField("bPanel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Table);
                    int Entete = (int)typeof(Listes.BListView).GetMethod("_TailleEntete", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Table, null);
                    System.Drawing.Rectangle Ligne = Corps.RectangleToScreen(new System.Drawing.Rectangle(0, Entete, Corps.ClientSize.Width, Table.Items[0].Height));
                    Listes.BListView Autre = Tables[Table == Tables[0] ? 1 : 0];
                    Xunit.Assert.True(Corps.ClientSize.Height >= Entete + Table.Items[0].Height && FenetresDeTest.EnVueEntier(Corps) && !Autre.RectangleToScreen(Autre.ClientRectangle).IntersectsWith(Ligne),
                        Fois + ": " + Table.Name + " " + Corps.ClientSize + " for " + Entete + " + " + Table.Items[0].Height + ", row " + Ligne);
                }
            });
        }

        /// <summary>The demo plan opened three times by « Modifier » in Stock › Commandes › Plans d'achats, Voit checking each opening once read.</summary>
        static void TroisFois(System.Action<SaisiePLan, int> Voit)
        {
            GestionVteFenetresTests.Fenetres("plans", "0,1,2,214", NoProfil, "", () => EntreesDeMenuTests.SansErreur(() =>
            {
                PlanDAchat Liste = GestionVteFenetresTests.Ouvre<PlanDAchat>(new PluginInfos(), "&Stock|&Commandes|&Plans d'achats");
                GestionVteFenetresTests.Selectionne((Browse.Browse)Liste.Controls.Find("browse", true)[0], "11468800");
                for (int Fois = 1; Fois <= 3; Fois++)
                {
                    ((System.Windows.Forms.Button)Liste.Controls.Find("vButtonModify", true)[0]).PerformClick();
                    SaisiePLan Saisie = null;
                    Xunit.Assert.True(FenetresDeTest.Pump(() => (Saisie = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<SaisiePLan>(Liste.OwnedForms))) != null));
                    Listes.BListView Total = (Listes.BListView)Saisie.Controls.Find("bListDonneeT", true)[0];
                    Xunit.Assert.True(FenetresDeTest.Pump(() => Total.Items.Count > 0 && EntreesDeMenuTests.Lue(Saisie)));
                    Voit(Saisie, Fois);
                    Saisie.Close();
                }
                Liste.Close();
            }));
        }

        [Xunit.Fact]
        public void APlanDeletedFromTheListLeavesIt()
        {
            GestionVteFenetresTests.Fenetres("plans", "0,1,2,214,215", NoProfil, "UPDATE entplan SET quarantaine = 0 WHERE no_entplan = 11468800", () =>
            {
                PlanDAchat Liste = GestionVteFenetresTests.Ouvre<PlanDAchat>(new PluginInfos(), "&Stock|&Commandes|&Plans d'achats");
                Browse.Browse Plans = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                GestionVteFenetresTests.Selectionne(Plans, "11468800");
                // « Supprimer », answered « Oui »: the demo plan is set aside (quarantaine) and the list no longer shows it
                System.Collections.Generic.List<string> Vus = GestionVteFenetresTests.EnRepondantOui(() =>
                {
                    ((System.Windows.Forms.Button)Liste.Controls.Find("vButtonDelete", true)[0]).PerformClick();
                    Xunit.Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Plans) && !System.Linq.Enumerable.Any(System.Linq.Enumerable.Range(0, Plans.Items.Count),
                        i => System.Convert.ToString(Plans.GetChampDeReference(i)) == "11468800")), "the plan still listed");
                });
                Xunit.Assert.Single(Vus);
                Xunit.Assert.Equal(1, System.Convert.ToInt32(GestionVteFenetresTests.Ligne("SELECT quarantaine FROM entplan WHERE no_entplan = @p", "@p", 11468800L)[0]));
                Liste.Close();
            });
        }

        [Xunit.Fact]
        public void BudgetEtAchatsShowsTheStoresDefaultPlanAndRecalculatesIt()
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            BehindLicence.Profil(Pool, NoProfil, "plans", "0,1,2,214");
            TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "plans", "demo");
                    FenetresDeTest.Run(() => EntreesDeMenuTests.SansErreur(() =>
                    {
                        // What the program's start sets up (the filters' categories, which the recalculation reads through), the
                        // settings read at the login: the demo store's default plan, « plan été 2026 »
                        Filters.FilterComponent.ReconstructBuildinCategories();
                        PluginInfos Module = new PluginInfos();
                        BehindLicence.ReglagesDuLogin(Module);
                        AffichagePlan Budget = null;
                        Listes.BListView Donnees = null;
                        System.Func<int, string> Ligne = i => Donnees.Items.Count > i ? string.Join(" ", System.Linq.Enumerable.Select(Donnees.Items[i].data, d => System.Convert.ToString(d.donnee))) : "";
                        System.Action Ouvre = () =>
                        {
                            FenetresDeTest.EntreeDuMenu(Module, "&Stock|&Commandes|&Budget et Achats").Launch();
                            Xunit.Assert.True(FenetresDeTest.Pump(() => (Budget = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<AffichagePlan>(System.Windows.Forms.Application.OpenForms))) != null));
                            Donnees = (Listes.BListView)Budget.Controls.Find("bListDonnee", true)[0];
                            // Its orders still to receive, 10 for 120
                            Xunit.Assert.True(FenetresDeTest.Pump(() => Ligne(2).StartsWith("Reliquat de commandes 120 10 ")), Ligne(2));
                        };
                        Ouvre();
                        // « Re-calcul du plan » reads its collections (and the reference one) and writes what was received in its
                        // collection: ch100 bleu's 25 for 300 and ch100 blanc's 10 for 150 (not ts300's stock taken over)
                        ((System.Windows.Forms.Button)Budget.Controls.Find("vButton1", true)[0]).PerformClick();
                        Xunit.Assert.True(FenetresDeTest.Pump(() => Ligne(4).StartsWith("Reçus + Transférés réalisés 450 35 ")), Ligne(4));
                        Budget.Close();
                        // Closed and opened again, its figures still
                        Ouvre();
                        Xunit.Assert.StartsWith("Reçus + Transférés réalisés 450 35 ", Ligne(4));
                        Budget.Close();
                        ObnoTor.WindowsManager.Manager.MainWindow.Close();
                    }));
                }
            }
            finally
            {
                Parametre.CurrentUser.Params = Avant;
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; UPDATE detplan SET qteencours = 0, paencours = 0 WHERE no_entplan = 11468800", "@n", NoProfil);
                Pool.CloseConnections();
            }
        }
    }
}
