/*
 * Charts net sales revenue, d.pvt minus d.remise, per calendar year. Compute starts a Traitment
 * whose work handler runs the query from GetSqlQuery through an SQLDirectReader and passes the
 * resulting year-to-amount dictionary back on Source.ContextReturnData. The completion handler
 * reads that dictionary, sorts the years and replaces the chart series. The dictionary travels
 * only through the ContextReturnData properties, so the work handler must store it before the
 * completion handler reads it.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace AnalysesParGraph.CA
{
    public partial class CAAnnuel : GraphStat.FilteredStatistique
    {
        public CAAnnuel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both handlers are attached before BeginExecute, so the work step and the completion step
        /// are wired when execution starts.
        /// </summary>
        public override void Compute()
        {
            base.Compute();
            Traitment traitement = new Traitment();
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(getResult_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getResult_TraitmentComplete);
            traitement.BeginExecute(FindForm(), new object[0]);
        }

        /// <summary>
        /// Column 0 is the sale year and column 1 the summed net amount. The query is rebuilt on
        /// each call, so the filter's current state is used.
        /// </summary>
        public SQLSelectQuery GetSqlQuery()
        {
            SQLSelectQuery requete = new SQLSelectQuery(0);
            requete.AddSelectField("EXTRACT(year from e.date_vte)", "SUM(d.pvt - d.remise)");
            requete.FromClause = "detvte AS d LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";
            frontEndFilterComponent1.FilterQuery(requete.Query);
            // With a filter "X" the clause becomes "X AND e.date_vte IS NOT NULL". With a null or
            // empty filter only the date test remains, so every year is charted.
            if (!string.IsNullOrEmpty(frontEndFilterComponent1.SQLFilter))
                requete.WhereClause = frontEndFilterComponent1.SQLFilter + " AND e.date_vte IS NOT NULL";
            else
                requete.WhereClause = "e.date_vte IS NOT NULL";
            return requete;
        }

        private void getResult_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, GetSqlQuery().Query);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            reader.Execute(Source, new object[0]);
            // Copying the reader's result onto Source is how the dictionary reaches
            // getResult_TraitmentComplete.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, decimal> resultats = new Dictionary<int, decimal>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                int annee = SqlDataResult.DataReader.GetInt32(0);
                decimal montant = SqlDataResult.DataReader.GetDecimal(1);
                if (!resultats.ContainsKey(annee))
                    resultats.Add(annee, 0m);
                // Rows that share a year add up: amounts 100 and 50 for the same year store 150.
                // With no rows the map stays empty and an empty series is drawn.
                resultats[annee] += montant;
            }
            Reader.ContextReturnData = resultats;
        }

        private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error nothing is redrawn and ExceptionHandled is left as received.
            if (Error == null)
            {
                Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;
                VReport.Graphs.TypeDonnees.Serie serie = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A"), "#0.00", default(VReport.Graphs.TypeGraphSerie));
                List<int> annees = new List<int>();
                foreach (int annee in resultats.Keys)
                    annees.Add(annee);
                annees.Sort(new Comparison<int>(Comparaison));
                foreach (int annee in annees)
                    serie.Add(LoadPack.StringFormat("{0}", annee), resultats[annee]);

                // EndGraph sits in finally, so it stays paired with BeginGraph even if Clear or
                // Add throws.
                BeginGraph();
                try
                {
                    Stat.Clear();
                    Stat.Add("C.A", serie);
                }
                finally
                {
                    EndGraph();
                }
            }
        }

        private int Comparaison(int x, int y)
        {
            return x.CompareTo(y);
        }
    }
}
