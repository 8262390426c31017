using DesignProgress;
using ObnoTor;
using MelnoBex;
using TemplateObjet;

namespace TemplateRecord.Block
{
    partial class BlockSaisies
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockSaisies));
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.vSplitContainerBlockSaisies = new VSplitContainerMetro();
            this.vSeparator3 = new MelnoBex.VSeparator();
            this.vPanelBouton = new MelnoBex.VPanel();
            this.vEngSuivant = new VPicActionBouton();
            this.vEng = new VPicActionBouton();
            this.vSuivant = new VPicActionBouton();
            this.vAnnuler = new VPicActionBouton();
            this.vPanelAction = new VPanelMetro();
            this.vTitreAction = new VChoixBouton();
            this.vPanelOption = new VPanelMetro();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerBlockSaisies)).BeginInit();
            this.vSplitContainerBlockSaisies.Panel2.SuspendLayout();
            this.vSplitContainerBlockSaisies.SuspendLayout();
            this.vPanelBouton.SuspendLayout();
            this.vPanelAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // vSplitContainerBlockSaisies
            // 
            this.vSplitContainerBlockSaisies.Action = false;
            this.vSplitContainerBlockSaisies.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerBlockSaisies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainerBlockSaisies.Location = new System.Drawing.Point(200, 0);
            this.vSplitContainerBlockSaisies.Name = "vSplitContainerBlockSaisies";
            // 
            // vSplitContainerBlockSaisies.Panel1
            // 
            this.vSplitContainerBlockSaisies.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerBlockSaisies.Panel1.Padding = new System.Windows.Forms.Padding(6);
            this.vTooltip1.SetToolTip(this.vSplitContainerBlockSaisies.Panel1, "");
            this.vSplitContainerBlockSaisies.Panel1MinSize = 300;
            // 
            // vSplitContainerBlockSaisies.Panel2
            // 
            this.vSplitContainerBlockSaisies.Panel2.AutoScroll = true;
            this.vSplitContainerBlockSaisies.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerBlockSaisies.Panel2.Controls.Add(this.vSeparator3);
            this.vSplitContainerBlockSaisies.Panel2.Controls.Add(this.vPanelBouton);
            this.vSplitContainerBlockSaisies.Panel2.Padding = new System.Windows.Forms.Padding(3, 6, 6, 6);
            this.vTooltip1.SetToolTip(this.vSplitContainerBlockSaisies.Panel2, "");
            this.vSplitContainerBlockSaisies.SavOrientation = false;
            this.vSplitContainerBlockSaisies.Size = new System.Drawing.Size(501, 402);
            this.vSplitContainerBlockSaisies.SplitterDistance = 300;
            this.vSplitContainerBlockSaisies.TabIndex = 5;
            this.vSplitContainerBlockSaisies.TabStop = false;
            this.vTooltip1.SetToolTip(this.vSplitContainerBlockSaisies, "");
            // 
            // vSeparator3
            // 
            this.vSeparator3.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator3.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator3.Degrade = false;
            this.vSeparator3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vSeparator3.InverseColor = true;
            this.vSeparator3.Location = new System.Drawing.Point(3, 346);
            this.vSeparator3.Name = "vSeparator3";
            this.vSeparator3.Size = new System.Drawing.Size(188, 6);
            this.vSeparator3.TabIndex = 6;
            this.vSeparator3.TabStop = false;
            this.vTooltip1.SetToolTip(this.vSeparator3, "");
            // 
            // vPanelBouton
            // 
            this.vPanelBouton.Controls.Add(this.vEngSuivant);
            this.vPanelBouton.Controls.Add(this.vEng);
            this.vPanelBouton.Controls.Add(this.vSuivant);
            this.vPanelBouton.Controls.Add(this.vAnnuler);
            this.vPanelBouton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vPanelBouton.Location = new System.Drawing.Point(3, 352);
            this.vPanelBouton.Name = "vPanelBouton";
            this.vPanelBouton.Size = new System.Drawing.Size(188, 44);
            this.vPanelBouton.TabIndex = 5;
            this.vTooltip1.SetToolTip(this.vPanelBouton, "");
            // 
            // vEngSuivant
            // 
            this.vEngSuivant.Actif = false;
            this.vEngSuivant.Cliquable = true;
            this.vEngSuivant.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vEngSuivant.Dock = System.Windows.Forms.DockStyle.Right;
            this.vEngSuivant.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vEngSuivant.IconSize = 32;
            this.vEngSuivant.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vEngSuivant.ImageFromIconPack = "MetroEnregistrer";
            this.vEngSuivant.Location = new System.Drawing.Point(-477, 0);
            this.vEngSuivant.MultiLineLabel = true;
            this.vEngSuivant.Name = "vEngSuivant";
            this.vEngSuivant.OneLigne = true;
            this.vEngSuivant.Size = new System.Drawing.Size(257, 44);
            this.vEngSuivant.TabIndex = 4;
            this.vEngSuivant.Text = "&Enregistrer && Suivant";
            this.vEngSuivant.TitreInfo = "&Enregistrer && Suivant";
            this.vTooltip1.SetToolTip(this.vEngSuivant, "");
            this.vEngSuivant.UseVisualStyleBackColor = true;
            this.vEngSuivant.Visible = false;
            this.vEngSuivant.Click += new System.EventHandler(this.vEngSuivant_Click);
            // 
            // vEng
            // 
            this.vEng.Actif = false;
            this.vEng.Cliquable = true;
            this.vEng.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vEng.Dock = System.Windows.Forms.DockStyle.Right;
            this.vEng.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vEng.IconSize = 32;
            this.vEng.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vEng.ImageFromIconPack = "MetroEnregistrer";
            this.vEng.Location = new System.Drawing.Point(-220, 0);
            this.vEng.MultiLineLabel = true;
            this.vEng.Name = "vEng";
            this.vEng.OneLigne = true;
            this.vEng.Size = new System.Drawing.Size(160, 44);
            this.vEng.TabIndex = 1;
            this.vEng.Text = "&Enregistrer";
            this.vEng.TitreInfo = "&Enregistrer";
            this.vTooltip1.SetToolTip(this.vEng, "");
            this.vEng.UseVisualStyleBackColor = true;
            this.vEng.Visible = false;
            this.vEng.Click += new System.EventHandler(this.vEng_Click);
            // 
            // vSuivant
            // 
            this.vSuivant.Actif = false;
            this.vSuivant.Cliquable = true;
            this.vSuivant.Dock = System.Windows.Forms.DockStyle.Right;
            this.vSuivant.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vSuivant.IconSize = 32;
            this.vSuivant.Image = ((System.Drawing.Image)(resources.GetObject("vSuivant.Image")));
            this.vSuivant.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vSuivant.ImageFromIconPack = "MetroOperationSuivante";
            this.vSuivant.Location = new System.Drawing.Point(-60, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.OneLigne = true;
            this.vSuivant.Size = new System.Drawing.Size(126, 44);
            this.vSuivant.TabIndex = 2;
            this.vSuivant.Text = "&Suivant";
            this.vSuivant.TitreInfo = "&Suivant";
            this.vTooltip1.SetToolTip(this.vSuivant, "");
            this.vSuivant.UseVisualStyleBackColor = true;
            this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.Actif = false;
            this.vAnnuler.Cliquable = true;
            this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vAnnuler.Dock = System.Windows.Forms.DockStyle.Right;
            this.vAnnuler.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vAnnuler.IconSize = 32;
            this.vAnnuler.Image = ((System.Drawing.Image)(resources.GetObject("vAnnuler.Image")));
            this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "MetroFermer";
            this.vAnnuler.Location = new System.Drawing.Point(66, 0);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.OneLigne = true;
            this.vAnnuler.RedIcone = true;
            this.vAnnuler.Size = new System.Drawing.Size(122, 44);
            this.vAnnuler.TabIndex = 3;
            this.vAnnuler.Text = "&Fermer";
            this.vAnnuler.TitreInfo = "&Fermer";
            this.vTooltip1.SetToolTip(this.vAnnuler, "");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vPanelAction
            // 
            this.vPanelAction.Controls.Add(this.vTitreAction);
            this.vPanelAction.Controls.Add(this.vPanelOption);
            this.vPanelAction.Dock = System.Windows.Forms.DockStyle.Left;
            this.vPanelAction.Location = new System.Drawing.Point(0, 0);
            this.vPanelAction.MinimumSize = new System.Drawing.Size(200, 0);
            this.vPanelAction.Name = "vPanelAction";
            this.vPanelAction.Padding = new System.Windows.Forms.Padding(6);
            this.vPanelAction.Size = new System.Drawing.Size(200, 402);
            this.vPanelAction.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.vPanelAction, "");
            // 
            // vTitreAction
            // 
            this.vTitreAction.Actif = false;
            this.vTitreAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.vTitreAction.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vTitreAction.IconSize = 32;
            this.vTitreAction.ImageFromIconPack = null;
            this.vTitreAction.Location = new System.Drawing.Point(6, 6);
            this.vTitreAction.MultiLineLabel = true;
            this.vTitreAction.Name = "vTitreAction";
            this.vTitreAction.Size = new System.Drawing.Size(188, 12);
            this.vTitreAction.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.vTitreAction, "");
            this.vTitreAction.UseVisualStyleBackColor = true;
            // 
            // vPanelOption
            // 
            this.vPanelOption.AutoSize = true;
            this.vPanelOption.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vPanelOption.Location = new System.Drawing.Point(6, 396);
            this.vPanelOption.Name = "vPanelOption";
            this.vPanelOption.Size = new System.Drawing.Size(188, 0);
            this.vPanelOption.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vPanelOption, "");
            // 
            // BlockSaisies
            // 
            this.Controls.Add(this.vSplitContainerBlockSaisies);
            this.Controls.Add(this.vPanelAction);
            this.Name = "BlockSaisies";
            this.Size = new System.Drawing.Size(701, 402);
            this.vTooltip1.SetToolTip(this, "");
            this.Resize += new System.EventHandler(this.BlockSaisies_Resize);
            this.vSplitContainerBlockSaisies.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainerBlockSaisies)).EndInit();
            this.vSplitContainerBlockSaisies.ResumeLayout(false);
            this.vPanelBouton.ResumeLayout(false);
            this.vPanelAction.ResumeLayout(false);
            this.vPanelAction.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VPanelMetro vPanelAction;
        private MelnoBex.VTooltip vTooltip1;
        private VSplitContainerMetro vSplitContainerBlockSaisies;
        private VPicActionBouton vEng;
        private VPicActionBouton vSuivant;
        private VPicActionBouton vAnnuler;
        private MelnoBex.VSeparator vSeparator3;
        private VPanelMetro vPanelOption;
        private VChoixBouton vTitreAction;
        private VPicActionBouton vEngSuivant;
        internal MelnoBex.VPanel vPanelBouton;
    }
}
