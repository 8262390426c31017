/*
 * Pushes size grids straight from their own table with no per-site join: number and label only.
 */
using LoadResources;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherGrTailles : ipsPusher
	{
		public ipsPusherGrTailles()
			: base("grille_taille", "grille_taille", "t", 100, LoadPack.PseudoTranslate("Grilles de tailles"))
		{
			_Maps = new ipsPusherMap[]{
				ipsPusherMap.Create("t.no_grille_taille"),
				ipsPusherMap.Create("t.libelle")
			};
		}
	}
}
