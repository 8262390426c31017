using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Liste déroulante qui signale chaque changement par DataChanged. En DrawMode OwnerDraw*, les lignes
    /// sont dessinées avec BackColor_ligne1 / ForeColor_ligne1, et une ligne sur deux avec les couleurs
    /// _ligne2 quand UneLigneSur_2 est vrai.
    /// </summary>
    public class VComboBox : ComboBox, IHotModifiableCtrl, IUpdateIU
    {
        #region IHotModifiableCtrl Members
        [Browsable(true), Description("Evénement produit lorsque la valeur principale du contrôle change"), Category("Rensaren Event")]
        public event EventHandler DataChanged;

        public void SelectToCorrect()
        {
            SelectAll();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion

        #region MemberVar
        private Color _BackColor_ligne1 = SystemColors.Window;
        private Color _BackColor_ligne2 = SystemColors.Window;
        private Color _ForeColor_ligne1 = SystemColors.WindowText;
        private Color _ForeColor_ligne2 = SystemColors.WindowText;
        private bool _UneLigneSur_2 = true;
        #endregion

        #region Propriety
        [Browsable(true), Description("Couleur de fond des lignes impaires"), Category("Apparence")]
        public Color BackColor_ligne1
        {
            get { return _BackColor_ligne1; }
            set { _BackColor_ligne1 = value; Invalidate(); }
        }

        [Browsable(true), Description("Couleur de fond des lignes paires"), Category("Apparence")]
        public Color BackColor_ligne2
        {
            get { return _BackColor_ligne2; }
            set { _BackColor_ligne2 = value; Invalidate(); }
        }

        [Browsable(true), Description("Couleur du texte des lignes impaires"), Category("Apparence")]
        public Color ForeColor_ligne1
        {
            get { return _ForeColor_ligne1; }
            set { _ForeColor_ligne1 = value; Invalidate(); }
        }

        [Browsable(true), Description("Couleur du texte des lignes paires"), Category("Apparence")]
        public Color ForeColor_ligne2
        {
            get { return _ForeColor_ligne2; }
            set { _ForeColor_ligne2 = value; Invalidate(); }
        }

        [Browsable(true), DefaultValue(true), Description("Alterne les couleurs une ligne sur deux"), Category("Apparence")]
        public bool UneLigneSur_2
        {
            get { return _UneLigneSur_2; }
            set { _UneLigneSur_2 = value; Invalidate(); }
        }
        #endregion

        #region Constructor
        public VComboBox()
        {
            SelectedIndexChanged += new EventHandler(VComboBox_Changed);
            TextUpdate += new EventHandler(VComboBox_Changed);
        }

        private void VComboBox_Changed(object sender, EventArgs e)
        {
            OnDataChanged();
        }
        #endregion

        #region Dessin
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                e.DrawBackground();
                base.OnDrawItem(e);
                return;
            }
            bool Ligne2 = _UneLigneSur_2 && (e.Index % 2) == 1;
            Color Fond = Ligne2 ? _BackColor_ligne2 : _BackColor_ligne1;
            Color Texte = Ligne2 ? _ForeColor_ligne2 : _ForeColor_ligne1;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                Fond = SystemColors.Highlight;
                Texte = SystemColors.HighlightText;
            }
            if (!Enabled) Texte = SystemColors.GrayText;
            using (SolidBrush Pinceau = new SolidBrush(Fond))
                e.Graphics.FillRectangle(Pinceau, e.Bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, Texte,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
        #endregion

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurSaisie;
        }
    }
}
