/*
 * Provides a collapsible group control with a header and a body panel. The header holds a "+"/"-"
 * toggle button, a clickable title and optional buttons laid out from the right edge. The body is
 * a panel that hosts the nested child controls, with an optional bottom splitter for resizing the
 * group by dragging. Collapsing saves the full size in _RealSize and shrinks the control to the
 * header height; expanding restores that height. When a UserConfort object is supplied, the
 * height, panel height and collapsed state are read back under keys built from the control's Name
 * on the first UpdateIU call and saved again on each Resize. VRetractGroupBouton holds a header
 * button's text, icon and click handler until AddButton binds it to a real VButton.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex.Designers;

namespace MelnoBex
{
    [Designer(typeof(VNestedDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    public class VRetractGroup2
        : VUserControl, ISupportNestedDesigner
    {
        /// <summary>
        /// Horizontal indent of the body panel when UseLeftMargin is true. The two constants below
        /// are the header height without header buttons (21) and with them (31).
        /// </summary>
        private const int TailleMarge = 18;
        private const int TailleTop = 21;
        private const int TailleTopButton = 31;
        /// <summary>
        /// Size of the control when expanded. While the control is collapsed, the Size property
        /// returns this value instead of the real, header-only size.
        /// </summary>
        private Size _RealSize;
        bool _NePasSauvegarder = false;

        /// <summary>
        /// When true, Resize saves no layout values, and the first UpdateIU call stops before
        /// loading any.
        /// </summary>
        [System.ComponentModel.Description("Ne pas faire de sauvegarde des possition de ce VRetractGroup2"),
        System.ComponentModel.DefaultValue(false),
        System.ComponentModel.Category("VRetractGroup2"),
        System.ComponentModel.Browsable(true)]
        public bool NePasSauvegarder
        {
            get { return _NePasSauvegarder; }
            set { _NePasSauvegarder = value; }
        }

        /// <summary>
        /// X position of the leftmost header button placed so far. Zero means none has been placed
        /// yet, so the next button starts from the right edge.
        /// </summary>
        int _LastXButton = 0;
        VRetractGroupButtonCollection _Buttons = new VRetractGroupButtonCollection();
        /// <summary>
        /// VButtons created by AddButton, kept so that a rebuild can remove them from Controls
        /// before recreating them.
        /// </summary>
        List<VButton> _ButtonsAdded = new List<VButton>();
        [System.ComponentModel.Description("Buttons de l'entete de gauche à droite"),
        System.ComponentModel.Category("Apparence"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VRetractGroupButtonCollection Buttons
        {
            get
            {
                return _Buttons;
            }
        }

        [System.ComponentModel.Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public VPanel vPanelContainer
        {
            get
            {
                return _vPanelContainer;
            }
        }
        VSplitter vSplitterControl;
        VPanel _vPanelContainer;
        VLabel vLabelTitle;
        VButton vButtonCollapse;
        VTooltip vTooltip1;
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Titre de la zone rétractable"),
        System.ComponentModel.Category("Apparence")]
        public string Title
        {
            get
            {
                return vLabelTitle.Text;
            }
            // Invalidate repaints the header so the new title shows at once.
            set
            {
                vLabelTitle.Text = value;
                this.Invalidate();
            }
        }
        bool _UseLeftMargin = true;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Décalage vers la droit"),
        System.ComponentModel.Category("Apparence"),
        System.ComponentModel.DefaultValue(true)]
        public bool UseLeftMargin
        {
            get
            {
                return _UseLeftMargin;
            }
            set
            {
                // ReSizeControle only recomputes the panel while the control is expanded, so a
                // change made while collapsed shows up at the next expand.
                _UseLeftMargin = value;
                ReSizeControle();
            }
        }

        bool _CanResize = false;

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(false),
        System.ComponentModel.Description("Rétractation ?"),
        System.ComponentModel.Category("Apparence")]
        public bool IsCollapsed
        {
            get
            {
                return _Collapsed;
            }
            set
            {
                // Only a real change of state calls Collapse or Expand, and only those methods
                // raise the Collapsed and Expanded events.
                if (_Collapsed != value)
                {
                    if (value) Collapse(); else Expand();
                }
            }
        }

        [System.ComponentModel.DefaultValue(false),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Grippe de redimensionnement"),
        System.ComponentModel.Category("Apparence")]
        public bool ProvideGrip
        {
            get
            {
                return _CanResize;
            }
            set
            {
                _CanResize = value;
                // While collapsed the splitter stays hidden; OnExpanded then sets it again from
                // _CanResize.
                vSplitterControl.Visible = _CanResize && !_Collapsed;
                ReSizeControle();
            }
        }

        bool _Collapsed = false;

        /// <summary>
        /// Hides Control.Size so that callers reading the size of a collapsed group get its
        /// expanded size, not the header strip.
        /// </summary>
        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Taille de l'objet"),
        System.ComponentModel.Category("Apparence")]
        public new Size Size
        {
            get
            {
                if (_Collapsed)
                    return _RealSize;
                else
                    return base.Size;
            }
            set
            {
                // Storing the value in _RealSize first makes Expand, which is a no-op unless
                // collapsed, restore exactly this height.
                _RealSize = value;
                base.Size = value;
                Expand();
            }
        }
        /// <summary>
        /// Height the control takes when collapsed: 21 with no header buttons, 31 with at least
        /// one.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Size CollapseSize
        {
            get
            {
                if (_Buttons.Count == 0)
                    return new Size(this.Width, TailleTop);
                else
                    return new Size(this.Width, TailleTopButton);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public Size ExpandSize
        {
            get
            {
                return _RealSize;
            }
        }
        /// <summary>
        /// Hides Control.MinimumSize and works in body-panel terms: the header height is added on
        /// set and subtracted on get. With header buttons, setting (1,1) stores a base minimum of
        /// 1x32, and the getter returns 1x1 again.
        /// </summary>
        public new Size MinimumSize
        {
            get
            {
                if (_Buttons.Count == 0)
                    return new Size(base.MinimumSize.Width, base.MinimumSize.Height - TailleTop);
                else
                    return new Size(base.MinimumSize.Width, base.MinimumSize.Height - TailleTopButton);
            }
            set
            {
                if (_Buttons.Count == 0)
                    base.MinimumSize = new Size(value.Width, value.Height + TailleTop);
                else
                    base.MinimumSize = new Size(value.Width, value.Height + TailleTopButton);
            }
        }


        [System.ComponentModel.Description("Se produit lorsque cette zone rétractable est réduite"),
        System.ComponentModel.Category("Rétractation")]
        public event EventHandler Collapsed;

        [System.ComponentModel.Description("Se produit lorsque cette zone rétractable est déployée"),
        System.ComponentModel.Category("Rétractation")]
        public event EventHandler Expanded;

        /// <summary>
        /// ResizeRedraw is turned off because the layout is redrawn explicitly through ReSize and
        /// Invalidate. The designer leaves the toggle showing "+", and OnExpanded below switches it
        /// to "-" for the default expanded state.
        /// </summary>
        public VRetractGroup2()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, false);
            this.SetStyle(ControlStyles.Selectable, true);
            InitializeComponent();
            MinimumSize = new Size(1, 1);
            // Assigning the current value runs the setter, which hides the splitter (grip is off
            // by default) and lays out the panel.
            ProvideGrip = _CanResize;
            if (IsCollapsed)
            {
                OnCollapsed();
            }
            else
            {
                OnExpanded();
            }
        }

        /// <summary>
        /// Rebuilds the header buttons from _Buttons. The minimum size is assigned again so that
        /// the header-height term follows the current button count.
        /// </summary>
        private void _Buttons_CollectionChanged(object sender, EventArgs e)
        {
            MinimumSize = new Size(1, 1);
            foreach (VButton B in _ButtonsAdded)
            {
                this.Controls.Remove(B);
            }
            _ButtonsAdded.Clear();
            // Resetting to 0 makes the first re-added button start again from the right edge.
            _LastXButton = 0;
            foreach (VRetractGroupBouton B in _Buttons)
            {
                AddButton(B);
            }
        }

        #region ISupportNestedControlsDesigner Members

        /// <summary>
        /// Gives the nested designer the body panel, so controls dropped on the group at design
        /// time land inside the panel.
        /// </summary>
        public Control GetNestedControl()
        {
            return vPanelContainer;
        }

        #endregion

        #region Rétractation
        /// <summary>
        /// Layout is suspended on the control, the panel and the splitter so that hiding the panel
        /// and shrinking the height are laid out in one pass.
        /// </summary>
        public void Collapse()
        {
            if (_Collapsed) return;
            vTooltip1.RemoveAll();
            this.SuspendLayout();
            _vPanelContainer.SuspendLayout();
            vSplitterControl.SuspendLayout();
            try
            {
                // Must run before _Collapsed is set to true: after that, the Size getter would
                // return the stale _RealSize instead of the current size.
                _RealSize = Size;
                _Collapsed = true;
                OnCollapsed();
                if (_Buttons.Count == 0)
                    this.Height = TailleTop;
                else
                    this.Height = TailleTopButton;
                // Subscribers such as VRetractGroupDouble are notified while layout is still
                // suspended, so their docking changes join the same layout pass.
                if (Collapsed != null) Collapsed(this, EventArgs.Empty);
            }
            finally
            {
                _vPanelContainer.ResumeLayout();
                vSplitterControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Mirrors Collapse. It clears the state flag first, so Size and ReSizeControle see an
        /// expanded control, then restores the height saved in _RealSize.
        /// </summary>
        public void Expand()
        {
            if (!_Collapsed) return;
            vTooltip1.RemoveAll();
            this.SuspendLayout();
            _vPanelContainer.SuspendLayout();
            vSplitterControl.SuspendLayout();
            try
            {
                _Collapsed = false;
                OnExpanded();
                this.Height = _RealSize.Height;
                if (Expanded != null) Expanded(this, EventArgs.Empty);
            }
            finally
            {
                _vPanelContainer.ResumeLayout();
                vSplitterControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        private void OnCollapsed()
        {
            vButtonCollapse.Text = "+";
            vTooltip1.SetToolTip(vButtonCollapse, LoadResources.LoadPack.Translate("Etendre la zone rétractable"));
            _vPanelContainer.Visible = false;
            vSplitterControl.Visible = false;
        }

        /// <summary>
        /// The splitter comes back only if ProvideGrip is on. BringToFront lifts the panel above
        /// the other children in z-order before it is shown again.
        /// </summary>
        private void OnExpanded()
        {
            vButtonCollapse.Text = "-";
            vTooltip1.SetToolTip(vButtonCollapse, LoadResources.LoadPack.Translate("Réduire la zone rétractable"));
            vSplitterControl.Visible = _CanResize;
            _vPanelContainer.BringToFront();
            _vPanelContainer.Visible = true;
        }
        #endregion

        #region Mouvement souris
        /// <summary>
        /// Y position within the splitter where the current drag started. -1 means no drag is
        /// active.
        /// </summary>
        int _MouseStartY = -1;
        private void vSplitterControl_MouseDown(object sender, MouseEventArgs e)
        {
            _MouseStartY = e.Y;
        }

        private void vSplitterControl_MouseUp(object sender, MouseEventArgs e)
        {
            ApplyCorrection(e.Y);
            this.FindForm().Update();
            _MouseStartY = -1;
        }

        private void vSplitterControl_MouseMove(object sender, MouseEventArgs e)
        {
            // A resize happens only while the left button is held and MouseDown has recorded a
            // start point greater than zero.
            if (e.Button == MouseButtons.Left && _MouseStartY > 0)
            {
                ApplyCorrection(e.Y);
                this.FindForm().Update();
            }
        }

        /// <summary>
        /// Changes the height by how far the mouse has moved from the drag's start point. The
        /// splitter is docked to the bottom and moves with the new edge, so the next e.Y is again
        /// measured against that start. The height is clamped between the header height (plus the
        /// splitter when visible) and the parent's client height. For example, at height 204 a
        /// 30-pixel drag down gives 234, but a parent with a client height of 220 caps it at 220.
        /// </summary>
        private void ApplyCorrection(int Y)
        {
            int Diff = Y - _MouseStartY;
            int TailleMin = TailleTop;
            if (_Buttons.Count > 0) TailleMin = TailleTopButton;
            if (vSplitterControl.Visible) TailleMin += vSplitterControl.Height;
            if (this.Height + Diff > this.Parent.ClientSize.Height)
            {
                this.Height = this.Parent.ClientSize.Height;
            }
            else
            {
                if (this.Height + Diff < TailleMin)
                    this.Height = TailleMin;
                else
                    this.Height += Diff;
            }
        }


        /// <summary>
        /// Sets the expanded height programmatically. Because it is saved in _RealSize, a collapsed
        /// group uses it when next expanded.
        /// </summary>
        public void SetHeight(int Height)
        {
            _RealSize.Height = Height;
            if (!IsCollapsed)
            {
                this.SetBounds(this.Left, this.Top, this.Width, Height);
                if (_Buttons.Count == 0)
                    _vPanelContainer.Height = this.Height - TailleTop;
                else
                    _vPanelContainer.Height = this.Height - TailleTopButton;
                if (vSplitterControl.Visible)
                {
                    _vPanelContainer.Height -= vSplitterControl.Height;
                    // Puts the splitter right under the shortened panel so the two stay next to
                    // each other.
                    vSplitterControl.Top = _vPanelContainer.Top + _vPanelContainer.Height;
                }
                ReSize();
                this.Update();
            }
        }


        #endregion

        #region Gestion IU
        private void vButtonCollapse_Click(object sender, EventArgs e)
        {
            IsCollapsed = !IsCollapsed;
        }

        private void vLabelTitle_Click(object sender, EventArgs e)
        {
            IsCollapsed = !IsCollapsed;
        }

        private void vLabelTitle_MouseEnter(object sender, EventArgs e)
        {
            vLabelTitle.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurSelecteMenu;
        }

        private void vLabelTitle_MouseLeave(object sender, EventArgs e)
        {
            vLabelTitle.ForeColor = this.ForeColor;
        }



        /// <summary>
        /// Escape on the focused toggle button flips the state. Returning true marks the key as
        /// handled, so it is not processed further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (vButtonCollapse.Focused && keyData == Keys.Escape)
            {
                IsCollapsed = !IsCollapsed; return true;
            }
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion


        /// <summary>
        /// Skipped in design mode. At run time the panel is undocked so the explicit bounds set by
        /// ReSize govern its position.
        /// </summary>
        private void VRetractGroup2_Load(object sender, EventArgs e)
        {
            if (Parametre.Params.DesignMode) return;

            _vPanelContainer.Dock = DockStyle.None;
            ReSize();
        }

        private void _PosteForm()
        {
            _vPanelContainer.Dock = DockStyle.None;
            ReSize();
        }

        /// <summary>
        /// Saving happens only after UpdateIU has stored a UserConfort, so resizes during
        /// construction or loading are not persisted. Size.Height gives the expanded height even
        /// while collapsed.
        /// </summary>
        private void VRetractGroup2_Resize(object sender, EventArgs e)
        {
            ReSizeControle();
            if (_UserConfort != null)
            {
                if (NePasSauvegarder) return;
                if (ProvideGrip)
                    _UserConfort.SauvParam(this.Name + ".Height", Size.Height);
                _UserConfort.SauvParam(this.Name + "._vPanelContainer.Height", vPanelContainer.Height);
                _UserConfort.SauvParam(this.Name + ".IsCollapsed", IsCollapsed);
            }
        }

        private void ReSizeControle()
        {
            if (!IsCollapsed)
            {
                ReSize();
            }
        }

        /// <summary>
        /// Body panel bounds: left is 18, or 0 without a left margin; top is the header height;
        /// height also drops the splitter height when the grip is on. For example, 337x204 with no
        /// header buttons and the grip on gives a panel of (18, 21, 319, 175) with an 8-pixel
        /// splitter.
        /// </summary>
        private void ReSize()
        {
            int LeftPanel = TailleMarge;
            if (!_UseLeftMargin) LeftPanel = 0;
            int HautPanel = TailleTop;
            if (_Buttons.Count > 0) HautPanel = TailleTopButton;
            int WidthPanel = this.Width - LeftPanel;
            int HeightPanel = this.Height - HautPanel;
            if (_CanResize) HeightPanel -= vSplitterControl.Height;
            // SetBounds runs only when something changed, which avoids another layout pass on
            // every resize.
            if (LeftPanel != _vPanelContainer.Left || HautPanel != _vPanelContainer.Top || WidthPanel != _vPanelContainer.Width || HeightPanel != _vPanelContainer.Height)
            {
                _vPanelContainer.SuspendLayout();
                try
                {
                    _vPanelContainer.SetBounds(LeftPanel , HautPanel, WidthPanel, HeightPanel);
                }
                finally
                {
                    _vPanelContainer.ResumeLayout();
                }
            }

            if (_Buttons.Count > 0)
            {
                // The last button in the collection is the leftmost, so the title is limited to
                // end 25 pixels before it and is cut off with an ellipsis. A maximum height of 0
                // leaves the height unlimited. For example, a leftmost button at X=216 limits the
                // title to 191 pixels.
                vLabelTitle.MaximumSize = new Size(Buttons[Buttons.Count - 1].Location.X - 25, 0);
                vLabelTitle.AutoEllipsis = true;
            }
        }

        /// <summary>
        /// Each new button goes to the left of the previous one, 3 pixels apart and 3 pixels from
        /// the top, so the first item in the collection sits at the right edge. Its width is the
        /// measured text width plus 25. For example, at Width 337 a button measuring 40 is 65 wide
        /// and lands at X=269; a following button 50 wide lands at X=216.
        /// </summary>
        private void AddButton(VRetractGroupBouton Button)
        {
            VButton _Button = new VButton();
            _Button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _Button.ImageAlign = ContentAlignment.MiddleLeft;
            // Binding first copies the text, icon and click handler onto the VButton, so its text
            // is set before it is measured.
            Button.SetBouton(_Button);
            Graphics Gra = CreateGraphics();
            _Button.Size = new Size((int)Gra.MeasureString(_Button.Text, _Button.Font).Width + 25, _Button.Size.Height);
            Gra.Dispose();
            int x = _LastXButton;
            if (x == 0) x = this.Width;
            x -= 3 + _Button.Width;
            _Button.Location = new Point(x, 3);
            _LastXButton = x;
            this.Controls.Add(_Button);
            _ButtonsAdded.Add(_Button);
        }

        /// <summary>
        /// Settings store used by the Resize handler. It stays null until UpdateIU supplies one,
        /// and it is set back to null while saved values are being loaded.
        /// </summary>
        private TemplateObjet.UserConfort _UserConfort = null;
        private bool _FirstLoad = false;
        /// <summary>
        /// Only the first call with a non-null UserConfort loads saved values. Later calls just
        /// refresh the stored reference.
        /// </summary>
        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {

            if (Parametre.Params.DesignMode) return;
            if (UserConfort == null) return;
            base.UpdateIU(UserConfort);
            if (UserConfort != null)
            {
                _UserConfort = UserConfort;
                if (!_FirstLoad && UserConfort != null)
                {
                    _FirstLoad = true;
                    // _FirstLoad is already true at this point, so with NePasSauvegarder on, no
                    // saved values are ever loaded.
                    if (NePasSauvegarder) return;
                    // Clearing the reference stops the Resize events raised by the assignments
                    // below from saving half-loaded values back into the store.
                    _UserConfort = null;
                    if (ProvideGrip)
                        Size = new Size(this.Width, (int)UserConfort.LoadParam(this.Name + ".Height", this.Height));
                    vPanelContainer.Height = (int)UserConfort.LoadParam(this.Name + "._vPanelContainer.Height", vPanelContainer.Height);
                    IsCollapsed = (bool)UserConfort.LoadParam(this.Name + ".IsCollapsed", IsCollapsed);
                    _UserConfort = UserConfort;
                }
            }
        }


        #region Code généré par le Concepteur de composants
        #region private void InitializeComponent()
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The tooltip is disposed here as well as the components container.
            if (disposing && (vTooltip1 != null))
            {
                vTooltip1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this._vPanelContainer = new VPanel();
            this.vSplitterControl = new VSplitter();
            this.vButtonCollapse = new VButton();
            this.vLabelTitle = new VLabel();
            this.vTooltip1 = new VTooltip();
            this.SuspendLayout();
            // 
            // _vPanelContainer
            // 
            this._vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this._vPanelContainer.Location = new System.Drawing.Point(TailleMarge, TailleTop);
            this._vPanelContainer.Name = "_vPanelContainer";
            this._vPanelContainer.Size = new System.Drawing.Size(319, 175);
            this._vPanelContainer.TabIndex = 2;
            this.vTooltip1.SetToolTip(this._vPanelContainer, "");
            // 
            // vSplitterControl
            // 
            this.vSplitterControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vSplitterControl.Location = new System.Drawing.Point(0, 196);
            this.vSplitterControl.Name = "vSplitterControl";
            this.vSplitterControl.Size = new System.Drawing.Size(337, 8);
            this.vSplitterControl.TabIndex = 3;
            this.vSplitterControl.TabStop = false;
            this.vTooltip1.SetToolTip(this.vSplitterControl, "");
            this.vSplitterControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vSplitterControl_MouseMove);
            this.vSplitterControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.vSplitterControl_MouseDown);
            this.vSplitterControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.vSplitterControl_MouseUp);
            // 
            // vButtonCollapse
            // 
            this.vButtonCollapse.IconSize = 32;
            this.vButtonCollapse.ImageFromIconPack = null;
            this.vButtonCollapse.Location = new System.Drawing.Point(0, 5);
            this.vButtonCollapse.MultiLineLabel = true;
            this.vButtonCollapse.Name = "vButtonCollapse";
            this.vButtonCollapse.Size = new System.Drawing.Size(14, 14);
            this.vButtonCollapse.TabIndex = 0;
            this.vButtonCollapse.Text = "+";
            this.vTooltip1.SetToolTip(this.vButtonCollapse, "");
            this.vButtonCollapse.UseVisualStyleBackColor = true;
            this.vButtonCollapse.Click += new System.EventHandler(this.vButtonCollapse_Click);
            // 
            // vLabelTitle
            // 
            this.vLabelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelTitle.AutoSize = true;
            this.vLabelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTitle.ColorFix = true;
            this.vLabelTitle.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.vLabelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabelTitle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTitle.Location = new System.Drawing.Point(15, 5);
            this.vLabelTitle.Name = "vLabelTitle";
            this.vLabelTitle.Size = new System.Drawing.Size(101, 13);
            this.vLabelTitle.TabIndex = 1;
            this.vLabelTitle.Text = "Zone rétractable";
            this.vTooltip1.SetToolTip(this.vLabelTitle, "");
            this.vLabelTitle.MouseLeave += new System.EventHandler(this.vLabelTitle_MouseLeave);
            this.vLabelTitle.Click += new System.EventHandler(this.vLabelTitle_Click);
            this.vLabelTitle.MouseEnter += new System.EventHandler(this.vLabelTitle_MouseEnter);
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // VRetractGroup2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vLabelTitle);
            this.Controls.Add(this.vButtonCollapse);
            this.Controls.Add(this._vPanelContainer);
            this.Controls.Add(this.vSplitterControl);
            this.Name = "VRetractGroup2";
            this.Size = new System.Drawing.Size(337, 204);
            this.vTooltip1.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.VRetractGroup2_Load);
            this.HandleCreated += new System.EventHandler(VRetractGroup2_HandleCreated);
            this.Resize += new System.EventHandler(this.VRetractGroup2_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds the header buttons once the window handle exists. AddButton draws on a Graphics
        /// object from CreateGraphics and places buttons from the current Width.
        /// </summary>
        private void VRetractGroup2_HandleCreated(object sender, EventArgs e)
        {
            _Buttons_CollectionChanged(null, null);
        }

        
        #endregion
    }

    /// <summary>
    /// Describes one header button. Text, image and Enabled are forwarded to the bound VButton once
    /// SetBouton has run; before that, text and image are only stored and Enabled changes are
    /// ignored.
    /// </summary>
    public class VRetractGroupBouton : System.ComponentModel.Component
    {
        string _Text = "";
        [System.ComponentModel.Category("Comportement"),
        System.ComponentModel.Description("Se produit au click sur le bouton"),
        System.ComponentModel.Browsable(true)]
        public event EventHandler Click;

        VButton _Button = null;

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
                if (_Button != null) _Button.Text = value;
            }
        }
        public Point Location
        {
            get
            {
                // Returns (0,0) before binding, which would give ReSize a negative title width.
                if (_Button != null) return _Button.Location; else return new Point();
            }
        }
        string _ImageFromIconPack = "";

        public string ImageFromIconPack
        {
            get
            {
                return _ImageFromIconPack;
            }
            set
            {
                _ImageFromIconPack = value;
                if (_Button != null) _Button.ImageFromIconPack = value;
            }
        }

        public bool Enabled
        {
            get
            {
                if (_Button != null) return _Button.Enabled; else return false;
            }
            set
            {
                if (_Button != null) _Button.Enabled = value;
            }
        }
        public VRetractGroupBouton()
        {
        }

        public VRetractGroupBouton(string Text)
        {
            _Text = Text;
        }

        public VRetractGroupBouton(string Text, string ImageFromIconPack)
        {
            _Text = Text;
            _ImageFromIconPack = ImageFromIconPack;
        }

        public VRetractGroupBouton(string Text, string ImageFromIconPack, EventHandler Click)
        {
            _Text = Text;
            _ImageFromIconPack = ImageFromIconPack;
            this.Click = Click;
        }

        /// <summary>
        /// Called for every rebuild with a fresh VButton. The click handler is attached to each new
        /// button, and IconSize is fixed at 16.
        /// </summary>
        internal void SetBouton(VButton Button)
        {
            if (Click != null) Button.Click += Click;
            Button.Text = _Text;
            Button.ImageFromIconPack = _ImageFromIconPack;
            Button.IconSize = 16;
            _Button = Button;
        }
    }
}
