namespace CronDesigner.CronTabConfControls
{
    partial class ArgsMessageConf
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabel1 = new MelnoBex.VLabel();
            this.vTextBox1 = new MelnoBex.VTextBox();
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(14, 51);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(123, 13);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "Message à &transmettre : ";
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // vTextBox1
            // 
            this.vTextBox1.AcceptsReturn = true;
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(17, 69);
            this.vTextBox1.MaxLength = 128;
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(330, 138);
            this.vTextBox1.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vTextBox1, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(17, 18);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(336, 17);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Propager le &message à tout le système";
            this.vTooltip1.SetToolTip(this.vCheckBox1, "Lorsque cette option est cochée, le service va joindre les autres services connect" +
                    "és pour propager le message à tous les connectés du système");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // ArgsMessageConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vCheckBox1);
            this.Controls.Add(this.vTextBox1);
            this.Controls.Add(this.vLabel1);
            this.Name = "ArgsMessageConf";
            this.Size = new System.Drawing.Size(365, 226);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VTextBox vTextBox1;
        private MelnoBex.VCheckBox vCheckBox1;
        private MelnoBex.VTooltip vTooltip1;
    }
}
