using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Writes the S010 composite: a 2-size transfer sequence number and a 1-size first-or-last
    /// flag.
    /// </summary>
    internal class S010 : ISegment
	{
        public string NumerodeSequenceDeTransfertDeMessage = "";
        public string PremierOuDernierTransfert = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(NumerodeSequenceDeTransfertDeMessage, 2));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(PremierOuDernierTransfert, 1));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
