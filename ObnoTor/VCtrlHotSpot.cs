/*
 * Shows a themed warning balloon beside a control with an error: a title bar with an icon, a
 * description area, and an arrow pointing at the control. Construction goes through Init, which
 * builds the fonts, brushes and pen, subscribes to events on the form, the control and each of its
 * ancestors, then positions and shows the balloon. Moves, resizes, scrolls, tab switches and
 * collapse or expand of ancestors reposition it, and deactivating the form hides it. Close can be
 * called by the timer, the form closing, a control being disposed, or the control being edited in
 * PopAndGo mode; it tears down only once.
 */
namespace ObnoTor
{
    using ObnoTor.HotSpot;
    using ObnoTor.VirtualForms;
    using logger;
    using Parametre;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MelnoBex;

    public class VCtrlHotSpot : VVirtualForm
    {
        /// <summary>
        /// Drawn in the title bar inside _rTitleIcon on every paint.
        /// </summary>
        private static System.Drawing.Image ErrorIcon = LoadResources.LoadPack.Images("IconWarning");
        /// <summary>
        /// Duration of both the blend-in in Show and the blend-out in Close.
        /// </summary>
        private const uint OpenCloseAnimTimeMs = 200;
        private const VVirtualForm.AnimateMode OpenCloseAnimMode = VVirtualForm.AnimateMode.Blend;
        /// <summary>
        /// Used instead of the control's own title and description when the balloon points at a
        /// visible ancestor because the control itself is hidden.
        /// </summary>
        private static string _DeportedDesc = LoadResources.LoadPack.Translate("Il y a des erreurs sur des champs non affichés de cette section...");
        private static string _DeportedTitle = LoadResources.LoadPack.Translate("Il y a des erreurs !");
        /// <summary>
        /// Set by the first Close so that later calls, from other closing events, skip the
        /// teardown.
        /// </summary>
        private bool _Closed = false;
        /// <summary>
        /// Only the four-argument constructor changes this, and it does so before Init, because
        /// BindWithControl reads it to choose the closing trigger.
        /// </summary>
        private VCtrlHotSpotMode _Mode = VCtrlHotSpotMode.PopAndGo;
        /// <summary>
        /// Paint gate: PerformPaint draws nothing while this is false, which happens while hidden,
        /// after Close, or during a reposition from a scroll or collapse.
        /// </summary>
        private bool _Visible = true;
        /// <summary>
        /// Width reserved beside the body for the arrow; ComputeSizes overwrites it from the
        /// control width before any use, so the initial 100 is never drawn. decayY stays 0 in this
        /// code.
        /// </summary>
        private int decayX = 100;
        private int decayY = 0;
        private StringFormat _Gr_StringFormat;
        private Pen _Gr_BorderPen;
        private Brush _Gr_BackTitleBrush;
        private Brush _Gr_BackTextBrush;
        private Brush _Gr_ForeTextBrush;
        private Brush _Gr_ForeTitleBrush;
        /// <summary>
        /// The form holding the control; every binding, and the font, depend on it being found.
        /// </summary>
        private System.Windows.Forms.Form FormParent = null;
        private System.Windows.Forms.Control FormControl = null;
        private string _Title = "";
        private string _Description = "";
        /// <summary>
        /// Preferred side for the balloon body; RePosition tries it first and also falls back to
        /// it.
        /// </summary>
        private bool _doLeftMode = true;
        /// <summary>
        /// These rectangles and _rPts are in balloon-local pixels and are rebuilt by every
        /// ComputeSizes call, so the last probe in RePosition decides what is painted.
        /// </summary>
        private System.Drawing.Rectangle _rTitle;
        private System.Drawing.Rectangle _rWindow;
        private System.Drawing.Rectangle _rWindowText;
        private System.Drawing.Rectangle _rTitleIcon;
        private System.Drawing.Rectangle _rTitleText;
        private System.Drawing.Rectangle _rPointer;
        /// <summary>
        /// The control the arrow currently targets: either FormControl or the nearest visible
        /// ancestor. MeasureHeigth and PerformPaint compare it with FormControl to pick the text.
        /// </summary>
        private System.Windows.Forms.Control _DeportedControl;
        private System.Windows.Forms.Timer _CloseTimer;
        private System.Drawing.Point[] _rPts;
        /// <summary>
        /// Title bar height, written as a side effect of MeasureHeigth and read by ComputeSizes.
        /// </summary>
        private int _TitreHeight;
        private Font _Gr_TitleFont;
        private Font _Gr_TextFont;

