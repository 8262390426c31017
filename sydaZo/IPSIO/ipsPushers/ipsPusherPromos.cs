using System.Text;

using LoadResources;




namespace sydaZo.IPSIO.ipsPushers
{
  /// <summary>
  /// Pushers classes are ipsPusher inherited classes, they are responsible of ipsPusher behaviors depending on the 'entity'
  ///   Pushers could overwrite some methods, for example ComputeAdditionalGetDataQueryJoins in order to retrieve information from another linked table
  ///   By convension, classes are named ipsPusherXXXXX
  /// </summary>
  class ipsPusherPromos : ipsPusher
  {
    /// <summary>
    /// Sales and promotions, with no extra join or filter.
    /// </summary>
    public ipsPusherPromos()
      : base("promos",
             "entsol",
             "t",
             100,
             LoadPack.PseudoTranslate("Soldes et Promotions"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_promos", "t.no_entsol"),
                                  ipsPusherMap.Create("t.libelle"),
                                  ipsPusherMap.Create("t.date_debut"),
                                  ipsPusherMap.Create("t.date_fin"),
                                  ipsPusherMap.Create("t.promotion"),
                                  ipsPusherMap.Create("t.code")
                                };
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // A promotion is live only when it is out of quarantine and marked for internet.
      StringToComplete.Append("(t.quarantaine = 0 AND t.internet)");
    }
  }
} // sydaZo.IPSIO.ipsPushers
