namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherPhoto : ipsPusher
    {
        public ipsPusherPhoto()
            : base("photo", "photo", "t", 1,
                LoadResources.LoadPack.PseudoTranslate("Photos des produits", new object[0]))
        {
            _Maps = new ipsPusherMap[] {
                ipsPusherMap.Create("t.no_photo"), 
                ipsPusherMap.Create("t.md5"),
                ipsPusherMap.Create("t.size"), 
                ipsPusherMap.Create("t.data"),                
            };
        }
    }
}
