/*
 * Builds the message header UNH and its trailer UNT, and holds the message body as a list of
 * segments. Segments added through WriteEDIs receive this message's UNA. The trailer counts them,
 * so the body must be complete before FinUN runs.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class UNH : UN
    {
        /// <summary>
        /// This class only counts these entries; it does not write them.
        /// </summary>
        ListUNA<IWriteEDIs> _WriteEDIs;
        public ListUNA<IWriteEDIs> WriteEDIs { get { return _WriteEDIs; } }

        /// <summary>
        /// 0062
        /// Numéro de référence du message
        /// </summary>
        public string NumeroDeReferenceDuMessage = "";

        /// <summary>
        /// S009
        /// identifiant de message
        /// </summary>
        public S009 S009 = new S009();

        /// <summary>
        /// S010
        /// Configuration de transfert de message commun
        /// </summary>
        public S010 S010 = new S010();

        public UNH(UNA UNA) : base(UNA) 
        {
            _WriteEDIs = new ListUNA<IWriteEDIs>(_UNA);
        }

        /// <summary>
        /// Returns null without a UNA. Otherwise writes the reference, cut to 14 characters, then
        /// the S009 identifier and the S010 composite.
        /// </summary>
        public override string WriteEDI()
        {
            if (UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("UNH");

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(NumeroDeReferenceDuMessage,14));
            
            B.Append(S009.WriteEDI(UNA));

            B.Append(S010.WriteEDI(UNA));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public override string FinUN()
        {
            if (UNA == null) return null;

            // The body's segments, with UNH and UNT themselves.
            int NombreDeSegmentDansLeMessage = _WriteEDIs.Count + 2;

            StringBuilder B = new StringBuilder();

            B.Append("UNT");

            B.Append(UNA.Separateur);
            // With 5 body segments the count is 7, so reference 1 gives "UNT+7+1'". The number is
            // cut to 6 characters.
            B.Append(UNA.FiltreService(NombreDeSegmentDansLeMessage.ToString(), 6));

            B.Append(UNA.Separateur);
            // Repeats the header's reference field, so UNH and UNT always match.
            B.Append(UNA.FiltreService(NumeroDeReferenceDuMessage, 14));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
