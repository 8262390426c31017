/*
 * Wraps a MAJGeneric update in an application log: Run calls OnLoadBeforeLogCreate, opens a
 * LogWriter stamped with the current time, runs the subclass's RunInsideLog, then writes the log
 * through an Operation whatever the outcome.
 */
using System;
using System.Text;

using Npgsql;

using LoadResources;
using DalvaFen;

using TemplateObjet;

using RepGestionBase.Replication;

namespace RepGestionBase.Utilitaire
{
    public abstract class MAJGenericWithLogs: MAJGeneric
    {
        protected abstract TypeLogApplicatif GetTypeLog();
        protected abstract void RunInsideLog(LogWriter logWriter);
        protected virtual void   OnLoadBeforeLogCreate()
        {
            
        }

        protected override RepGestionBase.Replication.NoReturns Run()
        {
            bool annulation = false;

            this.OnLoadBeforeLogCreate();

            LogWriter logJournal =  new LogWriter(this.GetTraitmentName(), this.GetTypeLog());
            logJournal.DateTime = DateTime.Now;
            try
            {
                this.RunInsideLog(logJournal);

                logJournal.Add(LoadPack.Translate("Mise à jour terminée"), Typeligne.Information);
            }
            catch (Exception e)
            {
                // A failure is recorded as one error entry listing each exception in the
                // InnerException chain with its message, source and stack trace, newlines turned
                // into <br/>. Only a cancellation is thrown again, after the log is written; other
                // exceptions end here and Run returns normally.
                if (e is CancelException)
                    annulation = true;

                StringBuilder builder = new StringBuilder();
                builder.Append("<ul>");
                while (e != null)
                {
                    builder.Append("<li>");
                    builder.Append(e.Message.Replace("\n", "<br/>"));
                    builder.Append("<blockquote>");
                    builder.Append("<i>");
                    builder.Append(e.Source.Replace("\n", "<br/>"));
                    builder.Append(e.StackTrace.Replace("\n", "<br/>"));
                    builder.Append("</i>");
                    builder.Append("</blockquote>");
                    builder.Append("</li>");
                    e = e.InnerException;
                }
                builder.Append("</ul>");
                logJournal.Add(builder.ToString(), Typeligne.Erreur);
            }

            Operation ope = new Operation();
            ope.Instructions.Add(logJournal.InstructionsWrite());
            NoReturns retour = ope.TraitementOperation(this._MAJTraitment, this._Environment, this._SqlConnection);
            // The logapplicatif entry of the result is tagged with the log's error level for the
            // caller.
            NoReturn ret = retour.ReturnNoReturn("logapplicatif");
            ret.Tag = logJournal.NiveauErreur;

            if (annulation)
                throw new CancelException(false);

            return retour;
        }
    }
}
