/*
 * Sets up the pusher for the theme table on the ipsPusherSiTable base. It exposes the theme and
 * theme-group numbers under the names no_tag and no_groupetag, alongside the si label, URL and
 * text fields.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherTag : ipsPusherSiTable
    {
        public ipsPusherTag()
            : base("tag", "theme", "t", 500,
                LoadResources.LoadPack.PseudoTranslate("Mots clés", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("no_tag",new string[]{"t.no_theme"}),
                ipsPusherMap.Create("no_groupetag",new string[]{"t.no_groupetheme"}),
                ipsPusherMap.Create("libelle",new string[]{"si.libelle","t.libelle"}),
                ipsPusherMap.Create("smart_url",new string[]{"COALESCE(si.smart_url, '')"}),
                ipsPusherMap.Create("si.summary"),
                ipsPusherMap.Create("si.description"),
                ipsPusherMap.Create("si.no_sequencephoto"),
                        }; 
        }
    }
}
