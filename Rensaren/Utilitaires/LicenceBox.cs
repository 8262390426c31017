using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace Rensaren.Utilitaires
{
    /// <summary>
    /// Ouverte quand le service répond qu'il n'a pas de licence valide (506) : la liste des
    /// profils reste vide tant que la licence (licence.xml et keeper.xml) n'est pas installée
    /// dans le répertoire de licence du service. La fenêtre donne les éléments à transmettre
    /// pour l'obtenir (services, numéro magique, NUR connu). OK relance la recherche des profils,
    /// Annuler la laisse vide.
    /// TODO: dériver de ObnoTor.VForm (comme WhoisBox) quand VForm.cs sortira de la liste
    /// d'exclusion, et retirer alors ShowOwned ci-dessous.
    /// </summary>
    public class LicenceBox : Form
    {
        public LicenceBox(string Hosts, string Salt, int OldNUR)
        {
            Text = LoadPack.Translate("Licence du service de réplication");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(460, 250);

            Label explication = new Label();
            explication.Location = new Point(12, 12);
            explication.Size = new Size(436, 60);
            explication.Text = LoadPack.Translate("Ce service de réplication n'a pas de licence valide : personne ne peut s'y connecter. La licence (licence.xml et keeper.xml) doit être installée dans le répertoire de licence du service. Transmettez les informations ci-dessous pour l'obtenir.");

            TextBox infos = new TextBox();
            infos.Location = new Point(12, 78);
            infos.Size = new Size(436, 120);
            infos.Multiline = true;
            infos.ReadOnly = true;
            infos.ScrollBars = ScrollBars.Vertical;
            infos.Text = LoadPack.StringFormat("Services : {0}", Hosts) + Environment.NewLine
                + LoadPack.StringFormat("Numéro magique : {0}", Salt) + Environment.NewLine
                + LoadPack.StringFormat("NUR connu : {0}", OldNUR);

            Button ok = new Button();
            ok.Text = LoadPack.Translate("Réessayer");
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(292, 212);
            ok.Size = new Size(75, 26);
            ok.Click += delegate(object sender, EventArgs e) { Close(); };

            Button annuler = new Button();
            annuler.Text = LoadPack.Translate("Annuler");
            annuler.DialogResult = DialogResult.Cancel;
            annuler.Location = new Point(373, 212);
            annuler.Size = new Size(75, 26);
            annuler.Click += delegate(object sender, EventArgs e) { Close(); };

            Controls.Add(explication);
            Controls.Add(infos);
            Controls.Add(ok);
            Controls.Add(annuler);
            AcceptButton = ok;
            CancelButton = annuler;
            Closed += delegate(object sender, EventArgs e) { if (Owner != null) Owner.Enabled = true; };
        }

        /// <summary>
        /// Comme ObnoTor.VForm.ShowOwned : non modale, le propriétaire reste désactivé jusqu'à la
        /// fermeture.
        /// </summary>
        public void ShowOwned()
        {
            if (Owner != null)
                Owner.Enabled = false;
            Show();
        }
    }
}
