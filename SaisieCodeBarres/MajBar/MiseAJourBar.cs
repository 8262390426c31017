/*
 * Base for the barcode file updates: each subclass supplies a file label and the text of a
 * TRAITMENT command. This class decides whether to run, sends the command to the replicator and
 * reports the result. The status-aware Run maps the file's OpMaj state and the user's answer to a
 * Force flag. The Form-based Run then starts a Traitment whose TraitmentProc calls ReturnCommande
 * and sends the command. run_TraitmentComplete shows the reply's error list and forwards
 * completion to TraitmentCompleteEventHandler. The Traitment-based Run sends the same command
 * synchronously and returns the reply.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using LogApplicatif;
using NetworkLayer.Comm;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using logger;

namespace SaisieCodeBarres.MajBar
{
    public abstract class MiseAJourBar
    {
        /// <summary>
        /// Raised from run_TraitmentComplete after the Form-based Run finishes, with or without an
        /// error.
        /// </summary>
        public event Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler;

        /// <summary>
        /// Execute la mise à jour des fichiers code barres
        /// </summary>
        /// <param name="Libelle">Libelle du fichier : 200502/0001</param>
        public void Run(Form Form, string No_Ent, OpMaj Maj, string Libelle)
        {
            // Both stay false unless a case sets them, so Rapatriement, Cancel or an unlisted
            // state end without running. NonMisAJour and Yes run with Force true; No runs with
            // Force false.
            bool execunaffichage = false;
            bool force = false;
            switch (Maj)
            {
                case OpMaj.Rapatriement:
                    RensarenLogs.logs.AddError(new Exception(LoadPack.StringFormat("Vous ne pouvez pas mettre à jour ce fichier {0} [{1}] car il est en cours de Rapatriement et il n'est pas complet !",
                        TypeFichier, FormatString.Style(Libelle))));
                    break;
                case OpMaj.NonMisAJour:
                    execunaffichage = true;
                    force = true;
                    break;
                case OpMaj.TraiteCorrectement:
                case OpMaj.EnProgression:
                    switch (MessageBox.Show(LoadPack.StringFormat("Ce fichier {0} [{1}] a déjà été mis à jour, partiellement ou totalement.\nEst-ce que le logiciel doit refaire la mise à jour en entier? [OUI]\nOu seulement les enregistrements en erreurs? [NON]",
                        TypeFichier, FormatString.Style(Libelle)),
                        LoadPack.StringFormat("Le fichier {0} a déjà été mis à jour !", TypeFichier),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            execunaffichage = true;
                            force = true;
                            break;
                        case DialogResult.No:
                            execunaffichage = true;
                            break;
                    }

                    break;
            }

            if (execunaffichage)
            {
                Run(Form, No_Ent, force);
            }
        }

        public void Run(Form Form, string No_Ent, bool Force)
        {
            Traitment run = new Traitment(LoadPack.Translate("Traitement du fichier code barres"));
            run.TraitmentProc += new Traitment.TraitmentEventHandler(TraitmentProc);
            run.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(run_TraitmentComplete);
            // No_Ent and Force become ContextDatas[0] and [1], which TraitmentProc reads back.
            run.BeginExecute(Form, No_Ent, Force);
        }

        void run_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Null means ReturnCommande gave an empty command and nothing was sent, so there
                // is no reply to show.
                if (Source.ContextReturnData != null)
                {
                    RepMessage RepMsg = (RepMessage)Source.ContextReturnData;
                    NoReturns NRepLR = SerializableXml<NoReturns>.LoadFromXML(RepMsg.StrErr);
                    ListeLog LL = new ListeLog {Owner = (Form) Source.GraphicsInvokeControl};
                    LL.ControlErreur((RepMessage)Source.ContextReturnData, (Form)Source.GraphicsInvokeControl, false);
                }
            }
            if (TraitmentCompleteEventHandler != null) TraitmentCompleteEventHandler(Source, Error, ref ExceptionHandled);
        }

        protected virtual void TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // For subclasses that wait on a query or dialog, this call blocks until their
            // callbacks release it.
            string Commande = ReturnCommande(Source, (string)Source.ContextDatas[0], (bool)Source.ContextDatas[1]);
            if (Commande != "")
            {
                RepMessage RepMsg = SGBDM.Replicateur.Send(Source, TALDABEXPacket.BuildQuery("TRAITMENT", Commande));

                // Any answer other than OK becomes a RepException, so ContextReturnData is only
                // ever set to a successful reply.
                if (RepMsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(RepMsg);
                Source.ContextReturnData = RepMsg;
            }
            else
                Source.ContextReturnData = null;
        }

        public RepMessage Run(Traitment Source, string No_Ent, bool Force)
        {
            string Commande = ReturnCommande(Source, No_Ent, Force);
            if (Commande != "")
            {
                RepMessage RepMsg = SGBDM.Replicateur.Send(Source, TALDABEXPacket.BuildQuery("TRAITMENT", Commande));
                if (RepMsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(RepMsg);
                return RepMsg;
            }
            else
                return null;
        }

        /// <summary>
        /// Doubles single quotes for use inside quoted SQL literals, so O'B becomes O''B; null is
        /// returned as null.
        /// </summary>
        protected static string EchapperSQL(string Valeur)
        {
            if (Valeur == null)
                return null;
            return Valeur.Replace("'", "''");
        }

        protected abstract string TypeFichier { get; }
        protected abstract string ReturnCommande(Traitment Source, string No_Ent, bool Force);
    }
}
