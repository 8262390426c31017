using CronDesigner.CronTabConfControls;
using CronDesigner.PreparationImpression;
using EditionsSpec.FactureTraCumulee;
using RepGestionBase.Utilitaire.TacheCron;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The task designer's configuration controls, driven as CronTabRecord drives them (ICronConfControl).</summary>
    [Collection("Fenêtres")]
    public class CronDesignerTests
    {
        [Fact]
        public void MessageTaskConfigurationIsLoadedAndSavedBack()
        {
            FenetresDeTest.Run(() =>
            {
                CronArgsMessage Saved = new CronArgsMessage();
                Saved.Message = "Inventaire ce soir";
                Saved.SendToAllNetwork = true;

                using (ArgsMessageConf Control = new ArgsMessageConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    CronArgsMessage Result = CronArgsMessage.LoadFromXML(Conf.SaveToString());
                    Assert.Equal("Inventaire ce soir", Result.Message);
                    Assert.True(Result.SendToAllNetwork);
                }
            });
        }
    
        [Fact]
        public void CumulativeTransferInvoiceTaskKeepsItsOptionsAndOutput()
        {
            FenetresDeTest.Run(() =>
            {
                CronFactureTraArgs Saved = new CronFactureTraArgs();
                Saved.FacturesOptions.TotalMarque = true;
                Saved.FacturesOptions.Tri = FactureTraCumuleeTris.Modele_Date;
                Saved.FacturesOptions.CodeBons = new CronArgsBon.PlageBon[] { new CronArgsBon.PlageBon("100", "120") };
                Saved.ReportOptions.FTP_URL.Protocol = "email";
                Saved.ReportOptions.EmailAddress = "compta@exemple.fr";

                using (ArgsFactureTraConf Control = new ArgsFactureTraConf())
                {
                    ICronConfControl Conf = Control;
                    Conf.PostData("1");
                    Conf.LoadFromString(Saved.ToXml());

                    CronFactureTraArgs Result = CronFactureTraArgs.LoadFromXML(Conf.SaveToString());
                    Assert.True(Result.FacturesOptions.TotalMarque);
                    Assert.Equal(FactureTraCumuleeTris.Modele_Date, Result.FacturesOptions.Tri);
                    Assert.Equal("120", Assert.Single(Result.FacturesOptions.CodeBons).End);
                    Assert.Equal("email", Result.ReportOptions.FTP_URL.Protocol);
                    Assert.Equal("compta@exemple.fr", Result.ReportOptions.EmailAddress);
                    Assert.Equal("1", Result.ReportOptions.NoDestinataire);
                }
            });
        }
    
        [Fact]
        public void AccountingExportTaskOpensItsOptionsPanelNamedByTheOldAssembly()
        {
            // 050's entry names its panel "ECompta.ComptaOptions, ECompta"; the plug-ins are found as the client finds them
            PlugIns.PluginManager.DefaultManager.LookForPlugins(System.AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            valsaNo.CronArgsCompta Saved = new valsaNo.CronArgsCompta();
            Saved.ListeMagasin.Add("16384");
            Saved.ListJournaux.Add(DalvaFen.JournauxCompta.Reglement);
            Saved.Format = valsaNo.FormatCompta.EBP;
            Saved.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = "/tmp" };
            string Entree = PlugIns.PluginManager.DefaultManager.CronTasks.Cast<PlugIns.PluginCronTache>().Single(t => t.VisualConfigObjectType == "ECompta.ComptaOptions, ECompta").GetUniqueIdentifier();
            BaseSetupTests.Connecte(Service =>
            {
                CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
                using (Form Fenetre = Fiche.GetNewRecordWindow())
                {
                    Fenetre.Show();
                    // The task row as the record reads it from cron_tab
                    typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Fiche, new object[] { new[] {
                        "16384", "16384", "export compta", "0", "0", "*", "*", "*", "*", Entree, Saved.ToXml(), "0" } });
                    TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fiche);
                    ECompta.ComptaOptions Options = Onglets.SelectedTab.Controls.OfType<ECompta.ComptaOptions>().Single();
                    string Xml = "";
                    FenetresDeTest.Pump(() => (Xml = ((ICronConfControl)Options).SaveToString()) != "");
                    Assert.Contains(Saved.ListeMagasin[0], valsaNo.CronArgsCompta.LoadFromXML(Xml).ListeMagasin);
                    Assert.NotEqual("", Xml);
                    valsaNo.CronArgsCompta Result = valsaNo.CronArgsCompta.LoadFromXML(Xml);
                    Assert.Equal(DalvaFen.JournauxCompta.Reglement, Assert.Single(Result.ListJournaux));
                    Assert.Equal(valsaNo.FormatCompta.EBP, Result.Format);
                }
            });
        }

        [Fact]
        public void PreparedPrintListShowsTheStoredTypeAndStatusAsLabels()
        {
            // The list columns read the stored integer codes of prepaimpression.
            Assert.Equal("Étiquettes", ManagePrepaImpression.PTypeImpression(null, 0));
            Assert.Equal("A imprimer", ManagePrepaImpression.PStatutImpression(null, 1));
            Assert.Equal("", ManagePrepaImpression.PTypeImpression(null, "x"));
        }
    }
}
