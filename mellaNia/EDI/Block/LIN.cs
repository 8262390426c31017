/*
 * Writes a LIN line-item segment: line number, action request, a C212 composite, a C829 sub-line
 * composite, then configuration level and configuration. Each element follows its own separator,
 * so empty middle elements keep their position.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class LIN : SegmentEDIFACT
    {
        /// <summary>
        /// 1082
        /// numéro de ligne
        /// </summary>
        public string NumeroDeLigne = "";

        /// <summary>
        /// 1229
        /// demande d'intervention ou de notification
        /// </summary>
        public string DemandeDInterventionOuDeNotification = "";

        public C212 C212 = new C212();
        public C829 C829 = new C829();

        /// <summary>
        /// 7083
        /// niveau de configuration
        /// </summary>
        public string NiveauDeConfiguration = "";

        /// <summary>
        /// 7365
        /// configuration
        /// </summary>
        public string Configuration = "";

        public LIN(UNA UNA) : base(UNA) { }

        /// <summary>
        /// Returns null without a UNA. Each plain value goes through FiltreService, which escapes
        /// separators with the release character and then cuts to the given length, so the escapes
        /// count toward it.
        /// </summary>
        public override string WriteEDI()
        {
            if (_UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("LIN");

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(NumeroDeLigne, 6));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(DemandeDInterventionOuDeNotification, 3));

            B.Append(C212.WriteEDI(_UNA));
            // An empty C829 still contributes a lone '+', so a NiveauDeConfiguration set without a
            // sub-line stays in its own element position.
            B.Append(C829.WriteEDI(_UNA));

            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(NiveauDeConfiguration, 2));
            B.Append(_UNA.Separateur);
            B.Append(_UNA.FiltreService(Configuration, 3));

            // Only trailing '+' and ':' are removed, so an all-empty tail disappears while a
            // separator escaped by '?' is kept.
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

    }
}
