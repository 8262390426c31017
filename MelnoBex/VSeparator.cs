using System;
using System.Windows.Forms;
using System.Drawing.Imaging ;
using System.ComponentModel;
using Parametre;
using utilitaires;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MelnoBex
{
    /// Summary :
    /// Dessine une ligne de séparation horizontale ou verticale de couleur dégradé paramétrable

    public class VSeparator : VUserControl
    {
        #region "Variables"
        private bool _Degrade = true;
        private int lineSize=2;
        private bool isVerticalLine ;
        private Color _ColorFrom=SystemColors.Control;
        private Color _ColorTo=SystemColors.Control;
        /// <summary>
        /// Permet de fixer la position de la ligne par rapport au centre du séparateur
        /// </summary>
        private int decalPosition;
        private bool mayInverseColors;
        #endregion

        #region "Propriétés du control"

        /// <summary>
        /// Permet d'activer ou non le dégradé de couleur
        /// </summary>
        [
        Description ("Dégradé"),
        Browsable(true),
        DefaultValue (true),
        Category ("Apparence")
        ]
        public bool Degrade
        {
            set { _Degrade = value; Invalidate(); }
            get { return _Degrade; }
        }

        /// <summary>
        /// Permet de fixer la taille du ligne de séparation
        /// </summary> 
        [
        Description ("Largeur en pixel du séparateur"),
        Browsable(true),
        DefaultValue (2),
        Category ("Apparence")
        ]
        public int LineWidth
        {
            set { lineSize = value; Invalidate(); }
            get { return lineSize; }
        }

        /// <summary>
        /// Permet de définir si le séparateur est horizontal ou vertical
        /// </summary>
        [Description ("Le séparateur est-il une ligne verticale plutôt qu'horizontale ?"), 
        Browsable(true),
        DefaultValue (false),
        Category ("Apparence")]
        public bool VerticalSeparator
        {
            set { isVerticalLine = value; Invalidate(); }
            get { return isVerticalLine;}
        }

        /// <summary>
        /// Décale le point de départ de la ligne de n pixels
        /// A noter qu'en raison du centrage à la création un décalage de 50% de la
        /// taille du container sera visible à la création
        /// utiliser la propriété PixelDecalage pour forcer le point de départ.
        /// </summary>
        [
        Description ("Décalage de pixels (+1) avant début de la ligne, laissez 0 pour centrer dans le control"), 
        Browsable(true),
        DefaultValue (0),
        Category ("Apparence")
        ]
        public int PixelDecalage
        {
            set { decalPosition = value; Invalidate(); }
            get { return decalPosition; }
        }

        /// <summary>
        /// Permet d'inverser les couleurs dans le cas d'un dégradé 
        /// </summary>
        [
        Description ("Inverser le dégradé de couleurs"), 
        Browsable(true),
        DefaultValue (false),
        Category ("Dégradé de couleurs")
        ]
        public bool InverseColor
        {
            set { mayInverseColors = value; Invalidate(); }
            get { return mayInverseColors; }
        }

        /// <summary>
        /// Couleur de dégradé de départ
        /// </summary>
        [
        Description ("Couleur 1"), 
        Browsable(true),
        DefaultValue (false),
        Category ("Dégradé de couleurs")
        ]
        public Color ColorStart
        {
            set
            {
                _ColorFrom = value;
                Invalidate();
            }
            get { return _ColorFrom; }
        }
        /// <summary>
        /// Couleur de dégradé de fin
        /// </summary>
        [
        Description ("Couleur 1"), 
        Browsable(true),
        DefaultValue (false),
        Category ("Dégradé de couleurs")
        ]
        public Color ColorEnd
        {
            set
            {
                _ColorTo = value;
                Invalidate();
            }
            get { return _ColorTo; }
        }
        #endregion

        #region constructeurs
        /// <summary>
        /// Constructeur du contrôle
        /// </summary>
        public VSeparator()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor|
            ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = false;
        }
        #endregion

        #region Evenements OnPaint et OnResize
        /// <summary>
        /// Dessin du contrôle
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            // A zero width or height would give the gradient brush an empty rectangle, so painting
            // stops here.
            if (ClientRectangle.Width < 1 || ClientRectangle.Height < 1) return;
            int intDégrés;
            if (isVerticalLine) intDégrés = 90; else intDégrés = 0;
            Point FromPoint = new Point();
            Point ToPoint = new Point();
            if (isVerticalLine)
            {
                // A PixelDecalage of 0 or less centres the line; a positive value n puts it at n -
                // 1 pixels from the left edge, so 1 means the very first pixel column.
                if (decalPosition < 1) FromPoint.X = this.ClientRectangle.X + (this.ClientRectangle.Width / 2); else FromPoint.X = this.ClientRectangle.X + decalPosition - 1;
                FromPoint.Y = this.ClientRectangle.Y;
                ToPoint.X = FromPoint.X;
                ToPoint.Y = this.ClientRectangle.Y + this.ClientRectangle.Height;
            }
            else
            {
                FromPoint.X = this.ClientRectangle.X;
                // Same rule on the vertical axis: with a height of 20 and PixelDecalage 0 the line
                // sits at Y + 10, and with PixelDecalage 5 it sits at Y + 4.
                if (decalPosition < 1) FromPoint.Y = this.ClientRectangle.Y + (this.ClientRectangle.Height / 2); else FromPoint.Y = this.ClientRectangle.Y + decalPosition - 1;
                ToPoint.X = this.ClientRectangle.X + this.ClientRectangle.Width;
                ToPoint.Y = FromPoint.Y;
            }
            if (_Degrade)
            {
                Color couleurProvisoir;
                Color depart = _ColorFrom;
                Color arrivee = _ColorTo;
                // SystemColors.Control works as "not set": the colour left at that value is taken
                // from the user's theme at each paint, so a colour explicitly equal to Control can
                // never be kept.
                if (depart == SystemColors.Control) depart = Parametre.CurrentUser.Params.Theme.ParamsCouleurSeparateur1;
                if (arrivee == SystemColors.Control) arrivee = Parametre.CurrentUser.Params.Theme.ParamsCouleurSeparateur2;

                if (mayInverseColors)
                {
                    couleurProvisoir = depart;
                    depart = arrivee;
                    arrivee = couleurProvisoir;
                }
                // A disabled separator keeps its gradient but both ends are greyed through the
                // same HLS shift.
                if (Enabled==false)
                {
                    depart = Drawsplus.HLS_Transform(depart, 0, -100);
                    arrivee = Drawsplus.HLS_Transform(arrivee, 0, -100);
                }
                // The brush runs from the end colour to the start colour, so ColorEnd appears at
                // the left or top of the line unless InverseColor swaps them; the angle is 90 for
                // a vertical line and 0 for a horizontal one.
                using (LinearGradientBrush linGrBrush = new LinearGradientBrush(ClientRectangle, arrivee, depart, intDégrés))
                using (Pen pen = new Pen(linGrBrush, lineSize))
                {
                    e.Graphics.DrawLine(pen, FromPoint, ToPoint);
                }
            }
            else
            {
                // Without the gradient only one edge of an etched 3D border is drawn (left for a
                // vertical line, top for a horizontal one), and LineWidth and the colours are not used.
                ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(FromPoint.X, FromPoint.Y, ToPoint.X - FromPoint.X, ToPoint.Y - FromPoint.Y), Border3DStyle.Etched, isVerticalLine ? Border3DSide.Left : Border3DSide.Top);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// The line position depends on the client size, so every resize forces a full repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }
        #endregion

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
        }

        #endregion
    }
}
