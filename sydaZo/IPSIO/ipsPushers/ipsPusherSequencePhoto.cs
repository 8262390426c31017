/*
 * Configures a pusher for photo sequences: it maps the id and name plus a derived photos column,
 * and overrides delete detection with the quarantine-flag condition.
 */
namespace sydaZo.IPSIO.ipsPushers
{
    class ipsPusherSequencePhoto : ipsPusher
    {
        public ipsPusherSequencePhoto()
            : base("sequencephoto", "sequencephoto", "t", 1000,
                LoadResources.LoadPack.PseudoTranslate("Attributions des photos", new object[0]))
        {
            _Maps = new ipsPusherMap[] { 
                ipsPusherMap.Create("t.no_sequencephoto"), 
                ipsPusherMap.Create("t.nom"),
                ipsPusherMap.Create("photos",new string[]{"(SELECT ARRAY_ACCUM(ophotos.no_photo) :: text FROM (SELECT lsp.no_photo FROM listesequencephoto AS lsp WHERE lsp.no_sequencephoto = t.no_sequencephoto ORDER BY index ASC) AS ophotos) "})
            };
        }

        protected override void DeleteDetector(System.Text.StringBuilder StringToComplete, ipsSite Config)
        {
            // A photo sequence in quarantine (replaced by a photo import) is sent as deleted.
            StringToComplete.Append("(t.quarantaine = 0)");
        }
    }
}
