using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventaires;
using LienSGBDM;
using Listes;
using ObnoTor;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 035's plug-in as the program loads it, behind the login of the demo profile « inventoriste »: its menu
    /// entry Stock › Inventaires lists the demo inventory (3_demo.sql, 278528: a shirt in S and M, 4 and 6 in
    /// stock, prepared, nothing counted yet), which opens its entry window.
    /// </summary>
    [Collection("Fenêtres")]
    public class InventairesTests
    {
        const long Inventaire = 278528, ArticleS = 278528, ArticleM = 278529;

        /// <summary>The list opened by the plug-in's menu entry, as formRensaren registers the plug-in after the login.</summary>
        private static ListeInventaires OuvreLaListe()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            VForm Principale = new VForm();
            Principale.Menu = new MainMenu();
            WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            PluginManager Manager = new PluginManager();
            Manager.AddPlugin(new Inventaires.PlugInfos(), true);
            Manager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
            PluginEntry Entree = Manager.GetAllEntries().Single(e => e.Name == "&Stock|&Inventaires");
            Assert.Equal(typeof(ListeInventaires), Entree.CallEntry);
            Entree.Launch();
            ListeInventaires Liste = Application.OpenForms.OfType<ListeInventaires>().Single();
            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
            Assert.True(FenetresDeTest.Pump(() => Ligne(Lignes, Inventaire) >= 0));
            return Liste;
        }

        private static int Ligne(Browse.Browse Liste, long Reference)
        {
            return Enumerable.Range(0, Liste.Items.Count).Where(i => Convert.ToInt64(Liste.GetChampDeReference(i)) == Reference).DefaultIfEmpty(-1).First();
        }

        /// <summary>The entry window of the demo inventory, opened as the list's modify button opens it.</summary>
        private static Form OuvreLaSaisie(ListeInventaires Liste)
        {
            Browse.Browse Lignes = Champ<Browse.Browse>(Liste, "browse1");
            Lignes.Selected = Ligne(Lignes, Inventaire);
            Champ<Button>(Liste, "vButtonTemplateModif").PerformClick();
            Form Saisie = null;
            Assert.True(FenetresDeTest.Pump(() => (Saisie = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "Inventaires.SaisieInventaire")) != null));
            return Saisie;
        }

        [Fact]
        public void TheMenuEntryListsTheDemoInventoryAndOpensItsEntryWindow()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "inventoriste", "demo");
                FenetresDeTest.Run(() =>
                {
                    Form Saisie = OuvreLaSaisie(OuvreLaListe());
                    Assert.Equal("Modification de l'inventaire «inventaire des chemises»", Saisie.Text);
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
            }
        }

        static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Objet);
        }
    }
}
