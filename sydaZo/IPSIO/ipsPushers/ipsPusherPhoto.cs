/*
 * Configures a pusher for photo rows, mapping four columns and overriding delete detection with a
 * condition on the quarantine flag, written to the builder it is given.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherPhoto : ipsPusher
    {
        public ipsPusherPhoto()
            : base("photo", "photo", "t", 1,
                LoadResources.LoadPack.PseudoTranslate("Photos des produits", new object[0]))
        {
            // Each map names a column under the alias t passed to the base constructor.
            _Maps = new ipsPusherMap[] {
                ipsPusherMap.Create("t.no_photo"), 
                ipsPusherMap.Create("t.md5"),
                ipsPusherMap.Create("t.size"), 
                ipsPusherMap.Create("t.data"),                
            };
        }

        protected override void DeleteDetector(System.Text.StringBuilder StringToComplete, ipsSite Config)
        {
            // A photo in quarantine (replaced by a photo import) is sent as deleted.
            StringToComplete.Append("(t.quarantaine = 0)");
        }
    }
}
