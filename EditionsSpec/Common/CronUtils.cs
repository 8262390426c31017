/*
 * Renders a finished report formatter to a temporary PDF file and passes it to the task's
 * SendFiles for delivery, along with a generated HTML cover message and a subject. The cron report
 * tasks call SendPDF once their formatter is built, passing their own report options. When empty
 * results are not to be sent, rendering is skipped and the message says that nothing is attached.
 */
using System;
using System.Data;
using TemplateObjet;
using NetworkLayer;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using VReport;
using VReport.Formaters;
using LoadResources;
using EditionsSpec.Bons;
using DalvaFen;
using EditionsSpec.Brouillard;
using InfosReaders;
using System.Text;
using web_ui;
using EditionsSpec.RawPrinting;
using System.Drawing.Printing;
using System.Drawing;
using TemplateObjet.API;

namespace EditionsSpec.Common
{
    public static class CronUtils
    {
        public static void SendPDF(ProgressTraitment Traitment, IDbConnection SqlConnection, CronTache Task, RepEnvironment Env, IPrintableFormater Edition, CronArgsReport SendOptions) 
        {
            // tmp stays empty when rendering is skipped, and the body text below tests that same
            // empty value to choose which sentence to write.
            string tmp = "";
            if (SendOptions.DontSendIfEmpty && Edition.IsEmpty) {
                tmp = "";
            }
            else {
                tmp = Env.Daemon.GetNewTmpFilename();
                try {
                    VReport.Renderer.PDF pRender = new VReport.Renderer.PDF(Edition);
                    SendOptions.AdvFormat(pRender, Edition);
                    // PageType is assigned after AdvFormat, so the configured page size is the
                    // last value set before Render.
                    pRender.PageType = SendOptions.PageSize;
                    pRender.Render(Traitment, Env.UserParams, tmp);
                }
                catch(Exception ex) {
                    // Rendering failures are rethrown with a translated message, and the original
                    // exception is kept as the inner one.
                    throw new Exception(LoadPack.Translate("Erreur lors du rendu de l'analyse"), ex);
                }
            }
            StringBuilder msg = new StringBuilder();
            msg.AppendLine("<p class=\"hello\">");
            msg.AppendLine(LoadPack.Translate("Bonjour,"));
            msg.AppendLine("</p>");
            msg.AppendLine("<p>");
            msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un {1}.", LoadPack.ProductName, Edition.ToString()));
            msg.AppendLine("</p>");
            msg.AppendLine("<p>");
            if (tmp == "") msg.AppendLine(LoadPack.Translate("Votre analyse n'a générée aucun résultat, voilà pourquoi vous ne trouverez rien attaché à ce message."));
            else msg.AppendLine(LoadPack.Translate("Cette génération étant terminée, vous trouverez en pièces jointes une copie imprimable au format PDF."));
            msg.AppendLine("</p>");
            msg.AppendLine("<p class=\"sign\">");
            msg.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
            msg.AppendLine("</p>");

            string subject = SendOptions.EmailSubject;
            // An empty subject is replaced by one that names the edition and the product.
            if (subject == string.Empty) subject = LoadPack.StringFormat("Votre {0} {1} est prêt !", Edition.ToString(), LoadPack.ProductName);

            // The file list and the display-name list are parallel one-element arrays, so tmp is
            // sent under SendOptions.FileName.
            Task.SendFiles(Traitment, SqlConnection, SendOptions.FTP_URL, SendOptions.EmailAddress, SendOptions.NoDestinataire, SendOptions.Destinataires, subject, msg.ToString(), new string[] {tmp}, new string[] { SendOptions.FileName }, true, false);
        }
    }
}
