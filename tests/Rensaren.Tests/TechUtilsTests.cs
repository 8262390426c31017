using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RepClient;
using TechUtils.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The maintenance utilities (078) as techutils.exe offers them: one menu entry per utility and service.</summary>
    [Collection("Fenêtres")]
    public class TechUtilsTests
    {
        [Fact]
        public void UtilityPickedFromTheMenuStopsOnTheLicenceRefusalWhenTheUserDoesNotGoOn()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "techutils-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            try
            {
                FenetresDeTest.Run(() =>
                {
                    RepConfigsCollection Services = new RepConfigsCollection();
                    Services.RepServices[0].HostName = "caisse";
                    Services.RepServices[0].LicencePath = Dir + Path.DirectorySeparatorChar;

                    MainForm Fenetre = TechUtils.Program.Fenetre(Services);
                    Fenetre.Show();
                    try
                    {
                        MenuStrip Menu = Fenetre.MainMenuStrip;
                        ToolStripMenuItem Utilitaires = (ToolStripMenuItem)Menu.Items[0];
                        // The search for pg_hba.conf is not public
                        Assert.Equal(new[] { "Changement du service superviseur...", "Réparation des permissions de la base", "Maintenance de la base SQL", "Regénération des jetons", "Restauration de base de données" },
                            Utilitaires.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

                        // No licence in the service's folder: the utility asks whether to go on without it; no
                        string Question = null;
                        Timer Reponse = new Timer();
                        Reponse.Interval = 50;
                        Reponse.Tick += delegate
                        {
                            Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                            if (Boite == null)
                                return;
                            Reponse.Stop();
                            Question = Boite.Text;
                            Boite.DialogResult = DialogResult.No;
                        };
                        Reponse.Start();
                        ToolStripMenuItem Maintenance = (ToolStripMenuItem)Utilitaires.DropDownItems[2];
                        Assert.Equal("caisse:3000", Maintenance.DropDownItems[0].Text);
                        Maintenance.DropDownItems[0].PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Menu.Enabled));
                        Reponse.Stop();

                        Assert.Equal("Attention !", Question);
                        string[] Journal = Fenetre.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray();
                        Assert.Equal(2, Journal.Length);
                        Assert.Equal("LANCEMENT DE L'UTILITAIRE «MAINTENANCE DE LA BASE SQL» SUR LE SERVICE «CAISSE:3000»", Journal[0]);
                        // The refusal of InitLicence (no licence.xml), and nothing of the maintenance ran
                        Assert.StartsWith("    ERR -> ", Journal[1]);
                        Assert.EndsWith(0x0200005F.ToString(), Journal[1]);
                    }
                    finally
                    {
                        Fenetre.Close();
                    }
                });
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }
    }
}
