/*
 * Hosts a record control as a dialog, with a bottom-docked panel holding Valider, Annuler and a
 * checkbox that asks to come back after saving. Valider has the child save its data, and the
 * window stays open if saving throws. Annuler closes it. The checkbox backs WantCreateAgain and
 * the Get/SetCanGetBack overrides, and InitGetBack relabels it for the child's creation or edit
 * mode. GetDockableElement gives the child the area above the panel, so it depends on where the
 * designer places Cancel and the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelnoBex.Templates;
using MelnoBex;
using logger;
using DesignProgress;
using LienSGBDM;
using RepClient;
using GestionBase;
using LoadResources;
using Parametre;
using Browse;
using PlugIns.Addons;
using TemplateObjet;
using RepGestionSQL;

namespace TemplateRecord
{
    /// <summary>
    /// Standard record window: a bottom panel holding Valider, Annuler and a checkbox whose meaning
    /// depends on creation or edit mode.
    /// </summary>
    public class RecordStdObjectContainer : TemplateRecord.RecordObjectContainer
    {
        #region Private Parameter

        /// <summary>
        /// This is also the form's AcceptButton, so pressing Enter clicks it; EnableValider and
        /// DisableValider toggle it.
        /// </summary>
        protected MelnoBex.Templates.VButtonTemplate vButtonOk;
        protected MelnoBex.Templates.VButtonTemplate vButtonCancel;

        /// <summary>
        /// InitGetBack rewrites its label, tooltip and visibility; the designer text is the
        /// creation-mode one.
        /// </summary>
        protected MelnoBex.VCheckBox vCheckBox_AutoGetBack;
        /// <summary>
        /// It is docked to the bottom with a 39 pixel minimum height, and its Top bounds the child
        /// area.
        /// </summary>
        protected MelnoBex.VPanel vPanelBottom;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public
        /// <summary>
        /// Propriété:Comportement définissant un état dans lequel la fenêtre de création va se réafficher après l'avoir validé
        /// </summary>
        public bool WantCreateAgain { get { return vCheckBox_AutoGetBack.Checked; } set { vCheckBox_AutoGetBack.Checked = value; } }

        #endregion
        #region Get and Set
        #endregion

        #region protected Methods
        protected internal override System.Drawing.Rectangle GetDockableElement()
        {
            // Area left for the docked child: a 16 pixel margin top and left, ending 10 pixels
            // short of Cancel's right edge and 16 above the bottom panel. With the designer
            // layout: width 254 + 75 - 10 - 16 = 303, height 133 - 16 - 16 = 101.
            return new Rectangle(16, 16, vButtonCancel.Left + (vButtonCancel.Width) - 10 - 16, vPanelBottom.Top - 16 - 16);
        }



        #endregion
        #region Public Methods
        public RecordStdObjectContainer()
            : base()
        { }
        public RecordStdObjectContainer(TemplateRecord.RecordObjectControl Child)
            : base(Child) { }



        protected override void Init()
        {
            base.Init();
            // Base initialization runs first; InitializeComponent then registers tooltips on the
            // inherited vToolTip.
            InitializeComponent();
        }

        private void vButtonOk_Click(object sender, EventArgs e)
        {

            // Clicking a button whose DialogResult is OK has already set the form's DialogResult
            // to OK before this handler runs, which is why the catch resets it to None.
            try
            {
                if (Child != null)
                {
                    Child.SaveData();
                    // Reached only when SaveData returns without throwing; with no child, nothing
                    // is saved or set here.
                    this.DialogResult = DialogResult.OK;                    
                }
            }
            catch (Exception exc)
            {

                // Save errors are logged and not rethrown; the window stays open.
                this.DialogResult = DialogResult.None;
                RensarenLogs.logs.AddEntry(LogType.Error, exc);
            }


        }


        /// <summary>
        /// Annuler is also the form's CancelButton, so Escape routes here, and its DialogResult of
        /// Cancel is set on the form before Close.
        /// </summary>
        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception exc)
            {

                RensarenLogs.logs.AddEntry(LogType.Error, exc);
            }
        }



        public override void SetCanGetBack(bool Value)
        {
            // Same effect as setting WantCreateAgain.
            vCheckBox_AutoGetBack.Checked = Value;


        }
        /// <summary>
        /// After InitGetBack in edit mode a hidden box is unchecked, so this returns false unless
        /// SetCanGetBack checks it later.
        /// </summary>
        public override bool GetCanGetBack()
        {


            return vCheckBox_AutoGetBack.Checked;
        }

        public override void InitGetBack()
        {
            // Expects Child to be set. The same checkbox means "stay in creation" when creating
            // and "next line" when editing.
            if (Child.IsInCreation)
            {


                // Both labels and both tooltips go through LoadPack.Translate with French source
                // text.
                vCheckBox_AutoGetBack.Text = LoadPack.Translate("Rester en création");
                vToolTip.SetToolTip(vCheckBox_AutoGetBack, LoadPack.Translate("Ordonne au programme de revenir sur une page de création vierge après la validation de celle-ci"));
                vCheckBox_AutoGetBack.Visible = true;
            }
            else
            {
                vCheckBox_AutoGetBack.Text = LoadPack.Translate("Ligne suivante");
                vToolTip.SetToolTip(vCheckBox_AutoGetBack, LoadPack.Translate("Ordonne au programme de revenir sur une page de modification de la ligne sélectionnée suivante après la validation de celle-ci"));

                // In edit mode the box shows only if already checked, so here it can be turned off
                // but not on.
                if (vCheckBox_AutoGetBack.Checked) vCheckBox_AutoGetBack.Visible = true;
                else vCheckBox_AutoGetBack.Visible = false;

            }


        }

        /// <summary>
        /// Only Valider is toggled; Annuler stays enabled so the window can still be cancelled.
        /// </summary>
        public override void EnableValider()
        {
            vButtonOk.Enabled = true;
        }

        public override void DisableValider()
        {
            vButtonOk.Enabled = false;
        }

        #endregion
        #region Private

        /// <summary>
        /// Surcharge de base de la Méhtode Dispose pour nettoyer les ressources utilisées.
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when called with disposing true, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vButtonOk = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonCancel = new MelnoBex.Templates.VButtonTemplate();
            this.vCheckBox_AutoGetBack = new MelnoBex.VCheckBox();
            this.vPanelBottom = new MelnoBex.VPanel();
            this.vPanelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.Image = null;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "Ok";
            this.vButtonOk.Location = new System.Drawing.Point(173, 4);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(75, 23);
            this.vButtonOk.TabIndex = 1;
            this.vButtonOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonOk, "Valide les modifications et ferme la fenêtre");
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonCancel.IconSize = 32;
            this.vButtonCancel.Image = null;
            this.vButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonCancel.ImageFromIconPack = "Annuler";
            this.vButtonCancel.Location = new System.Drawing.Point(254, 4);
            this.vButtonCancel.MultiLineLabel = true;
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonCancel.TabIndex = 2;
            this.vButtonCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // vCheckBox_AutoGetBack
            // 
            this.vCheckBox_AutoGetBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBox_AutoGetBack.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox_AutoGetBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vCheckBox_AutoGetBack.ImageFromIconPack = null;
            this.vCheckBox_AutoGetBack.Location = new System.Drawing.Point(8, 4);
            this.vCheckBox_AutoGetBack.Name = "vCheckBox_AutoGetBack";
            this.vCheckBox_AutoGetBack.Size = new System.Drawing.Size(140, 24);
            this.vCheckBox_AutoGetBack.TabIndex = 0;
            this.vCheckBox_AutoGetBack.Text = "Rester en création";
            this.vToolTip.SetToolTip(this.vCheckBox_AutoGetBack, "Ordonne au programme de revenir sur une page de création vierge après la validati" +
                    "on de celle-ci");
            this.vCheckBox_AutoGetBack.UseVisualStyleBackColor = false;
            // 
            // vPanelBottom
            // 
            this.vPanelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelBottom.Controls.Add(this.vButtonCancel);
            this.vPanelBottom.Controls.Add(this.vButtonOk);
            this.vPanelBottom.Controls.Add(this.vCheckBox_AutoGetBack);
            this.vPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vPanelBottom.Location = new System.Drawing.Point(0, 133);
            this.vPanelBottom.MinimumSize = new System.Drawing.Size(0, 39);
            this.vPanelBottom.Name = "vPanelBottom";
            this.vPanelBottom.Size = new System.Drawing.Size(341, 39);
            this.vPanelBottom.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanelBottom, "");
            // 
            // RecordStdObjectContainer
            // 
            this.AcceptButton = this.vButtonOk;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(341, 172);
            this.Controls.Add(this.vPanelBottom);
            this.Name = "RecordStdObjectContainer";
            this.vToolTip.SetToolTip(this, "");
            this.vPanelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
