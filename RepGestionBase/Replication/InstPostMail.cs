/*
 * Carries an e-mail inside the instruction stream. When it is written, it builds a RepEMail with
 * its attachments and queues it on the operation's daemon, but only if it has not already been
 * sent and the operation's OrignalNUR matches this instruction's NUR. After queuing, it marks
 * itself sent and empties the body and the attachments. In every case it switches to Delete and
 * adds a NoReturn.
 */
using System;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using System.Xml.Serialization;
using RepGestionBase.Utilitaire;
using LoadResources;

namespace RepGestionBase.Replication
{
    public class InstPostMail : Instruction
    {
        public string ToName = "";
        public string ToEmail = "";
        
        public string FromName = "";
        public string FromEmail = "";

        public string Subject = "";
        public string MsgBody = "";

        public string[] PiecesJointes = new string[0];
        public string[] PiecesJointesName = new string[0];

        /// <summary>
        /// This is a public serialized field, so once it is true, a later write of the same
        /// instruction does not queue the mail again.
        /// </summary>
        public bool Sended = false;

        public class SMTPException : Exception
        {
            public SMTPException(string Host, Exception InnerException)
                : base(LoadPack.StringFormat("Erreur à l'envoi du message mail par la passerelle SMTP «{0}»", Host), InnerException)
            { }
        }

        [Obsolete("Utilisez RepEMail dorénavant pour vos envois de messagerie !")]
        public InstPostMail()
            : base("imessage")
        {
        }

        protected internal override string _SqlQuery()
        {
            // This instruction produces no SQL text; any caller of this method gets an exception.
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            try
            {
                _InitEnvironement(Operation);
                
                NoReturn nrtn = new NoReturn(this, Table);

                // envoi le mail
                if (!Sended && _Operation.OrignalNUR == NUR)
                {
                    RepEMail mail = new RepEMail();
                
                    mail.FromEmail = FromEmail;
                    mail.FromName = FromName;
                    mail.ToEmail = ToEmail;
                    mail.ToName = ToName;
                    mail.Subject = Subject;
                    mail.MsgBody = MsgBody;

                    // PiecesJointesName must have at least as many entries as PiecesJointes; a
                    // shorter array throws IndexOutOfRangeException, which the catch below wraps.
                    for (int i = 0; i < PiecesJointes.Length; i++)
                    {
                        RepEMail.Attachment att = new RepEMail.Attachment();
                        att.Name = PiecesJointesName[i];
                        att.Data = PiecesJointes[i];
                        mail.AddAttachment(att);
                    }

                    // Sending happens later on the daemon, so Sended only means the mail was
                    // queued, not that it was delivered.
                    _Operation.Environment.Daemon.EnqueueWork(_Operation.OperationProgressTraitment, mail);
                    
                    Sended = true;
                    MsgBody = "";
                    PiecesJointes = new string[0];
                    PiecesJointesName = new string[0];
                }

                // Set whether or not a mail was queued on this pass.
                TypeInstruction = TypeInstruction.Delete;
                NoReturns.Add(nrtn);
            }
            catch (Exception ex)
            {
                // Every failure, including a missing Operation environment, surfaces with this
                // translated message, and the original exception is kept as InnerException.
                throw new Exception(LoadPack.Translate("Erreur à l'envoi du message mail"), ex);
            }
        }
    }
}
