/*
 * Every choice button closes the dialog with DialogResult.OK, including Refuser and Annuler. The
 * caller must therefore tell the outcomes apart by Choice. Each button's click handler stores its
 * own value there before the form closes. Closing from the title bar runs no handler, so Choice
 * keeps its initial 0.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LoadResources;

namespace Rensaren.Connexion
{
    /// <summary>
    /// Montre le certificat inconnu d'un service de réplication. Choice : 0 = annulé,
    /// 1 = accepté pour cette connexion, 2 = accepté et mémorisé, 3 = refusé.
    /// </summary>
    public class CertificatValidation : Form
    {
        public int Choice = 0;

        public CertificatValidation(X509Certificate2 Certificate)
        {
            Text = LoadPack.Translate("Certificat du service de réplication");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(480, 250);

            Label explication = new Label();
            explication.Text = LoadPack.Translate("Le certificat présenté par ce service de réplication n'est pas reconnu. Vérifiez son empreinte avant de l'accepter.");
            explication.SetBounds(8, 8, 464, 36);

            TextBox details = new TextBox();
            details.Multiline = true;
            details.ReadOnly = true;
            details.ScrollBars = ScrollBars.Vertical;
            details.SetBounds(8, 48, 464, 156);
            // With a null certificate the details box stays empty, but the dialog still works.
            if (Certificate != null)
                details.Text = LoadPack.StringFormat("Sujet : {0}", Certificate.Subject) + Environment.NewLine
                    + LoadPack.StringFormat("Emetteur : {0}", Certificate.Issuer) + Environment.NewLine
                    + LoadPack.StringFormat("Valide du {0} au {1}", Certificate.NotBefore, Certificate.NotAfter) + Environment.NewLine
                    + LoadPack.StringFormat("Empreinte : {0}", Certificate.Thumbprint);

            Controls.Add(explication);
            Controls.Add(details);
            // The left positions 8, 128, 248 and 368 step by 120, which is a button width of 104
            // plus a 16 gap. The last button ends at 472, leaving an 8 margin in the 480-wide
            // client area.
            AddChoice(LoadPack.Translate("Accepter une fois"), 1, 8);
            AddChoice(LoadPack.Translate("Toujours accepter"), 2, 128);
            AddChoice(LoadPack.Translate("Refuser"), 3, 248);
            // Escape clicks this button, so Choice becomes 0.
            Button cancel = AddChoice(LoadPack.Translate("Annuler"), 0, 368);
            CancelButton = cancel;
        }

        private Button AddChoice(string Text, int Value, int Left)
        {
            Button b = new Button();
            b.Text = Text;
            b.SetBounds(Left, 214, 104, 26);
            // Setting DialogResult on the button makes a click close the modal form without extra
            // code.
            b.DialogResult = DialogResult.OK;
            // Each call captures its own Value, so every button keeps the number it was given.
            b.Click += delegate(object sender, EventArgs e) { Choice = Value; };
            Controls.Add(b);
            return b;
        }
    }
}
