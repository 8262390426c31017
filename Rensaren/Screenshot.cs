/*
 * Captures an area of the screen into a bitmap and shows it in a zoomed picture with buttons to
 * copy it to the clipboard or save it as PNG or JPEG. The static GetScreenShot and GetWindowShot
 * both go through Capture. The caller then hands the bitmap to PublishImage, which only sets the
 * picture. Save and Copy do nothing until an image has been published.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ObnoTor;
using LoadResources;

namespace Rensaren
{
    /// <summary>
    /// Copie d'écran (de tout l'écran ou d'une fenêtre) montrée à l'utilisateur, qui peut la copier
    /// dans le presse-papiers ou l'enregistrer.
    /// </summary>
    public class Screenshot : VForm
    {
        private PictureBox _Image = new PictureBox();

        public Screenshot()
        {
            Text = LoadPack.Translate("Copie d'écran");
            ClientSize = new Size(640, 480);

            _Image.Dock = DockStyle.Fill;
            _Image.SizeMode = PictureBoxSizeMode.Zoom;

            FlowLayoutPanel boutons = new FlowLayoutPanel();
            boutons.Dock = DockStyle.Bottom;
            boutons.Height = 34;
            // Right-to-left flow puts the first button added, Save, at the right edge, with Copy
            // to its left.
            boutons.FlowDirection = FlowDirection.RightToLeft;
            Button enregistrer = new Button();
            enregistrer.Text = LoadPack.Translate("Enregistrer...");
            enregistrer.AutoSize = true;
            enregistrer.Click += new EventHandler(enregistrer_Click);
            Button copier = new Button();
            copier.Text = LoadPack.Translate("Copier");
            copier.AutoSize = true;
            copier.Click += delegate(object sender, EventArgs e) { if (_Image.Image != null) Clipboard.SetImage(_Image.Image); };
            boutons.Controls.Add(enregistrer);
            boutons.Controls.Add(copier);

            // The panel is added after the picture so that it is docked to the bottom first, and
            // the Fill picture takes only the area left above it instead of lying under the
            // buttons.
            Controls.Add(_Image);
            Controls.Add(boutons);
        }

        public void PublishImage(Image Capture)
        {
            _Image.Image = Capture;
        }

        private void enregistrer_Click(object sender, EventArgs e)
        {
            if (_Image.Image == null) return;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "PNG|*.png|JPEG|*.jpg";
            // FilterIndex is 1-based, so 2 is the JPEG entry; any other index saves as PNG.
            if (dlg.ShowDialog(this) == DialogResult.OK)
                _Image.Image.Save(dlg.FileName, dlg.FilterIndex == 2 ? ImageFormat.Jpeg : ImageFormat.Png);
        }

        /// <summary>Copie de l'écran entier (tous les écrans).</summary>
        public static Image GetScreenShot()
        {
            // The virtual screen spans all monitors, and its location can be negative when a
            // monitor lies left of or above the primary one.
            return Capture(SystemInformation.VirtualScreen);
        }

        /// <summary>Copie de la zone d'écran occupée par la fenêtre.</summary>
        public static Image GetWindowShot(VForm Window)
        {
            return Capture(Window.Bounds);
        }

        private static Image Capture(Rectangle Zone)
        {
            // Bitmap rejects a zero width or height, so an empty zone still yields a 1x1 bitmap.
            Bitmap image = new Bitmap(Math.Max(1, Zone.Width), Math.Max(1, Zone.Height));
            using (Graphics g = Graphics.FromImage(image))
                g.CopyFromScreen(Zone.Location, Point.Empty, Zone.Size);
            // The Graphics is disposed, but the bitmap is returned to the caller, who keeps it.
            return image;
        }
    }
}
