using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Second related location composite; same layout and lengths as C517 and C519, written after
    /// C519 in LOC.
    /// </summary>
    class C553 : ISegment
    {
        /// <summary>
        /// 3225
        /// Identification du second lieu ou emplacement rattaché
        /// </summary>
        public string IdentificationDuSecondLieuOuEmplacementRattache = "";
        /// <summary>
        /// 3055
        /// Qualifiant de la liste de codes
        /// </summary>
        public string QualifiantDeLaListeDeCodes = "";
        /// <summary>
        /// 3453
        /// Organisme responsable de la liste de codes
        /// </summary>
        public string OrganismeResponsableDeLaListeDeCodes = "";
        /// <summary>
        /// 3224
        /// Second lieu ou emplacement rattaché
        /// </summary>
        public string SecondLieuOuEmplacementRattache = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentificationDuSecondLieuOuEmplacementRattache, 25));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(SecondLieuOuEmplacementRattache, 70));

            // Empty trailing components are dropped here; the caller trims again, so an empty C553
            // followed by an empty relation leaves nothing.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
