/*
 * Pushes brands joined with their per-site si_marque row; several maps give bare column names,
 * left for the database to resolve across t and si.
 */
using LoadResources;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherMarque : ipsPusherSiTable
	{
		public ipsPusherMarque()
			: base("marque", "marque", "t", 100, LoadPack.PseudoTranslate("Marques"))
		{
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create("no_marque", "t.no_marque"),
				ipsPusherMap.Create("nom", "si.libelle", "t.nom"),
				ipsPusherMap.Create("no_sequencephoto"),
				ipsPusherMap.Create("smart_url"),
				ipsPusherMap.Create("summary"),
				ipsPusherMap.Create("description"),
				ipsPusherMap.Create("description2")
			};
		}
	}
}
