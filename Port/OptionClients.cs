/*
 * Options for client label printing, where IN_No_Carte holds either a single card number or, when
 * built from a filter, a SQL query returning one card number per member.
 */
using System;

namespace Port
{
  public class OptionClients
  {
    public string IN_No_Carte = "";
    public int Qte = 1;
    public Boolean TrieCodePostal = false;

    public OptionClients() { }

    public OptionClients(string IN_No_Carte)
      : this()
    {
      this.IN_No_Carte = IN_No_Carte;
      return;
    }

    public OptionClients(Filters.FilterComponent FilterComponent, Boolean TrieCodePostal)
      : this()
    {
      String SQL = FilterComponent.SQLFilter;
      System.Text.StringBuilder requete = new System.Text.StringBuilder();
      requete.Append("SELECT (array_accum(tmp.no_carte) :: bigint[])[1] ");
      requete.Append("FROM");
      requete.Append("(");
      requete.Append("SELECT c.no_carte, no_membre ");
      requete.Append("FROM carte AS c ");
      // Only cards with quarantaine 0 whose member passes the filter are kept; the inner ORDER BY
      // sorts each member's cards by validity date, with a missing date last, then by emission
      // date, and taking element 1 of the grouped array keeps the first card in that order.
      requete.Append("WHERE c.quarantaine = 0 AND c.no_membre IN((");
      requete.Append("SELECT no_membre FROM membre");
      // An empty filter leaves the member subquery unrestricted, so all members are considered.
      if (SQL != "")
      {
        requete.Append(" WHERE ");
        requete.Append(SQL);
      }
      requete.Append(")) ");
      requete.Append("ORDER BY no_membre, COALESCE(c.date_validite, '3999-12-31') ASC,  c.date_emit");
      requete.Append(") AS tmp ");
      requete.Append("GROUP BY tmp.no_membre");
      IN_No_Carte = requete.ToString();
    }
    
  }
}
