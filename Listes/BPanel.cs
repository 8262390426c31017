/*
 * Draws the rows, headers and grid of an owning BListView and turns mouse input into hover
 * tracking, selection, multi-selection, checkbox toggles, cell editing and drag-and-drop, all by
 * reading and writing the parent list's fields. OnPaint takes the parent's item lock and then
 * chooses one of three paths. It can copy a slice of a cached full-width bitmap according to the
 * horizontal scroll. It can paint live and overlay half-transparent slices of that bitmap around
 * the column whose PosIndex equals _PosMove. Otherwise it paints directly through OnPaintCal,
 * which calls OnPaintLigne once per row. PreSelectCalcule hit-tests the cursor into the parent's
 * hover row, column, tree-glyph and checkbox flags; MouseMove repaints only the rows whose hover
 * state changed, and MouseDown acts on those flags, so the hit test has to be current before a
 * click is handled.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using DesignProgress;
using Listes.DragDroppers;
using utilitaires;

#endregion

namespace Listes
{
    /// <summary>
    /// Panel used as the item surface of a BListView. ParentList must be assigned before any paint
    /// or mouse event reaches it, because almost every member dereferences it without a null check.
    /// </summary>
    internal class BPanel : Panel
    {

        /// <summary>
        /// Created with this panel as its target. OnPaint hands painting to it first, and MouseMove
        /// does nothing while its Waiting flag is set.
        /// </summary>
        public readonly GraphicWaiter GraphicWaiter;

        public BPanel()
        {
            InitializeComponent();
            GraphicWaiter = new GraphicWaiter(this);
            // Requests owner painting with all drawing done in WM_PAINT on a double buffer.
            // ResizeRedraw is switched off, so a resize does not invalidate the whole panel by
            // itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, false);
        }

        /// <summary>
        /// Windows message sent when the right mouse button is released.
        /// </summary>
        private const int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// Intercepts the right-button release before default processing so the parent list can
        /// react to it and veto the context menu. Any other message falls straight through to
        /// base.DefWndProc.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            bool toBreak = false;
            BListView.RightClickEventArgs rightClickArgs;
            switch (m.Msg)
            {
                case WM_RBUTTONUP:
                    //Find out if we are over the item - and do stuff
                    rightClickArgs = new BListView.RightClickEventArgs();
                    // LParam packs the client X in its low 16 bits and Y in its high 16 bits. For
                    // example, 0x00320064 gives X = 0x64 = 100 and Y = 0x32 = 50.
                    rightClickArgs.MouseCoords = new Point(m.LParam.ToInt32() & 0xffff, (ushort) (m.LParam.ToInt32() >> 16));
                    _ParentList._DoRightClickEventProcess(rightClickArgs);
                    // When the parent sets CancelContextMenu, base.DefWndProc is skipped for this
                    // message, so the default window procedure never sees the release that would
                    // otherwise lead to WM_CONTEXTMENU.
                    if (rightClickArgs.CancelContextMenu)
                        toBreak = true;
                    break;
            }
            if (toBreak == false)
                base.DefWndProc(ref m);
        }

        /// <summary>
        /// Attaches the panel's own mouse handlers. The constructor calls it before GraphicWaiter
        /// exists, and every handler guards on the parent's state before doing any work.
        /// </summary>
        private void InitializeComponent()
        {
            Click += BPanel_Click;
            MouseEnter += BPanel_MouseEnter;
            DoubleClick += BPanel_DoubleClick;
            MouseMove += BPanel_MouseMove;
            MouseLeave += BPanel_MouseLeave;
            MouseDown += BPanel_MouseDown;
        }

        /// <summary>
        /// Raised from MouseDown after a column checkbox cell is toggled. The sender is the parent
        /// list, not this panel, and the args carry either one item or the whole multi-selection.
        /// </summary>
        public event EventHandler<EventArgsCheckBox> EvCheckBoxChange;
        /// <summary>
        /// Raised only when the toggled checkbox lies in the parent's tree column. In that case
        /// EvCheckBoxChange is raised right after it as well.
        /// </summary>
        public event EventHandler<EventArgsCheckBox> EvTreeCheckBoxChange;

        /// <summary>
        /// Plain accessor over _ParentList with no validation. Painting and event handling read
        /// through both the property and the field interchangeably.
        /// </summary>
        public BListView ParentList
        {
            get { return _ParentList; }
            set { _ParentList = value; }
        }

        /// <summary>
        /// Paints the panel. The sequence is: optional wait display, guard, the parent lock, width
        /// totals, one of three drawing paths, editor repositioning, and finally the parent's
        /// ListPainted callback once the lock is released.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // When GraphicWaiter reports that it painted, nothing else is drawn and ListPainted is
            // not called.
            if (GraphicWaiter.Paint(pe.Graphics, BackColor))
                return;
            // While the parent's _ImediateModification is false, no drawing happens at all,
            // including the ListPainted callback.
            if (!ParentList._ImediateModification)
                return;
            // TailleX is the full content width: the check column plus every column. TailleXIrl
            // counts the check column plus only the columns whose PosIndex is below _PosMove.
            // Example: check 20, columns 100/80/60 at PosIndex 0/1/2 and _PosMove = 2 give TailleX
            // = 260 and TailleXIrl = 200. With _PosMove = -1, TailleXIrl is just the check width.
            int TailleX = 0;
            int TailleXIrl = 0;
            // Holding the parent's _ItemMutex for the whole paint serializes drawing with any
            // other code that takes the same lock around item or column changes.
            lock (ParentList._ItemMutex)
            {
                TailleX = 0;
                TailleXIrl = 0;
                if (_ParentList._MultiSelect)
                {
                    TailleX += _ParentList.benColumnCheck0.Width;
                    TailleXIrl += _ParentList.benColumnCheck0.Width;
                }
                foreach (BColumnHeader Entete in _ParentList._Columns)
                {
                    TailleX += Entete.ControlHeader.Width;
                    if (Entete.PosIndex < _PosMove) TailleXIrl += Entete.ControlHeader.Width;
                }
                // Cached path. The full-width bitmap is rendered once at offset 0 and then only
                // re-rendered here when its size no longer matches TailleX by Height. Each paint
                // copies the window that starts at the horizontal scroll value.
                if (_ParentList._DesactiveHeader && _PosMove == -1)
                {
                    var att = new ImageAttributes();
                    if (_BufferControl == null)
                    {
                        _BufferControl = new Bitmap(TailleX, Height, PixelFormat.Format32bppArgb);
                        Graphics Chc = Graphics.FromImage(_BufferControl);
                        OnPaintCal(Chc, 0, TailleX, Height);
                        Chc.Dispose();
                    }
                    if (_BufferControl.Width != TailleX || _BufferControl.Height != Height)
                    {
                        _BufferControl.Dispose();
                        _BufferControl = new Bitmap(TailleX, Height, PixelFormat.Format32bppArgb);
                        Graphics Chc = Graphics.FromImage(_BufferControl);
                        OnPaintCal(Chc, 0, TailleX, Height);
                        Chc.Dispose();
                    }
                    // The three points are the upper-left, upper-right and lower-left corners of
                    // the destination. Here they span the whole client area, and the source
                    // rectangle has the same size, so the copy is unscaled.
                    var destPara = new Point[3];
                    destPara[0].X = 0; //destinations for parallelogram
                    destPara[0].Y = 0;
                    destPara[1].X = Width;
                    destPara[1].Y = 0;
                    destPara[2].X = 0;
                    destPara[2].Y = Height;
                    var srcRectangle = new Rectangle(_ParentList.bhScrollBar.Value, 0, Width, Height);
                    pe.Graphics.DrawImage(_BufferControl, destPara, srcRectangle, GraphicsUnit.Pixel, att);
                    att.Dispose();
                }
                else if (_ParentList._DesactiveHeader && _PosMove != -1)
                {
                    var att = new ImageAttributes();
                    // Identity matrix except for the alpha row, which is scaled by 0.5, so the
                    // overlaid bitmap is drawn at half opacity.
                    var colorMatrixElements = new[]
                                                  {
                                                      new float[] {1, 0, 0, 0, 0},
                                                      new float[] {0, 1, 0, 0, 0},
                                                      new float[] {0, 0, 1, 0, 0},
                                                      new float[] {0, 0, 0, 0.5f, 0},
                                                      new float[] {0, 0, 0, 0, 1}
                                                  };
                    var colorMatrix = new ColorMatrix(colorMatrixElements);
                    att.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    pe.Graphics.CompositingMode = CompositingMode.SourceOver;

                    // The live rows are drawn first so that both overlay slices land on top of
                    // them.
                    OnPaintCal(pe.Graphics, -_ParentList.bhScrollBar.Value, TailleX, Height);
                    var destPara = new Point[3];
                    destPara[0].X = 0; //destinations for parallelogram
                    destPara[0].Y = 0;
                    // The first slice runs from the scroll offset up to the left edge of the
                    // column at _PosMove. Its width is TailleXIrl minus the scroll value, taken
                    // from the same bitmap coordinates.
                    destPara[1].X = TailleXIrl - _ParentList.bhScrollBar.Value;
                    destPara[1].Y = 0;
                    destPara[2].X = 0;
                    destPara[2].Y = Height;
                    var srcRectangle = new Rectangle(_ParentList.bhScrollBar.Value, 0, TailleXIrl - _ParentList.bhScrollBar.Value, Height);
                    pe.Graphics.DrawImage(_BufferControl, destPara, srcRectangle, GraphicsUnit.Pixel, att);


                    // The second slice starts on screen just past the column at _PosMove, pulled
                    // left by _Decalageligne. Example: TailleXIrl 200, width 60, scroll 0 and the
                    // default offset 1 give X = 259. Its source starts at TailleXIrl + _MoveW - 1
                    // and runs to the right edge of the panel.
                    destPara[0].X = (TailleXIrl + _ParentList._Columns[_PosMove].Width) - _ParentList.bhScrollBar.Value - _Decalageligne;
                    destPara[0].Y = 0; //destinations for parallelogram
                    destPara[1].X = Width;
                    destPara[1].Y = 0;
                    destPara[2].X = (TailleXIrl + _ParentList._Columns[_PosMove].Width) - _ParentList.bhScrollBar.Value - _Decalageligne;
                    destPara[2].Y = Height;
                    srcRectangle = new Rectangle((TailleXIrl + _MoveW) - _Decalageligne, 0, Width - (TailleXIrl + _ParentList._Columns[_PosMove].Width - _ParentList.bhScrollBar.Value) + _Decalageligne, Height);
                    pe.Graphics.DrawImage(_BufferControl, destPara, srcRectangle, GraphicsUnit.Pixel, att);
                    att.Dispose();
                }
                else
                    OnPaintCal(pe.Graphics, -_ParentList.bhScrollBar.Value, TailleX, Height);

                // While an edit box is visible and the selected row is on screen, the editor of
                // the selected column is kept aligned horizontally with that column under the
                // current scroll.
                if (ParentList._SaisieBox)
                {
                    if (!ParentList.ControlSaisies.Visible)
                    {
                    }
                    else if (_ParentList._Selected >= _ParentList._PremierVisible && _ParentList._Selected <= _ParentList._DernierVisible)
                    {
                        int TailleX2 = 0;
                        if (_ParentList._MultiSelect)
                            TailleX2 += _ParentList.benColumnCheck0.Width;
                        for (var i = 0; i < _ParentList._Columns.Count; i++)
                        {
                            var E = _ParentList._Columns[i];
                            // _ColSelect is compared with display positions here. The list is
                            // walked in index order, which OnPaintCal has just sorted into display
                            // order, so TailleX2 is that column's left edge.
                            if (E.PosIndex == _ParentList._ColSelect)
                            {
                                // The editor for the column's _TypeSaisie computes its own bounds
                                // from the column rectangle, widened by the parent's _RelatifX and
                                // _RelatifW. Only Left and Width are used, and each is assigned
                                // only when it differs from the current value.
                                var Rlb = _ParentList.ControlSaisies[E._TypeSaisie].DefBounds(new Rectangle(TailleX2 - _ParentList.bhScrollBar.Value + _ParentList._RelatifX, 0, E.ControlHeader.Width + _ParentList._RelatifW, 0));
                                if (Rlb.X != _ParentList.ControlSaisies[E._TypeSaisie].Left) _ParentList.ControlSaisies[E._TypeSaisie].Left = Rlb.X;
                                if (Rlb.Width != _ParentList.ControlSaisies[E._TypeSaisie].Width) _ParentList.ControlSaisies[E._TypeSaisie].Width = Rlb.Width;
                            }

                            TailleX2 += E.ControlHeader.Width;
                        }
                    }
                }
            }
            // Runs after the lock is released on every path that got past the two early returns.
            _ParentList.ListPainted(pe);
        }

        /// <summary>
        /// Horizontal pixel offset, 1 by default, subtracted from grid-line X positions and fill
        /// origins. Vertical lines therefore fall on a column's last pixel instead of the next
        /// column's first pixel.
        /// </summary>
        internal Int32 _Decalageligne = 1;

        /// <summary>
        /// Draws headers and rows onto any Graphics. X is the horizontal origin (0 for the cache
        /// bitmap, minus the scroll value on screen), W is the content width raised to at least the
        /// panel width, and H is the height limit. It also updates the parent's scroll state, its
        /// page size and _DernierVisible.
        /// </summary>
        internal void OnPaintCal(Graphics pe, int X, Int32 W, Int32 H)
        {
            if (_ParentList._PremierVisible < 0)
                _ParentList._PremierVisible = 0;
            // Hover is recomputed on every paint unless MouseLeave has suspended it, so the
            // highlighted row follows content that scrolls under a stationary cursor.
            if (!_SuspendrePreSelection) PreSelectCalcule();
            if (W < Width) W = Width;
            // NbreLigne counts the rows that fit completely below the header. Example: header 20,
            // height 100, rows 20: Y reaches 40, 60, 80 and 100, which are counted because they
            // are not above 100, and then 120 breaks, giving 4.
            int NbreLigne = 0;
            int Y = _ParentList._TailleEntete();
            if (_ParentList._PremierVisible >= 0)
            {
                for (Int32 k = _ParentList._PremierVisible; k < _ParentList._Items.Count; k++)
                {
                    Y += _ParentList._Items[k].Height;
                    if (Y > ClientRectangle.Height)
                        break;
                    NbreLigne++;
                }
            }
            // When the rows overflow or the list is scrolled, the parent's _SizeHeader is called
            // with 1; when everything fits it is called with 2. The _TestScroll check skips the
            // call when the parent already reports the matching state.
            if (Y > ClientRectangle.Height || _ParentList._PremierVisible != 0)
            {
                if (!_ParentList._TestScroll)
                {
                    _ParentList._SizeHeader(1);
                }
            }
            else
            {
                if (_ParentList._TestScroll)
                {
                    _ParentList._SizeHeader(2);
                }
            }
            // Page size is the number of fully visible rows minus one, with a floor of 1. With 4
            // rows visible, a page scroll moves 3 rows, so one row stays on screen across the
            // jump.
            if (NbreLigne > 1)
                _ParentList.bvScrollBar.LargeChange = NbreLigne - 1;
            else
                _ParentList.bvScrollBar.LargeChange = 1;
            // The columns are sorted in place into display order on every paint. Later loops here,
            // OnPaint's editor alignment, and MouseDown's use of _PrePosColSelect as a list index
            // all rely on that order.
            var MonTri = new ListColumnHeader.TrieDansLOdreDAffichage();

            Y = _ParentList._TailleEntete();
            _ParentList._Columns.Sort(MonTri);
            // Headers are drawn into this Graphics only in _DesactiveHeader mode, as images taken
            // from each header control's _BufferControl. A header is drawn only when its own
            // control is hidden.
            if (_ParentList._DesactiveHeader)
            {
                if (_ParentList._HeaderVisible)
                {
                    Int32 XBuffer = X;

                    if (_ParentList._MultiSelect)
                    {
                        // The check column's header bitmap is rebuilt through CalBuffPaint when it
                        // is missing or its width no longer matches the column.
                        if (_ParentList.benColumnCheck0._BufferControl != null)
                        {
                            if (_ParentList.benColumnCheck0.Width != _ParentList.benColumnCheck0._BufferControl.Width)
                                _ParentList.benColumnCheck0.CalBuffPaint();
                        }
                        else
                            _ParentList.benColumnCheck0.CalBuffPaint();
                        pe.DrawImage(_ParentList.benColumnCheck0._BufferControl, XBuffer, 0);
                        XBuffer += _ParentList.benColumnCheck0.Width;
                    }
                    int YSup = 0;
                    // Super headers occupy the top band at Y 0, and the regular headers are then
                    // drawn below it at _TailleSupHeader. Each one is drawn when it overlaps the
                    // panel or when _PosMove is -1; the latter covers the off-screen parts of the
                    // full-width cache bitmap.
                    if (_ParentList._SupHeaderVisible)
                    {
                        foreach (SupColumnHeader SuperColonne in _ParentList._SupColumns)
                        {
                            if ((XBuffer + SuperColonne.Width > 0 && XBuffer < Width) || _PosMove == -1)
                            {
                                if (SuperColonne._BufferControl != null && SuperColonne.Visible == false)
                                    pe.DrawImage(SuperColonne._BufferControl, XBuffer, YSup);
                            }
                            XBuffer += SuperColonne.Width;
                        }
                        YSup = _ParentList._TailleSupHeader;
                    }

                    XBuffer = X;
                    if (_ParentList._MultiSelect)
                        XBuffer += _ParentList.benColumnCheck0.Width;
                    foreach (BColumnHeader Entete in _ParentList._Columns)
                    {
                        // Same visibility rule as the super headers, except that the column at
                        // _PosMove is always drawn.
                        if ((XBuffer + Entete.Width > 0 && XBuffer < Width) || _PosMove == -1 || _PosMove == Entete.PosIndex)
                        {
                            if (Entete.ControlHeader._BufferControl != null && Entete.ControlHeader.Visible == false)
                                pe.DrawImage(Entete.ControlHeader._BufferControl, XBuffer, YSup);
                        }
                        XBuffer += Entete.Width;
                    }
                    // Filler header drawn after the last column whenever its width is non-zero.
                    // Its bitmap is built when missing and rebuilt when the widths differ.
                    if (_ParentList.benColumnHeader0._BufferControl != null)
                    {
                        if (_ParentList.benColumnHeader0.Width != 0)
                        {
                            if (_ParentList.benColumnHeader0.Width != _ParentList.benColumnHeader0._BufferControl.Width)
                                _ParentList.benColumnHeader0.CalBuffPaint();
                            pe.DrawImage(_ParentList.benColumnHeader0._BufferControl, XBuffer, 0);
                        }
                    }
                    else
                    {
                        if (_ParentList.benColumnHeader0.Width != 0)
                        {
                            _ParentList.benColumnHeader0.CalBuffPaint();
                            pe.DrawImage(_ParentList.benColumnHeader0._BufferControl, XBuffer, 0);
                        }
                    }
                }
            }
            // Each row is drawn before the height test, so a partly visible last row is still
            // painted but not recorded. _DernierVisible ends on the last row whose bottom is at or
            // above H. With an empty item list it is left unchanged.
            for (int i = ParentList._PremierVisible; i < _ParentList._Items.Count; i++)
            {
                OnPaintLigne(pe, i, Y, X, W, _ParentList._Items[i]);
                Y += _ParentList._Items[i].Height;
                if (Y > H)
                    break;
                ParentList._DernierVisible = i;
            }
            // When an active edit's row has scrolled out of view, the editor is moved just below
            // the parent (its height plus 10) instead of being hidden. A margin of one row past
            // _DernierVisible counts as visible here.
            if (ParentList._SaisieBox && ParentList.ContainsFocus && !_ParentList._DesactiveHeader)
            {
                if (ParentList.CaseEditActivate)
                {
                    if (_ParentList._Selected < _ParentList._PremierVisible || _ParentList._Selected > _ParentList._DernierVisible + 1)
                    {
                        if (_ParentList._ColSelect >= 0 && _ParentList._ColSelect < _ParentList._Columns.Count)
                        {
                            Rectangle Recta = ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds;
                            Recta.Y = ParentList.Height + 10;
                            ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds = Recta;
                        }
                    }
                }
            }
            // Continues the vertical grid lines through the empty area below the last row, from Y
            // down to H - 1, for the same columns the row painter would mark.
            if (_ParentList._GrillVertical)
            {
                if (Y < H)
                {
                    var pen5 = new Pen(_ParentList._ColorGrille);
                    Int32 XBuffer = X;
                    if (_ParentList._MultiSelect)
                    {
                        pe.DrawLine(pen5, XBuffer + _ParentList.benColumnCheck0.Width - _Decalageligne, Y, XBuffer + _ParentList.benColumnCheck0.Width - _Decalageligne, H - 1);
                        XBuffer += _ParentList.benColumnCheck0.Width;
                    }
                    foreach (BColumnHeader Entete in _ParentList._Columns)
                    {
                        if (((XBuffer + Entete.Width > 0 && XBuffer < Width) && !_ParentList._DesactiveHeader) || (_ParentList._DesactiveHeader && (_PosMove == -1 || _PosMove == Entete.PosIndex)))
                        {
                            pe.DrawLine(pen5, XBuffer + Entete.Width - _Decalageligne, Y, XBuffer + Entete.Width - _Decalageligne, H - 1);
                        }
                        XBuffer += Entete.Width;
                    }
                }
            }
        }

        /// <summary>
        /// When true, the selection frame is W - 1 wide so its right edge stays inside W. When
        /// false it is drawn W wide.
        /// </summary>
        internal bool _AfficheCadreSelecte = true;

        /// <summary>
        /// Paints one item at y with origin X over width W. It chooses a fill brush and an optional
        /// frame pen, then draws the check cell, each column cell, the trailing fill, the grid, the
        /// frame and the drop marker. i drives the alternating colours and the selection and hover
        /// tests.
        /// </summary>
        private void OnPaintLigne(Graphics pe, int i, int y, int X, Int32 W, BListViewItem item)
        {
            var format = new StringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.HotkeyPrefix = HotkeyPrefix.None;

            int x = X;

            // Membership in _ListeMultiSelect is found with a linear IndexOf for every painted
            // row.
            bool Selectmulti = false;
            if (_ParentList._MultiSelect)
            {
                if (_ParentList._ListeMultiSelect.Count != 0)
                    Selectmulti = (_ParentList._ListeMultiSelect.IndexOf(item) != -1);
            }
            _ParentList._ForceNondouble = false;
            SolidBrush solid = null;
            Pen Selectedpen = null;
            // With alternating rows, even indices use _BackColor_ligne1 and odd indices
            // _BackColor_ligne2. Index 0, the first item, is even. Without alternation every row
            // uses _BackColor_ligne2.
            if (_ParentList._UneLigneSur_2)
            {
                if ((i & 1) == 0)
                    solid = new SolidBrush(_ParentList._BackColor_ligne1);
                else
                    solid = new SolidBrush(_ParentList._BackColor_ligne2);
            }
            else
                solid = new SolidBrush(_ParentList._BackColor_ligne2);
            // The selected row takes precedence over hover because of the else-if. When the list
            // lacks focus and _HyperSelection is off, its frame and fill colours are passed
            // through Drawsplus.HLS_Transform with 0 and -100.
            if (i == _ParentList._Selected && _ParentList._ActiveSelection)
            {
                solid.Dispose();
                if (!_ParentList.ContainsFocus && !_ParentList._HyperSelection)
                {
                    Selectedpen = new Pen(Drawsplus.HLS_Transform(_ParentList._ColorSelectContour, 0, -100));
                    solid = new SolidBrush(Drawsplus.HLS_Transform(_ParentList.ColorSelectFond, 0, -100));
                }

                else
                {
                    Selectedpen = new Pen(_ParentList._ColorSelectContour);
                    solid = new SolidBrush(_ParentList.ColorSelectFond);
                }
            }
            else if (i == _ParentList.PreSelect && _ParentList._ActivePreSelection && !_ParentList._DesactiveHeader)
            {
                solid.Dispose();
                if (Selectmulti)
                    Selectedpen = new Pen(_ParentList._ColorPreSelectFond);
                else
                    Selectedpen = new Pen(_ParentList.ColorSelectFond);
                solid = new SolidBrush(_ParentList._ColorPreSelectFond);
            }
            // Multi-selected rows get the selection fill regardless of the branch above, but keep
            // any frame pen already chosen.
            if (Selectmulti)
            {
                solid.Dispose();
                if (!_ParentList.ContainsFocus && !_ParentList._HyperSelection)
                    solid = new SolidBrush(Drawsplus.HLS_Transform(_ParentList.ColorSelectFond, 0, -100));
                else
                    solid = new SolidBrush(_ParentList.ColorSelectFond);
            }
            int Hauter = item.Height;
            Rectangle Rect2;
            if (_ParentList._MultiSelect)
            {
                // The check cell is drawn when any part of it is right of 0 in normal mode, or in
                // _DesactiveHeader mode only when _PosMove is -1.
                if ((x + ParentList.benColumnCheck0.Width > 0 && !_ParentList._DesactiveHeader) || (_ParentList._DesactiveHeader && _PosMove == -1))
                {
                    Rect2 = new Rectangle(x, y, ParentList.benColumnCheck0.Width,
                                          Hauter);
                    {
                        pe.FillRectangle(solid,
                                         x,
                                         y, ParentList.benColumnCheck0.Width,
                                         Hauter);
                        // The parent draws the actual checkbox glyph for row i inside the cell
                        // that was just filled.
                        _ParentList._CheckBox(pe,
                                              new Rectangle(x, y,
                                                            ParentList.benColumnCheck0.Width,
                                                            Hauter), Hauter, i);
                    }
                }
                x += _ParentList.benColumnCheck0.Width;
            }
            for (int j = 0; j < _ParentList._Columns.Count; j++)
            {
                var Ent = _ParentList._Columns[j];
                // A column cell is painted when it overlaps the panel in normal mode, or in
                // _DesactiveHeader mode when it is at _PosMove or _PosMove is -1. Columns whose
                // Index falls beyond item.data only get the background fill.
                if ((x + Ent.Width > 0 && x < Width && !_ParentList._DesactiveHeader) || (_ParentList._DesactiveHeader && (_ParentList._DesactiveHeader && _PosMove == Ent.PosIndex || _PosMove == -1)))
                {
                    Rect2 = new Rectangle(x, y, Ent.Width, Hauter);
                    if (Ent.Index < item.data.Length)
                    {
                        _ParentList._PrintCase(pe, Rect2, item, Ent, format, i, Selectmulti);
                    }
                    else
                        pe.FillRectangle(solid, x, y, Ent.Width, Hauter); // draw it
                }
                x += Ent.Width;
            }
            // Fills from the end of the last column, pulled back by _Decalageligne, to W. Example:
            // W 500 and x 460 give a rectangle at 459 that is 41 wide.
            if (solid != null)
            {
                if (W - x + _Decalageligne > 0)
                {
                    pe.FillRectangle(solid, x - _Decalageligne, y, W - x + _Decalageligne, Hauter);
                }
            }
            // The horizontal grid line uses the row's last pixel row, y + Hauter - 1.
            if (_ParentList._GrillHorizontal)
            {
                var pen2 = new Pen(_ParentList._ColorGrille);
                pe.DrawLine(pen2, X, y + Hauter - 1, X + W, y + Hauter - 1);
                pen2.Dispose();
            }
            if (_ParentList._GrillVertical)
            {
                var pen2 = new Pen(_ParentList._ColorGrille);
                x = X;
                if (_ParentList._MultiSelect)
                {
                    pe.DrawLine(pen2, x + _ParentList.benColumnCheck0.Width - _Decalageligne, y, x + _ParentList.benColumnCheck0.Width - _Decalageligne, y + Hauter - 1);
                    x += _ParentList.benColumnCheck0.Width;
                }
                for (int j = 0; j < _ParentList._Columns.Count; j++)
                {
                    var Ent = _ParentList._Columns[j];
                    if (((x + Ent.Width > 0 && x < Width) && !_ParentList._DesactiveHeader) || (_ParentList._DesactiveHeader && (_PosMove == -1 || _PosMove == Ent.PosIndex)))
                    {
                        pe.DrawLine(pen2, x + Ent.Width - _Decalageligne, y, x + Ent.Width - _Decalageligne, y + Hauter - 1);
                    }

                    x += Ent.Width;
                }
                pen2.Dispose();
            }

            // The frame, when a pen was chosen, spans the whole row width starting at X, not only
            // the visible columns.
            if (Selectedpen != null)
            {
                if (_AfficheCadreSelecte)
                    pe.DrawRectangle(Selectedpen, X, y, W - 1, Hauter - 1);
                else
                    pe.DrawRectangle(Selectedpen, X, y, W, Hauter - 1);
            }
            // Drop marker for the item a drop would go before: a dark line across the top of the
            // row. An 8-pixel-wide downward triangle sits near the right edge of the display
            // rectangle, with points (PX2-8, y+2), (PX2, y+2) and (PX2-4, y+10).
            if (_ParentList._HandleDragAndDrop && _ParentList._DropBeforeItem == item)
            {
                int PX2 = X + W;
                pe.DrawLine(SystemPens.ControlDarkDark, X, y, PX2, y);
                PX2 = DisplayRectangle.X + DisplayRectangle.Width - 2;
                int dscale = 8;
                var arrpointf = new Point[3];
                arrpointf[0] = new Point(PX2 - dscale, y + 2);
                arrpointf[1] = new Point(PX2, y + 2);
                arrpointf[2] = new Point(PX2 - (dscale / 2), y + 2 + dscale);
                pe.FillPolygon(SystemBrushes.ControlDarkDark, arrpointf);
            }
            // The format, brush and pen created in this method are disposed before it returns.
            format.Dispose();
            solid.Dispose();
            if (Selectedpen != null)
                Selectedpen.Dispose();
        }

        /// <summary>
        /// Items captured at mouse-down for a possible drag. _DragDropDetector holds the press
        /// location used for the movement threshold.
        /// </summary>
        private BListViewItem[] _DragDropItemsToExport = null;
        private Point _DragDropDetector = new Point();

        /// <summary>
        /// Tracks hover on every move and may start a drag. It then repaints just the old and new
        /// hover rows straight onto the screen, without a full invalidation.
        /// </summary>
        private void BPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_ParentList._ImediateModification)
                return;
            if (GraphicWaiter.Waiting)
                return;
            PreSelectCalcule();
            if ((e.Button & MouseButtons.Left) > 0)
            {
                // A drag starts only with the left button held, drag-and-drop enabled, and the
                // cursor more than 8 pixels from the press point on either axis.
                if (_ParentList._HandleDragAndDrop && (Math.Abs(_DragDropDetector.X - e.X) > 8 || Math.Abs(_DragDropDetector.Y - e.Y) > 8))
                {
                    if (_DragDropItemsToExport != null)
                    {
                        int NbreObj = _DragDropItemsToExport.Length;
                        // The preview shows at most 7 items, 20 pixels per row, across the
                        // parent's width minus 16. Example: 10 captured items give a
                        // 140-pixel-tall image. Null entries are skipped, which leaves transparent
                        // space at the bottom.
                        if (NbreObj > 7) NbreObj = 7;
                        int LargeurMax = (_ParentList.Width - 16);
                        var img = new Bitmap(LargeurMax, 20*NbreObj, PixelFormat.Format32bppArgb);
                        Graphics g = Graphics.FromImage(img);
                        int p = 0;
                        for (int i = 0; i < NbreObj; i++)
                        {
                            if (_DragDropItemsToExport[i] != null)
                            {
                                OnPaintLigne(g, 0, p, 0, img.Width, _DragDropItemsToExport[i]);
                                p += 20;
                            }
                        }
                        g.Dispose();
                        // DoDragDrop returns only after the drag operation ends, and the preview
                        // bitmap is disposed at that point.
                        DoDragDrop(new ListDragObject(_DragDropItemsToExport,img), DragDropEffects.Copy | DragDropEffects.Move);
                        img.Dispose();
                    }
                }
            }
            if (_ParentList._ActivePreSelection)
            {
                // Rows are redrawn only when the hover row or column changed since the last move.
                // The drawing goes through CreateGraphics, so it bypasses the panel's double
                // buffer.
                if (_ParentList.PreSelect != _OldPreSelect || _ParentList.PreColSelect != _OldpreColSelect)
                {
                    Graphics G = CreateGraphics();
                    int TailleX = 0;
                    int Y = _ParentList._TailleEntete();
                    foreach (BColumnHeader Entete in _ParentList._Columns)
                    {
                        TailleX += Entete.ControlHeader.Width;
                    }

                    // As in OnPaintCal, the row width is raised to at least the panel width so row
                    // fills reach the right edge.
                    if (TailleX < Width)
                        TailleX = Width;
                    for (int i = ParentList._PremierVisible; i < _ParentList._Items.Count; i++)
                    {
                        BListViewItem Leto = _ParentList._Items[i];
                        if (i == _ParentList.PreSelect || i == _OldPreSelect)
                            if (ParentList._ImediateModification)
                                OnPaintLigne(G, i, Y, -_ParentList.bhScrollBar.Value, TailleX, Leto);
                        Y += Leto.Height;
                        if (Y > Height)
                            break;
                        ParentList._DernierVisible = i;
                    }
                    if (ParentList._SaisieBox && ParentList.ContainsFocus && !_ParentList._DesactiveHeader)
                    {
                        if (ParentList.CaseEditActivate)
                        {
                            // Same parking of an out-of-view editor as in OnPaintCal, but here
                            // without the one-row margin past _DernierVisible.
                            if (_ParentList._Selected < _ParentList._PremierVisible || _ParentList._Selected > _ParentList._DernierVisible)
                            {
                                if (_ParentList._ColSelect >= 0 && _ParentList._ColSelect < _ParentList._Columns.Count)
                                {
                                    Rectangle Recta = ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds;
                                    Recta.Y = ParentList.Height + 10;
                                    ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds = Recta;
                                }
                            }
                        }
                    }
                    G.Dispose();
                }
            }
            // Stored after every move, changed or not, so the next move compares against the
            // latest hit test.
            _OldPreSelect = _ParentList.PreSelect;
            _OldpreColSelect = _ParentList.PreColSelect;
        }

        /// <summary>
        /// Clears hover and suspends the recomputation in OnPaintCal, so the repaint triggered here
        /// does not put the hover back from the cursor position. MouseEnter lifts the suspension.
        /// </summary>
        private void BPanel_MouseLeave(object sender, EventArgs e)
        {
            if (!ParentList._ImediateModification)
                return;
            _ParentList._PreSelect = -1;
            _SuspendrePreSelection = true;
            if (_ParentList._ActivePreSelection)
            {
                Invalidate();
            }
            _OldPreSelect = -1;
        }

        /// <summary>
        /// Set by MouseLeave and cleared by MouseEnter. When true, OnPaintCal does not call
        /// PreSelectCalcule.
        /// </summary>
        private Boolean _SuspendrePreSelection = false;

        /// <summary>
        /// Hit-tests the current cursor into the parent's hover row, the column Index and display
        /// position, the tree-glyph flag and the checkbox-hover flag. It reads
        /// Control.MousePosition rather than event arguments, so paint code can call it too. The
        /// panel bounds check includes the right and bottom edge.
        /// </summary>
        internal void PreSelectCalcule()
        {
            if (!ParentList._ImediateModification)
                return;
            Point p = PointToClient(Control.MousePosition);
            if (p.X >= 0 && p.X <= ClientRectangle.Width && p.Y >= 0 && p.Y <= ClientRectangle.Height)
            {
                int BarrePosition = _ParentList._TailleEntete();
                _ParentList._PreColSelect = -1;
                _ParentList._PrePosColSelect = -1;
                _ParentList._PreSelect = -1;
                var FocusP = new Rectangle(0, 0, 0, 0);
                int FocusInd = 0;
                // Row search from the first visible row, with each row covering [top, top +
                // height). FocusP becomes a square of the row height at the row's top, and
                // FocusInd is the row height times the item's NiveauAbs.
                for (int k = ParentList._PremierVisible; k < _ParentList._Items.Count; k++)
                {
                    BListViewItem Leto = _ParentList._Items[k];
                    int Caco = Leto.Height;
                    if (p.Y >= BarrePosition && p.Y < BarrePosition + Caco)
                    {
                        _ParentList._PreSelect = k;
                        FocusInd = Caco*_ParentList._Items[k].NiveauAbs;
                        FocusP.Y = BarrePosition;
                        FocusP.Width = Caco;
                        FocusP.Height = Caco;
                        break;
                    }
                    BarrePosition += Caco;
                    if (BarrePosition > Height)
                        break;
                }
                int BarreGauche = -_ParentList.bhScrollBar.Value;
                bool Arbrecol = false;
                bool TestColcheckbox = false;
                bool TestBBmouseenter = false;
                if (_ParentList.PreSelect < _ParentList._Items.Count && _ParentList.PreSelect >= 0)
                {
                    var RecCheck = new Rectangle();
                    if (_ParentList._MultiSelect)
                    {
                        // The check-column box is a square of row height minus 4, centred in the
                        // column inset by 2. Example: height 20, width 24, scroll 0: start (2,
                        // top+2, 20×16), X += 2, giving a 16×16 box at X 4. A hit returns early
                        // with the column still at -1, which MouseDown treats as the check column.
                        int OptitRectangleColor = _ParentList._Items[_ParentList.PreSelect].Height - 4;
                        RecCheck = new Rectangle(BarreGauche + 2, FocusP.Y + 2,
                                                 _ParentList.benColumnCheck0.Width - 4, OptitRectangleColor);
                        RecCheck.X = RecCheck.X + (RecCheck.Width - OptitRectangleColor)/2;
                        RecCheck.Y = RecCheck.Y + (RecCheck.Height - OptitRectangleColor)/2;
                        RecCheck.Width = OptitRectangleColor;
                        RecCheck.Height = OptitRectangleColor;
                        if (RecCheck.Contains(p))
                        {
                            TestBBmouseenter = true;
                            _ParentList._ZoneGlyph = false;
                            if (TestBBmouseenter != _ParentList._BMouseEnter)
                            {
                                _ParentList._BMouseEnter = TestBBmouseenter;
                                Invalidate();
                            }
                            return;
                        }
                        BarreGauche += _ParentList.benColumnCheck0.Width;
                    }
                    foreach (BColumnHeader columnHeader in _ParentList._Columns)
                    {
                        BColumnHeader AhCoS = columnHeader;
                        if (p.X >= BarreGauche && p.X < BarreGauche + AhCoS.Width)
                        {
                            _ParentList._PreColSelect = AhCoS.Index;
                            _ParentList._PrePosColSelect = AhCoS.PosIndex;
                            FocusP.X = BarreGauche;
                            if (ReferenceEquals(_ParentList._TreeColumn, AhCoS))
                                Arbrecol = true;
                            if (AhCoS._CheckBox)
                            {
                                TestColcheckbox = true;
                                int OptitRectangleColor = _ParentList._Items[_ParentList.PreSelect].Height - 4;
                                RecCheck = new Rectangle(BarreGauche + 2, FocusP.Y + 2,
                                                         AhCoS.Width - 4, OptitRectangleColor);
                                // Places the column checkbox square, of size row height minus 4,
                                // inside the cell inset by 2, following _CheckAlign. Example:
                                // MiddleRight, cell starting at 50 and 100 wide, row height 20: X
                                // = 52 + 96 - 16 = 132, so the box spans 132 to 147.
                                switch (AhCoS._CheckAlign)
                                {
                                    case ContentAlignment.BottomCenter:
                                        RecCheck.X = RecCheck.X + (RecCheck.Width - OptitRectangleColor)/2;
                                        RecCheck.Y = RecCheck.Y + RecCheck.Height - OptitRectangleColor;
                                        break;
                                    case ContentAlignment.BottomLeft:
                                        RecCheck.Y = RecCheck.Y + RecCheck.Height - OptitRectangleColor;
                                        break;
                                    case ContentAlignment.BottomRight:
                                        RecCheck.X = RecCheck.X + RecCheck.Width - OptitRectangleColor;
                                        RecCheck.Y = RecCheck.Y + RecCheck.Height - OptitRectangleColor;
                                        break;
                                    case ContentAlignment.MiddleCenter:
                                        RecCheck.X = RecCheck.X + (RecCheck.Width - OptitRectangleColor)/2;
                                        RecCheck.Y = RecCheck.Y + (RecCheck.Height - OptitRectangleColor)/2;
                                        break;
                                    case ContentAlignment.MiddleLeft:
                                        RecCheck.Y = RecCheck.Y + (RecCheck.Height - OptitRectangleColor)/2;
                                        break;
                                    case ContentAlignment.MiddleRight:
                                        RecCheck.X = RecCheck.X + RecCheck.Width - OptitRectangleColor;
                                        RecCheck.Y = RecCheck.Y + (RecCheck.Height - OptitRectangleColor)/2;
                                        break;
                                    case ContentAlignment.TopCenter:
                                        RecCheck.X = RecCheck.X + (RecCheck.Width - OptitRectangleColor)/2;
                                        break;
                                    case ContentAlignment.TopLeft:
                                        break;
                                    case ContentAlignment.TopRight:
                                        RecCheck.X = RecCheck.X + RecCheck.Width - OptitRectangleColor;
                                        break;
                                    default:
                                        break;
                                }
                                RecCheck.Width = OptitRectangleColor;
                                RecCheck.Height = OptitRectangleColor;
                            }
                            // In the tree column, the glyph is the square just before the
                            // indentation end, and that column's checkbox is the next square.
                            // Example: level 2, height 20, column at 0: FocusInd 40 and FocusP.X =
                            // 20, so the glyph spans 20 to 39 and the checkbox 40 to 59.
                            if (_ParentList._TreeColumn != null && Arbrecol)
                            {
                                FocusP.X += FocusInd - FocusP.Height;
                                _ParentList._ZoneGlyph = p.X >= FocusP.X && p.X < FocusP.X + FocusP.Width && p.Y >= FocusP.Y && p.Y < FocusP.Y + FocusP.Height;
                                if (TestColcheckbox)
                                    TestBBmouseenter = p.X >= FocusP.X + FocusP.Width && p.X < FocusP.X + FocusP.Width*2 && p.Y >= FocusP.Y && p.Y < FocusP.Y + FocusP.Height;
                            }
                            else
                            {
                                _ParentList._ZoneGlyph = false;
                                if (TestColcheckbox)
                                    if (RecCheck.Contains(p))
                                        TestBBmouseenter = true;
                            }
                        }
                        // The loop does not stop at the matching column. It keeps accumulating
                        // widths, so only one column can match the cursor.
                        BarreGauche += AhCoS.Width;
                    }
                }
                // The panel is invalidated only when the checkbox-hover state flips, not on every
                // move over a box.
                if (TestBBmouseenter != _ParentList._BMouseEnter)
                {
                    _ParentList._BMouseEnter = TestBBmouseenter;
                    Invalidate();
                }
            }
            else
            {
                // With the cursor outside the panel, every hover field is reset except
                // _BMouseEnter, which keeps its last value.
                _ParentList._PreColSelect = -1;
                _ParentList._PrePosColSelect = -1;
                _ParentList._PreSelect = -1;
                _ParentList._ZoneGlyph = false;
            }
        }

        private void BPanel_MouseEnter(object sender, EventArgs e)
        {
            _SuspendrePreSelection = false;
        }

        /// <summary>
        /// Hover row and column that MouseMove last repainted for. Both use -1 for none.
        /// </summary>
        private int _OldPreSelect = -1;
        private int _OldpreColSelect = -1;


        /// <summary>
        /// Handles a press in this order: parent hook, focus, hit test, drag capture, tree toggle,
        /// checkbox toggle, then selection and editing. Every branch works from the hover fields,
        /// which is why PreSelectCalcule runs here when they look unset.
        /// </summary>
        private void BPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_ParentList._ImediateModification)
                return;

            _ParentList.IMouseDown(e);
            if (!_ParentList.ContainsFocus)
                _ParentList.Focus();
            if (_ParentList._ColSelect == -1 || _ParentList.PreSelect == -1)
            {
                PreSelectCalcule();
            }
            _DragDropDetector = e.Location;
            // ModifierKeys is compared for equality, so Ctrl or Shift held together with another
            // modifier falls to the plain branch. With exactly Ctrl or Shift, the drag list is the
            // current selection with the pressed item added at the front when it is not already in
            // it.
            if (_ParentList.MultiSelect && (ModifierKeys == Keys.Control || ModifierKeys == Keys.Shift))
            {
                var litMulti = new System.Collections.Generic.List<BListViewItem>();
                litMulti.AddRange(_ParentList.SelectedLines());
                if (!(litMulti.Contains(_ParentList.PreSelectedItem)))
                    litMulti.Insert(0, _ParentList.PreSelectedItem);
                _DragDropItemsToExport = litMulti.ToArray();
            }
            else
                _DragDropItemsToExport = new[]
                                             {
                                                 _ParentList.PreSelectedItem
                                             };
            int i = _ParentList.PreSelect;
            // A left press on the tree glyph of an existing row expands or collapses it, and
            // _ClickOff is set on the parent.
            if (_ParentList._TreeColumn != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (_ParentList._ZoneGlyph)
                    {
                        if (i >= 0 && i < _ParentList._Items.Count)
                        {
                            _ParentList._Items[i].InverseTree();
                            _ParentList._ClickOff = true;
                        }
                    }
                }
            }
            if (_ParentList._BMouseEnter)
            {
                if (_ParentList.PreColSelect < 0)
                {
                    // Check-column toggle. The key is the donnee of the data slot just past the
                    // last column. The key's presence in _ListCheck is flipped under _MutexMulti,
                    // taken with the lockTaken overload so that Exit runs only when the lock was
                    // acquired.
                    if (_ParentList._MultiSelect && (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right && _ParentList._SelectParClickDroit)))
                    {
                        if (i < 0)
                            return;
                        bool lok = false;
                        try
                        {
                            Monitor.Enter(_ParentList._MutexMulti, ref lok);
                            if (_ParentList._ListCheck.ContainsKey(_ParentList._Items[i].data[_ParentList.Columns.Count].donnee))
                                _ParentList._ListCheck.Remove(_ParentList._Items[i].data[_ParentList.Columns.Count].donnee);
                            else
                                _ParentList._ListCheck.Add(_ParentList._Items[i].data[_ParentList.Columns.Count].donnee, false);
                            _ParentList.OnEvMultiSelectCheckChange();
                        }
                        finally
                        {
                            if (lok)
                                Monitor.Exit(_ParentList._MutexMulti);
                        }
                    }
                }
                else
                {
                    // The current state comes from the cell Tag when it holds a CheckState,
                    // otherwise Unchecked. Checked becomes Unchecked, and anything else,
                    // Indeterminate included, becomes Checked.
                    var cs1 = CheckState.Unchecked;
                    if (i < 0)
                        return;
                    if (_ParentList._Items[i].data[_ParentList.PreColSelect].Tag is CheckState)
                        cs1 = (CheckState) _ParentList._Items[i].data[_ParentList.PreColSelect].Tag;
                    if (cs1 == CheckState.Checked)
                        cs1 = CheckState.Unchecked;
                    else
                        cs1 = CheckState.Checked;
                    // With a tree column, a toggle in that column sets the item's ForceCheckTree
                    // instead of the Tag and raises the tree event. In both cases EvCheckBoxChange
                    // then fires.
                    if (_ParentList._TreeColumn != null)
                    {
                        if (_ParentList._TreeColumn.Index == _ParentList.PreColSelect)
                        {
                            _ParentList._Items[i].ForceCheckTree = cs1;
                            if (EvTreeCheckBoxChange != null)
                                EvTreeCheckBoxChange(_ParentList,
                                                     new EventArgsCheckBox(_ParentList._Items[i], _ParentList.Columns[_ParentList.PreColSelect]));
                        }
                        else
                            _ParentList._Items[i].data[_ParentList.PreColSelect].Tag = cs1;
                        if (EvCheckBoxChange != null)
                            EvCheckBoxChange(_ParentList, new EventArgsCheckBox(_ParentList._Items[i], _ParentList.Columns[_ParentList.PreColSelect]));
                    }
                    else
                    {
                        // Without a tree column, toggling a row that belongs to the
                        // multi-selection applies the same state to every selected item and raises
                        // one event carrying the whole list.
                        if (_ParentList._MultiSelect)
                        {
                            System.Collections.Generic.List<BListViewItem> litMulti = _ParentList.GetMultiSelect();
                            if (litMulti.IndexOf(_ParentList._Items[i]) >= 0)
                            {
                                foreach (BListViewItem h in litMulti)
                                {
                                    h.data[_ParentList.PreColSelect].Tag = cs1;
                                }
                                if (EvCheckBoxChange != null)
                                    EvCheckBoxChange(_ParentList, new EventArgsCheckBox(litMulti, _ParentList.Columns[_ParentList.PreColSelect]));
                            }
                            else
                            {
                                _ParentList._Items[i].data[_ParentList.PreColSelect].Tag = cs1;
                                if (EvCheckBoxChange != null)
                                    EvCheckBoxChange(_ParentList, new EventArgsCheckBox(_ParentList._Items[i], _ParentList.Columns[_ParentList.PreColSelect]));
                            }
                        }
                        else
                        {
                            _ParentList._Items[i].data[_ParentList.PreColSelect].Tag = cs1;
                            if (EvCheckBoxChange != null)
                                EvCheckBoxChange(_ParentList, new EventArgsCheckBox(_ParentList._Items[i], _ParentList.Columns[_ParentList.PreColSelect]));
                        }
                    }
                }
                // Any checkbox-hover press repaints the panel, whichever branch handled it.
                Invalidate();
            }
            // Selection runs for a left press, or a right press when _SelectParClickDroit is on,
            // and only when the press was not on a tree glyph or a checkbox.
            if (((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right && _ParentList._SelectParClickDroit)) && !_ParentList._ZoneGlyph && !_ParentList._BMouseEnter)
            {
                if (i < 0)
                    return;
                if (_ParentList._MultiSelect)
                {
                    // Ctrl on an unselected row adds it and also adds the current single
                    // selection, so the earlier row joins the set. Ctrl on a selected row removes
                    // it, moves _Selected to the last remaining entry (or -1), and returns before
                    // SetSelect.
                    if (ModifierKeys == Keys.Control)
                    {
                        if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[i]) == -1)
                        {
                            if (_ParentList._Selected >= 0 && _ParentList._Selected < _ParentList.Items.Count)
                            {
                                if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[_ParentList._Selected]) == -1)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[_ParentList._Selected]);
                                }
                            }
                            _ParentList._ListeMultiSelect.Add(_ParentList.Items[i]);
                            _ParentList.OnEvMultiSelectChange();
                        }
                        else
                        {
                            _ParentList._ListeMultiSelect.Remove(_ParentList.Items[i]);
                            if (_ParentList._ListeMultiSelect.Count > 0)
                            {
                                _ParentList._Selected = _ParentList.Items.IndexOf(_ParentList._ListeMultiSelect[_ParentList._ListeMultiSelect.Count - 1]);
                            }
                            else
                            {
                                _ParentList.Selected = -1;
                            }
                            _ParentList.ChampRecherche = "";
                            _ParentList.Invalidate();
                            _ParentList.OnEvMultiSelectChange();
                            return;
                        }
                    }
                    else if (ModifierKeys == Keys.Shift)
                    {
                        bool TestChange = false;
                        if (_ParentList._ListeMultiSelect.Count > 0)
                        {
                            _ParentList._ListeMultiSelect.Clear();
                            TestChange = true;
                        }
                        if (_ParentList._Selected >= _ParentList.Items.Count)
                            _ParentList._Selected = _ParentList.Items.Count - 1;
                        if (_ParentList._Selected < 0)
                            _ParentList._Selected = 0;
                        if (_ParentList._Selected <= i)
                        {
                            for (int j = _ParentList._Selected; j <= i; j++)
                            {
                                _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                TestChange = true;
                            }
                        }
                        else
                        {
                            for (int j = _ParentList._Selected; j > i; j--)
                            {
                                _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                TestChange = true;
                            }
                        }
                        if (TestChange)
                            _ParentList.OnEvMultiSelectChange();
                    }
                    else if (ModifierKeys == (Keys.Shift | Keys.Control))
                    {
                        bool TestChange = false;
                        if (_ParentList._Selected >= _ParentList.Items.Count)
                            _ParentList._Selected = _ParentList.Items.Count - 1;
                        if (_ParentList._Selected < 0)
                            _ParentList._Selected = 0;
                        if (_ParentList._Selected <= i)
                        {
                            for (int j = _ParentList._Selected; j <= i; j++)
                            {
                                if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[j]) == -1)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                    TestChange = true;
                                }
                            }
                        }
                        else
                        {
                            for (int j = _ParentList._Selected; j > i; j--)
                            {
                                if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[j]) == -1)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                    TestChange = true;
                                }
                            }
                        }
                        if (TestChange)
                            _ParentList.OnEvMultiSelectChange();
                    }
                    else
                    {
                        if (_ParentList._ListeMultiSelect.Count > 0)
                        {
                            _ParentList._ListeMultiSelect.Clear();
                            _ParentList.OnEvMultiSelectChange();
                        }
                    }
                }
                // Moving to another row. When the hovered cell is editable and an edit is open,
                // that edit is validated first, and a true result from ValidetedEdit blocks both
                // the new edit and SetSelect. The column list is indexed by display position here,
                // which relies on the sort done in OnPaintCal.
                if (i != _ParentList._Selected)
                {
                    Boolean ValidationEncour = false;
                    if (_ParentList.PreColSelect >= 0 && _ParentList._SaisieBox && ParentList._Columns[_ParentList._PrePosColSelect].GetColonneEdit(i))
                    {
                        if (_ParentList.CaseEditActivate)
                        {
                            if (_ParentList._ValidationEncours)
                                return;
                            ValidationEncour = _ParentList.ValidetedEdit(EventArgsEdit.SensValidation.Aucun);
                        }
                        if (!ValidationEncour || !_ParentList.CaseEditActivate)
                        {
                            // When CanIEditLine refuses, any open edit is cancelled but the column
                            // still becomes current. Otherwise editing is enabled on that column
                            // and the editor is loaded through _LectureSaisie.
                            if (_ParentList.CanIEditLine(_ParentList._PrePosColSelect, i) == false)
                            {
                                if (_ParentList.CaseEditActivate)
                                {
                                    _ParentList.AnnuleSaisie();
                                }
                                _ParentList._ColSelect = _ParentList._PrePosColSelect;
                            }
                            else
                            {
                                _ParentList.CaseEditActivate = true;
                                _ParentList._ColSelect = _ParentList._PrePosColSelect;
                                _ParentList._LectureSaisie();
                            }
                        }
                    }
                    else if (_ParentList.CaseEditActivate)
                    {
                        _ParentList.AnnuleSaisie();
                    }
                    if (!ValidationEncour)
                        _ParentList.SetSelect(i);
                    _ParentList.ChampRecherche = "";
                }
                else if (_ParentList._Selected >= 0 && _ParentList.PreColSelect >= 0)
                {
                    if (ParentList._Columns[_ParentList._PrePosColSelect].GetColonneEdit(_ParentList._Selected) && _ParentList._SaisieBox)
                    {
                        if (_ParentList.CaseEditActivate)
                        {
                            if (_ParentList._ValidationEncours)
                                return;
                            if (_ParentList.ValidetedEdit(EventArgsEdit.SensValidation.Aucun) == false)
                                if (_ParentList.CanIEditLine(_ParentList._PrePosColSelect, _ParentList._Selected))
                                {
                                    _ParentList._ColSelect = _ParentList._PrePosColSelect;
                                    _ParentList.CaseEditActivate = true;
                                    _ParentList._ForceLoadEdit = true;
                                    _ParentList._LectureSaisie();
                                    _ParentList.Invalidate();
                                }
                        }
                        else if (_ParentList.CanIEditLine(_ParentList._PrePosColSelect, _ParentList._Selected))
                        {
                            _ParentList._ColSelect = _ParentList._PrePosColSelect;
                            _ParentList.CaseEditActivate = true;
                            _ParentList._ForceLoadEdit = true;
                            _ParentList._LectureSaisie();
                            _ParentList.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the parent's search panel holds focus, focus goes back to the list before the
        /// parent's click hook runs.
        /// </summary>
        private void BPanel_Click(object sender, EventArgs e)
        {
            if (!_ParentList._ImediateModification)
                return;
            if (_ParentList.vPanelRecherche.ContainsFocus)
                _ParentList.Focus();
            _ParentList.IClick(e);
        }

        /// <summary>
        /// Forwards double clicks to the parent unless painting is suspended.
        /// </summary>
        private void BPanel_DoubleClick(object sender, EventArgs e)
        {
            if (!_ParentList._ImediateModification)
                return;
            _ParentList.IDoubleClick(e);
        }

        /// <summary>
        /// Owning list; null until ParentList is assigned.
        /// </summary>
        private BListView _ParentList = null;

        /// <summary>
        /// Display position (PosIndex) of the column that painting treats specially, or -1 for
        /// none. It selects OnPaint's composite path and forces that column to be drawn.
        /// </summary>
        internal int _PosMove = -1;
        /// <summary>
        /// Added to TailleXIrl to locate the source X of the second overlay slice in OnPaint.
        /// </summary>
        internal int _MoveW = 0;

        /// <summary>
        /// Full-width bitmap of the list drawn at origin 0. OnPaint's cached path creates and
        /// resizes it, and its _PosMove path reads it.
        /// </summary>
        internal Bitmap _BufferControl = null;
    }
}
