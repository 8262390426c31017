using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoBex;
using Xunit;

namespace Rensaren.Tests
{
    [Collection("Fenêtres")]
    public class FormRensarenTests
    {
        private static IEnumerable<VBaseMenuItem> Entrees(Menu.MenuItemCollection Items)
        {
            foreach (VBaseMenuItem Item in Items)
            {
                yield return Item;
                foreach (VBaseMenuItem Sous in Entrees(Item.MenuItems))
                    yield return Sous;
            }
        }

        private static bool DemandeUnDroit(VBaseMenuItem Item)
        {
            return Item.PluginEntry.NeededRights.Any(r => r != IOLicence.CSTRights.NoRightsNeeded);
        }

        [Fact]
        public void MainWindowBuildsItsMenusFromThePluginsAndLoggedOutShowsOnlyTheEntriesThatNeedNoRight()
        {
            FenetresDeTest.Run(() =>
            {
                formRensaren Main = new formRensaren();
                try
                {
                    Assert.True(Main.Started);
                    List<VBaseMenuItem> Items = Entrees(Main.Menu.MenuItems).Where(i => i.PluginEntry != null && i.Text != "-").ToList();
                    // The plug-ins found beside the program fill the menu...
                    Assert.Contains(Items, i => DemandeUnDroit(i));
                    // ...and without a user, an entry asking for a right stays hidden.
                    foreach (VBaseMenuItem Item in Items.Where(i => DemandeUnDroit(i)))
                        Assert.False(Item.Visible, Item.Text);
                }
                finally
                {
                    Main.Kill();
                }
            });
        }
    }
}
