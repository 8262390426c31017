/*
 * Writes a PIA product identification segment: the function qualifier followed by five C212 item
 * number composites, written in fixed order from 0 to 4.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class PIA : SegmentEDIFACT
    {
        /// <summary>
        /// 4347
        /// Qualifiant de la fonction identification du produit
        /// </summary>
        public string QualifiantDeLaFonctionIdentificationDuProduit = "";

        public C212 C212_0 = new C212();
        public C212 C212_1 = new C212();
        public C212 C212_2 = new C212();
        public C212 C212_3 = new C212();
        public C212 C212_4 = new C212();

        public PIA(UNA UNA) : base(UNA) { }

        /// <summary>
        /// Returns null without a UNA. The qualifier is escaped and cut to 3 characters. The
        /// composites are appended one after another, so where each C212 lands depends on what the
        /// ones before it write.
        /// </summary>
        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("PIA");

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(QualifiantDeLaFonctionIdentificationDuProduit, 3));

            B.Append(C212_0.WriteEDI(_UNA));
            B.Append(C212_1.WriteEDI(_UNA));
            B.Append(C212_2.WriteEDI(_UNA));
            B.Append(C212_3.WriteEDI(_UNA));
            B.Append(C212_4.WriteEDI(_UNA));

            // The final trim removes any trailing '+' and ':' before the terminator.
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
