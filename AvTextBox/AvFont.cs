/*
 * A font picker: a read-only text box shows a sample in the current font, a "?" button (or F3 on
 * it) opens a FontDialog, and a second button restores DefaultSelectFont. Every SelectFont
 * assignment updates the sample, enables the restore button only when the shown font differs from
 * DefaultSelectFont, and raises DataChanged. CalculSize lays out the three children from the
 * control's own Height and Width, once in the constructor and again on each SizeChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using MelnoBex;

namespace AvTextBox
{
    public class AvFont : VUserControl, IHotModifiableCtrl
    {
        #region Propriétés
        /// <summary>
        /// Propriété qui correspond à l'événement produit lors du changement dans le contrôle.
        /// </summary>
        [Category("Rensaren Event"), Browsable(true)]
        [Description("Evénement produit lors du changement de la sélection")]
        public event System.EventHandler DataChanged;
        #endregion

        #region Fields diverses
        private Font defaultSelectFont = Control.DefaultFont;
        /// <summary>
        /// Null until SelectFont is first assigned, so the getter returns null while the sample
        /// still shows the Control.DefaultFont set by the constructor.
        /// </summary>
        private Font selectFont = null;
        #endregion

        #region Constructeurs et Destructeurs de la classe

        private System.ComponentModel.Container components = null;
        public AvFont()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
            CalculSize();
            vPanel.Font = Control.DefaultFont;
            
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Code généré par le Concepteur de composants
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vSelect = new MelnoBex.VButton();
            this.vDefault = new MelnoBex.VButton();
            this.vPanel = new MelnoBex.VTextBox();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.SuspendLayout();
            // 
            // vSelect
            // 
            this.vSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vSelect.IconSize = 32;
            this.vSelect.ImageFromIconPack = null;
            this.vSelect.Location = new System.Drawing.Point(103, 3);
            this.vSelect.MultiLineLabel = true;
            this.vSelect.Name = "vSelect";
            this.vSelect.Size = new System.Drawing.Size(20, 21);
            this.vSelect.TabIndex = 0;
            this.vSelect.TabStop = false;
            this.vSelect.Text = "?";
            this.vSelect.Click += new System.EventHandler(this.vSelect_Click);
            this.vSelect.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vSelect_KeyUp);
            // 
            // vDefault
            // 
            this.vDefault.Enabled = false;
            this.vDefault.IconSize = 32;
            this.vDefault.ImageFromIconPack = "defaulticon";
            this.vDefault.Location = new System.Drawing.Point(126, 3);
            this.vDefault.MultiLineLabel = true;
            this.vDefault.Name = "vDefault";
            this.vDefault.Size = new System.Drawing.Size(22, 21);
            this.vDefault.TabIndex = 2;
            this.vDefault.TabStop = false;
            this.vDefault.Click += new System.EventHandler(this.vDefault_Click);
            // 
            // vPanel
            // 
            this.vPanel.BackColor = System.Drawing.Color.White;
            this.vPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.vPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.vPanel.Location = new System.Drawing.Point(2, 3);
            this.vPanel.MaxLength = 0;
            this.vPanel.Name = "vPanel";
            this.vPanel.ReadOnly = true;
            this.vPanel.Size = new System.Drawing.Size(95, 20);
            this.vPanel.TabIndex = 4;
            this.vPanel.Text = "AaBbCc...0123";
            this.vPanel.WordWrap = false;
            // 
            // AvFont
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel);
            this.Controls.Add(this.vDefault);
            this.Controls.Add(this.vSelect);
            this.Name = "AvFont";
            this.Size = new System.Drawing.Size(157, 25);
            this.SizeChanged += new System.EventHandler(this.AvFont_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public MelnoBex.VButton vSelect;
        public MelnoBex.VButton vDefault;
        public MelnoBex.VTextBox vPanel;
        private System.Windows.Forms.FontDialog fontDialog1;
        #endregion

        #region Implemantation des méthodes

        /// <summary>
        /// Ouvre le choix de la police et l'applique au contrôle.
        /// </summary>
        private void vSelect_Click(object sender, System.EventArgs e)
        {
            // The chosen font is assigned back only when the dialog is confirmed; the
            // assignment then re-runs the reset-button check and raises DataChanged.
            this.fontDialog1.Font = this.SelectFont;
            // FindForm supplies the form holding the button as the dialog's owner.
            if (this.fontDialog1.ShowDialog(((Control)sender).FindForm()) == DialogResult.OK)
                this.SelectFont = this.fontDialog1.Font;
            // Focus returns to the sample even when the dialog is cancelled.
            vPanel.Focus();
        }
        /// <summary>
        /// Calcule la position et la taille des contrôles.
        /// </summary>
        private void CalculSize()
        {
            this.SuspendLayout();

            vPanel.Left = 0;
            vPanel.Top = 1;

            vSelect.Top = 0;
            vDefault.Top = 0;

            // Both buttons become squares whose side equals the control height, and the sample
            // takes the width that is left. Example with the default 157x25 size: the buttons are
            // 25x25, the sample is 23 high and 157-25-25-2 = 105 wide, vSelect starts at 106 and
            // vDefault at 132, ending exactly at 157.
            vDefault.Height = Height;
            vPanel.Height = Height - 2;
            vDefault.Width = Height;
            vSelect.Width = Height;
            vSelect.Height = Height;

            vPanel.Width = Width - vSelect.Width - vDefault.Width - 2;
            
            vSelect.Left = vPanel.Left + vPanel.Width + 1;
            vDefault.Left = vSelect.Left + vSelect.Width + 1;

            this.ResumeLayout();

        }
        #endregion

        /// <summary>
        /// Reçoit la police par défaut au chargement de la page (sert a déterminer s'il y à eu changement ou non)
        /// </summary>
        public Font DefaultSelectFont
        {
            set
            {
                defaultSelectFont = value;

                // Fonts are compared by their ToString text; a null default, or one matching the
                // sample, leaves the restore button disabled.
                if (defaultSelectFont == null || this.vPanel.Font.ToString() == defaultSelectFont.ToString())
                {
                    this.vDefault.Enabled = false;
                }
                else
                {
                    this.vDefault.Enabled = true;
                }
            }
            get
            {
                return defaultSelectFont;
            }

        }
        /// <summary>
        /// Reçoit le contenu de la zone d'édition pour affichage à l'utilisateiur
        /// </summary>
        public Font SelectFont
        {
            get
            {
                return selectFont;
            }
            set
            {
                selectFont = value;
                this.vPanel.Font = value;
                // Same rule as in DefaultSelectFont, checked against the font just put into the
                // sample.
                if (defaultSelectFont == null || this.vPanel.Font.ToString() == defaultSelectFont.ToString())
                {
                    this.vDefault.Enabled = false;
                }
                else
                {
                    this.vDefault.Enabled = true;
                }

                // Raised on every assignment, even when the new font equals the old one.
                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }

        }

        private void AvFont_SizeChanged(object sender, System.EventArgs e)
        {
            CalculSize();
        }

        private void vDefault_Click(object sender, System.EventArgs e)
        {
            // Runs only while vDefault is enabled, which requires a non-null default, so this
            // never assigns null. The assignment disables the button again and raises DataChanged.
            SelectFont = defaultSelectFont;
        }

        #region Implemantation de l'interface

        /// <summary>
        /// Sélectionné le contenu a corriger automatiquement
        /// </summary>
        public void SelectToCorrect()
        {
        }
        #endregion

        private void vSelect_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only F3 is handled; it goes through the button's click path so the dialog also opens
            // from the keyboard.
            switch (e.KeyCode)
            {
                case Keys.F3:
                    vSelect.PerformClick();
                    break;
            }

        }

        /// <summary>
        /// Lets outside code raise DataChanged without changing the font.
        /// </summary>
        public void OnDataChanged()
        {

            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
                
        }
    }
}
