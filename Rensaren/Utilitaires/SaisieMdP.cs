/*
 * Password prompt for one profile: the caller fills Profil and ProfilImg, shows the form, then
 * reads mdp once it has closed. The OK and Cancel buttons end the dialog through their
 * DialogResult, and Enter and Escape trigger them as the accept and cancel buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace Rensaren.Utilitaires
{
    /// <summary>
    /// Saisie du mot de passe du profil choisi (connexion, reconnexion automatique). Profil et
    /// ProfilImg montrent le profil ; mdp est vide si la saisie est annulée.
    /// </summary>
    public class SaisieMdP : Form
    {
        private PictureBox _Picture = new PictureBox();
        private Label _Profil = new Label();
        private TextBox _Password = new TextBox();

        public string mdp = "";

        public SaisieMdP()
        {
            Text = LoadPack.Translate("Mot de passe");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // With manual placement the dialog opens at its Location, which stays at the screen's
            // top-left unless the caller sets it.
            StartPosition = FormStartPosition.Manual;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 100);

            _Picture.SetBounds(8, 8, 48, 48);
            _Picture.SizeMode = PictureBoxSizeMode.Zoom;
            _Profil.SetBounds(64, 8, 228, 20);
            // The bold font is derived from the form's own font, so it keeps the same family and
            // size.
            _Profil.Font = new Font(Font, FontStyle.Bold);
            _Password.SetBounds(64, 34, 228, 20);
            _Password.UseSystemPasswordChar = true;

            Button ok = new Button();
            ok.Text = LoadPack.Translate("OK");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(136, 68, 75, 24);
            Button cancel = new Button();
            cancel.Text = LoadPack.Translate("Annuler");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(217, 68, 75, 24);

            Controls.AddRange(new Control[] { _Picture, _Profil, _Password, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += delegate(object sender, FormClosedEventArgs e)
            {
                // Any result other than OK, including closing from the title bar, leaves mdp
                // empty.
                mdp = DialogResult == DialogResult.OK ? _Password.Text : "";
            };
        }

        public string Profil
        {
            get { return _Profil.Text; }
            set { _Profil.Text = value; }
        }

        public Image ProfilImg
        {
            get { return _Picture.Image; }
            set { _Picture.Image = value; }
        }
    }
}
