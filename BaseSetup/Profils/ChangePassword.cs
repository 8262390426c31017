/*
 * Lets the connected user change their own password. OK first checks the current password against
 * the replicator's remembered LastPassword, then checks the confirmation. It then sends an update
 * of the password column on the user's profil row, storing a hash. Enregistre is the completion
 * callback: it remembers the new password and closes the form.
 */
using System;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using RepClient;
using RepGestionBase.Replication;

namespace BaseSetup.Profils
{
    /// <summary>
    /// Changement du mot de passe de l'utilisateur connecté (colonne profil.password, stockée
    /// comme le service la lit : '_' + MD5 hexadécimal).
    /// </summary>
    public class ChangePassword : VForm
    {
        private TextBox _Ancien;
        private TextBox _Nouveau;
        private TextBox _Confirmation;
        private Button _OK;
        private Button _Annuler;

        public ChangePassword()
        {
            InitializeComponent();
            // Only OK gets a handler. Cancel closes through its DialogResult.
            _OK.Click += new EventHandler(_OK_Click);
        }

        private void InitializeComponent()
        {
            _Ancien = new TextBox();
            _Nouveau = new TextBox();
            _Confirmation = new TextBox();
            _OK = new Button();
            _Annuler = new Button();
            SuspendLayout();

            string[] Libelles = new string[] { "Mot de passe actuel", "Nouveau mot de passe", "Confirmation" };
            TextBox[] Zones = new TextBox[] { _Ancien, _Nouveau, _Confirmation };
            for (int i = 0; i < Zones.Length; i++)
            {
                Label Libelle = new Label();
                Libelle.Text = LoadPack.Translate(Libelles[i]);
                Libelle.SetBounds(12, 15 + i * 30, 150, 20);
                Zones[i].UseSystemPasswordChar = true;
                Zones[i].SetBounds(170, 12 + i * 30, 180, 20);
                Controls.Add(Libelle);
                Controls.Add(Zones[i]);
            }

            _OK.Text = LoadPack.Translate("OK");
            _OK.SetBounds(194, 105, 75, 25);
            _Annuler.Text = LoadPack.Translate("Annuler");
            _Annuler.DialogResult = DialogResult.Cancel;
            _Annuler.SetBounds(275, 105, 75, 25);
            Controls.Add(_OK);
            Controls.Add(_Annuler);

            AcceptButton = _OK;
            CancelButton = _Annuler;
            ClientSize = new System.Drawing.Size(364, 142);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Text = LoadPack.Translate("Changer mon mot de passe");
            ResumeLayout(false);
        }

        void _OK_Click(object sender, EventArgs e)
        {
            // This is exact, case-sensitive string equality.
            if (_Ancien.Text != SGBDM.Replicateur.LastPassword)
            {
                MessageBox.Show(this, LoadPack.Translate("Le mot de passe actuel est incorrect"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (_Nouveau.Text != _Confirmation.Text)
            {
                MessageBox.Show(this, LoadPack.Translate("La confirmation ne correspond pas au nouveau mot de passe"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The row is chosen by the current user's No_Profil.
            SGBDM.SendToReplicateur(this, Text, new SGBDM.SendToReplicateurEndOperationHandler(Enregistre),
                new InstructionUpdate("profil", new Field[] { new Field("password", Empreinte(_Nouveau.Text)) }, SGBDM.Replicateur.CurrentUser.No_Profil));
        }

        void Enregistre(RepMessage Message)
        {
            // Updating this means a second change in the same session is checked against the new
            // password.
            SGBDM.Replicateur.LastPassword = _Nouveau.Text;
            Close();
        }

        /// <summary>Empreinte du mot de passe telle que le service la stocke : '_' + MD5 hexadécimal</summary>
        private static string Empreinte(string Password)
        {
            using (System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create())
            {
                // MD5 yields 16 bytes, each written as two lowercase hex digits, so the result is
                // '_' plus 32 characters, 33 in all.
                byte[] Hash = Md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Password));
                System.Text.StringBuilder Result = new System.Text.StringBuilder("_");
                foreach (byte b in Hash) Result.Append(b.ToString("x2"));
                return Result.ToString();
            }
        }
    }
}
