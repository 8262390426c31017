/*
 * A wizard page that lists every configured replication service and lets the user pick one to
 * remove. The constructor reads the configuration collection from an XML file under the etc disk
 * and adds each RepConfig to a drop-down list. The page counts as valid only once an item is
 * selected. GetNext passes the collection, the chosen service and the "remove others too" flag on
 * to a confirmation page. If building that page throws, it moves to an error page instead.
 */
using System;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;
using System.IO;
using RepClient;
using TemplateObjet;

namespace SetupRensaren
{
    /// <summary>
    /// Partie installation du service de replication
    /// </summary>
    public class UpdSelectReplicateur : SetupRensaren.SetupElement
    {
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelIntro1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ComboBox comboBoxRepList;
        private System.Windows.Forms.CheckBox checkBoxAgain;
        private System.Windows.Forms.Label label1;

        // La collection de configurations des replicateurs
        RepConfigsCollection _RepCollection = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructeur standard.
        /// </summary>
        public UpdSelectReplicateur()
        {
            InitializeComponent();
            pictureBox.Image = Utils.GetImage("ImageUpdate.jpg");

            try
            {
                _RepCollection = GetServiceCollection();
                // Items are the RepConfig objects themselves, so the list shows each one's
                // ToString text and SelectedItem gives back the object.
                foreach (RepConfig conf in _RepCollection.RepServices)
                    comboBoxRepList.Items.Add(conf);
            }
            catch (Exception ex)
            {
                // The new message adds the inner error text to the translated prefix, and the
                // original exception is kept as the inner exception.
                throw new Exception(Utils.Translate("Erreur de lecture sur la configuration de réplication : ") + ex.Message, ex);
            }
        }

        public static RepConfigsCollection GetServiceCollection()
        {
            // EtcDisk is joined directly before "etc", so it must end with a separator: with "D:\"
            // and a product name "P" the file read is D:\etc\P\repdconf.xml.
            string _confPath = String.Format(@"{0}etc{1}{2}{1}", SetupWindow.Parametres.EtcDisk, Path.DirectorySeparatorChar, Application.ProductName);
            try
            {
                // Charge la configuration
                return SerializableXml<RepConfigsCollection>.LoadFromXmlFile(_confPath + @"repdconf.xml");
            }
            catch (Exception ex)
            {
                throw new Exception(Utils.Translate("Erreur de lecture sur la configuration de réplication !"), ex);
            }
        }

        public override SetupRensaren.SetupElement GetNext()
        {
            try
            {
                // The cast is safe because the list is a drop-down list filled only with RepConfig
                // objects.
                return new ConfirmDeleteRep(_RepCollection, (RepConfig)comboBoxRepList.SelectedItem, checkBoxAgain.Checked);
            }
            catch (Exception ex)
            {
                // Any exception from building the next page becomes an error page rather than
                // propagating out of the wizard.
                return EndInstallWithError.OneError(ex);
            }
        }

        public override bool Validation()
        {
            return (comboBoxRepList.SelectedItem != null);
        }

        private void comboBoxRepList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Validation depends on the selection, so InformUI is called on every selection
            // change.
            this.InformUI();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelIntro1 = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.comboBoxRepList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxAgain = new System.Windows.Forms.CheckBox();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.checkBoxAgain);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.comboBoxRepList);
            this.panelLeft.Controls.Add(this.labelIntro1);
            this.panelLeft.Controls.Add(this.labelTitle);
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
            this.labelTitle.Size = new System.Drawing.Size(328, 38);
            this.labelTitle.TabIndex = 7;
            this.labelTitle.Text = "Désinstallation de service de réplication";
            // 
            // labelIntro1
            // 
            this.labelIntro1.Location = new System.Drawing.Point(20, 49);
            this.labelIntro1.Name = "labelIntro1";
            this.labelIntro1.Size = new System.Drawing.Size(314, 33);
            this.labelIntro1.TabIndex = 12;
            this.labelIntro1.Text = "Vous avez choisi de supprimer un service de réplication.";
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
            // comboBoxRepList
            // 
            this.comboBoxRepList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRepList.FormattingEnabled = true;
            this.comboBoxRepList.Location = new System.Drawing.Point(27, 169);
            this.comboBoxRepList.Name = "comboBoxRepList";
            this.comboBoxRepList.Size = new System.Drawing.Size(290, 21);
            this.comboBoxRepList.TabIndex = 20;
            this.comboBoxRepList.SelectedIndexChanged += new System.EventHandler(this.comboBoxRepList_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(29, 125);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(288, 41);
            this.label1.TabIndex = 21;
            this.label1.Text = "Plusieurs services de réplication ont été détectés, veuillez choisir celui que vous voulez supprimer :";
            // 
            // checkBoxAgain
            // 
            this.checkBoxAgain.AutoSize = true;
            this.checkBoxAgain.Location = new System.Drawing.Point(103, 211);
            this.checkBoxAgain.Name = "checkBoxAgain";
            this.checkBoxAgain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBoxAgain.Size = new System.Drawing.Size(210, 17);
            this.checkBoxAgain.TabIndex = 22;
            this.checkBoxAgain.Text = "Je souhaite supprimer d\'autres services";
            this.checkBoxAgain.UseVisualStyleBackColor = true;
            // 
            // UpdSelectReplicateur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "UpdSelectReplicateur";
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
