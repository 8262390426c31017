using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the C186 composite: a 3-size quantity qualifier, a 15-size quantity and a 3-size unit
    /// qualifier. Quantite is written as given, with no numeric formatting here.
    /// </summary>
    internal class C186 : ISegment
	{
		public string QualifiantDeQuantite = "";
		public string Quantite = "";
		public string QualifiantDeLUniteDeMesure = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(QualifiantDeQuantite, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(Quantite, 15));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(QualifiantDeLUniteDeMesure, 3));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
