/*
 * Writes the S008 composite: message version and release numbers of size 3, then a 6-size
 * association-assigned code.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class S008 : ISegment
	{
		public string NumeroDeLaVersionDuMessage = "";
		public string NumeroDEdition = "";
		public string CodeAttribueParLAssociation = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDEdition, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
