/*
 * Pushes product families with their department, codes and display order, reading label, photo
 * sequence, smart_url, summary and description from the per-site si_famille row.
 */
using LoadResources ;

namespace sydaZo.IPSIO.ipsPushers
{
	internal class ipsPusherFamille : ipsPusherSiTable
	{
		public ipsPusherFamille()
			: base("famille", "famille", "t", 50, LoadPack.PseudoTranslate("Familles de produit"))
		{
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create("t.no_famille"),
				ipsPusherMap.Create("t.no_rayon"),
				ipsPusherMap.Create("t.code_famille"),
				ipsPusherMap.Create("t.code_rf"),
				ipsPusherMap.Create("libelle", "si.libelle", "t.libelle"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("smart_url", "COALESCE(si.smart_url, '')"),
				ipsPusherMap.Create("si.ordre"),
				ipsPusherMap.Create("si.summary"),
				ipsPusherMap.Create("si.description") 
			};
		}
	}
}
