using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using PlugIns;
using SelectionUniversel.SelectionAction;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 074: Analyses › Travaux sur listes ou filtres de modèles: the model list, filtered, is handed to a
    /// job another plug-in declares for model lists (030's plan of incentives on models).
    /// </summary>
    [Collection("Fenêtres")]
    public class SelectionActionTests
    {
        [Fact]
        public void TheModelListFilteredToTheDemoModelIsHandedToTheIncentivePlanOnModels()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                FenetresDeTest.Run(() =>
                {
                    ObnoTor.VForm Principale = new ObnoTor.VForm();
                    Principale.Menu = new MainMenu();
                    ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                    Principale.Show();
                    // What formRensaren does at its start and after the login
                    PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
                    PluginManager.DefaultManager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
                    PluginEntry Entree = PluginManager.DefaultManager.GetAllEntries().Single(e => e.CallEntry == typeof(ModeleAction));
                    ModeleAction Liste = (ModeleAction)Entree.CreatePluginObject();
                    Liste.RunPlug(Entree, null);

                    ExtractionWindow.FrontEndFilterComponent Filtre = new ExtractionWindow.FrontEndFilterComponent();
                    Filtre.FilterQuery(PluginSelectModele.SQL);
                    Filtre.ExcludeAll("Modele");
                    Filtre.Include("Modele", "4915200");
                    Liste.ImporteXMLFilter(Filtre.XMLFilter);
                    Browse.Browse Modeles = Liste.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count == 1 && Convert.ToInt64(Modeles.GetChampDeReference(0)) == 4915200));

                    ComboBox Travaux = Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<ComboBox>().Single();
                    Assert.DoesNotContain(Travaux.Items.Cast<object>(), t => t.ToString() == "Plan de gueltes sur clients");
                    Travaux.SelectedItem = Travaux.Items.Cast<object>().Single(t => t.ToString() == "Plan de gueltes sur modèles");
                    Liste.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single().PerformClick();

                    Gueltes.DefinePlan Plan = null;
                    Assert.True(FenetresDeTest.Pump(() => (Plan = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Gueltes.DefinePlan>()).FirstOrDefault()) != null));
                    Filters.FilterComponent FiltreDuPlan = (Filters.FilterComponent)typeof(Gueltes.DefinePlan).GetField("frontEndFilterComponent1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Plan);
                    FiltreDuPlan.FilterQuery(PluginSelectModele.SQL);
                    Assert.Contains("4915200", FiltreDuPlan.SQLFilter);
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
            }
        }
    }
}
