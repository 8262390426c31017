using ObnoTor;
using Listes;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;


namespace LanveTo.Saison
{
    partial class PopSaison 
    {
       #region Form
        /// <summary>
        /// Liste pour le parent est besoin de extérieurement.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public List<GrilleSaison> Liste
        {
            get
            {
                return browseRechercheRapide1.Liste;
            }
            set
            {
                browseRechercheRapide1.Liste = value;
                browseRechercheRapide1.GeneListeNonThread();
            }
        }

        /// <summary>Evénement de préselection</summary>
        [Category("PopGrilleNiveau"),
        Browsable(true),
        Description("Evénement de sélection")]
        public event EventHandler<EventArgsSaison> EvGrilleSaison = null;
        #endregion

        #region designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        #endregion
        private BrowseRechercheRapide browseRechercheRapide1;
        #region Initialize
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseRechercheRapide1 = new BrowseRechercheRapide();
            this.SuspendLayout();
            // 
            // browseRechercheRapide1
            // 
            this.browseRechercheRapide1.ActiveLecture = false;
            this.browseRechercheRapide1.AllowDrop = true;
            this.browseRechercheRapide1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseRechercheRapide1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseRechercheRapide1.BCreer = null;
            this.browseRechercheRapide1.BModifier = null;
            this.browseRechercheRapide1.BSelect = null;
            this.browseRechercheRapide1.BSupprimer = null;
            this.browseRechercheRapide1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseRechercheRapide1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseRechercheRapide1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseRechercheRapide1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseRechercheRapide1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseRechercheRapide1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseRechercheRapide1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseRechercheRapide1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseRechercheRapide1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseRechercheRapide1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseRechercheRapide1.Liste = null;
            this.browseRechercheRapide1.Location = new System.Drawing.Point(0, 0);
            this.browseRechercheRapide1.Name = "browseRechercheRapide1";
            this.browseRechercheRapide1.SelectNiveauTree = 0;
            this.browseRechercheRapide1.Size = new System.Drawing.Size(232, 162);
            this.browseRechercheRapide1.TabIndex = 0;
            this.browseRechercheRapide1.TailleHeader = 20;
            this.browseRechercheRapide1.Tailleligne = 18;
            this.browseRechercheRapide1.Text = "browseRechercheRapide1";
            this.browseRechercheRapide1.TreeColumn = null;
            this.browseRechercheRapide1.TypeFormSaisie = "";
            this.browseRechercheRapide1.Click += new System.EventHandler(this.browseRechercheRapide1_Click);
            // 
            // PopSaison
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(232, 162);
            this.ControlBox = false;
            this.Controls.Add(this.browseRechercheRapide1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PopGrilleNiveau";
            this.Opacity = 0.9D;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
