/*
 * Sets up the pusher for the groupetheme table aliased t. It reads only the group's number and
 * label, and the first map exposes the number under the name no_groupetag.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherGroupeTag : ipsPusher
    {
        public ipsPusherGroupeTag()
            : base("groupetag", "groupetheme", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Groupes de mots clés", new object[0]))
        {
                _Maps = new ipsPusherMap[]{             
                ipsPusherMap.Create("no_groupetag",new string[]{"t.no_groupetheme"}), 
                ipsPusherMap.Create("t.libelle")
            }; 
        }
    }
}
