/*
 * Shows the full text of one log entry in a resizable multiline box with one close button.
 * LogEntry reads and writes that box directly, so it only works once the constructor has built the
 * controls. The close button is both the Accept and the Cancel button, so Enter and Escape also
 * close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using Listes;
using MelnoBex;

namespace Rensaren
{
    internal class LogDetail : VForm
    {
        private VTextBox vTextBox1;
        private VButton vButtonClose;
        private System.ComponentModel.Container components = null;

        public string LogEntry
        {
            get { return vTextBox1.Text; }
            set { vTextBox1.Text = value;  }
        }

        public LogDetail()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur Windows Form
        private void InitializeComponent()
        {
            this.vTextBox1 = new MelnoBex.VTextBox();
            this.vButtonClose = new MelnoBex.VButton();
            this.SuspendLayout();

            this.vTextBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(8, 8);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.ScrollBars = ScrollBars.Vertical;
            this.vTextBox1.Size = new System.Drawing.Size(416, 112);
            this.vTextBox1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTextBox1, "Explication de l'erreur en détail");

            this.vButtonClose.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));              
            this.vButtonClose.DialogResult = DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(352, 128);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 1;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme le fenêtre");
            this.vButtonClose.Click += new EventHandler(this.vButtonClose_Click);

            this.AcceptButton = this.vButtonClose;
            this.CancelButton = this.vButtonClose;
            this.ClientSize = new System.Drawing.Size(432, 163);
            this.Controls.Add( this.vButtonClose );
            this.Controls.Add(this.vTextBox1);
            this.Name = "LogDetail";
            this.Text = "Détail de l'entrée du journal";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Management screen
        /// <summary>
        /// Closing closes the form, so a modeless instance is released; the caller creates a
        /// new one for each entry.
        /// </summary>
        private void vButtonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();    
        }
        #endregion
    }
}