        /// <summary>
        /// Builds the drawing objects from the form font and theme colours. In design mode nothing
        /// is created and the fields stay null.
        /// </summary>
        private void InitGraphElement()
        {
            if (!Params.DesignMode)
            {
                this._TitreHeight = 0;
                this._Gr_StringFormat = new StringFormat();
                this._Gr_StringFormat.Alignment = StringAlignment.Near;
                this._Gr_StringFormat.LineAlignment = StringAlignment.Center;
                // Text that is too long for its rectangle ends with an ellipsis.
                this._Gr_StringFormat.Trimming = StringTrimming.EllipsisCharacter;
                // The bold and regular fonts are copies of the form font; they stay null when the
                // form is missing, disposed or has no font.
                if ((this.FormParent != null) && !this.FormParent.IsDisposed && (this.FormParent.Font != null))
                {
                    this._Gr_TitleFont = new Font(this.FormParent.Font, FontStyle.Bold);
                    this._Gr_TextFont = new Font(this.FormParent.Font, FontStyle.Regular);
                }
                this._Gr_BackTitleBrush = new SolidBrush(CurrentUser.Params.Theme.ParamsCouleurUserAlertTBack);
                this._Gr_BackTextBrush = SystemBrushes.Control;
                this._Gr_BorderPen = new Pen(CurrentUser.Params.Theme.ParamsCouleurUserAlertTBack);
                this._Gr_ForeTextBrush = SystemBrushes.ControlText;
                this._Gr_ForeTitleBrush = new SolidBrush(CurrentUser.Params.Theme.ParamsCouleurUserAlertTitle);
            }
        }

        /// <summary>
        /// Frees what InitGraphElement created; Close calls it last, after unbinding and closing.
        /// </summary>
        private void ReleaseGraphElement()
        {
            // System brushes are shared and are not disposed.
            if (this._Gr_TitleFont != null)
                this._Gr_TitleFont.Dispose();
            if (this._Gr_TextFont != null)
                this._Gr_TextFont.Dispose();
            if (this._Gr_BackTitleBrush != null)
                this._Gr_BackTitleBrush.Dispose();
            if (this._Gr_ForeTitleBrush != null)
                this._Gr_ForeTitleBrush.Dispose();
            if (this._Gr_BorderPen != null)
                this._Gr_BorderPen.Dispose();
            if (this._Gr_StringFormat != null)
                this._Gr_StringFormat.Dispose();
        }

        /// <summary>
        /// When the control is already disposed nothing happens: no fields are set, no events are
        /// bound, and nothing is shown. The order matters: fonts must exist before RePosition
        /// measures text, and BindWithControl needs FormParent.
        /// </summary>
        private void Init(System.Windows.Forms.Control ControlOnError, string Titre, string Description)
        {
            if (!ControlOnError.IsDisposed)
            {
                this.FormParent = ControlOnError.FindForm();
                this.FormControl = ControlOnError;
                this._Title = Titre;
                this._Description = Description;

                // Even TabIndex prefers the left side, odd prefers the right. For example,
                // TabIndex 3 goes right, so controls next to each other in tab order alternate
                // sides.
                if ((FormControl.TabIndex % 2) == 0)
                    _doLeftMode = true;
                else _doLeftMode = false;
                if (!Params.DesignMode)
                {
                    // The theme transparency value becomes the balloon's alpha through a byte
                    // cast.
                    this.Alpha = (byte)CurrentUser.Params.Theme.ParamsTransparencyUserAlert;
                }
                this.InitGraphElement();
                this.BindWithControl();
                this.RePosition(this.FormControl);
                this.Show();
            }
        }

        /// <summary>
        /// Title and description come from the error's Titre and Cause.
        /// </summary>
        public VCtrlHotSpot(System.Windows.Forms.Control ControlOnError, UEG_Error Error)
        {
            this.Init(ControlOnError, Error.Titre, Error.Cause);
        }

        /// <summary>
        /// A balloon whose title is the message, with no description.
        /// </summary>
        public VCtrlHotSpot(System.Windows.Forms.Control ControlOnError, string Message)
        {
            this.Init(ControlOnError, Message, "");
        }

