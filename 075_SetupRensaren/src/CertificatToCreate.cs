using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace SetupRensaren
{
    /// <summary>
    /// Création du certificat du service de réplication : certificat auto-signé (RSA 2048, 10 ans)
    /// au nom du service
    /// </summary>
    public class CertificatToCreate : SetupTextElement
    {
        private TextBox textBoxNom;
        private TextBox textBoxSociete;

        public CertificatToCreate()
            : base(Utils.Translate("Création du certificat"), Utils.Translate("Le certificat identifie ce service de réplication auprès des autres services et des postes."), "ImageCertificat.jpg")
        {
            labelText.Height = 40;
            Label labelNom = new Label();
            labelNom.Text = Utils.Translate("Nom du service :");
            labelNom.SetBounds(20, 100, 110, 20);
            textBoxNom = new TextBox();
            textBoxNom.SetBounds(135, 97, 195, 20);
            textBoxNom.Text = Environment.MachineName;
            Label labelSociete = new Label();
            labelSociete.Text = Utils.Translate("Société :");
            labelSociete.SetBounds(20, 128, 110, 20);
            textBoxSociete = new TextBox();
            textBoxSociete.SetBounds(135, 125, 195, 20);
            panelLeft.Controls.AddRange(new Control[] { labelNom, textBoxNom, labelSociete, textBoxSociete });
        }

        /// <summary>
        /// Page ouverte par la page précédente hors des étapes du composant : on y revient sans
        /// changer d'étape.
        /// </summary>
        public override SetupElement GetPrevious(bool Lookup)
        {
            return _ParentElement;
        }

        public override SetupElement GetNext()
        {
            if (textBoxNom.Text.Trim() == "")
            {
                MessageBox.Show(Utils.Translate("Veuillez donner le nom du service."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBoxNom.Focus();
                return null;
            }
            string Sujet = "CN=" + textBoxNom.Text.Trim().Replace(",", " ");
            if (textBoxSociete.Text.Trim() != "")
                Sujet += ", O=" + textBoxSociete.Text.Trim().Replace(",", " ");
            using (RSA Cle = RSA.Create(2048))
            {
                CertificateRequest Demande = new CertificateRequest(Sujet, Cle, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 Certificat = Demande.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10)))
                {
                    // Rechargé pour que la clé privée reste exportable à l'enregistrement du service
                    SetupWindow.Parametres.Certificate = new X509Certificate2(Certificat.Export(X509ContentType.Pfx), "", X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                }
            }
            SetupWindow.Parametres.CertificateFilename = "";
            return base.GetNext();
        }
    }
}
