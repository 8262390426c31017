/*
 * Writes a PRI price segment: a C509 price composite, then the sub-line price change code.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class PRI : SegmentEDIFACT
    {
        public C509 C509 = new C509();
        /// <summary>
        /// 4471
        /// modfication du prix dans la sous-ligne
        /// </summary>
        public string ModificationDuPrixDansLaSous_ligne = "";

        public PRI(UNA UNA) : base(UNA) { }

        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("PRI");
            B.Append(C509.WriteEDI(_UNA));
            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(ModificationDuPrixDansLaSous_ligne, 3));

            // With price qualifier AAA and Prix "12.50" only, C509 gives "+AAA:12.50", and the
            // trim turns "PRI+AAA:12.50+" into "PRI+AAA:12.50'".
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
