/*
 * Lets a task's output go to a folder, an FTP server or e-mail. The method is picked by three
 * radio buttons, and each one reveals one of three overlapping blocks. Options_Changed recomputes
 * which block is visible, and whether the file name box is enabled, whenever a radio or the
 * automatic-name box changes. Destination turns the choice into a VNWURL and back, while EMail,
 * Subject and Destinataires carry the e-mail details separately. CheckData validates the chosen
 * method and the file name, and shows a message for the first thing missing.
 */
using System;
using System.Windows.Forms;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;

namespace CronDesigner.LocalControls
{
    /// <summary>
    /// Destination du fichier produit par une tâche automatisée : un répertoire, un serveur FTP ou
    /// un envoi par e-mail, avec le nom du fichier.
    /// </summary>
    public class SendWorkControl : MelnoBex.VUserControl
    {
        private MelnoBex.VRadioButton vRadioFile;
        private MelnoBex.VRadioButton vRadioFTP;
        private MelnoBex.VRadioButton vRadioEMail;
        private MelnoBex.VPanel vPanelFile;
        private MelnoBex.VTextBox vTextBoxFilePath;
        private FTPConfigurator ftpConfigurator;
        private MelnoBex.VPanel vPanelEMail;
        private MelnoBex.VTextBox vTextBoxEMail;
        private MelnoBex.VTextBox vTextBoxSubject;
        private MelnoBex.VTextBox vTextBoxDestinataires;
        private MelnoBex.VLabel vLabelFilename;
        private MelnoBex.VTextBox vTextBoxFilename;
        private MelnoBex.VCheckBox vCheckBoxAutoName;
        private MelnoBex.VCheckBox vCheckBoxCompression;
        private bool _SaisieFilename = true;

