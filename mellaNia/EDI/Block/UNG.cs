/*
 * Builds the functional group header UNG and its trailer UNE, and owns the list of UNH messages in
 * the group. Messages added through UNHs receive this group's UNA. The trailer's count is read
 * from that list, so messages must be added before FinUN is called. Header and trailer share
 * NumDeReferenceDuGroupeFonctionnel.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class UNG : UN
    {
        /// <summary>
        /// 0038
        /// Identification de Groupe fonctionnel
        /// </summary>
        public string IdentificationDeGroupeFonctionnel="";
        /// <summary>
        /// S006
        /// Identification du destinataire du Groupe fonctionnel
        /// </summary>
        public S006 S006 = new S006();
        /// <summary>
        /// S007
        /// Identification de l'expediteur du groupe fonctionnel
        /// </summary>
        public S007 S007 = new S007();

        public S004 S004 = new S004();
        /// <summary>
        /// 0048
        /// Num de référence du groupe fonctionnel
        /// </summary>
        public string NumDeReferenceDuGroupeFonctionnel="";
        /// <summary>
        /// 0051
        /// Agence de controle
        /// </summary>
        public string AgenceDeControle="";

        /// <summary>
        /// S008
        /// Identification de l'application directrice
        /// </summary>
        public S008 S008 = new S008();

        /// <summary>
        /// 0058
        /// Mot de passe de l'application
        /// </summary>
        public string MotDePasseDeLApplication="";


        /// <summary>
        /// Created with the UNA current at construction; a later SetUNA on this group does not
        /// reach messages added afterwards.
        /// </summary>
        ListUNA<UNH> _UNHs;
        public ListUNA<UNH> UNHs { get { return _UNHs; } }

        public UNG(UNA UNA) : base(UNA) 
        {
            _UNHs = new ListUNA<UNH>(_UNA);
        }

        /// <summary>
        /// Returns null without a UNA. Elements appear in fixed order: group identification (35),
        /// S006 recipient, S007 sender, S004, reference (14), agency (2), S008, password (14).
        /// Empty middle elements keep their '+'.
        /// </summary>
        public override string WriteEDI()
        {
            if (UNA == null) return null;

            StringBuilder B = new StringBuilder();

            B.Append("UNG");

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentificationDeGroupeFonctionnel, 35));

            B.Append(S006.WriteEDI(UNA));
            B.Append(S007.WriteEDI(UNA));
            
            B.Append(S004.WriteEDI(UNA));

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel, 14));

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(AgenceDeControle, 2));
            
            B.Append(S008.WriteEDI(UNA));
            
            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(MotDePasseDeLApplication, 14));


            // Trailing '+' and ':' are dropped, so an unused password leaves no trailing '+'.
            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public override string FinUN()
        {
            if (UNA == null) return null;

            // Counts the UNH entries in the list: 4 messages with reference 12 give "UNE+4+12'".
            int NombreDeMessages=_UNHs.Count;

            StringBuilder B = new StringBuilder();

            B.Append("UNE");

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(NombreDeMessages.ToString(),6));
            
            B.Append(UNA.Separateur);
            // With an empty reference the trailing '+' is trimmed, giving "UNE+4'".
            B.Append(UNA.FiltreService(NumDeReferenceDuGroupeFonctionnel,  14));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
