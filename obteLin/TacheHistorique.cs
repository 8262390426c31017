/*
 * Rebuilds rows of the historique table, period by period, from sales, stock movements, transfers
 * and the current stock, and hands the resulting inserts and updates to the replication layer. Run
 * reads the last history date from params_base and finds the earliest sale, movement or transfer
 * header modified since the day before it. It also loads one stock snapshot per grouping key. It
 * then walks backward from now one day, week or month at a time, merging stored history rows with
 * freshly summed figures through reader callbacks that hand their results back in
 * ContextReturnData. Instructions collect in one shared list and are flushed in batches. The new
 * history date is queued last, so it is only written once every period has been processed.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Utilitaire.TacheCron;
using System.Data;
using TemplateObjet;
using RepGestionSQL;
using System.Text;
using DalvaFen;
using RepGestionBase.Replication;

namespace obteLin
{
    /// <summary>
    /// Cron task whose work is all in Run; the inherited _Configuration supplies HPermanent, which
    /// switches the per-model season columns on, and TypeDeRecolte, which sets the period length.
    /// </summary>
    public class TacheHistorique : CronTacheWithArgs<CronArgsHistorique>
    {
        /// <summary>
        /// Inserted unquoted into the SQL of colonnesHP as the season number that c.no_saison is
        /// compared with.
        /// </summary>
        private string No_Saison = "32768";

        public TacheHistorique()
        {

        }

        /// <summary>
        /// Every database read goes through an SQLDirectReader whose DatasTraitment handler fills
        /// ContextReturnData, which is then cast back here. The steps must keep this order: the
        /// date window, then the stock snapshot, then one pass per period, then the final histodate
        /// write.
        /// </summary>
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
        {
            // The catch block at the end is the only place that sets IsError to true. Exceptions
            // are reported through OutArgs and never rethrown.
            OutArgs.IsError = false;

            try
            {
                // Captured before any work, and stored as the new histodate at the end. The next
                // run then reads back the day this run started and looks at headers changed from
                // the day before it.
                DateTime NowDate = DateTime.Now;
                //la date d'historisation
                SQLDirectReader Reader = new SQLDirectReader(SqlConnection, "SELECT params_value FROM params_base WHERE params_key = 'histodate'");
                // readDate_DatasTraitment keeps the value of the last row read, and
                // DateTime.MinValue when params_base has no histodate row.
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readDate_DatasTraitment);
                Reader.Execute(CronTraitment);
                DateTime BeginDate = (DateTime)Reader.ContextReturnData;

                // With no stored date, BeginDate is DateTime.MinValue; stepping it one day forward
                // keeps the AddDays(-1) calls below from going under MinValue, which would throw
                // ArgumentOutOfRangeException.
                if (BeginDate == DateTime.MinValue)
                    BeginDate = BeginDate.AddDays(1);
                //la date de calcul des entetes
                StringBuilder SQLcalcul_date = new StringBuilder();
                // Each of the three SELECTs returns the earliest document date among
                // non-quarantined sale, movement or transfer headers whose lastmodif falls on or
                // after the day before BeginDate. This one-day margin also catches changes made on
                // the day the last run started.
                SQLcalcul_date.Append("SELECT MIN(date_vte) FROM entvte ");
                SQLcalcul_date.AppendFormat("WHERE lastmodif >= '{0}' AND quarantaine = 0 ", StringSQL.FormatSQLDateTime(BeginDate.AddDays(-1)));
                SQLcalcul_date.Append("UNION ");
                SQLcalcul_date.Append("SELECT MIN(date_ent) FROM entmvt ");
                SQLcalcul_date.AppendFormat("WHERE lastmodif >= '{0}' AND quarantaine = 0 ", StringSQL.FormatSQLDateTime(BeginDate.AddDays(-1)));
                SQLcalcul_date.Append("UNION ");
                SQLcalcul_date.Append("SELECT MIN(date_ent) FROM enttra ");
                SQLcalcul_date.AppendFormat("WHERE lastmodif >= '{0}' AND quarantaine = 0 ", StringSQL.FormatSQLDateTime(BeginDate.AddDays(-1)));

                // A MIN over no matching rows yields NULL. readcDate_DatasTraitment skips those
                // and returns the smallest real date, or DateTime.MaxValue when all three are
                // NULL.
                Reader = new SQLDirectReader(SqlConnection, SQLcalcul_date.ToString());
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readcDate_DatasTraitment);
                Reader.Execute(CronTraitment);
                DateTime calculDate = (DateTime)Reader.ContextReturnData;

                // Nothing has changed since the last run, so the task ends without sending any
                // instruction and without moving histodate forward.
                if (calculDate == DateTime.MaxValue)
                    return;

                // Appended to the stock query and to all four branches of the calculation query,
                // right after their last key column. It adds fsaison, which holds the model number
                // only when the season matches No_Saison and NULL otherwise, and the smallest
                // code_modele of the group. Grouping by fsaison splits matching models into their
                // own rows. The handlers read these two columns at indexes 10 and 11 for stock and
                // 13 and 14 for calculations.
                string colonnesHP = String.Format(", (CASE WHEN c.no_saison = {0} THEN m.no_modele ELSE null END) AS fsaison, Min(m.code_modele)", No_Saison);
                StringBuilder SQLStocks = new StringBuilder();
                // Current stock per category, sub-family, brand and store: quantity, quantity
                // times pamp, and quantity times pva. readStock_DatasTraitment maps the columns by
                // position, so their order must match it.
                SQLStocks.Append("SELECT SUM(a.stock), SUM(a.stock * a.pamp), SUM(a.stock * a.pva), m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, a.no_magasin");
                if (_Configuration.HPermanent)
                    SQLStocks.Append(colonnesHP);
                SQLStocks.Append(" FROM article AS a ");
                SQLStocks.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
                SQLStocks.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                SQLStocks.Append("GROUP BY m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, a.no_magasin");
                if (_Configuration.HPermanent)
                    SQLStocks.Append(", fsaison");

                Reader = new SQLDirectReader(SqlConnection, SQLStocks.ToString());
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readStock_DatasTraitment);
                Reader.Execute(CronTraitment);
                // Loaded once, before the period loop, and looked up through CHistorique.CleStock
                // in every period.
                Dictionary<string, CStock> Stocks = (Dictionary<string, CStock>)Reader.ContextReturnData;

                // startDate is the cursor that walks backward from now. startPeriode and
                // endPeriode bound the current period, and reelleDate is the date stamped on the
                // rows built for that period.
                DateTime startDate = DateTime.Now;
                DateTime startPeriode = DateTime.MinValue;
                DateTime endPeriode = DateTime.MinValue;
                DateTime reelleDate = DateTime.MinValue;

                // Shared by all periods: instructions pile up across iterations until a batch
                // passes 30, and whatever is left goes out with the histodate row after the loop.
                Instructions Instructs = new Instructions();

                //boucle a partir d'aujourd'hui jusqu'a calculDate (j/s/m) 
                do
                {
                    // The do-while always handles the current period first and repeats while
                    // calculDate is earlier than the start of the period just done. Example in
                    // Mois mode with calculDate in the previous month: the current month runs,
                    // then the previous month, whose first day is not later than calculDate, so
                    // the loop stops after two passes.
                    switch (_Configuration.TypeDeRecolte)
                    {
                        //recupere la periode a partir de startDate
                        case TypeDeRecolte.Jour:
                            // A period of a single day, with the time of day taken from
                            // DateTime.Now; the cursor then moves back one day.
                            reelleDate = startDate;
                            endPeriode = reelleDate;
                            startPeriode = reelleDate;
                            startDate = startDate.AddDays(-1.0);
                            break;
                        case TypeDeRecolte.Mois:
                            // The period runs from the first to the last day of startDate's month,
                            // and rows are dated on the 15th. The cursor moves to the 15th of the
                            // previous month, so month lengths never matter: from the 31st, the
                            // next pass lands on the 15th of the month before.
                            startPeriode = new DateTime(startDate.Year, startDate.Month, 1);
                            reelleDate = new DateTime(startDate.Year, startDate.Month, 15);
                            DateTime monthAfter = startDate.AddMonths(1);
                            // The first day of the next month minus one day gives the last day of
                            // this month, whether it has 28, 29, 30 or 31 days.
                            endPeriode = new DateTime(monthAfter.Year, monthAfter.Month, 1);
                            endPeriode = endPeriode.AddDays(-1.0);
                            startDate = reelleDate.AddMonths(-1);
                            break;
                        case TypeDeRecolte.Semaine:
                            // DayOfWeek counts from Sunday = 0 to Saturday = 6, so the week runs
                            // from Sunday to Saturday. Example: for a Wednesday (3), startPeriode
                            // is 3 days earlier, a Sunday; endPeriode is 3 days later, a Saturday;
                            // reelleDate is the Tuesday between them.
                            startPeriode = startDate.AddDays(Convert.ToDouble(-Convert.ToInt16(startDate.DayOfWeek)));
                            endPeriode = startDate.AddDays(Convert.ToDouble(DayOfWeek.Saturday - startDate.DayOfWeek));
                            reelleDate = startPeriode.AddDays(2.0);
                            startDate = startDate.AddDays(-7.0);
                            break;
                    }

                    //recupere les lignes de l'historique pour ue plage de date (type de recolte)
                    StringBuilder SQLHistorique = new StringBuilder();
                    // Stored history rows of the period, selected with a closed date range. The
                    // {0} and {1} placeholders are filled by String.Format when the reader is
                    // created.
                    SQLHistorique.Append("SELECT h.no_historique, h.no_modele, h.no_categorie1, h.no_categorie2, h.no_categorie3, h.no_categorie4, h.no_sous_famille, h.no_marque, h.no_magasin, h.date, h.code_modele, h.qt_vte, h.qt_vts, h.qt_liv, h.qt_st, h.v_pa, h.v_pv_t, h.v_pv_r, h.r_pa, h.r_pv, h.s_pa, h.s_pv, h.quarantaine ");
                    SQLHistorique.Append("FROM historique AS h ");
                    SQLHistorique.Append("WHERE h.date >= '{0}' AND h.date <= '{1}'");

                    Reader = new SQLDirectReader(SqlConnection, String.Format(SQLHistorique.ToString(), StringSQL.FormatSQLDate(startPeriode), StringSQL.FormatSQLDate(endPeriode)));
                    Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readhistorique_DatasTraitment);
                    Reader.Execute(CronTraitment);

                    // Keyed by CHistorique.Cle(). The same dictionary is handed to the calculation
                    // reader, which adds to it in place, so this variable already holds the merged
                    // rows when Execute returns.
                    Dictionary<string, CHistorique> Results = (Dictionary<string, CHistorique>)Reader.ContextReturnData;

                    //calcul des champs!
                    //SQL calcul pour une columns
                    StringBuilder SQLCals = new StringBuilder();

                    // Branch '0', sales. Column 1 is quantity, 2 is cost at pamp, 3 is net amount
                    // after remise, 4 is quantity on lines with statutvte above 0, and 5 is
                    // quantity times pv. Only lines with maj = 2 that are not quarantined, on
                    // headers that are not quarantined, are counted. Every branch must keep the
                    // same column count and order for the UNION.
                    SQLCals.Append("SELECT '0', SUM(d.qt_vte), SUM(d.pamp * d.qt_vte),  SUM(d.pvt - d.remise), SUM(CASE WHEN d.statutvte > 0 THEN d.qt_vte ELSE 0 END), SUM(d.qt_vte * d.pv), m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, e.no_magasin");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(colonnesHP);
                    SQLCals.Append(" FROM detvte AS d ");
                    SQLCals.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
                    SQLCals.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
                    SQLCals.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
                    SQLCals.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    SQLCals.Append("WHERE d.no_critmod IS NOT null AND d.quarantaine = 0 AND e.quarantaine = 0 AND d.maj = 2 ");
                    SQLCals.Append("AND d.date_vte >= '{0}' AND d.date_vte <= '{1}' ");
                    SQLCals.Append("GROUP BY m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, e.no_magasin");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(", fsaison");

                    // The leading type tag differs in each branch, so UNION never merges rows that
                    // come from different branches.
                    SQLCals.Append(" UNION ");

                    // Branch '1', movements: quantity, purchase value and sale value per store of
                    // the header. Columns 4 and 5 are filled with 0 only to match the column count
                    // of the sales branch.
                    SQLCals.Append("SELECT '1', SUM(d.qt_liv), SUM(d.qt_liv * d.pa),  SUM(d.qt_liv * d.pv), 0, 0, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, e.no_magasin");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(colonnesHP);
                    SQLCals.Append(" FROM detmvt AS d ");
                    SQLCals.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                    SQLCals.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
                    SQLCals.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                    SQLCals.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    SQLCals.AppendFormat("WHERE d.flag_type <= {0} AND e.quarantaine = 0 ", 255);
                    SQLCals.Append("AND e.date_ent >= '{0}' AND e.date_ent <= '{1}' ");
                    SQLCals.Append("GROUP BY m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, e.no_magasin");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(", fsaison");

                    SQLCals.Append(" UNION ");

                    // Branches '2' and '3' read the same transfer lines twice: '2' groups on
                    // l.no_magasind with pad and pvd, and '3' groups on l.no_magasinc with pac and
                    // pvc. The handler subtracts '2' from the reception totals and adds '3' to
                    // them.
                    SQLCals.Append("SELECT '2', SUM(d.qt_t), SUM(d.qt_t * d.pad), SUM(d.qt_t * d.pvd), 0, 0, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, l.no_magasind");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(colonnesHP);
                    SQLCals.Append(" FROM dettra AS d ");
                    SQLCals.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                    SQLCals.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
                    SQLCals.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                    SQLCals.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    SQLCals.Append("WHERE e.date_ent >= '{0}' AND e.date_ent <= '{1}' AND e.quarantaine = 0 ");
                    SQLCals.Append("GROUP BY m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, l.no_magasind");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(", fsaison");

                    SQLCals.Append(" UNION ");

                    SQLCals.Append("SELECT '3', SUM(d.qt_t), SUM(d.qt_t * d.pac), SUM(d.qt_t * d.pvc), 0, 0, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, l.no_magasinc");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(colonnesHP);
                    SQLCals.Append(" FROM dettra AS d ");
                    SQLCals.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                    SQLCals.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
                    SQLCals.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                    SQLCals.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    SQLCals.Append("WHERE e.date_ent >= '{0}' AND e.date_ent <= '{1}' AND e.quarantaine = 0 ");
                    SQLCals.Append("GROUP BY m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, l.no_magasinc");
                    if (_Configuration.HPermanent)
                        SQLCals.Append(", fsaison");

                    // Both the dates and the context array are tied to this period.
                    // readCalhistorique_DatasTraitment expects the dictionary at index 0 and the
                    // stamp date at index 1.
                    Reader = new SQLDirectReader(SqlConnection, String.Format(SQLCals.ToString(), StringSQL.FormatSQLDate(startPeriode), StringSQL.FormatSQLDate(endPeriode)));
                    Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readCalhistorique_DatasTraitment);
                    Reader.Execute(CronTraitment, new object[]
                {
                    Results,
                    reelleDate
                });

                    //ajout des quarantaines
                    foreach (KeyValuePair<string, CStock> pair in Stocks)
                    {
                        // Built to match the text produced by CHistorique.Cle(), the stock key
                        // followed by the date in short date format. The lookup only hits when
                        // both sides format it the same way.
                        string cle = String.Format("{0}-{1:d}", pair.Key, reelleDate);
                        // A group with stock on hand but no history row and no activity in this
                        // period still gets a row. It is flagged for quarantine and marked
                        // modified, so the write step below picks it up. Groups whose stock is
                        // zero get no row at all.
                        if (pair.Value.Stock != 0 && !Results.ContainsKey(cle))
                        {
                            CHistorique newLigne = new CHistorique();
                            newLigne.Code_Modele = pair.Value.Code_Modele;
                            newLigne.No_Categorie1 = pair.Value.No_Categorie1;
                            newLigne.No_Categorie2 = pair.Value.No_Categorie2;
                            newLigne.No_Categorie3 = pair.Value.No_Categorie3;
                            newLigne.No_Categorie4 = pair.Value.No_Categorie4;
                            newLigne.No_Magasin = pair.Value.No_Magasin;
                            newLigne.No_Marque = pair.Value.No_Marque;
                            newLigne.No_Modele = pair.Value.No_Modele;
                            newLigne.No_Sous_famille = pair.Value.No_Sous_famille;

                            newLigne.Quarantaine = (int)TypeQuarantaine.Quarantaine;
                            newLigne.Modif = true;
                            newLigne.Date = reelleDate.Date;

                            Results.Add(cle, newLigne);
                        }
                    }

                    // For each row: the period's reception totals replace the stored ones, the
                    // matching stock group is passed to DecStock, and the row is then written.
                    // Rows that are modified, new, or flagged for quarantine, and dated on
                    // reelleDate, become an insert or update. Stored rows dated elsewhere in the
                    // period whose quarantaine equals DeQuarantaine only get a quarantine
                    // instruction.
                    foreach (KeyValuePair<string, CHistorique> pair in Results)
                    {
                        //affecte les receptions a vait avant
                        pair.Value.Reception = pair.Value.Tmp_Reception;
                        // Reception quantity, purchase value and sale value all come from the Tmp_
                        // accumulators filled by the calculation reader.
                        pair.Value.ReceptionPa = pair.Value.Tmp_ReceptionPa;
                        pair.Value.ReceptionPv = pair.Value.Tmp_ReceptionPv;

                        //Dec Profil Stock par cumul de vente valide
                        string cle = pair.Value.CleStock();
                        // CleStock has to produce the same text as CStock.Cle() for the group's
                        // stock to be found. Rows with no stock group keep their stock figures
                        // unchanged.
                        if (Stocks.ContainsKey(cle))
                        {
                            CStock Stock = Stocks[cle];
                            // The stock quantity and values of the local Stock are passed by
                            // reference, so DecStock can both read and change them.
                            pair.Value.DecStock(ref Stock.Stock, ref Stock.Pa, ref Stock.Pv);
                        }

                        //Si on gere les champs, si c'est la date correspondante et qu'on a modifie une valeur
                        if ((pair.Value.Modif || pair.Value.No_Historique == "" || pair.Value.Quarantaine == (int)TypeQuarantaine.Quarantaine) && pair.Value.Date.Date == reelleDate.Date)
                        {
                            //on met %nil%
                            _ModifieNull(ref pair.Value.No_Categorie1);
                            // Empty key strings, starting with the category on the line above, are
                            // replaced with the %nil% placeholder before writing. Null strings are
                            // left as they are.
                            _ModifieNull(ref pair.Value.No_Categorie2);
                            _ModifieNull(ref pair.Value.No_Categorie3);
                            _ModifieNull(ref pair.Value.No_Categorie4);
                            _ModifieNull(ref pair.Value.No_Magasin);
                            _ModifieNull(ref pair.Value.No_Marque);
                            _ModifieNull(ref pair.Value.No_Sous_famille);

                            // An empty model number turns both the model number and the model code
                            // into %nil%, even when a code was present.
                            if (pair.Value.No_Modele == "")
                            {
                                pair.Value.No_Modele = "%nil%";
                                pair.Value.Code_Modele = "%nil%";
                            }

                            Instruction ins = null;

                            // One field list serves both the insert and the update. quarantaine is
                            // written as 0 for every row sent here, including the stock-only rows
                            // added above.
                            Fields FieldsHisto = new Fields();
                            FieldsHisto.Add(new Field("no_categorie1", pair.Value.No_Categorie1));
                            FieldsHisto.Add(new Field("no_categorie2", pair.Value.No_Categorie2));
                            FieldsHisto.Add(new Field("no_categorie3", pair.Value.No_Categorie3));
                            FieldsHisto.Add(new Field("no_categorie4", pair.Value.No_Categorie4));
                            FieldsHisto.Add(new Field("no_magasin", pair.Value.No_Magasin));
                            FieldsHisto.Add(new Field("no_marque", pair.Value.No_Marque));
                            FieldsHisto.Add(new Field("no_sous_famille", pair.Value.No_Sous_famille));
                            FieldsHisto.Add(new Field("no_modele", pair.Value.No_Modele));
                            FieldsHisto.Add(new Field("code_modele", pair.Value.Code_Modele));
                            FieldsHisto.Add(new Field("qt_liv", pair.Value.Reception));
                            FieldsHisto.Add(new Field("r_pa", pair.Value.ReceptionPa));
                            FieldsHisto.Add(new Field("r_pv", pair.Value.ReceptionPv));
                            FieldsHisto.Add(new Field("qt_st", pair.Value.Stock));
                            FieldsHisto.Add(new Field("s_pa", pair.Value.StockPa));
                            FieldsHisto.Add(new Field("s_pv", pair.Value.StockPv));
                            FieldsHisto.Add(new Field("qt_vte", pair.Value.Vente));
                            FieldsHisto.Add(new Field("v_pa", pair.Value.VentePa));
                            FieldsHisto.Add(new Field("v_pv_r", pair.Value.VentePv));
                            FieldsHisto.Add(new Field("v_pv_t", pair.Value.VentePvTheo));
                            FieldsHisto.Add(new Field("qt_vts", pair.Value.Solde));

                            FieldsHisto.Add(new Field("no_historique", pair.Value.No_Historique));
                            FieldsHisto.Add(new Field("date", pair.Value.Date));
                            FieldsHisto.Add(new Field("quarantaine", 0));

                            // An empty No_Historique means the row was never stored, so it is
                            // inserted; otherwise it is updated by that key.
                            if (pair.Value.No_Historique == "")
                                ins = new InstructionInsert("historique", FieldsHisto);
                            else
                                ins = new InstructionUpdate("historique", FieldsHisto, pair.Value.No_Historique);

                            Instructs.Add(ins);

                            //on ecrit tous les 30
                            if (Instructs.Count > 30)
                            {
                                // The check is strictly greater than 30, so a batch goes out at
                                // its 31st instruction and the list is then emptied for the next
                                // batch.
                                SendToReplicateur(CronTraitment, SqlConnection, Instructs);
                                Instructs.Clear();
                            }
                        }
                        else if (pair.Value.Date.Date != reelleDate.Date && pair.Value.No_Historique != "" && pair.Value.Quarantaine == (int)TypeQuarantaine.DeQuarantaine)
                        {
                            //on met a jour la quarantaine
                            Instructs.Add(new InstructionQuarantaine("historique", pair.Value.No_Historique, TypeQuarantaine.Quarantaine));
                            //on ecrit tous les 30
                            if (Instructs.Count > 30)
                            {
                                // Same batching rule as for inserts and updates, on the same
                                // shared list.
                                SendToReplicateur(CronTraitment, SqlConnection, Instructs);
                                Instructs.Clear();
                            }
                        }
                    }

                } while (calculDate < startPeriode);

                // Queues the histodate row with NowDate in date-only form. It travels in the last
                // batch, after every period's instructions, so an exception in any earlier step
                // leaves the old histodate in place.
                Field[] LastIdFields = new Field[]
                {
                    new Field("params_key", "histodate"),
                    new Field("params_value", StringSQL.FormatSQLDate(NowDate))
                };
                // InstInsToUpdate is used because params_base may not yet hold a histodate row,
                // which is the case on a first run.
                InstInsToUpdate fakeInstruct = new InstInsToUpdate("params_base", LastIdFields);
                //ajouter fake pour lanncement de calcul
                Instructs.Add(fakeInstruct);
                // The final flush, sent even when the list holds only the histodate row.
                SendToReplicateur(CronTraitment, SqlConnection, Instructs);


            }
            catch (Exception ex)
            {
                // Batches already handed to SendToReplicateur before the failure stay sent.
                // histodate is not advanced, so the next run reprocesses the same window.
                OutArgs.IsError = true;
                OutArgs.Message = ex.ToString();
            }

        }

        /// <summary>
        /// Element le plus bas!
        /// </summary>
        private void readcDate_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // DateTime.MaxValue is the sentinel for no date found, and Run tests for it to end
            // early. The UNION can return up to three rows, one per header table.
            DateTime result = DateTime.MaxValue;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // An empty header table, or one with no matching row, gives a NULL MIN, which is
                // skipped.
                if (!SqlDataResult.DataReader.IsDBNull(0))
                {
                    DateTime newDate = SqlDataResult.DataReader.GetDateTime(0);
                    if (newDate < result)
                        result = newDate;
                }
            }

            Reader.ContextReturnData = result;
        }

        private void readDate_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Stays DateTime.MinValue when no row comes back; Run then moves it forward one day.
            DateTime result = DateTime.MinValue;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // When several rows are returned, the last one read wins.
                result = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
            }

            Reader.ContextReturnData = result;
        }

        private void readStock_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // One entry per grouping key, built by CStock.Cle(). A duplicate key makes
            // Dictionary.Add throw ArgumentException, which ends in Run's catch block.
            Dictionary<string, CStock> results = new Dictionary<string, CStock>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                //(SUM(a.stock), SUM(a.stock * a.pamp), SUM(a.stock * a.pva), m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_marque, a.no_magasin)
                CStock val = new CStock();
                val.Stock = SqlDataResult.DataReader.GetInt32(0);
                val.Pa = SqlDataResult.DataReader.GetDecimal(1);
                val.Pv = SqlDataResult.DataReader.GetDecimal(2);
                val.No_Categorie1 = SqlDataResult.DataReader.GetString(3);
                val.No_Categorie2 = SqlDataResult.DataReader.GetString(4);
                val.No_Categorie3 = SqlDataResult.DataReader.GetString(5);
                val.No_Categorie4 = SqlDataResult.DataReader.GetString(6);
                val.No_Sous_famille = SqlDataResult.DataReader.GetString(7);
                val.No_Marque = SqlDataResult.DataReader.GetString(8);
                val.No_Magasin = SqlDataResult.DataReader.GetString(9);
                if (_Configuration.HPermanent)
                {
                    // Season columns exist only when HPermanent added them; a NULL fsaison leaves
                    // the model fields at their defaults, so the group stays an aggregate of all
                    // models.
                    if (!SqlDataResult.DataReader.IsDBNull(10))
                    {
                        val.No_Modele = SqlDataResult.DataReader.GetString(10);
                        val.Code_Modele = SqlDataResult.DataReader.GetString(11);
                    }
                }
                string cle = val.Cle();
                results.Add(cle, val);
            }
            Reader.ContextReturnData = results;
        }

        //Recupere les lignes de l'historique
        private void readhistorique_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Nullable key columns are checked before reading. The date, quantity, value and
            // quarantine columns are read without a check.
            Dictionary<string, CHistorique> results = new Dictionary<string, CHistorique>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                CHistorique newHistorique = new CHistorique();
                newHistorique.No_Historique = SqlDataResult.DataReader.GetString(0);
                if (!SqlDataResult.DataReader.IsDBNull(1))
                    newHistorique.No_Modele = SqlDataResult.DataReader.GetString(1);

                if (!SqlDataResult.DataReader.IsDBNull(2))
                    newHistorique.No_Categorie1 = SqlDataResult.DataReader.GetString(2);
                if (!SqlDataResult.DataReader.IsDBNull(3))
                    newHistorique.No_Categorie2 = SqlDataResult.DataReader.GetString(3);
                if (!SqlDataResult.DataReader.IsDBNull(4))
                    newHistorique.No_Categorie3 = SqlDataResult.DataReader.GetString(4);
                if (!SqlDataResult.DataReader.IsDBNull(5))
                    newHistorique.No_Categorie4 = SqlDataResult.DataReader.GetString(5);
                if (!SqlDataResult.DataReader.IsDBNull(6))
                    newHistorique.No_Sous_famille = SqlDataResult.DataReader.GetString(6);
                if (!SqlDataResult.DataReader.IsDBNull(7))
                    newHistorique.No_Marque = SqlDataResult.DataReader.GetString(7);
                if (!SqlDataResult.DataReader.IsDBNull(8))
                    newHistorique.No_Magasin = SqlDataResult.DataReader.GetString(8);

                newHistorique.Date = SqlDataResult.DataReader.GetDateTime(9);

                if (!SqlDataResult.DataReader.IsDBNull(10))
                    newHistorique.Code_Modele = SqlDataResult.DataReader.GetString(10);

                newHistorique.Vente = SqlDataResult.DataReader.GetInt32(11);
                newHistorique.Solde = SqlDataResult.DataReader.GetInt32(12);
                newHistorique.Reception = SqlDataResult.DataReader.GetInt32(13);
                newHistorique.Stock = SqlDataResult.DataReader.GetInt32(14);

                newHistorique.VentePa = SqlDataResult.DataReader.GetDecimal(15);
                newHistorique.VentePvTheo = SqlDataResult.DataReader.GetDecimal(16);
                newHistorique.VentePv = SqlDataResult.DataReader.GetDecimal(17);

                newHistorique.ReceptionPa = SqlDataResult.DataReader.GetDecimal(18);
                newHistorique.ReceptionPv = SqlDataResult.DataReader.GetDecimal(19);

                newHistorique.StockPa = SqlDataResult.DataReader.GetDecimal(20);
                newHistorique.StockPv = SqlDataResult.DataReader.GetDecimal(21);

                newHistorique.Quarantaine = SqlDataResult.DataReader.GetInt32(22);

                // Stored rows start unmodified. Without any change they are only rewritten through
                // the quarantine branches in Run.
                newHistorique.Modif = false;
                results.Add(newHistorique.Cle(), newHistorique);
            }

            Reader.ContextReturnData = results;
        }

        //recupere les lignes pour les calculs
        private void readCalhistorique_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Works on the caller's dictionary rather than a new one, and never sets
            // ContextReturnData. Run keeps using its own reference to the same dictionary.
            Dictionary<string, CHistorique> results = (Dictionary<string, CHistorique>)Reader.ContextDatas[0];
            DateTime fDate = (DateTime)Reader.ContextDatas[1];

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                string type = SqlDataResult.DataReader.GetString(0);

                CHistorique val = new CHistorique();
                val.No_Categorie1 = SqlDataResult.DataReader.GetString(6);
                val.No_Categorie2 = SqlDataResult.DataReader.GetString(7);
                val.No_Categorie3 = SqlDataResult.DataReader.GetString(8);
                val.No_Categorie4 = SqlDataResult.DataReader.GetString(9);
                val.No_Sous_famille = SqlDataResult.DataReader.GetString(10);
                val.No_Marque = SqlDataResult.DataReader.GetString(11);
                val.No_Magasin = SqlDataResult.DataReader.GetString(12);

                if (_Configuration.HPermanent)
                {
                    if (!SqlDataResult.DataReader.IsDBNull(13))
                    {
                        val.No_Modele = SqlDataResult.DataReader.GetString(13);
                        val.Code_Modele = SqlDataResult.DataReader.GetString(14);
                    }
                }

                // Stamping reelleDate before Cle() is computed makes the figures land on the row
                // for the period's stamp date. A stored row dated elsewhere in the period does not
                // match and is left untouched.
                val.Date = fDate;

                string cle = val.Cle();
                // When a row with the same key already exists, the freshly built val is dropped
                // and the existing row receives the figures.
                if (results.ContainsKey(cle))
                    val = results[cle];
                else
                    results.Add(cle, val);

                switch (type[0])
                {
                    //vente
                    case '0':
                        // Sales figures are assigned, not added, and the sales branch returns one
                        // row per key.
                        val.Vente = SqlDataResult.DataReader.GetInt32(1);
                        val.VentePa = SqlDataResult.DataReader.GetDecimal(2);
                        val.VentePv = SqlDataResult.DataReader.GetDecimal(3);
                        val.Solde = SqlDataResult.DataReader.GetInt32(4);
                        val.VentePvTheo = SqlDataResult.DataReader.GetDecimal(5);
                        break;
                    //reception
                    case '1':
                    case '3':
                        // Movement receipts and incoming transfers, '1' and '3', add into the same
                        // accumulators, since both can hit the same key. Run copies the totals
                        // into Reception afterwards.
                        val.Tmp_Reception += SqlDataResult.DataReader.GetInt32(1);
                        val.Tmp_ReceptionPa += SqlDataResult.DataReader.GetDecimal(2);
                        val.Tmp_ReceptionPv += SqlDataResult.DataReader.GetDecimal(3);
                        break;

                    //retour
                    case '2':
                        // Outgoing transfers, '2', are subtracted. Tags other than '0' to '3' fall
                        // through the switch with no effect.
                        val.Tmp_Reception -= SqlDataResult.DataReader.GetInt32(1);
                        val.Tmp_ReceptionPa -= SqlDataResult.DataReader.GetDecimal(2);
                        val.Tmp_ReceptionPv -= SqlDataResult.DataReader.GetDecimal(3);
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps one batch in a replication Operation at normal priority and runs it on the
        /// caller's connection, with the inherited Environment. The NoReturns result of
        /// TraitementOperation is passed back unchanged.
        /// </summary>
        public NoReturns SendToReplicateur(ProgressTraitment Source, IDbConnection SqlConnection, Instructions Instructions)
        {
            Operation Op = new Operation();
            Op.Instructions.Add(Instructions);
            Op.Priority = DalvaFen.Constantes.RepPriorities.Normal;
            Op.JobType = DalvaFen.Constantes.JobTypes.Replication;
            return Op.TraitementOperation(Source, Environment, SqlConnection);
        }

        /// <summary>
        /// Replaces only an empty string with %nil%. A null reference is left as it is.
        /// </summary>
        private void _ModifieNull(ref string chaine)
        {
            if (chaine == "")
                chaine = "%nil%";
        }
    }
}
