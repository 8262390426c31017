/*
 * Sets up the pusher for the niveau4 table aliased t, reading just two columns: the level-4 number
 * and its label.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherNiveau4 : ipsPusher
    {
        public ipsPusherNiveau4()
            : base("niveau4", "niveau4", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Niveaux 4 de déclinaison", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_niveau4"),
                ipsPusherMap.Create("t.libelle"),
                        }; 
        }
    }
}
