/*
 * Pushes price bands stored directly per site, so no companion join is needed. Rows are filtered
 * on the site in {1}, and a row passes the delete detector only when not quarantined. The maps
 * rename columns to no_gamme_prix, mini and maxi.
 */
using LoadResources;
using System.Text ;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherGammePrix : ipsPusher
	{
		/// <summary>
		/// The site condition is joined with AND only when the base method already wrote a
		/// condition.
		/// </summary>
		protected override bool ComputeAdditionalGetDataWhere(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
				StringToComplete.Append(" AND ");
			StringToComplete.Append("t.no_si_site = {1}");
			return true;
		}

		protected override void DeleteDetector(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			StringToComplete.Append("(t.quarantaine = 0)");
		}

		public ipsPusherGammePrix()
			: base("gamme_prix", "si_gamme_prix", "t", 1000, LoadPack.PseudoTranslate("Gammes de prix"))
		{
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create("no_gamme_prix", "t.no_si_gamme_prix"),
				ipsPusherMap.Create("t.libelle"),
				ipsPusherMap.Create("mini", "t.prixmini"),
				ipsPusherMap.Create("maxi", "t.prixmaxi")
			};
		}
	}
}
