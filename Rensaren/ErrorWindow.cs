/*
 * Shows one log entry as a resizable error dialog and turns it into a plain-text report. The
 * report can be copied to the clipboard or mailed with a screenshot. The Entry setter fills the
 * labels, tabs, exception list and the report text in _ErrorTxt, and every copy and send action
 * reads that text. UpdateShow fixes the form height for compact or detailed mode. SendToSupport
 * starts an asynchronous SMTP send, kept in _SMTPCli until _SMTPCli_SendCompleted clears it or
 * Closed cancels it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.IO;

using ObnoTor;
using DesignProgress;
using Listes;
using logger;
using utilitaires;
using RepGestionBase;
using MelnoBex;
using MelnoBex.Templates;
using LoadResources;
using LienSGBDM;
using IOLicence;

namespace Rensaren
{
    public class ErrorWindow : VForm
    {
        /// <summary>
        /// Setting the property also reapplies the height bounds through UpdateShow, so the window
        /// resizes at once.
        /// </summary>
        public bool Detailled
        {
            get { return _Detailled; }
            set
            {
                _Detailled = value;
                UpdateShow();
            }
        }

        /// <summary>
        /// Report text built by the Entry setter and read by Ctrl+C, the copy menu item and the
        /// mail body; it stays empty until an entry has been set.
        /// </summary>
        private string _ErrorTxt = "";
        private bool _Detailled = false;

        /// <summary>
        /// Write-only. The setter rebuilds the visible content and the report from one entry; it
        /// removes tab pages and adds list rows, so it is meant to be set once per window.
        /// </summary>
        public logger.LogEntry Entry
        {
            set
            {
                try
                {
                    // Paired with ResumeLayout in the finally block, so layout resumes even when
                    // the empty catch swallows a failure partway through.
                    SuspendLayout();

                    StringBuilder l_Txt = new StringBuilder();

                    string num = value.ErrorNo;

                    RepGestionBase.RepException l_RepException = null;
                    // Walks the chain from first to last and keeps the first RepException whose
                    // RepError is set; a RepException with a null RepError is passed over.
                    foreach (Exception e in value.GetExceptionsFirstToEnd())
                    {
                        if (e is RepGestionBase.RepException)
                        {
                            if (((RepGestionBase.RepException)e).RepError != null)
                            {
                                l_RepException = (RepGestionBase.RepException)e;
                                break;
                            }
                        }
                    }

                    // Replication branch: the cause and repair tabs are removed and tab 4 shows
                    // the formatted replication message. The report gets the same message indented
                    // by two spaces.
                    if (l_RepException != null)
                    {
                        vLabel1.Text = LoadPack.Translate("Erreur sur le service de réplication :");
                        vTabControl1.TabPages.Remove(vTabPage1);
                        vTabControl1.TabPages.Remove(vTabPage2);
                        // TextBox.Lines takes an array, so the formatted text is split on '\n'
                        // into one entry per line.
                        vTextBox1.Lines = (LoadPack.Translate("Erreur survenue sur le service de réplication : ") + "\n" + l_RepException.GetFormated("")).Split('\n');

                        vLabel2.Text = l_RepException.Message;

                        l_Txt.AppendLine("--- Error ---");
                        l_Txt.AppendLine(vLabel1.Text);
                        l_Txt.AppendLine();
                        l_Txt.AppendLine("--- Description ---");
                        l_Txt.AppendLine(vLabel2.Text);
                        l_Txt.AppendLine();
                        l_Txt.AppendLine("--- Rep Msg ---");
                        l_Txt.AppendLine(l_RepException.GetFormated("  "));
                        l_Txt.AppendLine();
                    }
                    else
                    {
                        // Ordinary branch: the replication tab is dropped, and each cause or
                        // solution tab stays only if its text is neither empty nor "*". For
                        // example, Cause "*" with a real Solution leaves only the repair and trace
                        // tabs.
                        vTabControl1.TabPages.Remove(vTabPage4);
                        if (value.PertinentException is UEG_Exception)
                        {
                            vLabel3.Text = ((UEG_Exception)value.PertinentException).UError.Cause;
                            vLabel4.Text = ((UEG_Exception)value.PertinentException).UError.Solution;

                            if (vLabel3.Text == "" || vLabel3.Text == "*")
                                vTabControl1.TabPages.Remove(vTabPage1);
                            if (vLabel4.Text == "" || vLabel4.Text == "*")
                                vTabControl1.TabPages.Remove(vTabPage2);
                        }
                        else
                        {
                            vTabControl1.TabPages.Remove(vTabPage1);
                            vTabControl1.TabPages.Remove(vTabPage2);
                        }

                        // A null or empty error number falls back to the generic caption instead
                        // of a numbered one.
                        if (num != null && num != "")
                            vLabel1.Text = LoadPack.StringFormat("Entrée n°{0}", num);
                        else
                            vLabel1.Text = LoadPack.Translate("Entrée générique");

                        vLabel2.Text = value.Message;

                        l_Txt.AppendLine("--- Error ---");
                        l_Txt.AppendLine(vLabel1.Text);
                        l_Txt.AppendLine();
                        l_Txt.AppendLine("--- Description ---");
                        l_Txt.AppendLine(vLabel2.Text);
                        l_Txt.AppendLine();
                    }

                    vPictureBoxErr.ImageFromIconPack = "";
                    // Picks the icon and window title from the entry type; any type not listed
                    // here takes the default error icon and a title with the product name.
                    switch (value.lType)
                    {
                        case LogType.Critical:
                            this.vPictureBoxErr.Image = LoadResources.LoadPack.Images("IconCritical", 48);
                            this.Text = LoadResources.LoadPack.Translate("Erreur critique !");
                            break;
                        case LogType.Debug:
                            this.vPictureBoxErr.Image = LoadResources.LoadPack.Images("IconDebug", 48);
                            this.Text = LoadResources.LoadPack.Translate("Message de débogage...");
                            break;
                        case LogType.Info:
                            this.vPictureBoxErr.Image = LoadResources.LoadPack.Images("IconNotice", 48);
                            this.Text = LoadResources.LoadPack.Translate("Notification !");
                            break;
                        case LogType.Warning:
                            this.vPictureBoxErr.Image = LoadResources.LoadPack.Images("IconWarning", 48);
                            this.Text = LoadResources.LoadPack.Translate("Attention !");
                            break;
                        default:
                            this.vPictureBoxErr.Image = LoadResources.LoadPack.Images("IconError", 48);
                            this.Text = LoadResources.LoadPack.StringFormat("{0} a rencontré une erreur...", LoadResources.LoadPack.ProductName);
                            break;
                    }


                    // The report continues with type, software version, OS and runtime data, and
                    // then the exception cascade, in this fixed order.
                    l_Txt.AppendLine("--- Type ---");
                    l_Txt.AppendLine(value.lType.ToString());
                    l_Txt.AppendLine();

                    l_Txt.AppendLine("--- Software Version ---");
                    l_Txt.Append(LoadPack.ProductName);
                    l_Txt.Append(" ");
                    l_Txt.Append(LoadPack.ProductRelease);
                    l_Txt.Append(" (");
                    l_Txt.Append(LoadPack.ProductTrunk);
                    l_Txt.Append(")");
                    l_Txt.AppendLine();
                    l_Txt.AppendLine();

                    l_Txt.AppendLine("--- OS Version ---");
                    l_Txt.Append("OS : ");
                    l_Txt.AppendLine(Environment.OSVersion.VersionString);
                    l_Txt.Append("Runtime version : ");
                    l_Txt.AppendLine(Environment.Version.ToString());
                    l_Txt.Append("#CPU : ");
                    l_Txt.AppendLine(Environment.ProcessorCount.ToString());
                    l_Txt.Append("RAM utilisée : ");
                    // WorkingSet is in bytes and is divided twice with integer division. For
                    // example, 157,286,400 bytes gives 153,600 and then 150, so the line reads
                    // "150mo", with fractions dropped.
                    l_Txt.AppendLine((Environment.WorkingSet / 1024 / 1024).ToString() + "mo");
                    l_Txt.AppendLine();


                    l_Txt.AppendLine("--- Exceptions cascade ---");
                    // Unlike the search above, this walks the chain from last to first. Each
                    // exception adds one four-cell row matching the four columns, and a null
                    // TargetSite becomes an empty cell.
                    foreach (Exception e in value.GetExceptionsEndToFirst())
                    {
                        string l_sStackSource = "";
                        if (e.TargetSite != null)
                            l_sStackSource = e.TargetSite.ToString();

                        bListView1.Items.Add(new BListViewItem(new BListViewModule[] {
                            new BListViewModule(e.Message),
                            new BListViewModule(e.Source),
                            new BListViewModule(l_sStackSource),
                            new BListViewModule(e.StackTrace)
                        }));

                        l_Txt.AppendLine("----");
                        l_Txt.AppendLine(e.Message);
                        l_Txt.AppendLine();

                        // Source, TargetSite and StackTrace are each written only when present, so
                        // a missing part leaves no empty label in the report.
                        if (e.Source != null)
                        {
                            l_Txt.Append("Source : ");
                            l_Txt.Append(e.Source);
                            l_Txt.Append(" - ");
                        }

                        if (e.TargetSite != null)
                        {
                            l_Txt.AppendLine(e.TargetSite.ToString());
                        }

                        if (e.StackTrace != null)
                        {
                            l_Txt.AppendLine("-- Stack : ");
                            l_Txt.AppendLine(e.StackTrace);
                        }

                        l_Txt.AppendLine();
                    }

                    l_Txt.AppendLine();
                    l_Txt.AppendLine("--- End ---");

                    // Stored only after the whole report is built; if anything above throws,
                    // _ErrorTxt keeps its earlier value.
                    this._ErrorTxt = l_Txt.ToString();
                }
                catch {

                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        /// <summary>
        /// UpdateShow applies the compact height before the form is shown. Shown then sizes the
        /// wrapping labels to the real layout, and Closed cancels any send still running.
        /// </summary>
        public ErrorWindow()
        {
            InitializeComponent();
            UpdateShow();

            Shown += new EventHandler(ErrorWindow_Shown);
            this.Closed += new EventHandler(ErrorWindow_Closed);
        }


        /// <summary>
        /// Non-null only while a report send is pending: set in SendToSupport, cleared in
        /// _SMTPCli_SendCompleted.
        /// </summary>
        private SmtpClient _SMTPCli = null;
        void ErrorWindow_Closed(object sender, EventArgs e)
        {
            // Reads the field once into a local so the null check and the cancel call act on the
            // same client.
            SmtpClient l_SMTPCli = _SMTPCli;
            if (l_SMTPCli != null)
                l_SMTPCli.SendAsyncCancel();
        }

        void ErrorWindow_Shown(object sender, EventArgs e)
        {
            // Applies the label width limits once the form has its displayed size, reusing the
            // resize handler.
            vPanel1_Resize(this, null);
        }


        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            this.Kill();
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // Toggles the backing field directly, then does the same refresh as the Detailled
            // setter.
            _Detailled = !_Detailled;
            UpdateShow();
        }

        /// <summary>
        /// Sets minimum and maximum height to the same value, so the height is locked (345
        /// detailed, 164 compact) while the width can range from 500 to 10000. The second separator
        /// appears only in detailed mode.
        /// </summary>
        private void UpdateShow()
        {
            int h;
            if (_Detailled)
            {
                h = 345;
                vButton1.Text = LoadPack.Translate("Simple");
                vSeparator2.Visible = true;
            }
            else
            {
                h = 164;
                vButton1.Text = LoadPack.Translate("Détails");
                vSeparator2.Visible = false;
            }

            this.MinimumSize = new Size(500, h);
            this.MaximumSize = new Size(10000, h);
        }

        private void vPanel1_Resize(object sender, EventArgs e)
        {
            // Limits label widths so AutoSize labels wrap; the 10000 height is effectively
            // unbounded. For example, a 440-wide panel gives vLabel2 at most 400 pixels, and a
            // 522-wide form gives vLabel3 and vLabel4 at most 442.
            vLabel2.MaximumSize = new Size(vPanel1.Width - 40, 10000);
            vLabel3.MaximumSize = new Size(this.Width - 80, 10000);
            vLabel4.MaximumSize = vLabel3.MaximumSize;
        }

        private void vButtonCopy_Click(object sender, EventArgs e)
        {
            // Opens the action menu at the button's top-left corner.
            vContextMenu1.Show(vButtonCopy, new Point(0, 0));
        }

        private void SendToSupport()
        {
            // The action button and progress indicator stay in this state until
            // _SMTPCli_SendCompleted restores them.
            vButtonCopy.Enabled = false;
            vPanelWaiter1.ShowProgress = true;

            Image l_ScreenShot = null;

            // Hides the dialog so it is not in the capture. Show runs in finally, so the form
            // comes back even if the capture throws.
            this.Hide();
            try
            {
                // Processes pending messages so the hidden form is repainted away before the
                // screen is grabbed.
                Application.DoEvents();
                l_ScreenShot = Screenshot.GetScreenShot();
            }
            finally
            {
                this.Show();
            }

            IOLicence.IOLicence lLicence = SGBDM.Replicateur.CurrentLicence;

            // The sender display name falls back to a fixed label when no licence is loaded, and
            // otherwise uses the licence holder's name.
            MailAddress l_MailFrom = new MailAddress("support@vendor.example", "Client non identifié");
            if (SGBDM.Replicateur.CurrentLicence != null)
                l_MailFrom = new MailAddress("support@vendor.example", lLicence.Name);

            MailMessage l_MailMessage = new MailMessage(
                l_MailFrom,
                new MailAddress("support@vendor.example", "Support Rensaren")
            );
            l_MailMessage.SubjectEncoding = Encoding.UTF8;
            l_MailMessage.BodyEncoding = Encoding.UTF8;
            StringBuilder l_MessageTxt = new StringBuilder();

            l_MailMessage.Subject = "Rapport de problèmes";

            l_MessageTxt.AppendLine("Bonjour,");
            l_MessageTxt.AppendLine();
            l_MessageTxt.AppendLine("Veuillez trouver ci-joint mon rapport de problème :");
            l_MessageTxt.AppendLine();

            l_MessageTxt.AppendLine("--- Identification client ---");
            // With a licence, the subject is replaced by one carrying the licence ID and name;
            // without one, the default subject stays.
            if (lLicence != null)
            {
                l_MailMessage.Subject = "PBM [" + lLicence.LicenceID + "] " + lLicence.Name;

                l_MessageTxt.Append("Licence ID : ");
                l_MessageTxt.AppendLine(lLicence.LicenceID);
                l_MessageTxt.Append("Licence accordée à : ");
                l_MessageTxt.AppendLine(lLicence.Name);
                l_MessageTxt.Append("NUR: ");
                // The NUR line shows "Inconnu" when no current service exists.
                if (SGBDM.Replicateur.CurrentService != null)
                    l_MessageTxt.AppendLine(SGBDM.Replicateur.CurrentService.NUR.ToString());
                else
                    l_MessageTxt.AppendLine("Inconnu");
            }
            else
                l_MessageTxt.AppendLine("Client inconnu");
            l_MessageTxt.AppendLine();

            l_MessageTxt.AppendLine(_ErrorTxt);

            l_MailMessage.Body = l_MessageTxt.ToString();


            // Encodes the screenshot as JPEG in memory and disposes the image. The stream is
            // rewound to 0 so the attachment reads it from the start.
            if (l_ScreenShot != null)
            {
                MemoryStream l_MS = new MemoryStream();
                l_ScreenShot.Save(l_MS, ImageFormat.Jpeg);
                l_ScreenShot.Dispose();
                l_MS.Seek(0, SeekOrigin.Begin);

                l_MailMessage.Attachments.Add(new Attachment(l_MS, "Copie d'écran.jpg", "image/jpeg"));
            }

            // The message is passed as user state so the completion handler can dispose it. The
            // handler is attached before SendAsync starts.
            _SMTPCli = ClientSmtp();
            _SMTPCli.DeliveryMethod = SmtpDeliveryMethod.Network;
            _SMTPCli.SendCompleted += new SendCompletedEventHandler(_SMTPCli_SendCompleted);
            _SMTPCli.SendAsync(l_MailMessage, l_MailMessage);
        }

        /// <summary>
        /// Le serveur SMTP que nomment les réglages du programme (SmtpHost, SmtpPort), lus dans son fichier : sous Mono,
        /// les encodeurs de System.Web (HttpUtility.HtmlEncode) remplacent les réglages que lit ConfigurationManager.AppSettings.
        /// </summary>
        internal static SmtpClient ClientSmtp()
        {
            // Reads appSettings from the executable's configuration file. A missing SmtpHost or
            // SmtpPort key falls back to a built-in host or to port 25, and a non-numeric port
            // makes Convert.ToInt32 throw FormatException.
            System.Configuration.KeyValueConfigurationCollection Reglages = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            return new SmtpClient(Reglages["SmtpHost"] == null ? "mail.vendor.example" : Reglages["SmtpHost"].Value, Reglages["SmtpPort"] == null ? 25 : Convert.ToInt32(Reglages["SmtpPort"].Value));
        }

        /// <summary>
        /// Raised through the synchronization context captured by SendAsync, so the controls can be
        /// updated here. The field is cleared first, so a later Closed has nothing to cancel.
        /// </summary>
        private void _SMTPCli_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _SMTPCli = null;
            MailMessage l_SentMessage = e.UserState as MailMessage;
            if (l_SentMessage != null)
                l_SentMessage.Dispose();
            ((SmtpClient)sender).Dispose();
            vButtonCopy.Enabled = true;
            vPanelWaiter1.ShowProgress = false;

            // A cancelled send, from closing the window, shows no box; otherwise a success box or
            // an error box with the exception message is shown.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                    MessageBox.Show(LoadPack.StringFormat("Le rapport à bien été envoyé à votre distributeur. Vous pouvez l'appeler ou lui envoyer un mail d'explication à {0} pour lui détailler le problème en détail.", LoadPack.SupportEmail), LoadPack.Translate("Envoi terminé !"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(LoadPack.StringFormat("Une erreur s'est produite lors de la tentative d'envoi du rapport : {0}", e.Error.Message), LoadPack.Translate("Impossible d'envoyer le rapport !"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+C copies the whole report whichever control has focus, and returns true so the
            // key is consumed even when the report is empty.
            if (keyData == (Keys.Control | Keys.C))
            {
                if (_ErrorTxt != null && _ErrorTxt != "")
                    Clipboard.SetText(_ErrorTxt.ToString());

                return true;
            }
            else if (keyData == Keys.F12)
            {
                vMenuItemScreenCopy_Click(vMenuItemScreenCopy, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void vMenuItemErrSend_Click(object sender, EventArgs e)
        {
            SendToSupport();
        }
        /// <summary>
        /// Same copy as the Ctrl+C shortcut; nothing is copied while the report is empty.
        /// </summary>
        private void vMenuItemErrCopy_Click(object sender, EventArgs e)
        {
            if (_ErrorTxt != null && _ErrorTxt != "")
                Clipboard.SetText(_ErrorTxt.ToString());
        }

        private void vMenuItemScreenCopy_Click(object sender, EventArgs e)
        {
            // Lets pending paint messages, such as those for the closed menu, be processed before
            // the screenshot window opens.
            Application.DoEvents();

            Screenshot l_Screenshot = new Screenshot();
            l_Screenshot.Show();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout has four tabs: causes, repair, error trace and replication detail,
        /// and Entry removes the ones that don't apply. The method column is given width 0. The
        /// close button is both AcceptButton and CancelButton, so Enter and Escape close the
        /// dialog. The MinimumSize set here is replaced by UpdateShow in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonTemplate1 = new MelnoBex.Templates.VButtonTemplate();
            this.vPictureBoxErr = new MelnoBex.VPictureBox();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vPanel1 = new MelnoBex.VPanel();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vButton1 = new MelnoBex.VButton();
            this.vTabControl1 = new MelnoBex.VTabControl();
            this.vTabPage1 = new MelnoBex.VTabPage();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vTabPage2 = new MelnoBex.VTabPage();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vTabPage3 = new MelnoBex.VTabPage();
            this.bListView1 = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.vTabPage4 = new MelnoBex.VTabPage();
            this.vTextBox1 = new MelnoBex.VTextBox();
            this.vButtonCopy = new MelnoBex.VButton();
            this.vPanelWaiter1 = new DesignProgress.VPanelWaiter();
            this.vContextMenu1 = new MelnoBex.VContextMenu();
            this.vMenuItemErrCopy = new MelnoBex.VMenuItem();
            this.vMenuItemErrSend = new MelnoBex.VMenuItem();
            this.vMenuItemScreenCopy = new MelnoBex.VMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxErr)).BeginInit();
            this.vPanel1.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vTabPage3.SuspendLayout();
            this.vTabPage4.SuspendLayout();
            this.SuspendLayout();

            this.vButtonTemplate1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonTemplate1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonTemplate1.DialogResult = DialogResult.Cancel;
            this.vButtonTemplate1.IconSize = 32;
            this.vButtonTemplate1.Image = null;
            this.vButtonTemplate1.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonTemplate1.ImageFromIconPack = "Fermer";
            this.vButtonTemplate1.Location = new Point(440, 282);
            this.vButtonTemplate1.MultiLineLabel = true;
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.Size = new Size(75, 23);
            this.vButtonTemplate1.TabIndex = 6;
            this.vButtonTemplate1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new EventHandler(this.vButtonTemplate1_Click);

            this.vPictureBoxErr.BackColor = SystemColors.Control;
            this.vPictureBoxErr.ImageFromIconPack = "IconError48";
            this.vPictureBoxErr.Location = new Point(4, 4);
            this.vPictureBoxErr.Name = "vPictureBoxErr";
            this.vPictureBoxErr.Size = new Size(68, 67);
            this.vPictureBoxErr.SizeMode = PictureBoxSizeMode.CenterImage;
            this.vPictureBoxErr.TabIndex = 2;
            this.vPictureBoxErr.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBoxErr, "");

            this.vLabel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = SystemColors.ControlDarkDark;
            this.vLabel1.Location = new Point(16, 287);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(219, 17);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "vLabel1";
            this.vToolTip.SetToolTip(this.vLabel1, "");

            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = SystemColors.Control;
            this.vLabel2.ForeColor = SystemColors.WindowText;
            this.vLabel2.Location = new Point(3, 3);
            this.vLabel2.MaximumSize = new Size(336, 0);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(45, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "vLabel2";
            this.vToolTip.SetToolTip(this.vLabel2, "");

            this.vPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vPanel1.AutoScroll = true;
            this.vPanel1.BackColor = SystemColors.Control;
            this.vPanel1.Controls.Add(this.vLabel2);
            this.vPanel1.Location = new Point(71, 6);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new Size(440, 81);
            this.vPanel1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            this.vPanel1.Resize += new EventHandler(this.vPanel1_Resize);

            this.vSeparator1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vSeparator1.BackColor = SystemColors.Control;
            this.vSeparator1.ColorEnd = SystemColors.Control;
            this.vSeparator1.ColorStart = SystemColors.Control;
            this.vSeparator1.Location = new Point(12, 272);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new Size(503, 8);
            this.vSeparator1.TabIndex = 3;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");

            this.vSeparator2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vSeparator2.BackColor = SystemColors.Control;
            this.vSeparator2.ColorEnd = SystemColors.Control;
            this.vSeparator2.ColorStart = SystemColors.Control;
            this.vSeparator2.Location = new Point(12, 91);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new Size(503, 8);
            this.vSeparator2.TabIndex = 1;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");

            this.vButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButton1.IconSize = 32;
            this.vButton1.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "downmenu";
            this.vButton1.Location = new Point(359, 282);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new Size(75, 23);
            this.vButton1.TabIndex = 5;
            this.vButton1.Text = "&Détails";
            this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new EventHandler(this.vButton1_Click);

            this.vTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Controls.Add(this.vTabPage3);
            this.vTabControl1.Controls.Add(this.vTabPage4);
            this.vTabControl1.Location = new Point(12, 100);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new Size(503, 171);
            this.vTabControl1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTabControl1, "");

            this.vTabPage1.AutoScroll = true;
            this.vTabPage1.Controls.Add(this.vLabel3);
            this.vTabPage1.Location = new Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new Size(495, 145);
            this.vTabPage1.TabIndex = 2;
            this.vTabPage1.Text = "Causes connues";
            this.vToolTip.SetToolTip(this.vTabPage1, "");

            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = SystemColors.Control;
            this.vLabel3.ForeColor = SystemColors.WindowText;
            this.vLabel3.Location = new Point(8, 8);
            this.vLabel3.MaximumSize = new Size(360, 0);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new Size(35, 13);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "label1";
            this.vToolTip.SetToolTip(this.vLabel3, "");

            this.vTabPage2.AutoScroll = true;
            this.vTabPage2.Controls.Add(this.vLabel4);
            this.vTabPage2.Location = new Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new Size(495, 145);
            this.vTabPage2.TabIndex = 3;
            this.vTabPage2.Text = "Réparer";
            this.vToolTip.SetToolTip(this.vTabPage2, "");

            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = SystemColors.Control;
            this.vLabel4.ForeColor = SystemColors.WindowText;
            this.vLabel4.Location = new Point(8, 8);
            this.vLabel4.MaximumSize = new Size(360, 0);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new Size(35, 13);
            this.vLabel4.TabIndex = 0;
            this.vLabel4.Text = "label2";
            this.vToolTip.SetToolTip(this.vLabel4, "");

            this.vTabPage3.Controls.Add(this.bListView1);
            this.vTabPage3.Location = new Point(4, 22);
            this.vTabPage3.Name = "vTabPage3";
            this.vTabPage3.Size = new Size(495, 145);
            this.vTabPage3.TabIndex = 4;
            this.vTabPage3.Text = "Tracé de l'erreur";
            this.vToolTip.SetToolTip(this.vTabPage3, "");

            this.bListView1.AllowDrop = true;
            this.bListView1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.bListView1.BackColor_ligne2 = SystemColors.Window;
            this.bListView1.ColorDisable = SystemColors.GrayText;
            this.bListView1.ColorFondTotal = SystemColors.Window;
            this.bListView1.ColorGrille = Color.LightGray;
            this.bListView1.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            this.bListView1.ColorSelectContour = SystemColors.Highlight;
            this.bListView1.ColorSelectFond = Color.FromArgb(189, 219, 248);
            this.bListView1.ColorTotal = SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
                this.bColumnHeader1,
                this.bColumnHeader2,
                this.bColumnHeader3,
                this.bColumnHeader4});
            this.bListView1.Dock = DockStyle.Fill;
            this.bListView1.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListView1.Location = new Point(0, 0);
            this.bListView1.Name = "bListView1";
            this.bListView1.Size = new Size(495, 145);
            this.bListView1.TabIndex = 0;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.vToolTip.SetToolTip(this.bListView1, "");
            this.bListView1.TreeColumn = null;

            this.bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = Color.Black;
            this.bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Erreur";
            this.bColumnHeader1.Width = 200;

            this.bColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = Color.Black;
            this.bColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListView1;
            this.bColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Source";
            this.bColumnHeader2.Width = 100;

            this.bColumnHeader3.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = Color.Black;
            this.bColumnHeader3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListView1;
            this.bColumnHeader3.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "Méthode";
            this.bColumnHeader3.Width = 0;

            this.bColumnHeader4.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = Color.Black;
            this.bColumnHeader4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ListView = this.bListView1;
            this.bColumnHeader4.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Text = "Etat des appels";
            this.bColumnHeader4.Width = 100;

            this.vTabPage4.AutoScroll = true;
            this.vTabPage4.Controls.Add(this.vTextBox1);
            this.vTabPage4.Location = new Point(4, 22);
            this.vTabPage4.Name = "vTabPage4";
            this.vTabPage4.Size = new Size(495, 145);
            this.vTabPage4.TabIndex = 5;
            this.vTabPage4.Text = "Détail de l'erreur";
            this.vToolTip.SetToolTip(this.vTabPage4, "");

            this.vTextBox1.Dock = DockStyle.Fill;
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new Point(0, 0);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.ReadOnly = true;
            this.vTextBox1.ScrollBars = ScrollBars.Vertical;
            this.vTextBox1.Size = new Size(495, 145);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTextBox1, "");

            this.vButtonCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonCopy.IconSize = 32;
            this.vButtonCopy.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonCopy.ImageFromIconPack = "sendto";
            this.vButtonCopy.Location = new Point(272, 282);
            this.vButtonCopy.MultiLineLabel = true;
            this.vButtonCopy.Name = "vButtonCopy";
            this.vButtonCopy.Size = new Size(81, 23);
            this.vButtonCopy.TabIndex = 7;
            this.vButtonCopy.Text = "&Action";
            this.vToolTip.SetToolTip(this.vButtonCopy, "Déclenche une action en relation avec l'erreur");
            this.vButtonCopy.UseVisualStyleBackColor = true;
            this.vButtonCopy.Click += new EventHandler(this.vButtonCopy_Click);

            this.vPanelWaiter1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vPanelWaiter1.BackColor = SystemColors.Control;
            this.vPanelWaiter1.Location = new Point(241, 282);
            this.vPanelWaiter1.Name = "vPanelWaiter1";
            this.vPanelWaiter1.ShowProgress = false;
            this.vPanelWaiter1.Size = new Size(25, 23);
            this.vPanelWaiter1.TabIndex = 8;
            this.vPanelWaiter1.Title = "";
            this.vToolTip.SetToolTip(this.vPanelWaiter1, "");

            this.vContextMenu1.ColorBar = SystemColors.Highlight;
            this.vContextMenu1.IconMenu = null;
            this.vContextMenu1.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
                this.vMenuItemErrCopy,
                this.vMenuItemErrSend,
                this.vMenuItemScreenCopy});

            this.vMenuItemErrCopy.Image = null;
            this.vMenuItemErrCopy.ImageFromIconPack = null;
            this.vMenuItemErrCopy.Index = 0;
            this.vMenuItemErrCopy.OwnerDraw = true;
            this.vMenuItemErrCopy.Text = "Copier l'erreur dans le presse-papier...";
            this.vMenuItemErrCopy.Click += new EventHandler(this.vMenuItemErrCopy_Click);

            this.vMenuItemErrSend.Image = null;
            this.vMenuItemErrSend.ImageFromIconPack = null;
            this.vMenuItemErrSend.Index = 1;
            this.vMenuItemErrSend.OwnerDraw = true;
            this.vMenuItemErrSend.Text = "Envoyer l'erreur à votre distributeur...";
            this.vMenuItemErrSend.Click += new EventHandler(this.vMenuItemErrSend_Click);

            this.vMenuItemScreenCopy.Image = null;
            this.vMenuItemScreenCopy.ImageFromIconPack = null;
            this.vMenuItemScreenCopy.Index = 2;
            this.vMenuItemScreenCopy.OwnerDraw = true;
            this.vMenuItemScreenCopy.Text = "Prendre une copie d'écran...";
            this.vMenuItemScreenCopy.Click += new EventHandler(this.vMenuItemScreenCopy_Click);

            this.AcceptButton = this.vButtonTemplate1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplate1;
            this.ClientSize = new Size(522, 313);
            this.Controls.Add(this.vPanelWaiter1);
            this.Controls.Add(this.vButtonCopy);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vPictureBoxErr);
            this.Controls.Add(this.vButtonTemplate1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(500, 38);
            this.Name = "ErrorWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Fenêtre d'Erreur";
            this.vToolTip.SetToolTip(this, "");
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxErr)).EndInit();
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.vTabPage2.ResumeLayout(false);
            this.vTabPage2.PerformLayout();
            this.vTabPage3.ResumeLayout(false);
            this.vTabPage4.ResumeLayout(false);
            this.vTabPage4.PerformLayout();
            this.ResumeLayout(false);
        }

        private MelnoBex.Templates.VButtonTemplate vButtonTemplate1;
        private MelnoBex.VPictureBox vPictureBoxErr;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VSeparator vSeparator1;
        private MelnoBex.VSeparator vSeparator2;
        private MelnoBex.VButton vButton1;
        /// <summary>
        /// Holds vTabPage1 (cause text), vTabPage2 (solution text), vTabPage3 (exception list) and
        /// vTabPage4 (replication text).
        /// </summary>
        private MelnoBex.VTabControl vTabControl1;
        private MelnoBex.VTabPage vTabPage1;
        private MelnoBex.VTabPage vTabPage2;
        private MelnoBex.VTabPage vTabPage3;
        private MelnoBex.VTabPage vTabPage4;
        private Listes.BListView bListView1;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VLabel vLabel4;
        private Listes.BColumnHeader bColumnHeader4;
        private MelnoBex.VTextBox vTextBox1;
        private MelnoBex.VButton vButtonCopy;
        private DesignProgress.VPanelWaiter vPanelWaiter1;
        private MelnoBex.VContextMenu vContextMenu1;
        private MelnoBex.VMenuItem vMenuItemErrCopy;
        private MelnoBex.VMenuItem vMenuItemErrSend;
        private MelnoBex.VMenuItem vMenuItemScreenCopy;
    }
}