        /// <summary>
        /// Looks up the error by number through UEG_Error, then proceeds as with an error object.
        /// </summary>
        public VCtrlHotSpot(System.Windows.Forms.Control ControlOnError, int NoError)
        {
            UEG_Error Error = new UEG_Error(NoError);
            this.Init(ControlOnError, Error.Titre, Error.Cause);
        }

        public VCtrlHotSpot(System.Windows.Forms.Control ControlOnError, string Titre, string Description, VCtrlHotSpotMode ModeSpot)
        {
            _Mode = ModeSpot;
            this.Init(ControlOnError, Titre, Description);
        }

        /// <summary>
        /// Width is one fifth of the screen plus decayX, and height comes from measuring the text.
        /// Example: a screen 1920 wide gives a sizeX of 384. A control 200 wide gets a decayX of 40
        /// in left mode, so the width is 424, or 120 in right mode, so the width is 504.
        /// </summary>
        private System.Drawing.Size ComputeSizes(System.Windows.Forms.Control FControl, bool leftMode)
        {
            int decay = 2;
            int sizeX = Screen.FromControl(FControl).Bounds.Width / 5;
            int sizeY = this.MeasureHeigth(sizeX);
            // In left mode the body sits on the left and the arrow zone on the right. In right
            // mode both are mirrored.
            if (leftMode)
                decayX = (int)(FControl.Width * 0.2f);
            else decayX = (int)(FControl.Width * 0.6f);
            Size size = new Size(sizeX + decayX, sizeY + decayY);
            this.Size = size;
            if (leftMode)
            {
                this._rTitle = new System.Drawing.Rectangle(0, 0, (base.Bound.Width - decayX) - 1, this._TitreHeight);
                this._rWindow = new System.Drawing.Rectangle(0, this._TitreHeight, (base.Bound.Width - decayX) - 1, ((base.Bound.Height - decayY) - this._TitreHeight) - 1);
                this._rWindowText = new System.Drawing.Rectangle(4, this._TitreHeight, ((base.Bound.Width - decayX) - 4) - 1, ((base.Bound.Height - decayY) - this._TitreHeight) - 1);
                // The icon is a 16-pixel square centred vertically in the title bar. The title
                // text starts at x 24, to the right of it.
                this._rTitleIcon = new System.Drawing.Rectangle(4, (this._TitreHeight - 0x10) / 2, 0x10, 0x10);
                this._rTitleText = new System.Drawing.Rectangle(0x18, 0, ((base.Bound.Width - decayX) - 0x10) - 1, this._TitreHeight);
                // Arrow tip height: half the balloon plus half the control, which lands on the
                // control's middle once _Reposition centres the balloon on the control's top.
                // Example: a balloon 100 high and a control 30 high give 65. A control 250 high
                // gives 175, which is past the bottom, so the tip moves to 58.
                int yp = (size.Height / 2) + (FControl.Height / 2);
                if (yp > size.Height)
                    yp = (size.Height / 2) + 8;
                // The arrow is a polyline. It starts on the body edge at mid title height, runs
                // outward by a tenth of decayX, then slants down to the tip, which sits decay (2)
                // pixels from the far edge.
                this._rPts = new System.Drawing.Point[] { new System.Drawing.Point(size.Width - decayX, this._TitreHeight / 2), new System.Drawing.Point(size.Width - decayX + ((int)(decayX * 0.1f)), this._TitreHeight / 2), new System.Drawing.Point(size.Width - decay, yp) };
                System.Drawing.Point p = this._rPts[2];
                // A 4×4 square centred on the tip, which PerformPaint fills in the title colour.
                this._rPointer = new System.Drawing.Rectangle(size.Width - (2 * decay), p.Y - decay, decay * 2, decay * 2);
            }
            else
            {
                this._rTitle = new System.Drawing.Rectangle(decayX, 0, (base.Bound.Width - decayX) - 1, this._TitreHeight);
                this._rWindow = new Rectangle(decayX, this._TitreHeight, (base.Bound.Width - decayX) - 1, ((base.Bound.Height - decayY) - this._TitreHeight) - 1);
                this._rWindowText = new System.Drawing.Rectangle(decayX + 4, this._TitreHeight, ((base.Bound.Width - decayX) - 4) - 1, ((base.Bound.Height - decayY) - this._TitreHeight) - 1);
                this._rTitleIcon = new System.Drawing.Rectangle(decayX + 4, (this._TitreHeight - 0x10) / 2, 0x10, 0x10);
                this._rTitleText = new System.Drawing.Rectangle(decayX + 0x18, 0, ((base.Bound.Width - decayX) - 0x10) - 1, this._TitreHeight);
                int yp = (size.Height / 2) + (FControl.Height / 2);
                if (yp > size.Height)
                    yp = (size.Height / 2) + 8;
                // The mirror of the left-mode arrow: it starts on the body's left edge and ends 2
                // pixels from the balloon's left edge.
                this._rPts = new System.Drawing.Point[] { new System.Drawing.Point(decayX, this._TitreHeight / 2), new System.Drawing.Point(decayX - ((int)(decayX * 0.1f)), this._TitreHeight / 2), new System.Drawing.Point(decay, yp) };
                System.Drawing.Point p = this._rPts[2];
                this._rPointer = new System.Drawing.Rectangle(0, p.Y - decay, decay * 2, decay * 2);
            }
            return size;
        }

