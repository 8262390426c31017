using System;
using System.IO;
using PdfSharp.Fonts;

namespace VReport.Renderer
{
	/// <summary>
	/// Polices des éditions PdfSharp sous Linux.
	/// PdfSharp 6 ne lit pas seul les polices du système hors de Windows : chaque famille
	/// demandée par les éditions (arial, times new roman, courier new, ...) est servie par
	/// la police DejaVu la plus proche, celles du paquet Debian fonts-dejavu-core.
	/// </summary>
	public class PolicesDejaVu : IFontResolver
	{
		public const string Dossier = "/usr/share/fonts/truetype/dejavu/";

		/// <summary>
		/// À appeler au démarrage, avant la première XFont. Un résolveur déjà posé est gardé.
		/// </summary>
		public static void Installe()
		{
			if (GlobalFontSettings.FontResolver == null)
				GlobalFontSettings.FontResolver = new PolicesDejaVu();
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string Nom = familyName.ToLowerInvariant();
			// Chasse fixe, puis familles à empattements, le reste en DejaVu Sans.
			string Famille = "DejaVuSans";
			string Italique = "Oblique";
			if (Nom.Contains("courier") || Nom.Contains("mono") || Nom.Contains("consolas") || Nom.Contains("console"))
				Famille = "DejaVuSansMono";
			else if (Nom.Contains("times") || Nom.Contains("georgia") || Nom.Contains("garamond") || (Nom.Contains("serif") && !Nom.Contains("sans")))
			{
				Famille = "DejaVuSerif";
				Italique = "Italic";
			}
			if (isBold && isItalic)
				return new FontResolverInfo(Famille + "-Bold" + Italique);
			if (isBold)
				return new FontResolverInfo(Famille + "-Bold");
			if (isItalic)
				return new FontResolverInfo(Famille + "-" + Italique);
			return new FontResolverInfo(Famille);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(Path.Combine(Dossier, faceName + ".ttf"));
		}
	}
}
