/*
 * Charts net sales, d.pvt minus d.remise, per store, labelled by code and name. Compute starts a
 * Traitment whose work handler runs GetSqlQuery's text through an SQLDirectReader and returns the
 * store-to-amount dictionary on Source.ContextReturnData. The completion handler turns that
 * dictionary into one series and replaces the chart. Without a filter, only today's sales are
 * counted.
 */
using System;
using System.Collections.Generic;
using DesignProgress;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;

namespace AnalysesParGraph
{
    public partial class CATempsReel : GraphStat.FilteredStatistique
    {
        public CATempsReel()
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
            // Column 0 is ADDSTR over the store code, '-' and the name, and it serves as the
            // dictionary key.
            requete.AddSelectField("ADDSTR(m.code_magasin, '-', m.nom)", "SUM((d.pvt - d.remise))");
            // The query starts from magasin, and the IS NOT NULL test on e.date_vte drops stores
            // with no matching sale.
            requete.FromClause = "magasin AS m LEFT JOIN entvte AS e ON (m.no_magasin = e.no_magasin) LEFT JOIN ligvte AS l ON (l.no_entvte = e.no_entvte) LEFT JOIN detvte AS d ON (d.no_ligvte = l.no_ligvte)";
            frontEndFilterComponent1.FilterQuery(requete.Query);
            // A non-empty filter replaces the today-only default instead of narrowing it.
            if (frontEndFilterComponent1.SQLFilter != "")
                requete.WhereClause = frontEndFilterComponent1.SQLFilter;
            else
                requete.WhereClause = "e.date_vte = current_date ";
            requete.WhereClause += " AND e.date_vte IS NOT NULL";
            // Rows come back ordered by store code.
            requete.AddOrderByField("m.code_magasin");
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
            Dictionary<string, decimal> resultats = new Dictionary<string, decimal>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string magasin = SqlDataResult.DataReader.GetString(0);
                decimal montant = SqlDataResult.DataReader.GetDecimal(1);
                if (!resultats.ContainsKey(magasin))
                    resultats.Add(magasin, 0m);
                // Rows with the same label add up: amounts 100 and 50 store 150.
                resultats[magasin] += montant;
            }
            Reader.ContextReturnData = resultats;
        }

        private void getResult_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error nothing is redrawn and ExceptionHandled is left as received.
            if (Error == null)
            {
                Dictionary<string, decimal> resultats = (Dictionary<string, decimal>)Source.ContextReturnData;
                VReport.Graphs.TypeDonnees.Serie serie = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A"), "#0.00", default(VReport.Graphs.TypeGraphSerie));
                // There is no sort step here; entries go into the series in the dictionary's
                // enumeration order.
                foreach (KeyValuePair<string, decimal> ligne in resultats)
                    serie.Add(LoadPack.StringFormat("{0}", ligne.Key), ligne.Value);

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
    }
}
