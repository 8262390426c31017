/*
 * Shows small alert windows in a row along the bottom-right corner of the primary screen's working
 * area, each showing a message and an optional 64-pixel icon. The static Alerts list holds the
 * open windows. The constructor adds the new window and moves every listed window to the slot
 * matching its list position, and Close removes the window under the same lock. An optional timer
 * closes a window after a given number of seconds. Painting fills a translucent rounded
 * background, then calls the overridable DrawContains for the icon and the outlined text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using ObnoTor.VirtualForms;
using Parametre;
using LoadResources;

namespace ObnoTor
{
    public class GeneralAlertWindow : VVirtualForm
    {
        protected String _Message;
        protected Image _Icon = null;

        /// <summary>
        /// Icon names an image in the resource pack, and an empty string means no icon. AutoClose
        /// is in seconds, and zero or less leaves the window open until Close is called.
        /// </summary>
        public GeneralAlertWindow(String Icon, String Message, Int32 AutoClose)
        {
            Width = 150; Height = Width;
            // This first position is only provisional, because the loop below moves every window,
            // this one included, into its slot in the row.
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - Width - 8, Screen.PrimaryScreen.WorkingArea.Height - Height - 8);
            _Message = Message;

            if (Icon != "") _Icon = LoadResources.LoadPack.Images(Icon, 64);

            if (AutoClose > 0) PlanCloseTo(AutoClose);
            
            // Close locks the same list, so adding a window and repositioning the row cannot
            // overlap with a removal.
            lock (Alerts)
            {
                // Ajoute cette fenêtre en mémoire
                Alerts.Add(this);

                // Reposition toutes les fenêtres déjà en mémoire
                Int32 i = 0;
                foreach (GeneralAlertWindow window in Alerts)
                {
                    // Slots follow list order, so the oldest window gets index 0 and sits
                    // leftmost, while the newest ends 8 pixels from the right edge.
                    window.Reposition(i++);
                }
            }
        }

        protected void PlanCloseTo(Int32 Second)
        {
            Timer timer = new Timer();
            // Timer intervals are in milliseconds, so 5 seconds becomes 5000.
            timer.Interval = Second * 1000;
            timer.Tick += new EventHandler(time_to_close_Tick);
            timer.Start();
        }

        private void Reposition(Int32 i)
        {
            // The window fades out over 300 ms, moves while hidden, then fades back in at its new
            // slot.
            HideAnimate(AnimateMode.Blend, 300);
            // Left edge of the whole row: with 3 windows of width 150, left = screen width -
            // 3 * 158, so index 0 sits leftmost and the last one ends 8 pixels from the right.
            int left = Screen.PrimaryScreen.WorkingArea.Width - (Alerts.Count * (Width + 8));
            Location = new Point(left + ((Width + 8) * i), Screen.PrimaryScreen.WorkingArea.Height - Height - 8);
            ShowAnimate(AnimateMode.Blend, 300);
        }

        private void time_to_close_Tick(object sender, EventArgs e)
        {
            // The timer is stopped on its first tick, so the close runs only once.
            Timer timer = (sender as Timer);
            timer.Stop();
            HideAnimate(AnimateMode.Blend, 300);
            Close();
        }

        public void ChangeMsg(String Message)
        {
            _Message = Message;
            // Invalidate forces a repaint so PerformPaint draws the new text.
            Invalidate();
        }

        public override void Close()
        {
            // appelle l'event Close (en cours) de la classe mère
            base.Close();

            lock (Alerts)
            {
                Alerts.Remove(this);
            }
        }
        
        /// <summary>
        /// The path runs clockwise from the top-left, joining the four edges with 90-degree arcs
        /// whose bounding square has side radius.
        /// </summary>
        private void DrawRoundRect(Graphics g, Brush br,
            float x, float y, float width, float height,
            float radius)
        {
            var gp = new GraphicsPath();
            gp.AddLine(x + radius, y, x + width - radius, y);
            gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius);
            gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            gp.AddLine(x + width - radius, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.AddLine(x, y + height - radius, x, y + radius);
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.CloseFigure();
            g.FillPath(br, gp);
            gp.Dispose();
        }

        protected virtual void DrawContains(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush whiteBrush  = Brushes.Black;
            Font BigFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.Character;


            Rectangle location = new Rectangle(8, 0, Width - 16, Height);
            // The message is measured at the window width less 16 px, which gives the height of
            // its text box.
            SizeF s = g.MeasureString(_Message, BigFont, location.Width, format);
            if (_Icon != null)
            {
                // With Height 150 and a measured height of 32, Y = 150 - 8 - 32 - 2 = 108 and the
                // box height is 34. This leaves a 142 by 100 icon area, where a 64-pixel icon
                // lands at (39, 18).
                location.Y = (int)(Height - 8 - s.Height - 2f);
                location.Height = Height - 8 - location.Y;
                var rect = new Rectangle(4, 4, this.Width - 8, location.Y - 8);
                var x = (rect.Width - _Icon.Width)/2;
                var y = (rect.Height - _Icon.Height)/2;
                g.DrawImageUnscaled(_Icon, x, y);
            }
            else
            {
                // Without an icon, the text is centred in the whole window inside an 8-pixel
                // margin.
                location.Y = 8;
                location.Height = Height - 16;
            }

            // Four black copies, each shifted one pixel diagonally, form an outline behind the
            // white text drawn last.
            g.DrawString(_Message, BigFont, whiteBrush, new Rectangle(location.X - 1, location.Y - 1, location.Width, location.Height), format);
            g.DrawString(_Message, BigFont, whiteBrush, new Rectangle(location.X + 1, location.Y - 1, location.Width, location.Height), format);
            g.DrawString(_Message, BigFont, whiteBrush, new Rectangle(location.X + 1, location.Y + 1, location.Width, location.Height), format);
            g.DrawString(_Message, BigFont, whiteBrush, new Rectangle(location.X - 1, location.Y + 1, location.Width, location.Height), format);
            g.DrawString(_Message, BigFont, Brushes.White, location, format);
            BigFont.Dispose();
            format.Dispose();
        }

        protected override void PerformPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // An alpha of 60 out of 255 gives a mostly transparent dark background.
            Brush blurBrush = new SolidBrush(Color.FromArgb(60, Color.Black));
            DrawRoundRect(g, blurBrush, 0, 0, Width - 1, Height, 10);
            blurBrush.Dispose();

            // Contents are drawn after the background so they sit on top of it, and subclasses can
            // override DrawContains to change them.
            DrawContains(e);
        }

        static private List<GeneralAlertWindow> Alerts = new List<GeneralAlertWindow>();
    }


}
