/*
 * Scheduled task that runs an inventory preparation built from the user's filters and reports the
 * outcome through OutArgs. Run creates a PreparationInventaire, subscribes to its
 * WriteInstructions event, loads its step count, then runs it on a direct SQL connection. Each
 * time the preparation raises WriteInstructions, the handler wraps the instructions in an
 * Operation, processes it and returns the result through the event args.
 */
using System;
using System.Data;

using logger;

using LoadResources;

using DalvaFen.Constantes;

using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.TacheCron;

using RepGestionSQL;

using TemplateObjet;

namespace norteRo.Utilitaire.Inventaires
{
    public class TacheCronPrepInv : CronTacheWithArgs <Inventaire>
    {
        public override bool NeedUserParams
        {
            get
            {
                return true;
            }
        }

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            // Stays false unless a matching UEG_Exception is caught below.
            OutArgs.IsError = false; //par défaut on n'est pas en erreur

            PreparationInventaire Preparation = new PreparationInventaire(this._Configuration, this.Environment, this.LoadFilters(CronTraitment, SqlConnection));

            // Must be subscribed before Preparation runs, since instructions written during the
            // run reach the database only through this handler.
            Preparation.WriteInstructions += new PreparationInventaire.WriteInstructionsEventHandler(prepa_WriteInstructions);

            //on a besoin de charger le nombre d'étapes pour l'affichage dans l'explorer
            Preparation.FillSteps(CronTraitment);

            try
            {
                Preparation.Preparation(CronTraitment, new SqlDirectConnection(this.Environment.Daemon.SqlPool, SqlConnection));
                OutArgs.Message = LoadPack.StringFormat("La préparation de l'inventaire «{0}» s'est terminée sans erreur !", this._Configuration.Name);
            }
            catch (Exception e)
            {
                // Only an exception matching this code becomes a user-facing error message; any
                // other exception propagates to the caller.
                UEG_Exception UX = UEG_Exception.SearchFirstMatchingException(e, 33554600);
                if (UX != null)
                {
                    OutArgs.Message = UX.UError.Titre + "\n\n" + UX.UError.Cause + "\n\n" + UX.UError.Solution;
                    OutArgs.IsError = true;
                }
                else
                    throw e;
            }
        }

        private void prepa_WriteInstructions(PreparationInventaire Preparation, PreparationInventaire.WriteInstructionsEventArgs Args)
        {
            Operation OP = new Operation();
            OP.Priority = RepPriorities.INVENTAIRE;
            OP.Instructions.Add(Args.InstructionsToWrite);

            // A null or empty store number leaves No_Magasins unset on the operation.
            if (Args.NoMagasin != null && Args.NoMagasin != "")
                OP.No_Magasins = new string[] { Args.NoMagasin };

            if (Args.Private)
                OP.JobType = JobTypes.TempInventairePrivate;
            else
                OP.JobType = JobTypes.TempInventaire;

            // The returned values go back to the preparation through the event args.
            Args.NoReturns = OP.TraitementOperation(Args.WriteTraitment, this.Environment, Args.SqlConnection);
        }
    }
}
