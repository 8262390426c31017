/*
 * Prints labels for one article: the user picks a label model and a count, and the preview button
 * builds the sheet in a Traitment and opens it in a preview window. ChangeToModele must be called
 * first to set the article; until then, or while no model is chosen, the preview does nothing.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using EditionsSpec.Etiquettes;
using LoadResources;
using MelnoBex;
using MelnoBex.Templates;
using ObnoTor;
using TemplateObjet;

namespace FicheStock.Etiquette
{
    /// <summary>
    /// Etiquettes d'un article de la fiche stock (une taille d'un modèle) : planche 051 de type
    /// Article limitée à l'article, au nombre d'étiquettes saisi, sur le modèle d'étiquette choisi,
    /// ouverte en aperçu avant impression.
    /// </summary>
    public class EditEtiquette : VForm
    {
        private string _NoArticle = "";
        private VLabel vLabelArticle;
        private Label vLabelModele;
        private AvTextBox.AvRechFile vModele;
        private Label vLabelQte;
        private NumericUpDown vQte;
        private VButtonTemplate vApercu;
        private VButtonTemplate vFermer;

        public EditEtiquette()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Article (no_article) dont on imprime les étiquettes, avec le code du modèle et la taille montrés
        /// </summary>
        public void ChangeToModele(string NoArticle, string CodeModele, string Taille)
        {
            // A null article becomes "", which the check in vApercu_Click treats as no article.
            _NoArticle = NoArticle ?? "";
            // Trim drops the separating space when a part is empty, so code "A12" with no size
            // shows "A12".
            vLabelArticle.Text = (CodeModele + " " + Taille).Trim();
        }

        private void vApercu_Click(object sender, EventArgs e)
        {
            if (vModele.Choix == string.Empty || _NoArticle == "") return;
            Traitment Planche = new Traitment(LoadPack.Translate("Préparation de la planche d'étiquettes..."));
            Planche.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                object[] Demande = (object[])Source.ContextData;
                VReport.Etiquette.Etiquettes Modele = PlancheEtiquettes.LoadEtiquettes(Source, LienSGBDM.SGBDM.ListeConnexions, (string)Demande[0], false);
                // The chosen model may have been deleted since it was picked; the thrown error
                // leaves Error set, so no preview opens.
                if (Modele == null)
                    throw new Exception(LoadPack.Translate("Le modèle d'étiquette n'existe plus."));
                // The count is wrapped in quotes, so 3 labels are passed as '3'.
                PlancheEtiquettes Etiquettes = PlancheEtiquettes.GetPlanche(Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, Modele.Normal,
                    PlancheEtiquettes.TypePlanche.Article, "'" + Demande[1] + "'", _NoArticle);
                Etiquettes.OnCreateTraitment(Source);
                // The built sheet reaches the completion handler through ContextReturnData, which
                // casts it to IPrintableFormater.
                Source.ContextReturnData = Etiquettes.Build(LienSGBDM.SGBDM.ListeConnexions, Source, LoadPack.CurrentCulture);
            };
            Planche.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                    LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.IPrintableFormater)Source.ContextReturnData);
            };
            // vQte's bounds keep its decimal value between 1 and 999, so the conversion to int
            // cannot overflow.
            Planche.ContextData = new object[] { vModele.Choix, Convert.ToInt32(vQte.Value) };
            Planche.BeginExecute(this);
        }

        private void InitializeComponent()
        {
            vLabelArticle = new VLabel();
            vLabelModele = new Label();
            vModele = new AvTextBox.AvRechFile();
            vLabelQte = new Label();
            vQte = new NumericUpDown();
            vApercu = new VButtonTemplate();
            vFermer = new VButtonTemplate();
            ((System.ComponentModel.ISupportInitialize)vQte).BeginInit();
            SuspendLayout();
            // 
            // vLabelArticle
            // 
            vLabelArticle.Location = new System.Drawing.Point(12, 9);
            vLabelArticle.Size = new System.Drawing.Size(383, 20);
            vLabelArticle.Name = "vLabelArticle";
            // 
            // vLabelModele
            // 
            vLabelModele.Location = new System.Drawing.Point(12, 38);
            vLabelModele.Size = new System.Drawing.Size(130, 20);
            vLabelModele.Text = "Modèle d'étiquette :";
            // 
            // vModele
            // 
            vModele.Location = new System.Drawing.Point(145, 35);
            vModele.Size = new System.Drawing.Size(250, 20);
            vModele.TableToUse = AvTextBox.AvRechFile.table.Etiquette;
            vModele.Name = "vModele";
            // 
            // vLabelQte
            // 
            vLabelQte.Location = new System.Drawing.Point(12, 64);
            vLabelQte.Size = new System.Drawing.Size(130, 20);
            vLabelQte.Text = "Nombre d'étiquettes :";
            // 
            // vQte
            // 
            vQte.Location = new System.Drawing.Point(145, 61);
            vQte.Size = new System.Drawing.Size(60, 20);
            vQte.Minimum = 1;
            vQte.Maximum = 999;
            vQte.Value = 1;
            vQte.Name = "vQte";
            // 
            // vApercu
            // 
            vApercu.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vApercu.Location = new System.Drawing.Point(239, 94);
            vApercu.Size = new System.Drawing.Size(75, 23);
            vApercu.Text = "&Aperçu";
            vApercu.Click += new EventHandler(vApercu_Click);
            // 
            // vFermer
            // 
            vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vFermer.ButtonTemplate = VButtonTemplateType.Close;
            vFermer.Location = new System.Drawing.Point(320, 94);
            vFermer.Size = new System.Drawing.Size(75, 23);
            vFermer.Text = "&Fermer";
            vFermer.Click += delegate { Close(); };
            // 
            // EditEtiquette
            // 
            AcceptButton = vApercu;
            CancelButton = vFermer;
            ClientSize = new System.Drawing.Size(407, 129);
            Controls.Add(vLabelArticle);
            Controls.Add(vLabelModele);
            Controls.Add(vModele);
            Controls.Add(vLabelQte);
            Controls.Add(vQte);
            Controls.Add(vApercu);
            Controls.Add(vFermer);
            Name = "EditEtiquette";
            Text = "Etiquettes de l'article";
            ((System.ComponentModel.ISupportInitialize)vQte).EndInit();
            ResumeLayout(false);
        }
    }
}
