/*
 * Publishes carriers. Quarantine is computed in SQL: 1 when the carrier is quarantined or belongs
 * to a site other than {1}, and 0 otherwise.
 */
using LoadResources;




namespace sydaZo.IPSIO.ipsPushers
{
  class ipsPusherTransporteur : ipsPusher
  {
    public ipsPusherTransporteur()
      : base("transporteur",
             "si_transporteur",
             "t",
             100,
             LoadPack.PseudoTranslate("Transporteurs"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_transporteur", "t.no_si_transporteur"),
                                  ipsPusherMap.Create("t.nom"),
                                  ipsPusherMap.Create("t.description"),
                                  ipsPusherMap.Create("quarantaine", "CASE WHEN (t.quarantaine = 1 OR t.no_si_site <> {1}) THEN 1 ELSE 0 END")
                                };
    }
  }
} // sydaZo.IPSIO.ipsPushers
