/*
 * Sets up the pusher for the niveau1 table aliased t, reading just two columns: the level-1 number
 * and its label.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherNiveau1 : ipsPusher
    {
        public ipsPusherNiveau1()
            : base("niveau1", "niveau1", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Niveaux 1 de déclinaison", new object[0]))
        {
            _Maps = new ipsPusherMap[]
			{                   
                ipsPusherMap.Create("t.no_niveau1"),
                ipsPusherMap.Create("t.libelle"),
            };
        }
    }
}
