/*
 * Draws a histogram of sale activity by day of the week. Compute hands the work to a Traitment.
 * Its work handler runs the query from GetSqlQuery through an SQLDirectReader, and
 * reader_DatasTraitment folds the rows into a dictionary keyed by weekday number. That dictionary
 * goes from the reader's ContextReturnData to the Traitment's ContextReturnData and on to the
 * completion handler. The completion handler sorts the weekday numbers, labels each with the
 * current culture's day name and replaces the single "Freq." series between BeginGraph and
 * EndGraph.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using RepGestionSQL;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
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
  /// Résumé description pour FrequentationHebdo.
  /// </summary>
  public class FrequentationHebdo : GraphStat.FilteredStatistique
  {
    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public FrequentationHebdo()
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
      // The key column is the weekday in EXTRACT's dow numbering, 0 for Sunday through 6 for
      // Saturday. The value passes the count of sale lines and the count of distinct sale dates to
      // SDIV.
      sqlSel.AddSelectField("EXTRACT(dow from e.date_vte)", "SDIV(COUNT(l.no_ligvte), COUNT(DISTINCT e.date_vte))");
      sqlSel.FromClause =
            "detvte AS d"+
            " LEFT JOIN article AS a ON (a.no_article = d.no_article)"+
            " LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod)"+
            " LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)"+
            " LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte)"+
            " LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";
      
      // The filter component receives the raw query text before SQLFilter is tested below.
      frontEndFilterComponent1.FilterQuery(sqlSel.Query);

      // With no saved filter, only the current week of the current year is counted.
      if (frontEndFilterComponent1.SQLFilter != "")
        sqlSel.WhereClause = frontEndFilterComponent1.SQLFilter;
      else
        sqlSel.WhereClause = "EXTRACT(week FROM e.date_vte) = EXTRACT(week FROM current_date) AND EXTRACT(isoyear FROM e.date_vte) = EXTRACT(isoyear FROM current_date) ";
      // The default clause pairs week with isoyear rather than year, because ISO week numbers
      // belong to the ISO year: a late-December day that falls in week 1 still matches the current
      // week 1. This condition is appended after either branch, so dateless sales are dropped
      // under a saved filter as well.
      sqlSel.WhereClause += " AND e.date_vte IS NOT NULL";
      return sqlSel;
    }

    private void getResult_TraitmentProc(Traitment Source, ProgressStats Stats)
    {
      // Runs the query text on the connection list; reader_DatasTraitment receives the rows.
      SQLDirectReader sqldRead = new SQLDirectReader(SGBDM.ListeConnexions, GetSqlQuery().Query);
      sqldRead.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);

      sqldRead.Execute(Source);
      // Copies the dictionary left on the reader to the Traitment, where
      // getResult_TraitmentComplete reads it.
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

        // Rows that share a weekday are summed, so a repeated key adds to the earlier value
        // instead of replacing it.
        if (!res.ContainsKey(cle))
          res.Add(cle, 0);

        res[cle] = res[cle] + nbclient;
      }

      // An empty result still leaves an empty dictionary, not null.
      Reader.ContextReturnData = res;
    }

    #region Gestion du graphique

    /// <summary>
    /// Generation du graphique de fréquentation par jour de la semaine
    /// </summary>
    private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
    {
      // On error nothing is drawn and the previous content of Stat stays.
      if (Error == null)
      {
        Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;
        
        Serie serie = new Serie(LoadPack.Translate("Freq."), "#0.##", TypeGraphSerie.Histogramme);
        List<int> sort = new List<int>();
        foreach (int mois in resultats.Keys)
          sort.Add(mois);
        // Sorting ascending puts Sunday (0) first and Saturday (6) last.
        sort.Sort(Comparaison);
        // Each number is cast to DayOfWeek, which also runs from 0 = Sunday to 6 = Saturday. Key 1
        // becomes Monday and shows as its name in the current culture, for example "lundi" under
        // French.
        foreach (int jour in sort)
          serie.Add(LoadPack.StringFormat("{0}", DateTimeFormatInfo.CurrentInfo.GetDayName((DayOfWeek)jour).ToString()), resultats[jour]);
        
        // EndGraph is in finally so it always follows BeginGraph, even if Stat throws.
        this.BeginGraph();
        try
        {
          // Clearing first leaves "Freq." as the only series.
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
      // Here components is created by InitializeComponent, so it is disposed along with the
      // control.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Composant Concepteur de génération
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
