using piu_Gueltes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Salesperson incentive plans (054 piu-Gueltes): the report procedure that prints a plan's
    /// trigger, given the value read from the database or the enum itself.
    /// </summary>
    public class GueltesTests
    {
        [Fact]
        public void TriggerReadFromTheDatabaseIsPrintedAsItsDescription()
        {
            Assert.Equal("C.A. dépassé en une seule vente",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, (long)TypeDeclencheur.CAVente));
            Assert.Equal("% d'un panier moyen",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, TypeDeclencheur.PanierMoyen));
        }

        [Fact]
        public void UnreadableTriggerPrintsNothing()
        {
            Assert.Equal("", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, "CAVente"));
        }
    }
}

namespace Rensaren.Tests
{
    /// <summary>030 Gueltes: the plug-in's menu entry opens the list of incentive plans read from planguelte.</summary>
    [Collection("Fenêtres")]
    public class GueltesPlansTests
    {
        [Fact]
        public void MenuEntryOpensThePlansList()
        {
            // As the program's start does
            Filters.FilterComponent.ReconstructBuildinCategories();
            LienSGBDM.SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            FenetresDeTest.Run(() =>
            {
                ObnoTor.VForm Principale = new ObnoTor.VForm();
                Principale.Menu = new System.Windows.Forms.MainMenu();
                ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                Principale.Show();
                PlugIns.PluginEntry Entree = System.Linq.Enumerable.Single(new Gueltes.PluginInfos().PluginEntries, e => e.CallEntry == typeof(Gueltes.ListePlansGueltes));
                Assert.Equal("&Ventes|&Plans de Gueltes|&Plans de Gueltes", Entree.Name);
                // What the entry's Launch does once the licence and rights pass
                Gueltes.ListePlansGueltes Liste = (Gueltes.ListePlansGueltes)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                Browse.Browse Plans = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                Assert.True(FenetresDeTest.Pump(() => Plans.Items.Count > 0));
                Listes.BListViewItem Demo = Plans.Items[System.Linq.Enumerable.Single(System.Linq.Enumerable.Range(0, Plans.Items.Count), i => System.Convert.ToString(Plans.GetChampDeReference(i)) == "16384")];
                // Its start and end as drawn
                Assert.Equal(new[] { string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", new System.DateTime(2026, 1, 1)), string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", new System.DateTime(2026, 6, 30)) },
                    new[] { Demo.data[1].formatText((Listes.BColumnHeader)Plans.Columns[1]), Demo.data[2].formatText((Listes.BColumnHeader)Plans.Columns[2]) });
                Liste.Close();
                Principale.Close();
            });
        }
    }
}
