/*
 * Writes the S002 sender-identification composite: a 35-size identifier, a 4-size code qualifier
 * and a 14-size return-routing address. The output opens with the element separator for the parent
 * segment to append.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class S002 : ISegment
    {
        public string IdentificationDeLEmetteur = "";
        public string QualifiantDuCodeIdentificationEmetteur = "";
        public string AdresseDAcheminementEnRetour = "";

        public string WriteEDI(UNA UNA)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(UNA.Separateur);
            sb.Append(UNA.FiltreService(IdentificationDeLEmetteur, 35));
            sb.Append(UNA.SerparateurInterne);
            sb.Append(UNA.FiltreService(QualifiantDuCodeIdentificationEmetteur, 4));
            sb.Append(UNA.SerparateurInterne);
            sb.Append(UNA.FiltreService(AdresseDAcheminementEnRetour, 14));

            return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
        }
    }
}
