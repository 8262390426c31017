/*
 * Writes the C059 composite: four street or post-box lines of size 35. The output opens with the
 * element separator, and the components are joined by the component separator.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class C059 : ISegment
	{
		public string RueEtNumeroOuBoitePostale0 = "";
		public string RueEtNumeroOuBoitePostale1 = "";
		public string RueEtNumeroOuBoitePostale2 = "";
		public string RueEtNumeroOuBoitePostale3 = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale0, 35));
			// Empty lines still get their separator, keeping later lines in place, before
			// TrimEndService is applied.
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale1, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale2, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(RueEtNumeroOuBoitePostale3, 35));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
