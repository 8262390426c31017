using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelnoBex;

namespace AvTextBox
{
    /// <summary>
    /// Choix d'une couleur, sur le modèle d'AvFont : aperçu de la couleur, bouton "?" qui ouvre le
    /// choix des couleurs, bouton qui remet DefaultColor.
    /// </summary>
    public class AvCouleurs : VUserControl, IHotModifiableCtrl
    {
        [Category("Rensaren Event"), Browsable(true)]
        [Description("Evénement produit lors du changement de la couleur")]
        public event System.EventHandler DataChanged;

        public MelnoBex.VButton vSelect;
        public MelnoBex.VButton vDefault;
        public MelnoBex.VTextBox vPanel;
        private readonly ColorDialog colorDialog1 = new ColorDialog();

        private Color _DefaultColor = Color.Empty;
        private Color _Color = Color.Empty;

        public AvCouleurs()
        {
            vSelect = new MelnoBex.VButton();
            vDefault = new MelnoBex.VButton();
            vPanel = new MelnoBex.VTextBox();
            SuspendLayout();
            vSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            vSelect.TabStop = false;
            vSelect.Text = "?";
            vSelect.Click += new System.EventHandler(vSelect_Click);
            vDefault.Enabled = false;
            vDefault.ImageFromIconPack = "defaulticon";
            vDefault.TabStop = false;
            vDefault.Click += new System.EventHandler(vDefault_Click);
            vPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            vPanel.Cursor = System.Windows.Forms.Cursors.Default;
            vPanel.ReadOnly = true;
            vPanel.WordWrap = false;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(vPanel);
            Controls.Add(vDefault);
            Controls.Add(vSelect);
            Size = new System.Drawing.Size(157, 25);
            SizeChanged += delegate { CalculSize(); };
            ResumeLayout(false);
            CalculSize();
            Afficher();
        }

        /// <summary>
        /// Couleur de référence : le bouton de remise à zéro n'est actif que si la couleur en diffère.
        /// </summary>
        public Color DefaultColor
        {
            get { return _DefaultColor; }
            set
            {
                _DefaultColor = value;
                vDefault.Enabled = _Color != _DefaultColor;
            }
        }

        /// <summary>
        /// Couleur choisie ; chaque affectation lève DataChanged.
        /// </summary>
        public Color Color
        {
            get { return _Color; }
            set
            {
                _Color = value;
                Afficher();
                vDefault.Enabled = _Color != _DefaultColor;
                OnDataChanged();
            }
        }

        private void Afficher()
        {
            vPanel.BackColor = _Color.IsEmpty ? SystemColors.Window : _Color;
            vPanel.ForeColor = _Color.GetBrightness() < 0.5f && !_Color.IsEmpty ? Color.White : Color.Black;
            vPanel.Text = _Color.IsEmpty ? "" : (_Color.IsNamedColor ? _Color.Name : string.Format("#{0:X2}{1:X2}{2:X2}", _Color.R, _Color.G, _Color.B));
        }

        private void CalculSize()
        {
            SuspendLayout();
            vPanel.Left = 0;
            vPanel.Top = 1;
            vSelect.Top = 0;
            vDefault.Top = 0;
            vDefault.Height = Height;
            vPanel.Height = Height - 2;
            vDefault.Width = Height;
            vSelect.Width = Height;
            vSelect.Height = Height;
            vPanel.Width = Width - vSelect.Width - vDefault.Width - 2;
            vSelect.Left = vPanel.Left + vPanel.Width + 1;
            vDefault.Left = vSelect.Left + vSelect.Width + 1;
            ResumeLayout();
        }

        private void vSelect_Click(object sender, System.EventArgs e)
        {
            colorDialog1.Color = _Color;
            if (colorDialog1.ShowDialog(((Control)sender).FindForm()) == DialogResult.OK)
                Color = colorDialog1.Color;
            vPanel.Focus();
        }

        private void vDefault_Click(object sender, System.EventArgs e)
        {
            Color = _DefaultColor;
        }

        public void SelectToCorrect()
        {
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
