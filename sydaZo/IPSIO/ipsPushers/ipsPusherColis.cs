using System;
using System.Text;

using LoadResources;




namespace sydaZo.IPSIO.ipsPushers
{
  /// <summary>
  /// Pushers classes are ipsPusher inherited classes, they are responsible of ipsPusher behaviors depending on the 'entity'
  ///   Pushers could overwrite some methods, for example ComputeAdditionalGetDataQueryJoins in order to retrieve information from another linked table
  ///   By convension, classes are named ipsPusherXXXXX
  /// </summary>
  class ipsPusherColis : ipsPusher
  {
    /// <summary>
    /// Parcels are sent only for orders that pass the shared order filter.
    /// </summary>
    public ipsPusherColis()
      : base("colis",
             "si_colis",
             "t",
             500,
             LoadPack.PseudoTranslate("Colis"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_colis", "t.no_si_colis"),
                                  ipsPusherMap.Create("no_ext_orderhead", "c.no_si_entcdecli"),
                                  ipsPusherMap.Create("no_adresse", "t.no_adresses"),
                                  ipsPusherMap.Create("t.id_colis"),
                                  ipsPusherMap.Create("t.date_envoi"),
                                  ipsPusherMap.Create("t.date_recu"),
                                  ipsPusherMap.Create("no_transporteur", "t.no_si_transporteur")
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      // The order alias c and client alias m are the names the shared filter below expects.
      StringToComplete.Append(" LEFT JOIN si_entcdecli AS c ON (c.no_si_entcdecli = t.no_si_entcdecli) ");
      StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      ipsPusherOrder.CompleteAdditionalGetDataWhereForOrder("c", "m", StringToComplete);
      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // A parcel is live only when neither the parcel nor its order is quarantined.
      StringToComplete.Append("(t.quarantaine = 0 AND c.quarantaine = 0)");
    }
  }
} // sydaZo.IPSIO.ipsPushers
