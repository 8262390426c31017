/*
 * Describes a label sheet format: its label text, page format (A4 by default) and a label
 * identifier.
 */
using LoadResources;
using DalvaFen;
using TemplateObjet;
using VReport.Constantes;
using VReport.Etiquette;
using VReport.Formaters;

namespace EditionsSpec.Etiquettes
{
    public class FormatPlanche
    {
        public string LibelleEtiquette = "";
        public TypeFormatPlanche Format = TypeFormatPlanche.A4;
        public string NoEtiquette = "";
    }
}
