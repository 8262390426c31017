namespace Referencier.Utilitaires
{
    partial class ArgsPhotoParDossier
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

        private void InitializeComponent()
        {
            this.vLabel1 = new MelnoBex.VLabel();
            this.vNameFiles = new MelnoBex.VTextBox();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vFormeNom = new MelnoBex.VTextBox();
            this.ftpConfigurator1 = new CronDesigner.LocalControls.FTPConfigurator();
            this.vSupFile = new MelnoBex.VCheckBox();
            this.vModifier = new MelnoBex.VCheckBox();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(3, 3);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(155, 21);
            this.vLabel1.Text = "Fichiers à importer";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNameFiles
            // 
            this.vNameFiles.Location = new System.Drawing.Point(164, 3);
            this.vNameFiles.Name = "vNameFiles";
            this.vNameFiles.Size = new System.Drawing.Size(228, 20);
            this.vNameFiles.TabIndex = 0;
            // 
            // vLabel2
            // 
            this.vLabel2.Location = new System.Drawing.Point(3, 29);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(155, 21);
            this.vLabel2.Text = "Forme du nom des photos";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vFormeNom
            // 
            this.vFormeNom.Location = new System.Drawing.Point(164, 29);
            this.vFormeNom.Name = "vFormeNom";
            this.vFormeNom.Size = new System.Drawing.Size(228, 20);
            this.vFormeNom.TabIndex = 1;
            // 
            // ftpConfigurator1
            // 
            this.ftpConfigurator1.Location = new System.Drawing.Point(0, 55);
            this.ftpConfigurator1.Name = "ftpConfigurator1";
            this.ftpConfigurator1.Size = new System.Drawing.Size(392, 144);
            this.ftpConfigurator1.TabIndex = 2;
            // 
            // vSupFile
            // 
            this.vSupFile.Location = new System.Drawing.Point(3, 205);
            this.vSupFile.Name = "vSupFile";
            this.vSupFile.Size = new System.Drawing.Size(389, 21);
            this.vSupFile.TabIndex = 3;
            this.vSupFile.Text = "Supprimer les fichiers du serveur";
            // 
            // vModifier
            // 
            this.vModifier.Location = new System.Drawing.Point(3, 232);
            this.vModifier.Name = "vModifier";
            this.vModifier.Size = new System.Drawing.Size(389, 21);
            this.vModifier.TabIndex = 4;
            this.vModifier.Text = "Remplacer les photos modifiées";
            // 
            // ArgsPhotoParDossier
            // 
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vNameFiles);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vFormeNom);
            this.Controls.Add(this.ftpConfigurator1);
            this.Controls.Add(this.vSupFile);
            this.Controls.Add(this.vModifier);
            this.Name = "ArgsPhotoParDossier";
            this.Size = new System.Drawing.Size(395, 256);
            this.ResumeLayout(false);
        }

        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VTextBox vNameFiles;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.VTextBox vFormeNom;
        private CronDesigner.LocalControls.FTPConfigurator ftpConfigurator1;
        private MelnoBex.VCheckBox vSupFile;
        private MelnoBex.VCheckBox vModifier;
    }
}
