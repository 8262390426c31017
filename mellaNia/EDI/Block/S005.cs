using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the S005 composite: a 14-size recipient reference or password, then its 2-size
    /// qualifier, after a leading element separator.
    /// </summary>
    internal class S005 : ISegment
	{
		public string MotDePasseOuReferenceDuDestinataire = "";
		public string QualifiantDuMotDePasseOuReferenceDuDestinataire = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(MotDePasseOuReferenceDuDestinataire, 14));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDuMotDePasseOuReferenceDuDestinataire, 2));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
