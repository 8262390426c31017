/*
 * Builds a self-signed certificate when Next is pressed, from the entered service and company
 * names. The key and certificate go into an in-memory PKCS#12 store, which is loaded as an
 * X509Certificate2 into the setup parameters. Back returns to the parent page, and Next moves on
 * only when a name is filled in.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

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
            // The service name defaults to the machine name.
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
            // Returns the page that opened this one.
            return _ParentElement;
        }

        public override SetupElement GetNext()
        {
            // A blank name keeps the wizard on this page.
            if (textBoxNom.Text.Trim() == "")
            {
                MessageBox.Show(Utils.Translate("Veuillez donner le nom du service."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBoxNom.Focus();
                return null;
            }
            // Commas become spaces so an entered name cannot add a distinguished-name part;
            // example: name A,B and company C give CN=A B, O=C.
            string Sujet = "CN=" + textBoxNom.Text.Trim().Replace(",", " ");
            // The organisation part is added only when a company is given.
            if (textBoxSociete.Text.Trim() != "")
                Sujet += ", O=" + textBoxSociete.Text.Trim().Replace(",", " ");
            // BouncyCastle : Mono n'a pas CertificateRequest
            SecureRandom Alea = new SecureRandom();
            RsaKeyPairGenerator Generateur = new RsaKeyPairGenerator();
            Generateur.Init(new KeyGenerationParameters(Alea, 2048));
            AsymmetricCipherKeyPair Cles = Generateur.GenerateKeyPair();
            X509V3CertificateGenerator Createur = new X509V3CertificateGenerator();
            X509Name Nom = new X509Name(Sujet);
            // The serial number is a random 120-bit probable prime.
            Createur.SetSerialNumber(BigInteger.ProbablePrime(120, new Random()));
            // Issuer and subject are the same name, and the certificate is signed with its own
            // key.
            Createur.SetIssuerDN(Nom);
            Createur.SetSubjectDN(Nom);
            // Valid from a day before generation, so clocks up to a day behind already accept it,
            // until ten years after.
            Createur.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            Createur.SetNotAfter(DateTime.UtcNow.AddYears(10));
            Createur.SetPublicKey(Cles.Public);
            Org.BouncyCastle.X509.X509Certificate Certificat = Createur.Generate(new Asn1SignatureFactory("SHA256WITHRSA", Cles.Private, Alea));
            Pkcs12Store Magasin = new Pkcs12StoreBuilder().Build();
            // The private key is stored under the alias service, with the certificate as its
            // one-element chain.
            Magasin.SetKeyEntry("service", new AsymmetricKeyEntry(Cles.Private), new X509CertificateEntry[] { new X509CertificateEntry(Certificat) });
            using (MemoryStream Pfx = new MemoryStream())
            {
                // The store's password matches the one given when loading it just below.
                Magasin.Save(Pfx, new char[0], Alea);
                // Clé privée exportable pour l'enregistrement du service
                SetupWindow.Parametres.Certificate = new X509Certificate2(Pfx.ToArray(), "", X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            }
            // The file name is emptied, since the certificate is held in memory.
            SetupWindow.Parametres.CertificateFilename = "";
            return base.GetNext();
        }
    }
}
