/*
 * Writes a NAD name-and-address segment: the party qualifier, the C082, C058, C080 and C059
 * composites in that order, then city, country subdivision, postal code and country as plain
 * elements. Every piece uses the UNA passed at construction, and only trailing empty elements are
 * dropped.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class NAD : SegmentEDIFACT
    {
        /// <summary>
        /// 3035
        /// qualifiant de l'intervenant
        /// </summary>
        public string QualifiantDeLIntervenant = "";

        public C082 C082 = new C082();
        public C058 C058 = new C058();
        public C080 C080 = new C080();
        public C059 C059 = new C059();

        /// <summary>
        /// 3164
        /// Nom de la localité
        /// </summary>
        public string NomDeLaLocalite = "";
        
        /// <summary>
        /// 3229
        /// Identification de la division territoriale
        /// </summary>
        public string IdentificationDeLaDivisionTerritoriale = "";

        /// <summary>
        /// 3251
        /// Code postal
        /// </summary>
        public string CodePostal = "";

        /// <summary>
        /// 3207
        /// Pays
        /// </summary>
        public string Pays = "";

        public NAD(UNA UNA) : base(UNA) { }

        /// <summary>
        /// Returns null when no UNA is set. Plain elements are cut after escaping: city to 35,
        /// subdivision and postal code to 9, country to 3 characters; a value starting with '-'
        /// gets one extra character.
        /// </summary>
        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("NAD");

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(QualifiantDeLIntervenant, 3));

            B.Append(C082.WriteEDI(_UNA));
            B.Append(C058.WriteEDI(_UNA));
            B.Append(C080.WriteEDI(_UNA));
            B.Append(C059.WriteEDI(_UNA));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(NomDeLaLocalite,35));
            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(IdentificationDeLaDivisionTerritoriale,9));
            // The postal code keeps its place even when city and subdivision are empty: CodePostal
            // "12345" alone makes this tail "+++12345".
            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(CodePostal,9));
            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(Pays,3));
              
            // Trailing '+' and ':' are removed, so with Pays empty the segment ends at the last
            // filled element.
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
