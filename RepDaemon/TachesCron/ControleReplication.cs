using System.Data;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace RepDaemon.TachesCron
{
    /// <summary>
    /// Tâche « Contrôle de la réplication » (options 011 ArgsCtrlRepConf) : arrête ou reprend l'envoi des données vers
    /// le service superviseur, ou leur réception depuis lui (CronArgsCtrlRep.TypeCtrl), sur le service qui l'exécute ;
    /// ses postes connectés en reçoivent l'état.
    /// </summary>
    public class ControleReplication : CronTacheWithArgs<CronArgsCtrlRep>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            ((global::RepDaemon.RepDaemon)Environment.Daemon).ControleReplication(_Configuration.TypeCtrl);
            OutArgs.IsError = false;
            OutArgs.Message = EnumDescription.ReturnDescription(_Configuration.TypeCtrl);
        }
    }
}
