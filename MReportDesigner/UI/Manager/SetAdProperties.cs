/*
 * Dialog for a photo column's forced photo height. The constructor puts the given height into a
 * spin box that holds 1 to 500 with one decimal, and PhotoSize reads it back. OK and Cancel set
 * DialogResult and close the window.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using MelnoBex.Templates;
using ObnoTor;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Propriétés supplémentaires d'une colonne photo : la hauteur forcée des photos. La fenêtre
    /// rend DialogResult OK avec la nouvelle hauteur, ou Cancel sans rien changer.
    /// </summary>
    public class SetAdProperties : VForm
    {
        private VLabel vLabelHauteur;
        private VNumericUpDown vNumericUpDownHauteur;
        private VButtonTemplate vButtonOK;
        private VButtonTemplate vButtonCancel;

        /// <summary>
        /// Hauteur des photos choisie
        /// </summary>
        public float PhotoSize
        {
            get { return (float)vNumericUpDownHauteur.Value; }
        }

        public SetAdProperties(float PhotoSize)
        {
            InitializeComponent();
            // InitializeComponent must run first, because it sets the bounds; the clamp keeps the
            // assignment in range, so 0 becomes 1 and 800 becomes 500.
            vNumericUpDownHauteur.Value = Math.Max(vNumericUpDownHauteur.Minimum, Math.Min(vNumericUpDownHauteur.Maximum, (decimal)PhotoSize));
        }

        private void vButtonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.vLabelHauteur = new VLabel();
            this.vNumericUpDownHauteur = new VNumericUpDown();
            this.vButtonOK = new VButtonTemplate();
            this.vButtonCancel = new VButtonTemplate();
            ((System.ComponentModel.ISupportInitialize)(this.vNumericUpDownHauteur)).BeginInit();
            this.SuspendLayout();
            // vLabelHauteur
            this.vLabelHauteur.AutoSize = true;
            this.vLabelHauteur.Location = new System.Drawing.Point(12, 16);
            this.vLabelHauteur.Name = "vLabelHauteur";
            this.vLabelHauteur.Text = LoadPack.Translate("Hauteur des photos :");
            // vNumericUpDownHauteur
            this.vNumericUpDownHauteur.DecimalPlaces = 1;
            this.vNumericUpDownHauteur.Minimum = 1;
            this.vNumericUpDownHauteur.Maximum = 500;
            this.vNumericUpDownHauteur.Location = new System.Drawing.Point(140, 12);
            this.vNumericUpDownHauteur.Name = "vNumericUpDownHauteur";
            this.vNumericUpDownHauteur.Size = new System.Drawing.Size(80, 20);
            this.vNumericUpDownHauteur.TabIndex = 0;
            // vButtonOK
            this.vButtonOK.ButtonTemplate = VButtonTemplateType.OK;
            this.vButtonOK.Location = new System.Drawing.Point(40, 48);
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.Size = new System.Drawing.Size(90, 28);
            this.vButtonOK.TabIndex = 1;
            this.vButtonOK.Click += new EventHandler(this.vButtonOK_Click);
            // vButtonCancel
            this.vButtonCancel.ButtonTemplate = VButtonTemplateType.Cancel;
            this.vButtonCancel.Location = new System.Drawing.Point(136, 48);
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.Size = new System.Drawing.Size(90, 28);
            this.vButtonCancel.TabIndex = 2;
            this.vButtonCancel.Click += new EventHandler(this.vButtonCancel_Click);
            // SetAdProperties
            this.ClientSize = new System.Drawing.Size(240, 88);
            this.Controls.Add(this.vLabelHauteur);
            this.Controls.Add(this.vNumericUpDownHauteur);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vButtonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetAdProperties";
            this.Text = LoadPack.Translate("Propriétés de la colonne");
            ((System.ComponentModel.ISupportInitialize)(this.vNumericUpDownHauteur)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
