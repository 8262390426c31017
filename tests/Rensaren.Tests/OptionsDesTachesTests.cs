using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The options windows that the entries of 054, 051, 056, 055 and 048 name, as the task record (011
    /// CronTabRecord) finds and opens them on its tab « Options de la tâche », and the task run as the
    /// service starts it with what the window saved.
    /// </summary>
    [Collection("Fenêtres")]
    public class OptionsDesTachesTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        static OptionsDesTachesTests()
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            new EditionsSpec.Common.PlugInfos().SetParamsList(Parametre.Params.Set);
        }

        /// <summary>The task's entry, among the plug-ins found as the client and the service find them.</summary>
        private static PlugIns.PluginCronTache Entree(Type Tache)
        {
            return PlugIns.PluginManager.DefaultManager.CronTasks.Cast<PlugIns.PluginCronTache>().Single(t => t.TacheCronObjectType == Tache);
        }

        /// <summary>
        /// The task row as the record reads it from cron_tab, with Config; the options tab chosen; gives the window
        /// it shows.
        /// </summary>
        private static ICronConfControl Onglet(CronDesigner.CronTabRecord Fiche, Type Tache, string Config)
        {
            typeof(CronDesigner.CronTabRecord).GetMethod("ReceiptSQLData", Prive).Invoke(Fiche, new object[] { new[] {
                "16384", "16384", "tâche", "0", "0", "*", "*", "*", "*", Entree(Tache).GetUniqueIdentifier(), Config, "0" } });
            TabControl Onglets = (TabControl)typeof(CronDesigner.CronTabRecord).GetField("vTabControlMain", Prive).GetValue(Fiche);
            Onglets.SelectedTab = (TabPage)typeof(CronDesigner.CronTabRecord).GetField("vPageTacheConf", Prive).GetValue(Fiche);
            return (ICronConfControl)Onglets.SelectedTab.Controls.Cast<Control>().Single();
        }

        /// <summary>Opens the record, shows Tache's options with Config and gives what the window saves.</summary>
        private static string Enregistre(Type Tache, string Config, Type Fenetre)
        {
            CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
            using (Form F = Fiche.GetNewRecordWindow())
            {
                F.Show();
                ICronConfControl Options = Onglet(Fiche, Tache, Config);
                Assert.IsType(Fenetre, Options);
                return Options.SaveToString();
            }
        }

        [Fact]
        public void EachTasksOptionsTabShowsTheWindowItsEntryNamesAndSavesWhatTheTaskReads()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            BaseSetupTests.Connecte(Service =>
            {
                piu_Gueltes.CronArgsGueltes Gueltes = new piu_Gueltes.CronArgsGueltes();
                Gueltes.GueltesOptions.Detailed = false;
                Gueltes.GueltesOptions.UnePageParEntite = true;
                Gueltes.GueltesOptions.Beneficiaire = piu_Gueltes.BeneficiaireGueltes.Magasin;
                Gueltes.ReportOptions.FTP_URL = new VNWURL { Protocol = "file", Path = "/srv/gueltes" };
                piu_Gueltes.CronArgsGueltes G = piu_Gueltes.CronArgsGueltes.LoadFromXML(Enregistre(typeof(piu_Gueltes.CronTaskGueltesResults), Gueltes.ToXml(), typeof(Gueltes.ArgsGueltesResultsConf)));
                Assert.False(G.GueltesOptions.Detailed);
                Assert.True(G.GueltesOptions.UnePageParEntite);
                Assert.Equal(piu_Gueltes.BeneficiaireGueltes.Magasin, G.GueltesOptions.Beneficiaire);
                Assert.Equal("/srv/gueltes", G.ReportOptions.FTP_URL.Path);
                Assert.Equal(Gueltes.ReportOptions.Name, G.ReportOptions.Name);

                EditionsSpec.Cron.ExportPhotosModeleCronArgs Photos = new EditionsSpec.Cron.ExportPhotosModeleCronArgs();
                Photos.URL = VNWURL.FromString("ftp://photos:secret@ftp.exemple.fr:2121/modeles");
                Photos.Width = 300;
                Photos.Height = 200;
                Photos.Strict = true;
                Photos.Filename = "<Modele>-<Ordre>";
                // No background colour saved yet: white is proposed, as the resizing needs one
                EditionsSpec.Cron.ExportPhotosModeleCronArgs P = EditionsSpec.Cron.ExportPhotosModeleCronArgs.LoadFromXML(Enregistre(typeof(EditionsSpec.Cron.ExportPhotosModele), Photos.ToXml(), typeof(CronDesigner.CronTabConfControls.ArgsExportPhotosModeleConf)));
                Assert.Equal("ftp.exemple.fr", P.URL.Host);
                Assert.Equal(2121, (int)P.URL.Port);
                Assert.Equal(new[] { 300, 200 }, new[] { P.Width, P.Height });
                Assert.True(P.Strict);
                Assert.Equal("#FFFFFF", P.HTMLColor);
                Assert.Equal("<Modele>-<Ordre>", P.Filename);

                sydaZo.Importation.ImportSOAPInternetSiteCronArgs Import = new sydaZo.Importation.ImportSOAPInternetSiteCronArgs();
                Import.ServerURL = new VNWURL("pop.exemple.fr", 995) { Protocol = "pop3", User = "commandes", Password = "secret" };
                VNWURL U = sydaZo.Importation.ImportSOAPInternetSiteCronArgs.LoadFromXML(Enregistre(typeof(sydaZo.Importation.ImportSOAPInternetSite), Import.ToXml(), typeof(iCatalog.PluginsTacheCron.ArgsImportSOAPInternetSiteConf))).ServerURL;
                Assert.Equal(new[] { "pop3", "pop.exemple.fr", "995", "commandes", "secret" }, new[] { U.Protocol, U.Host, U.Port.ToString(), U.User, U.Password });

                obteLin.CronArgsHistorique Historique = new obteLin.CronArgsHistorique { TypeDeRecolte = obteLin.TypeDeRecolte.Mois, HPermanent = true };
                obteLin.CronArgsHistorique H = obteLin.CronArgsHistorique.LoadFromXML(Enregistre(typeof(obteLin.TacheHistorique), Historique.ToXml(), typeof(Historique.ArgsHistorique)));
                Assert.Equal(obteLin.TypeDeRecolte.Mois, H.TypeDeRecolte);
                Assert.True(H.HPermanent);

                solreVo.CronArgsTFS Nettoyage = new solreVo.CronArgsTFS { TraitementArticle = true, RelicatCde = true, Journaux = true, MoisJournaux = 18, Annee = 5 };
                // The demo collection « printemps 2025 », ticked in the list of the base's collections
                Nettoyage.ListeDesCollection.Add("83574784");
                solreVo.CronArgsTFS N = solreVo.CronArgsTFS.LoadFromXML(Enregistre(typeof(solreVo.TacheTFS), Nettoyage.ToXml(), typeof(CleanBase.CleanOptions)));
                Assert.True(N.TraitementArticle && N.RelicatCde && N.Journaux);
                Assert.False(N.TraitementBon || N.Photo || N.TraiementClient || N.GeneralResyncAfterTraitment);
                Assert.Equal(Nettoyage.ListeDesCollection, N.ListeDesCollection);
                Assert.Equal(new[] { 18, 5 }, new[] { N.MoisJournaux, N.Annee });
            }, BaseSetupTests.NoProfil, "gestionnaire", IOLicence.IOLicenceOptions.OptionSiteInternet);
        }
    }
}
