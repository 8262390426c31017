/*
 * Charts, for each day of the week, SDIV applied to the summed net sales (d.pvt minus d.remise)
 * and the count of distinct sale dates, labelled as average revenue. Compute starts a Traitment.
 * Its work handler runs GetSqlQuery's text through an SQLDirectReader and hands the day-to-amount
 * dictionary back on Source.ContextReturnData. The completion handler then sorts the days, names
 * them and replaces the chart series. The work handler must store the dictionary before the
 * completion handler casts it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DesignProgress;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace AnalysesParGraph.CA
{
    public partial class CAHebdo : GraphStat.FilteredStatistique
    {
        public CAHebdo()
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
            // EXTRACT(dow ...) numbers Sunday 0 through Saturday 6, the same numbering as
            // DayOfWeek, which the completion handler relies on when it casts the key.
            requete.AddSelectField("EXTRACT(dow from e.date_vte)", "SDIV(SUM(d.pvt - d.remise), COUNT(DISTINCT e.date_vte))");
            requete.FromClause = "detvte AS d LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte)";
            frontEndFilterComponent1.FilterQuery(requete.Query);
            // Without a filter the default is the current ISO week of the current ISO year. A
            // non-empty filter replaces that default entirely rather than narrowing it.
            if (frontEndFilterComponent1.SQLFilter != "")
                requete.WhereClause = frontEndFilterComponent1.SQLFilter;
            else
                requete.WhereClause = "EXTRACT(week FROM e.date_vte) = EXTRACT(week FROM current_date) AND EXTRACT(isoyear FROM e.date_vte) = EXTRACT(isoyear FROM current_date) ";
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
            // This assignment is how the dictionary reaches getResult_TraitmentComplete.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, decimal> resultats = new Dictionary<int, decimal>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                int jour = SqlDataResult.DataReader.GetInt32(0);
                decimal montant = SqlDataResult.DataReader.GetDecimal(1);
                if (!resultats.ContainsKey(jour))
                    resultats.Add(jour, 0m);
                // Rows for the same day add together, so amounts 100 and 50 for day 1 store 150.
                resultats[jour] += montant;
            }
            Reader.ContextReturnData = resultats;
        }

        private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                Dictionary<int, decimal> resultats = (Dictionary<int, decimal>)Source.ContextReturnData;
                VReport.Graphs.TypeDonnees.Serie serie = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A moyen"), "#0.00", default(VReport.Graphs.TypeGraphSerie));
                List<int> jours = new List<int>();
                foreach (int jour in resultats.Keys)
                    jours.Add(jour);
                // Sorting in ascending order puts Sunday (0) first and Saturday (6) last.
                jours.Sort(new Comparison<int>(Comparaison));
                // Each label is the day's name in the current culture; for example, key 1 becomes
                // the local name for Monday.
                foreach (int jour in jours)
                    serie.Add(LoadPack.StringFormat("{0}", DateTimeFormatInfo.CurrentInfo.GetDayName((DayOfWeek)jour).ToString()), resultats[jour]);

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
