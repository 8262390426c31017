using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using Listes;
using ManagedReports.Elements;
using MReportDesigner.UI;
using NetworkLayer.Utilitaires;
using ObnoTor;
using RepGestionBase.Replication;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The report elements of 041 on the two demo elements of 3_demo.sql (mr_element): the SQL
    /// bricks window opens an element in its record, and elements go to a file and back.
    /// </summary>
    [Collection("Fenêtres")]
    public class ElementsEditionTests
    {
        const string UidBrique = "{20000000-0000-4000-8000-000000000001}", UidCalcul = "{20000000-0000-4000-8000-000000000002}";

        [Fact]
        public void TheBricksWindowOpensAnElementInItsRecord()
        {
            AvecBase(() =>
            {
                using (Form Main = new Form())
                using (SQLElementsManager Fenetre = new SQLElementsManager())
                {
                    WindowsManager.Manager.SetMainWindow(Main);
                    Main.Show();
                    Fenetre.Show();
                    Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                    Liste.GeneListe();
                    Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0));
                    // Only the bricks: the calculation is not listed
                    Assert.DoesNotContain(Liste.Items.Cast<BListViewItem>(), l => (int)Liste.GetCustomData(l, 1) != 0);
                    Liste.Selected = Enumerable.Range(0, Liste.Items.Count).First(i => Convert.ToString(Liste.GetChampDeReference(i)) == "327680");
                    Liste.AnnounceNewSelection();

                    SQLElementsModif Fiche = null;
                    Liste.EventApresModification += (s, e) => Fiche = (SQLElementsModif)e.CtrlModif;
                    Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche != null && Fiche.Element != null));
                    EMSQLElement Brique = (EMSQLElement)Fiche.Element;
                    Assert.Equal(UidBrique, Brique.UID);
                    TextBox Sql = Fiche.Controls.OfType<TextBox>().Single(t => t.Multiline);
                    Assert.Equal("SUM(detvte.qt_vte)", Sql.Text);
                    // The user may change it: the record is not read-only
                    Assert.True(Sql.Enabled);
                    Fiche.GetWindow().Close();
                }
            });
        }

        [Fact]
        public void ExportedElementsComeBackAsUpdatesOfTheSameElements()
        {
            string Fichier = Path.Combine(Path.GetTempPath(), "elements-" + Guid.NewGuid().ToString("N") + ".xml");
            AvecBase(() =>
            {
                using (Form Main = new Form())
                using (ElementExportForm Export = new ElementExportForm())
                using (ElementImportForm Import = new ElementImportForm())
                {
                    WindowsManager.Manager.SetMainWindow(Main);
                    Main.Show();
                    Export.Show();
                    Browse.Browse Liste = Champ<Browse.Browse>(Export, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count >= 2));
                    // Tous les éléments choisis (Ctrl+A)
                    Liste.SelectAll();
                    Assert.Equal(Liste.Items.Count, Export.Exporte(Fichier));

                    Import.Lit(Fichier);
                    Assert.Contains(Import.Elements, e => e is EMSQLElement && e.UID == UidBrique && ((EMSQLElement)e).SQLField.SQLField == "SUM(detvte.qt_vte)");
                    Assert.Contains(Import.Elements, e => e is EMOperationElement && e.UID == UidCalcul && ((EMOperationElement)e).Formula == UidBrique);
                    // Elements already in the base are replaced, not written twice
                    Instructions Ecritures = Import.Instructions(null);
                    Assert.Equal(Import.Elements.Count, Ecritures.Count);
                    Assert.All(Ecritures.Cast<Instruction>(), i => Assert.IsType<InstructionUpdate>(i));
                }
            });
            File.Delete(Fichier);
        }

        [Fact]
        public void ABrickDeletedThenImportedFromItsExportIsListedAgain()
        {
            string Fichier = Path.Combine(Path.GetTempPath(), "elements-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Base de travail › Configuration des analyses: the elements exported to a file
                    const string Menu = "&Base de travail|&Configuration des analyses|";
                    ManagedReports.PluginInfosElement Module = new ManagedReports.PluginInfosElement();
                    FenetresDeTest.EntreeDuMenu(Module, Menu + "&Exporter des éléments").Launch();
                    ElementExportForm Export = null;
                    Assert.True(FenetresDeTest.Pump(() => (Export = Application.OpenForms.OfType<ElementExportForm>().FirstOrDefault()) != null), "export");
                    Browse.Browse Exportes = Champ<Browse.Browse>(Export, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Exportes.Items.Count >= 2));
                    Exportes.SelectAll();
                    Export.Exporte(Fichier);
                    // « Briques élémentaires »: the demo brick « Supprimer », answered yes
                    FenetresDeTest.EntreeDuMenu(Module, Menu + "&Eléments d'édition|&Briques élémentaires").Launch();
                    SQLElementsManager Briques = null;
                    Assert.True(FenetresDeTest.Pump(() => (Briques = Application.OpenForms.OfType<SQLElementsManager>().FirstOrDefault()) != null), "bricks");
                    Browse.Browse Liste = Champ<Browse.Browse>(Briques, "browse");
                    Func<bool> Listee = () => !FenetresDeTest.Lit(Liste) && Enumerable.Range(0, Liste.Items.Count).Any(i => Convert.ToString(Liste.GetChampDeReference(i)) == "327680");
                    Assert.True(FenetresDeTest.Pump(Listee), "listed");
                    Liste.Selected = Enumerable.Range(0, Liste.Items.Count).First(i => Convert.ToString(Liste.GetChampDeReference(i)) == "327680");
                    Liste.AnnounceNewSelection();
                    using (Timer Oui = new Timer { Interval = 100 })
                    {
                        Oui.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
                        Oui.Start();
                        Champ<Button>(Briques, "vButtonDelete").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => { if (!FenetresDeTest.Lit(Liste)) Liste.GeneListe(); FenetresDeTest.Pump(200); return !Listee(); }), "deleted");
                    }
                    // « Importer des éléments »: the file read, « Importer »; the brick is listed again
                    FenetresDeTest.EntreeDuMenu(new ManagedReports.PluginPUInfosElement(), Menu + "&Importer des éléments").Launch();
                    ElementImportForm Import = null;
                    Assert.True(FenetresDeTest.Pump(() => (Import = Application.OpenForms.OfType<ElementImportForm>().FirstOrDefault()) != null), "import");
                    Import.Lit(Fichier);
                    SetupRensarenTests.Controles(Import).OfType<Button>().Single(b => b.Text == "&Importer").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Import.IsDisposed), "imported");
                    Liste.GeneListe();
                    Assert.True(FenetresDeTest.Pump(Listee), "listed again");
                    Briques.Close();
                    // Closed last: its list reads twice (the form's Load and the list's own), and a list closed while it reads logs an error
                    Export.Close();
                }), 41 * 16384L + 1, "elements", Options: new[] { IOLicence.IOLicenceOptions.OptionExportEditionElements });
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE mr_element SET quarantaine = 0 WHERE no_mr_element = 327680");
                File.Delete(Fichier);
            }
        }

        static void AvecBase(Action Test)
        {
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Filters.FilterComponent.ReconstructBuildinCategories();
            // The rights a login leaves on the stream: the elements may be changed
            IOLicence.Rights Droits = new IOLicence.Rights(false);
            Droits[IOLicence.CSTRights.ManagedReport_ManageReportElements] = true;
            FieldInfo Courants = typeof(RepClient.RepStream).GetField("_CurrentRights", BindingFlags.NonPublic | BindingFlags.Instance);
            Courants.SetValue(SGBDM.Replicateur, Droits);
            try { FenetresDeTest.Run(Test); }
            finally { Courants.SetValue(SGBDM.Replicateur, null); }
        }

        static T Champ<T>(object Objet, string Nom)
        {
            for (Type t = Objet.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(Objet);
            }
            throw new MissingFieldException(Nom);
        }
    }
}
