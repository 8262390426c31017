/*
 * Runs one scheduled cleaning pass by giving the configuration to Clean, then a general resync
 * through the daemon when GeneralResyncAfterTraitment is set. Exceptions are not thrown to the
 * caller; they are reported through OutArgs.
 */
using System;

using TemplateObjet;
using RepGestionBase.Utilitaire.TacheCron;
using RepDaemon;

namespace solreVo
{
    public class TacheTFS : CronTacheWithArgs<CronArgsTFS>
    {
        public const int TimeOut = 172800000;
        public TacheTFS()
            : base()
        {
        }

        protected override void Run(ProgressTraitment CronTraitment, System.Data.IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Set first so that a run finishing without an exception reports success.
            OutArgs.IsError = false;

            try
            {
                Clean Clean = new Clean(_Configuration);
                Clean.Traitement(CronTraitment, Environment, SqlConnection);

                if (_Configuration.GeneralResyncAfterTraitment)
                    Environment.Daemon.GeneralResync(CronTraitment, Environment, SqlConnection);
            }
            catch (Exception Ex)
            {
                // Catches failures from both Clean and the resync. ToString keeps the exception
                // type and stack trace in the message.
                OutArgs.IsError = true;
                OutArgs.Message = Ex.ToString();
            }
        }
    }
}
