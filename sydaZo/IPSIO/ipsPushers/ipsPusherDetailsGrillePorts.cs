/*
 * Publishes the tiers of a shipping-cost grid, one row per step value and cost. The grid and its
 * carrier are joined so that rows can be limited to the site in {1}, and so that quarantine of any
 * of the three levels is taken into account.
 */
using System;
using System.Text;

using LoadResources;




namespace sydaZo.IPSIO.ipsPushers
{
  class ipsPusherDetailsGrillePorts : ipsPusher
  {
    public ipsPusherDetailsGrillePorts()
      : base("detailgrilleports",
             "si_det_fports",
             "t",
             100,
             LoadPack.PseudoTranslate("Détails des frais de port"))
    {
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_detailgrilleports", "t.no_si_det_fports"),
                                  ipsPusherMap.Create("no_grilleports", "t.no_si_grille_fports"),
                                  ipsPusherMap.Create("t.valeurpalier"),
                                  ipsPusherMap.Create("t.montantfrais"),
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append("LEFT JOIN si_grille_fports AS gfp ON (gfp.no_si_grille_fports = t.no_si_grille_fports) ");
      StringToComplete.Append("LEFT JOIN si_transporteur AS tr ON (tr.no_si_transporteur = gfp.no_si_transporteur) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      // {1} stays in the text as a format marker, so the carrier's site is compared with whatever
      // value is later put in its place.
      StringToComplete.Append("tr.no_si_site = {1}");

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // True only when the carrier, the grid and the tier are all out of quarantine.
      StringToComplete.Append("(tr.quarantaine = 0 AND gfp.quarantaine = 0 AND t.quarantaine = 0)");
    }    
  }
} // sydaZo.IPSIO.ipsPushers
