/*
 * Prepares a stock inventory: it makes the inventory name unique, checks that the filtered stores
 * share a single currency, and saves the inventory header. Then, for each filtered store, it
 * rebuilds each article's quantity and average purchase price as of the inventory date and sends
 * them in batches. Nothing is written directly; every change is an instruction passed to the
 * WriteInstructions event, whose handler must be attached before Preparation is called and must
 * fill NoReturns after the header insert. FillSteps defines the four progress steps that
 * Preparation enters by index, and the BroadcastProgress overloads record the percentage and a
 * timestamp on the inventory row. Per-store state lives in a PrepaData, NoCritmod collects every
 * no_critmod seen so InvCritmod can be rewritten at the end, and on failure an inventory that
 * already has a number is set to Non_valide.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using Filters;
using RepGestionBase.Replication;
using DalvaFen;
using TemplateObjet;
using RepGestionBase;
using logger;
using LoadResources;

namespace norteRo.Utilitaire.Inventaires
{
    /// <summary>
    /// Holds one Inventaire, the environment whose UserParams feed the filters and the
    /// negative-stock option, and the session filter XML; Preparation runs the work for that
    /// inventory.
    /// </summary>
    public class PreparationInventaire
    {
        // Nombre d'articles par job (environ 700Ko de requête pour une connection odbc)
        internal const int NbArticlesOnJob = 1000;

        /// <summary>
        /// Receives every instruction Preparation produces; for the header insert the handler must
        /// set NoReturns on the args, because Preparation reads the new inventory number from it
        /// right after the call.
        /// </summary>
        public delegate void WriteInstructionsEventHandler(PreparationInventaire Preparation, WriteInstructionsEventArgs Args);
        public event WriteInstructionsEventHandler WriteInstructions;

        /// <summary>
        /// One write request: the progress object, the connection, the instructions and the
        /// inventory's Private flag; NoReturns starts null and is for the handler to set.
        /// </summary>
        public class WriteInstructionsEventArgs
        {
            public readonly ProgressTraitment WriteTraitment = null;
            public readonly IDbConnection SqlConnection = null;
            public Instructions InstructionsToWrite = null;
            public NoReturns NoReturns = null;
            public string NoMagasin = null;
            public bool Private = false;

            /// <summary>
            /// Used for a ready-made Instructions list, as with the InvCritmod inserts; NoMagasin
            /// stays null.
            /// </summary>
            internal WriteInstructionsEventArgs(ProgressTraitment WriteTraitment, IDbConnection SqlConnection, Instructions InstructionToWrite, bool Private)
            {
                this.WriteTraitment = WriteTraitment;
                this.SqlConnection = SqlConnection;
                this.InstructionsToWrite = InstructionToWrite;
                this.Private = Private;
            }
            /// <summary>
            /// Wraps a single instruction in a new Instructions list, so handlers always receive a
            /// list; Preparation passes a store number only for the per-store batches and null
            /// elsewhere.
            /// </summary>
            internal WriteInstructionsEventArgs(ProgressTraitment WriteTraitment, IDbConnection SqlConnection, Instruction InstructionToWrite, string NoMagasin, bool Private)
            {
                this.WriteTraitment = WriteTraitment;
                this.SqlConnection = SqlConnection;
                Instructions Instructions = new Instructions();
                Instructions.Add(InstructionToWrite);
                this.InstructionsToWrite = Instructions;
                this.NoMagasin = NoMagasin;
                this.Private = Private;
            }
        }

        /// <summary>
        /// Créé un instruction Update pour changer l'état de l'inventaire.
        /// </summary>
        /// <param name="NewState">Le nouvel état de l'inventaire.</param>
        /// <param name="No_Invent">Le no_invent</param>
        private RepGestionBase.Replication.InstructionUpdate InventChangeState(InventaireStates NewState, string No_Invent)
        {
            // State is written as the enum's integer value converted to a string, the same form
            // used for State in the header insert and update.
            return new RepGestionBase.Replication.InstructionUpdate("Invent", new RepGestionBase.Replication.Field[1] {
                new RepGestionBase.Replication.Field("State", Convert.ToString(Convert.ToInt32(NewState)))
            }, No_Invent);
        }

        /// <summary>
        /// Supplies UserParams to the filter component and the ParamsMajNegatif option.
        /// </summary>
        private RepEnvironment _Environment = null;
        public readonly Inventaire Inventaire = null;
        private string _XMLSessionFilters = "";
        /// <summary>
        /// Used as a set of no_critmod values (values are always true); Preparation replaces it at
        /// the start of step 1, fills it while reading articles, and it stays readable after the
        /// run.
        /// </summary>
        public Dictionary<string, bool> NoCritmod = new Dictionary<string, bool>();

        public PreparationInventaire(Inventaire Inventaire, RepEnvironment Environment, string XMLSessionFilters)
        {
            this._Environment = Environment;
            this.Inventaire = Inventaire;
            this._XMLSessionFilters = XMLSessionFilters;
        }

        /// <summary>
        /// Définie les étapes du process
        /// </summary>
        /// <param name="preparationInventaireTraitment"></param>
        public void FillSteps(ProgressTraitment preparationInventaireTraitment)
        {
            preparationInventaireTraitment.Title = LoadResources.LoadPack.Translate("Préparation de l'inventaire");

            // The four steps added below are indexes 0 to 3 in the ChangeToStep calls of
            // Preparation, so their order must match those calls; ClearSteps first keeps a reused
            // ProgressTraitment from piling up steps.
            preparationInventaireTraitment.Stats.ClearSteps();
            //Phase 0
            preparationInventaireTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Modification de l'inventaire"),
                LoadResources.LoadPack.Translate("Le programme stocke les modifications apportées à votre inventaire, cette opération est généralement rapide..."), false));
            //Phase 1
            preparationInventaireTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Analyse des données d'inventaire"),
                LoadResources.LoadPack.StringFormat("Le programme recalcule votre stock le plus probable à la date du {0} afin de pouvoir déclencher la préparation d'inventaire...", this.Inventaire.Date.ToLongDateString()), true));
            preparationInventaireTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Préparation d'inventaire"),
                        LoadResources.LoadPack.Translate("Le programme effectue votre préparation d'inventaire, cette opération peut être plus ou moins longue suivant le nombre de pièces en stock..."), true));
            preparationInventaireTraitment.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Collecte des déclinaisons"),
                        LoadResources.LoadPack.Translate("Le programme calcule une liste détaillée des déclinaisons concernées par cet inventaire afin de pouvoir les afficher et les retrouver plus vite..."), true));
        }

        /// <summary>
        /// Reads (no_article, no_invarticle) rows for this inventory and store into OldDatas of the
        /// PrepaData set as ContextData, keeping the stored invarticle number; a repeated article
        /// keeps the last number read.
        /// </summary>
        private void sqlKeepQtyReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            PrepaData data = (PrepaData)Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                InventData d;
                string noart = SqlDataResult.DataReader.GetString(0);
                if (data.OldDatas.ContainsKey(noart))
                    d = data.OldDatas[noart];
                else
                {
                    d = new InventData();
                    data.OldDatas.Add(noart, d);
                }
                d.NoInventData = SqlDataResult.DataReader.GetString(1);
            }
        }

        /// <summary>
        /// Broadcast le pourcent mini en base de donnee.
        /// </summary>
        private void BroadcastProgress(ProgressTraitment PreparationTraitment, IDbConnection SqlConnection, int PercentFinal, bool SaveToDisk)
        {
            // Nothing is recorded before the inventory has a number or when SaveToDisk is false;
            // any exception thrown by the handler here is discarded, so a progress write does not
            // stop the run.
            if (SaveToDisk && this.Inventaire.NoInvent != "")
            {
                try
                {
                    // Updates only date_derniere_prepa with the current time and percentprepa with
                    // PercentFinal on the inventory row.
                    this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, new RepGestionBase.Replication.InstructionUpdate("Invent", new RepGestionBase.Replication.Field[2] { new RepGestionBase.Replication.Field("date_derniere_prepa", DalvaFen.StringSQL.FormatSQLDateTime(System.DateTime.Now)), new RepGestionBase.Replication.Field("percentprepa", PercentFinal) }, this.Inventaire.NoInvent), null, this.Inventaire.Private));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Throttles progress writes: it acts when the percentage differs from the last recorded
        /// one or more than two seconds have passed, but writes only when the percentage changed.
        /// For example, with PercentProgress at 40 and Stats at 41, it writes 41 and stores 41;
        /// with both at 41 after three seconds, it only resets the timestamp.
        /// </summary>
        private void BroadcastProgress(ProgressTraitment PreparationTraitment, IDbConnection SqlConnection, ref DateTime DateTimeProgress, ref int PercentProgress)
        {
            TimeSpan TimeDifference = DateTime.Now - DateTimeProgress;
            if (PercentProgress != PreparationTraitment.Stats.PercentMade || TimeDifference.TotalSeconds > 2)
            {
                DateTimeProgress = DateTime.Now;
                this.BroadcastProgress(PreparationTraitment, SqlConnection, PreparationTraitment.Stats.PercentMade, PercentProgress != PreparationTraitment.Stats.PercentMade);
                if (PercentProgress != PreparationTraitment.Stats.PercentMade)
                {
                    PercentProgress = PreparationTraitment.Stats.PercentMade;
                }
            }
        }

        /// <summary>
        /// Runs the whole preparation on one pooled connection, in order: unique name, currency
        /// check, header write (step 0), per-store recomputation and batches (steps 1 and 2),
        /// InvCritmod rewrite (step 3), then the final state change. Cancellation is checked inside
        /// the readers and before each batch.
        /// </summary>
        public void Preparation(ProgressTraitment PreparationTraitment, ISqlConnectionsPool SqlPool)
        {
            // Checked before a connection is taken, since every write below goes through this
            // event.
            if (this.WriteInstructions == null)
                throw new ArgumentException("L'évènement WriteInstructions n'a pas été complété !", "WriteInstructions");

            // Starting at -1 makes the first throttled call see a change and write.
            int PercentProgress = -1;
            DateTime DateTimeProgress = DateTime.Now;

            IDbConnection SqlConnection = SqlPool.GetConnection(PreparationTraitment);
            try
            {
                bool trouve = false;
                int Index = 1;
                string name = this.Inventaire.Name.Trim();
                // Finds a free label by appending " (2)", " (3)" and so on. For example, if
                // "Stock" is the label of another inventory, the loop tries "Stock (2)", then
                // "Stock (3)" if that is taken too. A match on this inventory's own number does
                // not count, so re-preparing keeps its name.
                while (!trouve)
                {
                    // Compared in lowercase, the same form stored in Libelle by the header write
                    // below.
                    SQLDirectReader sqlReader = new SQLDirectReader(SqlConnection, "SELECT no_invent FROM invent WHERE libelle = '" + StringSQL.AddSlash(name.ToLower()) + "'");
                    sqlReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
                    sqlReader.ContextReturnData = null;
                    sqlReader.Execute(PreparationTraitment);
                    // A null, "0" or empty result is treated as a free name.
                    if (sqlReader.ContextReturnData != null && Convert.ToString(sqlReader.ContextReturnData) != "0" && Convert.ToString(sqlReader.ContextReturnData) != "" &&
                        (this.Inventaire.NoInvent == "" || this.Inventaire.NoInvent != Convert.ToString(sqlReader.ContextReturnData)))
                    {
                        trouve = false;
                        Index++;
                        name = this.Inventaire.Name.Trim() + " (" + Index.ToString() + ")";
                    }
                    else
                        trouve = true;
                }
                this.Inventaire.Name = name;

                ProgressStats Stats = PreparationTraitment.Stats;

                this.Inventaire.HaveBeenModified = true;
                // Step 0 is given a count of 3, but only one unit is marked done before the header
                // write.
                Stats.ChangeToStep(0, 3);
                Stats.CurrentNbMade += 1;
                this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);

                // The same filter component is reused for every query below; its XMLFilter is the
                // inventory's saved filter.
                Filters.FilterComponent filters = new UserFilterComponent(new SqlDirectConnection(SqlPool, SqlConnection), this._Environment.UserParams, this._XMLSessionFilters);
                filters.XMLFilter = this.Inventaire.XMLFilter;

                string SQLQuery = "SELECT DISTINCT mag.no_monnaies FROM magasin AS mag";

                // FilterQuery is called with each base query before SQLFilter is read, so every
                // query gets filter text built for it.
                filters.FilterQuery(SQLQuery);
                if (filters.SQLFilter != "")
                    SQLQuery += " WHERE " + filters.SQLFilter;

                SQLDirectReader sqlReader2 = new SQLDirectReader(SqlConnection, SQLQuery);
                // Reads the distinct currencies of the filtered stores; a second row throws
                // UEG_Exception, so all selected stores must share one currency, and no row leaves
                // NoMonnaies empty.
                sqlReader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                {
                    string noMon = "";
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        if (noMon != "")
                            throw new UEG_Exception(33554600, new object[0]);
                        noMon = SqlDataResult.DataReader.GetString(0);
                    }
                    this.Inventaire.NoMonnaies = noMon;
                });
                sqlReader2.Execute(PreparationTraitment);

                // An empty NoMonnaies means no store row was read, or the currency read was empty.
                if (this.Inventaire.NoMonnaies == "")
                    throw new Exception(LoadPack.Translate("Il n'y a aucune donnée à préparer !?"));

                Instruction Instructions;
                // A new inventory is inserted with no_entmvt "%nil%", percentprepa 0 and the
                // Private flag; an existing one is updated on the same columns except no_entmvt
                // and priv. Both set State to Preparation.
                if (this.Inventaire.NoInvent == "")
                {
                    Instructions = new RepGestionBase.Replication.InstructionInsert("Invent", new RepGestionBase.Replication.Field[9] {
                        new RepGestionBase.Replication.Field("Date", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date)),
                        new RepGestionBase.Replication.Field("Libelle", this.Inventaire.Name.ToLower()),
                        new RepGestionBase.Replication.RefXMLField("Filtre", this.Inventaire.XMLFilter),
                        new RepGestionBase.Replication.Field("no_monnaies", this.Inventaire.NoMonnaies),
                        new RepGestionBase.Replication.Field("no_entmvt", "%nil%"),
                        new RepGestionBase.Replication.Field("date_derniere_prepa", DalvaFen.StringSQL.FormatSQLDateTime(System.DateTime.Now)),
                        new RepGestionBase.Replication.Field("percentprepa", 0),
                        new RepGestionBase.Replication.Field("priv", Convert.ToInt32(this.Inventaire.Private)),
                        new RepGestionBase.Replication.Field("State", Convert.ToString(Convert.ToInt32(DalvaFen.InventaireStates.Preparation)))
                    });
                }
                else
                {
                    Instructions = new RepGestionBase.Replication.InstructionUpdate("Invent", new RepGestionBase.Replication.Field[7] {
                        new RepGestionBase.Replication.Field("Date", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date)),
                        new RepGestionBase.Replication.Field("Libelle", this.Inventaire.Name.ToLower()),
                        new RepGestionBase.Replication.RefXMLField("Filtre", this.Inventaire.XMLFilter),
                        new RepGestionBase.Replication.Field("no_monnaies", this.Inventaire.NoMonnaies),
                        new RepGestionBase.Replication.Field("date_derniere_prepa", DalvaFen.StringSQL.FormatSQLDateTime(System.DateTime.Now)),
                        new RepGestionBase.Replication.Field("percentprepa", 0),
                        new RepGestionBase.Replication.Field("State", Convert.ToString(Convert.ToInt32(DalvaFen.InventaireStates.Preparation)))
                    }, this.Inventaire.NoInvent);
                }

                this.Inventaire.State = DalvaFen.InventaireStates.Preparation;
                WriteInstructionsEventArgs eventArg = new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, Instructions, null, this.Inventaire.Private);
                // After an insert, the new number comes from the NoReturns the handler filled;
                // every later instruction and the catch block depend on it.
                this.WriteInstructions.Invoke(this, eventArg);
                if (this.Inventaire.NoInvent == "")
                    this.Inventaire.NoInvent = Convert.ToString(eventArg.NoReturns.ReturnNo_Interne("invent"));

                // From here on NoInvent is set, so any failure leads the catch block to mark the
                // inventory Non_valide.
                Stats.ChangeToStep(1, 3);
                this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);

                // Store numbers are read into a list first, and their count becomes the basis of
                // the step 2 total.
                this.NoCritmod = new Dictionary<string, bool>();
                int CurrentMag = 0;
                int nbMagToDo = 0;
                List<string> noMagsToDo = new List<string>();

                string sqlQueryMag = "SELECT no_magasin FROM magasin ";
                filters.FilterQuery(sqlQueryMag);
                if (filters.SQLFilter != "")
                {
                    sqlQueryMag += " WHERE " + filters.SQLFilter;
                }
                SQLDirectReader sqlReaderMag = new SQLDirectReader(SqlConnection, sqlQueryMag);
                sqlReaderMag.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        nbMagToDo++;
                        noMagsToDo.Add(SqlDataResult.DataReader.GetString(0));
                    }
                });
                sqlReaderMag.Execute();

                // Each store runs the same sequence: its stored lines, its current articles, its
                // movements after the inventory date, then its batches.
                foreach (string NoMagasin in noMagsToDo)
                {
                    PrepaData datas = new PrepaData();
                    // Lines already stored for this inventory and store, so articles no longer
                    // matched can be reset to zero below.
                    SQLDirectReader sqlKeepQtyReader = new SQLDirectReader(SqlConnection, string.Format("SELECT i.no_article, i.no_invarticle FROM invarticle AS i LEFT JOIN article AS a ON (a.no_article = i.no_article) WHERE i.no_invent = '{0}' AND a.no_magasin = '{1}'", StringSQL.AddSlash(Inventaire.NoInvent), StringSQL.AddSlash(NoMagasin)));
                    sqlKeepQtyReader.ContextData = datas;
                    sqlKeepQtyReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(sqlKeepQtyReader_DatasTraitment);
                    sqlKeepQtyReader.Execute(PreparationTraitment);

                    // Current stock and pamp of each filtered article of the store. QSR starts at
                    // stock and ValeurStock at stock times pamp; for example, stock 10 at pamp 8
                    // gives QSR 10 and ValeurStock 80.
                    SQLQuery = "SELECT a.no_article, a.stock, a.pamp, c.no_critmod FROM article AS a " +
                        "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                        "LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin) " +
                        string.Format("WHERE a.no_magasin = '{0}'", StringSQL.AddSlash(NoMagasin));
                    filters.FilterQuery(SQLQuery);
                    if (filters.SQLFilter != "")
                    {
                        SQLQuery += " AND " + filters.SQLFilter;
                    }
                    SQLDirectReader sqlReader3 = new SQLDirectReader(SqlConnection, SQLQuery);
                    sqlReader3.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            string noArt = SqlDataResult.DataReader.GetString(0);
                            InventData data;
                            if (datas.Datas.ContainsKey(noArt))
                                data = datas.Datas[noArt];
                            else
                            {
                                data = new InventData();
                                datas.Datas.Add(noArt, data);
                            }

                            // ContainsKey keeps NoCritmod free of duplicates across articles and
                            // stores.
                            if (!this.NoCritmod.ContainsKey(SqlDataResult.DataReader.GetString(3)))
                                this.NoCritmod.Add(SqlDataResult.DataReader.GetString(3), true);
                            // Using += lets several rows for one article add up; PAMPStart keeps
                            // the last pamp read, which PAMP returns when QSR ends at zero.
                            data.QSR += SqlDataResult.DataReader.GetInt32(1);
                            data.PAMPStart = SqlDataResult.DataReader.GetDecimal(2);
                            data.ValeurStock += SqlDataResult.DataReader.GetInt32(1) * SqlDataResult.DataReader.GetDecimal(2);
                        }
                    });
                    sqlReader3.Execute(PreparationTraitment);

                    // Builds one UNION of four grouped queries over movements dated after the
                    // inventory date, each tagged by idquery: 1 sums detvte, 2 sums detmvt per
                    // flag_type, and 3 and 4 sum dettra on no_articlec and no_articled.
                    // sqlReader3_DatasTraitment adds 1 and 4 back to the stock and subtracts 2 and
                    // 3.
                    StringBuilder SQLQueryBuilder = new StringBuilder();
                    SQLQueryBuilder.Append("((");
                    // On trouve les quantités vendues après la date de l'inventaire
                    SQLQuery = "SELECT '1' as idquery, d.no_article, SUM(d.qt_vte), SUM(d.qt_vte * d.pamp), 0, 0 FROM detvte AS d " +
                        "LEFT JOIN article AS a ON (a.no_article = d.no_article) " +
                        "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                        "LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin)";
                    SQLQueryBuilder.Append(SQLQuery);
                    SQLQueryBuilder.Append(" LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) " +
                        "LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte)");
                    // Only detvte rows with maj equal to 2 count; the date test is strictly after
                    // the inventory date, so movements dated on that day stay in the current
                    // stock.
                    SQLQueryBuilder.Append(string.Format(" WHERE a.no_magasin = '{2}' AND d.no_article IS NOT NULL AND e.date_vte > '{0}' AND d.maj = '{1}'", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date), Convert.ToString(2), StringSQL.AddSlash(NoMagasin)));
                    filters.FilterQuery(SQLQuery);
                    if (filters.SQLFilter != "")
                    {
                        SQLQueryBuilder.Append(" AND ");
                        SQLQueryBuilder.Append(filters.SQLFilter);
                    }
                    SQLQueryBuilder.Append(" GROUP BY idquery, d.no_article)");
                    SQLQueryBuilder.Append(" UNION (");
                    SQLQuery = "SELECT '2' as idquery, a.no_article, SUM(d.qt_liv), SUM(d.qt_liv * d.pa), e.flag_type, 0 FROM detmvt AS d " +
                        "LEFT JOIN article AS a ON (a.no_article = d.no_article) " +
                        "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                        "LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin)";
                    SQLQueryBuilder.Append(SQLQuery);
                    SQLQueryBuilder.Append(" LEFT JOIN ligmvt AS l ON (l.no_ligmvt = d.no_ligmvt) " +
                        "LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt)");
                    // detmvt rows are limited to flag_type up to 255 and grouped by flag_type, so
                    // one article can give several rows, each of which is subtracted.
                    SQLQueryBuilder.Append(string.Format(" WHERE a.no_magasin = '{2}' AND e.flag_type <= '{1}' AND e.date_ent > '{0}'", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date), Convert.ToString(255), StringSQL.AddSlash(NoMagasin)));
                    filters.FilterQuery(SQLQuery);
                    if (filters.SQLFilter != "")
                    {
                        SQLQueryBuilder.Append(" AND ");
                        SQLQueryBuilder.Append(filters.SQLFilter);
                    }
                    SQLQueryBuilder.Append(" GROUP BY idquery, a.no_article, e.flag_type)");
                    SQLQueryBuilder.Append(" UNION (");
                    SQLQuery = "SELECT '3' as idquery, d.no_articlec, SUM(d.qt_t), SUM(d.qt_t * d.pac), 0, 0 FROM dettra AS d " +
                        "LEFT JOIN article AS a ON (a.no_article = d.no_articlec) " +
                        "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                        "LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin)";
                    SQLQueryBuilder.Append(SQLQuery);
                    SQLQueryBuilder.Append(" LEFT JOIN ligtra AS l ON (l.no_ligtra = d.no_ligtra) " +
                        "LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra)");
                    SQLQueryBuilder.Append(string.Format(" WHERE a.no_magasin = '{1}' AND e.date_ent > '{0}'", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date), StringSQL.AddSlash(NoMagasin)));
                    filters.FilterQuery(SQLQuery);
                    if (filters.SQLFilter != "")
                    {
                        SQLQueryBuilder.Append(" AND ");
                        SQLQueryBuilder.Append(filters.SQLFilter);
                    }
                    SQLQueryBuilder.Append(" GROUP BY idquery, d.no_articlec)");
                    SQLQueryBuilder.Append(" UNION (");
                    SQLQuery = "SELECT '4' as idquery, d.no_articled, SUM(d.qt_t), SUM(d.qt_t * d.pad), 0, 0 FROM dettra AS d " +
                        "LEFT JOIN article AS a ON (a.no_article = d.no_articled) " +
                        "LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                        "LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin)";
                    SQLQueryBuilder.Append(SQLQuery);
                    SQLQueryBuilder.Append(" LEFT JOIN ligtra AS l ON (l.no_ligtra = d.no_ligtra) " +
                        "LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra)");
                    SQLQueryBuilder.Append(string.Format(" WHERE a.no_magasin = '{1}' AND e.date_ent > '{0}'", DalvaFen.StringSQL.FormatSQLDate(this.Inventaire.Date), StringSQL.AddSlash(NoMagasin)));
                    filters.FilterQuery(SQLQuery);
                    if (filters.SQLFilter != "")
                    {
                        SQLQueryBuilder.Append(" AND ");
                        SQLQueryBuilder.Append(filters.SQLFilter);
                    }
                    SQLQueryBuilder.Append(" GROUP BY idquery, d.no_articled)");
                    // Closes the last group and orders rows from idquery 4 down to 1; since each
                    // case only adds or subtracts, the totals do not depend on that order.
                    SQLQueryBuilder.Append(") ORDER BY idquery DESC");
                    sqlReader3 = new SQLDirectReader(SqlConnection, SQLQueryBuilder.ToString());
                    // The lambda captures this store's PrepaData, since the handler has no other
                    // link to it.
                    sqlReader3.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) => sqlReader3_DatasTraitment(datas, Reader, SqlDataResult));
                    sqlReader3.Execute(PreparationTraitment);

                    // Step 2 counts this store's articles plus stored lines no longer matched. For
                    // example, 200 current articles and 5 stale lines give 205; with 3 stores and
                    // this the second (CurrentMag 1), the total is 615 and 205 are counted as
                    // done.
                    int nbArtInMag = datas.Datas.Count;
                    foreach (KeyValuePair<string, InventData> kvpData in datas.OldDatas)
                    {
                        if (!datas.Datas.ContainsKey(kvpData.Key))
                        {
                            nbArtInMag++;
                        }
                    }
                    Stats.ChangeToStep(2, nbMagToDo * nbArtInMag);
                    Stats.CurrentNbMade = CurrentMag * nbArtInMag;
                    this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);

                    List<InstPrepaInventaire.InstPrepaJob> jobData = new List<InstPrepaInventaire.InstPrepaJob>();
                    foreach (KeyValuePair<string, InventData> kvpData in datas.Datas)
                    {
                        // A negative recomputed quantity is set to zero unless the user parameter
                        // ParamsMajNegatif is true; ValeurStock is left as is, so PAMP then falls
                        // back to PAMPStart.
                        if (kvpData.Value.QSR < 0 && !this._Environment.UserParams.GetBool("ParamsMajNegatif"))
                            kvpData.Value.QSR = 0;
                        InstPrepaInventaire.InstPrepaJob jobTuple = new InstPrepaInventaire.InstPrepaJob();
                        jobTuple.NA = kvpData.Key;
                        jobTuple.QS = kvpData.Value.QSR;
                        // Reading PAMP here computes ValeurStock / QSR after the clamp above.
                        jobTuple.PAMP = kvpData.Value.PAMP;
                        jobData.Add(jobTuple);
                        // A batch is sent once it holds more than NbArticlesOnJob entries, after a
                        // cancel check, then the list is cleared and keeps filling. For example,
                        // 2500 entries go out as 1001, 1001, then 498 in the final send below.
                        if (jobData.Count > NbArticlesOnJob)
                        {
                            PreparationTraitment.CancelCheck();
                            // The third argument is the negation of Inventaire.KeepQty, the same
                            // for every batch of the run.
                            RepGestionBase.Replication.InstPrepaInventaire instrPrepa = new RepGestionBase.Replication.InstPrepaInventaire(Inventaire.NoInvent, NoMagasin, !Inventaire.KeepQty);
                            instrPrepa.Arts = jobData.ToArray();
                            WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, instrPrepa, NoMagasin, this.Inventaire.Private));
                            jobData.Clear();
                        }
                        Stats.CurrentNbMade += 1;
                        this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);
                    }
                    // Stored lines whose article is no longer in Datas are sent with quantity and
                    // price 0, sharing the batch list with the current articles.
                    foreach (KeyValuePair<string, InventData> kvpData in datas.OldDatas)
                    {
                        if (!datas.Datas.ContainsKey(kvpData.Key))
                        {
                            InstPrepaInventaire.InstPrepaJob jobTuple = new InstPrepaInventaire.InstPrepaJob();
                            jobTuple.NA = kvpData.Key;
                            jobTuple.QS = 0;
                            jobTuple.PAMP = 0;
                            jobData.Add(jobTuple);
                            if (jobData.Count > NbArticlesOnJob)
                            {
                                PreparationTraitment.CancelCheck();
                                RepGestionBase.Replication.InstPrepaInventaire instrPrepa = new RepGestionBase.Replication.InstPrepaInventaire(Inventaire.NoInvent, NoMagasin, !Inventaire.KeepQty);
                                instrPrepa.Arts = jobData.ToArray();
                                WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, instrPrepa, NoMagasin, this.Inventaire.Private));
                                jobData.Clear();
                            }
                            Stats.CurrentNbMade += 1;
                            this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);
                        }
                    }
                    // Reste des articles dans la liste
                    if (jobData.Count > 0)
                    {
                        // The remainder, at most 1001 entries, is sent only when non-empty, so a
                        // store with nothing to send produces no batch.
                        PreparationTraitment.CancelCheck();
                        RepGestionBase.Replication.InstPrepaInventaire instrPrepa = new RepGestionBase.Replication.InstPrepaInventaire(Inventaire.NoInvent, NoMagasin, !Inventaire.KeepQty);
                        instrPrepa.Arts = jobData.ToArray();
                        WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, instrPrepa, NoMagasin, this.Inventaire.Private));
                        jobData = null;
                    }

                    // CurrentMag sets how many units count as done when the next store enters step
                    // 2.
                    CurrentMag++;
                }

                // Step 3 counts one unit per no_critmod; all InvCritmod rows of the inventory are
                // deleted first, so the inserts below replace them instead of adding to them.
                Stats.ChangeToStep(3, this.NoCritmod.Count);
                this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, new RepGestionBase.Replication.InstructionDeleteWithCondition("InvCritmod", "no_invent = '{0}'", new RepGestionBase.Replication.Field[1] { new RepGestionBase.Replication.Field("no_invent", this.Inventaire.NoInvent) }, false), null, this.Inventaire.Private));

                RepGestionBase.Replication.Instructions instr = new RepGestionBase.Replication.Instructions();
                foreach (KeyValuePair<string, bool> noCrit in this.NoCritmod)
                {
                    instr.Add(new RepGestionBase.Replication.InstructionInsert("InvCritmod", new RepGestionBase.Replication.Field[2] { new RepGestionBase.Replication.Field("no_invent", this.Inventaire.NoInvent), new RepGestionBase.Replication.Field("no_critmod", noCrit.Key) }));
                    // Same batching rule as the articles: a list of more than 1000 inserts is
                    // sent, then a new list is started.
                    if (instr.Count > NbArticlesOnJob)
                    {
                        PreparationTraitment.CancelCheck();
                        this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, instr, this.Inventaire.Private));
                        instr = new RepGestionBase.Replication.Instructions();
                    }
                    Stats.CurrentNbMade += 1;
                    this.BroadcastProgress(PreparationTraitment, SqlConnection, ref DateTimeProgress, ref PercentProgress);
                }
                // Sends the remaining inserts, if any.
                if (instr.Count > 0)
                {
                    this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, instr, this.Inventaire.Private));
                    instr = new RepGestionBase.Replication.Instructions();
                }

                // déclaration que la préparation d'inventaire est complétement terminée
                this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(PreparationTraitment, SqlConnection, InventChangeState(DalvaFen.InventaireStates.Inventaire, this.Inventaire.NoInvent), null, this.Inventaire.Private));
                // The State change to Inventaire is sent only after every batch and the InvCritmod
                // rewrite, so the row reaches that state only when preparation has finished.
                this.Inventaire.State = DalvaFen.InventaireStates.Inventaire;

                // déclaration que la préparation d'inventaire est complétement terminée
                PreparationTraitment.Stats.CurrentNbMade = PreparationTraitment.Stats.CurrentNbToDo;
                // Forces a final write of 100, bypassing the throttle.
                this.BroadcastProgress(PreparationTraitment, SqlConnection, 100, true);
            }
            catch (Exception ex)
            {
                // On indique que l'inventaire est annulé s'il a été crée
                if (this.Inventaire.NoInvent != "")
                {
                    // Only an inventory that already has a number is marked Non_valide, in memory
                    // and by instruction; a new SQLDirectReader on the same connection is passed
                    // as the progress argument instead of PreparationTraitment.
                    this.Inventaire.State = DalvaFen.InventaireStates.Non_valide;
                    this.WriteInstructions.Invoke(this, new WriteInstructionsEventArgs(new SQLDirectReader(SqlConnection), SqlConnection, InventChangeState(DalvaFen.InventaireStates.Non_valide, this.Inventaire.NoInvent), null, this.Inventaire.Private));
                }
                else
                    this.Inventaire.HaveBeenModified = false;

                // SaveToDisk is false here, so this call writes nothing.
                this.BroadcastProgress(PreparationTraitment, SqlConnection, 100, false);

                // A CancelException ends the run without being rethrown; any other error is
                // wrapped in a translated message with the original as inner exception.
                if (!(ex is CancelException))
                    throw new Exception(LoadPack.Translate("Erreur lors de la préparation d'inventaire"), ex);
            }
            finally
            {
                // The connection taken from the pool is returned on every path.
                SqlPool.Delock(SqlConnection);
            }
        }

        /// <summary>
        /// Applies the UNION rows to the store's Datas. For example, stock 10 valued 80, 3 sold
        /// valued 24 (idquery 1) and 5 received valued 45 (idquery 2) give QSR 10 + 3 - 5 = 8 and
        /// ValeurStock 80 + 24 - 45 = 59. An article seen only in movements gets a new entry
        /// starting from zero.
        /// </summary>
        private void sqlReader3_DatasTraitment(PrepaData datas, SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string idquery = SqlDataResult.DataReader.GetString(0);
                string noArt = SqlDataResult.DataReader.GetString(1);
                InventData two;
                if (datas.Datas.ContainsKey(noArt))
                    two = datas.Datas[noArt];
                else
                {
                    two = new InventData();
                    datas.Datas.Add(noArt, two);
                }
                // An idquery outside 1 to 4 changes nothing, though the article still gets an
                // entry.
                switch (idquery)
                {
                    case "1":
                        two.QSR += SqlDataResult.DataReader.GetInt32(2);
                        two.ValeurStock += SqlDataResult.DataReader.GetDecimal(3);
                        break;
                    case "2":
                        two.QSR -= SqlDataResult.DataReader.GetInt32(2);
                        two.ValeurStock -= SqlDataResult.DataReader.GetDecimal(3);
                        break;
                    case "3":
                        two.QSR -= SqlDataResult.DataReader.GetInt32(2);
                        two.ValeurStock -= SqlDataResult.DataReader.GetDecimal(3);
                        break;
                    case "4":
                        two.QSR += SqlDataResult.DataReader.GetInt32(2);
                        two.ValeurStock += SqlDataResult.DataReader.GetDecimal(3);
                        break;
                }
            }
        }

        private void sqlReaderMonnaies_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string noMon = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                if (noMon != "")
                {
                    throw new UEG_Exception(33554600, new object[0]);
                }
                noMon = SqlDataResult.DataReader.GetString(0);
            }
            this.Inventaire.NoMonnaies = noMon;
        }

        /// <summary>
        /// Per-article running totals: QSR is the recomputed quantity, ValeurStock its matching
        /// value, PAMPStart the pamp read from article, and NoInventData the stored invarticle
        /// number.
        /// </summary>
        private class InventData
        {
            /// <summary>
            /// ValeurStock divided by QSR, e.g. 59 / 8 = 7.375; with QSR at 0 it returns PAMPStart
            /// instead of dividing, while a negative QSR is still divided.
            /// </summary>
            public decimal PAMP
            {
                get
                {
                    if (this.QSR == 0)
                    {
                        return this.PAMPStart;
                    }
                    return this.ValeurStock / this.QSR;
                }
            }
            public string NoInventData = "";
            public int QSR = 0;
            public decimal PAMPStart = 0m;
            public decimal ValeurStock = 0m;
        }

        /// <summary>
        /// Per-store state keyed by no_article: OldDatas from invarticle lines already stored,
        /// Datas from current articles and later movements.
        /// </summary>
        private class PrepaData
        {
            public Dictionary<string, InventData> OldDatas = new Dictionary<string, InventData>();
            public Dictionary<string, InventData> Datas = new Dictionary<string, InventData>();
        }
    }
}
