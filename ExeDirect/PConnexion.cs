/*
 * Builds a fixed-size dialog with four labelled text boxes and two buttons, each caption passed
 * through LoadPack.Translate, and exposes the typed texts as read-only properties; Enter acts as
 * the OK button and Escape as Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace ExeDirect
{
    /// <summary>
    /// Boîte de connexion au réplicateur d'un lancement direct : utilisateur, mot de passe,
    /// adresse et port du service. Adresse et port vides laissent Connexion.Connect prendre ceux
    /// des paramètres.
    /// </summary>
    public class PConnexion : Form
    {
        private TextBox textBoxLogin;
        private TextBox textBoxMotPasse;
        private TextBox textBoxAdresse;
        private TextBox textBoxPort;
        private Button buttonOK;
        private Button buttonAnnuler;

        public PConnexion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each property returns its box's raw text, so Port is not parsed and is empty when left
        /// blank.
        /// </summary>
        public string Login { get { return textBoxLogin.Text; } }
        public string MotPasse { get { return textBoxMotPasse.Text; } }
        public string Adresse { get { return textBoxAdresse.Text; } }
        public string Port { get { return textBoxPort.Text; } }

        /// <summary>
        /// Row Ligne sits 28 pixels below the previous one: row 3 puts the label at y=99 and the
        /// box at y=96, which ends above the buttons at y=128.
        /// </summary>
        private void AjouteLigne(string Libelle, TextBox Saisie, int Ligne)
        {
            Label label = new Label();
            label.Text = LoadPack.Translate(Libelle);
            label.Location = new Point(12, 15 + Ligne * 28);
            label.Size = new Size(110, 20);
            Saisie.Location = new Point(128, 12 + Ligne * 28);
            Saisie.Size = new Size(180, 20);
            Controls.Add(label);
            Controls.Add(Saisie);
        }

        private void InitializeComponent()
        {
            this.textBoxLogin = new TextBox();
            this.textBoxMotPasse = new TextBox();
            this.textBoxAdresse = new TextBox();
            this.textBoxPort = new TextBox();
            this.buttonOK = new Button();
            this.buttonAnnuler = new Button();
            this.SuspendLayout();

            this.textBoxMotPasse.UseSystemPasswordChar = true;
            AjouteLigne("Utilisateur", this.textBoxLogin, 0);
            AjouteLigne("Mot de passe", this.textBoxMotPasse, 1);
            AjouteLigne("Adresse", this.textBoxAdresse, 2);
            AjouteLigne("Port", this.textBoxPort, 3);

            this.buttonOK.Text = LoadPack.Translate("Connexion");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(128, 128);
            this.buttonOK.Size = new Size(88, 26);

            this.buttonAnnuler.Text = LoadPack.Translate("Annuler");
            this.buttonAnnuler.DialogResult = DialogResult.Cancel;
            this.buttonAnnuler.Location = new Point(220, 128);
            this.buttonAnnuler.Size = new Size(88, 26);

            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonAnnuler;
            this.ClientSize = new Size(320, 166);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAnnuler);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = LoadPack.Translate("Connexion au réplicateur");
            this.ResumeLayout(false);
        }
    }
}
