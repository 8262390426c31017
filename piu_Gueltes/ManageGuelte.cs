/*
 * Holds one incentive plan (its label, date range, trigger type, gain type, XML filter and ordered
 * list of tiers) and turns it into database instructions, computed gains and a report. Loading
 * runs two queries on the plan and tier tables; one handler fills the fields according to each
 * query's UID. Saving and duplicating return an Instruction tree (the plan row plus one child per
 * tier) for the caller to execute. ComputeResult fills a per-call WorkEnv in a fixed order: store
 * and seller lists, then the shared WHERE condition, then trigger data (average basket or
 * objectives), then the grouped sales query, whose handler compares each row's base value with the
 * tiers. GetReportDataSet runs that computation and declares columns and levels whose count and
 * order decide the shape of the values later passed to AddData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VReport;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen;
using InfosReaders;
using Filters;
using LoadResources;
using Filters.Extractor;

namespace piu_Gueltes
{
    /// <summary>
    /// The plan fields are shared by every method below; only load, save and duplicate take the
    /// lock, so computing and reporting read the fields without it.
    /// </summary>
    public class ManageGuelte
    {
        /// <summary>
        /// An empty number marks a plan not yet stored: SavePlanGueltes then emits an insert
        /// instead of an update, and DuplicatePlanGueltes relies on this for its copy.
        /// </summary>
        private string _NoPlanGuelte = "";
        private string _LibellePlan;
        private DateTime _DateDebut;
        private DateTime _DateFin;
        private TypeDeclencheur _TypeDeclencheur;
        private TypeGain _TypeGain;
        /// <summary>
        /// GetGain keeps the last non-deleted tier whose threshold is reached, so the list order
        /// matters; loading fills it in ascending order of threshold.
        /// </summary>
        private List<Palier> _ListPaliers = new List<Palier>();
        /// <summary>
        /// Plan-level filter in XML form, handed to UserFilterComponent.XMLFilter when building the
        /// sales condition and when choosing which sellers or stores appear in the report.
        /// </summary>
        private string _FiltreXML = "";

        /// <summary>
        /// Lock object taken by LoadFromNoPlanGuelte, SavePlanGueltes and DuplicatePlanGueltes
        /// while they read or rebuild the plan fields.
        /// </summary>
        private readonly Object _Mutex = new Object();

        /// <summary>
        /// User settings given to report objects, to entity labels and to filters; GetReportDataSet
        /// passes this field to ComputeResult, whereas the public ComputeResult takes its own
        /// parameters.
        /// </summary>
        public readonly IParamsValues UserParams;

        /// <summary>
        /// State for one computation, created per call and passed to the reader handlers through
        /// ContextData, so two computations on the same plan do not share results, objectives or
        /// lists.
        /// </summary>
        private class WorkEnv
        {
            /// <summary>
            /// Chooses which column groups sales (store or seller) and whether the seller table is
            /// joined.
            /// </summary>
            private readonly BeneficiaireGueltes _Beneficiaire = BeneficiaireGueltes.Vendeur;

            /// <summary>
            /// Objective amounts keyed by store or seller number, filled by
            /// readObjectif_DatasTraitment.
            /// </summary>
            private Dictionary<string, decimal> _objectifs = new Dictionary<string, decimal>();

            /// <summary>
            /// Replaced by both callers with an instance whose detail flag comes from the options.
            /// </summary>
            public GuelteResults Results = new GuelteResults(false);
            public string ConditionQuery = "";
            /// <summary>
            /// Stays 0 unless the trigger is the average basket; a value of 0 makes the sales
            /// handler skip every row for that trigger.
            /// </summary>
            public decimal PanierMoyen = 0;

            public InfosMagasins Magasins = null;
            public InfosVendeurs Vendeurs = null;

            public WorkEnv(BeneficiaireGueltes beneficiaire)
            {
                _Beneficiaire = beneficiaire;
            }

            public BeneficiaireGueltes GetTypeBeneficiaire()
            {
                return _Beneficiaire;
            }

            /// <summary>
            /// Returns the grouping column using the aliases of GetBaseTables; any value other than
            /// the two handled falls back to the seller column.
            /// </summary>
            public string GetBeneficiaryFieldName()
            {
                switch (_Beneficiaire)
                {
                    case BeneficiaireGueltes.Magasin:
                        return "e.no_magasin";

                    case BeneficiaireGueltes.Vendeur:
                        return "d.no_vendeur";
                }

                return "d.no_vendeur";
            }

            /// <summary>
            /// Adds to the amount already stored for the entity: two rows of 100 and 50 for the
            /// same number give 150.
            /// </summary>
            public void SetObjectifs(string noEntite, decimal montantObj)
            {
                if (!_objectifs.ContainsKey(noEntite)) _objectifs.Add(noEntite, 0);
                _objectifs[noEntite] += montantObj;
            }

            /// <summary>
            /// An unknown entity yields 0, which the sales handler treats as "no objective" and so
            /// records no gain for it.
            /// </summary>
            public decimal GetObjectifs(string noEntite)
            {
                if (_objectifs.ContainsKey(noEntite)) return _objectifs[noEntite];
                else return 0;
            }
        }

        public ManageGuelte(IParamsValues userParams)
        {
            this.UserParams = userParams;
        }

        public string NoPlanGuelte
        {
            get { return _NoPlanGuelte; }
            set { _NoPlanGuelte = value; }
        }

        public string LibellePlan
        {
            get { return _LibellePlan; }
            set { _LibellePlan = value; }
        }

        public DateTime DateDebut
        {
            get { return _DateDebut; }
            set { _DateDebut = value; }
        }

        public DateTime DateFin
        {
            get { return _DateFin; }
            set { _DateFin = value; }
        }

        public TypeDeclencheur TypeDeclencheur
        {
            get { return _TypeDeclencheur; }
            set { _TypeDeclencheur = value; }
        }

        public TypeGain TypeGain
        {
            get { return _TypeGain; }
            set { _TypeGain = value; }
        }

        public List<Palier> ListPaliers
        {
            get { return _ListPaliers; }
            set { _ListPaliers = value; }
        }

        public string FiltreXML
        {
            get { return _FiltreXML; }
            set { _FiltreXML = value; }
        }

        /// <summary>
        /// Builds the label of a duplicated plan by bumping a trailing number in parentheses:
        /// "Promo (3)" gives "Promo (4)", "Promo" gives "Promo (2)", and "Promo (x)" gives "Promo
        /// (x) (2)" because the text inside is not a number.
        /// </summary>
        private String GetNewLibelle(String libelle)
        {
            string result = "";

            libelle = libelle.Trim();

            // All three tests are needed so that only a label ending with a parenthesised part is
            // split; a label with a parenthesis in the middle only gets " (2)" appended.
            if (libelle.Contains("(") && libelle.Contains(")") && libelle.EndsWith(")"))
            {
                // Splitting "Promo (3)" on both parentheses gives "Promo ", "3" and an empty last
                // part.
                string[] splt = libelle.Split(new char[2] { '(', ')' });

                int idx;
                // Only the text after the first opening parenthesis is tried, so "A (b) (3)" reads
                // "b", fails, and becomes "A (b) (3) (2)".
                if (int.TryParse(splt[1], out idx))
                {
                    idx++;

                    result = string.Format("{0} ({1})", splt[0].Trim(), idx.ToString());
                }
                else
                {
                    result = libelle + " (2)";
                }
            }
            else
            {
                result = libelle + " (2)";
            }

            return result;
        }

        /// <summary>
        /// Fills this plan from the database through getGueltes_DatasTraitment; a null or empty
        /// number throws ArgumentException before any query runs, and loaded tiers are appended to
        /// the current list, which is not cleared here.
        /// </summary>
        public void LoadFromNoPlanGuelte(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoPlanGuelte)
        {
            if (NoPlanGuelte == "" || NoPlanGuelte == null) throw new ArgumentException(LoadPack.Translate("Aucun plan de guelte n'a été précisé pour le chargement !"));

            lock (_Mutex)
            {
                // Single quotes are doubled so the number can sit inside a quoted SQL literal in
                // both queries.
                string noPlanSql = NoPlanGuelte.Replace("'", "''");

                // Load the general informations
                StringBuilder QueryParameters = new StringBuilder();
                QueryParameters.Append("SELECT p.no_planguelte AS p_no_planguelte, p.libelle AS p_libelle, p.datedebut AS p_datedebut, ");
                QueryParameters.Append("p.datefin AS p_datefin, p.filtre AS p_filtre, ");
                QueryParameters.Append("p.typedeclencheur AS p_typedeclencheur, p.typegain AS p_typegain ");
                QueryParameters.Append("FROM planguelte AS p ");
                QueryParameters.AppendFormat("WHERE p.no_planguelte = '{0}'", noPlanSql);

                StringBuilder QueryPaliers = new StringBuilder();
                QueryPaliers.Append("SELECT pg.no_palierguelte AS pg_no_palierguelte, pg.valeur AS pg_valeur, pg.gain AS pg_gain ");
                QueryPaliers.Append("FROM palierguelte AS pg ");
                QueryPaliers.AppendFormat("WHERE pg.no_planguelte = '{0}' ", noPlanSql);
                // Ascending threshold order is what lets GetGain keep the highest tier reached by
                // overwriting as it walks the list.
                QueryPaliers.Append("ORDER BY pg.valeur ASC");

                // The UIDs 0 and 1 given to the two queries are the values the handler switches on
                // to tell the plan row from the tier rows.
                SQLDirectReader getGueltes = new SQLDirectReader(SqlPool, new SQLQuery(0, QueryParameters.ToString()), new SQLQuery(1, QueryPaliers.ToString()));
                getGueltes.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getGueltes_DatasTraitment);
                getGueltes.Execute(LoadingTraitment);
            }
        }

        /// <summary>
        /// Called by the reader for each query result; UID 0 sets the plan fields and UID 1 appends
        /// tiers.
        /// </summary>
        private void getGueltes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            switch (SqlDataResult.Query.UID)
            {
                case 0:
                    #region Load datas for general informations
                    // With several matching rows the last one wins; with none, every field keeps
                    // its earlier value.
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Lets the running operation stop between rows when the user cancels it.
                        Reader.CancelCheck();

                        this._DateDebut = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("p_datedebut"));
                        this._DateFin = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("p_datefin"));
                        // GetString on these columns expects non-null values in the plan row.
                        this._FiltreXML = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_filtre"));
                        this._LibellePlan = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_libelle"));
                        this._NoPlanGuelte = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_no_planguelte"));
                        this._TypeDeclencheur = (TypeDeclencheur)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_typedeclencheur"));
                        this._TypeGain = (TypeGain)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_typegain"));
                    }
                    break;
                #endregion

                case 1:
                    #region Load datas for Paliers
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        // The threshold is read as an integer and passed to the constructor, while
                        // the gain is read as a decimal.
                        Palier pal = new Palier(SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("pg_valeur")));
                        pal.Gain = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pg_gain"));
                        pal.NoPalier = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("pg_no_palierguelte"));
                        _ListPaliers.Add(pal);
                    }
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// Builds the save instructions under the lock without executing them; the caller runs the
        /// returned tree.
        /// </summary>
        public Instruction SavePlanGueltes(ProgressTraitment Source)
        {
            lock (_Mutex) return SavePlanGueltes(this);
        }

        /// <summary>
        /// Builds, without running, the instructions that insert a copy of this plan with a new
        /// label, today as its start and the given end date; the copy keeps an empty plan number so
        /// it is inserted.
        /// </summary>
        public Instruction DuplicatePlanGueltes(ProgressTraitment Source, DateTime DateReconduction)
        {
            lock (_Mutex)
            {
                ManageGuelte dup = new ManageGuelte(this.UserParams);

                dup._DateDebut = DateTime.Now;
                dup._DateFin = DateReconduction;
                dup._FiltreXML = this._FiltreXML;
                dup._LibellePlan = GetNewLibelle(this._LibellePlan);
                dup._ListPaliers = new List<Palier>();
                // Deleted tiers are dropped, and each copy gets an empty tier number so the save
                // step inserts it instead of updating the original's row.
                foreach (Palier pal in this._ListPaliers)
                {
                    if (pal.Deleted) continue;
                    Palier copie = new Palier(pal.Valeur);
                    copie.Gain = pal.Gain;
                    copie.NoPalier = "";
                    dup._ListPaliers.Add(copie);
                }
                dup._TypeDeclencheur = this._TypeDeclencheur;
                dup._TypeGain = this._TypeGain;

                return SavePlanGueltes(dup);
            }
        }

        /// <summary>
        /// Returns a plan insert or update whose Instructions hold one child per tier: delete for
        /// tiers flagged deleted, insert for tiers without a number, update for the rest.
        /// </summary>
        public static Instruction SavePlanGueltes(ManageGuelte planGuelte)
        {
            Instruction result;
            string date = "";
            // An end date equal to 2000-01-01 is stored as the "%nil%" marker; every other date
            // goes through the SQL date formatter.
            if (planGuelte._DateFin == new DateTime(2000, 1, 1)) date = "%nil%";
            else date = StringSQL.FormatSQLDate(planGuelte._DateFin);

            // The label is saved in lower case, so a reloaded plan shows the lowered text.
            Field[] champsPG = new Field[6]{ new Field("libelle", planGuelte._LibellePlan.ToLower()),
                                new Field("datedebut", planGuelte._DateDebut),
                                new Field("datefin", date),
                                new Field("filtre", planGuelte._FiltreXML),
                                new Field("typedeclencheur", (int)planGuelte._TypeDeclencheur),
                                new Field("typegain", (int)planGuelte._TypeGain)};

            // The plan number decides insert or update for the parent row only; each tier makes
            // its own choice below.
            if (planGuelte._NoPlanGuelte == "") result = new InstructionInsert("planguelte", champsPG);
            else result = new InstructionUpdate("planguelte", champsPG, planGuelte._NoPlanGuelte);

            foreach (Palier pal in planGuelte._ListPaliers)
            {
                if (pal.Deleted)
                {
                    // A deleted tier is removed by its own number only; its threshold and gain are
                    // not written.
                    InstructionDelete del = new InstructionDelete("palierguelte", pal.NoPalier);
                    result.Instructions.Add(del);
                }
                else
                {
                    Field[] champsPal = new Field[3]{new Field("no_planguelte", planGuelte._NoPlanGuelte),
                                                new Field("valeur", pal.Valeur),
                                                new Field("gain", pal.Gain)};
                    if (pal.NoPalier == "") result.Instructions.Add(new InstructionInsert("palierguelte", champsPal));
                    else result.Instructions.Add(new InstructionUpdate("palierguelte", champsPal, pal.NoPalier));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a quarantine instruction for the plan row: the text "0" puts it in quarantine
        /// and any other value takes it out.
        /// </summary>
        public static Instruction DeletePlanGuelte(string NoPlanGuelte, string EtatQuarantaine)
        {
            TypeQuarantaine etatQuarantaine = TypeQuarantaine.Quarantaine;
            if (EtatQuarantaine != "0") etatQuarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("planguelte", NoPlanGuelte, etatQuarantaine);
        }

        /// <summary>
        /// Selects per sale line the beneficiary, line number, sale date as upper-cased text,
        /// summed quantity, turnover and margin; for example pvt 120, remise 20, pamp 30 and
        /// quantity 2 give ca 100 and marge 40.
        /// </summary>
        private string GetBaseSelect(WorkEnv workEnv)
        {
            StringBuilder qry = new StringBuilder();

            // Informations de la vente
            qry.AppendFormat("SELECT {0} AS no_benef, ", workEnv.GetBeneficiaryFieldName());
            qry.Append("d.no_ligvte AS no_ligvte, UPPER(e.date_vte) AS date_debit, ");
            qry.Append("SUM(d.qt_vte) AS d_qt_vte, SUM(d.pvt - d.remise) AS ca, SUM(d.pvt - d.remise - a.pamp * d.qt_vte) AS marge");

            return qry.ToString();
        }

        /// <summary>
        /// Must list the same non-aggregated columns as GetBaseSelect, so each result row is one
        /// sale line for one beneficiary on one date.
        /// </summary>
        private string GetGroupBy(WorkEnv workEnv)
        {
            StringBuilder qry = new StringBuilder();

            qry.Append(workEnv.GetBeneficiaryFieldName());
            qry.Append(",d.no_ligvte, e.date_vte ");

            return qry.ToString();
        }

        /// <summary>
        /// Returns an empty string for both beneficiary types as the code stands.
        /// </summary>
        private string GetSelectForObjectifMagasin(WorkEnv workEnv)
        {
            StringBuilder qry = new StringBuilder();

            switch (workEnv.GetTypeBeneficiaire())
            {
                case BeneficiaireGueltes.Magasin:
                    break;

                case BeneficiaireGueltes.Vendeur:
                    break;
            }

            return qry.ToString();
        }

        /// <summary>
        /// FROM clause shared by the sales query, the average-basket query and the filter
        /// component; the aliases d, l, e, a, c, m and v are those the other query parts and
        /// filters refer to.
        /// </summary>
        private string GetBaseTables(WorkEnv workEnv)
        {
            StringBuilder qry = new StringBuilder();

            qry.Append("detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) ");
            qry.Append("LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
            qry.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");
            qry.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
            qry.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");

            // The seller table is joined only when sellers are the beneficiaries.
            if (workEnv.GetTypeBeneficiaire() == BeneficiaireGueltes.Vendeur) qry.Append("LEFT JOIN vendeur AS v ON (d.no_vendeur = v.no_vendeur) ");

            return qry.ToString();
        }

        /// <summary>
        /// Builds the WHERE condition stored in WorkEnv.ConditionQuery: the plan's date range, then
        /// the user filter combined with AND when it produces any SQL.
        /// </summary>
        private string GetBaseCondition(ISqlConnectionsPool SqlPool, IParamsValues UserParams, string XMLForcedFilter, WorkEnv workEnv)
        {
            StringBuilder qry = new StringBuilder();

            // Par les dates
            if (_DateFin == new DateTime(1, 1, 1)) qry.AppendFormat("e.date_vte >= '{0}'", StringSQL.FormatSQLDate(_DateDebut));
            else qry.AppendFormat("e.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(_DateDebut), StringSQL.FormatSQLDate(_DateFin));

            // Par les XFiltres
            UserFilterComponent UFiltre = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
            // The filter component is given the same FROM clause as the sales query before it
            // builds its SQL.
            UFiltre.FilterQuery("FROM " + GetBaseTables(workEnv));
            // Sale date is marked as an impossible extraction for this filter, since the date
            // range is already set by the plan above.
            UFiltre.AddImpossibleExtraction(new string[] { "Date.Vte" });
            // The plan's own XML filter is set after construction; the forced filter was given to
            // the constructor.
            UFiltre.XMLFilter = _FiltreXML;

            // When the filter yields no SQL, only the date condition remains.
            if (UFiltre.SQLFilter != "")
            {
                qry.Append(" AND (");
                qry.Append(UFiltre.SQLFilter);
                qry.Append(")");
            }

            return qry.ToString();
        }

        /// <summary>
        /// Prepares trigger data in WorkEnv before the sales query runs; it must come after
        /// ConditionQuery is set because the average-basket query reuses that condition.
        /// </summary>
        private void LectureDeclencheur(WorkEnv workEnv, ProgressTraitment Source, ISqlConnectionsPool SqlPool)
        {
            switch (_TypeDeclencheur)
            {
                #region Pas d'objectif necessaire
                case TypeDeclencheur.NbArtPeriode:
                case TypeDeclencheur.NbArtVente:
                case TypeDeclencheur.CAPeriode:
                case TypeDeclencheur.CAVente:
                    break;
                #endregion

                #region Recuperation du panier moyen
                case TypeDeclencheur.PanierMoyen:
                    StringBuilder qry = new StringBuilder();
                    // This "average basket" divides total price by total quantity over the same
                    // tables and conditions as the sales query. For example, 300 over 6 items
                    // gives 50. With no sales or no quantity, the average is taken as 0.
                    qry.AppendFormat("SELECT SUM(d.pvt)/NULLIF(SUM(d.qt_vte), 0) FROM {0} WHERE {1}", GetBaseTables(workEnv), workEnv.ConditionQuery);

                    SQLDirectReader getPM = new SQLDirectReader(SqlPool, qry.ToString());
                    getPM.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
                    getPM.Execute(Source);
                    // A null or DBNull scalar (no rows, or zero quantity through NULLIF) becomes
                    // 0, which later disables the average-basket trigger.
                    workEnv.PanierMoyen = (getPM.ContextReturnData == null || getPM.ContextReturnData is DBNull) ? 0 : (decimal)getPM.ContextReturnData;
                    break;
                #endregion

                #region Recuperation des objectifs magasins
                // Store objectives are summed per store from the objectif table over the plan's
                // dates only; the user filter is not applied to this query.
                case TypeDeclencheur.PourcentObjMagasin:
                    StringBuilder qryJMag = new StringBuilder();
                    qryJMag.Append("SELECT o.no_magasin, SUM(ca_prev) FROM objectif AS o WHERE ");

                    // Same open-ended rule as GetBaseCondition: a default end date keeps every
                    // objective from the start date on.
                    if (_DateFin == new DateTime(1, 1, 1)) qryJMag.AppendFormat("o.date_vte >= '{0}'", StringSQL.FormatSQLDate(_DateDebut));
                    else qryJMag.AppendFormat("o.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(_DateDebut), StringSQL.FormatSQLDate(_DateFin));

                    qryJMag.Append(" GROUP BY o.no_magasin");

                    SQLDirectReader readObjectif = new SQLDirectReader(SqlPool, qryJMag.ToString());
                    // The WorkEnv travels as ContextData so the shared handler can store the
                    // amounts in it.
                    readObjectif.ContextData = workEnv;
                    readObjectif.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readObjectif_DatasTraitment);
                    readObjectif.Execute(Source);
                    break;
                #endregion

                #region Recuperation des objectifs vendeurs
                // Seller objectives come from a separate table but fill the same dictionary, keyed
                // by seller number.
                case TypeDeclencheur.PourcentObjVendeur:
                    StringBuilder qryJVend = new StringBuilder();
                    qryJVend.Append("SELECT o.no_vendeur, SUM(ca_prev) FROM objectifs_vendeur AS o WHERE ");

                    if (_DateFin == new DateTime(1, 1, 1)) qryJVend.AppendFormat("o.date_vte >= '{0}'", StringSQL.FormatSQLDate(_DateDebut));
                    else qryJVend.AppendFormat("o.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(_DateDebut), StringSQL.FormatSQLDate(_DateFin));

                    qryJVend.Append(" GROUP BY o.no_vendeur");

                    SQLDirectReader readObjectifVendeur = new SQLDirectReader(SqlPool, qryJVend.ToString());
                    readObjectifVendeur.ContextData = workEnv;
                    readObjectifVendeur.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readObjectif_DatasTraitment);
                    readObjectifVendeur.Execute(Source);
                    break;
                #endregion

                // Any trigger value not listed throws before the sales query is built.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared by both objective queries: column 0 is the entity number as text and column 1 the
        /// summed amount, added through SetObjectifs.
        /// </summary>
        private void readObjectif_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            WorkEnv workEnv = (WorkEnv)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                workEnv.SetObjectifs(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetDecimal(1));
            }
        }

        /// <summary>
        /// Entry point for callers that only need gains: creates a fresh WorkEnv for the options
        /// and runs the computation.
        /// </summary>
        public GuelteResults ComputeResult(ProgressTraitment Source, ISqlConnectionsPool SqlPool, IParamsValues UserParams,
                                           string XMLForcedFilter, ResultsGueltesOptions Options)
        {
            WorkEnv workEnv = new WorkEnv(Options.Beneficiaire);
            workEnv.Results = new GuelteResults(Options.Detailed);
            return ComputeResult(Source, SqlPool, UserParams, XMLForcedFilter, Options, workEnv);
        }

        /// <summary>
        /// Runs the computation on the given WorkEnv and returns its Results, which
        /// readVentes_DatasTraitment fills while the sales query executes.
        /// </summary>
        private GuelteResults ComputeResult(ProgressTraitment Source, ISqlConnectionsPool SqlPool, IParamsValues UserParams, 
                                            string XMLForcedFilter, ResultsGueltesOptions Options, WorkEnv workEnv)
        {
            // Stores are loaded first because the seller list is built with them, and the
            // objective triggers later reach a seller's store through it.
            workEnv.Magasins = InfosMagasin.CreateFromBase(Source, SqlPool, null);
            workEnv.Vendeurs = InfosVendeur.CreateFromBase(Source, SqlPool, workEnv.Magasins);

            // Condition de base pour les requêtes
            workEnv.ConditionQuery = GetBaseCondition(SqlPool, UserParams, XMLForcedFilter, workEnv);

            // Lecture des eventuels declencheur
            LectureDeclencheur(workEnv, Source, SqlPool);

            // Requêtes de bases qui sont communes à toutes les variantes
            SQLDirectReader getVentes = null;
            StringBuilder qryVentes = new StringBuilder();
            qryVentes.Append(GetBaseSelect(workEnv));
            qryVentes.AppendFormat(" FROM {0}", GetBaseTables(workEnv));
            qryVentes.AppendFormat(" WHERE {0}", workEnv.ConditionQuery);
            qryVentes.AppendFormat(" GROUP BY {0}", GetGroupBy(workEnv));

            // Only checks that the trigger is known; every known value uses the same sales query,
            // and an unknown one throws before any query runs.
            switch (_TypeDeclencheur)
            {
                #region Déclenchement par vente
                case TypeDeclencheur.NbArtVente:
                case TypeDeclencheur.CAVente:
                case TypeDeclencheur.PanierMoyen:
                    break;
                #endregion

                #region Déclenchement par période et objectif
                case TypeDeclencheur.NbArtPeriode:
                case TypeDeclencheur.CAPeriode:
                case TypeDeclencheur.PourcentObjVendeur:
                case TypeDeclencheur.PourcentObjMagasin:
                    break;
                #endregion

                default:
                    throw new NotSupportedException();
            }

            getVentes = new SQLDirectReader(SqlPool, qryVentes.ToString());
            // The handler reads this WorkEnv back from ContextData to reach the results,
            // objectives and average basket.
            getVentes.ContextData = workEnv;
            getVentes.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readVentes_DatasTraitment);
            getVentes.Execute(Source);

            return workEnv.Results;
        }

        /// <summary>
        /// For each grouped sale line, works out the base value for the trigger, asks GetGain for
        /// the tier reached and adds it to the beneficiary; per-sale triggers pass true to AddGain
        /// and period triggers pass false, then period triggers get a final gain per beneficiary.
        /// </summary>
        private void readVentes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            WorkEnv workEnv = (WorkEnv)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // Recupération des informations de base
                string no_benef = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_benef"));
                object no_ligvte = SqlDataResult.DataReader.GetValue(SqlDataResult.DataReader.GetOrdinal("no_ligvte"));
                // The date is read as upper-cased text, as the SELECT produces it, and parsed back
                // into a DateTime.
                DateTime dateDebit = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("date_debit")));
                int qt_marchandiseGueltee = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("d_qt_vte"));
                decimal CA_marchandiseGueltee = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ca"));
                decimal Marge_marchandiseGueltee = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("marge"));

                switch (_TypeDeclencheur)
                {
                    #region Déclenchement au CA TTC de la vente
                    // The line's turnover is both the value compared with the tiers and the base
                    // for a percentage-of-turnover reward.
                    case TypeDeclencheur.CAVente:
                        workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, CA_marchandiseGueltee, CA_marchandiseGueltee, Marge_marchandiseGueltee, false), true);
                        break;
                    #endregion

                    #region Déclenchement au nombre d'articles de la vente
                    // The summed quantity is compared with the tiers, while turnover and margin
                    // remain the reward bases.
                    case TypeDeclencheur.NbArtVente:
                        workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, qt_marchandiseGueltee, CA_marchandiseGueltee, Marge_marchandiseGueltee, false), true);
                        break;
                    #endregion

                    #region Déclenchement en % du panier moyen
                    // Base is turnover as a percentage of the average basket: a line of 75 against
                    // a basket of 50 gives 150; lines are skipped when the basket is 0 to avoid
                    // dividing by zero.
                    case TypeDeclencheur.PanierMoyen:
                        if (workEnv.PanierMoyen != 0) workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit,
                                                                CA_marchandiseGueltee * 100 / workEnv.PanierMoyen, CA_marchandiseGueltee,
                                                                Marge_marchandiseGueltee, false), true);
                        break;
                    #endregion

                    #region Déclenchement au CA TTC en période
                    case TypeDeclencheur.CAPeriode:
                        workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, CA_marchandiseGueltee, CA_marchandiseGueltee, Marge_marchandiseGueltee, false), false);
                        break;
                    #endregion

                    #region Déclenchement au nombre d'articles en période
                    case TypeDeclencheur.NbArtPeriode:
                        workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, qt_marchandiseGueltee, CA_marchandiseGueltee, Marge_marchandiseGueltee, false), false);
                        break;
                    #endregion

                    #region Déclenchement en % d'objectif
                    // Base is each line's turnover as a percentage of the store objective: 200
                    // against an objective of 1000 gives 20.
                    case TypeDeclencheur.PourcentObjMagasin:
                        switch (workEnv.GetTypeBeneficiaire())
                        {
                            case BeneficiaireGueltes.Magasin:
                                if (workEnv.GetObjectifs(no_benef) != 0)
                                {
                                    decimal baseTrue = CA_marchandiseGueltee * 100 / workEnv.GetObjectifs(no_benef);
                                    workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, baseTrue, CA_marchandiseGueltee,
                                                                            Marge_marchandiseGueltee, false), false);
                                }
                                break;

                            case BeneficiaireGueltes.Vendeur:
                                // A seller beneficiary is measured against the objective of the
                                // store linked to the seller; a seller without a store, or a store
                                // objective of 0, records nothing.
                                InfosMagasin m = workEnv.Vendeurs.GetByNo(no_benef).Magasin;
                                if (m != null && workEnv.GetObjectifs(m.NoMagasin) != 0)
                                {
                                    decimal baseTrue = CA_marchandiseGueltee * 100 / workEnv.GetObjectifs(m.NoMagasin);
                                    workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, baseTrue, CA_marchandiseGueltee,
                                                                            Marge_marchandiseGueltee, false), false);
                                }
                                break;

                            default:
                                throw new NotSupportedException();
                        }
                        break;

                    case TypeDeclencheur.PourcentObjVendeur:
                        switch (workEnv.GetTypeBeneficiaire())
                        {
                            case BeneficiaireGueltes.Vendeur:
                            case BeneficiaireGueltes.Magasin:
                                // Objectives are keyed by seller. A store's objective is the
                                // sum of the objectives of its sellers.
                                decimal objectif = workEnv.GetTypeBeneficiaire() == BeneficiaireGueltes.Magasin
                                    ? GetObjectifsVendeursDuMagasin(workEnv, no_benef) : workEnv.GetObjectifs(no_benef);
                                // A zero objective records no gain row, which also avoids dividing
                                // by zero.
                                if (objectif != 0)
                                {
                                    decimal baseTrue = CA_marchandiseGueltee * 100 / objectif;
                                    workEnv.Results.AddGain(no_benef, GetGain(no_ligvte, dateDebit, baseTrue, CA_marchandiseGueltee,
                                                                            Marge_marchandiseGueltee, false), false);
                                }
                                break;

                            default:
                                throw new NotSupportedException();
                        }
                        break;
                    #endregion

                    default:
                        throw new NotSupportedException();
                }
            }

            // Calcul des gains globaux
            switch (_TypeDeclencheur)
            {
                case TypeDeclencheur.NbArtPeriode:
                case TypeDeclencheur.CAPeriode:
                case TypeDeclencheur.PourcentObjVendeur:
                case TypeDeclencheur.PourcentObjMagasin:

                    foreach (string no_benef in workEnv.Results.GetNoBeneficiaires())
                        workEnv.Results.SetFinalGain(no_benef, GetGain("", DateTime.Now, workEnv.Results.GetBaseGains(no_benef),
                                workEnv.Results.GetTotalGainsCA(no_benef), workEnv.Results.GetTotalGainsMarge(no_benef), true));
                    break;
            }
        }

        /// <summary>
        /// Sums the seller objectives of every seller linked to the given store; sellers without a
        /// store are skipped, and a store with no matching sellers gets 0.
        /// </summary>
        private decimal GetObjectifsVendeursDuMagasin(WorkEnv workEnv, string noMagasin)
        {
            decimal total = 0;
            foreach (InfosVendeur v in workEnv.Vendeurs)
                if (v.Magasin != null && v.Magasin.NoMagasin == noMagasin) total += workEnv.GetObjectifs(v.NoVendeur);
            return total;
        }

        /// <summary>
        /// Builds one gain detail: walks the tiers, keeping the last non-deleted tier whose
        /// threshold is reached, then turns its gain into a reward according to the gain type.
        /// </summary>
        private GuelteResults.DetailGain GetGain(object no_ligvte, DateTime date, decimal valeur, decimal CAMarchandiseGueltee,
                                                 decimal MargeMarchandiseGueltee, bool final)
        {
            GuelteResults.DetailGain result = new GuelteResults.DetailGain();
            result.Date = date;
            result.no_ligvte = no_ligvte;
            result.Base = valeur;
            result.Recompense = 0;
            result.BaseRecompenseCA = CAMarchandiseGueltee;
            result.BaseRecompenseMarge = MargeMarchandiseGueltee;

            // With tiers 10→5 and 20→8, a value of 15 keeps 10 and 5, a value of 25 ends on 20 and
            // 8, and a value of 5 leaves the tier and gain fields unset.
            foreach (Palier pal in ListPaliers)
            {
                if (!pal.Deleted)
                {
                    // The overwrite picks the highest tier reached only if the list is in
                    // ascending order, as loading provides; tiers added in memory are not sorted
                    // here.
                    if (valeur >= pal.Valeur)
                    {
                        result.PalierAtteint = pal.Valeur;
                        result.Gain = pal.Gain;
                    }
                }
            }

            // For period triggers a non-final call only records the base values; the tier and
            // reward come from the final call made after all lines are read.
            if (!final)
            {
                switch (this.TypeDeclencheur)
                {
                    case TypeDeclencheur.NbArtPeriode:
                    case TypeDeclencheur.CAPeriode:
                    case TypeDeclencheur.PourcentObjVendeur:
                    case TypeDeclencheur.PourcentObjMagasin:
                        result.PalierAtteint = 0; // Pas de repoussement des valeurs au dessus
                        result.Gain = 0; // Le gain de base est forcément de 0 puisque
                        return result; // l'on ne peut pas déclencher un gain par vente

                    case TypeDeclencheur.NbArtVente:
                    case TypeDeclencheur.CAVente:
                    case TypeDeclencheur.PanierMoyen:
                        break;

                    default:
                        throw new NotSupportedException();
                }
            }

            // Fixed amounts and points use the tier gain as is; percentages apply it to the line's
            // base: a gain of 8 on turnover 500 gives 40, and on margin 150 gives 12.
            switch (this.TypeGain)
            {
                #region Type gain : Montant fixe
                case TypeGain.MontantFixe:
                case TypeGain.PointsFixe:
                    result.Recompense = result.Gain;
                    break;
                #endregion

                #region Type gain : Pourcentage du CA
                case TypeGain.PourcentCA:
                    result.Recompense = result.Gain * result.BaseRecompenseCA / 100;
                    break;
                #endregion

                #region Type gain : Pourcentage de la marge
                case TypeGain.PourcentMarge:
                    result.Recompense = result.Gain * result.BaseRecompenseMarge / 100;
                    break;
                #endregion

                default:
                    throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// Computes the gains on a fresh WorkEnv, declares the report's columns and levels, adds
        /// rows per seller or store, then consolidates and flattens the data.
        /// </summary>
        public VReport.ReportDatas.DataSet GetReportDataSet(ProgressTraitment Source, ISqlConnectionsPool SqlPool, string XMLForcedFilter, ResultsGueltesOptions Options)
        {
            WorkEnv workEnv = new WorkEnv(Options.Beneficiaire);
            workEnv.Results = new GuelteResults(Options.Detailed);
            GuelteResults results = ComputeResult(Source, SqlPool, UserParams, XMLForcedFilter, Options, workEnv);

            VReport.VReport report = new VReport.VReport(UserParams);

            // Définition des colonnes
            int parameterIdx = 0;
            VReport.Configuration.ColumnParameter paramCol = null;
            if (workEnv.Results.Detailed)
            {
                // Hidden column carrying "title" on summary rows; the date and trigger levels test
                // it to stay off those rows.
                VReport.Configuration.ColumnParameter paramShow = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{SHOW}", LoadPack.Translate("visible"), "", "", VReport.Constantes.ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant);
                paramShow.Visible = false;
                report.ColumnsDesc.Add(paramShow);

                paramCol = null;
                switch (_TypeDeclencheur)
                {
                    case TypeDeclencheur.CAPeriode:
                    case TypeDeclencheur.CAVente:
                        // Turnover triggers show the base as money summed across rows.
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{BASE}", LoadPack.Translate("C.A. TTC."), LoadPack.Translate("Chiffre d'affaire de la vente"), "", VReport.Constantes.ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Sum);
                        break;

                    case TypeDeclencheur.NbArtPeriode:
                    case TypeDeclencheur.NbArtVente:
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{QTY}", LoadPack.Translate("Qté."), LoadPack.Translate("Nombre de pièces vendues"), "", VReport.Constantes.ElementFieldType.Quantity, VReport.Constantes.VReportAgregatMode.Sum);
                        break;

                    case TypeDeclencheur.PanierMoyen:
                        // Average-basket percentages are averaged in totals; objective percentages
                        // below are summed.
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{BASE}", LoadPack.Translate("% pm."), LoadPack.Translate("Ecart en % avec le panier moyen"), "", VReport.Constantes.ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Average);
                        break;

                    case TypeDeclencheur.PourcentObjVendeur:
                    case TypeDeclencheur.PourcentObjMagasin:
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{BASE}", LoadPack.Translate("% obj."), LoadPack.Translate("% atteint de l'objectif"), "", VReport.Constantes.ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Sum);
                        break;

                    default:
                        throw new NotSupportedException();
                }

                report.ColumnsDesc.Add(paramCol);
                paramCol = null;

                // A {GI} column is added only for percentage gains, giving 4 detailed columns
                // instead of 3; the data fillers test this count to decide how many values to
                // pass.
                switch (_TypeGain)
                {
                    case TypeGain.MontantFixe:
                    case TypeGain.PointsFixe:
                        break;

                    case TypeGain.PourcentCA:
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{GI}", LoadPack.Translate("% C.A. gagné"), "", "", VReport.Constantes.ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Invariant);
                        break;

                    case TypeGain.PourcentMarge:
                        paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{GI}", LoadPack.Translate("% marge gagnée"), "", "", VReport.Constantes.ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Invariant);
                        break;

                    default:
                        throw new NotSupportedException();
                }

                if (paramCol != null) report.ColumnsDesc.Add(paramCol);
            }

            // The {GAIN} column is always present, as money for monetary gains and as a quantity
            // for points.
            switch (_TypeGain)
            {
                case TypeGain.PourcentCA:
                case TypeGain.PourcentMarge:
                case TypeGain.MontantFixe:
                    paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{GAIN}", LoadPack.Translate("Gains (monétaire)"), LoadPack.Translate("Gains numéraires accordés par le plan d'intéressement"), "", VReport.Constantes.ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Sum);
                    break;

                case TypeGain.PointsFixe:
                    paramCol = new VReport.Configuration.ColumnParameter(LoadPack.CurrentCulture, parameterIdx++, "{GAIN}", LoadPack.Translate("Points gagnés"), LoadPack.Translate("Gains de points accordés par le plan d'intéressement"), "", VReport.Constantes.ElementFieldType.Quantity, VReport.Constantes.VReportAgregatMode.Sum);
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Without detail this is the only column, so the count stays at 1 and the fillers add
            // one value per entity.
            report.ColumnsDesc.Add(paramCol);

            string parameterName = "";
            switch (Options.Beneficiaire)
            {
                case BeneficiaireGueltes.Vendeur:
                    parameterName = LoadPack.Translate("Vendeur");
                    break;

                case BeneficiaireGueltes.Magasin:
                    parameterName = LoadPack.Translate("Magasin");
                    break;

                default:
                    throw new NotSupportedException();
            }

            report.RefTitle = new LocalizableString();
            report.RefTitle[LoadPack.CurrentCulture] = parameterName;

            // Top level groups rows by beneficiary label, with a page break per entity when the
            // option asks for it.
            VReport.Configuration.LevelParameter paramLevel = new VReport.Configuration.LevelParameter(LoadPack.CurrentCulture, 0, "{VENDEUR}", parameterName, LoadPack.Translate("Bénéficiaire de l'intéressement"), "", VReport.Constantes.ElementFieldType.Texte);
            paramLevel.ShowCondition = new VReport.Configuration.ElementCondition();
            paramLevel.ShowCondition.IsActive = true;
            paramLevel.ShowCondition.Operator = VReport.Constantes.ConditionOperator.NotEqual;
            // The beneficiary level is shown for a beneficiary whose {QTY} column is not 0.
            paramLevel.ShowCondition.Operand1 = "{QTY}";
            paramLevel.ShowCondition.Operand2 = "0";
            // The page-break option comes straight from the caller's options.
            paramLevel.BreakPage = Options.UnePageParEntite;
            report.LevelsDesc.Add(paramLevel);

            // Detailed reports add a date level and a trigger level under each beneficiary.
            if (workEnv.Results.Detailed)
            {
                paramLevel = new VReport.Configuration.LevelParameter(LoadPack.CurrentCulture, 0, "{DATE}", LoadPack.Translate("Date de la vente"), "", "", VReport.Constantes.ElementFieldType.Date);
                paramLevel.ShowCondition = new VReport.Configuration.ElementCondition();
                paramLevel.ShowCondition.IsActive = true;
                paramLevel.ShowCondition.Operator = VReport.Constantes.ConditionOperator.NotEqual;
                // Date and trigger levels are shown only on sale rows, not on the "title" rows ({SHOW}).
                paramLevel.ShowCondition.Operand1 = "{SHOW}";
                paramLevel.ShowCondition.Operand2 = "title";
                report.LevelsDesc.Add(paramLevel);

                paramLevel = new VReport.Configuration.LevelParameter(LoadPack.CurrentCulture, parameterIdx++, "{LIB}", LoadPack.Translate("Déclencheur"), LoadPack.Translate("Vente ayant déclenchée l'intéressement"), "", VReport.Constantes.ElementFieldType.Texte);
                paramLevel.ShowCondition = new VReport.Configuration.ElementCondition();
                paramLevel.ShowCondition.IsActive = true;
                paramLevel.ShowCondition.Operator = VReport.Constantes.ConditionOperator.NotEqual;
                paramLevel.ShowCondition.Operand1 = "{SHOW}";
                paramLevel.ShowCondition.Operand2 = "title";
                // LibRequest maps each sale line number to a translated label built from ligvte
                // fields and the till of its entvte row, so the trigger level can show a label
                // instead of the raw number.
                paramLevel.LibRequest = string.Format("SELECT l.no_ligvte, '', CONCAT('{0}' :: varchar, CONCAT( (l.n_debit&16383) :: varchar, CONCAT('-' :: varchar, CONCAT(LPAD((l.n_debit>>14)::varchar, 5, '0'::char)::varchar, CONCAT(' {1}', e.caisse)::varchar )::varchar )::varchar )::varchar ) FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte)", LoadPack.Translate("Débit n°"), LoadPack.Translate("Caisse n°"));

                report.LevelsDesc.Add(paramLevel);
            }
            else paramLevel = null;

            report.SetName(LoadPack.CurrentCulture, LoadPack.StringFormat("Rapport du plan d'intéressement «{0}»", this._LibellePlan));
            // Shows the grand total and subtotals; ExtendedDouble is set on every report,
            // regardless of detail.
            report.Options = VReport.Constantes.ReportOptions.AfficheTotal | VReport.Constantes.ReportOptions.AfficheSousTotaux | VReport.Constantes.ReportOptions.ExtendedDouble;

            VReport.ReportDatas.DataSet donnees = new VReport.ReportDatas.DataSet(Source, SqlPool, report, LoadPack.CurrentCulture);

            // Each filler reads the column count of the report declared above, so the column
            // declarations must be complete before this point.
            switch (workEnv.GetTypeBeneficiaire())
            {
                case BeneficiaireGueltes.Vendeur:
                    GetReportDataSetForVendeurs(Source, SqlPool, XMLForcedFilter, workEnv, results, donnees);
                    break;

                case BeneficiaireGueltes.Magasin:
                    GetReportDataSetForMagasins(Source, SqlPool, XMLForcedFilter, workEnv, results, donnees);
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Consolidation and flattening run once, after every row has been added.
            donnees.ConsolidateData(Source, UserParams, SqlPool);
            donnees.Linearize(Source);

            return donnees;
        }

        #region Methods for light object (due to memory issues in report objects)
        /// <summary>
        /// Converts a base to the type of its report column: turnover stays decimal, counts become
        /// integers (rounded by Convert.ToInt32), and percentages are divided by 100, so 150
        /// becomes 1.5.
        /// </summary>
        private object HarmonizeBase(decimal baseGain)
        {
            switch (_TypeDeclencheur)
            {
                case TypeDeclencheur.CAPeriode:
                case TypeDeclencheur.CAVente:
                    return baseGain;

                case TypeDeclencheur.NbArtPeriode:
                case TypeDeclencheur.NbArtVente:
                    return Convert.ToInt32(baseGain);

                case TypeDeclencheur.PanierMoyen:
                case TypeDeclencheur.PourcentObjVendeur:
                case TypeDeclencheur.PourcentObjMagasin:
                    return baseGain / 100;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// gain_numeraire true means the value is the reward itself; false means a tier percentage,
        /// divided by 100 for percentage gains (8 becomes 0.08), while points are rounded to an
        /// integer in both cases.
        /// </summary>
        private object HarmonizeGain(decimal gain, bool gain_numeraire)
        {
            switch (_TypeGain)
            {
                case TypeGain.MontantFixe:
                    return gain;

                case TypeGain.PointsFixe:
                    return Convert.ToInt32(gain);

                case TypeGain.PourcentCA:
                case TypeGain.PourcentMarge:
                    if (gain_numeraire) return gain;
                    else return gain / 100;

                default:
                    throw new NotSupportedException();
            }
        }
        #endregion

        /// <summary>
        /// Adds report rows for the sellers returned by a filtered seller query; each accepted
        /// seller gets a title row (period triggers only) and one row per gain detail, or a single
        /// total row when the report is not detailed.
        /// </summary>
        private void GetReportDataSetForVendeurs(ProgressTraitment Source, ISqlConnectionsPool SqlPool, string XMLForcedFilter,
                    WorkEnv workEnv, GuelteResults results, VReport.ReportDatas.DataSet donnees)
        {
            string query = "SELECT v.no_vendeur FROM vendeur AS v LEFT JOIN magasin AS m ON (m.no_magasin = v.no_magasin)";

            UserFilterComponent uFilter = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
            uFilter.FilterQuery(query);
            uFilter.XMLFilter = _FiltreXML;

            if (uFilter.SQLFilter != "")
            {
                // Sellers without a store are kept even when the filter excludes them; the
                // quarantine clause is added only when the filter produces SQL.
                query += " WHERE (" + uFilter.SQLFilter + " OR v.no_magasin is null)";

                // Quarantine No keeps non-quarantined sellers, Only keeps quarantined ones, and
                // any other state adds no clause.
                switch (uFilter.RAWFilter.QuarantineMethod)
                {
                    case Filters.Extractor.Filters.QuarantineState.No:
                        query += " AND v.quarantaine = 0";
                        break;

                    case Filters.Extractor.Filters.QuarantineState.Only:
                        query += " AND v.quarantaine <> 0";
                        break;
                }
            }

            List<string> getNoVendeurOK = new List<string>();
            SQLDirectReader getVendeursOK = new SQLDirectReader(SqlPool, query);
            getVendeursOK.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoVendeurOK_DatasTraitment);
            // The list is handed to the handler through ContextReturnData and filled when Execute
            // runs.
            getVendeursOK.ContextReturnData = getNoVendeurOK;
            getVendeursOK.Execute(Source);

            // Rows follow the order of the seller list loaded in ComputeResult, not the order of
            // the query.
            foreach (InfosVendeur vendeur in workEnv.Vendeurs)
            {
                if (getNoVendeurOK.Contains(vendeur.NoVendeur))
                {
                    // More than 2 columns means a detailed report (3 or 4 columns); exactly 4
                    // means the {GI} column exists, so each detail row gets an extra value for it.
                    if (donnees.Report.ColumnsDesc.Count > 2)
                    {
                        bool isExtendDouble = (donnees.Report.ColumnsDesc.Count == 4);

                        switch (_TypeDeclencheur)
                        {
                            case TypeDeclencheur.NbArtPeriode:
                            case TypeDeclencheur.CAPeriode:
                            case TypeDeclencheur.PourcentObjVendeur:
                            case TypeDeclencheur.PourcentObjMagasin:
                                // The title row puts "title" in {SHOW}, null in the base (and
                                // {GI}) position, and the seller's final gain as a monetary value.
                                if (isExtendDouble)
                                    donnees.AddData(vendeur.ToString(UserParams), DateTime.Now, 0, "title", null, null, HarmonizeGain(results.GetGain(vendeur.NoVendeur).Gain, true));
                                else
                                    donnees.AddData(vendeur.ToString(UserParams), DateTime.Now, 0, "title", null, HarmonizeGain(results.GetGain(vendeur.NoVendeur).Gain, true));
                                break;

                            case TypeDeclencheur.NbArtVente:
                            case TypeDeclencheur.CAVente:
                            case TypeDeclencheur.PanierMoyen:
                                break;

                            default:
                                throw new NotSupportedException();
                        }

                        // Each detail row carries the sale date and line number for the levels,
                        // then the harmonized base, tier percentage when present, and reward.
                        foreach (GuelteResults.DetailGain ligne in results.GetDetailGainsFor(vendeur.NoVendeur))
                        {
                            if (isExtendDouble)
                                donnees.AddData(vendeur.ToString(UserParams), ligne.Date, ligne.no_ligvte, "",
                                        HarmonizeBase(ligne.Base), HarmonizeGain(ligne.Gain, false), HarmonizeGain(ligne.Recompense, true));
                            else
                                donnees.AddData(vendeur.ToString(UserParams), ligne.Date, ligne.no_ligvte, "",
                                        HarmonizeBase(ligne.Base), HarmonizeGain(ligne.Recompense, true));
                        }
                    }
                    else donnees.AddData(vendeur.ToString(UserParams), HarmonizeGain(results.GetGain(vendeur.NoVendeur).Gain, true));
                }
            }
        }

        /// <summary>
        /// Appends column 0 of each row to the list passed through ContextReturnData.
        /// </summary>
        private void getNoVendeurOK_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<string> result = (List<string>)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                result.Add(SqlDataResult.DataReader.GetString(0));
            }
        }

        /// <summary>
        /// Same as the seller version for stores, except that the filter has no clause for rows
        /// without a store and no quarantine clause.
        /// </summary>
        private void GetReportDataSetForMagasins(ProgressTraitment Source, ISqlConnectionsPool SqlPool, string XMLForcedFilter,
            WorkEnv workEnv, GuelteResults results, VReport.ReportDatas.DataSet donnees)
        {
            string query = "SELECT m.no_magasin FROM magasin AS m ";

            UserFilterComponent uFilter = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
            uFilter.FilterQuery(query);
            uFilter.XMLFilter = _FiltreXML;

            if (uFilter.SQLFilter != "")
            {
                // The filter's SQL is appended after WHERE without parentheses, unlike the seller
                // query.
                query += " WHERE " + uFilter.SQLFilter;
            }

            List<string> getNoMagasinOK = new List<string>();
            SQLDirectReader getMagasinOK = new SQLDirectReader(SqlPool, query);
            getMagasinOK.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoMagasinOK_DatasTraitment);
            getMagasinOK.ContextReturnData = getNoMagasinOK;
            getMagasinOK.Execute(Source);

            // Rows follow the order of the store list loaded in ComputeResult; only stores
            // returned by the filtered query get rows.
            foreach (InfosMagasin magasin in workEnv.Magasins)
            {
                if (getNoMagasinOK.Contains(magasin.NoMagasin))
                {
                    if (donnees.Report.ColumnsDesc.Count > 2)
                    {
                        // Same rule as for sellers: exactly 4 columns means the {GI} column is
                        // present.
                        bool isExtendDouble = (donnees.Report.ColumnsDesc.Count == 4);

                        switch (_TypeDeclencheur)
                        {
                            case TypeDeclencheur.NbArtPeriode:
                            case TypeDeclencheur.CAPeriode:
                            case TypeDeclencheur.PourcentObjVendeur:
                            case TypeDeclencheur.PourcentObjMagasin:
                                // Title row per store for period triggers, carrying the store's
                                // final gain as a monetary value.
                                if (isExtendDouble)
                                    donnees.AddData(magasin.ToString(UserParams), DateTime.Now, 0, "title", null, null, HarmonizeGain(results.GetGain(magasin.NoMagasin).Gain, true));
                                else
                                    donnees.AddData(magasin.ToString(UserParams), DateTime.Now, 0, "title", null, HarmonizeGain(results.GetGain(magasin.NoMagasin).Gain, true));

                                break;

                            case TypeDeclencheur.NbArtVente:
                            case TypeDeclencheur.CAVente:
                            case TypeDeclencheur.PanierMoyen:
                                break;

                            default:
                                throw new NotSupportedException();
                        }

                        foreach (GuelteResults.DetailGain ligne in results.GetDetailGainsFor(magasin.NoMagasin))
                        {
                            if (isExtendDouble)
                                donnees.AddData(magasin.ToString(UserParams), ligne.Date, ligne.no_ligvte, "",
                                        HarmonizeBase(ligne.Base), HarmonizeGain(ligne.Gain, false), HarmonizeGain(ligne.Recompense, true));
                            else
                                donnees.AddData(magasin.ToString(UserParams), ligne.Date, ligne.no_ligvte, "",
                                        HarmonizeBase(ligne.Base), HarmonizeGain(ligne.Recompense, true));
                        }
                    }
                    else donnees.AddData(magasin.ToString(UserParams), HarmonizeGain(results.GetGain(magasin.NoMagasin).Gain, true));
                }
            }
        }

        /// <summary>
        /// Appends column 0 of each row to the list passed through ContextReturnData.
        /// </summary>
        private void getNoMagasinOK_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<string> result = (List<string>)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                result.Add(SqlDataResult.DataReader.GetString(0));
            }
        }
    }
}
