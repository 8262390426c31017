/*
 * A file-path field: a text box holds the path, and a "?" button opens an open or save dialog
 * chosen by Mode, copying DefaultExt and Filter into that dialog before showing it. A confirmed
 * choice replaces the text box content, which Fichier reads and writes directly. DataChanged is
 * raised on every text change, after every button click, and on demand through OnDataChanged;
 * DataValidated follows validation of the whole control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using MelnoBex;

namespace AvTextBox
{
    public class AvFichier : VUserControl, IHotModifiableCtrl
    {
        #region Enums
        [Category("AvFichier")]
        public enum AvFichierMode { Read, Write };
        #endregion

        #region Propriétés
        [Category("AvFichier"), DefaultValue(AvFichierMode.Read), Browsable(true)]
        public AvFichierMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
        [Category("AvFichier"), DefaultValue(""), Browsable(true)]
        public string DefaultExt
        {
            get { return _DefaultExt; }
            set { _DefaultExt = value; }
        }
        [Category("AvFichier"), DefaultValue(""), Browsable(true)]
        public string Filter
        {
            get { return _Filter; }
            set { _Filter = value; }
        }
        [Category("AvFichier")]
        public event System.EventHandler DataValidated;
        [Category("AvFichier"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string Fichier
        {
            get { return vTextBoxRep.Text; }
            set { vTextBoxRep.Text = value; }
        }
        #endregion

        AvFichierMode _Mode = AvFichierMode.Read;
        string _DefaultExt = "";
        string _Filter = "";

        private VTextBox vTextBoxRep;
        private VButton vButtonSelect;
        /// <summary>
        /// Public so callers can set other dialog options, but DefaultExt and Filter are
        /// overwritten from this control's properties on every click.
        /// </summary>
        public OpenFileDialog openFileDialog;
        public SaveFileDialog saveFileDialog;
        private System.ComponentModel.IContainer components = null;

        public AvFichier()
        {
            InitializeComponent();

        }


        private void vButtonSelect_Click(object sender, EventArgs e)
        {


            // Only the two enum members are handled; any other value shows no dialog but still
            // reaches the DataChanged call below.
            if (_Mode == AvFichierMode.Read)
            {
                openFileDialog.DefaultExt = _DefaultExt;
                openFileDialog.Filter = _Filter;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    vTextBoxRep.Text = openFileDialog.FileName;
            }
            else
                if (_Mode == AvFichierMode.Write)
                {
                    saveFileDialog.DefaultExt = _DefaultExt;
                    saveFileDialog.Filter = _Filter;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        vTextBoxRep.Text = saveFileDialog.FileName;
                }
            // Raised whether or not the dialog was confirmed. A confirmed choice that changes the
            // path has already raised DataChanged once through vTextBoxRep_TextChanged, so
            // listeners receive it twice.
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);


        }

        /// <summary>
        /// Attached in InitializeComponent to the control's own Validated event, not to the text
        /// box's, so it runs when the whole control is validated.
        /// </summary>
        private void vTextBoxRep_Validated(object sender, EventArgs e)
        {

            if (DataValidated != null)
                DataValidated(this, EventArgs.Empty);
        }
    

        #region Implemantation de l'interface
        public event System.EventHandler DataChanged;



        /// <summary>
        /// Sélectionné le contenu a corriger automatiquement
        /// </summary>
        public void SelectToCorrect()
        {
            // Focus comes first, then the whole path is selected so that typing replaces it.
            vTextBoxRep.Focus();
            vTextBoxRep.SelectAll();
        }
        #endregion

        private void vTextBoxRep_TextChanged(object sender, EventArgs e)
        {

            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);

        }

        public void OnDataChanged()
        {

            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        private void InitializeComponent()
        {
            this.vTextBoxRep = new MelnoBex.VTextBox();
            this.vButtonSelect = new MelnoBex.VButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // vTextBoxRep
            // 
            this.vTextBoxRep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxRep.Location = new System.Drawing.Point(0, 0);
            this.vTextBoxRep.Name = "vTextBoxRep";
            this.vTextBoxRep.Size = new System.Drawing.Size(181, 20);
            this.vTextBoxRep.TabIndex = 0;
            this.vTextBoxRep.TextChanged += new System.EventHandler(this.vTextBoxRep_TextChanged);
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonSelect.IconSize = 32;
            this.vButtonSelect.ImageFromIconPack = null;
            this.vButtonSelect.Location = new System.Drawing.Point(187, 0);
            this.vButtonSelect.MultiLineLabel = true;
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.Size = new System.Drawing.Size(20, 21);
            this.vButtonSelect.TabIndex = 1;
            this.vButtonSelect.Text = "?";
            this.vButtonSelect.UseVisualStyleBackColor = true;
            this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Sélectionnez un fichier";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.RestoreDirectory = true;
            this.saveFileDialog.Title = "Préciser le nom du fichier à sauver";
            // 
            // AvFichier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonSelect);
            this.Controls.Add(this.vTextBoxRep);
            this.Name = "AvFichier";
            this.Size = new System.Drawing.Size(207, 20);
            this.Validated += new System.EventHandler(this.vTextBoxRep_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
