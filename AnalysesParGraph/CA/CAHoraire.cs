/*
 * Charts, per hour of the day, SDIV applied to the summed net sales (d.pvt minus d.remise) and the
 * count of distinct sale dates, labelled as average revenue. Compute starts a Traitment whose work
 * handler runs GetSqlQuery's text through an SQLDirectReader and passes the hour-to-amount
 * dictionary back on Source.ContextReturnData. The completion handler sorts the hours and replaces
 * the chart series. The work handler must store the dictionary before the completion handler casts
 * it.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace AnalysesParGraph.CA
{
    public partial class CAHoraire : GraphStat.FilteredStatistique
    {
        public CAHoraire()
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
            // The hour comes from the unqualified column heure, while the date tests use
            // e.date_vte.
            requete.AddSelectField("EXTRACT(hour from heure)", "SDIV(SUM(d.pvt - d.remise), COUNT(DISTINCT e.date_vte))");
            requete.FromClause = "detvte AS d LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";
            frontEndFilterComponent1.FilterQuery(requete.Query);
            // Without a filter only today's sales are counted. A non-empty filter replaces that
            // default instead of narrowing it.
            if (frontEndFilterComponent1.SQLFilter != "")
                requete.WhereClause = frontEndFilterComponent1.SQLFilter;
            else
                requete.WhereClause = "EXTRACT(hour from heure) >= 0 AND e.date_vte = current_date ";
            // This is appended in both branches, so a filter "X" becomes "X AND e.date_vte IS NOT
            // NULL".
            requete.WhereClause += " AND e.date_vte IS NOT NULL";
            return requete;
        }

        private void getResult_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, GetSqlQuery().Query);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            reader.Execute(Source, new object[0]);
            // Passing the reader's result to Source is how getResult_TraitmentComplete receives
            // the dictionary.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, decimal> resultats = new Dictionary<int, decimal>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                int heure = SqlDataResult.DataReader.GetInt32(0);
                decimal montant = SqlDataResult.DataReader.GetDecimal(1);
                if (!resultats.ContainsKey(heure))
                    resultats.Add(heure, 0m);
                // Rows that share an hour add up: amounts 100 and 50 for hour 14 store 150. With
                // no rows the chart gets an empty series.
                resultats[heure] += montant;
            }
            Reader.ContextReturnData = resultats;
        }

        private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the previous chart stays and ExceptionHandled is left as received.
            if (Error == null)
            {
                Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;
                VReport.Graphs.TypeDonnees.Serie serie = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A moyen"), "#0.00", default(VReport.Graphs.TypeGraphSerie));
                List<int> heures = new List<int>();
                foreach (int heure in resultats.Keys)
                    heures.Add(heure);
                heures.Sort(new Comparison<int>(Comparaison));
                // Hours are sorted in ascending order and labelled with a suffix; for example, 14
                // becomes "14 h".
                foreach (int heure in heures)
                    serie.Add(LoadPack.StringFormat("{0} h", heure), resultats[heure]);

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
