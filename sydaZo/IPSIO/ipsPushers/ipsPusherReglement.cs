/*
 * Sends payments from si_modreg as reglement elements in batches of 500, limited by the same
 * ipsPusherOrder filter as order lines through the payment's order head c and member m. The
 * payment's own quarantaine marks it deleted, and the joins to reglement, bon and code supply the
 * payment type and the transaction id.
 */
using System.Text;

namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherReglement : ipsPusher
    {

        protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
        {
            base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
            StringToComplete.Append(" LEFT JOIN si_entcdecli AS c ON (c.no_si_entcdecli = t.no_si_entcdecli) ");
            StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");
            StringToComplete.Append(" LEFT JOIN reglement AS r ON (r.no_reglement = t.no_reglement) ");
            StringToComplete.Append(" LEFT JOIN bon AS b ON (b.no_bon = t.no_bon) ");
            StringToComplete.Append(" LEFT JOIN code AS cd ON (cd.no_code = b.no_code) ");
        }

        protected override bool ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
        {
            if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config)) StringToComplete.Append(" AND ");
            ipsPusherOrder.CompleteAdditionalGetDataWhereForOrder("c", "m", StringToComplete);
            return true;
        }

        protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
        {
            StringToComplete.Append("(t.quarantaine = 0)");
        }

        public ipsPusherReglement()
            : base("reglement", "si_modreg", "t", 500, LoadResources.LoadPack.PseudoTranslate("Règlements"))
        {

            // Merge key is t.no_si_modreg. transaction_id takes the code of the linked bon when
            // there is one, with COALESCE turning a missing code into '' so an empty element is
            // sent instead of (DBNULL); otherwise it takes t.transacid.
            _Maps = new ipsPusherMap[] 
            {
                ipsPusherMap.Create("no_reglement", "t.no_si_modreg"), 
                ipsPusherMap.Create("no_ext_orderhead", "t.no_si_entcdecli"), 
                ipsPusherMap.Create("amount", "t.rg"), 
                ipsPusherMap.Create("t.date_reg"),
                ipsPusherMap.Create("type_reg", "r.type_reg"),
                ipsPusherMap.Create("transaction_id", "CASE WHEN t.no_bon IS NOT NULL THEN COALESCE(cd.code, '') ELSE t.transacid END"),
            };
        }
	}
}
