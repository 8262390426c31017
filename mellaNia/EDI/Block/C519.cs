using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// First related location composite; same layout and lengths as C517, so keep both in step when
    /// changing limits.
    /// </summary>
    class C519 : ISegment
    {
        /// <summary>
        /// 3225
        /// Identification du premier lieu ou emplacement rattaché
        /// </summary>
        public string IdentificationDuPremierLieuOuEmplacementRattache = "";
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
        /// Premier lieu ou emplacement rattaché
        /// </summary>
        public string PremierLieuOuEmplacementRattache = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentificationDuPremierLieuOuEmplacementRattache, 25));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(PremierLieuOuEmplacementRattache, 70));

            // Only trailing component separators are trimmed; the leading element separator stays,
            // so an empty composite keeps its position.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
