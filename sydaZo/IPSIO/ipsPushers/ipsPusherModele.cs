/*
 * Lists the columns the pusher reads for the modele table, on the ipsPusherSiTable base. They
 * cover model ids, category links, si descriptive fields, a label, a VAT rate and a tag list. The
 * rate comes from the tax joins added in ComputeAdditionalGetDataQueryJoins, and the tags come
 * from a per-row subquery on thememodele.
 */
using System.Linq;
using System.Text;

namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherModele : ipsPusherSiTable
    {
        public ipsPusherModele()
            : base("modele", "modele", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Modèles", new object[0]))
        {
            _Maps = new ipsPusherMap[] { 
                ipsPusherMap.Create("t.no_modele"), 
                ipsPusherMap.Create("t.no_sous_famille"), 
                ipsPusherMap.Create("t.no_marque"), 
                ipsPusherMap.Create("t.no_categorie1"), 
                ipsPusherMap.Create("t.no_categorie2"), 
                ipsPusherMap.Create("t.no_categorie3"), 
                ipsPusherMap.Create("t.no_categorie4"), 
                ipsPusherMap.Create("t.encombrement"), 
                ipsPusherMap.Create("si.summary"), 
                ipsPusherMap.Create("t.code_modele"), 
                ipsPusherMap.Create("libelle",new string[]{"si.libelle", "t.libelle", "t.code_modele"}),
                ipsPusherMap.Create("si.description"), 
                ipsPusherMap.Create("si.home_rating"), 
                ipsPusherMap.Create("tva_taux1",new string[]{"COALESCE(tt.taux, 0)"}), 
                ipsPusherMap.Create("tags",new string[]{"(SELECT ARRAY_ACCUM(tm.no_theme) :: text FROM thememodele AS tm WHERE tm.no_modele = t.no_modele)"}),
            };
        }

        /// <summary>
        /// Keeps the base joins, then adds the tax rate for the site's country: taxe rows for the
        /// model's tax group and Config.NoPays that are not quarantined, and their tauxtaxe rows
        /// valid on the current date. Both are LEFT JOINs, so a model without a matching rate still
        /// appears, and COALESCE in the tva_taux1 map turns its NULL rate into 0.
        /// </summary>
        protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
        {
            base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
            StringToComplete.AppendFormat(" LEFT JOIN taxe AS tax ON (tax.no_groupe_taxe = t.no_groupe_taxe AND tax.quarantaine = 0 AND tax.no_pays = {0})", Config.NoPays);
            StringToComplete.Append(" LEFT JOIN tauxtaxe AS tt ON (tt.no_taxe = tax.no_taxe AND CURRENT_DATE BETWEEN date_debut AND date_fin AND tt.quarantaine = 0)");
        }
    }
}
