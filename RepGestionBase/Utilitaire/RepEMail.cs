/*
 * Holds a serializable email description (addresses, subject, HTML body, an optional Bcc string
 * and attachments kept as base64 text) and sends it, as a queued work item, through the SMTP relay
 * set in the daemon's remote configuration. Attachments are read into base64 as soon as they are
 * added, so the object carries the bytes itself and no open file or stream. Run builds a UTF-8
 * MailMessage, decodes each attachment into a MemoryStream and calls SendEmail. SendEmail logs the
 * recipients, configures an SmtpClient and sends either synchronously or asynchronously with
 * cancellation polling. On any failure, Run posts an HTML error report as an internal message and
 * rethrows it wrapped in SMTPException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Mail;
using VReport;
using System.Data;

using TemplateObjet;
using LoadResources;
using NetworkLayer;
using System.Threading;

namespace RepGestionBase.Utilitaire
{
    [Serializable]
    public class RepEMail : DalvaFen.RepQueuedWork
    {
		#region Attributs Membres serialisables
		/// <summary>
		/// In seconds: SendEmail multiplies it by 1000 for SmtpClient.Timeout, so 1200 gives
		/// 1,200,000 ms, that is 20 minutes.
		/// </summary>
		public const int DefaultTimeout = 1200;
        public string ToName = "";
        public string ToEmail = "";
        public string FromName = "";
        public string FromEmail = "";
        public string Subject = "";
        public string MsgBody = "";
        /// <summary>
        /// Empty means no Bcc. Otherwise Run passes the string to MailAddressCollection.Add, which
        /// also accepts several addresses separated by commas.
        /// </summary>
        public string Bcc = "";
        /// <summary>
        /// Starts as an empty array, so Run's attachment loop simply does nothing when there is no
        /// attachment.
        /// </summary>
        public Attachment[] Attachments = new Attachment[0];
		#endregion

		public RepEMail()
        {
        }

		#region Implementation de l'interface Workable
		public override string GetWorkTitle()
		{
			// The subject goes through TruncateWithGlyph with a limit of 20 so that the work title
			// stays short.
			return LoadResources.LoadPack.StringFormat("Envoi email {0} -> {1}, concernant «{2}»", FromEmail, ToEmail, TemplateObjet.API.FormatString.TruncateWithGlyph(Subject, 20));
		}
		#endregion

		/// <summary>
        /// Ajoute une pièce jointe
        /// </summary>
        /// <param name="Attachment">La pièce jointe à ajouter</param>
        public void AddAttachment(Attachment Attachment)
        {
            // Builds a new array one element longer and replaces the field. A reference to the
            // previous array still sees the old content.
            List<Attachment> al = new List<Attachment>(Attachments);
            al.Add(Attachment);
            Attachments = al.ToArray();
        }

        /// <summary>
        /// Ajoute une pièce jointe
        /// </summary>
        /// <param name="Name">Le nom du fichier</param>
        /// <param name="Mime">Le type de document</param>
        /// <param name="Stream">Le contenu du document</param>
        public void AddAttachment(string Name, string Mime, Stream Stream)
        {
            // The Attachment constructor reads the whole stream into base64 here, so the caller
            // may close the stream as soon as this returns.
            AddAttachment(new Attachment(Name, Mime, Stream));
        }

        /// <summary>
        /// Ajoute une pièce jointe
        /// </summary>
        /// <param name="Name">Le nom du fichier</param>
        /// <param name="Mime">Le type de document</param>
        /// <param name="Filename">Le nom du fichier à joindre</param>
        public void AddAttachment(string Name, string Mime, string Filename)
        {
            // The content is already copied into the attachment's Data when the finally block
            // closes the file, so the file is closed even if the read fails.
            FileStream fs = File.OpenRead(Filename);
            try
            {
                AddAttachment(Name, Mime, fs);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Passed as the SendAsync user state, so the completion handler can hand its error and the
        /// wake-up signal back to the thread waiting in SendEmail.
        /// </summary>
        private class SendMailParams
        {
            public EventWaitHandle waiter = null;
            public System.Exception e = null;
            public SendMailParams() { }
        }
        /// <summary>
        /// Size is used only in the log line. TimeOut is in seconds, and -1 selects DefaultTimeout
        /// for the client with no polling deadline. A null Traitment means a blocking Send;
        /// otherwise the send is asynchronous and can be cancelled. Every failure except
        /// CancelException comes out wrapped in an exception that names the SMTP host and port.
        /// </summary>
        public static void SendEmail(ReplicationDaemon Daemon, ProgressTraitment Traitment, MailMessage Msg, int Size, int TimeOut)
        {
            try
            {
                // The completion handler sets this event. It is disposed on leaving the using
                // block, which is why the handler ignores ObjectDisposedException if completion
                // arrives late.
                using (EventWaitHandle waiter = new EventWaitHandle(false, EventResetMode.AutoReset))
                { 
                    StringBuilder dests = new StringBuilder();
                    string bAddr;

                    foreach (MailAddress bAddress in Msg.To)
                    {
                        bAddr = bAddress.Address;
                        dests.Append(", ");
                        dests.Append(bAddr);
                    }

                    foreach (MailAddress bAddress in Msg.CC)
                    {
                        bAddr = bAddress.Address;
                        dests.Append(", (cc) ");
                        dests.Append(bAddr);
                    }

                    foreach (MailAddress bAddress in Msg.Bcc)
                    {
                        bAddr = bAddress.Address;
                        dests.Append(", (bcc) ");
                        dests.Append(bAddr);
                    }

                    // Drops the leading ", " of the first entry. For example, To a@x and Bcc b@y
                    // give "a@x, (bcc) b@y". With no recipient the text stays empty.
                    if (dests.Length > 0) dests.Remove(0, 2);

                    // A zero Size leaves the formatted size out of the log line.
                    if (Size != 0)
                        Daemon.ALogs.Enter(true, "Envoi d'un email à «{0}», sujet: «{1}» ({2})", dests.ToString(), Msg.Subject, LoadResources.LoadPack.FormatSize(false, Size));
                    else
                        Daemon.ALogs.Enter(true, "Envoi d'un email à «{0}», sujet: «{1}»", dests.ToString(), Msg.Subject);

                    SmtpClient client = null;
                    try
                    {
                        string lien_SB = "";
                        // The licence and environment identifiers are added to the X-Sender header
                        // only when a licence is present.
                        if (Daemon.Licence != null) lien_SB = " - ID " + Daemon.Licence.LicenceID+" / NUR "+Daemon.Environment.NUR+"";

                        Msg.Headers.Add("X-Sender", "Rensaren [" + LoadResources.LoadPack.ProductTrunk + "] " + lien_SB);
                        client = new SmtpClient(Daemon.Config.RemoteConfiguration.SmtpHost, Daemon.Config.RemoteConfiguration.SmtpPort);
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.EnableSsl = Daemon.Config.RemoteConfiguration.SmtpSSL;
                        // Credentials are assigned only when a user or a password is configured;
                        // otherwise the client keeps its default.
                        if (Daemon.Config.RemoteConfiguration.SmtpUser != "" || Daemon.Config.RemoteConfiguration.SmtpPassword != "")
                            client.Credentials = new NetworkCredential(Daemon.Config.RemoteConfiguration.SmtpUser, Daemon.Config.RemoteConfiguration.SmtpPassword);
                        // For example, TimeOut 30 gives 30000 ms.
                        if (TimeOut != -1) client.Timeout = TimeOut * 1000;
                        else client.Timeout = DefaultTimeout * 1000;

                        if (Traitment == null) 
                            client.Send(Msg);
                        else
                        {
                            // Records e.Error, which stays null on success, and wakes the waiting
                            // loop.
                            client.SendCompleted += (sender, e) => { ((SendMailParams)e.UserState).e = e.Error; try { ((SendMailParams)e.UserState).waiter.Set(); } catch (ObjectDisposedException) { } };
                            SendMailParams usrparams = new SendMailParams();
                            usrparams.waiter = waiter;
                            client.SendAsync(Msg, usrparams);

                            DateTime dStart = DateTime.Now;
                            // Waits in 100 ms slices so that cancellation and the deadline are
                            // checked while the message is still being sent.
                            while (!waiter.WaitOne(100))
                            {
                                try
                                {
                                    // A CancelException thrown here reaches the catch below, which
                                    // cancels the pending send before rethrowing.
                                    Traitment.CancelCheck();
                                    if (TimeOut != -1)
                                    {
                                        TimeSpan ts = DateTime.Now - dStart;
                                        // The elapsed time is measured from dStart. The
                                        // TimeoutException is not a CancelException, so it leaves
                                        // the loop and the outer handler wraps it as an SMTP
                                        // problem.
                                        if (ts.TotalSeconds > TimeOut)
                                        {
                                            client.SendAsyncCancel();
                                            throw new TimeoutException();
                                        }

                                    }
                                }
                                catch (TemplateObjet.CancelException e)
                                {
                                    client.SendAsyncCancel();
                                    throw e;
                                }
                            }
                            // Surfaces an error the async send reported, so that it is wrapped
                            // like a synchronous failure.
                            if(usrparams.e != null) throw usrparams.e;
                        }
                    }
                    finally { if (client != null) client.Dispose(); Daemon.ALogs.Exit(); }
                }
            }
            catch (TemplateObjet.CancelException e)
            {
                // Lets cancellation pass through unchanged, so that the generic handler below does
                // not turn it into an SMTP error.
                throw e;
            }
            catch (Exception e)
            {
                throw new Exception(LoadResources.LoadPack.StringFormat("Problème avec le SMTP «{0}:{1}» !", Daemon.Config.RemoteConfiguration.SmtpHost, Daemon.Config.RemoteConfiguration.SmtpPort), e);
            }
        }

        public override void Run(TemplateObjet.ProgressTraitment WorkingTraitment, NetworkLayer.Comm.TALDABEXDaemon Parent)
        {
            // Parent must be a ReplicationDaemon; any other type makes the cast throw.
            ReplicationDaemon Daemon = (ReplicationDaemon)Parent;
            try
            {
                int Size = 0;
                // A malformed FromEmail or ToEmail makes MailAddress throw here, and that failure
                // is reported through the catch block below like a send error.
                MailMessage Msg = new MailMessage(new MailAddress(FromEmail, FromName, Encoding.UTF8), new MailAddress(ToEmail, ToName, Encoding.UTF8));
                Msg.IsBodyHtml = true;
                Msg.SubjectEncoding = Encoding.UTF8;
                Msg.Subject = Subject;
                Msg.BodyEncoding = Encoding.UTF8;
                Msg.Body = MsgBody;

                if (Bcc != "")
                    Msg.Bcc.Add(Bcc);

                // Size counts characters: body and subject length plus the base64 length of each
                // attachment. For example, 3 bytes of data count as 4.
                Size += MsgBody.Length;
                Size += Subject.Length;

                List<MemoryStream> streams = new List<MemoryStream>();
                try
                {
                    foreach (Attachment bAttachment in Attachments)
                    {
                        Size += bAttachment.Data.Length;
                        // The streams are kept in a list and closed only after sending, because
                        // MailMessage reads from them during the send.
                        MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(bAttachment.Data));
                        streams.Add(ms);
                        Msg.Attachments.Add(new System.Net.Mail.Attachment(ms, bAttachment.Name, bAttachment.MimeType));
                    }

                    // DefaultTimeout is passed instead of -1, so the asynchronous path also stops
                    // after 1200 s.
                    SendEmail(Daemon, WorkingTraitment, Msg, Size, DefaultTimeout);
                }
                finally
                {
                    // Errors while closing are swallowed so that they cannot replace the send
                    // result or exception.
                    foreach (Stream aMS in streams) {
                        try { aMS.Close(); } catch { }
                    }
                }
            }
            catch (Exception e)
            {
                // Envoi d'un message au chat
                {
                    // The pooled connection is used only for the error report, and Delock in the
                    // finally block hands it back even if reporting fails.
                    IDbConnection sql = Daemon.SqlPool.GetConnection(WorkingTraitment);
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("<p>");
                        sb.AppendLine(LoadPack.StringFormat("L'envoi d'un message sur le réseau internet via {0}, NUR {1} a posé des problèmes.<br />", 
                            Daemon.Config.RemoteConfiguration.SmtpHost, Daemon.Environment.NUR
                        ));
                        sb.AppendLine(LoadPack.Translate("Vous trouverez ci-dessous le descriptif de l'erreur rencontrée. Le plus souvent, celle-ci est due à un mauvais paramétrage de votre passerelle mail."));
                        sb.AppendLine(LoadPack.Translate("Contrôlez et affiner votre configuration en vous rendant sur le <rensaren href=\"Schéma de la réplication\">schéma de la réplication</rensaren> en sélectionnant le service concerné par cette erreur."));
                        sb.AppendLine("</p><p>Copie de l'erreur:</p><code>");
                        // Walks the InnerException chain and writes each message with its stack
                        // trace, outermost first.
                        for (Exception pe = e; pe != null; pe = pe.InnerException)
                        {
                            sb.AppendLine(pe.Message);
                            sb.AppendLine(pe.StackTrace);
                            sb.AppendLine();
                        }
                        sb.AppendLine("</code>");
                        sb.AppendLine(@"<p class=""sign"">");
                        sb.AppendLine(LoadPack.Translate("Le système de messagerie."));
                        sb.AppendLine("</p>");
                        // Posts the report through SendIMessage with a freshly created environment
                        // and the pooled connection.
                        Daemon.SendIMessage(WorkingTraitment, Daemon.CreateEnvironment(), sql, LoadPack.Translate("Système de messagerie"), "16384", LoadPack.Translate("Erreur à l'envoi d'un courriel via votre passerelle internet"), sb.ToString());
                    }
                    finally
                    {
                        Daemon.SqlPool.Delock(sql);
                    }
                }

                // On transmet l'erreur au parent
                throw new SMTPException(Daemon.Config.RemoteConfiguration.SmtpHost, e);
            }
        }
		#region Internal structures
		/// <summary>
		/// Data holds the content as base64 text. The MIME type defaults to
		/// application/octet-stream when none is given.
		/// </summary>
		[Serializable]
        public class Attachment
        {
            public string Name = "";
            public string MimeType = "application/octet-stream";
            public string Data = "";

            public Attachment()
            {
            }

            public Attachment(string Name, string Mime, Stream Stream)
            {
                this.Name = Name;
                MimeType = Mime;
                LoadFromStream(Stream);
            }

            public Attachment(string Name, string Mime, string Filename)
            {
                FileStream fs = File.OpenRead(Filename);
                try
                {
                    this.Name = Name;
                    MimeType = Mime;
                    LoadFromStream(fs);
                }
                finally
                {
                    fs.Close();
                }
            }

            /// <summary>
            /// Reads from position 0 whatever the current position is, so the stream must support
            /// Length and seeking. The loop accepts partial reads and stops when Read returns 0.
            /// </summary>
            private void LoadFromStream(Stream Stream)
            {
                byte[] Buffer = new byte[Stream.Length];
                Stream.Position = 0;
                int read = 0, n;
                while (read < Buffer.Length && (n = Stream.Read(Buffer, read, Buffer.Length - read)) > 0) read += n;
                Data = System.Convert.ToBase64String(Buffer);
            }
        }
		#endregion
		#region Exceptions
		/// <summary>
        /// La destination que nous avons proposé est innatteignable
        /// </summary>
        public class SMTPException : System.Exception
        {
            /// <summary>
            /// The message names the host, and the original failure stays available as
            /// InnerException.
            /// </summary>
            public SMTPException(string Host, System.Exception InnerException)
                : base(LoadPack.StringFormat("Erreur à l'envoi du message mail par la passerelle SMTP «{0}»", Host), InnerException)
            { }
        }
		#endregion
	}
}
