/*
 * Draws and drives one column header of a BListView, placed in a BPanel whose own parent is the
 * list. Every paint goes through CalBuffPaint, which renders the state background, an optional
 * image, the trimmed text and the tooltip into a reusable bitmap that OnPaint then copies onto the
 * screen. Dragging the right-edge BSplitter resizes the column: mouse-down snapshots every header
 * into the panel's buffer and hides them, mouse-move changes Width, and mouse-up lays the headers
 * out again and shows them. Dragging the header body runs a drag-and-drop carrying a DataDragDrop.
 * During that drag all sibling headers share one translucent _Mask bitmap, drawn by _RePaint, and
 * the drop handler rewrites PosIndex values that are then sorted back into display order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using utilitaires;
using LoadResources;
using System.Windows.Forms.VisualStyles;
using Parametre;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Listes
{
    /// <summary>
    /// Kept out of the designer toolbox. A header works only inside a container whose own parent is
    /// a BListView, because the List property casts Parent.Parent.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    internal class BenColumnHeader : Control
    {
        #region Constantes
        /// <summary>
        /// Smallest width, in pixels, that a shrinking splitter drag may leave;
        /// bSplitter1_MouseMove clamps to it, while growing has no limit.
        /// </summary>
        private const int MinTaille = 15;
        #endregion

        #region Variables

#pragma warning disable 0108
        /// <summary>
        /// Extra tooltip text, appended after InfoToolTip on its own line each time CalBuffPaint
        /// builds the tooltip; other classes in the assembly can set it.
        /// </summary>
        protected internal string _IInfoToolTip = "";
#pragma warning restore 0108

        /// <summary>
        /// Last non-zero width recorded by SizeChanged for a column that is neither NonVisible nor
        /// Cachee; it is 40 until the first such resize.
        /// </summary>
        internal int _SauvWidth = 40;
        /// <summary>
        /// Offsets added to the DisplayRectangle's X, Y, Width and Height before the image and text
        /// are laid out; negative Width or Height values shrink the drawing area.
        /// </summary>
        private Rectangle _MargeColumn = new Rectangle(0, 0, 0, 0);
        private string _InfoToolTip = "";
        /// <summary>
        /// Column model behind this header; Index reads and writes its PosIndex.
        /// </summary>
        internal BColumnHeader _Colonne = null;
        /// <summary>
        /// Mouse X of the previous MouseMove on the header; 0 means there is no earlier sample,
        /// which keeps the first move from starting a drag.
        /// </summary>
        private int _OldX = 0;
        private int _OldLeft;
        /// <summary>
        /// X, in the dragged header's client coordinates, where the drag began; it is copied to
        /// every sibling so that _RePaint keeps the ghost offset under the cursor.
        /// </summary>
        internal int _PostXPrimaire = 0;
        /// <summary>
        /// Snapshot of the dragged header. During a drag all sibling headers hold the same bitmap
        /// and drop it back to null afterwards; only the drag code in MouseMove disposes it.
        /// </summary>
        internal Bitmap _Mask = null;
        /// <summary>
        /// Off-screen image the header is rendered into. CalBuffPaint recreates it only when the
        /// display size changes, and OnPaint copies it to the screen.
        /// </summary>
        internal Bitmap _BufferControl = null;
        /// <summary>
        /// -1 means no entry is taken from the list's header image list.
        /// </summary>
        private int _ImageIndex = -1;
        private Image _Image = null;

        private string _IconPackImg;

        /// <summary>
        /// True from a splitter mouse-down until its mouse-up or mouse-leave; splitter moves resize
        /// the column only while it is set.
        /// </summary>
        private bool _VSplitMove = false;
        /// <summary>
        /// Hover and press flags feed the state that CalBuffPaint picks for the background.
        /// </summary>
        internal bool _BMouseEnter = false;
        private bool _BMousePress = false;
        /// <summary>
        /// When true, only the background is drawn (plus the Metro border for the check column
        /// header), the splitter is hidden, and drops onto this header become moves to the ends.
        /// </summary>
        internal bool _BoisMort = false;
        private bool _ReturnLigne = false;
        private ContentAlignment _TextAlign = ContentAlignment.MiddleLeft;
        private ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
        private bool _Cliquable = true;
        /// <summary>
        /// Whether _RePaint may draw the drop marker on this header; it is also checked on the next
        /// header to the right.
        /// </summary>
        internal bool _Trait = true;
        /// <summary>
        /// Group header above this column; _RePaint uses its bounds to show the marker when the
        /// cursor is over that group's right half.
        /// </summary>
        internal SupColumnHeader _RefSubTitre = null;

        /// <summary>
        /// Splitter docked on the right edge, used for resizing the column.
        /// </summary>
        internal BSplitter bSplitter1;
        #endregion

        #region Evenements
        /// <summary>
        /// Holds the handlers that the explicit HeaderClickColumn accessors combine; the Click
        /// handler invokes it.
        /// </summary>
        private BListView.PHeaderClickColumn ch = null; // .NET 1.1
        /// <summary>
        /// Holds the handlers that the explicit ChangeColonneDePlace accessors combine; it is
        /// invoked after a header drag finishes.
        /// </summary>
        private BListView.PChangeColonneDePlace ci = null; // .NET 1.1
        #endregion

        #region Propriétés
        /// <summary>
        /// Owning list, two levels up. With Parent null the getter throws NullReferenceException,
        /// and with a grandparent that is not a BListView it throws InvalidCastException. Every
        /// member that uses it therefore needs the header to be in place.
        /// </summary>
        private BListView List
        {
            get { return (BListView)Parent.Parent; }
        }

        public Rectangle MargeColumn
        {
            get { return _MargeColumn; }
            set { _MargeColumn = value; }
        }

        public string InfoToolTip
        {
            get { return _InfoToolTip; }
            set { _InfoToolTip = value; }
        }

        /// <summary>
        /// When false, hovering gives no hot look and clicks are not forwarded to
        /// HeaderClickColumn.
        /// </summary>
        [Category("Comportement"), Browsable(true), Description("Retourne ou définit si le control est this._Cliquable"), DefaultValue(true)]
        public bool Cliquable
        {
            get { return _Cliquable; }
            set { _Cliquable = value; }
        }

        /// <summary>
        /// Selects NoWrap or LineLimit formatting in CalBuffPaint; with LineLimit only lines that
        /// fit entirely are drawn.
        /// </summary>
        [Category("Apparence"),
            Browsable(true),
            Description("Retourne ou définit si le texte retourne à la ligne si la largeur est trop petite"),
            DefaultValue(false)]
        public bool ReturnLigne
        {
            get { return _ReturnLigne; }
            set { _ReturnLigne = value; }
        }

        /// <summary>
        /// Takes priority over Image once the list has a header image list and the index is 0 or
        /// more. An index past the image list's count then draws no image at all, even when Image
        /// is set.
        /// </summary>
        [Category("Apparence"), Browsable(true), Description("Retourne ou définit l'index de l'image affiché"), DefaultValue(-1)]
        public int ImageIndex
        {
            get { return _ImageIndex; }
            set { _ImageIndex = value; }
        }
        [Category("Apparence"), Browsable(true), Description("Image en direct"), DefaultValue(null)]
        public Image Image
        {
            get { return _Image; }
            set { _Image = value; }
        }

        /// <summary>
        /// Setting it also hides or shows the splitter; true brings the header to the front of its
        /// container's z-order.
        /// </summary>
        [Category("Apparence"), Browsable(true), Description("Désactive toutes les gestions graphiques"), DefaultValue(false)]
        public bool BoisMort
        {
            get { return _BoisMort; }
            set
            {
                _BoisMort = value;
                if (_BoisMort)
                {
                    this.bSplitter1.Visible = false;
                    BringToFront();
                }
                else
                    this.bSplitter1.Visible = true;
            }
        }

        // Position horizontal du header Colonne
        [Browsable(true), Category("Comportement"),
        Description("Position de la colonne")]
        public int Index
        {
            // This is the column's display position stored on _Colonne, not the control's place in
            // its container. With no column it reads 0 and writes are ignored.
            get
            {
                if (_Colonne != null)
                {
                    return _Colonne.PosIndex;
                }
                else
                    return 0;
            }
            set
            {
                if (_Colonne != null)
                {
                    _Colonne.PosIndex = value;
                }
            }
        }

        /// <summary>
        /// CalBuffPaint maps the vertical part to LineAlignment and the horizontal part to
        /// Alignment.
        /// </summary>
        [Category("Apparence"), Browsable(true), Description("Retourne ou définit l'alignement du texte dans le contrôle"), DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set { _TextAlign = value; }
        }

        /// <summary>
        /// Decides where the image goes and which side of the text area it takes space from.
        /// </summary>
        [Category("Apparence"), Browsable(true), Description("Retourne ou définit l'alignement de l'image"), DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
        public ContentAlignment ImageAlign
        {
            get { return _ImageAlign; }
            set { _ImageAlign = value; }
        }

        [Category("Apparence"), Browsable(true),
        Description("Retourne ou définit le nom de l'image dans l'iconepack"), DefaultValue("")]
        public string IconPackImg
        {
            get
            {
                return _IconPackImg;
            }
            // Null or blank names leave _Image as it was. At design time the image is cleared and
            // the control repainted, so CalBuffPaint loads it on every paint; at run time it is
            // loaded once into _Image through LoadPack.Images.
            set
            {
                _IconPackImg = value;
                if (_IconPackImg != null)
                {
                    if (_IconPackImg.Trim() != "")
                    {
                        if (Parametre.Params.DesignMode)
                        {
                            _Image = null;
                            Invalidate(this.ClientRectangle, true);
                        }
                        else
                        {
                            _Image = LoadResources.LoadPack.Images(_IconPackImg);
                        }
                    }
                }
            }
        }

        #endregion

        #region Couleurs

        /// <summary>
        /// Renderers for the normal, pressed and hot header states, shared by all headers and
        /// created on first use.
        /// </summary>
        static VisualStyleRenderer _RendererNORMAL = null;
        static VisualStyleRenderer _RendererPRESSED = null;
        static VisualStyleRenderer _RendererHOT = null;

        #endregion

        #region constructeur

        // Constructeur
        // ------------
        public BenColumnHeader()
        {
            // Must run first because it creates bSplitter1, which the following lines add as a
            // child and show.
            InitializeComponent();

            //Le control avec son parent direct l'accepte...
            this.Controls.Add(this.bSplitter1);

            // Pour gestion des double et du graph
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer |
                    ControlStyles.OptimizedDoubleBuffer, true);

            // _BoisMort still has its initial false value here, so the splitter starts visible.
            if (_BoisMort)
            {
                this.bSplitter1.Visible = false;
                BringToFront();
            }
            else
                this.bSplitter1.Visible = true;
        }

        /// <summary>
        /// Builds the 5-pixel splitter docked right and wires the splitter and header mouse and
        /// drag events; AllowDrop lets headers receive drops from one another.
        /// </summary>
        private void InitializeComponent()
        {
            this.bSplitter1 = new BSplitter();
            this.SuspendLayout();
            // 
            // bSplitter1
            // 
            this.bSplitter1.BackColor = System.Drawing.SystemColors.Control;
            this.bSplitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.bSplitter1.Location = new System.Drawing.Point(17, 17);
            this.bSplitter1.Name = "bSplitter1";
            this.bSplitter1.Size = new System.Drawing.Size(5, 10);
            this.bSplitter1.StatusBarHelp = "";
            this.bSplitter1.BackColor = System.Drawing.Color.Transparent;
            this.bSplitter1.TabIndex = 0;
            this.bSplitter1.TabStop = false;
            this.bSplitter1.MouseLeave += new System.EventHandler(this.bSplitter1_MouseLeave);
            this.bSplitter1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseDown);
            this.bSplitter1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseMove);
            this.bSplitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSplitter1_MouseUp);
            // 
            // BenColumnHeader
            // 
            this.AllowDrop = true;
            this.TabStop = false;
            this.MouseLeave += new System.EventHandler(this.BenColumnHeader_MouseLeave);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.BenColumnHeader_DragOver);
            this.Click += new System.EventHandler(this.BenColumnHeader_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.BenColumnHeader_DragDrop);
            this.MouseEnter += new System.EventHandler(this.BenColumnHeader_MouseEnter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BenColumnHeader_MouseUp);
            this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.BenColumnHeader_GiveFeedback);
            this.SizeChanged += new System.EventHandler(this.BenColumnHeader_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        #region Dessin du controle
        //reprensente le control
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Nothing is drawn while the list has _ImediateModification off, not even the
            // background, nor once the header is taken off its list (Mono paints it as it leaves).
            if (Parent == null || !List._ImediateModification) return;
            // Renders into _BufferControl, then copies it unscaled. When the width is zero or less
            // the buffer is not rebuilt, and whatever buffer already exists is drawn.
            CalBuffPaint();

            if (_BufferControl != null)
                pe.Graphics.DrawImageUnscaled(_BufferControl, 0, 0);
        }
        //reprensente le control
        public void ForceOnPaint(PaintEventArgs pe)
        {
            // Lets other code paint this header onto any Graphics, with the same guards as
            // OnPaint.
            OnPaint(pe);
        }
        /// <summary>
        /// Rebuilds the whole header image: the background chosen by state, then, unless _BoisMort
        /// is set, the image, text and tooltip, and finally the drag ghost. bSplitter1_MouseDown
        /// also calls it on every header so their buffers are current before they are hidden.
        /// </summary>
        internal void CalBuffPaint()
        {
            if (this.DisplayRectangle.Width <= 0) return;

            // The bitmap is reused while its size matches; on a resize the old one is disposed and
            // a new one of the display size is created.
            if ((_BufferControl == null) || (_BufferControl.Width != this.DisplayRectangle.Width) || (_BufferControl.Height != this.DisplayRectangle.Height))
            {
                if (_BufferControl != null)
                    _BufferControl.Dispose();
                _BufferControl = new Bitmap(this.DisplayRectangle.Width, this.DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }

            // This Graphics is disposed in the finally block even if drawing throws.
            Graphics gbuff = Graphics.FromImage(_BufferControl);

            try
            {

                // ---------------------------
                // Fond contrôle

                // Normal
                int State = 1;
                // On Bouge
                if (!_BoisMort)
                {
                    // State 1 is normal, 2 hot and 3 pressed. Pressing wins over hovering,
                    // hovering counts only for a clickable header, and a _BoisMort header always
                    // stays at 1.
                    if (_BMousePress)
                    {
                        State = 3;
                    }
                    else if ((_BMouseEnter) && (_Cliquable))
                    {
                        State = 2;
                    }
                }



                // When IsThemeActive returns 1, a VisualStyleRenderer draws the header item
                // element for the state. Any other value gives a classic button: pushed for 3,
                // flat for 2 and normal otherwise.
                if (ThemeRoutines.IsThemeActive() == 1)
                {
                    switch (State)
                    {
                        case 1:
                            if (_RendererNORMAL == null)
                                _RendererNORMAL = new VisualStyleRenderer(VisualStyleElement.Header.Item.Normal);
                            _RendererNORMAL.DrawBackground(gbuff, this.DisplayRectangle);
                            break;
                        case 3:
                            if (_RendererPRESSED == null)
                                _RendererPRESSED = new VisualStyleRenderer(VisualStyleElement.Header.Item.Pressed);
                            _RendererPRESSED.DrawBackground(gbuff, this.DisplayRectangle);
                            break;
                        case 2:
                            if (_RendererHOT == null)
                                _RendererHOT = new VisualStyleRenderer(VisualStyleElement.Header.Item.Hot);
                            _RendererHOT.DrawBackground(gbuff, this.DisplayRectangle);
                            break;
                    }
                }
                else
                {
                    if (State == 3)
                    {
                        ControlPaint.DrawButton(gbuff, this.DisplayRectangle, ButtonState.Pushed);
                    }
                    else if (State == 2)
                    {
                        ControlPaint.DrawButton(gbuff, this.DisplayRectangle, ButtonState.Flat);
                    }
                    else
                        ControlPaint.DrawButton(gbuff, this.DisplayRectangle, ButtonState.Normal);
                }

                if (!_BoisMort)
                {
                    // In Metro style a one-pixel right border is drawn with the list's contour
                    // pen, from y=1 to Height-2.
                    if (List._Metro)
                    {
                        gbuff.DrawLine(List._PenContour, Width - 1, 1, Width - 1, Height - 2);
                    }

                    //EllipsisCharacter généré des "..." et non pas simplement un "..."
                    StringFormat _SF = new StringFormat();
                    // Text that does not fit is cut with an ellipsis; without ReturnLigne it stays
                    // on a single line.
                    _SF.Trimming = StringTrimming.EllipsisCharacter;
                    if (!_ReturnLigne)
                        _SF.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
                    else
                        _SF.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;

                    // Show underlines the character that follows an ampersand instead of drawing
                    // the ampersand itself.
                    _SF.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                    // The brush and the format are disposed at the end of this block.
                    SolidBrush _Brush = new SolidBrush(this.ForeColor);

                    #region Format du texte
                    // Attribution des StringAlignment suivant ce qui a étét dit u Control Header
                    switch (_TextAlign)
                    {

                        // Top, Middle and Bottom set LineAlignment to Near, Center and Far, and
                        // Left, Center and Right set Alignment the same way; for example,
                        // BottomRight gives Far and Far.
                        case ContentAlignment.BottomCenter:
                            {
                                _SF.LineAlignment = StringAlignment.Far;
                                _SF.Alignment = StringAlignment.Center;
                                break;
                            }
                        case ContentAlignment.BottomLeft:
                            {
                                _SF.LineAlignment = StringAlignment.Far;
                                _SF.Alignment = StringAlignment.Near;
                                break;
                            }
                        case ContentAlignment.BottomRight:
                            {
                                _SF.LineAlignment = StringAlignment.Far;
                                _SF.Alignment = StringAlignment.Far;
                                break;
                            }
                        case ContentAlignment.MiddleCenter:
                            {
                                _SF.LineAlignment = StringAlignment.Center;
                                _SF.Alignment = StringAlignment.Center;
                                break;
                            }
                        case ContentAlignment.MiddleLeft:
                            {
                                _SF.LineAlignment = StringAlignment.Center;
                                _SF.Alignment = StringAlignment.Near;
                                break;
                            }
                        case ContentAlignment.MiddleRight:
                            {
                                _SF.LineAlignment = StringAlignment.Center;
                                _SF.Alignment = StringAlignment.Far;
                                break;
                            }
                        case ContentAlignment.TopCenter:
                            {
                                _SF.LineAlignment = StringAlignment.Near;
                                _SF.Alignment = StringAlignment.Center;
                                break;
                            }
                        case ContentAlignment.TopLeft:
                            {
                                _SF.LineAlignment = StringAlignment.Near;
                                _SF.Alignment = StringAlignment.Near;
                                break;
                            }
                        case ContentAlignment.TopRight:
                            {
                                _SF.LineAlignment = StringAlignment.Near;
                                _SF.Alignment = StringAlignment.Far;
                                break;
                            }
                    }
                    #endregion


                    //image

                    int _TailleDecalageGauche = 0;
                    int _TailleDecalageDroite = 0;
                    int _TailleDecalageHaut = 0;
                    int _TailleDecalageBas = 0;

                    // _ImageCopie marks a bitmap taken from the ImageList indexer, which hands out
                    // a new bitmap each time and is disposed after drawing; _Image and pack images
                    // are left alone.
                    Bitmap _ImageEnCours = null;
                    bool _ImageCopie = false;

                    // Image sources are tried in order: the list's image list, then Image, then at
                    // design time the icon pack.
                    if (List._HeaderImageList != null && this._ImageIndex >= 0)
                    {
                        if (this._ImageIndex < List._HeaderImageList.Images.Count)
                        {
                            _ImageEnCours = (Bitmap)List._HeaderImageList.Images[this._ImageIndex];
                            _ImageCopie = true;
                        }
                    }
                    else if (this._Image != null)
                    {
                        _ImageEnCours = (Bitmap)this._Image;
                    }
                    else if (Parametre.Params.DesignMode && this._IconPackImg != null)
                    {
                        if (_IconPackImg.Trim() != "")
                        {
                            _ImageEnCours = (Bitmap)LoadResources.LoadPack.Images(_IconPackImg);
                            if (_ImageEnCours == null)
                            {
                                _IconPackImg = "";
                            }
                        }
                    }

                    // Layout area is the display rectangle moved and resized by MargeColumn. For
                    // example, a 100x20 header with MargeColumn (2, 1, -4, -2) gives X 2, Y 1,
                    // width 96 and height 18.
                    Rectangle _RectangleImage2 = this.DisplayRectangle;

                    _RectangleImage2.X += _MargeColumn.X;
                    _RectangleImage2.Y += _MargeColumn.Y;
                    _RectangleImage2.Width += _MargeColumn.Width;
                    _RectangleImage2.Height += _MargeColumn.Height;

                    // il faut decaler le rectangle de dessin de l'image...
                    if (_ImageEnCours != null)
                    {

                        #region calcul du placement de l'image... (ImageAlign)
                        /////////////////////////////////////////////////
                        Rectangle _RectDes = new Rectangle();
                        Rectangle _RectImg = new Rectangle();
                        System.Drawing.Imaging.ImageAttributes _img = new System.Drawing.Imaging.ImageAttributes();
                        Point[] _destinationPoints = new Point[3];
                        // With H the layout height, each case draws into a square of side H-8, 4
                        // pixels below the top, and reads a source square of side H-4. Left cases
                        // use Left+4, right cases step back 4 plus the reserved width from the
                        // right edge, and centred cases use the middle. The reserved width is
                        // min(H-8, image width) for left and right, min(H-4, image width) for top
                        // and bottom, and nothing for MiddleCenter.
                        switch (_ImageAlign)
                        {

                            case ContentAlignment.BottomCenter:
                                _TailleDecalageBas = Math.Min(_RectangleImage2.Height - 4, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4 + (_RectangleImage2.Width - _RectangleImage2.Height) / 2, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle((_ImageEnCours.Width - (_RectangleImage2.Height - 4)) / 2, (_ImageEnCours.Height - (_RectangleImage2.Height - 4)), _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.MiddleCenter:
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4 + (_RectangleImage2.Width - _RectangleImage2.Height) / 2, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle((_ImageEnCours.Width - (_RectangleImage2.Height - 4)) / 2, (_ImageEnCours.Height - (_RectangleImage2.Height - 4)) / 2, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.TopCenter:
                                _TailleDecalageHaut = Math.Min(_RectangleImage2.Height - 4, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4 + (_RectangleImage2.Width - _RectangleImage2.Height) / 2, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle((_ImageEnCours.Width - (_RectangleImage2.Height - 4)) / 2, 0, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.BottomLeft:
                                _TailleDecalageGauche = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, _ImageEnCours.Height - (_RectangleImage2.Height - 4), _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            // Worked case with the 96x18 area at (2,1) and a 16x16 image: the
                            // reserve is min(10,16)=10, the destination is (6,5,10,10) and the
                            // source (0,1,14,14). The text box below becomes X 16, Y 3, width 78,
                            // height 14.
                            case ContentAlignment.MiddleLeft:
                                _TailleDecalageGauche = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, (_ImageEnCours.Height - (_RectangleImage2.Height - 4)) / 2, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.TopLeft:
                                _TailleDecalageGauche = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + 4, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, 0, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.BottomRight:
                                _TailleDecalageDroite = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + _RectangleImage2.Width - 4 - _TailleDecalageDroite, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, _ImageEnCours.Height - (_RectangleImage2.Height - 4), _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.MiddleRight:
                                _TailleDecalageDroite = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + _RectangleImage2.Width - 4 - _TailleDecalageDroite, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, (_ImageEnCours.Height - (_RectangleImage2.Height - 4)) / 2, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;

                            case ContentAlignment.TopRight:
                                _TailleDecalageDroite = Math.Min(_RectangleImage2.Height - 8, _ImageEnCours.Width);
                                _RectDes = new Rectangle(_RectangleImage2.Left + _RectangleImage2.Width - 4 - _TailleDecalageDroite, _RectangleImage2.Top + 4, _RectangleImage2.Height - 8, _RectangleImage2.Height - 8);
                                _RectImg = new Rectangle(0, 0, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                                break;
                        }

                        // When the image is at least H-4 wide, the source square is re-centred on
                        // both axes and replaces the source chosen by the case; narrower images
                        // keep the case's source.
                        if (!((_ImageEnCours.Width - (_RectangleImage2.Height - 4)) < 0))
                        {
                            _RectImg = new Rectangle((_ImageEnCours.Width - (_RectangleImage2.Height - 4)) / 2, (_ImageEnCours.Height - (_RectangleImage2.Height - 4)) / 2, _RectangleImage2.Height - 4, _RectangleImage2.Height - 4);
                        }

                        // The three points are the destination's top-left, top-right and
                        // bottom-left corners, as this DrawImage overload expects; the H-4 source
                        // square is scaled into the H-8 square.
                        _destinationPoints[0].X = _RectDes.X;
                        _destinationPoints[0].Y = _RectDes.Y;
                        _destinationPoints[1].X = _RectDes.X + _RectDes.Width;
                        _destinationPoints[1].Y = _RectDes.Y;
                        _destinationPoints[2].X = _RectDes.X;
                        _destinationPoints[2].Y = _RectDes.Y + _RectDes.Height;
                        // For a disabled header the attributes are prepared by
                        // Drawsplus.CalculDisable with the gray text colour; otherwise they stay
                        // empty.
                        if (!this.Enabled)
                        {
                            Drawsplus.CalculDisable(ref _img, SystemColors.GrayText);
                        }
                        gbuff.DrawImage(_ImageEnCours, _destinationPoints, _RectImg, GraphicsUnit.Pixel, _img);
                        if (_ImageCopie)
                            _ImageEnCours.Dispose();
                        ////////////////////////////////////////////////////
                        #endregion
                    }

                    // Définition de la position du texte dans le control
                    Rectangle _TextRect = new Rectangle(_RectangleImage2.Left + 4 + _TailleDecalageGauche
                        , _RectangleImage2.Top + 2 + _TailleDecalageHaut
                        , _RectangleImage2.Width - 8 - _TailleDecalageGauche - _TailleDecalageDroite
                        , _RectangleImage2.Height - 4 - _TailleDecalageHaut - _TailleDecalageBas);

                    // x0 receives how many characters fit in the text box with this format. Fewer
                    // than the full length means the text is cut, so the full text opens the
                    // tooltip. InfoToolTip and _IInfoToolTip follow on separate lines, and Text is
                    // the fallback when all of them are empty.
                    SizeF s = gbuff.MeasureString(this.Text, this.Font, new SizeF(_TextRect.Width, _TextRect.Height), _SF, out int x0, out int y0);
                    string _StrToolTip = "";
                    if (x0 < this.Text.Length)
                        _StrToolTip = this.Text;

                    if (_InfoToolTip.Length > 0)
                    {
                        if (_StrToolTip != "")
                            _StrToolTip += "\n";
                        _StrToolTip += _InfoToolTip;
                    }

                    if (_IInfoToolTip.Length > 0)
                    {
                        if (_StrToolTip != "")
                            _StrToolTip += "\n";
                        _StrToolTip += _IInfoToolTip;
                    }

                    if (_StrToolTip == "")
                        _StrToolTip = Text;

                    // This runs on every paint, so SetToolTip is called only when the text
                    // actually changes.
                    if (List._BToolTip.GetToolTip(this) != _StrToolTip)
                        List._BToolTip.SetToolTip(this, _StrToolTip);
                    // Affichage du texte du contrôle
                    if (this.Enabled)
                    {

                        // Enabled text uses ForeColor; disabled text is drawn with the gray text
                        // colour through ControlPaint.
                        gbuff.DrawString(this.Text, this.Font, _Brush, _TextRect, _SF);
                    }
                    else
                    {
                        ControlPaint.DrawStringDisabled(gbuff, Text, Font, SystemColors.GrayText, _TextRect, _SF);
                    }
                    _Brush.Dispose();
                    _SF.Dispose();
                }
                else
                {
                    // A _BoisMort header still draws the Metro right border when it is the list's
                    // check column header.
                    if (List._Metro && this== List.benColumnCheck0)
                    {
                        gbuff.DrawLine(List._PenContour, Width - 1, 1, Width - 1, Height - 2);
                    }
                }
                //--------------------Cas ou la souris est bloquée pendant un MoveColumn...
                _RePaint(gbuff);
            }
            finally
            {
                gbuff.Dispose();
            }

        }
        #endregion

        #region EvenementsGénéraux
        //------------------------------
        private void BenColumnHeader_MouseEnter(object sender, EventArgs e)
        {
            // Only invalidates; the hot look appears on the next paint.
            _BMouseEnter = true;
            this.Invalidate();
        }

        private void BenColumnHeader_MouseLeave(object sender, EventArgs e)
        {
            // Update repaints immediately, so the hot look is gone before the mouse's next target
            // paints.
            _BMouseEnter = false;
            this.Invalidate();
            this.Update();
        }


        private void BenColumnHeader_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release clears the pressed look, while only the left button sets it.
            _BMousePress = false;
            this.Invalidate();
        }

        //Activation du _BMousePress pour chageent de l'image du contrôle
        //----------------------------
        private void BenColumnHeader_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                _BMousePress = true;
                this.Invalidate();
            }
        }

        //------------------------
        private void bSplitter1_MouseMove(object sender, MouseEventArgs e)
        {
            // e.X is relative to the splitter on the right edge. Moves beyond 2 pixels grow the
            // column by e.X, moves of 0 or less shrink it but not below MinTaille, and 1 or 2
            // change nothing. For example, at Width 20 an e.X of -8 would give 12, so Width
            // becomes 15.
            if (_VSplitMove && e.Button == MouseButtons.Left)
            {
                int Decalage = e.X;

                if (Decalage > 2)
                    this.Width += Decalage;
                // Réduction
                else if (Decalage < 2)
                {
                    if (Decalage <= 0)
                    {
                        if (this.Width + Decalage >= MinTaille)
                            this.Width += Decalage;
                        else
                            if (this.Width != MinTaille)
                            this.Width = MinTaille;
                    }
                }

                // The list recomputes its page and the panel updates at once, so the resize shows
                // while the mouse is still down.
                List.RefreshPageList();
                this.Invalidate();
                this.Parent.Update();
            }
            _OldLeft = this.Parent.Left;
        }

        private void bSplitter1_MouseDown(object sender, MouseEventArgs e)
        {
            // Prepares the live resize. Each header's buffer is refreshed and the header hidden,
            // while widthT adds up their widths, plus the check column when MultiSelect is on. The
            // panel then renders everything into a new buffer of widthT by its height plus 30,
            // with _AfficheCadreSelecte off during that render.
            int widthT = 0;
            int col = 0;
            List._DesactiveHeader = true;

            if (List._MultiSelect)
            {
                widthT += List.benColumnCheck0.Width;
            }
            // Invalidatation visuel
            foreach (BColumnHeader c in List._Columns)
            {
                c.ControlHeader.CalBuffPaint();
                c.ControlHeader.Visible = false;
                widthT += c.ControlHeader.Width;
                // col ends up as this header's own Index, because Index reads the same PosIndex
                // that is compared here.
                if (Index == c.ControlHeader.Index)
                    col = c.PosIndex;
            }
            // The first header and the check column header are rebuffered only when they have a
            // width, then hidden like the others.
            if (List.benColumnHeader0.Width != 0)
                List.benColumnHeader0.CalBuffPaint();
            if (List.benColumnCheck0.Width != 0)
                List.benColumnCheck0.CalBuffPaint();

            List.benColumnHeader0.Visible = false;
            List.benColumnCheck0.Visible = false;



            if (((BPanel)Parent)._BufferControl != null)
                ((BPanel)Parent)._BufferControl.Dispose();
            ((BPanel)Parent)._BufferControl = new Bitmap(widthT, ((BPanel)Parent).Height + 30, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics buff = Graphics.FromImage(((BPanel)Parent)._BufferControl);
            ((BPanel)Parent)._AfficheCadreSelecte = false;
            ((BPanel)Parent).OnPaintCal(buff, 0, widthT, ((BPanel)Parent).Height + 30);

            ((BPanel)Parent)._AfficheCadreSelecte = true;
            ((BPanel)Parent)._MoveW = Width;
            // Only this header is shown again, so it and its splitter stay on screen during the
            // drag; _MoveW and _PosMove give the panel the start width and the moving column.
            this.Visible = true;
            ((BPanel)Parent)._PosMove = col;
            _VSplitMove = true;
            buff.Dispose();
        }

        private void bSplitter1_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the splitter stops resizing, but the headers hidden on mouse-down stay
            // hidden until the mouse-up handler shows them.
            _VSplitMove = false;
        }
        private void bSplitter1_MouseUp(object sender, MouseEventArgs e)
        {
            // Undoes what mouse-down changed: headers are laid out from the scroll position and
            // all shown again, and _PosMove -1 tells the panel no column is moving.
            _VSplitMove = false;
            List._DesactiveHeader = false;
            List._CalculPosHeader(-List.bhScrollBar.Value);
            foreach (BColumnHeader c in List._Columns)
            {
                c.ControlHeader.Visible = true;
            }
            List.benColumnHeader0.Visible = true;
            List.benColumnCheck0.Visible = true;
            ((BPanel)Parent)._PosMove = -1;
            ((BPanel)Parent).Invalidate();
        }

        private void BenColumnHeader_MouseMove(object sender, MouseEventArgs e)
        {
            // Only headers on the top row, with Top 0, can start a column drag.
            if (Top != 0)
                return;

            // A drag starts on a left-button move when the header is not _BoisMort, the list
            // allows ColumnMove, and an earlier sample exists at a different X.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && !_BoisMort
                && _OldX != e.X && _OldX != 0 && List.ColumnMove)
            {
                this._Mask = null;
                _BMousePress = true;
                // Painted with _BMousePress set, so the ghost carries the pressed look.
                Bitmap _bit = new Bitmap(DisplayRectangle.Width, DisplayRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics graph = Graphics.FromImage(_bit);
                graph.Clear(this.BackColor);
                OnPaint(new PaintEventArgs(graph, this.DisplayRectangle));
                graph.Dispose();

                // Every sibling header gets the grab offset, hides its splitter and shares _bit as
                // its mask; after DoDragDrop returns they are restored, and only then is _bit
                // disposed.
                Point p = this.PointToClient(Control.MousePosition);
                foreach (Control o in Parent.Controls)
                {
                    if (o is BenColumnHeader)
                    {
                        ((BenColumnHeader)o)._PostXPrimaire = p.X;
                        ((BenColumnHeader)o).bSplitter1.Visible = false;
                        ((BenColumnHeader)o)._Mask = _bit;
                    }
                }
                // DoDragDrop blocks until the drag ends, so the drop handlers run before the code
                // after it.
                DragDropEffects de = DoDragDrop(new DataDragDrop(this, Index), DragDropEffects.Copy
                 | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
                if (de == DragDropEffects.Move)
                {
                }
                _BMousePress = false;

                foreach (Control o in Parent.Controls)
                {
                    if (o is BenColumnHeader)
                    {
                        if (!((BenColumnHeader)o)._BoisMort) ((BenColumnHeader)o).bSplitter1.Visible = true;
                        ((BenColumnHeader)o)._Mask = null;
                    }
                }
                _bit.Dispose();
                // Drop handlers only change PosIndex. Sorting puts _Columns back in display order,
                // then ChangeColonneDePlace is raised with this header's new Index.
                ListColumnHeader.TrieDansLOdreDAffichage c = new ListColumnHeader.TrieDansLOdreDAffichage();
                List._Columns.Sort(c);
                if (ci != null) ci(Parent.Parent, new EventArgsColonneChange(Index));
                _Colonne._ListView.Refresh();
                _OldX = 0;
            }
            _OldX = e.X;
        }
        /// <summary>
        /// While a ghost exists, every control in the container is refreshed on each feedback call
        /// so the ghost follows the cursor.
        /// </summary>
        private void BenColumnHeader_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (this._Mask != null)
            {
                foreach (Control o in Parent.Controls)
                {
                    o.Refresh();
                }
            }
        }

        /// <summary>
        /// Reorders columns by setting PosIndex. i is the dragged item's index: a column position
        /// for a header, or a place in _SupColumns for a group header. Any exception is shown in a
        /// message box instead of escaping the drop.
        /// </summary>
        private void BenColumnHeader_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(DataDragDrop)))
                {
                    DataDragDrop data = (DataDragDrop)e.Data.GetData(typeof(DataDragDrop));
                    int i = data.Index;
                    if (!_BoisMort && data.Control is BenColumnHeader)
                    {
                        int index = Index;
                        BColumnHeader _col = null;
                        _col = List._Columns[index];



                        if (_col != null)
                        {
                            Point p = PointToClient(Control.MousePosition);

                            // A move happens when the drop side points past the target: the right
                            // half of a later target, the left half of an earlier one, or any drop
                            // two or more places away. For example, column 1 dropped on the left
                            // half of column 4 picks _Columns[3], and the dragged column takes
                            // that column's PosIndex.
                            if ((p.X >= this.Width / 2 && index > i) ||
                                (p.X < this.Width / 2 && index < i) ||
                                 (Math.Abs(index - i) >= 2))
                            {
                                if (i - index <= -2 && index > 0 && p.X < this.Width / 2)
                                {
                                    _col = List._Columns[index - 1];
                                }

                                // The loop runs over a copy, so PosIndex changes cannot disturb
                                // the enumeration of _Columns.
                                List<BColumnHeader> _Lc = new List<BColumnHeader>();
                                foreach (BColumnHeader cr in List._Columns)
                                {
                                    _Lc.Add(cr);
                                }

                                foreach (BColumnHeader cra in _Lc)
                                {
                                    BColumnHeader col = cra;
                                    if (col.PosIndex == i)
                                    {
                                        // When the moved column is the selected one, ColSelect
                                        // follows it to its new position.
                                        if (List.ColSelect == col.PosIndex)
                                        {
                                            col.PosIndex = _col.PosIndex;
                                            List.ColSelect = col.PosIndex;
                                        }

                                        else
                                            col.PosIndex = _col.PosIndex;

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A header dropped on a _BoisMort header goes to the last position, or to
                        // 0 when the target is the check column header.
                        if (data.Control is BenColumnHeader)
                        {
                            List<BColumnHeader> _Lc = new List<BColumnHeader>();
                            foreach (BColumnHeader cra in List._Columns)
                            {
                                _Lc.Add(cra);
                            }

                            foreach (BColumnHeader cra in _Lc)
                            {
                                BColumnHeader col = cra;
                                if (col.PosIndex == i)
                                {
                                    if (this != this.List.benColumnCheck0)
                                    {
                                        if (List.ColSelect == col.PosIndex)
                                        {
                                            col.PosIndex = List._Columns.Count - 1;
                                            List.ColSelect = col.PosIndex;
                                        }
                                        else
                                            col.PosIndex = List._Columns.Count - 1;
                                    }
                                    else
                                    {
                                        if (List.ColSelect == col.PosIndex)
                                        {
                                            col.PosIndex = 0;
                                            List.ColSelect = col.PosIndex;
                                        }
                                        else
                                            col.PosIndex = 0;
                                    }
                                }
                            }
                        }

                        else if (data.Control is SupColumnHeader)
                        {
                            // A group header dropped on a _BoisMort header other than the check
                            // column is placed from the last group. MinIndexSup starts at that
                            // group's first PosIndex, or its last one when the dragged group lies
                            // before it. Each dragged column above MinIndexSup takes it and raises
                            // it by one; the others take it unchanged. ColSelect ends at the
                            // group's first column.
                            if (BoisMort && this != List.benColumnCheck0)
                            {
                                SupColumnHeader LastSup = List._SupColumns[List._SupColumns.Count - 1];
                                int j = 0;
                                foreach (SupColumnHeader sup in List._SupColumns)
                                {
                                    SupColumnHeader DSup = sup;
                                    if (j == i)
                                    {
                                        int MinIndexSup = LastSup.BColumnHeaders[0].PosIndex;
                                        if (DSup.BColumnHeaders[0].PosIndex < MinIndexSup)
                                            MinIndexSup = LastSup.BColumnHeaders[LastSup.BColumnHeaders.Count - 1].PosIndex;
                                        foreach (BColumnHeader hcol in DSup.BColumnHeaders)
                                        {
                                            BColumnHeader col = hcol;
                                            if (col.PosIndex > MinIndexSup)
                                            {
                                                col.PosIndex = MinIndexSup;
                                                MinIndexSup++;
                                            }
                                            else
                                            {
                                                col.PosIndex = MinIndexSup;
                                            }
                                            if (List.ColSelect == j)
                                            {
                                                List.ColSelect = col.PosIndex;
                                            }
                                        }
                                        List.ColSelect = DSup.BColumnHeaders[0].PosIndex;
                                    }
                                    j++;
                                }
                            }

                            else if (BoisMort && this == List.benColumnCheck0)
                            {
                                // Dropped on the check column header, the group is placed from the
                                // first group's first PosIndex. Columns above MinIndexSup take it
                                // unchanged, while the others take it and raise it by one.
                                SupColumnHeader LastSup = List._SupColumns[0];
                                int j = 0;
                                foreach (SupColumnHeader sup in List._SupColumns)
                                {
                                    SupColumnHeader DSup = sup;
                                    if (j == i)
                                    {
                                        int MinIndexSup = LastSup.BColumnHeaders[0].PosIndex;
                                        if (DSup.BColumnHeaders[0].PosIndex > MinIndexSup)
                                            MinIndexSup = LastSup.BColumnHeaders[0].PosIndex;
                                        foreach (BColumnHeader hcol in DSup.BColumnHeaders)
                                        {
                                            BColumnHeader col = hcol;
                                            if (col.PosIndex > MinIndexSup)
                                            {
                                                col.PosIndex = MinIndexSup;
                                            }
                                            else
                                            {
                                                col.PosIndex = MinIndexSup;
                                                MinIndexSup++;
                                            }
                                            if (List.ColSelect == j)
                                            {
                                                List.ColSelect = col.PosIndex;
                                            }
                                        }
                                        List.ColSelect = DSup.BColumnHeaders[0].PosIndex;
                                    }
                                    j++;
                                }
                            }
                            else
                            {
                                // Any other group drop is passed to the DragDrop handler of the
                                // group header that contains this column.
                                foreach (SupColumnHeader sup in List._SupColumns)
                                {
                                    foreach (BColumnHeader b in sup.BColumnHeaders)
                                    {
                                        if (b.ControlHeader == this)
                                        {
                                            sup.SupColumnHeader_DragDrop(sup, e);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception cr)
            {
                MessageBox.Show(FindForm(), cr.Message);
            }
        }
        /// <summary>
        /// Any DataDragDrop payload is accepted as a move, whatever control it came from; other
        /// data is refused.
        /// </summary>
        private void BenColumnHeader_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DataDragDrop)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Draws the drop marker and the drag ghost into this header's buffer while _Mask is set.
        /// </summary>
        private void _RePaint(Graphics gcontrol)
        {
            if (_Mask != null)
            {
                // Identity matrix except alpha, which is scaled by 0.5, so the ghost is drawn half
                // transparent.
                float[][] grayarray = { new float[]{1, 0, 0, 0, 0},
                                            new float[]{0, 1, 0, 0, 0},
                                            new float[]{0, 0, 1, 0, 0},
                                            new float[]{0, 0, 0, 0.5f, 0},
                                            new float[]{0, 0, 0, 0, 1}};

                //declare a color matrix object
                System.Drawing.Imaging.ColorMatrix graymatrix = new System.Drawing.Imaging.ColorMatrix(grayarray);

                //create image attributes class object and assign graymatrix to it
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                attributes.SetColorMatrix(graymatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);


                gcontrol.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                Point p = PointToClient(Control.MousePosition);

                Pen NoirL = new Pen(System.Drawing.Color.Navy, 2);
                // A 2-pixel navy line on the right edge marks the drop point. It appears when the
                // cursor is past this header's middle and before the middle of the next column,
                // which must also allow _Trait, or over the group header's right half. For
                // example, at width 80 with a next width of 60 it shows for X from 40 up to 109.
                if (!_BoisMort && this._Trait)
                {
                    int in1 = Index;
                    Control c = null;
                    if (in1 + 1 < List._Columns.Count)
                        c = List._Columns[in1 + 1].ControlHeader;

                    if (c != null)
                    {
                        if (p.X >= this.Width / 2 && p.X < this.Width + (c.Width / 2) && ((BenColumnHeader)c)._Trait)
                        {
                            gcontrol.DrawLine(NoirL, this.Width - 1, 0, this.Width - 1, this.Height);
                        }
                        else
                        {
                            if (this._RefSubTitre != null)
                            {
                                Point pt = _RefSubTitre.PointToClient(Control.MousePosition);
                                if (pt.X >= _RefSubTitre.Width / 2 && pt.X < _RefSubTitre.Width)
                                    gcontrol.DrawLine(NoirL, this.Width - 1, 0, this.Width - 1, this.Height);
                            }
                        }
                    }
                    else
                    {
                        // The last column needs only the cursor in its right half, or over the
                        // group header's right half.
                        if (p.X >= this.Width / 2)
                            gcontrol.DrawLine(NoirL, this.Width - 1, 0, this.Width - 1, this.Height);
                        else
                        {
                            if (this._RefSubTitre != null)
                            {

                                Point pt = _RefSubTitre.PointToClient(Control.MousePosition);
                                if (pt.X >= _RefSubTitre.Width / 2 && pt.X < _RefSubTitre.Width)
                                    gcontrol.DrawLine(NoirL, this.Width - 1, 0, this.Width - 1, this.Height);
                            }
                        }
                    }

                    // Column 0 also marks its left edge when the cursor is in its left half.
                    if (in1 == 0 && p.X < this.Width / 2)
                        gcontrol.DrawLine(NoirL, 1, 0, 1, this.Height);
                }

                // The ghost is placed at the cursor minus the grab offset, so each sibling draws
                // it at the same screen spot with the grabbed point under the mouse.
                Rectangle r = new Rectangle(p.X - _PostXPrimaire, 0, _Mask.Width, _Mask.Height);

                gcontrol.DrawImage(_Mask, r, 0, 0, _Mask.Width, _Mask.Height, GraphicsUnit.Pixel, attributes);
                NoirL.Dispose();
                attributes.Dispose();
            }
        }

        /// <summary>
        /// Forwards the click with this header's Index only when the header is clickable and a
        /// handler is attached.
        /// </summary>
        private void BenColumnHeader_Click(object sender, EventArgs e)
        {
            if (_Cliquable && ch != null) ch(sender, Index);
        }

        #endregion

        #region Evenements
        /// <summary>
        /// Explicit accessors keep the handlers in ch with Delegate.Combine and Delegate.Remove.
        /// </summary>
        public event BListView.PHeaderClickColumn HeaderClickColumn // .NET 1.1
        {
            add { ch = (BListView.PHeaderClickColumn)Delegate.Combine(ch, value); } // .NET 1.1
            remove { ch = (BListView.PHeaderClickColumn)Delegate.Remove(ch, value); } // .NET 1.1
        }

        /// <summary>
        /// Explicit accessors keep the handlers in ci the same way.
        /// </summary>
        public event BListView.PChangeColonneDePlace ChangeColonneDePlace // .NET 1.1
        {
            add { ci = (BListView.PChangeColonneDePlace)Delegate.Combine(ci, value); } // .NET 1.1
            remove { ci = (BListView.PChangeColonneDePlace)Delegate.Remove(ci, value); } // .NET 1.1
        }
        #endregion

        /// <summary>
        /// A width of zero is never stored, so _SauvWidth keeps the last width the shown column
        /// had.
        /// </summary>
        private void BenColumnHeader_SizeChanged(object sender, EventArgs e)
        {
            if (Width != 0)
            {
                // Under Mono, X may give a column hidden at width 0 its former width back, unshown: it is hidden
                // again, so that showing it sets its width and maps it
                if (_Colonne != null && (_Colonne.NonVisible || _Colonne.Cachee))
                    _Colonne.Cacher();
                else
                    _SauvWidth = Width;
            }
        }
        /// <summary>
        /// Raises Click as a real click would, so HeaderClickColumn fires under the same Cliquable
        /// check.
        /// </summary>
        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }
    }
}
