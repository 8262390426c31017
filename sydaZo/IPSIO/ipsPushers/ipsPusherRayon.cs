/*
 * Sets up the pusher for the rayon table on the ipsPusherSiTable base. It reads the number and
 * code from t, plus the label, photo sequence, order, smart URL, summary and description fields.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherRayon : ipsPusherSiTable
    {
        public ipsPusherRayon()
            : base("rayon", "rayon", "t", 50,
                LoadResources.LoadPack.PseudoTranslate("Rayons des produits", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_rayon"),
                ipsPusherMap.Create("t.code_rayon"),
                ipsPusherMap.Create("libelle",new string[]{"si.libelle","t.libelle"}),
                ipsPusherMap.Create("si.no_sequencephoto"),
                ipsPusherMap.Create("si.ordre"),
                ipsPusherMap.Create("smart_url",new string[]{"COALESCE(si.smart_url, '')"}),
                ipsPusherMap.Create("si.summary"),
                ipsPusherMap.Create("si.description"),
                        }; 
        }
    }

}
