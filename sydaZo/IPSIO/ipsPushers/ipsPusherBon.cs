/*
 * Publishes bon rows, joining the code table for c.code and the member for the mail check. Rows
 * are kept only when they belong to the configured currency and their member has a mail or they
 * have no member.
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
  class ipsPusherBon : ipsPusher
  {
    public ipsPusherBon()
      : base("bon",
             "bon",
             "t",
             500,
             LoadPack.PseudoTranslate("Bons d'avoirs, achats, cadeaux"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("t.no_bon"),
                                  ipsPusherMap.Create("c.code"),
                                  ipsPusherMap.Create("no_client", "t.no_membre"),
                                  ipsPusherMap.Create("t.date_emis"),
                                  ipsPusherMap.Create("t.montant"),
                                  ipsPusherMap.Create("t.type_bon"),
                                  ipsPusherMap.Create("t.libelle"),
                                  ipsPusherMap.Create("t.flag"),
                                  ipsPusherMap.Create("t.date_validite")
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      // Both joins are LEFT, so a bon with no code or no member still appears, with NULL in those
      // columns.
      StringToComplete.Append(" LEFT JOIN code AS c ON (c.no_code = t.no_code) ");
      StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = t.no_membre) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      // A bon with no member passes through the second test; Config.NoMonnaie is appended as text
      // directly after '='.
      StringToComplete.Append("(m.mail <> '' OR t.no_membre IS NULL) AND t.no_monnaies = ");
      StringToComplete.Append(Config.NoMonnaie);

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // True only when the bon is not quarantined, n_retour is below 1, and date_validite is NULL
      // or not before CURRENT_DATE.
      StringToComplete.Append("(t.quarantaine = 0 AND t.n_retour < 1 AND (t.date_validite IS NULL OR t.date_validite >= CURRENT_DATE))");
    }
  }
} // sydaZo.IPSIO.ipsPushers
