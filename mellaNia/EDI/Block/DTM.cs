/*
 * Writes a DTM segment as the tag followed by one C507 date/time/period composite, trimmed and
 * closed with the segment terminator.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class DTM : SegmentEDIFACT
    {
        public C507 C507 = new C507();

        public DTM(UNA UNA) : base(UNA) { }

        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("DTM");

            B.Append(C507.WriteEDI(_UNA));

            // With only qualifier 137 set, C507 returns "+137", so the segment is "DTM+137'".
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
