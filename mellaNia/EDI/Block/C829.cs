using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Sub-line composite: indicator (3) then line number (6), one element separator before them.
    /// </summary>
    class C829 : ISegment
    {
        /// <summary>
        /// 5495
        /// Indicateur de sous-ligne
        /// </summary>
        public string IndicateurDeSous_Ligne = "";
        /// <summary>
        /// 1082
        /// Numéro de ligne
        /// </summary>
        public string NumeroDeLigneC829 = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IndicateurDeSous_Ligne, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(NumeroDeLigneC829, 6));

            // With both fields empty this returns the lone '+', keeping the element position.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
