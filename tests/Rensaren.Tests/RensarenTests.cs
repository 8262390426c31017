using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelnoBex;
using ObnoTor;
using Rensaren.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    [Collection("Fenêtres")]
    public class RensarenTests
    {
        private static void Deroule(VMMenuItem Menu)
        {
            typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Menu, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ActiveWindowsMenuListsTheMainWindowAndTheOpenWindows()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = new VForm();
                Main.Text = "Rensaren";
                Main.Menu = new VMainMenu();
                WindowsManager.Manager.SetMainWindow(Main);
                Main.Show();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));

                // "Système › Fenêtres actives" as MasterPlugin builds it.
                VMMenuItem Menu = new VMMenuItem();
                FenetreActive.EvCreationMenuItem(Menu, EventArgs.Empty);
                Main.Text = "Rensaren - caisse 1";
                Deroule(Menu);

                // First entry: the main window, with its current title; then the open window.
                Assert.Same(Main, Menu.MenuItems[0].Tag);
                Assert.Equal("Rensaren - caisse 1", Menu.MenuItems[0].Text);
                MenuItem Entree = Menu.MenuItems.Cast<MenuItem>().First(m => m.Tag == Fenetre);
                Assert.Equal("Client", Entree.Text);

                // A second popup rebuilds the list instead of adding to it.
                int Nombre = Menu.MenuItems.Count;
                Deroule(Menu);
                Assert.Equal(Nombre, Menu.MenuItems.Count);

                // Choosing the entry of a minimised window brings it back.
                Fenetre.WindowState = FormWindowState.Minimized;
                Entree.PerformClick();
                Assert.Equal(FormWindowState.Normal, Fenetre.WindowState);

                Fenetre.Close();
                FenetresDeTest.Pump(200);
                Main.Kill();
            });
        }
    }
}
