/*
 * Writes the S003 recipient-identification composite: a 35-size identifier, a 4-size code
 * qualifier and a 14-size routing address.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class S003 : ISegment
	{
		public string IdentificationDuDestinataire = "";
		public string QualifiantDuCodeIdentificationDestinataire = "";
		public string AdresseDeRoutage = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(IdentificationDuDestinataire, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDuCodeIdentificationDestinataire, 4));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(AdresseDeRoutage, 14));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
