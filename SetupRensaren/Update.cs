/*
 * Wizard page shown when another version of the product is detected, offering three radio choices
 * that GetNext turns into the next page. A new installation leads to TypeInstall, and on systems
 * at or above the Vista version threshold it first stores a driver-updater file name chosen by OS
 * bitness. An update runs traitment_TraitementProc synchronously through a Traitment, stopping the
 * service, copying the update archive into an updates folder and restarting the service. Removal
 * of a replication service goes to a selection page or straight to confirmation, depending on the
 * service count. Exceptions in these last two paths become a one-error end page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// SetupElement de choix d'options de mise à jour
    /// </summary>
    public class Update : SetupElement
    {
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelIntro1;
        private System.Windows.Forms.RadioButton radioButtonUpdate;
        private System.Windows.Forms.RadioButton radioButtonNewServer;
        private System.Windows.Forms.GroupBox groupBoxTypeInstall;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.RadioButton radioButtonRemoveSR;

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Update()
        {
            InitializeComponent();

            // New installation is the default choice, so one option is always checked when the
            // page opens.
            radioButtonNewServer.Checked = true;

            Utils.ReplaceTags(labelTitle);
            Utils.ReplaceTags(labelIntro1);
            Utils.ReplaceTags(labelVersion);
            pictureBox.Image = Utils.GetImage("ImageUpdate.jpg");
        }

        // Obtenir la page suivante en fonction des options
        public override SetupElement GetNext()
        {
            //install as a new server
            if (radioButtonNewServer.Checked)
            {
                //si on installe en tant que nouveau serveur, avec posibilité d'installation Vista, on sauvegarde le choix du pilote dans la variable dédiée
                if (Environment.OSVersion.Version >= SetupWindow.Parametres.VersOSVista)
                {
                    // The chosen name is only stored in SetupWindow.ComPocketPc here; below the
                    // Vista threshold the value is left as it was.
                    if (Utils.Is64BitsOS()) SetupWindow.ComPocketPc = "drvupdate-amd64.exe";
                    else SetupWindow.ComPocketPc = "drvupdate-x86.exe";
                }

                return new TypeInstall();
            }

            //autre cas
            else
            {
                Traitment traitment;
                Exception e;

                //on procède à une mise à jour
                if (radioButtonUpdate.Checked)
                {
                    try
                    {
                        traitment = new Traitment();
                        traitment.TraitementProc += new Traitment.TraitementProcEventHandler(traitment_TraitementProc);
                        // ExecuteAndWait blocks until the procedure ends, so an exception from it
                        // lands in the catch below instead of on another page.
                        traitment.ExecuteAndWait(this.FindForm());
                        return new EndInstall(ModeInstall.Update);
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                        return EndInstallWithError.OneError(e);
                    }
                }

                //on procède à la suppresion d'un service de réplication
                else if (radioButtonRemoveSR.Checked)
                {
                    try
                    {
                        // If no services exist, RepServices[0] below throws and the catch turns
                        // that into an error end page.
                        RepClient.RepConfigsCollection services = UpdSelectReplicateur.GetServiceCollection();

                        // en fonction du nombre de services
                        if (services.RepServices.Length > 1) return new UpdSelectReplicateur();
                        else return new ConfirmDeleteRep(services, services.RepServices[0], false);
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                        return EndInstallWithError.OneError(e);
                    }
                }

                // Reached only when none of the three options is checked.
                return null;
            }
        }

        //méthode updateTraitment du traitement
        private void traitment_TraitementProc(Traitment Source)
        {
            try
            {
                // A failure to stop the service is ignored so the copy is still attempted.
                Utils.StopService(Source);
            }
            catch
            {
            }

            char c = Path.DirectorySeparatorChar;
            // Root of the drive holding the system directory, for example "C:\".
            string root = Directory.GetDirectoryRoot(Environment.SystemDirectory);
            string filenameSource = Path.GetDirectoryName(Application.ExecutablePath) + c;
            string dirDest = string.Format("{0}var{1}{2}{1}updates{1}", root, c, Application.ProductName);

            //applying updates
            try
            {
                // Overwrites an archive of the same name already in the updates folder; the same
                // file name is used for source and destination.
                File.Copy(filenameSource + ArchiveSearcher.LookForArchive(), dirDest + ArchiveSearcher.LookForArchive(), true);
            }
            finally
            {
                // Also reached if the copy throws, so the service is restarted after a failed copy.
                Utils.StartService();
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container; it holds no timer here, but it is kept for
            // designer-generated components.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode ave l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelIntro1 = new System.Windows.Forms.Label();
            this.radioButtonNewServer = new System.Windows.Forms.RadioButton();
            this.radioButtonUpdate = new System.Windows.Forms.RadioButton();
            this.groupBoxTypeInstall = new System.Windows.Forms.GroupBox();
            this.radioButtonRemoveSR = new System.Windows.Forms.RadioButton();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBoxTypeInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxTypeInstall);
            this.panelLeft.Controls.Add(this.labelIntro1);
            this.panelLeft.Controls.Add(this.labelVersion);
            this.panelLeft.Controls.Add(this.labelTitle);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBox);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(15, 282);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(319, 13);
            this.labelVersion.TabIndex = 10;
            this.labelVersion.Text = "Edité par [PublisherName]. Version [ProductRelease]";
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(328, 38);
            this.labelTitle.TabIndex = 7;
            this.labelTitle.Text = "Bienvenue dans le programme d\'installation de [ProductName]";
            // 
            // labelIntro1
            // 
            this.labelIntro1.Location = new System.Drawing.Point(20, 49);
            this.labelIntro1.Name = "labelIntro1";
            this.labelIntro1.Size = new System.Drawing.Size(314, 33);
            this.labelIntro1.TabIndex = 12;
            this.labelIntro1.Text = "Une autre version de [ProductName] a été détectée sur cet ordinateur.";
            // 
            // radioButtonNewServer
            // 
            this.radioButtonNewServer.AutoSize = true;
            this.radioButtonNewServer.Location = new System.Drawing.Point(22, 19);
            this.radioButtonNewServer.Name = "radioButtonNewServer";
            this.radioButtonNewServer.Size = new System.Drawing.Size(215, 17);
            this.radioButtonNewServer.TabIndex = 13;
            this.radioButtonNewServer.TabStop = true;
            this.radioButtonNewServer.Text = "Installer en tant que nouvelle application";
            this.radioButtonNewServer.UseVisualStyleBackColor = true;
            // 
            // radioButtonUpdate
            // 
            this.radioButtonUpdate.AutoSize = true;
            this.radioButtonUpdate.Location = new System.Drawing.Point(22, 42);
            this.radioButtonUpdate.Name = "radioButtonUpdate";
            this.radioButtonUpdate.Size = new System.Drawing.Size(142, 17);
            this.radioButtonUpdate.TabIndex = 14;
            this.radioButtonUpdate.TabStop = true;
            this.radioButtonUpdate.Text = "Effectuer une mise à jour";
            this.radioButtonUpdate.UseVisualStyleBackColor = true;
            // 
            // groupBoxTypeInstall
            // 
            this.groupBoxTypeInstall.Controls.Add(this.radioButtonRemoveSR);
            this.groupBoxTypeInstall.Controls.Add(this.radioButtonNewServer);
            this.groupBoxTypeInstall.Controls.Add(this.radioButtonUpdate);
            this.groupBoxTypeInstall.Location = new System.Drawing.Point(23, 94);
            this.groupBoxTypeInstall.Name = "groupBoxTypeInstall";
            this.groupBoxTypeInstall.Size = new System.Drawing.Size(299, 89);
            this.groupBoxTypeInstall.TabIndex = 18;
            this.groupBoxTypeInstall.TabStop = false;
            this.groupBoxTypeInstall.Text = "Sélectionner un type d\'installation";
            // 
            // radioButtonRemoveSR
            // 
            this.radioButtonRemoveSR.AutoSize = true;
            this.radioButtonRemoveSR.Location = new System.Drawing.Point(22, 65);
            this.radioButtonRemoveSR.Name = "radioButtonRemoveSR";
            this.radioButtonRemoveSR.Size = new System.Drawing.Size(197, 17);
            this.radioButtonRemoveSR.TabIndex = 15;
            this.radioButtonRemoveSR.TabStop = true;
            this.radioButtonRemoveSR.Text = "Désinstaller un service de réplication";
            this.radioButtonRemoveSR.UseVisualStyleBackColor = true;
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
            // Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "Update";
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.groupBoxTypeInstall.ResumeLayout(false);
            this.groupBoxTypeInstall.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
