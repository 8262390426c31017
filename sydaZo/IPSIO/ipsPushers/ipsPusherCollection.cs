/*
 * Pushes collections straight from their own table with no per-site join: number and label only.
 */
using LoadResources;

namespace sydaZo.IPSIO.ipsPushers
{
	internal class ipsPusherCollection : ipsPusher
	{
		public ipsPusherCollection()
			: base("collection", "collection", "t", 100, LoadPack.PseudoTranslate("Collections"))
		{
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_collection"),
				ipsPusherMap.Create("t.libelle")
			};
		}
	}
}
