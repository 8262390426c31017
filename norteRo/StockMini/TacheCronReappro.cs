/*
 * Runs the replenishment computation as a scheduled task with stored ReapproArgs and turns its
 * outcome into the task's result message. Each order or transfer document created during
 * ComputeReappro appends one line to that message through event handlers, which find the output
 * arguments via the Tag property. Once the computation returns, a fixed message replaces those
 * lines when nothing needed replenishing or nothing could be created.
 */
using System;
using System.Data;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using LoadResources;

namespace norteRo.StockMini
{
	public class TacheCronReappro : CronTacheWithArgs<ReapproArgs>
	{
        /// <summary>
        /// The task requires user parameters, since ManageReappro is built from this task's
        /// Environment.
        /// </summary>
        public override bool NeedUserParams
        {
            get { return true; }
        }

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            ManageReappro mon_reapprovisionneur = new ManageReappro(this.Environment);
            mon_reapprovisionneur.Arguments = this._Configuration;
            // Tag must be set before ComputeReappro, because both event handlers cast it back to
            // the output arguments.
            mon_reapprovisionneur.Tag = OutArgs;
            mon_reapprovisionneur.CreateTransfert += new ManageReappro.CreateTransfertEventHandler(this.mon_reapprovisionneur_CreateTransfert);
            mon_reapprovisionneur.CreateCde += new ManageReappro.CreateCdeEventHandler(this.mon_reapprovisionneur_CreateCde);
            mon_reapprovisionneur.ComputeReappro(CronTraitment, this.Environment.Daemon.SqlPool);

            // The else branch only overwrites Message when neither transfers nor orders were
            // produced, so in every other case the lines appended by the handlers are kept.
            if (!mon_reapprovisionneur.ReapproNeeded)
                OutArgs.Message = LoadPack.Translate("Aucun article n'a besoin d'être réapprovisionné.");
            else
                if (!mon_reapprovisionneur.Transferts && !mon_reapprovisionneur.Commandes)
                    OutArgs.Message = LoadPack.Translate("Aucun article n'a pu être réapprovisionné.");
        }

        /// <summary>
        /// Appends one line per purchase order, giving the formatted internal code and the
        /// collection it was created in.
        /// </summary>
        private void mon_reapprovisionneur_CreateCde(ManageReappro Source, ManageReappro.CreateCdeEventArgs Args)
        {
            CronTache.CronTacheRunOutArgs outargs = (CronTache.CronTacheRunOutArgs)Source.Tag;
            outargs.Message += LoadPack.StringFormat("* le bon de commande {0} a été généré dans la collection {1}."
                , DalvaFen.StringSQL.FormatNoInterne(Args.CodeCommande), Args.Collection)  + "\n";
        }

        /// <summary>
        /// Same as the order handler, but for each transfer document.
        /// </summary>
        private void mon_reapprovisionneur_CreateTransfert(ManageReappro Source, ManageReappro.CreateTransfertEventArgs Args)
        {
            CronTache.CronTacheRunOutArgs outargs = (CronTache.CronTacheRunOutArgs)Source.Tag;
            outargs.Message += LoadPack.StringFormat("* le bon de transfert {0} a été généré dans la collection {1}."
                , DalvaFen.StringSQL.FormatNoInterne(Args.CodeTransfert), Args.Collection)  + "\n";
        }
    }
}
