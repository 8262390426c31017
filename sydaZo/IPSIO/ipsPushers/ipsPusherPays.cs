/*
 * Sets up the pusher for the pays table aliased t, reading the country number, name, province and
 * ISO code columns straight from the table with no renaming.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherPays : ipsPusher
    {
        public ipsPusherPays()
            : base("pays", "pays", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Pays", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_pays"),
                ipsPusherMap.Create("t.pays"),
                ipsPusherMap.Create("t.Province"),
                ipsPusherMap.Create("t.CodeISO"),
                        }; 
        }
    }
}
