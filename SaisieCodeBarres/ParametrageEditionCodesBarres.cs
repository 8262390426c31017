/*
 * A dialog that sets the options for printing bar-code entry: what to show for criteria, how to
 * sort them, and whether to print the model code and label. The constructor fills the controls
 * from the user's settings, stored as XML under the "OptionsEditionCB" key. Printing reads the
 * controls back, saves them under that same key, and starts the print as a background job. The
 * form closes only when that job ends without error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using Port.Params;
using LienSGBDM;
using Parametre;
using TemplateObjet;
using static ImpressionDirect.ParamIDirect;
using DesignProgress;
using Port;

namespace SaisieCodeBarres
{
    public class ParametrageEditionCodesBarres : ObnoTor.VForm
    {
        private MelnoBex.Templates.VButtonTemplate vButtonPrint;
        private MelnoBex.Templates.VButtonTemplate vButtonCancel;
        private MelnoBex.AvComboBoxEnum avComboBoxCriteres;
        private MelnoBex.VGroupBox groupBoxParamEditCB;
        private MelnoBex.VCheckBox vCheckBoxCodeModele;
        private MelnoBex.VCheckBox vCheckBoxLibModele;
        private MelnoBex.AvComboBoxEnum avComboBoxTri;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VLabel vLabelDeclinaison;

        /// <summary>
        /// The caller sets this and No_entete before printing; the print button passes both to the
        /// OptionSaisieBarre constructor.
        /// </summary>
        public Port.TypeSaisie TypeSaisie = default(Port.TypeSaisie);
        public string No_entete = "";

        private System.ComponentModel.IContainer components = null;

        public ParametrageEditionCodesBarres()
        {
            InitializeComponent();
            // Charger le paramétrage du user pour chaque Form
            Port.Params.ParametrageEditionSaisieBarre params_edit_saisie = SerializableXml<Port.Params.ParametrageEditionSaisieBarre>.LoadFromXML((string)Parametre.CurrentUser.ConfortParams.GetParam(this.Name, "OptionsEditionCB", new Port.Params.ParametrageEditionSaisieBarre().ToXml()));
            avComboBoxCriteres.SelectedItem = params_edit_saisie.AffichageCriteres;
            avComboBoxTri.SelectedItem = params_edit_saisie.TriCriteres;
            vCheckBoxCodeModele.Checked = params_edit_saisie.AfficherCodeModele;
            vCheckBoxLibModele.Checked = params_edit_saisie.AfficherLibelleModele;
        }

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vButtonPrint_Click(object sender, EventArgs e)
        {
            // Créer un OptionSaisieBarre
            Port.Params.OptionSaisieBarre options = new Port.Params.OptionSaisieBarre(No_entete, TypeSaisie, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.Replicateur.CurrentRights);
            // The casts expect the enum combo boxes to hold the enum values named in their
            // Enumeration property.
            options.OptionsEdition.AffichageCriteres = (ModesAffichageCritere)avComboBoxCriteres.SelectedItem;
            options.OptionsEdition.TriCriteres = (ModesTriAffichageCritere)avComboBoxTri.SelectedItem;
            options.OptionsEdition.AfficherCodeModele = vCheckBoxCodeModele.Checked;
            options.OptionsEdition.AfficherLibelleModele = vCheckBoxLibModele.Checked;

            // Sauvegarder les parametres sélectionnés pour la saisie
            Parametre.CurrentUser.ConfortParams.SetParam(this.Name, "OptionsEditionCB", options.OptionsEdition.ToXml());

            // Lancement de l'impression par les traitements
            Traitment TraitmentOuverture = new Traitment(LoadPack.Translate("Impression en cours"));
            // The delegate captures options and is run by the Traitment job, which hands it the
            // Source that PrintSaisieBarre reports through.
            TraitmentOuverture.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // Imprimer, pour cela on a besoin de faire le print sur le source
                OptionIDirect.PortTicket.PrintSaisieBarre(Source, options);
            };

            TraitmentOuverture.BeginExecute(this);
            // Fermeture de la fenetre
            TraitmentOuverture.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitment_TraitmentComplete);
        }

        private void traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the dialog stays open, so the user can change options and print again.
            if (Error == null)
                this.Close();
        }

        private void avComboBoxTri_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // components is assigned nowhere in this class, so this check is what prevents a null
            // call.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vButtonPrint = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonCancel = new MelnoBex.Templates.VButtonTemplate();
            this.avComboBoxCriteres = new MelnoBex.AvComboBoxEnum();
            this.groupBoxParamEditCB = new MelnoBex.VGroupBox();
            this.avComboBoxTri = new MelnoBex.AvComboBoxEnum();
            this.vCheckBoxLibModele = new MelnoBex.VCheckBox();
            this.vCheckBoxCodeModele = new MelnoBex.VCheckBox();
            this.vLabelDeclinaison = new MelnoBex.VLabel();
            this.vLabel1 = new MelnoBex.VLabel();
            this.groupBoxParamEditCB.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonPrint
            // 
            this.vButtonPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vButtonPrint.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Edition;
            this.vButtonPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonPrint.IconSize = 32;
            this.vButtonPrint.Image = null;
            this.vButtonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonPrint.ImageFromIconPack = "imprimer";
            this.vButtonPrint.Location = new System.Drawing.Point(103, 176);
            this.vButtonPrint.MultiLineLabel = true;
            this.vButtonPrint.Name = "vButtonPrint";
            this.vButtonPrint.Size = new System.Drawing.Size(75, 23);
            this.vButtonPrint.TabIndex = 0;
            this.vButtonPrint.Text = "&Editer";
            this.vToolTip.SetToolTip(this.vButtonPrint, "Valide les modifications et prépare l'impression des informations");
            this.vButtonPrint.UseVisualStyleBackColor = true;
            this.vButtonPrint.Click += new System.EventHandler(this.vButtonPrint_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vButtonCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(184, 176);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 1;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // avComboBoxCriteres
            // 
            this.avComboBoxCriteres.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxCriteres.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxCriteres.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxCriteres.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxCriteres.DropDownWidth = 223;
            this.avComboBoxCriteres.Enumeration = "Port.Params.ModesAffichageCritere";
            this.avComboBoxCriteres.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxCriteres.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxCriteres.FormattingEnabled = true;
            this.avComboBoxCriteres.Location = new System.Drawing.Point(26, 81);
            this.avComboBoxCriteres.Name = "avComboBoxCriteres";
            this.avComboBoxCriteres.Size = new System.Drawing.Size(201, 21);
            this.avComboBoxCriteres.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avComboBoxCriteres, "");
            // 
            // groupBoxParamEditCB
            // 
            this.groupBoxParamEditCB.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxParamEditCB.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxParamEditCB.Controls.Add(this.vLabel1);
            this.groupBoxParamEditCB.Controls.Add(this.vLabelDeclinaison);
            this.groupBoxParamEditCB.Controls.Add(this.avComboBoxTri);
            this.groupBoxParamEditCB.Controls.Add(this.vCheckBoxLibModele);
            this.groupBoxParamEditCB.Controls.Add(this.vCheckBoxCodeModele);
            this.groupBoxParamEditCB.Controls.Add(this.avComboBoxCriteres);
            this.groupBoxParamEditCB.Location = new System.Drawing.Point(12, 12);
            this.groupBoxParamEditCB.Name = "groupBoxParamEditCB";
            this.groupBoxParamEditCB.Size = new System.Drawing.Size(247, 158);
            this.groupBoxParamEditCB.TabIndex = 0;
            this.groupBoxParamEditCB.TabStop = false;
            this.groupBoxParamEditCB.Text = "Options d'impression";
            this.vToolTip.SetToolTip(this.groupBoxParamEditCB, "");
            // 
            // avComboBoxTri
            // 
            this.avComboBoxTri.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxTri.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxTri.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxTri.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxTri.DropDownWidth = 139;
            this.avComboBoxTri.Enumeration = "Port.Params.ModesTriAffichageCritere";
            this.avComboBoxTri.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxTri.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxTri.FormattingEnabled = true;
            this.avComboBoxTri.Location = new System.Drawing.Point(26, 129);
            this.avComboBoxTri.Name = "avComboBoxTri";
            this.avComboBoxTri.Size = new System.Drawing.Size(201, 21);
            this.avComboBoxTri.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avComboBoxTri, "");
            this.avComboBoxTri.SelectedIndexChanged += new System.EventHandler(this.avComboBoxTri_SelectedIndexChanged);
            // 
            // vCheckBoxLibModele
            // 
            this.vCheckBoxLibModele.AutoSize = true;
            this.vCheckBoxLibModele.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxLibModele.ImageFromIconPack = null;
            this.vCheckBoxLibModele.Location = new System.Drawing.Point(6, 36);
            this.vCheckBoxLibModele.Name = "vCheckBoxLibModele";
            this.vCheckBoxLibModele.Size = new System.Drawing.Size(130, 17);
            this.vCheckBoxLibModele.TabIndex = 3;
            this.vCheckBoxLibModele.Text = "Editer le libellé modèle";
            this.vToolTip.SetToolTip(this.vCheckBoxLibModele, "");
            this.vCheckBoxLibModele.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxCodeModele
            // 
            this.vCheckBoxCodeModele.AutoSize = true;
            this.vCheckBoxCodeModele.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCodeModele.ImageFromIconPack = null;
            this.vCheckBoxCodeModele.Location = new System.Drawing.Point(6, 19);
            this.vCheckBoxCodeModele.Name = "vCheckBoxCodeModele";
            this.vCheckBoxCodeModele.Size = new System.Drawing.Size(128, 17);
            this.vCheckBoxCodeModele.TabIndex = 2;
            this.vCheckBoxCodeModele.Text = "Editer le code modèle";
            this.vToolTip.SetToolTip(this.vCheckBoxCodeModele, "");
            this.vCheckBoxCodeModele.UseVisualStyleBackColor = true;
            // 
            // vLabelDeclinaison
            // 
            this.vLabelDeclinaison.AutoSize = true;
            this.vLabelDeclinaison.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDeclinaison.Location = new System.Drawing.Point(6, 60);
            this.vLabelDeclinaison.Name = "vLabelDeclinaison";
            this.vLabelDeclinaison.Size = new System.Drawing.Size(189, 13);
            this.vLabelDeclinaison.TabIndex = 4;
            this.vLabelDeclinaison.Text = "Edition des informations de déclinaison";
            this.vToolTip.SetToolTip(this.vLabelDeclinaison, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 109);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(72, 13);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Tri de l'édition";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // ParametrageEditionCodesBarres
            // 
            this.AcceptButton = this.vButtonPrint;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(271, 211);
            this.Controls.Add(this.groupBoxParamEditCB);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ParametrageEditionCodesBarres";
            this.Text = "Choix des options d'impression";
            this.vToolTip.SetToolTip(this, "");
            this.groupBoxParamEditCB.ResumeLayout(false);
            this.groupBoxParamEditCB.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