        protected override void PerformPaint(PaintEventArgs e)
        {
            // Paints only when the handle exists, the targeted control and the form are visible,
            // painting is not suppressed, and the geometry has been computed at least once.
            if (((this.Handle != IntPtr.Zero) && (this._DeportedControl != null) && (this._DeportedControl.Visible && this.FormParent.Visible)) && (this._Visible && (this._rPts != null)))
            {
                Graphics g = e.Graphics;
                System.Drawing.Rectangle r = base.Bound;
                r.Width--;
                r.Height--;
                // Fills come before borders so that the outlines are not covered.
                g.FillRectangle(this._Gr_BackTitleBrush, this._rTitle);
                g.FillRectangle(this._Gr_BackTextBrush, this._rWindow);
                g.DrawRectangle(this._Gr_BorderPen, this._rTitle);
                g.DrawRectangle(this._Gr_BorderPen, this._rWindow);
                g.DrawLines(this._Gr_BorderPen, this._rPts);
                g.FillRectangle(this._Gr_BackTitleBrush, this._rPointer);
                g.DrawImage(ErrorIcon, this._rTitleIcon);
                // When the arrow targets an ancestor, the generic text is shown, because the
                // faulty field itself is not on screen.
                if (this._DeportedControl == this.FormControl)
                {
                    g.DrawString(this._Title, this._Gr_TitleFont, this._Gr_ForeTitleBrush, this._rTitleText, this._Gr_StringFormat);
                    g.DrawString(this._Description, this._Gr_TextFont, this._Gr_ForeTextBrush, this._rWindowText, this._Gr_StringFormat);
                }
                else
                {
                    g.DrawString(_DeportedTitle, this._Gr_TitleFont, this._Gr_ForeTitleBrush, this._rTitleText, this._Gr_StringFormat);
                    g.DrawString(_DeportedDesc, this._Gr_TextFont, this._Gr_ForeTextBrush, this._rWindowText, this._Gr_StringFormat);
                }
            }
        }

        /// <summary>
        /// The 10×10 bitmap only supplies a Graphics object for measuring; nothing is drawn on it.
        /// Text wraps at width minus 8.
        /// </summary>
        private int MeasureHeigth(int width)
        {
            Bitmap b = new Bitmap(10, 10);
            try
            {
                Graphics g = Graphics.FromImage(b);
                try
                {
                    string Title = "";
                    string Desc = "";
                    // Picks the same text PerformPaint will draw, based on _DeportedControl, which
                    // _Reposition sets before ComputeSizes calls this.
                    if (this._DeportedControl == this.FormControl)
                    {
                        Title = this._Title;
                        Desc = this._Description;
                    }
                    else
                    {
                        Desc = _DeportedDesc;
                        Title = _DeportedTitle;
                    }
                    // Example: a title that measures 15.2 high becomes 16 + 8 = 24. A description
                    // of 40.1 then gives a total of 41 + 24 + 8 = 73.
                    _TitreHeight = ((int)Math.Ceiling((double)g.MeasureString(Title, this._Gr_TitleFont, width - 8, this._Gr_StringFormat).Height)) + 8;
                    return (((int)Math.Ceiling((double)g.MeasureString(Desc, this._Gr_TextFont, width - 8, this._Gr_StringFormat).Height)) + this._TitreHeight) + 8;

                }
                finally
                {
                    if (g != null)
                        g.Dispose();
                }
            }
            finally
            {
                if (b != null)
                    b.Dispose();
            }
        }

