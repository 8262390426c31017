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
  class ipsPusherPrixSolde : ipsPusher
  {
    /// <summary>
    /// One sale price per article and promotion, limited to the configured shop and to models
    /// published on the site.
    /// </summary>
    public ipsPusherPrixSolde()
      : base("promosdetail",
             "prix_solde",
             "t",
             500,
             LoadPack.PseudoTranslate("Détails des soldes et promotions"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_promosdetail", "t.no_prix_solde"),
                                  ipsPusherMap.Create("no_promos", "t.no_entsol"),
                                  ipsPusherMap.Create("a.no_critmod"),
                                  ipsPusherMap.Create("a.no_libtaille"),
                                  ipsPusherMap.Create("t.pvs")
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append(" LEFT JOIN article AS a ON (a.no_article = t.no_article) ");
      StringToComplete.Append(" LEFT JOIN entsol AS e ON (e.no_entsol = t.no_entsol) ");
      // {1} is the site placeholder; the join keeps only the site's publication row for the model.
      StringToComplete.Append(" LEFT JOIN si_critmod AS sic ON (sic.no_critmod = a.no_critmod AND sic.no_si_site = {1})");
      StringToComplete.Append(" LEFT JOIN critmod AS si ON (si.no_critmod = a.no_critmod)");
      StringToComplete.Append(" LEFT JOIN modele AS m ON (m.no_modele = si.no_modele)");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      // The shop number is written straight into the text, whereas the site stays a placeholder.
      StringToComplete.AppendFormat("(m.quarantaine = 0 AND si.quarantaine = 0 AND sic.published > 0 AND a.no_magasin = {0})", Config.NoMagasin);

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // A price is live only while the article, and the promotion, are out of quarantine, the
      // promotion is marked for internet, and the sale price differs from the article's price.
      StringToComplete.AppendFormat("(a.quarantaine = 0 AND e.internet AND e.quarantaine = 0 AND t.pvs <> a.pva)");
    }
  }
} // sydaZo.IPSIO.ipsPushers
