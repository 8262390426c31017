/*
 * Publishes parcel detail lines together with the quantity delivered. A chain of joins walks from
 * the detail up to its order header and member. That lets the detail reuse the order filter, and
 * lets it build an external order-line key from the order and article.
 */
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
  class ipsPusherColisDetail : ipsPusher
  {
    public ipsPusherColisDetail()
      : base("colisdetail",
             "si_colisdet",
             "t",
             500,
             LoadPack.PseudoTranslate("Détails des colis"))
    {
      // no_ext_orderdetail joins three numbers with dashes: order 42, critmod 7 and libtaille 3
      // give '42-7-3'.
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_colisdetail", "t.no_si_colisdet"),
                                  ipsPusherMap.Create("no_colis", "t.no_si_colis"),
                                  ipsPusherMap.Create("no_ext_orderdetail", "(c.no_si_entcdecli || '-' || a.no_critmod || '-' || a.no_libtaille)"),
                                  ipsPusherMap.Create("t.qte_liv")
                                };
    }

    /// <summary>
    /// The path is colisdet to detcdecli to ligcdecli to entcdecli (c) to membre (m). The aliases c
    /// and m must stay as they are because the shared order filter and DeleteDetector use them.
    /// </summary>
    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append(" LEFT JOIN si_colis AS cl ON (cl.no_si_colis = t.no_si_colis) ");
      StringToComplete.Append(" LEFT JOIN si_detcdecli AS dcc ON (dcc.no_si_detcdecli = t.no_si_detcdecli) ");
      StringToComplete.Append(" LEFT JOIN si_ligcdecli AS lc ON (lc.no_si_ligcdecli = dcc.no_si_ligcdecli) ");
      StringToComplete.Append(" LEFT JOIN si_entcdecli AS c ON (c.no_si_entcdecli = lc.no_si_entcdecli) ");
      StringToComplete.Append(" LEFT JOIN article AS a ON (a.no_article = dcc.no_article) ");
      StringToComplete.Append(" LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
      StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      // Applies the same order and member conditions as ipsPusherOrder, on the parent order c.
      ipsPusherOrder.CompleteAdditionalGetDataWhereForOrder("c", "m", StringToComplete);
      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // True only when the order and the parcel are both out of quarantine, the order's
      // typecommande is 0, and qte_liv is positive.
      StringToComplete.Append("(c.quarantaine = 0 AND cl.quarantaine = 0 AND c.typecommande = 0 AND t.qte_liv > 0)");
    }
  }
} // sydaZo.IPSIO.ipsPushers
