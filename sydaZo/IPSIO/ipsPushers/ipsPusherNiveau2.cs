/*
 * Sets up the pusher for the niveau2 table aliased t, reading just two columns: the level-2 number
 * and its label.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherNiveau2: ipsPusher
    {
        public ipsPusherNiveau2()
            : base("niveau2", "niveau2", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Niveaux 2 de déclinaison", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_niveau2"),
                ipsPusherMap.Create("t.libelle"),
                        }; 
        }
    }
}
