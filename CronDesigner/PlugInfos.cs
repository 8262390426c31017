using IOLicence;
using LoadResources;
using PlugIns;

namespace CronDesigner
{
    /// <summary>
    /// Les tâches dont les fenêtres d'options sont celles de ce module : une analyse de la base
    /// (ArgsMReportConf), un message aux profils (ArgsMessageConf), la sauvegarde de la base
    /// (ArgsSaveBDDConf), le contrôle de la réplication avec le service superviseur (ArgsCtrlRepConf) ; et la fenêtre
    /// des impressions que les tâches ont préparées (Stock › Impressions préparées).
    /// </summary>
    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            return "CronDesigner";
        }

        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] {
                new PluginCronTache(LoadPack.Translate("Analyse"), typeof(EditionsSpec.Cron.EditMReport), "CronDesigner.CronTabConfControls.ArgsMReportConf", LoadPack.Translate("Editions")),
                new PluginCronTache(LoadPack.Translate("Message"), typeof(RepGestionBase.Utilitaire.TacheCron.TacheCronMessage), "CronDesigner.CronTabConfControls.ArgsMessageConf", LoadPack.Translate("Administration")),
                new PluginCronTache(LoadPack.Translate("Sauvegarde de la base"), typeof(RepGestionBase.Utilitaire.TacheCron.TacheCronSaveBDD), "CronDesigner.CronTabConfControls.ArgsSaveBDDConf", LoadPack.Translate("Administration"), CSTRights.Admin_SaveBDD),
                new PluginCronTache(LoadPack.Translate("Contrôle de la réplication"), typeof(RepDaemon.TachesCron.ControleReplication), "CronDesigner.CronTabConfControls.ArgsCtrlRepConf", LoadPack.Translate("Administration"), CSTRights.Admin_ConfigRep),
                new ObnoTor.VFormPluginEntry("", LoadPack.Translate("&Stock") + "|" + LoadPack.Translate("Impressions &préparées"), "", typeof(PreparationImpression.PrepasImpression), CSTRights.PrepaImpression_Gestion, CSTRights.PrepaImpression_Impression),
            };
        }
    }
}
