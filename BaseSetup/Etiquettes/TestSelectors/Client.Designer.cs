using MelnoBex;
using AvTextBox;
using System;
using System.Drawing;

namespace BaseSetup.Etiquettes.TestSelectors
{
    partial class Client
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
            this.vLabel2 = new MelnoBex.VLabel();
            this.avRechFile1 = new AvTextBox.AvRechFile();
            this.SuspendLayout();
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(9, 3);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(74, 13);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "C&lient de test :";
            // 
            // avRechFile1
            // 
            this.avRechFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFile1.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile1.IgnoreRef = "";
            this.avRechFile1.Location = new System.Drawing.Point(89, 0);
            this.avRechFile1.Name = "avRechFile1";
            this.avRechFile1.Size = new System.Drawing.Size(231, 21);
            this.avRechFile1.TabIndex = 4;
            this.avRechFile1.TableToUse = AvTextBox.AvRechFile.table.Membre;
            this.avRechFile1.Titre = "";
            this.avRechFile1.DataValidated += new System.EventHandler(this.avRechFile1_DataValidated);
            // 
            // Client
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.avRechFile1);
            this.Controls.Add(this.vLabel2);
            this.MaximumSize = new System.Drawing.Size(1000, 21);
            this.MinimumSize = new System.Drawing.Size(320, 21);
            this.Name = "Client";
            this.Size = new System.Drawing.Size(320, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private MelnoBex.VLabel vLabel2;
        private AvTextBox.AvRechFile avRechFile1;

    }
}
