using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class C212 : ISegment
	{
		public string CodeDeLObjet = "";
		public string TypeDeCodeDeLObjet = "";
		public string QualifiantDeLaListDeCodes = "";
		public string OrganismeResponsableDeLaListeDeCodes = "";

		/// <summary>
		/// Item code of 35 characters, then three 3-character qualifiers. An all-empty element
		/// trims down to its leading separator.
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(CodeDeLObjet, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(TypeDeCodeDeLObjet, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDeLaListDeCodes, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
