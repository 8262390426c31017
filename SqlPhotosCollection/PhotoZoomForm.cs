using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace SqlPhotosCollection
{
	/// <summary>
	/// Fenêtre de zoom d'une photo du diaporama : la photo à sa taille, réduite si elle dépasse
	/// l'écran. Un clic ou Echap ferme la fenêtre.
	/// </summary>
	public class PhotoZoomForm : Form
	{
		private PictureBox _Photo = new PictureBox();

		public PhotoZoomForm(Image Img)
		{
			Text = LoadPack.Translate("Zoom");
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			ShowInTaskbar = false;
			KeyPreview = true;

			Rectangle Ecran = Screen.PrimaryScreen.WorkingArea;
			Size Taille = Img != null ? Img.Size : new Size(200, 200);
			double Echelle = Math.Min(1d, Math.Min((Ecran.Width - 40d) / Taille.Width, (Ecran.Height - 60d) / Taille.Height));
			ClientSize = new Size((int)(Taille.Width * Echelle), (int)(Taille.Height * Echelle));

			_Photo.Dock = DockStyle.Fill;
			_Photo.SizeMode = PictureBoxSizeMode.Zoom;
			_Photo.Image = Img;
			_Photo.Click += delegate(object sender, EventArgs e) { Close(); };
			Controls.Add(_Photo);
			KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape) Close();
			};
		}
	}
}
