/*
 * Publishes client order headers with their delivery and billing addresses, carrier and member. It
 * also offers a static filter that the parcel pushers apply to their joined order. That filter
 * keeps only orders with a code_ent, a typecommande of 0 and a recent order year, whose member
 * exists and has a non-empty mail.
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
  class ipsPusherOrder : ipsPusher
  {
    public ipsPusherOrder()
      : base("orderhead",
             "si_entcdecli",
             "t",
             500,
             LoadPack.PseudoTranslate("Commandes clients"))
    {
      // The delivery address comes from the al join and the billing address from the order itself;
      // remise_client is written without an alias.
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_ext_orderhead", "t.no_si_entcdecli"),
                                  ipsPusherMap.Create("t.code_ent"),
                                  ipsPusherMap.Create("remise_ttc", "remise_client"),
                                  ipsPusherMap.Create("fdp_ttc", "t.frais_de_port"),
                                  ipsPusherMap.Create("t.date_annulation"),
                                  ipsPusherMap.Create("t.etat"),
                                  ipsPusherMap.Create("t.date_cde"),
                                  ipsPusherMap.Create("no_adresse_livraison", "al.no_adresses"),
                                  ipsPusherMap.Create("no_adresse_facturation", "t.no_adresses"), //ici une commande a forcement une adresse de facturation
                                  ipsPusherMap.Create("no_client", "t.no_membre"),
                                  ipsPusherMap.Create("no_transporteur", "t.no_si_transporteur"),
                                  ipsPusherMap.Create("t.texte"),
                                };
    }

    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append(" LEFT JOIN si_entcde_adr_liv AS al ON (al.no_si_entcde_adr_liv = t.no_si_entcde_adr_liv) ");
      StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = t.no_membre) ");
    }

    /// <summary>
    /// OrderAlias and ClientAlias must name the order and member tables already joined by the
    /// caller; the text is appended without a leading AND.
    /// </summary>
    public static void CompleteAdditionalGetDataWhereForOrder(String OrderAlias, String ClientAlias, StringBuilder StringToComplete)
    {
      // The year limit is computed at call time as the current year minus 2, so with current year
      // Y only orders with date_cde_year of Y-2 or later are kept.
      StringToComplete.AppendFormat("({0}.code_ent IS NOT NULL AND {0}.typecommande = 0) AND {0}.date_cde_year >= {1} ", OrderAlias, DateTime.Now.Year - 2);
      // With a LEFT JOIN on the member, the no_membre IS NOT NULL test drops orders whose member
      // row was not found.
      StringToComplete.AppendFormat("AND ({0}.no_membre IS NOT NULL AND {0}.mail <> '')", ClientAlias);
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      CompleteAdditionalGetDataWhereForOrder("t", "m", StringToComplete);

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // True only when the order header's quarantaine is 0.
      StringToComplete.Append("(t.quarantaine = 0)");
    }
  }
} // sydaZo.IPSIO.ipsPushers
