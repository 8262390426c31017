using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using MelnoBex;
using Listes;

namespace AvControl
{
    partial class AvTreeSelect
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
            this.vButtonTree = new MelnoBex.VButtonComboBox();
            this.SuspendLayout();
            //
            // vButtonTree
            //
            this.vButtonTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vButtonTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonTree.Location = new System.Drawing.Point(0, 0);
            this.vButtonTree.MultiLineLabel = true;
            this.vButtonTree.Name = "vButtonTree";
            this.vButtonTree.Size = new System.Drawing.Size(21, 21);
            this.vButtonTree.TabIndex = 3;
            this.vButtonTree.TabStop = false;
            this.vButtonTree.Click += new System.EventHandler(this.vButtonTree_Click);
            //
            // AvTreeSorter
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonTree);
            this.Name = "AvTreeSorter";
            this.Size = new System.Drawing.Size(21, 21);
            this.ResumeLayout(false);
        }

        #endregion

        private VButtonComboBox vButtonTree;
    }
}
