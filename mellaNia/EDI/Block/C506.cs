using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the C506 composite: a 3-size reference qualifier, a 35-size reference number, a
    /// 6-size line number and a 35-size version number.
    /// </summary>
    internal class C506 : ISegment
	{
		public string QualifiantDeLaReference = "";
		public string NumeroDeLaReference = "";
		public string NumeroDeLaLigne = "";
		public string NumeroDeVersionDeLaReference = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(QualifiantDeLaReference, 3));
			// Separators are kept for empty components so that positions stay fixed; the end is
			// then passed to TrimEndService.
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDeLaReference, 35));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDeLaLigne, 6));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDeVersionDeLaReference, 35));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
