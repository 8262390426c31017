using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Composite for a price element, written as six components after one leading element
    /// separator.
    /// </summary>
    class C509 : ISegment
    {
        /// <summary>
        /// 5125
        /// Qualifiant du prix
        /// </summary>
        public string QualifiantDuPrix = "";
        /// <summary>
        /// 5118
        /// Prix
        /// </summary>
        public string Prix = "";
        /// <summary>
        /// 5375
        /// Type de prix
        /// </summary>
        public string TypeDePrix = "";
        /// <summary>
        /// 5387
        /// Qualifiant du type de prix
        /// </summary>
        public string QualifiantDuTypeDePrix = "";
        /// <summary>
        /// 5284
        /// Base du prix unitaire
        /// </summary>
        public string BaseDuPrixUnitaire = "";
        /// <summary>
        /// 6411
        /// Qualifiant de l'unité de mesure
        /// </summary>
        public string QualifiantDeLUniteDeMesure = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(QualifiantDuPrix, 3));
            B.Append(UNA.SerparateurInterne);
            // The price is cut to 15 characters after escaping, and one more when it starts with
            // '-', so a negative price keeps 15 digits.
            B.Append(UNA.FiltreService(Prix, 15));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(TypeDePrix, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDuTypeDePrix, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(BaseDuPrixUnitaire, 9));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDeLUniteDeMesure, 3));

            // Only trailing empty components are dropped; an empty middle component still leaves
            // its ':' so later positions keep their place.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
