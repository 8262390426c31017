/*
 * Pushes store details joined with the per-site si_magasin row. The address and contact columns
 * come from the store table, and the name is built from the si and t label columns. COALESCE gives
 * an empty description and a published value of 0 when the site has no companion row.
 */
using LoadResources;
namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherMagasin : ipsPusherSiTable
	{
		public ipsPusherMagasin()
			: base("magasin", "magasin", "t", 100, LoadPack.PseudoTranslate("Informations magasins"))
		{
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create("t.no_magasin"),
				ipsPusherMap.Create("t.code_magasin"),
				ipsPusherMap.Create("nom", "si.libelle", "t.nom"),
				ipsPusherMap.Create("t.adresse1"),
				ipsPusherMap.Create("t.adresse2"),
				ipsPusherMap.Create("t.adresse3"),
				ipsPusherMap.Create("t.code_postal"),
				ipsPusherMap.Create("t.ville"),
				ipsPusherMap.Create("t.no_pays"),
				ipsPusherMap.Create("t.tel1"),
				ipsPusherMap.Create("t.tel2"),
				ipsPusherMap.Create("t.tel3"),
				ipsPusherMap.Create("t.fax"),
				ipsPusherMap.Create("t.mail1"),
				ipsPusherMap.Create("t.quarantaine"),
				ipsPusherMap.Create("si.no_sequencephoto"),
				ipsPusherMap.Create("description", "COALESCE(si.description, '')"),
				ipsPusherMap.Create("published", "COALESCE(si.published, 0)")
			};
		}
	}
}
