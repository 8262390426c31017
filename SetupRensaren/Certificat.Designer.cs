namespace SetupRensaren
{
    partial class Certificat
    {
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.RadioButton radioButtonExistCertif;
        private System.Windows.Forms.RadioButton radioButtonNewCertif;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.Button buttonSelectCertif;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label labelCertif;
        private System.Windows.Forms.Label labelNewCertif;
        private System.Windows.Forms.Label labelExistCertif;
        private System.Windows.Forms.Label labelIntro;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.radioButtonNewCertif = new System.Windows.Forms.RadioButton();
            this.radioButtonExistCertif = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCertif = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.buttonSelectCertif = new System.Windows.Forms.Button();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.labelNewCertif = new System.Windows.Forms.Label();
            this.labelExistCertif = new System.Windows.Forms.Label();
            this.labelIntro = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.labelIntro);
            this.panelLeft.Controls.Add(this.labelExistCertif);
            this.panelLeft.Controls.Add(this.labelNewCertif);
            this.panelLeft.Controls.Add(this.groupBox1);
            this.panelLeft.Controls.Add(this.labelTitle);
            this.panelLeft.Controls.Add(this.radioButtonNewCertif);
            this.panelLeft.Controls.Add(this.radioButtonExistCertif);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBox);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(328, 21);
            this.labelTitle.TabIndex = 7;
            this.labelTitle.Text = "Gestion des certificats";
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(323, 304);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            // 
            // radioButtonNewCertif
            // 
            this.radioButtonNewCertif.AutoSize = true;
            this.radioButtonNewCertif.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonNewCertif.Location = new System.Drawing.Point(24, 76);
            this.radioButtonNewCertif.Name = "radioButtonNewCertif";
            this.radioButtonNewCertif.Size = new System.Drawing.Size(195, 17);
            this.radioButtonNewCertif.TabIndex = 8;
            this.radioButtonNewCertif.Text = "Générer un nouveau certificat";
            this.radioButtonNewCertif.UseVisualStyleBackColor = true;
            this.radioButtonNewCertif.CheckedChanged += new System.EventHandler(this.radioButtonNewCertif_CheckedChanged);
            // 
            // radioButtonExistCertif
            // 
            this.radioButtonExistCertif.AutoSize = true;
            this.radioButtonExistCertif.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonExistCertif.Location = new System.Drawing.Point(24, 131);
            this.radioButtonExistCertif.Name = "radioButtonExistCertif";
            this.radioButtonExistCertif.Size = new System.Drawing.Size(223, 17);
            this.radioButtonExistCertif.TabIndex = 9;
            this.radioButtonExistCertif.Text = "Installer un certificat X509 existant";
            this.radioButtonExistCertif.UseVisualStyleBackColor = true;
            this.radioButtonExistCertif.CheckedChanged += new System.EventHandler(this.radioButtonExistCertif_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelCertif);
            this.groupBox1.Controls.Add(this.labelPath);
            this.groupBox1.Controls.Add(this.buttonSelectCertif);
            this.groupBox1.Controls.Add(this.textBoxPath);
            this.groupBox1.Location = new System.Drawing.Point(45, 202);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(288, 50);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sélectionner un certificat";
            // 
            // labelCertif
            // 
            this.labelCertif.Location = new System.Drawing.Point(6, 47);
            this.labelCertif.Name = "labelCertif";
            this.labelCertif.Size = new System.Drawing.Size(276, 36);
            this.labelCertif.TabIndex = 13;
            this.labelCertif.Text = "Ce certificat a été émis par [PAR] pour [POUR].";
            this.labelCertif.Visible = false;
            this.labelCertif.VisibleChanged += new System.EventHandler(this.labelCertif_VisibleChanged);
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(6, 24);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(54, 13);
            this.labelPath.TabIndex = 12;
            this.labelPath.Text = "Certificat :";
            // 
            // buttonSelectCertif
            // 
            this.buttonSelectCertif.Location = new System.Drawing.Point(207, 19);
            this.buttonSelectCertif.Name = "buttonSelectCertif";
            this.buttonSelectCertif.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectCertif.TabIndex = 11;
            this.buttonSelectCertif.Text = "Sélectionner";
            this.buttonSelectCertif.UseVisualStyleBackColor = true;
            this.buttonSelectCertif.Click += new System.EventHandler(this.buttonSelectCertif_Click);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(66, 21);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            this.textBoxPath.Size = new System.Drawing.Size(135, 20);
            this.textBoxPath.TabIndex = 10;
            this.textBoxPath.TextChanged += new System.EventHandler(this.textBoxPath_TextChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Certificats |*.crt;*.cert;*.p12;*.pem";
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // labelNewCertif
            // 
            this.labelNewCertif.Location = new System.Drawing.Point(42, 96);
            this.labelNewCertif.Name = "labelNewCertif";
            this.labelNewCertif.Size = new System.Drawing.Size(294, 30);
            this.labelNewCertif.TabIndex = 11;
            this.labelNewCertif.Text = "Choisissez cette option si vous n'avez pas de certificat ou que vous ne savez pas ce qu'est un X509.";
            // 
            // labelExistCertif
            // 
            this.labelExistCertif.Location = new System.Drawing.Point(42, 154);
            this.labelExistCertif.Name = "labelExistCertif";
            this.labelExistCertif.Size = new System.Drawing.Size(294, 41);
            this.labelExistCertif.TabIndex = 12;
            this.labelExistCertif.Text = "Si votre administrateur vous a communiqué un certificat pour authentifier le service que vous êtes en train d'installer , veuillez le sélectionner.";
            // 
            // labelIntro
            // 
            this.labelIntro.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelIntro.Location = new System.Drawing.Point(21, 27);
            this.labelIntro.Name = "labelIntro";
            this.labelIntro.Size = new System.Drawing.Size(294, 41);
            this.labelIntro.TabIndex = 13;
            this.labelIntro.Text = "Pour poursuivre l'installation, vous devez assigner à votre service de réplication un certificat X509 qui sera nécessaire pour assurer une politique de sécurité appropriée.";
            // 
            // Certificat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Certificat";
            this.Load += new System.EventHandler(this.Certificat_Load);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
