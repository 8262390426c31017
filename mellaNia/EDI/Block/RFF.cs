/*
 * Writes an RFF segment as the tag plus one C506 reference composite, with trailing separators
 * trimmed and the terminator appended.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class RFF : SegmentEDIFACT
    {
        public C506 C506 = new C506();

        public RFF(UNA UNA) : base(UNA) { }

        public override string WriteEDI()
        {
            // Returns null instead of segment text when no UNA is set.
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("RFF");

            B.Append(C506.WriteEDI(_UNA));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
