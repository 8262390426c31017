/*
 * Builds a support mail from the user's text and the published screenshot, then sends it
 * asynchronously through the SMTP client from ErrorWindow.ClientSmtp. Send stays disabled while
 * the mail is in flight. SendCompleted clears the client, closes the form on success, or shows the
 * error and re-enables Send. Closing the form while a send is pending cancels it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using LienSGBDM;
using LoadResources;

namespace Rensaren
{
    /// <summary>
    /// Demande de support : le message de l'utilisateur est envoyé par courrier au support avec la
    /// copie d'écran publiée, identifié par la licence comme le rapport d'ErrorWindow.
    /// </summary>
    public class SupportForm : VForm
    {
        private PictureBox _Image = new PictureBox();
        private TextBox _Message = new TextBox();
        private Button _Envoyer = new Button();
        /// <summary>
        /// Non-null only while a send is pending: set just before SendAsync and cleared in
        /// SendCompleted.
        /// </summary>
        private SmtpClient _SMTPCli = null;

        public SupportForm()
        {
            Text = LoadPack.Translate("Demande de support");
            ClientSize = new Size(520, 420);

            Label explication = new Label();
            explication.Text = LoadPack.Translate("Décrivez votre problème, la copie d'écran ci-dessous sera jointe à votre message.");
            explication.SetBounds(8, 8, 504, 20);
            _Message.Multiline = true;
            _Message.ScrollBars = ScrollBars.Vertical;
            _Message.SetBounds(8, 32, 504, 120);
            _Image.SizeMode = PictureBoxSizeMode.Zoom;
            _Image.SetBounds(8, 160, 504, 216);
            _Envoyer.Text = LoadPack.Translate("Envoyer");
            _Envoyer.SetBounds(437, 386, 75, 26);
            _Envoyer.Click += new EventHandler(_Envoyer_Click);

            Controls.AddRange(new Control[] { explication, _Message, _Image, _Envoyer });
            FormClosed += delegate(object sender, FormClosedEventArgs e)
            {
                // Cancelling raises SendCompleted with Cancelled set, and the handler then returns
                // without touching the closed form.
                if (_SMTPCli != null) _SMTPCli.SendAsyncCancel();
            };
        }

        public void PublishImage(Image Capture)
        {
            _Image.Image = Capture;
        }

        private void _Envoyer_Click(object sender, EventArgs e)
        {
            // Disabling Send stops a second click from starting another mail; it is re-enabled
            // only when the send fails.
            _Envoyer.Enabled = false;
            IOLicence.IOLicence lLicence = SGBDM.Replicateur.CurrentLicence;

            // Without a licence the sender shows the "unidentified client" name; with one, the
            // licence holder's name.
            MailAddress l_MailFrom = new MailAddress("support@vendor.example", "Client non identifié");
            if (lLicence != null)
                l_MailFrom = new MailAddress("support@vendor.example", lLicence.Name);
            MailMessage l_MailMessage = new MailMessage(l_MailFrom, new MailAddress("support@vendor.example", "Support Rensaren"));
            l_MailMessage.SubjectEncoding = Encoding.UTF8;
            l_MailMessage.BodyEncoding = Encoding.UTF8;
            l_MailMessage.Subject = "Demande de support";

            StringBuilder l_MessageTxt = new StringBuilder();
            l_MessageTxt.AppendLine("--- Identification client ---");
            if (lLicence != null)
            {
                // The plain subject is replaced so the licence is visible, e.g. licence ID 42
                // named "Shop" gives "SUPPORT [42] Shop".
                l_MailMessage.Subject = "SUPPORT [" + lLicence.LicenceID + "] " + lLicence.Name;
                l_MessageTxt.AppendLine("Licence ID : " + lLicence.LicenceID);
                l_MessageTxt.AppendLine("Licence accordée à : " + lLicence.Name);
            }
            else
                l_MessageTxt.AppendLine("Client inconnu");
            l_MessageTxt.AppendLine();
            l_MessageTxt.AppendLine(_Message.Text);
            l_MailMessage.Body = l_MessageTxt.ToString();

            if (_Image.Image != null)
            {
                MemoryStream l_MS = new MemoryStream();
                _Image.Image.Save(l_MS, ImageFormat.Jpeg);
                // The stream is rewound after saving, or the attachment would be read from its end
                // and be empty.
                l_MS.Seek(0, SeekOrigin.Begin);
                l_MailMessage.Attachments.Add(new Attachment(l_MS, "Copie d'écran.jpg", "image/jpeg"));
            }

            _SMTPCli = ErrorWindow.ClientSmtp();
            _SMTPCli.DeliveryMethod = SmtpDeliveryMethod.Network;
            // The handler is attached before SendAsync so that completion cannot be missed.
            _SMTPCli.SendCompleted += new SendCompletedEventHandler(_SMTPCli_SendCompleted);
            _SMTPCli.SendAsync(l_MailMessage, _SMTPCli);
        }

        private void _SMTPCli_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cleared first, so a later close does not try to cancel a send that has already
            // finished.
            _SMTPCli = null;
            // A cancelled send comes from closing the form, so there is nothing left to show.
            if (e.Cancelled) return;
            if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Re-enabling Send lets the user retry with the same text and image.
                _Envoyer.Enabled = true;
            }
            else
                Close();
        }
    }
}
