/*
 * Lets the user either generate a new certificate or pick an existing X509 file for the service
 * being installed. Picking a file runs CheckCertificate, which loads it (asking for a password for
 * .p12 files), requires a private key, and stores the result in the shared SetupWindow.Parametres,
 * or clears Certificate on failure. GetNext then reads the radio choice and that shared state to
 * decide between CertificatToCreate, staying on this page, or the base step sequence. The radio
 * buttons enable or disable the file group, and the visibility of the certificate label sets the
 * group's height.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    public partial class Certificat : SetupElement
    {
        public Certificat()
        {
            InitializeComponent();
            // Checking this option fires radioButtonNewCertif_CheckedChanged, so the file
            // selection group starts disabled.
            radioButtonNewCertif.Checked = true;
            pictureBox.Image = Utils.GetImage("ImageCertificat.jpg");
        }

        public override SetupElement GetNext()
        {
            if (radioButtonNewCertif.Checked)
                return new CertificatToCreate();
            else
            {
                // Returning null keeps the user on this page; the red label colour lasts until
                // textBoxPath_TextChanged resets it.
                if (textBoxPath.Text.Length < 1)
                {
                    DialogResult dr;
                    dr = MessageBox.Show(Utils.Translate("Veuillez sélectionner un certificat."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    labelPath.ForeColor = System.Drawing.Color.Red;
                    textBoxPath.Focus();
                    return null;
                }
                else if (SetupWindow.Parametres.Certificate == null)
                {
                    DialogResult dr;
                    dr = MessageBox.Show(Utils.Translate("Veuillez choisir un certificat."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    labelPath.ForeColor = System.Drawing.Color.Red;
                    textBoxPath.Focus();
                    return null;
                }
                else
                    return base.GetNext();
            }
        }

        #region EVENEMENTS CONTROLES USER
        private void buttonSelectCertif_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The path is set before the check, so it stays visible even when loading fails;
                // the resulting TextChanged resets the label colour before CheckCertificate may
                // turn it red again.
                textBoxPath.Text = openFileDialog1.FileName;
                CheckCertificate(openFileDialog1.FileName);
            }
        }

        private void radioButtonNewCertif_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = false;
        }

        private void radioButtonExistCertif_CheckedChanged(object sender, EventArgs e)
        {
            groupBox1.Enabled = true;
            textBoxPath.Focus();
        }

        private void textBoxPath_TextChanged(object sender, EventArgs e)
        {
            labelPath.ForeColor = System.Drawing.SystemColors.ControlText;
        }
        #endregion

        //Affiche le Subject du X509 si il a pu être ouvert, affiche un message d'erreur sinon
        private void CheckCertificate(string filename)
        {
            string Password = "";
            labelCertif.Visible = false;
            // For a .p12 file a cancelled password prompt empties filename, so the branch below
            // clears the stored certificate.
            if (filename.ToUpper().EndsWith(".P12"))
            {
                Mot_de_passe frm = new Mot_de_passe();
                if (frm.ShowDialog() == DialogResult.OK)
                    Password = frm.Password;
                else
                    filename = "";
            }
            if (filename.Trim() == "")
            {
                SetupWindow.Parametres.Certificate = null;
                SetupWindow.Parametres.CertificateFilename = "";
            }
            else
            {
                try
                {
                    SetupWindow.Parametres.Certificate = Utils.GetCertificate(filename, Password);
                    // Throwing here sends a certificate without a private key through the same
                    // catch, which sets Certificate back to null.
                    if (SetupWindow.Parametres.Certificate.HasPrivateKey == false)
                        throw new Exception(Utils.Translate("Le certificat ne contient pas de clé privée."));
                    SetupWindow.Parametres.CertificateFilename = filename;
                    Dictionary<string, string> repl = new Dictionary<string, string>();
                    repl.Add("[POUR]", Utils.GetCertOwnerName(SetupWindow.Parametres.Certificate));
                    repl.Add("[PAR]", Utils.GetCertIssuerName(SetupWindow.Parametres.Certificate));
                    Utils.ReplaceTags(labelCertif, repl);
                    // Making the label visible fires labelCertif_VisibleChanged, which grows the
                    // group so the issuer and owner text fits.
                    labelCertif.Visible = true;
                }
                catch (Exception ex)
                {
                    DialogResult dr;
                    SetupWindow.Parametres.Certificate = null;
                    dr = MessageBox.Show(Utils.StringFormat("Le certificat présenté est invalide ou illisible ({0}).", ex.Message), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    labelPath.ForeColor = System.Drawing.Color.Red;
                    textBoxPath.Focus();
                }
            }
        }

        private void labelCertif_VisibleChanged(object sender, EventArgs e)
        {
            // The label sits at y 47 with height 36, so it needs the 90 pixel group; at 50 it
            // would be cut off.
            if (labelCertif.Visible)
                groupBox1.Height = 90;
            else
                groupBox1.Height = 50;
        }

        private void Certificat_Load(object sender, EventArgs e)
        {
        }

    }
}
