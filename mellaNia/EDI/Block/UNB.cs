/*
 * Builds the interchange header UNB and its trailer UNZ, and holds the list of functional groups
 * UNG. Groups added through UNGs receive the UNA given to the constructor, so all levels escape
 * and separate with the same characters. WriteEDI emits the header from the syntax identifier, the
 * version, the S002 to S005 composites and the plain control fields. FinUN emits the matching
 * trailer with a count and the same control reference.
 */
using System;

using System.Text;

namespace mellaNia.EDI.Block
{
    class UNB : UN
    {
        /// <summary>
        /// Keeps the UNA passed to the constructor; a later SetUNA on this UNB does not change what
        /// newly added groups receive.
        /// </summary>
        ListUNA<UNG> _UNGs;
        public ListUNA<UNG> UNGs { get { return _UNGs; } }

        /// <summary>
        /// Written as the first component and cut to 4 characters; the version follows as the
        /// second component, cut to 1.
        /// </summary>
        public string IdentifiantDeSyntaxe = "UNOA";

        public string NumeroDeLaVersion = "3";

        public S002 S002 = new S002();
        
        public S003 S003 = new S003();

        public S004 S004 = new S004();

        /// <summary>
        /// 0020
        /// Référence'a DeControleDeL'Interchange
        /// </summary>
        public string ReferenceDeControleDeLInterchange = "";
        
        public S005 S005 = new S005();

        /// <summary>
        /// 0026
        /// Référence d'application
        /// </summary>
        public string ReferenceDApplication = "";

        /// <summary>
        /// 0029
        /// Code de priorité pour le traitement
        /// </summary>
        public string CodePrioritePourLeRraitement = "";

        /// <summary>
        /// 0031
        /// Demande d'accusé réception
        /// 1 inscrire 1 si accusé de reception demandé
        /// </summary>
        public string DemandeDAccuseDeReception = "";

        /// <summary>
        /// 0032
        /// Identification d l'accord d'échange
        /// </summary>
        public string IdentificationDeLAccordDEchange = "";

        /// <summary>
        /// 032
        /// Indicateur d'Essai
        /// 1 si c'est une Essai
        /// </summary>
        public string IndicateurDEssai = "";

        public UNB(UNA UNA) : base(UNA)
        {
            _UNGs = new ListUNA<UNG>(UNA);
        }

        /// <summary>
        /// Each element is escaped and then cut: the control reference and application reference to
        /// 14, the agreement identification to 35, and the three flag fields to 1 character. Empty
        /// middle elements keep their '+'.
        /// </summary>
        public override string WriteEDI()
        {
            StringBuilder B = new StringBuilder();

            B.Append("UNB");

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentifiantDeSyntaxe, 4));
            B.Append(UNA.SerparateurInterne);
            B.Append(UNA.FiltreService(NumeroDeLaVersion, 1));

            B.Append(S002.WriteEDI(UNA));

            B.Append(S003.WriteEDI(UNA));

            B.Append(S004.WriteEDI(UNA));

            B.Append(UNA.Separateur);
            // UNZ repeats this field, so the header and trailer always carry the same control
            // reference.
            B.Append(UNA.FiltreService(ReferenceDeControleDeLInterchange, 14));

            B.Append(S005.WriteEDI(UNA));

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(ReferenceDApplication, 14));

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(CodePrioritePourLeRraitement, 1));


            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(DemandeDAccuseDeReception, 1));


            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IdentificationDeLAccordDEchange, 35));


            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(IndicateurDEssai, 1));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public override string FinUN()
        {
            StringBuilder B = new StringBuilder();

            // The count is the number of groups, except that with exactly one group it is that
            // group's message count: one UNG holding 3 UNHs gives 3, two UNGs give 2, and no UNG
            // gives 0.
            int NombreTotalDemessage = _UNGs.Count;
            if(NombreTotalDemessage==1)
                NombreTotalDemessage = _UNGs[0].UNHs.Count;

            B.Append("UNZ");
            B.Append(UNA.Separateur);
            // Cut to 6 characters, so counts up to 999999 are written whole.
            B.Append(UNA.FiltreService(NombreTotalDemessage.ToString(), 6));

            B.Append(UNA.Separateur);
            B.Append(UNA.FiltreService(ReferenceDeControleDeLInterchange, 14));

            return _UNA.TrimEndService(B.ToString(), _UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }
    }
}
