using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the C082 composite: a 35-size party identifier, then two 3-size code-list qualifiers.
    /// The output starts with the element separator, and TrimEndService runs with the component
    /// separator.
    /// </summary>
    internal class C082 : ISegment
	{
		public string IdentificationDeLintervenant = "";
		public string QualifiantDeLaListeDeCodes = "";
		public string OrganismeResponsableDeLaListeDeCodes = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(IdentificationDeLintervenant, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
