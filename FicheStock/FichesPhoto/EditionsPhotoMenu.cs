/*
 * Lets the user pick a model in a search box. Once that entry is validated, it loads the model's
 * business object and passes it to the photo list, which computes the photos to show. The Close
 * button, or Escape through CancelButton, closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FicheStock.Modele;
using LoadResources;
using MelnoBex.Templates;
using norteRo.Metier.Mouvement;
using ObnoTor;

namespace FicheStock.FichesPhoto
{
    /// <summary>
    /// Photos d'un modèle (menu Analyses › Editions photos) : le modèle choisi, ses critères et
    /// leurs photos.
    /// </summary>
    public class EditionsPhotoMenu : VForm
    {
        public EditionsPhotoMenu()
        {
            InitializeComponent();
        }

        private void vModele_Validated(object sender, EventArgs e)
        {
            // An empty choice returns early, so the photo list keeps whatever it showed before.
            if (vModele.Choix == string.Empty) return;
            MetierModele Modele = MetierModele.LoadFromModele(new LienSGBDM.ContexteFrontEnd((TemplateObjet.ProgressTraitment)null), vModele.Choix, new List<RepMetier.PluginMetier>());
            listePhoto1.CalculListePhoto(Modele);
        }

        #region Code généré par le Concepteur

        private Label vLabelModele;
        private AvTextBox.AvRechFile vModele;
        private ListePhoto listePhoto1;
        private VButtonTemplate vFermer;

        private void InitializeComponent()
        {
            vLabelModele = new Label();
            vModele = new AvTextBox.AvRechFile();
            listePhoto1 = new ListePhoto();
            vFermer = new VButtonTemplate();
            SuspendLayout();
            vLabelModele.Location = new System.Drawing.Point(12, 15);
            vLabelModele.Size = new System.Drawing.Size(70, 20);
            vLabelModele.Text = "Modèle :";
            vModele.Location = new System.Drawing.Point(85, 12);
            vModele.Size = new System.Drawing.Size(250, 20);
            vModele.TableToUse = AvTextBox.AvRechFile.table.Modele;
            vModele.Name = "vModele";
            vModele.DataValidated += new EventHandler(vModele_Validated);
            listePhoto1.Location = new System.Drawing.Point(12, 41);
            listePhoto1.Size = new System.Drawing.Size(560, 380);
            listePhoto1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listePhoto1.Name = "listePhoto1";
            vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vFermer.ButtonTemplate = VButtonTemplateType.Close;
            vFermer.Location = new System.Drawing.Point(497, 430);
            vFermer.Size = new System.Drawing.Size(75, 23);
            vFermer.Text = "&Fermer";
            vFermer.Click += delegate { Close(); };
            CancelButton = vFermer;
            ClientSize = new System.Drawing.Size(584, 465);
            Controls.Add(vLabelModele);
            Controls.Add(vModele);
            Controls.Add(listePhoto1);
            Controls.Add(vFermer);
            Name = "EditionsPhotoMenu";
            Text = "Editions photos";
            ResumeLayout(false);
        }

        #endregion
    }
}
