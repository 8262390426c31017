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
                    Assert.Contains(Items, i => i.PluginEntry.NeededRights.Length > 0);
                    // ...and without a user, an entry asking for a right stays hidden.
                    foreach (VBaseMenuItem Item in Items.Where(i => i.PluginEntry.NeededRights.Length > 0))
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