        /// <summary>
        /// Walks from the control up through every parent, adding or removing the same handlers.
        /// The balloon's screen position depends on each ancestor's moves, scrolls, tab switches
        /// and collapse state, and disposal of any ancestor closes the balloon. Removal works with
        /// new delegate instances because delegates with the same target and method compare equal.
        /// </summary>
        private void BindUnBindSpecialControl(System.Windows.Forms.Control Ctrl, bool bind)
        {
            if (bind)
            {
                Ctrl.Resize += new System.EventHandler(this.FormControl_Move);
                Ctrl.Move += new System.EventHandler(this.FormControl_Move);
                Ctrl.Disposed += new System.EventHandler(this.FormControl_HelpStop);
                // Forms and many containers are ScrollableControl, so their scrolls are caught
                // too.
                if (Ctrl is System.Windows.Forms.TabControl)
                    (Ctrl as System.Windows.Forms.TabControl).SelectedIndexChanged += new System.EventHandler(this.VCtrlHotSpot_SelectedIndexChanged);
                if (Ctrl is System.Windows.Forms.ScrollableControl)
                    (Ctrl as System.Windows.Forms.ScrollableControl).Scroll += new System.Windows.Forms.ScrollEventHandler(this.VCtrlHotSpot_Scroll);
                if (Ctrl is MelnoBex.VRetractGroup2)
                {
                    (Ctrl as MelnoBex.VRetractGroup2).Collapsed += new System.EventHandler(this.FormControl_Repos);
                    (Ctrl as MelnoBex.VRetractGroup2).Expanded += new System.EventHandler(this.FormControl_Repos);
                }
            }
            else
            {
                Ctrl.Resize -= new System.EventHandler(this.FormControl_Move);
                Ctrl.Move -= new System.EventHandler(this.FormControl_Move);
                Ctrl.Disposed -= new System.EventHandler(this.FormControl_HelpStop);
                //si le controle est un tabControl, il faut en plus :
                if (Ctrl is System.Windows.Forms.TabControl)
                    (Ctrl as System.Windows.Forms.TabControl).SelectedIndexChanged -= new System.EventHandler(this.VCtrlHotSpot_SelectedIndexChanged);
                if (Ctrl is System.Windows.Forms.ScrollableControl)
                    (Ctrl as System.Windows.Forms.ScrollableControl).Scroll -= new System.Windows.Forms.ScrollEventHandler(this.VCtrlHotSpot_Scroll);
                if (Ctrl is MelnoBex.VRetractGroup2)
                {
                    (Ctrl as MelnoBex.VRetractGroup2).Collapsed -= new System.EventHandler(this.FormControl_Repos);
                    (Ctrl as MelnoBex.VRetractGroup2).Expanded -= new System.EventHandler(this.FormControl_Repos);
                }
            }
            if (Ctrl.Parent != null)
                this.BindUnBindSpecialControl(Ctrl.Parent, bind);
        }

        /// <summary>
        /// A tab switch can hide or reveal the control, so the target is recomputed.
        /// </summary>
        void VCtrlHotSpot_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.RePosition(this.FormControl);
        }

        /// <summary>
        /// Form activation shows the balloon, deactivation hides it, and closing the form closes
        /// it. It does nothing when no form was found.
        /// </summary>
        public void BindWithControl()
        {
            if (this.FormParent != null)
            {
                this.FormParent.Move += new System.EventHandler(this.FormControl_Move);
                this.FormParent.Activated += new System.EventHandler(this.FormControl_Show);
                this.FormParent.Deactivate += new System.EventHandler(this.FormControl_Hide);
                this.FormParent.Closed += new System.EventHandler(this.FormControl_HelpStop);
                this.BindUnBindSpecialControl(this.FormControl, true);
                // PopAndStay closes only by timer or teardown events. PopAndGo closes on the first
                // data change for IHotModifiableCtrl controls, which Show focuses itself, and on
                // focus entry for any other control.
                switch (this._Mode)
                {
                    case VCtrlHotSpotMode.PopAndStay:
                        break;
                    case VCtrlHotSpotMode.PopAndGo:
                        if (this.FormControl is MelnoBex.IHotModifiableCtrl)
                            (this.FormControl as MelnoBex.IHotModifiableCtrl).DataChanged += new System.EventHandler(this.FormControl_HelpStop);
                        else this.FormControl.Enter += new System.EventHandler(this.FormControl_HelpStop);
                        break;
                }

            }
        }

