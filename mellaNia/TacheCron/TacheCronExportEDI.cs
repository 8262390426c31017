/*
 * Runs a scheduled EDI export: the cron configuration and connection are bundled into a parameter
 * object, an exporter is chosen by export type, and it exports into a temporary file. When the
 * export returns nonzero, the file is either mailed as plain-text message bodies or passed to the
 * base class's SendFiles with an HTML cover note. Exceptions are caught into the replicator's log,
 * which is written in every case. Its error level sets OutArgs.IsError, and the stored log is read
 * back and attached as an HTML journal.
 */
using LoadResources;
using NetworkLayer.Comm;
using mellaNia.ExportationEDI;
using mellaNia.Utilitaire;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Mail;
using System.Text;
using TemplateObjet;

namespace mellaNia.TacheCron
{
   public class TacheCronExportEDI : CronTacheWithArgs<CronArgsExportEDI>
   {
      protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
      {
         // Starts as success; only the log level check after the try block can flip it.
         OutArgs.IsError = false;

         ParamExportEdi oParam = new ParamExportEdi();
         oParam.CronArgsExportEDI = _Configuration;
         oParam.CronTraitment = CronTraitment;
         oParam.RepEnvironment = Environment;
         oParam.SqlConnection = SqlConnection;
         // The replicator and its log writer collect exceptions and log lines for the whole run,
         // and its log number is later used to reload the journal.
         oParam.IEReplicateur = new IEReplicateur(CronTraitment, SqlConnection, Environment, "");
         oParam.IEReplicateur.LogWriter = new LogWriter(LoadPack.StringFormat("Exportation EDI automatique"), TypeLogApplicatif.POST_TACHE);

         List<string> listFullnameTempFile = new List<string>();
         List<string> listFilenameTempFile = new List<string>();

         try
         {
            string tmpFilename = Environment.Daemon.GetNewTmpFilename();
            // The temporary path is set on the parameters before the exporter is built, and that
            // same path is what gets sent or read afterwards.
            oParam.NameFileComplet = tmpFilename;
            ExportateurEDI oExportEDI = null;
            switch (_Configuration.TypeExportEdit)
            {
               case TypeExportEdit.Invrpt_35:
                  oExportEDI = new ExportateurInvrpt35(oParam);
                  break;
               case TypeExportEdit.Slsrpt:
                  oExportEDI = new ExporteurSlsrpt(oParam);
                  break;
            }

            oExportEDI.InitEDI();

            // With a zero result neither list gets an entry, so the email loop sends nothing; the
            // log is still written and attached.
            if (oExportEDI.Export() != 0)
            {
               listFullnameTempFile.Add(tmpFilename);
               switch (_Configuration.TypeExportEdit)
               {
                  case TypeExportEdit.Invrpt_35:
                     // The name uses the UTC date and the time down to milliseconds, so successive
                     // runs get distinct names; it is the display name paired with the temporary
                     // path at the same index.
                     listFilenameTempFile.Add(string.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow));
                     break;
                  case TypeExportEdit.Slsrpt:
                     listFilenameTempFile.Add(string.Format("SLSRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow));
                     break;
               }

            }

            //Si on Envoi par message Eid
            if (_Configuration.MessageEdi == true && _Configuration.URL.Protocol == "email")
            {
               // Each list holds at most one entry, so index zero always matches the one queued
               // file.
               int vi_count = 0;

               foreach (string item in listFullnameTempFile)
               {
                  List<MailAddress> destinataires = new List<MailAddress>();
                  foreach (string current in _Configuration.EmailAddress.Split(';')) destinataires.Add(new MailAddress(current.Trim()));
                  // The first address in the semicolon-separated list is both sender and
                  // recipient; for example "a@x; b@y" gives from and to a@x, with b@y copied.
                  MailMessage email = new MailMessage(new MailAddress(destinataires[0].Address, LoadPack.Translate("Robot de tâches automatisées")), destinataires[0]);
                  foreach (MailAddress address in destinataires) if (address != destinataires[0]) email.CC.Add(address);
                  email.Subject = _Configuration.EmailSubject + " " + listFilenameTempFile[vi_count];
                  email.IsBodyHtml = false;
                  email.SubjectEncoding = Encoding.ASCII;
                  email.BodyEncoding = Encoding.ASCII;

                  StringBuilder sBuilder = new StringBuilder();
                  using (StreamReader sReader = new StreamReader(item))
                  {
                     // The file content becomes the ASCII plain-text body, line by line.
                     while (!sReader.EndOfStream)
                     {
                        sBuilder.AppendLine(sReader.ReadLine());
                     }
                  }
                  email.Body = sBuilder.ToString();

                  SendEmail(CronTraitment, email);

                  try
                  {
                     // The temporary file is removed after sending, and a failed delete is
                     // ignored.
                     File.Delete(item);
                  }
                  catch { }
               }
            }
            else
            {
               StringBuilder oWriterBuilder = new StringBuilder();
               oWriterBuilder.AppendLine("<p class=\"hello\">");
               oWriterBuilder.AppendLine(LoadPack.Translate("Bonjour,"));
               oWriterBuilder.AppendLine("</p>");
               oWriterBuilder.AppendLine("<p>");
               oWriterBuilder.AppendLine(
                  LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.",
                  LoadPack.ProductName));
               oWriterBuilder.AppendLine("</p>");
               oWriterBuilder.AppendLine("<p>");
               oWriterBuilder.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
               oWriterBuilder.AppendLine("</p>");
               oWriterBuilder.AppendLine("<p class=\"sign\">");
               oWriterBuilder.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
               oWriterBuilder.AppendLine("</p>");

               string _Subject = _Configuration.EmailSubject;
               // An empty configured subject falls back to a translated default.
               if (_Subject == string.Empty) _Subject = LoadPack.Translate("Exportation de données EDI terminée");
               base.SendFiles(CronTraitment, SqlConnection, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", _Subject, oWriterBuilder.ToString(), listFullnameTempFile.ToArray(), listFilenameTempFile.ToArray(), true, false);
            }
         }
         catch (Exception ex)
         {
            // Errors are logged rather than rethrown, so the journal attachment below is still
            // produced.
            oParam.IEReplicateur.WriteException(ex);
         }
         finally
         {
            // Writing in finally stores the log even after an exception, which the reload below
            // relies on.
            oParam.IEReplicateur.WriteLog(CronTraitment);
         }

         // Any log level other than Information, such as a logged exception, marks the run as an
         // error.
         if (oParam.IEReplicateur.LogWriter.NiveauErreur != Typeligne.Information) OutArgs.IsError = true;

         //---------------------------------------------------------------
         // Copie du journal HTML sous forme de pièce jointe.
         //
         FilterBalise _FilterBalise = new FilterBalise(CronTraitment, SqlConnection,
            Environment.UserParams, Environment.UserRights, "");
         // Hyperlinks are turned off while the tags in the rendered journal are filtered.
         _FilterBalise.HyperLiens = false;

         LogWriter _Log = LogWriter.Read(CronTraitment, SqlConnection, oParam.IEReplicateur._No_LogApplicatif);
         // The log is reloaded by its number, rendered to HTML, filtered, and attached as UTF-16
         // bytes named Journal.html.
         OutArgs.Attachments.Add(MetierMsgAttachement.CreateFromBytes(Encoding.Unicode.GetBytes(_FilterBalise.Changement(_Log.GenerationHtml(Environment.UserParams, true))), "Journal.html"));
         //---------------------------------------------------------------
      }
   }
}
