/*
 * Writes the C002 composite used by BGM: a 3-size code, two 3-size list qualifiers and a 35-size
 * name. The components are joined by SerparateurInterne after a leading element separator.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class C002 : ISegment
	{
		public string NomDuDocumentOuMessageEnCode = "";
		public string QualifiantDeLaListeDeCodes = "";
		public string OrganismeResponsableDeLaListeDeCodes = "";
		public string NomDuDocumentOuMessage = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			// The composite writes its own leading element separator, so the parent segment
			// appends it directly.
			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(NomDuDocumentOuMessageEnCode, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NomDuDocumentOuMessage, 35));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
