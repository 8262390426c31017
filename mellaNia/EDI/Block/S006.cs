using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the S006 composite: a 35-size sender identifier and a 4-size code qualifier, joined
    /// by the component separator.
    /// </summary>
    internal class S006 : ISegment
	{
		public string IdentificationDeLEmetteur = "";
		public string QualifiantDuCodeDIdentificationEmetteur = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDuCodeDIdentificationEmetteur, 4));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
