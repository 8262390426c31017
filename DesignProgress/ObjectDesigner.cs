/*
 * Places a page-sized white surface inside the control, draws the owner's content onto it through
 * a temporary PDF that pdftoppm turns into a PNG, then overlays dashed frames on the fields. Every
 * repaint calls Origine to place the surface and Dessine to rebuild the image. The mouse handlers
 * subtract the same origin, so hit testing, the grab offset and the new bounds all use surface
 * points. A press selects a field and starts a drag, each move repositions it, and the release
 * ends the drag and raises ItemChanged. Only objects that are VReport.Etiquette.DesignableField
 * are framed, picked or dragged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using TemplateObjet.Interfaces;

namespace DesignProgress
{
    /// <summary>
    /// Surface de conception : le propriétaire dessine le contenu (BeginRender, Rendering, EndRender)
    /// sur un XGraphics dont l'unité est le point ; les objets (DesignableField) s'y choisissent d'un
    /// clic et s'y déplacent en glissant, sauf en mode vue (ViewMode).
    /// PdfSharp 6 ne dessine ni sur un Graphics GDI+ ni dans une image : le contenu est dessiné dans
    /// une page PDF de la taille de la surface, que pdftoppm (poppler) rend en image pour l'écran.
    /// Sans pdftoppm, seuls les cadres des objets sont montrés.
    /// </summary>
    public class ObjectDesigner : UserControl
    {
        public delegate void ObjectDesignerRenderEventHandler(ObjectDesigner Designer, XGraphics Graph);
        public delegate void ObjectDesignerSelectChangeEventHandler(ObjectDesigner Designer, IObjectDesignable Selected);

        public event ObjectDesignerRenderEventHandler BeginRender;
        public event ObjectDesignerRenderEventHandler Rendering;
        public event ObjectDesignerRenderEventHandler EndRender;
        public event ObjectDesignerSelectChangeEventHandler SelectChange;
        /// <summary>Un objet a été déplacé</summary>
        public event EventHandler ItemChanged;

        /// <summary>
        /// Frames are drawn in list order and hit testing runs from the end, so where frames
        /// overlap the last entry is the one picked.
        /// </summary>
        private readonly List<IObjectDesignable> _Objects = new List<IObjectDesignable>();
        private SizeF _ViewportBounds = new SizeF(300F, 500F);
        private IObjectDesignable _Selected = null;
        /// <summary>
        /// Offset between the cursor and the grabbed field's top-left corner, in points, kept for
        /// the whole drag so the field does not jump under the cursor.
        /// </summary>
        private PointF _Prise;
        /// <summary>
        /// True only between a press that hit a field and the next release.
        /// </summary>
        private bool _Deplace = false;

        public ObjectDesigner()
        {
            // Double buffering matters here because every repaint rebuilds the whole image.
            DoubleBuffered = true;
            VisualMarge = 5;
            VerticalAlignment = VerticalAlignment.Top;
        }

        [Browsable(false)]
        public List<IObjectDesignable> Objects { get { return _Objects; } }

        /// <summary>Taille dessinée, en points</summary>
        public SizeF ViewportBounds
        {
            get { return _ViewportBounds; }
            set { _ViewportBounds = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image BackgroundImg { get; set; }
        public bool ShowBackground { get; set; }
        /// <summary>Aperçu seul : pas de choix ni de déplacement des objets</summary>
        public bool ViewMode { get; set; }
        /// <summary>Marge autour de la surface, en pixels</summary>
        public int VisualMarge { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Unlike a mouse click, this does not raise SelectChange.
        /// </summary>
        public void SelectObject(IObjectDesignable Selected)
        {
            _Selected = Selected;
            Invalidate();
        }

        /// <summary>
        /// X is always the margin. Example with Height 600, surface height 500 and margin 5: Top
        /// gives 5, Center gives max(5, 50) = 50, Bottom gives max(5, 95) = 95. Max keeps the
        /// surface at least one margin from the top when the control is shorter than the surface.
        /// </summary>
        private PointF Origine()
        {
            float Y = VisualMarge;
            if (VerticalAlignment == VerticalAlignment.Center) Y = Math.Max(VisualMarge, (Height - _ViewportBounds.Height) / 2);
            else if (VerticalAlignment == VerticalAlignment.Bottom) Y = Math.Max(VisualMarge, Height - VisualMarge - _ViewportBounds.Height);
            return new PointF(VisualMarge, Y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PointF O = Origine();
            RectangleF Surface = new RectangleF(O, _ViewportBounds);
            // A surface under one point in either direction skips all drawing, so no empty PDF
            // page is produced.
            if (_ViewportBounds.Width < 1 || _ViewportBounds.Height < 1) return;
            e.Graphics.FillRectangle(Brushes.White, Surface);
            if (ShowBackground && BackgroundImg != null) e.Graphics.DrawImage(BackgroundImg, Surface);
            // Runs on every paint, including each mouse move during a drag, so each repaint starts
            // pdftoppm again.
            using (Image Contenu = Dessine())
            {
                if (Contenu != null) e.Graphics.DrawImage(Contenu, O.X, O.Y, _ViewportBounds.Width, _ViewportBounds.Height);
            }
            e.Graphics.DrawRectangle(Pens.Gray, O.X, O.Y, _ViewportBounds.Width, _ViewportBounds.Height);
            if (ViewMode) return;
            foreach (IObjectDesignable Objet in _Objects)
            {
                VReport.Etiquette.DesignableField Champ = Objet as VReport.Etiquette.DesignableField;
                if (Champ == null) continue;
                RectangleF R = Champ.GetBoundsInPoint();
                // Field bounds are relative to the surface; the origin shift turns them into
                // control pixels.
                R.Offset(O);
                using (Pen Cadre = new Pen(Objet == _Selected ? Color.Blue : Color.LightGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    e.Graphics.DrawRectangle(Cadre, R.X, R.Y, R.Width, R.Height);
            }
        }

        /// <summary>
        /// Dessine le contenu dans une page PDF et la rend en image (null si pdftoppm manque ou échoue)
        /// </summary>
        private Image Dessine()
        {
            // Without a Rendering handler no PDF is made, even when BeginRender or EndRender is
            // set.
            if (Rendering == null) return null;
            // A unique base name in the temp folder; ".pdf" and ".png" are appended to it.
            string Fichier = Path.Combine(Path.GetTempPath(), "objdesigner-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (PdfDocument Document = new PdfDocument())
                {
                    PdfPage Page = Document.AddPage();
                    Page.Width = XUnit.FromPoint(_ViewportBounds.Width);
                    Page.Height = XUnit.FromPoint(_ViewportBounds.Height);
                    using (XGraphics Graph = XGraphics.FromPdfPage(Page, XGraphicsUnit.Point))
                    {
                        if (BeginRender != null) BeginRender(this, Graph);
                        // EndRender still runs when Rendering throws. Only Win32Exception is
                        // caught below, so that exception then leaves Dessine and reaches OnPaint.
                        try { Rendering(this, Graph); }
                        finally { if (EndRender != null) EndRender(this, Graph); }
                    }
                    Document.Save(Fichier + ".pdf");
                }
                // At 72 dpi one point becomes one pixel, so a 300 × 500 point page yields a 300 ×
                // 500 image, the size OnPaint draws it at. With -singlefile the output is named
                // Fichier.png, with no page suffix.
                ProcessStartInfo Info = new ProcessStartInfo("pdftoppm", "-png -r 72 -singlefile \"" + Fichier + ".pdf\" \"" + Fichier + "\"");
                Info.UseShellExecute = false;
                Info.CreateNoWindow = true;
                using (Process Rendu = Process.Start(Info))
                {
                    if (!Rendu.WaitForExit(10000) || Rendu.ExitCode != 0) return null;
                }
                // The copy into a new Bitmap lets the file be closed before the delete below,
                // because Image.FromFile keeps its file open.
                using (Image Lu = Image.FromFile(Fichier + ".png"))
                    return new Bitmap(Lu);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Process.Start raises this when pdftoppm cannot be started, for example when it
                // is not installed.
                return null;
            }
            finally
            {
                // Both files are deleted on every path, and any failure is ignored, such as a PNG
                // that was never written.
                try { File.Delete(Fichier + ".pdf"); File.Delete(Fichier + ".png"); } catch { }
            }
        }

        private IObjectDesignable Touche(PointF Point)
        {
            for (int i = _Objects.Count - 1; i >= 0; i--)
            {
                VReport.Etiquette.DesignableField Champ = _Objects[i] as VReport.Etiquette.DesignableField;
                if (Champ != null && Champ.GetBoundsInPoint().Contains(Point)) return _Objects[i];
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ViewMode) return;
            PointF O = Origine();
            PointF Point = new PointF(e.X - O.X, e.Y - O.Y);
            // A click on empty space clears the selection, and SelectChange then receives null.
            _Selected = Touche(Point);
            if (_Selected != null)
            {
                RectangleF R = ((VReport.Etiquette.DesignableField)_Selected).GetBoundsInPoint();
                // Example: a field at (40, 60) clicked at (50, 65) gives a grab offset of (10, 5).
                _Prise = new PointF(Point.X - R.X, Point.Y - R.Y);
                _Deplace = true;
            }
            Invalidate();
            if (SelectChange != null) SelectChange(this, _Selected);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_Deplace || _Selected == null) return;
            PointF O = Origine();
            VReport.Etiquette.DesignableField Champ = (VReport.Etiquette.DesignableField)_Selected;
            RectangleF R = Champ.GetBoundsInPoint();
            // The new corner is the cursor minus the grab offset, clamped at 0 on the left and top
            // only, and the size is kept. With the cursor at (120, 80) on the surface and an
            // offset of (10, 5), the field moves to (110, 75).
            Champ.SetBoundsInPoint(new RectangleF(Math.Max(0, e.X - O.X - _Prise.X), Math.Max(0, e.Y - O.Y - _Prise.Y), R.Width, R.Height));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // ItemChanged fires once per drag, on release, even if the mouse never moved.
            if (!_Deplace) return;
            _Deplace = false;
            if (ItemChanged != null) ItemChanged(this, EventArgs.Empty);
        }
    }
}
