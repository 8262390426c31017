/*
 * Builds an EDIFACT BGM segment from the C002 composite followed by three simple elements.
 * Separators, sizes and the terminator all come from the UNA held by the SegmentEDIFACT base.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class BGM : SegmentEDIFACT
    {
        public C002 C002 = new C002();
        public string NumeroDuDocumentOuMessage = "";
        public string FonctionDuMessage = "";
        public string TypeDeReponse = "";

        public BGM(UNA UNA)
            : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            // With no UNA there are no separators to write with, so null is returned instead of
            // text.
            if (_UNA == null)
                return null;

            StringBuilder sb = new StringBuilder();

            sb.Append("BGM");
            // No separator is added between "BGM" and C002, because the composite writes its own
            // leading element separator.
            sb.Append(C002.WriteEDI(_UNA));
            sb.Append(_UNA.Separateur);
            sb.Append(_UNA.FiltreService(NumeroDuDocumentOuMessage, 35));
            sb.Append(_UNA.Separateur);
            sb.Append(_UNA.FiltreService(FonctionDuMessage, 3));
            sb.Append(_UNA.Separateur);
            sb.Append(_UNA.FiltreService(TypeDeReponse, 3));

            // TrimEndService receives both the element and component separators, and FinSegment is
            // appended only after that step.
            return _UNA.TrimEndService(sb.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
