/*
 * Draws a histogram of sale activity per hour of the day. Compute hands the work to a Traitment.
 * Its work handler runs the query from GetSqlQuery through an SQLDirectReader, and
 * reader_DatasTraitment folds the rows into an hour-to-value dictionary. That dictionary goes from
 * the reader's ContextReturnData to the Traitment's, and the completion handler reads it there.
 * The completion handler sorts the hours, labels each as "N h" and replaces the single "Freq."
 * series between BeginGraph and EndGraph.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using RepGestionSQL;
using System.Windows.Forms;
using System.Collections.Generic;
using DesignProgress;
using TemplateObjet;
using System.Resources;
using LienSGBDM;
using System.Data;
using VReport.Graphs.TypeDonnees;
using GraphStat;
using LoadResources;
using VReport.Graphs;

namespace AnalysesParGraph.Frequentation
{
  /// <summary>
  /// Résumé description pour FrequentationHoraire.
  /// </summary>
  public class FrequentationHoraire : GraphStat.FilteredStatistique
  {
    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public FrequentationHoraire()
    {
      // Cet appel est requis par le Concepteur Windows Form.
      InitializeComponent();
    }

    /// <summary>
    /// Compute the stat
    /// </summary>
    public override void Compute()
    {
      // The base Compute runs first, and both handlers are attached before BeginExecute.
      base.Compute();
      Traitment pT = new Traitment();
      pT.TraitmentProc += new Traitment.TraitmentEventHandler(getResult_TraitmentProc);
      pT.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getResult_TraitmentComplete);
      pT.BeginExecute(this.FindForm(), new object[] { });
    }

    public SQLSelectQuery GetSqlQuery()
    {
      SQLSelectQuery sqlSel = new SQLSelectQuery(0);
      // The key is the hour, 0 to 23, taken from the unqualified heure column. The value passes
      // the count of sale lines and the count of distinct sale dates to SDIV.
      sqlSel.AddSelectField("EXTRACT(hour from heure)", "SDIV(COUNT(l.no_ligvte), COUNT(DISTINCT e.date_vte))");
      sqlSel.FromClause =
            "detvte AS d"+
            " LEFT JOIN article AS a ON (a.no_article = d.no_article)"+
            " LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod)"+
            " LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)"+
            " LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte)"+
            " LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";

      // The filter component receives the raw query text before SQLFilter is tested below.
      frontEndFilterComponent1.FilterQuery(sqlSel.Query);

      // A non-empty saved filter replaces the default, which keeps only today's sales. The
      // default's hour >= 0 test also drops rows whose heure is null, because a comparison with
      // null is never true.
      if (frontEndFilterComponent1.SQLFilter != "")
        sqlSel.WhereClause = frontEndFilterComponent1.SQLFilter;
      else
        sqlSel.WhereClause = "EXTRACT(hour from heure) >= 0 AND e.date_vte = current_date ";
      // Appended after either branch, so dateless sales are dropped even under a saved filter.
      sqlSel.WhereClause += " AND e.date_vte IS NOT NULL";
      return sqlSel;
    }

    private void getResult_TraitmentProc(Traitment Source, ProgressStats Stats)
    {
      SQLDirectReader sqldRead = new SQLDirectReader(SGBDM.ListeConnexions, GetSqlQuery().Query);
      sqldRead.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);

      sqldRead.Execute(Source);
      // Copies the reader's dictionary to the Traitment for getResult_TraitmentComplete.
      Source.ContextReturnData = sqldRead.ContextReturnData;
    }
    
    private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
    {
      Dictionary<int, decimal> res = new Dictionary<int, decimal>();

      while (SqlDataResult.DataReader.Read())
      {
        Reader.CancelCheck();
        int cle = SqlDataResult.DataReader.GetInt32(0);

        decimal nbclient = SqlDataResult.DataReader.GetDecimal(1);

        // Rows that share an hour are summed into one entry.
        if (!res.ContainsKey(cle))
          res.Add(cle, 0);

        res[cle] = res[cle] + nbclient;
      }

      // An empty result still leaves an empty dictionary, not null.
      Reader.ContextReturnData = res;
    }

    #region Gestion du graphique

    /// <summary>
    /// Generation du graphique de fréquentation par heure
    /// </summary>
    private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
    {
      // On error nothing is drawn and Stat keeps its previous series.
      if (Error == null)
      {
        Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;

        Serie serie = new Serie(LoadPack.Translate("Freq."), "#0.##", TypeGraphSerie.Histogramme);
        List<int> sort = new List<int>();
        foreach (int mois in resultats.Keys)
          sort.Add(mois);
        // Sorting the hours makes the bars run from midnight onward.
        sort.Sort(Comparaison);
        // Key 14 is labelled "14 h". An hour with no sales has no key and therefore no bar, rather
        // than a zero bar.
        foreach (int heure in sort)
          serie.Add(LoadPack.StringFormat("{0} h", heure), resultats[heure]);

        // EndGraph is in finally so it always pairs with BeginGraph.
        this.BeginGraph();
        try
        {
          Stat.Clear();
          Stat.Add("Freq.", serie);
        }
        finally
        {
          this.EndGraph();
        }
      }
    }
    /// <summary>
    /// Ascending order of the integer keys.
    /// </summary>
    private int Comparaison(int x, int y)
    {
      return x.CompareTo(y);
    }

    #endregion

    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components is created by InitializeComponent, so it is disposed here when disposing is
      // true.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants
    /// <summary> 
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
