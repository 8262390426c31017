/*
 * A button that paints a theme-colored background, a lazily loaded icon tinted by its state, and a
 * title enlarged by half. SizePanel fixes the height from the icon size, and when OneLigne is set
 * it also widens the control to fit the title on a single line. ColorPaint rebuilds the three
 * image attributes that OnPaint picks from, so icon tints follow the current theme. Setting
 * OneLigne or RedIcone triggers a re-layout or a repaint.
 */
using System.Windows.Forms;
using System.Drawing;
using TemplateObjet;
using utilitaires;
using LoadResources;

namespace TemplateRecord.Block
{
    public class VPicActionBouton : VChoixBouton
    {
        /// <summary>
        /// Icon attributes for the unselected state; the selected state uses _IARed or _IAWhite,
        /// depending on RedIcone.
        /// </summary>
        System.Drawing.Imaging.ImageAttributes _IANormal = new System.Drawing.Imaging.ImageAttributes();
        System.Drawing.Imaging.ImageAttributes _IARed = new System.Drawing.Imaging.ImageAttributes();
        System.Drawing.Imaging.ImageAttributes _IAWhite = new System.Drawing.Imaging.ImageAttributes();

        private System.ComponentModel.IContainer components = null;

        public VPicActionBouton()
        {
            // Selectable lets the button take focus, so the dotted focus outline in OnPaint can
            // appear; SizePanel then gives the initial height.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            InitializeComponent();
            SizePanel();
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Theme background shifted by -50 in HLS; it is the selected fill, the unselected
            // outline and text color, and the tint source for _IANormal.
            Color sc = Drawsplus.HLS_Transform(Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1, -50, 0);
            Rectangle rf = new Rectangle(0, 0, Width, Height);
            Rectangle rc = new Rectangle(3, 3, Width - 7, Height - 7);
            // The whole control is filled first, so the outline, icon and text drawn afterwards
            // sit on top of it.
            if (this._Select)
                using (SolidBrush fb = new SolidBrush(sc)) e.Graphics.FillRectangle(fb, rf);
            else
                using (SolidBrush fb = new SolidBrush(this._Colorbloque)) e.Graphics.FillRectangle(fb, rf);
            // The icon is loaded once from the pack and kept in Image for later paints; a pack
            // miss falls back to the "Warning" image.
            if (Image == null)
            {
                Image = LoadResources.LoadPack.Images(_IconPackImg, _IconSize);
                if (Image == null)
                {
                    Image = LoadResources.LoadPack.Images("Warning", _IconSize);
                }
            }
            // Focus wins over IsDefault: a focused default button shows only the thin dotted
            // outline, not the 2 px frame.
            if (this.Focused)
            {
                Pen pe = null;
                if (this._Select)
                    pe = new Pen(Color.White);
                else
                    pe = new System.Drawing.Pen(sc);
                pe.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                e.Graphics.DrawRectangle(pe, rc);
                pe.Dispose();
            }
            else if (this.IsDefault)
            {
                if (this._Select)
                {
                    using (Pen pw = new System.Drawing.Pen(Color.White, 2)) e.Graphics.DrawRectangle(pw, rc);
                }
                else
                {
                    using (Pen ps = new System.Drawing.Pen(sc, 2)) e.Graphics.DrawRectangle(ps, rc);
                }
            }
            // The icon sits DistanceIcone from the left and is centered vertically inside the
            // margins; with Height 44, DistanceIcone 6 and icon 32, y = (44-12-32)/2+6 = 6.
            Rectangle rec = new Rectangle(new Point(DistanceIcone, (Height - DistanceIcone * 2 - _IconSize) / 2 + DistanceIcone), new Size(_IconSize, _IconSize));
            if (this._Select && this._RedIcone)
                e.Graphics.DrawImage(
                    this.Image,
                    new Point[]{
                new Point(rec.X, rec.Y),//'upper - Left Corner
                new Point(rec.X + _IconSize, rec.Y), //'upper - Right Corner
                new Point(rec.X, rec.Y + _IconSize) //'Lower - Left Corner
                 },
                    new Rectangle(0, 0, _IconSize, _IconSize), GraphicsUnit.Pixel, this._IARed);
            else if (this._Select)
                e.Graphics.DrawImage(
                    this.Image,
                    new Point[]{
                new Point(rec.X, rec.Y),//'upper - Left Corner
                new Point(rec.X + _IconSize, rec.Y), //'upper - Right Corner
                new Point(rec.X, rec.Y + _IconSize) //'Lower - Left Corner
                 },
                    new Rectangle(0, 0, _IconSize, _IconSize), GraphicsUnit.Pixel, this._IAWhite);
            else
                e.Graphics.DrawImage(
                    this.Image,
                    new Point[]{
                new Point(rec.X, rec.Y),//'upper - Left Corner
                new Point(rec.X + _IconSize, rec.Y), //'upper - Right Corner
                new Point(rec.X, rec.Y + _IconSize) //'Lower - Left Corner
                 },
                    new Rectangle(0, 0, _IconSize, _IconSize), GraphicsUnit.Pixel, this._IANormal);
            // Title font is 1.5 times the control font, the same scale SizePanel measures with, so
            // the measured and drawn widths agree.
            Font ft = new Font(this.Font.FontFamily, (float)(this.Font.SizeInPoints * 1.5));
            StringFormat BlockInfoFormat = new StringFormat();
            BlockInfoFormat.LineAlignment = StringAlignment.Center;
            BlockInfoFormat.Alignment = StringAlignment.Near;
            BlockInfoFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
            BlockInfoFormat.Trimming = StringTrimming.EllipsisCharacter;
            BlockInfoFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            // The text area starts after the icon and two margins and leaves one margin on the
            // right; with Width 151, DistanceIcone 6 and icon 32 it is x 50, width 101.
            rf.X += DistanceIcone * 2 + _IconSize;
            rf.Y += DistanceIcone;
            rf.Width -= DistanceIcone * 3 + _IconSize;
            rf.Height -= DistanceIcone * 2;
            SolidBrush sb = null;
            if (this._Select)
            {
                sb = new SolidBrush(Color.White);
            }
            else
            {
                sb = new SolidBrush(sc);
            }
            e.Graphics.DrawString(_TitreInfo, ft, sb, rf, BlockInfoFormat);
            sb.Dispose();
            ft.Dispose();
            BlockInfoFormat.Dispose();
        }

