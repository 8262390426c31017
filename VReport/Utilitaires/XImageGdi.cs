using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace VReport
{
	/// <summary>
	/// Passage d'une image GDI+ (System.Drawing.Image) à une XImage PdfSharp.
	/// PdfSharp 6 ne convertit plus les images GDI+ : l'image est écrite en PNG en mémoire,
	/// ce qui garde la transparence, puis relue par PdfSharp.
	/// </summary>
	public static class XImageGdi
	{
		public static XImage FromGdiPlusImage(Image Img)
		{
			MemoryStream Flux = new MemoryStream();
			Img.Save(Flux, ImageFormat.Png);
			Flux.Position = 0;
			return XImage.FromStream(Flux);
		}
	}
}