        public SendWorkControl()
        {
            vRadioFile = NewRadio(LoadResources.LoadPack.Translate("Fichier"), 3);
            vRadioFTP = NewRadio(LoadResources.LoadPack.Translate("FTP"), 110);
            vRadioEMail = NewRadio(LoadResources.LoadPack.Translate("E-mail"), 217);

            vPanelFile = new MelnoBex.VPanel();
            // The folder, FTP and e-mail blocks all start at (0, 28) and overlap; Options_Changed
            // leaves one of them visible.
            vPanelFile.SetBounds(0, 28, 392, 144);
            vTextBoxFilePath = NewLine(vPanelFile, LoadResources.LoadPack.Translate("Répertoire :"), 3);
            MelnoBex.VButton vButtonBrowse = new MelnoBex.VButton();
            vButtonBrowse.Text = "...";
            vButtonBrowse.SetBounds(358, 2, 28, 22);
            // Narrows the folder box from 280 to 248 pixels, so it ends at 354 and leaves room for
            // the button at 358.
            vTextBoxFilePath.Width -= 32;
            vButtonBrowse.Click += new EventHandler(vButtonBrowse_Click);
            vPanelFile.Controls.Add(vButtonBrowse);

            ftpConfigurator = new FTPConfigurator();
            ftpConfigurator.Location = new System.Drawing.Point(0, 28);

            vPanelEMail = new MelnoBex.VPanel();
            vPanelEMail.SetBounds(0, 28, 392, 144);
            vTextBoxEMail = NewLine(vPanelEMail, LoadResources.LoadPack.Translate("Adresse e-mail :"), 3);
            vTextBoxSubject = NewLine(vPanelEMail, LoadResources.LoadPack.Translate("Sujet :"), 30);
            vTextBoxDestinataires = NewLine(vPanelEMail, LoadResources.LoadPack.Translate("Destinataires :"), 57);

            vLabelFilename = new MelnoBex.VLabel();
            vLabelFilename.Text = LoadResources.LoadPack.Translate("Nom du fichier :");
            vLabelFilename.SetBounds(3, 181, 100, 20);
            vTextBoxFilename = new MelnoBex.VTextBox();
            vTextBoxFilename.SetBounds(106, 178, 280, 20);
            vCheckBoxAutoName = new MelnoBex.VCheckBox();
            vCheckBoxAutoName.Text = LoadResources.LoadPack.Translate("Nom automatique");
            vCheckBoxAutoName.SetBounds(106, 204, 280, 20);
            // Toggling the automatic name enables or disables the file name box.
            vCheckBoxAutoName.CheckedChanged += new EventHandler(Options_Changed);
            vCheckBoxCompression = new MelnoBex.VCheckBox();
            vCheckBoxCompression.Text = LoadResources.LoadPack.Translate("Compresser le fichier");
            vCheckBoxCompression.SetBounds(106, 228, 280, 20);

            Controls.AddRange(new Control[] { vRadioFile, vRadioFTP, vRadioEMail, vPanelFile, ftpConfigurator, vPanelEMail,
                vLabelFilename, vTextBoxFilename, vCheckBoxAutoName, vCheckBoxCompression });
            Size = new System.Drawing.Size(392, 252);
            // FTP is the starting method. The direct call then brings the blocks and the file name
            // box in line with these starting values.
            vRadioFTP.Checked = true;
            Options_Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// The radios are not parented here; they are added to the control by Controls.AddRange in
        /// the constructor.
        /// </summary>
        private MelnoBex.VRadioButton NewRadio(string Libelle, int Left)
        {
            MelnoBex.VRadioButton Radio = new MelnoBex.VRadioButton();
            Radio.Text = Libelle;
            Radio.SetBounds(Left, 3, 100, 20);
            // Each radio runs Options_Changed, so checking or unchecking any of them recomputes
            // block visibility.
            Radio.CheckedChanged += new EventHandler(Options_Changed);
            return Radio;
        }

        private static MelnoBex.VTextBox NewLine(Control Parent, string Libelle, int Top)
        {
            MelnoBex.VLabel Label = new MelnoBex.VLabel();
            Label.Text = Libelle;
            Label.SetBounds(3, Top + 3, 100, 20);
            MelnoBex.VTextBox Saisie = new MelnoBex.VTextBox();
            Saisie.SetBounds(106, Top, 280, 20);
            Parent.Controls.Add(Label);
            Parent.Controls.Add(Saisie);
            return Saisie;
        }

        /// <summary>
        /// Seules les méthodes données sont proposées
        /// </summary>
        public void ConsiderOnly(SendWorkMethods Methods)
        {
            // Only visibility changes: a hidden method can stay checked, and SelectedMethod still
            // returns it.
            vRadioFile.Visible = (Methods & SendWorkMethods.File) == SendWorkMethods.File;
            vRadioFTP.Visible = (Methods & SendWorkMethods.FTP) == SendWorkMethods.FTP;
            vRadioEMail.Visible = (Methods & SendWorkMethods.EMail) == SendWorkMethods.EMail;
        }

        public SendWorkMethods SelectedMethod
        {
            get
            {
                // With no radio checked, the getter answers FTP.
                if (vRadioFile.Checked) return SendWorkMethods.File;
                if (vRadioEMail.Checked) return SendWorkMethods.EMail;
                return SendWorkMethods.FTP;
            }
            set
            {
                // A value that is none of the three single methods unchecks every radio, and the
                // getter then reports FTP.
                vRadioFile.Checked = value == SendWorkMethods.File;
                vRadioEMail.Checked = value == SendWorkMethods.EMail;
                vRadioFTP.Checked = value == SendWorkMethods.FTP;
            }
        }

        /// <summary>
        /// Répertoire de destination (méthode fichier)
        /// </summary>
        public string FilePath
        {
            get { return vTextBoxFilePath.Text; }
            set { vTextBoxFilePath.Text = value; }
        }

        /// <summary>
        /// Adresse du serveur FTP (méthode FTP)
        /// </summary>
        public VNWURL URLAddress
        {
            get
            {
                VNWURL URL = ftpConfigurator.URL;
                // The check is case-sensitive: anything but "ftp" or "pftp", for example "ftps" or
                // "FTP", is set to "ftp". The change is made on the configurator's own object,
                // since its URL getter returns that object.
                if (URL.Protocol != "ftp" && URL.Protocol != "pftp")
                    URL.Protocol = "ftp";
                return URL;
            }
            set { ftpConfigurator.URL = value; }
        }

        /// <summary>
        /// Destination as a task's address: "file" with the folder as path, the FTP server, or
        /// "email" (the address and subject are in EMail and Subject)
        /// </summary>
        public VNWURL Destination
        {
            get
            {
                if (SelectedMethod == SendWorkMethods.FTP) return URLAddress;
                VNWURL URL = new VNWURL();
                // A non-FTP method gets a new address with only the protocol and, for "file", the
                // folder as typed.
                URL.Protocol = SelectedMethod == SendWorkMethods.File ? "file" : "email";
                if (SelectedMethod == SendWorkMethods.File) URL.Path = FilePath;
                return URL;
            }
            set
            {
                string Protocole = value.Protocol.ToLower();
                // Compared in lower case: "ftp" or "pftp" selects FTP, "email" selects e-mail, and
                // anything else, such as "ftps" or "file", selects the folder method.
                SelectedMethod = Protocole == "ftp" || Protocole == "pftp" ? SendWorkMethods.FTP : Protocole == "email" ? SendWorkMethods.EMail : SendWorkMethods.File;
                if (SelectedMethod == SendWorkMethods.File) FilePath = value.Path;
                // The address is handed to the FTP configurator whatever the method, so its boxes
                // show this URL's fields.
                URLAddress = value;
            }
        }

        /// <summary>
        /// The e-mail details are kept apart from Destination, which carries only the "email"
        /// protocol for that method.
        /// </summary>
        public string EMail
        {
            get { return vTextBoxEMail.Text; }
            set { vTextBoxEMail.Text = value; }
        }

        public string Subject
        {
            get { return vTextBoxSubject.Text; }
            set { vTextBoxSubject.Text = value; }
        }

        public string Destinataires
        {
            get { return vTextBoxDestinataires.Text; }
            set { vTextBoxDestinataires.Text = value; }
        }

        public string Filename
        {
            get { return vTextBoxFilename.Text; }
            set { vTextBoxFilename.Text = value; }
        }

        /// <summary>
        /// Le nom du fichier peut être saisi
        /// </summary>
        public bool SaisieFilename
        {
            get { return _SaisieFilename; }
            set
            {
                _SaisieFilename = value;
                // Hides the name box, its label and the automatic-name box; the compression box
                // stays visible.
                vTextBoxFilename.Visible = value;
                vLabelFilename.Visible = value;
                vCheckBoxAutoName.Visible = value;
            }
        }

        /// <summary>
        /// Le nom du fichier est donné par la tâche
        /// </summary>
        public bool AutoName
        {
            get { return vCheckBoxAutoName.Checked; }
            set { vCheckBoxAutoName.Checked = value; }
        }

        public bool Compression
        {
            get { return vCheckBoxCompression.Checked; }
            set { vCheckBoxCompression.Checked = value; }
        }

        /// <summary>
        /// Vérifie la saisie de la méthode choisie ; un message indique ce qui manque
        /// </summary>
        public bool CheckData()
        {
            string Manque = null;
            // Only the chosen method's field is checked. The FTP host is stored trimmed by the
            // configurator, so a host of spaces alone counts as empty.
            switch (SelectedMethod)
            {
                case SendWorkMethods.File:
                    if (FilePath.Trim() == "") Manque = "Veuillez indiquer le répertoire de destination.";
                    break;
                case SendWorkMethods.FTP:
                    if (ftpConfigurator.URL.Host == "") Manque = "Veuillez indiquer le serveur FTP.";
                    break;
                case SendWorkMethods.EMail:
                    if (EMail.Trim() == "") Manque = "Veuillez indiquer l'adresse e-mail.";
                    break;
            }
            // The name is required only when the destination is complete and the automatic name is
            // off.
            if (Manque == null && !AutoName && Filename.Trim() == "")
                Manque = "Veuillez indiquer le nom du fichier.";
            if (Manque != null)
            {
                MessageBox.Show(LoadResources.LoadPack.Translate(Manque), LoadResources.LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        private void Options_Changed(object sender, EventArgs e)
        {
            vPanelFile.Visible = vRadioFile.Checked;
            ftpConfigurator.Visible = vRadioFTP.Checked;
            vPanelEMail.Visible = vRadioEMail.Checked;
            // With an automatic name the box is disabled but keeps its text.
            vTextBoxFilename.Enabled = !vCheckBoxAutoName.Checked;
        }

        private void vButtonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog Dialog = new FolderBrowserDialog())
            {
                // The dialog opens on the current folder, and its choice replaces that folder only
                // on OK; the using block disposes the dialog.
                Dialog.SelectedPath = FilePath;
                if (Dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    FilePath = Dialog.SelectedPath;
            }
        }
    }
}
