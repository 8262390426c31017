using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LoadResources;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Bouton dont l'image peut venir de l'IconPack (ImageFromIconPack, à la taille IconSize) et dont
    /// le libellé prend la couleur du thème, ou ForeColorLabel / HotColorLabel (survol) si elles sont définies.
    /// </summary>
    public class VButton : Button, IUpdateIU
    {
        #region MemberVar
        protected string _IconPackImg = null;
        protected int _IconSize = 32;
        private bool _MultiLineLabel = false;
        private Color _HotColorLabel = Color.Empty;
        private Color _ForeColorLabel = Color.Empty;
        private bool _Survol = false;
        #endregion

        #region Propriety
        [Browsable(true), Description("Image puisée dans l'IconPack"),
        DefaultValue(null), Editor(typeof(LoadPackImageDesigner), typeof(System.Drawing.Design.UITypeEditor)),
        Category("Apparence")]
        public string ImageFromIconPack
        {
            get { return _IconPackImg; }
            set
            {
                _IconPackImg = value;
                ChargeImage();
            }
        }

        [Browsable(true), Description("Taille en pixels de l'image de l'IconPack"), DefaultValue(32), Category("Apparence")]
        public int IconSize
        {
            get { return _IconSize; }
            set
            {
                _IconSize = value;
                ChargeImage();
            }
        }

        [Browsable(true), Description("Le libellé peut s'écrire sur plusieurs lignes"), DefaultValue(false), Category("Apparence")]
        public bool MultiLineLabel
        {
            get { return _MultiLineLabel; }
            set
            {
                _MultiLineLabel = value;
                // Sur une seule ligne, un libellé trop long se termine par des points de suspension.
                AutoEllipsis = !value;
                Invalidate();
            }
        }

        [Browsable(true), Description("Couleur du libellé au survol de la souris"), Category("Apparence")]
        public Color HotColorLabel
        {
            get { return _HotColorLabel; }
            set { _HotColorLabel = value; }
        }

        [Browsable(true), Description("Couleur du libellé"), Category("Apparence")]
        public Color ForeColorLabel
        {
            get { return _ForeColorLabel; }
            set
            {
                _ForeColorLabel = value;
                if (value != Color.Empty) ForeColor = value;
            }
        }
        #endregion

        #region Constructor
        public VButton()
        {
            AutoEllipsis = true;
            MouseEnter += new EventHandler(VButton_MouseEnter);
            MouseLeave += new EventHandler(VButton_MouseLeave);
        }
        #endregion

        #region Image
        /// <summary>
        /// Un nom vide ou nul laisse l'image telle quelle ; en mode design aucune image n'est chargée.
        /// </summary>
        private void ChargeImage()
        {
            if (_IconPackImg == null || _IconPackImg.Trim() == "") return;
            if (Params.DesignMode)
                Image = null;
            else
                Image = LoadPack.Images(_IconPackImg, _TailleImage = TailleImage());
        }

        /// <summary>
        /// IconSize, réduite à la hauteur du bouton : une image plus haute que lui repoussait son
        /// libellé hors du bouton (« Valid », « Annu »).
        /// </summary>
        private int TailleImage()
        {
            return Math.Max(8, Math.Min(_IconSize, Height - 8));
        }

        private int _TailleImage = 0;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Image != null && _TailleImage != TailleImage()) ChargeImage();
        }
        #endregion

        #region Libellé
        // Mono writes a button's text 4 px inside its edges and, as an edit box does (TextBoxControl), draws no line that does not fit
        // whole there: a button lower than its line and 8 px (AvDate's 21-px « ? ») showed no text. Such a button writes its line clipped.
        private static readonly FieldInfo _FormatTexte = typeof(ButtonBase).GetField("text_format_flags", BindingFlags.Instance | BindingFlags.NonPublic);

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_FormatTexte != null)
            {
                TextFormatFlags Format = (TextFormatFlags)_FormatTexte.GetValue(this) | TextFormatFlags.TextBoxControl;
                _FormatTexte.SetValue(this, Height - Padding.Vertical - 8 < TextRenderer.MeasureText(Text, Font).Height ? Format & ~TextFormatFlags.TextBoxControl : Format);
            }
            base.OnPaint(e);
        }
        #endregion

        #region Couleurs
        private void VButton_MouseEnter(object sender, EventArgs e)
        {
            _Survol = true;
            if (_HotColorLabel != Color.Empty) AppliqueCouleurLibelle();
        }

        private void VButton_MouseLeave(object sender, EventArgs e)
        {
            _Survol = false;
            if (_HotColorLabel != Color.Empty) AppliqueCouleurLibelle();
        }

        /// <summary>
        /// Couleur du libellé : HotColorLabel au survol, sinon ForeColorLabel, sinon la couleur de texte du thème.
        /// </summary>
        private void AppliqueCouleurLibelle()
        {
            if (_Survol && _HotColorLabel != Color.Empty)
                ForeColor = _HotColorLabel;
            else if (_ForeColorLabel != Color.Empty)
                ForeColor = _ForeColorLabel;
            else if (!Params.DesignMode)
                ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            AppliqueCouleurLibelle();
        }
        #endregion
    }
}
