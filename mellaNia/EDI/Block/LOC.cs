/*
 * Writes a LOC segment: the place qualifier, the three location composites C517, C519 and C553,
 * then the relation code.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class LOC : SegmentEDIFACT
    {
        /// <summary>
        /// 3227
        /// Qualifiant du lieu ou emplacement
        /// </summary>
        public string QualifiantDuLieuOuEmplacement = "";

        public C517 C517 = new C517();
        public C519 C519 = new C519();
        public C553 C553 = new C553();

        /// <summary>
        /// 5479
        /// Relation
        /// </summary>
        public string Realtion = "";

        public LOC(UNA UNA) : base(UNA) { }

        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("LOC");

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(QualifiantDuLieuOuEmplacement,3));

            // Each empty composite writes a single '+', so qualifier 11 with only Realtion "1"
            // gives "LOC+11++++1'".
            B.Append(C517.WriteEDI(_UNA));
            B.Append(C519.WriteEDI(_UNA));
            B.Append(C553.WriteEDI(_UNA));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(Realtion,3));

            // With Realtion also empty, the tail "++++" is trimmed, giving "LOC+11'".
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
