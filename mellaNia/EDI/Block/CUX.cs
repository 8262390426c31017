/*
 * Builds the CUX currency segment: the tag, two C504 composites in field order, then the exchange
 * rate and the exchange market as plain elements. Trailing empty separators are trimmed and the
 * segment terminator is appended.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class CUX : SegmentEDIFACT
    {
        public C504 C504_0 = new C504();
        public C504 C504_1 = new C504();

        /// <summary>
        /// 5402
        /// taux de change
        /// </summary>
        public string TauxDeChange = "";

        /// <summary>
        /// 6343
        /// marché des changes
        /// </summary>
        public string MarcheDesChanges = "";

        public CUX(UNA UNA) : base(UNA) { }

        /// <summary>
        /// Returns null when no UNA is set. The rate is cut to 12 escaped characters and the market
        /// to 3; an empty market adds only a '+', which the final trim removes.
        /// </summary>
        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("CUX");

            B.Append(C504_0.WriteEDI(_UNA));
            B.Append(C504_1.WriteEDI(_UNA));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(TauxDeChange,12));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(MarcheDesChanges,3));
            
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
