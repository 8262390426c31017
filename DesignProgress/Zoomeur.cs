/*
 * Draws a bitmap scaled to fit the control with its aspect ratio kept, anchored at the top-left
 * corner, and outlines a snap rectangle over it in crimson. Setting Img or SnapArea triggers a
 * repaint. OnPaint works out the image-to-control scale and keeps it in _Zoom, which the
 * mouse-move handler divides by to turn pointer positions back into image pixels, so dragging
 * relies on the factor from the last paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;


namespace DesignProgress
{
    public class Zoomeur : VUserControl
    {
        #region "Variables internes"

        private Bitmap _Img = null;
        /// <summary>
        /// Expressed in image pixels, not control pixels; scaled by _Zoom only when drawn.
        /// </summary>
        private Rectangle _SnapArea = new Rectangle(0, 0, 100, 100);
        /// <summary>
        /// Scale factor from the last paint; stays 1 until an image has been drawn.
        /// </summary>
        private float _Zoom = 1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region "Constructeur"
        public Zoomeur()
        {
            InitializeComponent();
        }

        #endregion

        #region "Accesseurs"

        [Description("Image à zoomer")]
        [Category("Données")]
        public Bitmap Img
        {
            get { return _Img; }
            set
            {
                _Img = value;
                Invalidate();
            }
        }

        [Category("Données")]
        [Description("Zone de découpage")]
        public Rectangle SnapArea
        {
            get { return _SnapArea; }
            set
            {
                _SnapArea = value;
                Invalidate();
            }
        }
        #endregion

        #region "Evènements"
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.AppWorkspace);
            if ((_Img == null) || (_Img.Width <= 0) || (_Img.Height <= 0)) return;

            // Aspect ratio picks the fit: a 400x200 image in a 300x300 control gives r=2 and
            // h=150, which fits, so it is drawn at 300x150.
            float r = _Img.Width / (float)_Img.Height;
            int w = base.Width, h = base.Height;
            if (r >= 1f)
            {
                h = (int)(w / r);
                if (h > base.Height)
                {
                    h = base.Height;
                    w = (int)(h * r);
                }
            }
            else
            {
                // Taller-than-wide image: fit to height first, then shrink to width if it would
                // overflow.
                w = (int)(h * r);
                if (w > base.Width)
                {
                    w = base.Width;
                    h = (int)(w / r);
                }
            }
            e.Graphics.DrawImage(_Img, new Rectangle(0, 0, w, h));
            // Continuing the example, 300/400 gives a zoom of 0.75.
            _Zoom = w / (float)_Img.Width;
            using (Pen pen = new Pen(Color.Crimson, 1))
            {
                e.Graphics.DrawRectangle(pen, new Rectangle((int)(_SnapArea.X * _Zoom), (int)(_SnapArea.Y * _Zoom), (int)(_SnapArea.Width * _Zoom), (int)(_SnapArea.Height * _Zoom)));
            }
        }

        private void Zoomeur_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) > 0)
            {
                Point p = e.Location;
                // Centres the area on the pointer while keeping its size; the result is not
                // clamped, so it can go negative or past the image edge.
                _SnapArea.X = (int)((p.X / _Zoom) - (_SnapArea.Width / 2f));
                _SnapArea.Y = (int)((p.Y / _Zoom) - (_SnapArea.Height / 2f));
                Invalidate();
            }
        }
        #endregion
        #region "Codes générés automatiquement"

        /// <summary>
        /// Libère toutes les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Zoomeur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Zoomeur";
            this.MouseMove += new MouseEventHandler(Zoomeur_MouseMove);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