        internal int TailleDefaut = 0;
        /// <summary>
        /// Runs the base coloring, then rebuilds each icon attribute set from its color: the
        /// theme-derived color, Crimson or White.
        /// </summary>
        protected override void ColorPaint(UserConfort UserConfort)
        {
            base.ColorPaint(UserConfort);
            Drawsplus.CalculDisable(ref _IANormal, Drawsplus.HLS_Transform(Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1, -50, 0));
            Drawsplus.CalculDisable(ref _IARed, System.Drawing.Color.Crimson);
            Drawsplus.CalculDisable(ref _IAWhite, System.Drawing.Color.White);
        }
        bool _Onligne = false;
        /// <summary>
        /// Changing this re-runs SizePanel, so turning it on resizes the width at once.
        /// </summary>
        [System.ComponentModel.Category("VPicActionBouton")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Force le clacule d'un la taille sur une ligne")]
        public bool OneLigne
        {
            get { return _Onligne; }
            set
            {
                _Onligne = value;
                SizePanel();
            }
        }

        private bool _RedIcone = false;
        /// <summary>
        /// Le panel sera selectionner
        /// </summary>
        [System.ComponentModel.Category("VChoixBouton")]
        [System.ComponentModel.Description("Icone en important")]
        [System.ComponentModel.DefaultValue(false)]
        public bool RedIcone
        {
            get
            {
                return this._RedIcone;
            }
            set
            {
                this._RedIcone = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Margin around the icon and text, set by SizePanel from the icon size.
        /// </summary>
        private int DistanceIcone = 6;


        protected internal override void SizePanel()
        {
            // Icons up to 32 px get a 6 px margin and larger ones get 12 px. That gives a height
            // of 6*2+32 = 44 for 32 px and 12*2+48 = 72 for 48 px.
            if (base.IconSize <= 32) DistanceIcone = 6;
            else DistanceIcone = 12;
            int h = DistanceIcone * 2 + _IconSize;
            if (Height != h)
            {
                {
                    Height = h;
                }
            }
            if (this._Onligne)
            {
                // Measured on the screen while the button has no window: CreateGraphics would make it before its parent's, out of it under Mono (a button hidden then never shows)
                System.Drawing.Graphics g = IsHandleCreated ? CreateGraphics() : System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
                try
                {
                    Font ft = new Font(this.Font.FontFamily, (float)(this.Font.SizeInPoints * 1.5));
                    StringFormat BlockInfoFormat = new StringFormat();
                    BlockInfoFormat.LineAlignment = StringAlignment.Center;
                    BlockInfoFormat.Alignment = StringAlignment.Near;
                    BlockInfoFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
                    BlockInfoFormat.Trimming = StringTrimming.EllipsisCharacter;
                    BlockInfoFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                    // A 1000000 px layout width keeps the title from wrapping or being trimmed, so
                    // the measurement is its full single-line width.
                    SizeF  sizeInfo = g.MeasureString(_TitreInfo, ft, 1000000, BlockInfoFormat);
                    ft.Dispose();
                    BlockInfoFormat.Dispose();
                    // Icon plus three margins plus the title width truncated, plus 1 to cover the
                    // dropped fraction; a 100.4 px title with a 32 px icon gives 32+18+100+1 =
                    // 151. That leaves OnPaint's text area exactly 101 px wide.
                    int w = this._IconSize + DistanceIcone * 3 + (int)sizeInfo.Width + 1;
                    if (Width != w)
                    {
                        Width = w;
                    }
                }
                finally
                {
                    g.Dispose();
                }
            }
            // Repaint even when the size is unchanged, since the margin or title may differ.
            Invalidate();

        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
