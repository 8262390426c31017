/*
 * Publishes shipping-cost grids for each country and carrier. The carrier is joined so that only
 * grids whose carrier belongs to the site in {1} are kept, and so that its quarantine is checked
 * along with the grid's.
 */
using System;
using System.Text;

using LoadResources;




namespace sydaZo.IPSIO.ipsPushers
{
  class ipsPusherGrillePorts : ipsPusher
  {
    public ipsPusherGrillePorts()
      : base("grilleports",
             "si_grille_fports",
             "t",
             100,
             LoadPack.PseudoTranslate("Grilles de frais de port"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_grilleports", "t.no_si_grille_fports"),
                                  ipsPusherMap.Create("t.no_pays"),
                                  ipsPusherMap.Create("no_transporteur", "t.no_si_transporteur"),
                                  ipsPusherMap.Create("t.typepalier"),
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append("LEFT JOIN si_transporteur AS tr ON (tr.no_si_transporteur = t.no_si_transporteur) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      // {1} is a format marker kept in the SQL, not a value resolved here.
      StringToComplete.Append("tr.no_si_site = {1}");

      return true;
    }

    /// <summary>
    /// The expression is true only when both the grid and its carrier have quarantaine = 0.
    /// </summary>
    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // A grid counts as deleted when it or its carrier is quarantined.
      StringToComplete.Append("(tr.quarantaine = 0 AND t.quarantaine = 0)");
    }

  }
} // sydaZo.IPSIO.ipsPushers
