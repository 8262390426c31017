/*
 * Pushes rows of one SQL table to a site as XML elements, with each subclass supplying the table,
 * the column map and any extra joins and filters. RenumberRevision first stamps unnumbered rows
 * (t_ipsrev = 0) with new revision numbers in batches. NextRevisionsToIds then lists row ids above
 * a given revision, grouped by revision, and CompletePushMessage fetches the mapped columns for
 * chosen ids and appends one element per row to the message. ComputeGetDataQuery builds query
 * templates for types 0, 1 and 2; callers take their templates from Site.GetPusherQuery by those
 * same type numbers and fill {0} with a revision or id list, {1} with the site number and {2} with
 * a row limit. The highest revision given out is kept in _MaxRevisionNumber and mirrored in the
 * internaldatas table.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Collections.Generic;
using NetworkLayer.Comm;
using System.Runtime.CompilerServices;
using LoadResources;
using logger;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;

namespace sydaZo.IPSIO.ipsPushers
{
    /// <summary>
    /// Subclasses must fill _Maps in their constructor: IPSMergeKey caches its value from it on
    /// first read, and the id queries and CompletePushMessage walk it in order.
    /// </summary>
    abstract class ipsPusher
    {
        /// <summary>
        /// Number of rows stamped per batch in RenumberRevision; the constructor replaces this
        /// initial 50.
        /// </summary>
        public readonly int LimitTip = 50;

        /// <summary>
        /// Lower-cased into the error that lists requested ids that were not found.
        /// </summary>
        public readonly string HumanName;

        public readonly string TableName = "";
        public readonly string ipsName = "";

        /// <summary>
        /// Highest revision number handed out so far, loaded from internaldatas and advanced by one
        /// for each stamped batch.
        /// </summary>
        private long _MaxRevisionNumber = 0L;
        public long MaxRevisionNumber { get { return _MaxRevisionNumber; } }

        /// <summary>
        /// While true, RenumberRevision re-reads the stored maximum at the start of each pass;
        /// ReloadMaxRevisionNumber sets it again.
        /// </summary>
        private bool _ReloadRevisionNumber = true;

        public bool PerformKeepOnly = true;

        public virtual string SQLPrimaryKey { get { return "no_" + TableName; } }
        /// <summary>
        /// Key that requested ids are matched against in type-1 queries, e.g. "t.no_si_modreg" for
        /// payments or the "(c.no_si_entcdecli || ...)" expression for order details.
        /// </summary>
        public virtual string IPSMergeKey
        {
            get
            {
                // An empty cache means not yet computed, and the result is then kept for the
                // object's life, so _Maps must be set before the first read.
                if (_CacheIPSMergeKey == "")
                {
                    if (_Maps != null)
                    {
                        foreach (ipsPusherMap e in _Maps)
                        {
                            // A map with SQL expressions gives its first expression; a plain map
                            // gives alias plus column, e.g. "t." and "url_source" give
                            // "t.url_source".
                            if (e.SqlFieldsName != null)
                                _CacheIPSMergeKey = e.SqlFieldsName[0];
                            else
                                _CacheIPSMergeKey = e.Alias + e.IPSName;
                            // Only the first map is considered.
                            break;
                        }
                    }
                    else if (TableAlias != "")
                        _CacheIPSMergeKey = TableAlias + ".no_" + TableName;
                    else
                        _CacheIPSMergeKey = "no_" + TableName;
                }
                return _CacheIPSMergeKey;
            }
        }

        public string ID { get { return ipsName; } }

        private string _CacheIPSMergeKey = "";

        /// <summary>
        /// Ties one XML child element to the SQL column or expressions that fill it.
        /// </summary>
        protected struct ipsPusherMap
        {
            public string Alias;
            public string IPSName;

            /// <summary>
            /// Null for a plain column; otherwise one or more SQL expressions, of which the first
            /// non-empty value is sent.
            /// </summary>
            public string[] SqlFieldsName;

            private ipsPusherMap(string ipsName, params string[] sqlField)
            {
                IPSName = ipsName;
                Alias = "";
                SqlFieldsName = sqlField;
                // For a plain column such as "t.qte_cde", the prefix up to and including the dot
                // ("t.") becomes Alias and "qte_cde" becomes the element name; a map given SQL
                // fields keeps IPSName whole and Alias empty.
                if (SqlFieldsName == null)
                {
                    int n = ipsName.IndexOf('.');
                    if (n >= 0)
                    {
                        Alias = ipsName.Substring(0, n + 1);
                        IPSName = ipsName.Substring(n + 1);
                    }
                }
            }

            /// <summary>
            /// Writes the map's part of the select list, so a map with n expressions uses n result
            /// columns, which CompletePushMessage must step over in the same order.
            /// </summary>
            public void CompleteStringBuilder(StringBuilder SB)
            {
                if (SqlFieldsName == null)
                {
                    SB.Append(Alias);
                    SB.Append(IPSName);
                }
                else
                {
                    bool first = true;
                    foreach (string e in SqlFieldsName)
                    {
                        if (first) first = false;
                        else SB.Append(", ");
                        SB.Append(e);
                    }
                }
            }

            public static ipsPusherMap Create(string ipsName)
            {
                // A null literal passed to the params parameter gives a null array, which marks a
                // plain column.
                return new ipsPusherMap(ipsName, null);
            }

            public static ipsPusherMap Create(string ipsName, params string[] sqlFields)
            {
                return new ipsPusherMap(ipsName, sqlFields);
            }
        }

        protected ipsPusher.ipsPusherMap[] _Maps = null;

        public readonly string TableAlias = "";

        /// <summary>
        /// The arguments replace the fields' initial values; Limit becomes the batch size for
        /// stamping revisions.
        /// </summary>
        public ipsPusher(string ipsName, string TableName, string Alias, int Limit, string HumanName)
        {
            LimitTip = Limit;
            this.ipsName = ipsName;
            this.TableName = TableName;
            TableAlias = Alias;
            this.HumanName = HumanName;
        }

        public void ReloadMaxRevisionNumber()
        {
            _ReloadRevisionNumber = true;
        }

        /// <summary>
        /// Loops until the table has no row with t_ipsrev = 0: each pass checks for such a row and,
        /// if one exists, stamps up to LimitTip of them with the stored maximum plus one.
        /// </summary>
        public void RenumberRevision(ProgressTraitment SearchTraitment, ReplicationDaemon ParentDaemon, IDbConnection SqlConnection)
        {
            TALDABEXDaemon.ActivityLogs aLog = ParentDaemon.ALogs;
            aLog.Enter(false, "Planification nouvelles révisions pour la table {0}", TableName);
            try
            {
                SQLDirectReader.DataTraitmentEventHandler traitmentHandler = null;
                bool cont = false;
                do
                {
                    if (_ReloadRevisionNumber)
                    {
                        ParentDaemon.ALogs.Enter(false, "Recherche du prochain n° de révision");
                        try
                        {
                            // The maximum is stored under IPS_REVMAX_ followed by the upper-cased
                            // table name.
                            SQLDirectReader SqlReader0 = new SQLDirectReader(SqlConnection, string.Format("SELECT data_value FROM internaldatas WHERE data_name = 'IPS_REVMAX_{0}'", TableName.ToUpper()));
                            SqlReader0.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
                            SqlReader0.Execute(SearchTraitment);
                            // No stored row yet: it is seeded from the table's highest t_ipsrev (0
                            // for an empty table) and then read back.
                            if (SqlReader0.ContextReturnData == null)
                            {
                                SQLDirectReader SqlReader2 = new SQLDirectReader(SqlConnection, string.Format("INSERT INTO internaldatas (data_name, data_value) VALUES ('IPS_REVMAX_{0}', (SELECT COALESCE(MAX(t_ipsrev), 0) FROM {1}))", TableName.ToUpper(), TableName));
                                SqlReader2.Execute(SearchTraitment);
                                SqlReader0 = new SQLDirectReader(SqlConnection, string.Format("SELECT data_value FROM internaldatas WHERE data_name = 'IPS_REVMAX_{0}'", TableName.ToUpper()));
                                SqlReader0.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
                                SqlReader0.Execute(SearchTraitment);
                                _MaxRevisionNumber = Convert.ToInt64(SqlReader0.ContextReturnData);
                            }
                            else
                            {
                                _MaxRevisionNumber = Convert.ToInt64(SqlReader0.ContextReturnData);
                            }
                        }
                        finally
                        {
                            ParentDaemon.ALogs.Exit();
                        }
                    }

                    // cont is captured by the handler, so it is reset before each check, which
                    // only asks whether any unnumbered row is left.
                    cont = false;
                    SQLDirectReader SqlReader1 = new SQLDirectReader(SqlConnection, string.Format("SELECT {0} FROM {2} WHERE t_ipsRev = 0 LIMIT 1", SQLPrimaryKey, TableAlias, TableName));
                    // The handler is built once and reused on every pass.
                    if (traitmentHandler == null) traitmentHandler = 
                    delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {
                                while (SqlDataResult.DataReader.Read()) cont = true;
                            };
                    SqlReader1.DatasTraitment += traitmentHandler;
                    SqlReader1.Execute(SearchTraitment);

                    if (cont)
                    {
                        // Every row of one batch gets the same new revision, e.g. stored maximum
                        // 41, LimitTip 50 and 120 unnumbered rows give revision 42, 43 and 44 to
                        // 50, 50 and 20 rows over three passes, and a fourth check finds none.
                        long maxnumdif = _MaxRevisionNumber + 1L;
                        ParentDaemon.ALogs.Enter(false, "Renumérotation", TableName);
                        try
                        {
                            // The table update and the stored maximum change in one transaction,
                            // so a failure rolls both back before the exception is rethrown.
                            new SQLDirectReader(SqlConnection, "BEGIN").Execute();
                            try
                            {
                                SQLDirectReader SqlReader3 = new SQLDirectReader(SqlConnection, new SQLQuery(1, string.Format("UPDATE {0} SET t_ipsrev = {1} WHERE {2} IN (SELECT {2} FROM {0} WHERE t_ipsRev = 0 LIMIT {3})", TableName, maxnumdif, SQLPrimaryKey, LimitTip)),
                                    new SQLQuery(2, string.Format("UPDATE internaldatas SET data_value = '{1}' WHERE data_name = 'IPS_REVMAX_{0}'", TableName.ToUpper(), maxnumdif)));
                                SqlReader3.Execute(SearchTraitment);

                                new SQLDirectReader(SqlConnection, "COMMIT").Execute();
                            }
                            catch
                            {
                                new SQLDirectReader(SqlConnection, "ROLLBACK").Execute();
                                throw;
                            }
                            // The in-memory maximum advances only after the commit succeeded.
                            _MaxRevisionNumber = maxnumdif;
                        }
                        finally
                        {
                            ParentDaemon.ALogs.Exit();
                        }
                    }
                } 
                while (cont);
            }
            finally
            {
                // Closes the log entry opened at the start of the method.
                ParentDaemon.ALogs.Exit();
            }
        }

        /// <summary>
        /// Reads (revision, id) pairs above Revision through the site's type-0 query, which is
        /// limited to 1001 rows, and adds each run of rows that share a revision to the result as
        /// one group.
        /// </summary>
        public virtual ipsRevisionsToDo NextRevisionsToIds(ProgressTraitment ConvertTraitment, IDbConnection SqlConnection, ipsSite Site, long Revision)
        {
            const int limit = 1001;

            ipsRevisionsToDo ids = new ipsRevisionsToDo();
            List<string> currentRevisionIds = new List<string>();

            long last_revision = 0;
            long current_revision = 0;
            SQLDirectReader SqlReader = new SQLDirectReader(SqlConnection, string.Format(Site.GetPusherQuery(this, 0), Revision, Site.NoSiSite, limit));
            SqlReader.DatasTraitment +=
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    int i = 0;
                    while (SqlDataResult.DataReader.Read())
                    {
                        current_revision = SqlDataResult.DataReader.GetInt64(0);

                        // 0 means no row has been read yet, so the first row starts the first
                        // group.
                        if (last_revision == 0) last_revision = current_revision;

                        // A change of revision closes the previous group, e.g. rows 5/A, 5/B, 6/C
                        // add revision 5 with A and B when C is read.
                        if (last_revision != current_revision)
                        {
                            ids.Add(last_revision, currentRevisionIds);
                            currentRevisionIds.Clear();
                            last_revision = current_revision;
                        }

                        currentRevisionIds.Add(SqlDataResult.DataReader.GetString(1));

                        ++i;
                    }

                    // The last group is added only when fewer than 1001 rows came back, since at
                    // the limit the final revision may have been cut short by LIMIT. With no rows
                    // at all, revision 0 is added with an empty list.
                    if (i < limit) ids.Add(current_revision, currentRevisionIds);

                };
            SqlReader.Execute(ConvertTraitment);
            return ids;
        }

        /// <summary>
        /// Créée la requête SQL pour récupérer les données en fonction d'une liste de séléction
        /// </summary>
        /// <param name="Revision">Révision à prendre en compte, mettre 0 zéro si sélection par id</param>
        /// <param name="Ids">Ensemble de Ids ou ''alias.ClefPrimaire' ou 'nom_clef'</param>
        public string GetDataQueryForIds(ipsSite Site, long Revision, IEnumerable<string> Ids)
        {
            string q;
            // Revision 0 picks query type 1, which matches Ids against IPSMergeKey; any other
            // revision picks type 2, which matches the primary key. A merge key starting with "(",
            // such as the order-detail expression, sends the ids through
            // StringSQL.GenerationINCote instead of GenerationIN.
            if (Revision == 0L)
            {
                q = Site.GetPusherQuery(this, 1);
                if (IPSMergeKey.StartsWith("(")) return string.Format(q, StringSQL.GenerationINCote(Ids), Site.NoSiSite);
                else return string.Format(q, StringSQL.GenerationIN(Ids), Site.NoSiSite);
            }
            else
            {
                q = Site.GetPusherQuery(this, 2);
                if (IPSMergeKey.StartsWith("(")) return string.Format(q, StringSQL.GenerationINCote(Ids), Site.NoSiSite);
                else return string.Format(q, StringSQL.GenerationIN(Ids), Site.NoSiSite);
            }
        }

        /// <summary>
        /// The base class adds no joins; overrides append LEFT JOINs after "FROM table AS t".
        /// </summary>
        protected virtual void ComputeAdditionalGetDataQueryJoins(StringBuilder StringToComplete, ipsSite Config)
        {
            // Rien pour cette classe
        }
        /// <summary>
        /// Returns true only when a condition was written, so that ComputeGetDataQuery puts " AND "
        /// before the type-specific condition.
        /// </summary>
        protected virtual bool ComputeAdditionalGetDataWhere(StringBuilder StringToComplete, ipsSite Config) { return false; }
        /// <summary>
        /// Writes the first column of id queries: true for a row to send as present, false or NULL
        /// for one to send as deleted; the base value true never marks a row deleted.
        /// </summary>
        protected virtual void DeleteDetector(StringBuilder StringToComplete, ipsSite Config)
        {
            StringToComplete.Append("true");
        }

        /// <param name="TypeQuery">0 pour recherche par tip, 1 pour recherche par Ids</param>
        public virtual string ComputeGetDataQuery(ipsSite Config, int TypeQuery)
        {
            // Example of type 0 for payments: "SELECT t.t_ipsrev, t.no_si_modreg FROM si_modreg AS
            // t <joins> WHERE <order filter> AND t.t_ipsrev > {0} ORDER BY t_ipsrev ASC LIMIT
            // {2}".
            StringBuilder SBGetData = new StringBuilder();
            SBGetData.Append("SELECT ");
            if (TypeQuery == 0)
            {
                // NextRevisionsToIds reads this column order: revision first, then the primary
                // key.
                SBGetData.Append("t.t_ipsrev, ");
                SBGetData.Append(TableAlias);
                SBGetData.Append(".");
                SBGetData.Append(SQLPrimaryKey);
            }
            else
            {
                // CompletePushMessage reads this column order: the deletion flag first, then the
                // columns of each map in _Maps order.
                DeleteDetector(SBGetData, Config);
                foreach (ipsPusherMap SPM in _Maps)
                {
                    SBGetData.Append(", ");
                    SPM.CompleteStringBuilder(SBGetData);
                }
            }
            SBGetData.Append(" FROM ");
            SBGetData.Append(TableName);
            SBGetData.Append(" AS t ");
            ComputeAdditionalGetDataQueryJoins(SBGetData, Config);
            SBGetData.Append(" WHERE ");
            if (ComputeAdditionalGetDataWhere(SBGetData, Config)) SBGetData.Append(" AND ");
            switch (TypeQuery)
            {
                case 0:
                    SBGetData.Append(TableAlias);
                    SBGetData.Append(".t_ipsrev > {0} ORDER BY t_ipsrev ASC LIMIT {2}");
                    break;
                case 1:
                    // Type 1 matches the merge key, which may be a computed expression, against
                    // the list put in {0}.
                    SBGetData.Append(IPSMergeKey);
                    SBGetData.Append(" IN ({0}) ");
                    break;
                case 2:
                    SBGetData.Append(TableAlias);
                    SBGetData.Append(".");
                    SBGetData.Append(SQLPrimaryKey);
                    SBGetData.Append(" IN ({0}) ");
                    break;
                default:
                    // Any type other than 0, 1 or 2 is rejected.
                    throw new ArgumentException();
            }

            return SBGetData.ToString();
        }

        /// <summary>
        /// Complète un message d'envoi pour une révision spécifique ou la totalité des user, produits, orders... Les ids spécifiques primes sur les révisions
        /// </summary>
        public virtual void CompletePushMessage(ProgressTraitment PushPreparationTraitment, IDbConnection SqlConnection, PushMessage Message, ipsSite Config, long Revision, params string[] SpecificIds)
        {
            // The message is switched to Revision before any row is appended to it.
            Message.ChangeRevision(Revision);
            List<string> UpdatedIds;
            CompletePushMessage(PushPreparationTraitment, SqlConnection, Message, Config, GetDataQueryForIds(Config, Revision, SpecificIds), Revision, out UpdatedIds);

            // For Revision 0, which means a request by ids, each requested id must come back as
            // the first mapped value of some row; ids that are missing are collected once each and
            // reported together.
            if (Revision == 0)
            {
                // The counts are compared first; duplicate ids in the request can make them differ
                // with nothing missing, so each id is then checked.
                if (SpecificIds.Length != UpdatedIds.Count)
                {
                    List<String> notFound = new List<string>();
                    foreach (string demandedId in SpecificIds)
                    {
                        if (!UpdatedIds.Contains(demandedId))
                            if (!notFound.Contains(demandedId)) notFound.Add(demandedId);
                    }
                    if (notFound.Count > 0)
                        throw new Exception(LoadPack.StringFormat("Les éléments de {0} suivants ont été demandés par le site mais restent introuvables ou inéligibles à l'envoi : {1}", HumanName.ToLower(), StringSQL.GenerationIN(notFound)));

                }
            }
        }

        /// <summary>
        /// Number of leading maps written for a row sent as deleted; 1 means only the first map,
        /// which holds the merge key.
        /// </summary>
        protected virtual int GetPKNb()
        {
            return 1;
        }
 
        /// <summary>
        /// Runs Query and appends one ipsName element per row with one child element per map,
        /// collecting the first map's value of each row sent as present into UpdatedIds.
        /// </summary>
        public virtual void CompletePushMessage(ProgressTraitment PushPreparationTraitment, IDbConnection SqlConnection, PushMessage Message, ipsSite Config, string Query, long revision, out List<string> UpdatedIds)
        {
            List<string> updatedIds = new List<string>();
            try
            {
                // Lecture
                SQLDirectReader SqlReader = new SQLDirectReader(SqlConnection, Query);
                SQLDirectReader.DataTraitmentEventHandler handler =
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    int c;
                    c = GetPKNb();
                    bool primaryKey;
                    object o;
                    string StringData;

                    while (SqlDataResult.DataReader.Read())
                    {

                        int i = 0;
                        // The flag is inverted: a false column means the row is deleted, and so does a
                        // null one (a row of a left-joined table, such as its publication, missing).
                        primaryKey = SqlDataResult.DataReader.IsDBNull(i) || !SqlDataResult.DataReader.GetBoolean(i);
                        i++;
                        // A request by ids (revision 0) for a row that reads as deleted aborts the
                        // whole message.
                        if (revision == 0 && primaryKey)
                            throw new MustNotPushException(TableName, SqlDataResult.DataReader.GetString(i));

                        Message.Append("<");
                        Message.Append(ipsName);
                        // A deleted row carries trash="1" and only its first GetPKNb() maps.
                        if (primaryKey) Message.Append(" trash=\"1\"");
                        Message.Append(">");

                        bool? first = true;

                        int j = 0;
                        foreach (ipsPusherMap SPM in _Maps)
                        {
                            j++;

                            Message.Append("<");
                            Message.Append(SPM.IPSName);
                            Message.Append(">");

                            StringData = null;

                            // i walks the columns: a plain map uses one, and a map with
                            // expressions uses one per expression even after a value is found,
                            // which keeps later maps on their own columns.
                            if (SPM.SqlFieldsName == null)
                            {
                                o = SqlDataResult.DataReader.GetValue(i);
                                if (o != null && !(o is DBNull))
                                {
                                    // Strings are trimmed, dates are taken as the provider's text,
                                    // and other values are formatted with the invariant culture
                                    // (e.g. 12.5, never 12,5); a NULL is sent as the text
                                    // (DBNULL).
                                    if (o is string) StringData = ((string)o).Trim();
                                    else if (o is DateTime) StringData = SqlDataResult.DataReader.GetString(i);
                                    else StringData = Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
                                    Message.Append(HttpUtility.HtmlEncode(StringData));
                                }
                                else Message.Append("(DBNULL)");
                                i++;
                            }
                            else
                            {
                                bool cont = true;

                                foreach (string CurrentIndex in SPM.SqlFieldsName)
                                {
                                    if (cont)
                                    {
                                        o = SqlDataResult.DataReader.GetValue(i);
                                        if (o != null && !(o is DBNull))
                                        {
                                            if (o is string) StringData = ((string)o).Trim();
                                            else if (o is DateTime) StringData = SqlDataResult.DataReader.GetString(i);
                                            else StringData = Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
                                            // The first non-null, non-empty value wins: NULL, then
                                            // "", then "X" gives "X", while "" then NULL gives an
                                            // empty element rather than (DBNULL).
                                            if (StringData != "") cont = false;
                                        }
                                    }
                                    ++i;
                                }

                                if (StringData != null) Message.Append(HttpUtility.HtmlEncode(StringData));
                                else Message.Append("(DBNULL)");
                            }
                            Message.Append("</");
                            Message.Append(SPM.IPSName);
                            Message.Append(">");
                            // For a deleted row with c = 1 the loop stops after the first map,
                            // before its value is recorded, so deleted rows never reach
                            // UpdatedIds.
                            if (primaryKey && j >= c)
                            {
                                break;
                            }


                            // Only the first map's value of each row is recorded.
                            if (first != null && first == true)
                            {
                                updatedIds.Add(StringData);
                                first = null;
                            }
                        }

                        Message.Append("</");
                        Message.Append(ipsName);
                        Message.Append(">");
                    }
                };
                SqlReader.DatasTraitment += handler;
                SqlReader.Execute(PushPreparationTraitment);
            }
            catch (Exception e)
            {
                // If the caught exception wraps a MustNotPushException raised in the handler, that
                // inner exception is rethrown so callers can catch it by its type.
                if (e.InnerException is MustNotPushException) throw e.InnerException;
                else throw;
            }

            UpdatedIds = updatedIds;
        }

        /// <summary>
        /// Raised when a row requested by id reads as deleted; Ref is that row's first mapped
        /// value.
        /// </summary>
        public class MustNotPushException : Exception
        {
            public MustNotPushException(string Table, string Ref)
                : base(LoadPack.StringFormat("Le site réclame l'enregistrement {0}/{1}, mais celui-ci ne doit pas y être présent !", Table, Ref)) { }
        }

    }
}
