using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the C504 composite: three 3-size currency codes and a 4-size exchange-rate base. The
    /// components are separated by SerparateurInterne, after a leading element separator.
    /// </summary>
    internal class C504 : ISegment
	{
		public string QualifiantDeLUtilisationDeLaMonnaie = "";
		public string Monnaie = "";
		public string QualifiantDeLaMonnaie = "";
		public string BaseDuTauxDeChange = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(QualifiantDeLUtilisationDeLaMonnaie, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(Monnaie, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDeLaMonnaie, 3));
			sb.Append(UNA.SerparateurInterne);
			// BaseDuTauxDeChange is a string, so its value is written as supplied, with no number
			// conversion.
			sb.Append(UNA.FiltreService(BaseDuTauxDeChange, 4));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
