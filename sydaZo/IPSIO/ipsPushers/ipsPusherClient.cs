/*
 * Publishes member rows as clients. The row is joined to its familleclient for the store number,
 * and only members with a non-empty mail are kept. Several columns are computed in SQL rather than
 * read directly.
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
  class ipsPusherClient : ipsPusher
  {
    public ipsPusherClient()
      : base("client",
             "membre",
             "t",
             100,
             LoadPack.PseudoTranslate("Clients"))
    {
      // birthdate is built only when jj1 is 1–31, mm1 is 1–12 and aa1 is above 1900. For example
      // 14, 7, 1985 gives '1985-7-14' passed to ConvertToDate, and a day of 0 gives NULL. The
      // parts are checked one at a time, not as a whole date. newsletter keeps only the lowest bit
      // of flag: 5 gives 1, 4 gives 0.
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_client", "t.no_membre"),
                                  ipsPusherMap.Create("t.mail"),
                                  ipsPusherMap.Create("mdp", "t.motdepasse"),
                                  ipsPusherMap.Create("titre", "t.ident"),
                                  ipsPusherMap.Create("t.nom"),
                                  ipsPusherMap.Create("t.prenom"),
                                  ipsPusherMap.Create("fc.no_magasin"),
		                              ipsPusherMap.Create("phone", "t.tel1"),
                                  ipsPusherMap.Create("birthdate", "CASE WHEN jj1 > 0 AND jj1 <= 31 AND mm1 > 0 AND mm1 <= 12 AND aa1 > 1900 THEN ConvertToDate(aa1 || '-' || mm1 || '-' || jj1)::DATE ELSE NULL END"),
		                              ipsPusherMap.Create("crit1"),
                                  ipsPusherMap.Create("crit2"),
                                  ipsPusherMap.Create("crit3"),
                                  ipsPusherMap.Create("newsletter", "t.flag&1")
                                };

    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      // A LEFT JOIN, so a member with no familleclient row is kept with a NULL fc.no_magasin.
      StringToComplete.Append(" LEFT JOIN familleclient AS fc ON (fc.no_familleclient = t.no_familleclient) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      StringToComplete.Append("(t.mail <> '')");

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // The expression is the constant true for every client row.
      StringToComplete.Append("true");
    }
  }
} // sydaZo.IPSIO.ipsPushers
