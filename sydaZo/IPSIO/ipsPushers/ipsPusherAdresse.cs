/*
 * Describes how address rows are published: a column map plus extra joins and a filter for the
 * generic query path, and an override of ComputeGetDataQuery that reads from a UNION of two
 * sources. One source is addresses whose member has a non-empty mail. The other is the address
 * linked through a mailed member's familleclient row when that address has no member of its own,
 * which is reported as the member's default. TypeQuery picks a revision scan or a key lookup, and
 * the {0} and {2} markers are left in the returned text.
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
  class ipsPusherAdresse : ipsPusher
  {
    public ipsPusherAdresse()
      : base("adresse",
             "adresses",
             "t",
             100,
             LoadPack.PseudoTranslate("Adresses"))
    {
      // ComputeGetDataQuery looks for the IPSName values no_client and isdefault and writes its
      // own SQL for them, so renaming either changes the query; the 'false' given here for
      // isdefault is replaced there by false or true AS isd.
      _Maps = new ipsPusherMap[]{
                                  ipsPusherMap.Create("no_adresse", "t.no_adresses"),
                                  ipsPusherMap.Create("no_client", "t.no_membre"),
                                  ipsPusherMap.Create("isdefault", "false"),
                                  ipsPusherMap.Create("t.libelle"),
                                  ipsPusherMap.Create("nom", "t.raisonsociale"),
                                  ipsPusherMap.Create("t.adresse1"),
                                  ipsPusherMap.Create("t.adresse2"),
                                  ipsPusherMap.Create("t.adresse3"),
                                  ipsPusherMap.Create("cp", "t.code_postal"),
                                  ipsPusherMap.Create("t.ville"),
                                  ipsPusherMap.Create("t.no_pays"),
		                              ipsPusherMap.Create("t.quarantaine")
                                };
    }

    /// <summary>
    /// ComputeGetDataQuery below writes its own FROM and WHERE and calls neither this method nor
    /// ComputeAdditionalGetDataWhere.
    /// </summary>
    protected override void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
    {
      base.ComputeAdditionalGetDataQueryJoins(StringToComplete, Config);
      StringToComplete.Append(" LEFT JOIN membre AS m ON (m.no_membre = t.no_membre) ");
      StringToComplete.Append(" LEFT JOIN familleclient AS fc ON (fc.no_familleclient = m.no_familleclient) ");
    }

    protected override Boolean ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config)
    {
      // A true result from the base means it already wrote a condition, so ' AND ' joins the two;
      // returning true reports that this clause is not empty.
      if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
      {
        StringToComplete.Append(" AND ");
      }

      StringToComplete.Append("((m.no_membre IS NULL) OR (m.no_membre IS NOT NULL AND m.mail <> ''))");

      return true;
    }

    protected override void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
    {
      // Reads the del column of the derived table, which both UNION branches set to true.
      StringToComplete.Append("t.del");
    }

    public override string ComputeGetDataQuery(ipsSite Config, int TypeQuery)
    {
      StringBuilder sb = new StringBuilder();
      StringBuilder req = new StringBuilder();
      req.Append("SELECT ");

      // sb keeps a copy of "SELECT t.t_ipsrev, t.<key>" so that both UNION branches reuse the same
      // column list.
      if (TypeQuery == 0)
      {
        req.Append("t.t_ipsrev, ");
        req.Append(TableAlias); req.Append("."); req.Append(SQLPrimaryKey);
        sb.Append(req);
      }
      else
      {
        // Outer list for TypeQuery 1 and 2: del first, then one column per map in _Maps order;
        // no_client and isdefault read the no_membre and isd columns that the branches expose.
        DeleteDetector(req, Config);

        foreach(var m in _Maps)
        {
          req.Append(", ");

          if (m.IPSName == "no_client")
          {
            req.Append("t.no_membre");
          }
          else if (m.IPSName == "isdefault")
          {
            req.Append("t.isd");
          }
          else
          {
            m.CompleteStringBuilder(req);
          }
        }
      }

      req.Append(" FROM (");

      if (TypeQuery == 0)
      {
        req.Append(sb);
      }
      else
      {
        // Both branches walk _Maps in the same order, so the UNION's columns line up with each
        // other and with the outer list.
        req.Append("SELECT true as del");   // always true evaluation used for keys

        foreach(var m in _Maps)
        {
          req.Append(", ");

          if (m.IPSName == "no_client")
          {
            req.Append("t.no_membre");
          }
          else if (m.IPSName == "isdefault")
          {
            req.Append("false AS isd");
          }
          else
          {
            m.CompleteStringBuilder(req);
          }
        }
      }

      req.Append(" FROM adresses AS t LEFT JOIN membre AS m ON (m.no_membre = t.no_membre) WHERE m.no_membre IS NOT NULL AND m.mail <> ''");

      req.Append(" UNION ");

      if (TypeQuery == 0)
      {
        req.Append(sb);
      }
      else
      {
        req.Append("SELECT true as del");   // always true evaluation used for keys

        foreach(var m in _Maps)
        {
          req.Append(", ");

          if (m.IPSName == "no_client")
          {
            req.Append("m.no_membre");
          }
          else if (m.IPSName == "isdefault")
          {
            req.Append("true AS isd");
          }
          else
          {
            m.CompleteStringBuilder(req);
          }
        }
      }

      // Because the join is a LEFT JOIN, t.no_membre IS NULL keeps addresses that have no member,
      // and also keeps members whose join finds no address; in that case every t column is NULL.
      req.Append(" FROM membre AS m LEFT JOIN familleclient AS fc USING (no_familleclient) LEFT JOIN adresses AS t ON (t.no_adresses = fc.no_adresses) WHERE t.no_membre IS NULL AND m.mail <> ''");

      req.Append(") AS t ");

      req.Append(" WHERE ");

      // 0 returns revisions above {0} in ascending order, at most {2} rows; 1 matches IPSMergeKey
      // and 2 matches the primary key against the list in {0}; any other value throws
      // ArgumentException.
      switch (TypeQuery)
      {
        case 0:
          req.Append(TableAlias); req.Append(".t_ipsrev > {0} ORDER BY t_ipsrev ASC LIMIT {2}"); break;
        case 1:
          req.Append(IPSMergeKey); req.Append(" IN ({0}) "); break;
        case 2:
          req.Append(TableAlias); req.Append("."); req.Append(SQLPrimaryKey); req.Append(" IN ({0}) "); break;
        default:
          throw new ArgumentException();
      }

      return req.ToString();
    }
  }
} // sydaZo.IPSIO.ipsPushers
