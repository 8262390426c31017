/*
 * Writes a QTY segment as the tag plus one C186 quantity composite, with trailing separators
 * trimmed and the terminator appended.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class QTY : SegmentEDIFACT
    {
        public C186 C186 = new C186();

        public QTY(UNA UNA) : base(UNA) { }

        public override string WriteEDI()
        {
            // Returns null instead of segment text when no UNA is set.
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("QTY");

            B.Append(C186.WriteEDI(_UNA));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