        /// <summary>
        /// Mirrors BindWithControl handler by handler; _Mode is not changed after construction, so
        /// the same mode-specific handler is removed.
        /// </summary>
        public void UnBindFromControl()
        {
            if (this.FormParent == null)
                return;
            this.FormParent.Activated -= new System.EventHandler(this.FormControl_Show);
            this.FormParent.Deactivate -= new System.EventHandler(this.FormControl_Hide);
            this.FormParent.Move -= new System.EventHandler(this.FormControl_Move);
            this.FormParent.Closed -= new System.EventHandler(this.FormControl_HelpStop);
            this.BindUnBindSpecialControl(this.FormControl, false);
            switch (this._Mode)
            {
                case VCtrlHotSpotMode.PopAndStay:
                    return;
                case VCtrlHotSpotMode.PopAndGo:
                    if (this.FormControl is MelnoBex.IHotModifiableCtrl)
                        (this.FormControl as MelnoBex.IHotModifiableCtrl).DataChanged -= new System.EventHandler(this.FormControl_HelpStop);
                    else this.FormControl.Enter -= new System.EventHandler(this.FormControl_HelpStop);
                    break;
            }
        }

        /// <summary>
        /// Recomputes the position before showing. base.Show is called, so reactivating the form
        /// plays no sound, runs no animation and starts no new timer.
        /// </summary>
        private void FormControl_Show(object sender, System.EventArgs e)
        {
            this._Visible = true;
            this.RePosition(this.FormControl);
            base.Show();
        }

        /// <summary>
        /// Hides without closing; the bindings stay so the balloon can return when the form is
        /// activated again.
        /// </summary>
        private void FormControl_Hide(object sender, System.EventArgs e)
        {
            this._Visible = false;
            base.Hide();
        }

