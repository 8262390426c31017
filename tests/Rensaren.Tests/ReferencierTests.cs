using System.Linq;
using System.Windows.Forms;
using IOLicence;
using Listes;
using mellaNia.Common;
using mellaNia.TacheCron;
using PlugIns;
using RepGestionBase.Utilitaire.TacheCron;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The import task of 057 (« Importations ») with its options control of 067, behind the licence check.</summary>
    [Collection("Fenêtres")]
    public class ReferencierTests
    {
        [Fact]
        public void ImportTaskOptionsListTheImportKindsAndRefuseSalesWithoutSeller()
        {
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport))
            {
                BehindLicence.Login(Service, "gestion", "demo");
                Filters.FilterComponent.ReconstructBuildinCategories();
                PluginCronTache Tache = new mellaNia.PlugInfos().PluginEntries.Cast<PluginCronTache>().Single(t => t.TacheCronObjectType == typeof(TacheCronImportation));

                CronArgsImportation Saved = new CronArgsImportation();
                Saved.No_Param_Referencier = "8192001";
                Saved.TypeImportations = TImp.Modele | TImp.Vente;
                // the profile's files give neither the season nor the stores of the models: defaults
                Saved.No_Saison = "8192001";
                Saved.ListMagasin.Add("16384");
                Saved.TypeFileImport.Add(new CronArgsImportation.ImportFile { TImp = TImp.Modele, TypeFile = "pricat*.csv" });
                string Refus = null, Xml = null;
                FenetresDeTest.Run(() =>
                {
                    ObnoTor.VForm Principale = new ObnoTor.VForm();
                    ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                    Principale.Show();
                    // Created as the task designer's options tab creates it (CronTabRecord)
                    Control Options = (Control)typeof(CronDesigner.CronTabRecord).Assembly.CreateInstance(Tache.VisualConfigObjectType.Split(',')[0].Trim());
                    using (Options)
                    {
                        Principale.Controls.Add(Options);
                        ICronConfControl Conf = (ICronConfControl)Options;
                        Conf.PostData("49152");
                        Conf.LoadFromString(Saved.ToXml());
                        AvTextBox.AvRechFile Referencier = (AvTextBox.AvRechFile)Options.Controls.Find("avReferencier", true).Single();
                        AvTextBox.AvRechFile Saison = (AvTextBox.AvRechFile)Options.Controls.Find("avSaison", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => Referencier.Text != "" && Saison.Text != ""));
                        Assert.Equal("Référencier tissages du nord", Referencier.Text);

                        // One row per import kind 057 describes, checked as saved, with its file pattern
                        BListView Types = (BListView)Options.Controls.Find("bType", true).Single();
                        string[] Coches = Types.Items.Cast<BListViewItem>().Where(i => i.data[0].Check == CheckState.Checked).Select(i => (string)i.data[0].donnee).ToArray();
                        Assert.Equal(new[] { "Modèles", "Ventes" }, Coches);
                        Assert.Equal(20, Types.Items.Count);
                        Assert.Equal("pricat*.csv", Types.Items.Cast<BListViewItem>().Single(i => (string)i.data[0].donnee == "Modèles").data[1].donnee);

                        // The sales import needs a seller and a sub-family: refused without them
                        Refus = Conf.SaveToString();
                        foreach (BListViewItem Ligne in Types.Items)
                            if ((string)Ligne.data[0].donnee == "Ventes")
                                Ligne.data[0].Check = CheckState.Unchecked;
                        Xml = Conf.SaveToString();
                    }
                });

                Assert.Equal("", Refus);
                CronArgsImportation Result = CronArgsImportation.LoadFromXML(Xml);
                Assert.Equal(TImp.Modele, Result.TypeImportations);
                Assert.Equal("8192001", Result.No_Param_Referencier);
                Assert.Equal("8192001", Result.No_Saison);
                Assert.Equal(new[] { "16384" }, Result.ListMagasin);
                Assert.Equal("pricat*.csv", Result.TypeFileImport.Single(f => f.TImp == TImp.Modele).TypeFile);
            }
        }
    }
}
