/*
 * Writes the C058 composite: five name-and-address lines, each passed through UNA.FiltreService
 * with size 35.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class C058 : ISegment
	{
		public string LigneDuNomEtDeLAdresse0 = "";
		public string LigneDuNomEtDeLAdresse1 = "";
		public string LigneDuNomEtDeLAdresse2 = "";
		public string LigneDuNomEtDeLAdresse3 = "";
		public string LigneDuNomEtDeLAdresse4 = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse0, 35));
			// Separators are written even for empty lines, so each later line keeps its position
			// inside the composite. The result then goes through TrimEndService with the component
			// separator.
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse1, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse2, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse3, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(LigneDuNomEtDeLAdresse4, 35));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