        /// <summary>
        /// The shared handler for every closing signal; Close's guard absorbs repeat calls.
        /// </summary>
        private void FormControl_HelpStop(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void FormControl_Move(object sender, System.EventArgs e)
        {
            this.RePosition(this.FormControl);
        }

        /// <summary>
        /// Painting is suppressed during the reposition. The finally block re-enables it and forces
        /// a repaint even if RePosition throws.
        /// </summary>
        private void FormControl_Repos(object sender, System.EventArgs e)
        {
            try
            {
                this._Visible = false;
                this.RePosition(this.FormControl);
            }
            finally
            {
                this._Visible = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Same pattern as FormControl_Repos, for scrolls of the control or any ancestor.
        /// </summary>
        private void VCtrlHotSpot_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                this._Visible = false;
                this.RePosition(this.FormControl);
            }
            finally
            {
                this._Visible = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Tries the preferred side first and falls back to the other side if the balloon would not
        /// fit wholly on the screen. If neither side fits, the balloon is placed on the preferred side. Probes
        /// pass Adjust false and only compute sizes; the last call with true moves the balloon.
        /// </summary>
        public void RePosition(System.Windows.Forms.Control FControl)
        {
            // Each probe calls ComputeSizes and overwrites the shared geometry, so a final call
            // with Adjust true is always made to leave the geometry matching the chosen side.
            bool doLeft = this._doLeftMode;
            if (!this._Reposition(FControl, doLeft, false))
            {
                doLeft = !doLeft;
                if (!this._Reposition(FControl, doLeft, false))
                    this._Reposition(FControl, this._doLeftMode, true);
                else this._Reposition(FControl, doLeft, true);
            }
            else this._Reposition(FControl, doLeft, true);
        }

        /// <summary>
        /// Returns whether the balloon fits on the screen containing the target. A control with no
        /// parent, or a disposed one, reports true without moving anything.
        /// </summary>
        private bool _Reposition(System.Windows.Forms.Control FControl, bool leftMode, bool Adjust)
        {
            // Set before ComputeSizes so the measured text matches the control or ancestor being
            // targeted.
            this._DeportedControl = FControl;
            if ((FControl.Parent != null) && !FControl.IsDisposed)
            {
                // The control's top-left corner is converted to screen coordinates through its
                // parent.
                System.Drawing.Point NewLocation = FControl.Parent.PointToScreen(FControl.Location);
                System.Drawing.Size sz = this.ComputeSizes(FControl, leftMode);
                System.Drawing.Point p = new System.Drawing.Point();
                // Left: the balloon's right edge ends 10 pixels inside the control's left edge, so
                // the tip lands 8 pixels in. Right: the balloon starts 10 pixels inside, and the
                // tip lands 12 pixels in.
                if (leftMode)
                {
                    p = new System.Drawing.Point(NewLocation.X + 1, NewLocation.Y + (FControl.Height / 2));
                    NewLocation.X += 10 - sz.Width;
                }
                else
                {
                    p = new System.Drawing.Point(NewLocation.X + 1, NewLocation.Y + (FControl.Height / 2));
                    NewLocation.X += 10;
                }

                // Centring the balloon on the control's top puts the tip at the control's vertical
                // middle. Example: a control at y 300 and 30 high, with a balloon 100 high, gives
                // a top of 250 and a tip at 315.
                NewLocation.Y -= sz.Height / 2;
                // A control that is hidden, or whose client area has no height, is treated as off
                // screen, and the balloon retargets its parent recursively, returning that result.
                bool vis = FControl.Visible;
                if (vis && (FControl.ClientRectangle.Height < 1))
                    vis = false;
                if (vis)
                {
                    if (Adjust)
                    {
                        // Location is only assigned when it changes, but the balloon is always
                        // repainted so new geometry shows.
                        if (NewLocation != this.Location)
                            Location = NewLocation;
                        this.Invalidate();
                    }
                }
                else return this._Reposition(FControl.Parent, leftMode, Adjust);
                // The fit test also runs on probe calls, which change only size and geometry, not
                // location.
                if (Screen.FromControl(FControl).Bounds.Contains(new Rectangle(NewLocation, sz)))
                    return true;
                else return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Plays the exclamation sound, then focuses the control and, for IHotModifiableCtrl, asks
        /// it to select the part to correct, then blends in. An automatic close is scheduled only
        /// when the configured duration exceeds 2 seconds; for example, 5 gives 5000 ms, while 2 or
        /// less keeps the balloon until another closing signal.
        /// </summary>
        public override void Show()
        {
            System.Media.SystemSounds.Exclamation.Play();
            if (this.FormControl is MelnoBex.IHotModifiableCtrl)
            {
                this.FormControl.Focus();
                (this.FormControl as MelnoBex.IHotModifiableCtrl).SelectToCorrect();
            }
            this._Visible = true;
            this.ShowAnimate(VVirtualForm.AnimateMode.Blend, OpenCloseAnimTimeMs);
            if (CurrentUser.Params.Comportement.ErrorBullDurationSec > 2)
            {
                this._CloseTimer = new System.Windows.Forms.Timer();
                this._CloseTimer.Tick += new System.EventHandler(this.myCloseTimer_Tick);
                this._CloseTimer.Interval = CurrentUser.Params.Comportement.ErrorBullDurationSec * 1000;
                this._CloseTimer.Start();
            }

        }

        /// <summary>
        /// Stops the timer first so it fires a single time.
        /// </summary>
        private void myCloseTimer_Tick(object sender, System.EventArgs e)
        {
            this._CloseTimer.Stop();
            this._CloseTimer = null;
            this.Close();
        }

        /// <summary>
        /// Setting this to true makes later Close calls do nothing.
        /// </summary>
        public bool Closed
        {
            get
            {
                return this._Closed;
            }
            set
            {
                this._Closed = value;
            }
        }

        /// <summary>
        /// Order: fade out, stop painting, unbind every handler, close the base form, and only then
        /// free the drawing objects.
        /// </summary>
        public override void Close()
        {
            if (!_Closed)
            {
                _Closed = true;
                this.HideAnimate(VVirtualForm.AnimateMode.Blend, OpenCloseAnimTimeMs);
                this._Visible = false;
                this.UnBindFromControl();
                base.Close();
                this.ReleaseGraphElement();
            }
        }
    }
}
