/*
 * Edits the server, port, user, password and folder of one VNWURL through five text boxes. Post
 * fills the boxes from _URL, and Saisie_TextChanged copies every box back into it on each change;
 * _Posting keeps the two from feeding each other.
 */
using System;
using System.Windows.Forms;
using NetworkLayer.Utilitaires;

namespace CronDesigner.LocalControls
{
    /// <summary>
    /// Saisie de l'adresse d'un serveur FTP (serveur, port, identifiant, mot de passe, répertoire).
    /// </summary>
    /// <remarks>
    /// Le contrôle garde l'adresse qu'on lui donne et la met à jour au fil de la saisie.
    /// </remarks>
    public class FTPConfigurator : MelnoBex.VUserControl
    {
        private VNWURL _URL = new VNWURL();
        private bool _Posting = false;

        private MelnoBex.VTextBox vTextBoxHost;
        private MelnoBex.VTextBox vTextBoxPort;
        private MelnoBex.VTextBox vTextBoxUser;
        private MelnoBex.VTextBox vTextBoxPassword;
        private MelnoBex.VTextBox vTextBoxPath;

        public FTPConfigurator()
        {
            vTextBoxHost = AddLine("Serveur FTP :", 0);
            vTextBoxPort = AddLine("Port :", 1);
            vTextBoxUser = AddLine("Identifiant :", 2);
            vTextBoxPassword = AddLine("Mot de passe :", 3);
            vTextBoxPassword.UseSystemPasswordChar = true;
            vTextBoxPath = AddLine("Répertoire :", 4);
            Size = new System.Drawing.Size(392, 144);
            _URL.Protocol = "ftp";
            // The constructor defaults to "ftp" on port 21, and Post then shows these values.
            _URL.Port = 21;
            Post();
        }

        private MelnoBex.VTextBox AddLine(string Libelle, int Ligne)
        {
            MelnoBex.VLabel Label = new MelnoBex.VLabel();
            Label.Text = Libelle;
            // Rows are 27 pixels apart, and each label sits 3 pixels lower than its box so the
            // texts line up.
            Label.SetBounds(3, 6 + Ligne * 27, 100, 20);
            MelnoBex.VTextBox Saisie = new MelnoBex.VTextBox();
            Saisie.SetBounds(106, 3 + Ligne * 27, 280, 20);
            Saisie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Saisie.TextChanged += new EventHandler(Saisie_TextChanged);
            Controls.Add(Label);
            Controls.Add(Saisie);
            return Saisie;
        }

        /// <summary>
        /// Adresse du serveur FTP
        /// </summary>
        public VNWURL URL
        {
            get { return _URL; }
            set
            {
                // null becomes a new VNWURL, without the ftp and 21 defaults set by the
                // constructor.
                _URL = value == null ? new VNWURL() : value;
                Post();
            }
        }

        private void Post()
        {
            // Without this flag, filling the host box would run the handler, which would copy the
            // old port, user, password and folder boxes over the new values.
            _Posting = true;
            try
            {
                vTextBoxHost.Text = _URL.Host;
                // Port 0 shows as an empty box.
                vTextBoxPort.Text = _URL.Port == 0 ? "" : _URL.Port.ToString();
                vTextBoxUser.Text = _URL.User;
                vTextBoxPassword.Text = _URL.Password;
                vTextBoxPath.Text = _URL.Path;
            }
            finally
            {
                _Posting = false;
            }
        }

        private void Saisie_TextChanged(object sender, EventArgs e)
        {
            if (_Posting) return;
            ushort Port;
            _URL.Host = vTextBoxHost.Text.Trim();
            // A port that doesn't parse as 0 to 65535, including an empty box, keeps the previous
            // port. For example, typing "abc" leaves 21 in place.
            if (ushort.TryParse(vTextBoxPort.Text.Trim(), out Port))
                _URL.Port = Port;
            // Only the host and the port are trimmed; the other fields are stored as typed.
            _URL.User = vTextBoxUser.Text;
            _URL.Password = vTextBoxPassword.Text;
            _URL.Path = vTextBoxPath.Text;
        }
    }
}
