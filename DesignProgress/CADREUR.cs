/*
 * Lets the user pick a JPEG or TIFF photo and frame a rectangular crop of it, then returns that
 * crop as a new bitmap. The crop rectangle lives in the viewer's SnapArea, and the two track bars
 * set its width and height. SetSnapSize fixes the frame size and caps both bars at it. Loading an
 * image raises the bar limits to the image size and centres the frame. GetFinalImage reads the
 * image and SnapArea after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;

namespace DesignProgress
{
	public partial class Cadreur : VForm
	{
		/// <summary>
		///  Construit le gestionnaire du composant d'interface utilisateur.
		/// </summary>
		public Cadreur()
		{
            InitializeComponent();
		}
        public System.Drawing.Image GetFinalImage(Size ImageSize, bool PreserveRatio)
        {
            Image img = zoomeur1.Img;
            // With no image loaded there is nothing to crop, so the caller gets null.
            if (img == null || img.Height <= 0) return null;

            // The output starts at the frame's own pixel size. ImageSize changes it only when its
            // width is positive and PreserveRatio is set.
            int finalW = zoomeur1.SnapArea.Width, finalH = zoomeur1.SnapArea.Height;
            if (ImageSize.Width > 0)
            {
                if (PreserveRatio)
                {
                    float ratio = finalW/(float)finalH;
                    if (ratio >= 1 || ImageSize.Height <= 0)
                    {
                        // When the frame is at least as wide as tall, or no target height is given, the target width wins and
                        // the height follows the frame ratio; e.g. frame 400x200 and target width
                        // 300 give 300x150.
                        finalW = ImageSize.Width;
                        finalH = (int)(finalW / ratio);
                    }
                    else
                    {
                        // A frame taller than wide with a target height takes that height and
                        // scales the width by the ratio; e.g. frame 200x400 and target height 300
                        // give 150x300.
                        finalH = ImageSize.Height;
                        finalW = (int)(finalH * ratio);
                    }
                }
            }


            // The white clear shows wherever SnapArea reaches past the image edges. DrawImage
            // stretches the SnapArea pixels to fill the whole output size.
            Bitmap target = new Bitmap(finalW, finalH);
            // Copies the source resolution so the crop carries the same DPI as the photo.
            target.SetResolution(zoomeur1.Img.HorizontalResolution, zoomeur1.Img.VerticalResolution);
            Graphics g = Graphics.FromImage(target);
            g.Clear(Color.White);
            g.DrawImage(zoomeur1.Img, (new Rectangle(0, 0, finalW, finalH)), zoomeur1.SnapArea, GraphicsUnit.Pixel);
            g.Dispose();
            return target;
        }
        public void SetSnapSize(System.Drawing.Size size)
        {
            // Keeps the frame's current position and changes only its size.
            zoomeur1.SnapArea = new System.Drawing.Rectangle(zoomeur1.SnapArea.Location, size);
            // Chained assignments run right to left, so Maximum is raised before Value is set to
            // it. The bars then start at the full frame size.
            this.vTrackBarH.Value = this.vTrackBarH.Maximum = size.Width;
            this.vTrackBarV.Value = this.vTrackBarV.Maximum = size.Height;
        }


        private void vButton1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = LoadResources.LoadPack.Translate("Ouvrir un fichier image");
            dlg.RestoreDirectory = true;
            dlg.Multiselect = false;
            dlg.Filter = "Images JPEG|*.jpg|Images TIFF|*.tif";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    zoomeur1.Img = (Bitmap)System.Drawing.Image.FromFile(dlg.FileName);
                    vTrackBarH.Maximum = zoomeur1.Img.Width;
                    vTrackBarV.Maximum = zoomeur1.Img.Height;
                    vTrackBarH.TickFrequency = vTrackBarH.Maximum / 10;
                    vTrackBarV.TickFrequency = vTrackBarV.Maximum / 10;
                    // Centres the frame on the new image; e.g. a 1000x800 image and a 100x100
                    // frame give a frame at (450, 350).
                    zoomeur1.SnapArea = new Rectangle((zoomeur1.Img.Width - zoomeur1.SnapArea.Width) / 2, (zoomeur1.Img.Height - zoomeur1.SnapArea.Height) / 2, zoomeur1.SnapArea.Width, zoomeur1.SnapArea.Height);
                }
                catch (System.Exception ex)
                {
                    // A failed load or cast is only logged, and the previous image and frame stay
                    // in place.
                    logger.RensarenLogs.logs.AddNotice(ex.Message);
                }
            }
        }
        private void ReSizeSnapArea()
        {
            Rectangle r = zoomeur1.SnapArea;
            // Half the size change is taken off the position so the frame grows or shrinks around
            // its centre; e.g. width 100 to 140 gives deltaX 20, and X moves 20 to the left.
            // Integer division makes a change of one pixel a delta of zero.
            int deltaX = (vTrackBarH.Value - r.Width) / 2;
            int deltaY = (vTrackBarV.Value - r.Height) / 2;
            if (deltaX != 0 || deltaY != 0)
            {
                r.Width = vTrackBarH.Value;
                r.Height = vTrackBarV.Value;
                r.X -= deltaX;
                r.Y -= deltaY;
                zoomeur1.SnapArea = r;
                zoomeur1.Refresh();
            }
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            // Marks the dialog as accepted so the caller can then read GetFinalImage.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void vTrackBarV_Scroll(object sender, System.EventArgs e)
        {
            ReSizeSnapArea();
        }

        private void vTrackBarH_Scroll(object sender, System.EventArgs e)
        {
            ReSizeSnapArea();
        }
	}
}
