/*
 * Exports the theme currently in force to an XML file chosen by the user. Validating opens the
 * save dialog. On confirmation, ThemeFileContent.CreateWithCurrent takes a snapshot, WriteXml
 * serialises it as indented XML into a temporary file, and that file is then moved onto the chosen
 * path. The form closes with DialogResult.OK only after the move succeeds, and cancelling the form
 * writes nothing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
namespace Parametrage
{
    public class ExportTheme : ObnoTor.VForm
    {
        private MelnoBex.Templates.VExplainations vExplainations1;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.Templates.VExplainations vExplainations2;
        /// <summary>
        /// Set up in InitializeComponent to offer *.theme.xml files; its FileName is read only
        /// after ShowDialog returns OK.
        /// </summary>
        private SaveFileDialog saveFileDialog1;
        private System.ComponentModel.IContainer components = null;

        public ExportTheme()
        {
            InitializeComponent();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            // Cancelling the save dialog does nothing and keeps this form open. Any error is
            // logged, and the form also stays open.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Stays null until a temporary file exists, which lets the finally block tell
                // whether there is anything to delete, for example when CreateWithCurrent throws.
                string vTempPath = null;
                try
                {
                    ThemeFileContent vTFC = ThemeFileContent.CreateWithCurrent();
                    // The theme is written to a temporary file first, so an error while writing
                    // leaves any existing file at the chosen path untouched.
                    vTempPath = System.IO.Path.GetTempFileName();
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(vTempPath))
                    {
                        System.Xml.XmlWriterSettings vSettings = new System.Xml.XmlWriterSettings();
                        // Line breaks inside values are written as character references so they
                        // survive reading the file back.
                        vSettings.NewLineHandling = System.Xml.NewLineHandling.Entitize;
                        vSettings.Indent = true;
                        System.Xml.XmlWriter vWriter = System.Xml.XmlWriter.Create(sw, vSettings);
                        // Disposing the XmlWriter flushes it into the StreamWriter, and the outer
                        // using then closes the temporary file; both must happen before File.Move
                        // below, which needs the finished, closed file.
                        using (vWriter)
                        {
                            vTFC.WriteXml(vWriter);
                        }
                    }
                    // File.Move throws if the destination exists, so a file the user chose to
                    // overwrite is removed first.
                    if (System.IO.File.Exists(saveFileDialog1.FileName))
                        System.IO.File.Delete(saveFileDialog1.FileName);
                    System.IO.File.Move(vTempPath, saveFileDialog1.FileName);
                    // Set by hand because the OK button's DialogResult is None, so clicking it
                    // does not end the dialog by itself; the form reports OK only once the file is
                    // in place.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                catch (Exception vEx)
                {
                    logger.RensarenLogs.logs.AddError(vEx);
                }
                finally
                {
                    // After a successful move the temporary path no longer exists, so this only
                    // deletes what a failed attempt left behind.
                    if (vTempPath != null && System.IO.File.Exists(vTempPath))
                        System.IO.File.Delete(vTempPath);
                }
            }

        }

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
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportTheme));
            this.vExplainations1 = new MelnoBex.Templates.VExplainations();
            this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vExplainations2 = new MelnoBex.Templates.VExplainations();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(15, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(344, 58);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateCancel.IconSize = 32;
            this.vButtonTemplateCancel.Image = null;
            this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(290, 125);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 1;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.vButtonTemplateOK.IconSize = 32;
            this.vButtonTemplateOK.Image = null;
            this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateOK.ImageFromIconPack = "Ok";
            this.vButtonTemplateOK.Location = new System.Drawing.Point(209, 125);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 2;
            this.vButtonTemplateOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vExplainations2);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 70);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(353, 49);
            this.vGroupBox1.TabIndex = 3;
            this.vGroupBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vExplainations2
            // 
            this.vExplainations2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations2.ColorFix = true;
            this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations2.Image = null;
            this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations2.Location = new System.Drawing.Point(6, 9);
            this.vExplainations2.Name = "vExplainations2";
            this.vExplainations2.Size = new System.Drawing.Size(341, 30);
            this.vExplainations2.TabIndex = 0;
            this.vExplainations2.Text = "Cliquez sur valider pour choisir le fichier d\'exportation et démarrer la sauvegar" +
                "de...";
            this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations2, "");
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "theme.xml";
            this.saveFileDialog1.Filter = "Thèmes Rensaren|*.theme.xml";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.Title = "Sauver le thème sous...";
            // 
            // ExportTheme
            // 
            this.AcceptButton = this.vButtonTemplateOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateCancel;
            this.ClientSize = new System.Drawing.Size(377, 160);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vButtonTemplateOK);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vExplainations1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ExportTheme";
            this.SauvePos = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Exportation du thème graphique";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
