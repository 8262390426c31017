using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    /// <summary>
    /// Composite written as one data element of a date segment: a leading element separator, then
    /// three components joined by the component separator.
    /// </summary>
    class C507 : ISegment
    {
        /// <summary>
        /// 2005
        /// qualifiant de la date ou heure ou période
        /// </summary>
        public string QualifiantDeLaDateOuHeureOuPeriode = "";
        /// <summary>
        /// 2380
        /// date ou heure ou période
        /// </summary>
        public string DateOuHeureOuPeriode = "";
        /// <summary>
        /// 2379
        /// qualifiant du format de la date ou heure ou période
        /// </summary>
        public string QualifiantDuFormatDeLaDateOuHeureOuPeriode = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder B = new StringBuilder();

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(QualifiantDeLaDateOuHeureOuPeriode, 3));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(DateOuHeureOuPeriode, 35));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(QualifiantDuFormatDeLaDateOuHeureOuPeriode, 3));

            // Trailing separators are removed, so empty final components vanish; "+137:20240101"
            // with no format code ends there instead of with a dangling ':'.
            return UNA.TrimEndService(B.ToString(), UNA.SerparateurInterne);
        }
    }
}
