/*
 * Sets up the pusher for the libtaille table aliased t, reading each size label's number, ordering
 * value and text, and the number of the size grid it belongs to.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherTaille : ipsPusher
    {
        public ipsPusherTaille()
            : base("libtaille", "libtaille", "t", 100,
                LoadResources.LoadPack.PseudoTranslate("Tailles de produit", new object[0]))
        {
            _Maps = new ipsPusherMap[]{
                ipsPusherMap.Create("t.no_libtaille"),
                ipsPusherMap.Create("t.ordre"),
                ipsPusherMap.Create("t.libelle"),
                ipsPusherMap.Create("t.no_grille_taille"),
                        }; 
        }
    }
}
