/*
 * Draws a histogram of sale activity per month of the year. Compute hands the work to a Traitment.
 * Its work handler runs the query from GetSqlQuery through an SQLDirectReader, and
 * reader_DatasTraitment folds the rows into a month-to-value dictionary. That dictionary goes from
 * the reader's ContextReturnData to the Traitment's, where the completion handler reads it. The
 * completion handler sorts the months, labels each with its abbreviated name and replaces the
 * single "Freq." series between BeginGraph and EndGraph.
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
  /// Résumé description for FrequentationMensuel.
  /// </summary>
  public class FrequentationMensuel : GraphStat.FilteredStatistique
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public FrequentationMensuel()
    {
      // This call is required by the Windows.Forms Designer.
      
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
      // The key is the month number, 1 to 12. The value passes the count of sale lines and the
      // count of distinct sale years to SDIV.
      sqlSel.AddSelectField("EXTRACT(month FROM e.date_vte)", "SDIV(COUNT(l.no_ligvte), COUNT(DISTINCT EXTRACT(year from e.date_vte)))");
      sqlSel.FromClause =
            "detvte AS d"+
            " LEFT JOIN article AS a ON (a.no_article = d.no_article)"+
            " LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod)"+
            " LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)"+
            " LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte)"+
            " LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";

      // The filter component receives the raw query text before SQLFilter is tested below.
      frontEndFilterComponent1.FilterQuery(sqlSel.Query);

      // With no saved filter, only the current year is kept. That year comes from DateTime.Now on
      // the client machine, not from the database's current_date.
      if (frontEndFilterComponent1.SQLFilter != "")
        sqlSel.WhereClause = frontEndFilterComponent1.SQLFilter;
      else
        sqlSel.WhereClause = string.Format("EXTRACT(year FROM e.date_vte) = {0} ", DateTime.Now.Year);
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

        // Rows that share a month are summed into one entry.
        if (!res.ContainsKey(cle))
          res.Add(cle, 0);

        res[cle] = res[cle] + nbclient;
      }

      // An empty result still leaves an empty dictionary, not null.
      Reader.ContextReturnData = res;
    }

    #region Gestion du graphique

    /// <summary>
    /// Generation du graphique de fréquentation par mois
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
        // Sorting the month numbers puts January first.
        sort.Sort(Comparaison);
        // A month key becomes its abbreviated name in the current culture by formatting the first
        // day of that month in year 2000 with "MMM", so key 3 gives "Mar" under English. The year
        // only makes the date valid; a key outside 1 to 12 would make the DateTime constructor
        // throw.
        foreach (int mois in sort)
          serie.Add(LoadPack.StringFormat("{0}", new DateTime(2000, mois, 1).ToString("MMM")), resultats[mois]);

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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
