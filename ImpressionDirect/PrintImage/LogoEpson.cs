/*
 * Loads a store's logo picture from the database, turns it into a dithered one-bit image sized for
 * the Epson ticket, and packs it into bytes of eight vertical dots for CodePos.PrintLogo. Print
 * and CalculBuffeur share one static lock. The query runs only when no logo is cached or the store
 * number differs from No_Magasin. The reader handler stores its result in the static LogoTicket,
 * which every instance shares. ImgTicket does the gray conversion, scaling and dithering, and
 * ImgTicketEpson does the packing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using IOLicence;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using LienSGBDM;

namespace ImpressionDirect.PrintImage
{
	/// <summary>
	/// Logo du ticket imprimé par Epson
	/// </summary>
	public class LogoEpson
	{
		/// <summary>
		/// Imprimer
		/// </summary>
		/// <param name="no_magasin">Le magasin dont on imprime le logo</param>
		/// <param name="CodePos">L'imprimante</param>
		public void Print(string no_magasin, CodePos CodePos)
		{
			//Debut section critique
			lock(_Mutex)
			{
				// CalculBuffeur takes the same lock again; C# locks are reentrant on one thread,
				// so this does not block.
				CalculBuffeur(no_magasin, CodePos);

				if(LogoTicket.Length > 0)
				{
					CodePos.PrintLogo(LogoTicket);
				}
			}
		}

		/// <summary>
		/// Ajoute au buffeur le contenue à Editer
		/// </summary>
		/// <param name="no_magasin">Le magasin dont on charge le logo</param>
		/// <param name="CodePos">L'imprimante</param>
		public void CalculBuffeur(string no_magasin, CodePos CodePos)
		{
			//Debut section critique
			lock(_Mutex)
			{
				// The cache depends on both the array and the stored store number, so asking for
				// any other store runs a new query.
				if(LogoTicket == null || No_Magasin != no_magasin)
				{
					// Takes the picture at index 0 of the store's photo sequence for the logo
					// type. Apostrophes in the store number are doubled, and a null becomes an
					// empty string, before it goes into the quoted literal.
					SQLDirectReader Reader = new SQLDirectReader
						(
							SGBDM.ListeConnexions,
							String.Format("SELECT p.data FROM magasinphoto AS mp LEFT JOIN listesequencephoto AS l ON(l.no_sequencephoto = mp.no_sequencephoto AND l.index = 0) LEFT JOIN photo AS p ON(p.no_photo = l.no_photo) WHERE mp.no_magasin ='{0}' AND mp.type = '{1}'", (no_magasin ?? "").Replace("'", "''"), (int)LogoMagasin.Logo)
						);
					Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.Reader_DatasTraitment);
					Reader.Execute(CodePos.Source);
				}
			}
		}


		/// <summary>
		/// LogoTicket
		/// </summary>
		static public byte[,] LogoTicket = null;
		/// <summary>
		/// Static, so the cached logo and its store number are shared across instances and guarded
		/// by the static _Mutex.
		/// </summary>
		static public string No_Magasin = "";

		private static readonly object _Mutex = new object();

		private void Reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// With no row, an empty array is cached, so Print sends no logo.
			if(!SqlDataResult.DataReader.Read())
			{
				LogoTicket = new byte[0, 0];
				return;
			}

			Reader.CancelCheck();

			// Only the first column of the first row is used; StringSQL.ImgFromSQL turns that text
			// into an Image.
			string BlobSQL = SqlDataResult.DataReader.GetString(0);
			if(BlobSQL != null && BlobSQL != "")
			{
				Image Image = StringSQL.ImgFromSQL(BlobSQL);
				Bitmap ImageCacodee = ImgTicket(Image
					, ParamIDirect.OptionIDirect.InformationEpson.LargeurPixel
					, ParamIDirect.OptionIDirect.InformationEpson.RapportImpression
					);
				LogoTicket = ImgTicketEpson(ImageCacodee);
				if(ImageCacodee != null)
					ImageCacodee.Dispose();
				if(Image != null)
					Image.Dispose();
			}
			else
			{
				LogoTicket = new byte[0, 0];
			}
		}

		/// <summary>
		/// Packs a one-bit bitmap into [band, column] bytes, where each band covers eight pixel
		/// rows and its top row lands in bit 7. Example: height 20 gives 20/8 = 2 bands, plus one
		/// for the remainder, so 3; pixel (x, 10) goes to band 1, bit 7 - 2 = 5.
		/// </summary>
		private byte[,] ImgTicketEpson(Bitmap bitmap)
		{
			int HauteurPixel = bitmap.Height / 8;
			if(bitmap.Height % 8 != 0)
				HauteurPixel++;

			byte[,] ImageCacheModel = new byte[HauteurPixel, bitmap.Width];

			BitmapData bitmapData = null;
			try
			{
				// Lock image for processing
				bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height)
					, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);

				int Position = 0;
				byte data = 0;

				for(int y = 0; y < bitmap.Height; y++)
				{
					int j = 7 - y % 8;
					int k = y / 8;

					Position = y * bitmapData.Stride;

					for(int x = 0; x < bitmap.Width; x++)
					{
						if(x % 8 == 0)
						{
							// A source byte is read every eight pixels and inverted, so a set bit
							// means a dot to print; ImgTicket writes blank pixels as set bits.
							data = Marshal.ReadByte(bitmapData.Scan0, Position);
							data = (byte)~data;
							Position++;
						}

						int i = 7 - x % 8;
						ImageCacheModel[k, x] = (byte)(ImageCacheModel[k, x]
							+ ((((byte)(data >> i)) & 1) << j));
					}
				}
			}
			finally
			{
				if(bitmapData != null)
					bitmap.UnlockBits(bitmapData);
			}

			return ImageCacheModel;
		}

		private class RGB
		{
			public byte Rouge = 0;
			public byte Vert = 0;
			public byte Bleu = 0;
			public byte Alpha = 0;
		}

		private const int n1 = 64;
		private const int n2 = 128;
		private const int n4 = 192;

		/// <summary>
		/// Returns null for a missing or zero-height image. Example: a 1000×500 picture with
		/// MaxWidth 512 has ratio 2, so h = 256, and Rapport 0.5 gives a 512×128 ticket image. A
		/// picture no wider than MaxWidth keeps its own height before Rapport is applied.
		/// </summary>
		private Bitmap ImgTicket(Image image, int MaxWidth, decimal Rapport)
		{
			if(image == null || image.Height < 1) return null;

			ImageAttributes ia = new ImageAttributes();

			// Each output channel becomes 0.299 R + 0.587 G + 0.114 B, so all three color channels
			// hold the same gray level.
			ColorMatrix GrayMatrix = new ColorMatrix(
				new float[][]
					{ 
						new float[]{(float)0.299, (float)0.299, (float)0.299, 0, 0}, 
						new float[]{(float)0.587, (float)0.587, (float)0.587, 0, 0}, 
						new float[]{(float)0.114, (float)0.114, (float)0.114, 0, 0}, 
						new float[]{0, 0, 0, 1, 0},
						new float[]{0, 0, 0, 0, 1}
					}
				);
			ia.SetColorMatrix(GrayMatrix);


			int w, h;
			w = MaxWidth;
			h = image.Height;
			if(MaxWidth > 0)
			{
				double Ratio = image.Width / (double)image.Height;
				if(image.Width > MaxWidth)
				{
					h = (int)(MaxWidth / Ratio);
				}
			}

			// Rapport pour ajuster l'image dans le ticket
			h = (int)(h * Rapport);

			// Image ticket (classe Bitmap prédéfini en noir et blanc)
			Bitmap imageTicket32 = new Bitmap(w, h, PixelFormat.Format32bppRgb);


			// Recupération des propriétés de l'image
			Graphics imgTicket32Info = Graphics.FromImage(imageTicket32);
			imgTicket32Info.Clear(Color.White);


			// Création de l'image
			imgTicket32Info.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			imgTicket32Info.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			imgTicket32Info.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			Rectangle rectangle = new Rectangle(0, 0, w, h);
			// Centers the picture horizontally. A 300-pixel-wide picture in a 512-pixel ticket
			// starts at x = 106 and is drawn 300 wide; a wider one starts at 0 and is shrunk to
			// the ticket width.
			Point[] corners ={
							  new Point(rectangle.X + Math.Max((rectangle.Width - image.Width) / 2, 0), rectangle.Y),
							  new Point(rectangle.X + Math.Max((rectangle.Width - image.Width) / 2, 0) + Math.Min(image.Width, rectangle.Width), rectangle.Y),
							  new Point(rectangle.X + Math.Max((rectangle.Width - image.Width) / 2, 0), rectangle.X + rectangle.Height)
						  };
			imgTicket32Info.DrawImage(image, corners, new Rectangle(0, 0, image.Width, image.Height), System.Drawing.GraphicsUnit.Pixel, ia);


			imgTicket32Info.Dispose();
			ia.Dispose();

			Bitmap imageTicket = new Bitmap(w, h, PixelFormat.Format1bppIndexed);

			// Recupération des pixels de l'image
			BitmapData bmSrc = null;
			BitmapData bmDest = null;

			try
			{
				bmSrc = imageTicket32.LockBits(rectangle, ImageLockMode.ReadOnly
					, PixelFormat.Format32bppRgb);
				bmDest = imageTicket.LockBits(rectangle, ImageLockMode.WriteOnly
					, PixelFormat.Format1bppIndexed);

				int ScanSrc = 0;
				RGB Couleur = new RGB();

				int ScanDst = 0;

				int PositionBit = 0;


				byte masq = 0;

				int value = 0;

				for(int ScanY = 0; ScanY < h; ScanY++)
				{
					PositionBit = 7;
					masq = 0;
					ScanDst = ScanY * bmDest.Stride;
					for(int ScanX = 0; ScanX < w; ScanX++)
					{
						bool Imprime = false;

						// ScanSrc runs on across rows without using the stride, which works
						// because a 32-bit row is exactly 4 × w bytes. Only the lowest byte is
						// read, which is enough because the gray matrix made the channels equal.
						value = Marshal.ReadInt32(bmSrc.Scan0, ScanSrc);
						Couleur.Rouge = (byte)(value & 0xFF);
						ScanSrc += 4;

						byte Niv_gris = Couleur.Rouge;

						// Dithering: gray below 64 prints every dot, 64–127 prints a checkerboard
						// (half the dots), 128–191 prints 2 dots per 4×4 block (rows 0 and 2,
						// columns 3 and 1), and 192 or more prints nothing.
						if(Niv_gris < n1)
						{
							Imprime = true;
						}
						else if(Niv_gris < n2)
						{
							switch(ScanY & 0x01)
							{
								case 0:
									if((ScanX & 0x01) == 1)
										Imprime = true;
									break;
								case 1:
									if((ScanX & 0x01) == 0)
										Imprime = true;
									break;
							}
						}
						else if(Niv_gris < n4)
						{
							switch(ScanY & 0x03)
							{
								case 0:
									if((ScanX & 0x03) == 3)
										Imprime = true;
									break;
								case 1:
									break;
								case 2:
									if((ScanX & 0x03) == 1)
										Imprime = true;
									break;
								case 3:
									break;
							}
						}

						if(!Imprime)
						{
							// Bits are filled from bit 7 (the leftmost pixel) down, and a set bit
							// leaves the pixel blank.
							masq = (byte)(masq + (1 << PositionBit));
						}

						// Ecriture de  l'octet
						PositionBit--;
						if(PositionBit < 0)
						{
							Marshal.WriteByte(bmDest.Scan0, ScanDst, masq);
							PositionBit = 7;
							masq = 0;
							ScanDst++;
						}

					}
					if(PositionBit < 7)
					{
						Marshal.WriteByte(bmDest.Scan0, ScanDst, masq);
					}
				}


			}
			finally
			{
				if(bmSrc != null)
					imageTicket32.UnlockBits(bmSrc);
				if(bmDest != null)
					imageTicket.UnlockBits(bmDest);
				// Only the 32-bit work bitmap is disposed here; the one-bit result goes back to
				// Reader_DatasTraitment, which disposes it after packing.
				imageTicket32.Dispose();
			}
			return imageTicket;
		}
	}
}
