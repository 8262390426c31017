/*
 * Writes the S004 composite: the preparation date (size 6) and time (size 4), both as preformatted
 * strings.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class S004 : ISegment
	{
		public string DateDePreparation = "";
		public string HeureDePreparation = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(DateDePreparation, 6));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(HeureDePreparation, 4));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
