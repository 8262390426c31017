/*
 * Sets up the pusher for the sous_famille table on the ipsPusherSiTable base. It reads the
 * sub-family's ids and codes from t, and display fields such as photo sequence, order, summary and
 * description from si.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherRFS : ipsPusherSiTable
    {
        public ipsPusherRFS()
            : base("sous_famille", "sous_famille", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Sous-familles de produits", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_sous_famille"),
                ipsPusherMap.Create("t.no_famille"),
                ipsPusherMap.Create("t.code_rfs"),
                ipsPusherMap.Create("t.code_sous_famille"),
                ipsPusherMap.Create("libelle",new string[]{"si.libelle","t.libelle"}),
                ipsPusherMap.Create("si.no_sequencephoto"),
                ipsPusherMap.Create("smart_url",new string[]{"COALESCE(si.smart_url, '')"}),
                ipsPusherMap.Create("si.ordre"),
                ipsPusherMap.Create("si.summary"),
                ipsPusherMap.Create("si.description")
                        }; 
        }
    }
}
