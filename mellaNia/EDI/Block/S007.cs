using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the S007 composite: a 35-size application-recipient identifier and a 4-size code
    /// qualifier, after a leading element separator.
    /// </summary>
    internal class S007 : ISegment
	{
		public string IdentificationDuDestinataireDeLApplication = "";
		public string QualifiantDuCodeDIdentificationApplication = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(IdentificationDuDestinataireDeLApplication, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationApplication, 4));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
