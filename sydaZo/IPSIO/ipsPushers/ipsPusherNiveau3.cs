/*
 * Sets up the pusher for the niveau3 table aliased t, reading only two columns: the level-3 number
 * and its label.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherNiveau3 : ipsPusher
    {
        public ipsPusherNiveau3()
            : base("niveau3", "niveau3", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Niveaux 3 de déclinaison", new object[0]))
        {
            _Maps = new ipsPusherMap[] { 
                ipsPusherMap.Create("t.no_niveau3"),
                ipsPusherMap.Create("t.libelle"),
            };
        }
    }
}
