/*
 * Writes the C080 composite: five party-name lines of size 35, then a 3-size name format code.
 * Like its sibling composites, it starts with the element separator.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class C080 : ISegment
	{
		public string NomDeLIntervenant0 = "";
		public string NomDeLIntervenant1 = "";
		public string NomDeLIntervenant2 = "";
		public string NomDeLIntervenant3 = "";
		public string NomDeLIntervenant4 = "";
		public string FormatDuNomDeLIntervenant = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(NomDeLIntervenant0, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NomDeLIntervenant1, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NomDeLIntervenant2, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NomDeLIntervenant3, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NomDeLIntervenant4, 35));
			// The format code is always the sixth component, because the separators before it are
			// written even when some or all name lines are empty.
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(FormatDuNomDeLIntervenant, 3));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
