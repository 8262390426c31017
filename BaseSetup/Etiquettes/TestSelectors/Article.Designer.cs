using MelnoBex;
using System;
using System.Drawing;

namespace BaseSetup.Etiquettes.TestSelectors
{
    partial class Article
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Article));
            this.avCritmod1 = new AvTextBox.AvCritmod();
            this.vComboBox1 = new MelnoBex.VComboBox();
            this.vLabel2 = new MelnoBex.VLabel();
            this.SuspendLayout();
            // 
            // avCritmod1
            // 
            this.avCritmod1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avCritmod1.BackColor = System.Drawing.SystemColors.Control;
            this.avCritmod1.BaseModifier = "";
            this.avCritmod1.FormSize = new System.Drawing.Size(500, 300);
            this.avCritmod1.IgnoreRef = "";
            this.avCritmod1.Location = new System.Drawing.Point(93, 0);
            this.avCritmod1.Name = "avCritmod1";
            this.avCritmod1.PremierMembre = true;
            this.avCritmod1.RefInterne = "c.no_critmod";
            this.avCritmod1.Size = new System.Drawing.Size(138, 21);
            this.avCritmod1.SqlAddTable = "_view_critere AS _v";
            this.avCritmod1.SqlChampDeReference = "no_critmod";
            this.avCritmod1.TabIndex = 4;
            this.avCritmod1.Table = ((string)(resources.GetObject("avCritmod1.Table")));
            this.avCritmod1.Titre = "Sélection d\'un modèle et de ses critères";
            this.avCritmod1.DataValidated += new System.EventHandler(this.avCritmod1_DataValidated);
            // 
            // vComboBox1
            // 
            this.vComboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBox1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
            this.vComboBox1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBox1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.FormattingEnabled = true;
            this.vComboBox1.Location = new System.Drawing.Point(237, 0);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.Size = new System.Drawing.Size(83, 21);
            this.vComboBox1.TabIndex = 5;
            this.vComboBox1.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(9, 3);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(77, 13);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "A&rticle de test :";
            // 
            // Article
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.avCritmod1);
            this.Controls.Add(this.vComboBox1);
            this.Controls.Add(this.vLabel2);
            this.MaximumSize = new System.Drawing.Size(1000, 21);
            this.MinimumSize = new System.Drawing.Size(320, 21);
            this.Name = "Article";
            this.Size = new System.Drawing.Size(320, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private AvTextBox.AvCritmod avCritmod1;
        private MelnoBex.VComboBox vComboBox1;
        private MelnoBex.VLabel vLabel2;


    }
}
