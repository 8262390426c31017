/*
 * Sends order lines from si_detcdecli as orderdetail elements in batches of 500. The joins reach
 * the line's order head c and member m, then the article with its size label and model, plus
 * site-specific rows whose {1} placeholder takes the site number. The filter on c and m comes from
 * ipsPusherOrder. A line reads as deleted when its head's quarantaine is not 0, or when the head
 * is missing and the test gives NULL.
 */
using System.Text;

namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherOrderDetail : ipsPusher
    {

        protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
        {
            base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
            StringToComplete.Append(" LEFT JOIN si_ligcdecli AS l ON (l.no_si_ligcdecli = t.no_si_ligcdecli) ");
            StringToComplete.Append(" LEFT JOIN si_entcdecli AS c ON (c.no_si_entcdecli = l.no_si_entcdecli) ");
            StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");
            StringToComplete.Append(" LEFT JOIN article AS a ON (a.no_article = t.no_article) ");
            StringToComplete.Append(" LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            StringToComplete.Append(" LEFT JOIN critmod AS ac ON (ac.no_critmod = a.no_critmod) ");
            StringToComplete.Append(" LEFT JOIN modele AS am ON (am.no_modele = ac.no_modele) ");

            StringToComplete.Append(" LEFT JOIN si_critmod AS si_ac ON (si_ac.no_critmod = ac.no_critmod AND si_ac.no_si_site = {1}) ");
            StringToComplete.Append(" LEFT JOIN si_modele AS si_am ON (si_am.no_modele = am.no_modele AND si_am.no_si_site = {1}) ");
        }

        protected override bool ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
        {
            // The base class writes no condition, so only the order filter is added; returning
            // true makes the query put " AND " after it.
            if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config)) StringToComplete.Append(" AND ");
            ipsPusherOrder.CompleteAdditionalGetDataWhereForOrder("c", "m", StringToComplete);
            return true;
        }

        protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
        {
            StringToComplete.Append("(c.quarantaine = 0)");
        }

        public ipsPusherOrderDetail()
            : base("orderdetail", "si_detcdecli", "t", 500, LoadResources.LoadPack.PseudoTranslate("Détails des commandes clients"))
        {

            // The first map's expression starts with "(", so it becomes the merge key and
            // requested ids are matched as quoted text, e.g. values 12, 34 and 5 give "12-34-5".
            _Maps = new ipsPusherMap[] 
            {
                ipsPusherMap.Create("no_ext_orderdetail", "(c.no_si_entcdecli || '-' || a.no_critmod || '-' || a.no_libtaille)"), 
                ipsPusherMap.Create("no_ext_orderhead", "c.no_si_entcdecli"),
                ipsPusherMap.Create("no_critmod", "a.no_critmod" ), 
                ipsPusherMap.Create("no_libtaille", "a.no_libtaille" ), 
                ipsPusherMap.Create("libelle", "UPPER(am.code_modele) || ' ' || UPPER(lt.libelle)" ), 
                ipsPusherMap.Create("pvuht", "SDIV(t.pvuttc, t.taxe1)" ),
                ipsPusherMap.Create("t.pvuttc"),
                ipsPusherMap.Create("t.pvuttc_normal"),
                ipsPusherMap.Create("t.qte_cde"), 
                ipsPusherMap.Create("t.qte_exp"), 
                ipsPusherMap.Create("t.qte_annul")
            };
        }
	}
}
