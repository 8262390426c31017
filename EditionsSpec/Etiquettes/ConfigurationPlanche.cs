/*
 * Holds the XML-serializable settings for generating a label sheet: label layout, voucher type,
 * calculation options, starting offsets, sort orders, quantity expression, generation type and
 * filter.
 */
using TemplateObjet;

namespace EditionsSpec.Etiquettes
{
    public class ConfigurationPlanche : SerializableXml<ConfigurationPlanche>
    {
        public VReport.Etiquette.Etiquette Etiquette;
        public DalvaFen.TypeBon TypeBon;
        public DalvaFen.PlancheEtiquettesOptions CalculOptions;
        public int DecalageColumn = 0;
        public int DecalageLine = 0;
        public SortEtiquettesClient SortingClient = SortEtiquettesClient.Alpha;
        /// <summary>
        /// Stock labels sort by store, then model, then size by default.
        /// </summary>
        public SortEtiquettesStock[] SortingStock = new SortEtiquettesStock[] { SortEtiquettesStock.Magasin, SortEtiquettesStock.Modele, SortEtiquettesStock.Taille };
        /// <summary>
        /// Default quantity text includes its single quotes.
        /// </summary>
        public string QtyString = "'1'";
        public PlancheEtiquettes.TypePlanche TypeGeneration = PlancheEtiquettes.TypePlanche.Article;
        public string XMLFilter = "";
    }
}
