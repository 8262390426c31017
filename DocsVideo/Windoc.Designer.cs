namespace DocsVideo
{
    partial class Windoc
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Windoc));
            this.vTextBoxKeyword = new MelnoBex.VTextBox();
            this.vTreeView1 = new MelnoBex.VTreeView();
            this.vButtonOk = new MelnoBex.VButton();
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            this.vButtonTemplate1 = new MelnoBex.Templates.VButtonTemplate();
            this.vLabelNomVid1 = new MelnoBex.VLabel();
            this.vLabelNomVid2 = new MelnoBex.VLabel();
            this.vLabelDesc1 = new MelnoBex.VLabel();
            this.vLabelDesc2 = new MelnoBex.VLabel();
            this.vLabelDuree2 = new MelnoBex.VLabel();
            this.vLabelDuree1 = new MelnoBex.VLabel();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vLabelNiveau2 = new MelnoBex.VLabel();
            this.vLabelNiveau1 = new MelnoBex.VLabel();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.vLabelListe = new MelnoBex.VLabel();
            this.vPanelWaiter1 = new DesignProgress.VPanelWaiter();
            this.vLabelVideoUpdate = new MelnoBex.VLabel();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.vGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vTextBoxKeyword
            // 
            this.vTextBoxKeyword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxKeyword.ForceColor = false;
            this.vTextBoxKeyword.Location = new System.Drawing.Point(8, 3);
            this.vTextBoxKeyword.Name = "vTextBoxKeyword";
            this.vTextBoxKeyword.Size = new System.Drawing.Size(214, 20);
            this.vTextBoxKeyword.SupportTransparency = false;
            this.vTextBoxKeyword.TabIndex = 0;
            this.vTextBoxKeyword.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxKeyword, "");
            // 
            // vTreeView1
            // 
            this.vTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTreeView1.Location = new System.Drawing.Point(8, 51);
            this.vTreeView1.Name = "vTreeView1";
            this.vTreeView1.Size = new System.Drawing.Size(296, 422);
            this.vTreeView1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTreeView1, "");
            this.vTreeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.vTreeView1_AfterSelect);
            // 
            // vButtonOk
            // 
            this.vButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonOk.IconSize = 32;
            this.vButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonOk.ImageFromIconPack = "filtre";
            this.vButtonOk.Location = new System.Drawing.Point(228, 0);
            this.vButtonOk.MultiLineLabel = true;
            this.vButtonOk.Name = "vButtonOk";
            this.vButtonOk.Size = new System.Drawing.Size(77, 23);
            this.vButtonOk.TabIndex = 1;
            this.vButtonOk.Text = "Chercher";
            this.vToolTip.SetToolTip(this.vButtonOk, "");
            this.vButtonOk.UseVisualStyleBackColor = true;
            this.vButtonOk.Click += new System.EventHandler(this.vButtonOk_Click);
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(9, 119);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(640, 348);
            this.axWindowsMediaPlayer1.TabIndex = 7;
            this.vToolTip.SetToolTip(this.axWindowsMediaPlayer1, "");
            this.axWindowsMediaPlayer1.Visible = false;
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplate1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonTemplate1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplate1.IconSize = 32;
            this.vButtonTemplate1.Image = null;
            this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplate1.ImageFromIconPack = "Fermer";
            this.vButtonTemplate1.Location = new System.Drawing.Point(903, 491);
            this.vButtonTemplate1.MultiLineLabel = true;
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplate1.TabIndex = 1;
            this.vButtonTemplate1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Ferme la fenêtre");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vLabelNomVid1
            // 
            this.vLabelNomVid1.AutoSize = true;
            this.vLabelNomVid1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNomVid1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNomVid1.Location = new System.Drawing.Point(6, 22);
            this.vLabelNomVid1.Name = "vLabelNomVid1";
            this.vLabelNomVid1.Size = new System.Drawing.Size(40, 13);
            this.vLabelNomVid1.TabIndex = 9;
            this.vLabelNomVid1.Text = "Video :";
            this.vToolTip.SetToolTip(this.vLabelNomVid1, "");
            // 
            // vLabelNomVid2
            // 
            this.vLabelNomVid2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelNomVid2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNomVid2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabelNomVid2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNomVid2.Location = new System.Drawing.Point(63, 22);
            this.vLabelNomVid2.Name = "vLabelNomVid2";
            this.vLabelNomVid2.Size = new System.Drawing.Size(434, 13);
            this.vLabelNomVid2.TabIndex = 10;
            this.vLabelNomVid2.Text = "-";
            this.vToolTip.SetToolTip(this.vLabelNomVid2, "");
            // 
            // vLabelDesc1
            // 
            this.vLabelDesc1.AutoSize = true;
            this.vLabelDesc1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDesc1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDesc1.Location = new System.Drawing.Point(6, 68);
            this.vLabelDesc1.Name = "vLabelDesc1";
            this.vLabelDesc1.Size = new System.Drawing.Size(66, 13);
            this.vLabelDesc1.TabIndex = 11;
            this.vLabelDesc1.Text = "Description :";
            this.vToolTip.SetToolTip(this.vLabelDesc1, "");
            // 
            // vLabelDesc2
            // 
            this.vLabelDesc2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDesc2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDesc2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDesc2.Location = new System.Drawing.Point(78, 68);
            this.vLabelDesc2.Name = "vLabelDesc2";
            this.vLabelDesc2.Size = new System.Drawing.Size(571, 48);
            this.vLabelDesc2.TabIndex = 12;
            this.vLabelDesc2.Text = "-";
            this.vToolTip.SetToolTip(this.vLabelDesc2, "");
            // 
            // vLabelDuree2
            // 
            this.vLabelDuree2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDuree2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDuree2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDuree2.Location = new System.Drawing.Point(563, 22);
            this.vLabelDuree2.Name = "vLabelDuree2";
            this.vLabelDuree2.Size = new System.Drawing.Size(86, 13);
            this.vLabelDuree2.TabIndex = 14;
            this.vLabelDuree2.Text = "-";
            this.vToolTip.SetToolTip(this.vLabelDuree2, "");
            // 
            // vLabelDuree1
            // 
            this.vLabelDuree1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDuree1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDuree1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDuree1.Location = new System.Drawing.Point(503, 22);
            this.vLabelDuree1.Name = "vLabelDuree1";
            this.vLabelDuree1.Size = new System.Drawing.Size(54, 13);
            this.vLabelDuree1.TabIndex = 13;
            this.vLabelDuree1.Text = "Durée :";
            this.vToolTip.SetToolTip(this.vLabelDuree1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabelDesc2);
            this.vGroupBox1.Controls.Add(this.vLabelNiveau2);
            this.vGroupBox1.Controls.Add(this.vLabelNiveau1);
            this.vGroupBox1.Controls.Add(this.vLabelNomVid1);
            this.vGroupBox1.Controls.Add(this.axWindowsMediaPlayer1);
            this.vGroupBox1.Controls.Add(this.vLabelNomVid2);
            this.vGroupBox1.Controls.Add(this.vLabelDuree2);
            this.vGroupBox1.Controls.Add(this.vLabelDesc1);
            this.vGroupBox1.Controls.Add(this.vLabelDuree1);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Enabled = false;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(655, 473);
            this.vGroupBox1.TabIndex = 17;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Vidéo sélectionnée";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vLabelNiveau2
            // 
            this.vLabelNiveau2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNiveau2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNiveau2.Location = new System.Drawing.Point(66, 41);
            this.vLabelNiveau2.Name = "vLabelNiveau2";
            this.vLabelNiveau2.Size = new System.Drawing.Size(185, 13);
            this.vLabelNiveau2.TabIndex = 18;
            this.vLabelNiveau2.Text = "-";
            this.vToolTip.SetToolTip(this.vLabelNiveau2, "");
            // 
            // vLabelNiveau1
            // 
            this.vLabelNiveau1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNiveau1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNiveau1.Location = new System.Drawing.Point(6, 41);
            this.vLabelNiveau1.Name = "vLabelNiveau1";
            this.vLabelNiveau1.Size = new System.Drawing.Size(54, 13);
            this.vLabelNiveau1.TabIndex = 17;
            this.vLabelNiveau1.Text = "Niveau :";
            this.vToolTip.SetToolTip(this.vLabelNiveau1, "");
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vLabelListe);
            this.vSplitContainer1.Panel1.Controls.Add(this.vTextBoxKeyword);
            this.vSplitContainer1.Panel1.Controls.Add(this.vTreeView1);
            this.vSplitContainer1.Panel1.Controls.Add(this.vButtonOk);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBox1);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(966, 473);
            this.vSplitContainer1.SplitterDistance = 307;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vLabelListe
            // 
            this.vLabelListe.AutoSize = true;
            this.vLabelListe.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelListe.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelListe.Location = new System.Drawing.Point(5, 33);
            this.vLabelListe.Name = "vLabelListe";
            this.vLabelListe.Size = new System.Drawing.Size(133, 13);
            this.vLabelListe.TabIndex = 2;
            this.vLabelListe.Text = "Liste des vidéos trouvées :";
            this.vToolTip.SetToolTip(this.vLabelListe, "");
            // 
            // vPanelWaiter1
            // 
            this.vPanelWaiter1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vPanelWaiter1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelWaiter1.Location = new System.Drawing.Point(12, 491);
            this.vPanelWaiter1.Name = "vPanelWaiter1";
            this.vPanelWaiter1.ShowProgress = true;
            this.vPanelWaiter1.Size = new System.Drawing.Size(30, 23);
            this.vPanelWaiter1.TabIndex = 2;
            this.vPanelWaiter1.Title = "";
            this.vToolTip.SetToolTip(this.vPanelWaiter1, "");
            // 
            // vLabelVideoUpdate
            // 
            this.vLabelVideoUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabelVideoUpdate.AutoSize = true;
            this.vLabelVideoUpdate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelVideoUpdate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelVideoUpdate.Location = new System.Drawing.Point(48, 496);
            this.vLabelVideoUpdate.Name = "vLabelVideoUpdate";
            this.vLabelVideoUpdate.Size = new System.Drawing.Size(224, 13);
            this.vLabelVideoUpdate.TabIndex = 3;
            this.vLabelVideoUpdate.Text = "Recherche des dernières vidéos disponibles...";
            this.vToolTip.SetToolTip(this.vLabelVideoUpdate, "");
            // 
            // Windoc
            // 
            this.AcceptButton = this.vButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(990, 526);
            this.Controls.Add(this.vLabelVideoUpdate);
            this.Controls.Add(this.vPanelWaiter1);
            this.Controls.Add(this.vSplitContainer1);
            this.Controls.Add(this.vButtonTemplate1);
            this.Name = "Windoc";
            this.Text = "Documentation videos";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel1.PerformLayout();
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DesignProgress.VPanelWaiter vPanelWaiter1;
        private MelnoBex.VTextBox vTextBoxKeyword;
        private MelnoBex.VTreeView vTreeView1;
        private MelnoBex.VButton vButtonOk;
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplate1;
        private MelnoBex.VLabel vLabelNomVid1;
        private MelnoBex.VLabel vLabelNomVid2;
        private MelnoBex.VLabel vLabelDesc1;
        private MelnoBex.VLabel vLabelDesc2;
        private MelnoBex.VLabel vLabelDuree2;
        private MelnoBex.VLabel vLabelDuree1;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.VLabel vLabelNiveau2;
        private MelnoBex.VLabel vLabelNiveau1;
        private MelnoBex.VSplitContainer vSplitContainer1;
        private MelnoBex.VLabel vLabelListe;
        private MelnoBex.VLabel vLabelVideoUpdate;


    }
}
