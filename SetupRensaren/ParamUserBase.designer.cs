namespace SetupRensaren
{
    partial class ParamUserBase
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.PictureBox pictureBox;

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
            this.labelTitle = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelIntro = new System.Windows.Forms.Label();
            this.groupBoxRW = new System.Windows.Forms.GroupBox();
            this.radioButtonRWExistNot = new System.Windows.Forms.RadioButton();
            this.radioButtonRWExist = new System.Windows.Forms.RadioButton();
            this.labelRWPassword = new System.Windows.Forms.Label();
            this.labelRWNom = new System.Windows.Forms.Label();
            this.textBoxRWPassword = new System.Windows.Forms.TextBox();
            this.textBoxRWNom = new System.Windows.Forms.TextBox();
            this.groupBoxR = new System.Windows.Forms.GroupBox();
            this.radioButtonRExistNot = new System.Windows.Forms.RadioButton();
            this.radioButtonRExist = new System.Windows.Forms.RadioButton();
            this.labelRPassword = new System.Windows.Forms.Label();
            this.labelRNom = new System.Windows.Forms.Label();
            this.textBoxRPassword = new System.Windows.Forms.TextBox();
            this.textBoxRNom = new System.Windows.Forms.TextBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.groupBoxRW.SuspendLayout();
            this.groupBoxR.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxR);
            this.panelLeft.Controls.Add(this.groupBoxRW);
            this.panelLeft.Controls.Add(this.labelIntro);
            this.panelLeft.Controls.Add(this.labelTitle);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBox);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelTitle.Location = new System.Drawing.Point(12, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(328, 21);
            this.labelTitle.TabIndex = 7;
            this.labelTitle.Text = "Paramétrage des utilisateurs";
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
            // labelIntro
            // 
            this.labelIntro.Location = new System.Drawing.Point(21, 31);
            this.labelIntro.Name = "labelIntro";
            this.labelIntro.Size = new System.Drawing.Size(316, 60);
            this.labelIntro.TabIndex = 9;
            this.labelIntro.Text = "Première étape de votre installation, vous pouvez paramétrer les utilisateurs qui" +
                " seront utilisés par Rensaren pour se connecter à la base de données.";
            // 
            // groupBoxRW
            // 
            this.groupBoxRW.Controls.Add(this.radioButtonRWExistNot);
            this.groupBoxRW.Controls.Add(this.radioButtonRWExist);
            this.groupBoxRW.Controls.Add(this.labelRWPassword);
            this.groupBoxRW.Controls.Add(this.labelRWNom);
            this.groupBoxRW.Controls.Add(this.textBoxRWPassword);
            this.groupBoxRW.Controls.Add(this.textBoxRWNom);
            this.groupBoxRW.Location = new System.Drawing.Point(24, 94);
            this.groupBoxRW.Name = "groupBoxRW";
            this.groupBoxRW.Size = new System.Drawing.Size(313, 95);
            this.groupBoxRW.TabIndex = 0;
            this.groupBoxRW.TabStop = false;
            this.groupBoxRW.Text = "Utilisateur en lecture écriture";
            // 
            // radioButtonRWExistNot
            // 
            this.radioButtonRWExistNot.AutoSize = true;
            this.radioButtonRWExistNot.Location = new System.Drawing.Point(6, 67);
            this.radioButtonRWExistNot.Name = "radioButtonRWExistNot";
            this.radioButtonRWExistNot.Size = new System.Drawing.Size(250, 17);
            this.radioButtonRWExistNot.TabIndex = 3;
            this.radioButtonRWExistNot.TabStop = true;
            this.radioButtonRWExistNot.Text = "Cet utilisateur n\'existe pas et je souhaite le créer";
            this.radioButtonRWExistNot.UseVisualStyleBackColor = true;
            this.radioButtonRWExistNot.CheckedChanged += new System.EventHandler(this.radioButtonRWExistNot_CheckedChanged);
            // 
            // radioButtonRWExist
            // 
            this.radioButtonRWExist.AutoSize = true;
            this.radioButtonRWExist.Location = new System.Drawing.Point(6, 19);
            this.radioButtonRWExist.Name = "radioButtonRWExist";
            this.radioButtonRWExist.Size = new System.Drawing.Size(118, 17);
            this.radioButtonRWExist.TabIndex = 0;
            this.radioButtonRWExist.TabStop = true;
            this.radioButtonRWExist.Text = "Cet utilisateur existe";
            this.radioButtonRWExist.UseVisualStyleBackColor = true;
            this.radioButtonRWExist.CheckedChanged += new System.EventHandler(this.radioButtonRWExist_CheckedChanged);
            // 
            // labelRWPassword
            // 
            this.labelRWPassword.AutoSize = true;
            this.labelRWPassword.Enabled = false;
            this.labelRWPassword.Location = new System.Drawing.Point(150, 44);
            this.labelRWPassword.Name = "labelRWPassword";
            this.labelRWPassword.Size = new System.Drawing.Size(71, 13);
            this.labelRWPassword.TabIndex = 4;
            this.labelRWPassword.Text = "Mot de passe";
            // 
            // labelRWNom
            // 
            this.labelRWNom.AutoSize = true;
            this.labelRWNom.Enabled = false;
            this.labelRWNom.Location = new System.Drawing.Point(22, 44);
            this.labelRWNom.Name = "labelRWNom";
            this.labelRWNom.Size = new System.Drawing.Size(29, 13);
            this.labelRWNom.TabIndex = 3;
            this.labelRWNom.Text = "Nom";
            // 
            // textBoxRWPassword
            // 
            this.textBoxRWPassword.Enabled = false;
            this.textBoxRWPassword.Location = new System.Drawing.Point(227, 41);
            this.textBoxRWPassword.Name = "textBoxRWPassword";
            this.textBoxRWPassword.Size = new System.Drawing.Size(80, 20);
            this.textBoxRWPassword.TabIndex = 2;
            // 
            // textBoxRWNom
            // 
            this.textBoxRWNom.Enabled = false;
            this.textBoxRWNom.Location = new System.Drawing.Point(57, 41);
            this.textBoxRWNom.Name = "textBoxRWNom";
            this.textBoxRWNom.Size = new System.Drawing.Size(87, 20);
            this.textBoxRWNom.TabIndex = 1;
            // 
            // groupBoxR
            // 
            this.groupBoxR.Controls.Add(this.radioButtonRExistNot);
            this.groupBoxR.Controls.Add(this.radioButtonRExist);
            this.groupBoxR.Controls.Add(this.labelRPassword);
            this.groupBoxR.Controls.Add(this.labelRNom);
            this.groupBoxR.Controls.Add(this.textBoxRPassword);
            this.groupBoxR.Controls.Add(this.textBoxRNom);
            this.groupBoxR.Location = new System.Drawing.Point(24, 195);
            this.groupBoxR.Name = "groupBoxR";
            this.groupBoxR.Size = new System.Drawing.Size(313, 95);
            this.groupBoxR.TabIndex = 1;
            this.groupBoxR.TabStop = false;
            this.groupBoxR.Text = "Utilisateur en lecture";
            // 
            // radioButtonRExistNot
            // 
            this.radioButtonRExistNot.AutoSize = true;
            this.radioButtonRExistNot.Location = new System.Drawing.Point(6, 67);
            this.radioButtonRExistNot.Name = "radioButtonRExistNot";
            this.radioButtonRExistNot.Size = new System.Drawing.Size(250, 17);
            this.radioButtonRExistNot.TabIndex = 3;
            this.radioButtonRExistNot.TabStop = true;
            this.radioButtonRExistNot.Text = "Cet utilisateur n\'existe pas et je souhaite le créer";
            this.radioButtonRExistNot.UseVisualStyleBackColor = true;
            this.radioButtonRExistNot.CheckedChanged += new System.EventHandler(this.radioButtonRExistNot_CheckedChanged);
            // 
            // radioButtonRExist
            // 
            this.radioButtonRExist.AutoSize = true;
            this.radioButtonRExist.Location = new System.Drawing.Point(6, 19);
            this.radioButtonRExist.Name = "radioButtonRExist";
            this.radioButtonRExist.Size = new System.Drawing.Size(118, 17);
            this.radioButtonRExist.TabIndex = 0;
            this.radioButtonRExist.TabStop = true;
            this.radioButtonRExist.Text = "Cet utilisateur existe";
            this.radioButtonRExist.UseVisualStyleBackColor = true;
            this.radioButtonRExist.CheckedChanged += new System.EventHandler(this.radioButtonRExist_CheckedChanged);
            // 
            // labelRPassword
            // 
            this.labelRPassword.AutoSize = true;
            this.labelRPassword.Enabled = false;
            this.labelRPassword.Location = new System.Drawing.Point(150, 44);
            this.labelRPassword.Name = "labelRPassword";
            this.labelRPassword.Size = new System.Drawing.Size(71, 13);
            this.labelRPassword.TabIndex = 4;
            this.labelRPassword.Text = "Mot de passe";
            // 
            // labelRNom
            // 
            this.labelRNom.AutoSize = true;
            this.labelRNom.Enabled = false;
            this.labelRNom.Location = new System.Drawing.Point(22, 44);
            this.labelRNom.Name = "labelRNom";
            this.labelRNom.Size = new System.Drawing.Size(29, 13);
            this.labelRNom.TabIndex = 3;
            this.labelRNom.Text = "Nom";
            // 
            // textBoxRPassword
            // 
            this.textBoxRPassword.Enabled = false;
            this.textBoxRPassword.Location = new System.Drawing.Point(227, 41);
            this.textBoxRPassword.Name = "textBoxRPassword";
            this.textBoxRPassword.Size = new System.Drawing.Size(80, 20);
            this.textBoxRPassword.TabIndex = 2;
            // 
            // textBoxRNom
            // 
            this.textBoxRNom.Enabled = false;
            this.textBoxRNom.Location = new System.Drawing.Point(57, 41);
            this.textBoxRNom.Name = "textBoxRNom";
            this.textBoxRNom.Size = new System.Drawing.Size(87, 20);
            this.textBoxRNom.TabIndex = 1;
            // 
            // ParamUserBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "ParamUserBase";
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.groupBoxRW.ResumeLayout(false);
            this.groupBoxRW.PerformLayout();
            this.groupBoxR.ResumeLayout(false);
            this.groupBoxR.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelIntro;
        private System.Windows.Forms.GroupBox groupBoxRW;
        private System.Windows.Forms.TextBox textBoxRWPassword;
        private System.Windows.Forms.TextBox textBoxRWNom;
        private System.Windows.Forms.GroupBox groupBoxR;
        private System.Windows.Forms.RadioButton radioButtonRExistNot;
        private System.Windows.Forms.RadioButton radioButtonRExist;
        private System.Windows.Forms.Label labelRPassword;
        private System.Windows.Forms.Label labelRNom;
        private System.Windows.Forms.TextBox textBoxRPassword;
        private System.Windows.Forms.TextBox textBoxRNom;
        private System.Windows.Forms.RadioButton radioButtonRWExistNot;
        private System.Windows.Forms.RadioButton radioButtonRWExist;
        private System.Windows.Forms.Label labelRWPassword;
        private System.Windows.Forms.Label labelRWNom;
    }
}
