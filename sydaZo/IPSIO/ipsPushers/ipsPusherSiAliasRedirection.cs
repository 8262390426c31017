/*
 * Sends permanent URL redirections from si_alias_redirection as aliasredirection elements in
 * batches of 50. There are no joins or extra filter, so WHERE is followed directly by the revision
 * or id condition, and a nonzero quarantaine marks a redirection deleted.
 */
using System.Text;
using LoadResources;

namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherSiAliasRedirection : ipsPusher
    {
        protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
        {
            StringToComplete.Append("(t.quarantaine = 0)");
        }

        public ipsPusherSiAliasRedirection()
            : base("aliasredirection", "si_alias_redirection", "t", 50, LoadPack.PseudoTranslate("Redirections permanentes"))
        {
            _Maps = new ipsPusherMap[] 
            {
                ipsPusherMap.Create("no_aliasredirection", "t.no_si_alias_redirection"),
                ipsPusherMap.Create("t.url_source"),
                ipsPusherMap.Create("t.url_destination"),
                ipsPusherMap.Create("t.date_redirection"),
            };
        }
	}
}
