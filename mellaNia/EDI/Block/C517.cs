using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Location composite: identifier, code list qualifier, responsible agency and name, in that
    /// fixed order after one element separator.
    /// </summary>
    class C517 : ISegment
    {
        /// <summary>
        /// 3225
        /// Identification du lieu ou emplacement
        /// </summary>
        public string IdentificationDuLieuOuEmplacement = "";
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
        /// Nom du lieu ou emplacement
        /// </summary>
        public string NomDuLieuOuEmplacement = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentificationDuLieuOuEmplacement, 25));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(NomDuLieuOuEmplacement, 70));

            // If every component is empty only the leading separator stays, so the elements that
            // follow keep their position; the segment trims it when nothing follows.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
