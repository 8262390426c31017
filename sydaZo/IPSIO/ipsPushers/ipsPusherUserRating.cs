/*
 * Sends customer ratings from si_userrating as userrating elements in batches of 100. Each rating
 * is joined to its member, only the site's own ratings from members with a mail are sent, and a
 * nonzero quarantaine marks a rating deleted. The published column is sent as the shown element.
 */
using System.Text;

namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherUserRating : ipsPusher
    {

        protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
        {
            base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
            StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = t.no_membre) ");
        }

        protected override bool ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
        {
            if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config)) StringToComplete.Append(" AND ");
            // {1} takes the site number, here compared as a quoted value.
            StringToComplete.Append("t.no_si_site = '{1}'");
            // A NULL mail, or a missing member, also fails this test, since comparing NULL is
            // never true.
            StringToComplete.Append(" AND m.mail <> ''");
            return true;
        }

        protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
        {
            StringToComplete.Append("(t.quarantaine = 0)");
        }

        public ipsPusherUserRating()
            : base("userrating", "si_userrating", "t", 100, LoadResources.LoadPack.PseudoTranslate("Avis et commentaires clients"))
        {

            _Maps = new ipsPusherMap[] 
            {
                ipsPusherMap.Create("no_userrating", "t.no_si_userrating"),
                ipsPusherMap.Create("t.no_modele"), 
                ipsPusherMap.Create("no_client", "t.no_membre"), 
                ipsPusherMap.Create("t.date_rating"), 
                ipsPusherMap.Create("t.rate"),
                ipsPusherMap.Create("t.libelle"),
                ipsPusherMap.Create("t.avis"),
                ipsPusherMap.Create("shown", "t.published")
            };
        }
	}
}
