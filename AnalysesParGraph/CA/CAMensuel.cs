/*
 * Charts, per calendar month, SDIV applied to the summed net sales (d.pvt minus d.remise) and the
 * number of distinct sale years, labelled as average revenue. Compute starts a Traitment whose
 * work handler runs GetSqlQuery's text through an SQLDirectReader and passes the month-to-amount
 * dictionary back on Source.ContextReturnData. The completion handler orders the months, names
 * them and replaces the chart series. The dictionary must be stored before completion casts it.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace AnalysesParGraph.CA
{
    public partial class CAMensuel : GraphStat.FilteredStatistique
    {
        public CAMensuel()
        {
            InitializeComponent();
        }

        public override void Compute()
        {
            base.Compute();
            Traitment traitement = new Traitment();
            traitement.TraitmentProc += new Traitment.TraitmentEventHandler(getResult_TraitmentProc);
            traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getResult_TraitmentComplete);
            traitement.BeginExecute(FindForm(), new object[0]);
        }

        public SQLSelectQuery GetSqlQuery()
        {
            SQLSelectQuery requete = new SQLSelectQuery(0);
            requete.AddSelectField("EXTRACT(month FROM e.date_vte)", "SDIV(SUM(d.pvt - d.remise), COUNT(DISTINCT EXTRACT(year from e.date_vte)))");
            requete.FromClause = "detvte AS d LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";
            frontEndFilterComponent1.FilterQuery(requete.Query);
            // Without a filter, the current year from the local clock is written into the SQL
            // text. A non-empty filter replaces that default.
            if (frontEndFilterComponent1.SQLFilter != "")
                requete.WhereClause = frontEndFilterComponent1.SQLFilter;
            else
                requete.WhereClause = string.Format("EXTRACT(year FROM e.date_vte) = {0} ", DateTime.Now.Year);
            // This is appended in both branches, so the default reads "EXTRACT(year FROM
            // e.date_vte) = <year>  AND e.date_vte IS NOT NULL".
            requete.WhereClause += " AND e.date_vte IS NOT NULL";
            return requete;
        }

        private void getResult_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, GetSqlQuery().Query);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            reader.Execute(Source, new object[0]);
            // Copying the reader's result here is how the dictionary reaches
            // getResult_TraitmentComplete.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, decimal> resultats = new Dictionary<int, decimal>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                int mois = SqlDataResult.DataReader.GetInt32(0);
                decimal montant = SqlDataResult.DataReader.GetDecimal(1);
                if (!resultats.ContainsKey(mois))
                    resultats.Add(mois, 0m);
                // Rows that share a month add up: amounts 100 and 50 for month 3 store 150. With
                // no rows the chart gets an empty series.
                resultats[mois] += montant;
            }
            Reader.ContextReturnData = resultats;
        }

        private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // When Error is set, nothing is redrawn and ExceptionHandled is left as received.
            if (Error == null)
            {
                Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;
                VReport.Graphs.TypeDonnees.Serie serie = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A moyen"), "#0.00", default(VReport.Graphs.TypeGraphSerie));
                List<int> listeMois = new List<int>();
                foreach (int mois in resultats.Keys)
                    listeMois.Add(mois);
                // Sorting in ascending order puts month 1 first and month 12 last.
                listeMois.Sort(new Comparison<int>(Comparaison));
                // The DateTime only serves to format an abbreviated month name in the current
                // culture; for example, 3 gives the local short name for March. A key outside 1 to
                // 12 would make the DateTime constructor throw.
                foreach (int mois in listeMois)
                    serie.Add(LoadPack.StringFormat("{0}", new DateTime(2000, mois, 1).ToString("MMM")), resultats[mois]);

                // EndGraph in finally keeps it paired with BeginGraph even if Clear or Add throws.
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
