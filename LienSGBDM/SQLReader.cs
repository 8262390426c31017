/*
 * Runs one or more SQL queries as a progress-tracked Traitment. OnStartExecute adds a "waiting for
 * connection" step and one step per query. OnTraitment borrows a connection from ListeConnexions,
 * runs each query in order through TraitmentQuery, and hands the connection back in a finally
 * block. TraitmentQuery executes the command according to the query type and wraps the outcome in
 * a SQLReaderResult. It then raises DatasTraitment and DatasReady, marshalling DatasReady onto
 * _InvokeCtrl's thread when one is set. The running command is kept in a field so that OnCancel
 * can cancel it from another thread.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Net.Sockets;
using TemplateObjet;
using DesignProgress;
using static LienSGBDM.SGBDM;
using RepGestionSQL;
using DalvaFen;
using LoadResources;
using logger;

namespace LienSGBDM
{
    /// <summary>
    /// Réaliser un ou plsuieurs requête SQL sur une liaison SGBDM.
    /// Ce composant de type SQLReader.Traitment, peut apparaitre dans la progress liste des processus du Dialog ProgressLapse ou des ProgressWindow.
    /// </summary>
    public class SQLReader : Traitment, ISqlConnectionUser
    {
        /// <summary>
        /// Utilisé pour ReloadDefaultTitles quand on change la langue.
        /// </summary>
        private static string _DefaultMainTitle;
        /// <summary>
        /// Utilisé pour ReloadDefaultTitles quand on change la langue.
        /// Titre de l'étape 0 "Attente d'une connexion libre".
        /// </summary>
        private static string _CacheTitleStep0;
        /// <summary>
        /// Utilisé pour ReloadDefaultTitles quand on change la langue.
        /// Description de l'étape 0 "Attente d'une connexion libre".
        /// </summary>
        private static string _CacheDescStep0;
        /// <summary>
        /// Rebuilds the cached translated step titles from LoadPack, so steps created afterwards
        /// use the current language.
        /// </summary>
        public static void ReloadDefaultTitles()
        {
            _DefaultMainTitle = LoadPack.Translate("Collecte de données");
            _CacheTitleStep0 = LoadPack.Translate("Attente connexion");
            _CacheDescStep0 = LoadPack.Translate("Le programme attend une connexion de libre afin d'interroger le serveur de bases de données...");
        }
        /// <summary>
        /// Fills the caches before any instance's OnStartExecute reads _CacheTitleStep0 and
        /// _CacheDescStep0.
        /// </summary>
        static SQLReader()
        {
            ReloadDefaultTitles();
        }

        /// <summary>L'evenement qui se datend à chaque ExecuteReader(), ou ExecuteNonQuery(), avant _DataReady</summary>
        public event DataTraitmentEventHandler DatasTraitment = null;
        /// <summary>L'evenement qui se datend à chaque ExecuteReader, ou ExecuteNonQuery(), ou ExecuteScalar()</summary>
        public event DataReadyEventHandler DatasReady = null;
        /// <summary>Evénement appelé si OnTraitment est surchargé à chaque fin de traitement d'un requête avant (DataReady, et RawTraitement).</summary>
        public event RawTraitementEventHandler RawTraitement = null;

        /// <summary>
        /// Run in array order by OnTraitment, and each entry also gets its own progress step in
        /// OnStartExecute.
        /// </summary>
        private SQLQuery[] _Queries = null;
        /// <summary>
        /// Set only while TraitmentQuery is executing, and cleared in its finally; OnCancel reads
        /// it from the cancelling thread.
        /// </summary>
        private IDbCommand _cancelableCurrentDbCommand = null;

        #region Constructeurs

        /// <summary>Utilisé généralement dans le cas l'on veut faire des requête avec OnTraitment surchargé.</summary>
        public SQLReader() : base()
        {
            // An empty array rather than null, so the loops in OnStartExecute and OnTraitment
            // simply run zero times.
            _Queries = new SQLQuery[0];
        }

        public SQLReader(string SqlQuery) : base()
        {
            _Queries = new SQLQuery[1]{ new SQLQuery(0, SqlQuery) };
        }

        public SQLReader(TypeQuery QueryType, string SqlQuery) : base()
        {
            _Queries = new SQLQuery[1]{ new SQLQuery(0, QueryType, SqlQuery) };
        }

        /// <summary>
        /// Assignment replaces any handler already on the event rather than adding one.
        /// </summary>
        public SQLReader(string SqlQuery, DataReadyEventHandler DataReadyHandler) : this(SqlQuery)
        {
            DatasReady = DataReadyHandler;
        }

        public SQLReader(TypeQuery QueryType, string SqlQuery, DataReadyEventHandler DataReadyHandler) : this(QueryType, SqlQuery)
        {
            DatasReady = DataReadyHandler;
        }

        public SQLReader(string Title, string SqlQuery) : base()
        {
            _Title = Title;
            _Queries = new SQLQuery[1] { new SQLQuery(0, SqlQuery) };
        }

        public SQLReader(string Title, TypeQuery QueryType, string SqlQuery) : base()
        {
            _Title = Title;
            _Queries = new SQLQuery[1] { new SQLQuery(0, QueryType, SqlQuery) };
        }
        
        public SQLReader(string Title, string SqlQuery, DataReadyEventHandler DataReadyHandler) : this(Title, SqlQuery)
        {
            DatasReady = DataReadyHandler;
        }

        public SQLReader(string Title, TypeQuery QueryType, string SqlQuery, DataReadyEventHandler DataReadyHandler) : this(Title, QueryType, SqlQuery)
        {
            DatasReady = DataReadyHandler;
        }

        public SQLReader(string Title, SQLQuery Query) : base()
        {
            _Title = Title;
            _Queries = new SQLQuery[1] { Query };
        }

        public SQLReader(string Title, SQLQuery Query, DataReadyEventHandler DataReadyHandler) : this(Title, Query)
        {
            DatasReady = DataReadyHandler;
        }

        /// <summary>
        /// The array is stored by reference, unlike the Queries setter, which clones it.
        /// </summary>
        public SQLReader(string Title, SQLQuery[] Queries) : base()
        {
            _Title = Title;
            _Queries = Queries;
        }

        public SQLReader(string Title, SQLQuery[] Queries, DataReadyEventHandler DataReadyHandler) : this(Title, Queries)
        {
            DatasReady = DataReadyHandler;
        }

        public SQLReader(SQLQuery[] Queries) : base()
        {
            _Queries = Queries;
        }
        #endregion

        //** Traitment

        /// <summary>
        /// Appelée pour chaque fin de traitement de requête.
        /// Appele aussi l'evenement DatasTraitment(uniquement si le traitement n'a pas échouer)
        /// </summary>
        public void TraitmentQuery(SQLQuery Query) { TraitmentQuery(Query, false); }

        #region Exécution de la requête
        /// <summary>
        /// Runs on _InvokeCtrl's thread through Invoke; a handler exception is caught and kept in
        /// _InvokeErr rather than thrown back across Invoke, and a successful call resets it to
        /// null.
        /// </summary>
        private void _DataReady(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            Exception err = null;
            try
            {
                if (DatasReady != null) DatasReady(Reader, SqlDataResult);
            }
            catch (Exception ex) { err = ex; }
            _InvokeErr = err;
        }

        /// <summary>
        /// Appelée pour chaque fin de traitement de requête.
        /// Appele aussi l'evenement DatasTraitment(uniquement si le traitement n'a pas échouer)
        /// CutProgressWindow : coupe l'étape courante du 'ProgressWindow Animator' si besoin => ChangeStep(CurrentStepIndex+1)
        /// </summary>
        public void TraitmentQuery(SQLQuery Query, bool CutProgressWindow)
        {
            // Declared outside the try so the outer finally can dispose it on every path.
            IDbCommand cmd = null;
            try
            {
                // Each query step counts 3 units (ChangeToStep(..., 3)): one here, one after
                // execution and one after DatasTraitment.
                Stats.CurrentNbMade++;
                cmd = _Connection.CreateCommand();
                // 10800 seconds, that is 3 hours, before the provider abandons the command.
                cmd.CommandTimeout = 10800;
                cmd.CommandText = Query.Query;
                // Published before execution so OnCancel can call Cancel on it while
                // ExecuteReader, ExecuteNonQuery or ExecuteScalar is blocking.
                _cancelableCurrentDbCommand = cmd;
                RensarenLogs.logs.AddDebugMsg(Query.Query);
                SQLReaderResult sqlrr;
                // Query yields an open data reader, NonQuery the affected row count and Scalar a
                // single value; any other type throws ArgumentException, which the general catch
                // wraps.
                switch (Query.Type)
                {
                    case TypeQuery.Query:
                        sqlrr = new SQLReaderResult(Query, cmd.ExecuteReader());
                        break;
                    case TypeQuery.NonQuery:
                        sqlrr = new SQLReaderResult(Query, cmd.ExecuteNonQuery());
                        break;
                    case TypeQuery.Scalar:
                        sqlrr = new SQLReaderResult(Query, cmd.ExecuteScalar());
                        break;
                    default:
                        throw new ArgumentException();
                }

                // The inner try makes sure the data reader is closed even when CancelCheck or a
                // handler throws.
                try
                {
                    // Cancellation is checked between stages, so a cancelled run stops before the
                    // handlers are called.
                    CancelCheck();
                    Stats.CurrentNbMade++;
                    if (DatasTraitment != null) DatasTraitment(this, sqlrr);
                    Stats.CurrentNbMade++;

                    CancelCheck();

                    if (DatasReady != null)
                    {
                        // With no invoke control the handler runs on the worker thread, and its
                        // exceptions reach the general catch below.
                        if (_InvokeCtrl == null)
                        {
                            DatasReady(this, sqlrr);
                        }
                        else
                        {
                            // CutProgressWindow is true only for the last query; when no
                            // RawTraitement follows, the progress display is switched off before
                            // the data goes to the UI.
                            if (CutProgressWindow && RawTraitement == null)
                            {
                                // cut progress to next windows
                                _showProgress = false;
                            }

                            // If the control is already disposed, DatasReady is skipped without
                            // error.
                            if (_InvokeCtrl.IsDisposed == false)
                            {
                                WaitControlInvoke();
                                // Invoke is synchronous, so the reader stays open until the
                                // handler returns and only then does the finally close it.
                                _InvokeCtrl.Invoke(new DataReadyEventHandler(_DataReady), this, sqlrr);
                            }
                        }
                    }
                }
                finally
                {
                    // Only the Query type carries a DataReader; it is closed after the handlers so
                    // they can still read its rows.
                    if (sqlrr.DataReader != null) sqlrr.DataReader.Close();
                }
            }
            catch (CancelException ex)
            {
                // Rethrown as is so the general catch below does not wrap a cancellation as an
                // error.
                throw ex; //renvoyer l'exception à ExecuteReader() qui la traitera
            }
            catch (Exception ex)
            {
                // A provider error classified as a user cancel, such as one caused by OnCancel's
                // cm.Cancel, is not reported; control goes to CancelCheck or returns quietly.
                if (ex is DbException)
                    if (StringSQL.GetSqlCommonError((DbException)ex) == StringSQL.SqlCommonError.UserCancel)
                    {
                        // annulation de la requete.
                        CancelCheck();
                        return;
                    }

                // catch erreur socket
                CancelCheck();
                // A socket failure inside the exception gets an extra nested UEG_Exception layer
                // with its own code; the query text is passed along in both cases.
                if (ex.InnerException != null && ex.InnerException is SocketException)
                {
                    throw new UEG_Exception(new UEG_Exception(ex, 33554595, new object[0]), 16777231, new object[]{
                            Query.Query
                        });
                }
                else
                {
                    throw new UEG_Exception(ex, 16777231, new object[]{
                            Query.Query
                        });
                }
            }
            finally
            {
                // Cleared before disposal so a later OnCancel finds no command to cancel.
                _cancelableCurrentDbCommand = null;
                if (cmd != null) cmd.Dispose();
            }
            // Checked after each successful query, so a cancellation between queries stops the
            // loop in OnTraitment.
            CancelCheck();
        }
        #endregion

        /// <summary>
        /// Step 0 covers the wait in GetConnection; each query then advances one step, matching the
        /// 1 + N steps added by OnStartExecute.
        /// </summary>
        protected override void OnTraitment()
        {
            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade++;

            _Connection = ListeConnexions.GetConnection(this);

            try
            {
                // Called with the connection already held, so code running here can use
                // SQLConnection.
                base.OnTraitment();


                for (int i = 0; i < _Queries.Length; i++)
                {
                    Stats.ChangeToStep(Stats.CurrentStepIndex + 1, 3);
                    // The last query is flagged; with 3 queries, only i = 2 passes true.
                    TraitmentQuery(_Queries[i], (i == _Queries.Length - 1));
                }
                // Fires once after all queries, while the connection is still held.
                if (RawTraitement != null) RawTraitement(this);
            }
            finally
            {
                // Sits in finally so the connection goes back to the pool even on error or
                // cancellation.
                ListeConnexions.Delock(_Connection);
                _Connection = null;
            }
        }

        /// <summary>
        /// The getter returns a clone; the setter clones under _Verrou, refuses while Executing and
        /// accepts null.
        /// </summary>
        public SQLQuery[] Queries
        {
            get
            {
                return (SQLQuery[])AutoObject.StaticClone(_Queries);
            }
            set
            {
                lock (_Verrou)
                {
                    if (Executing) throw new Exception(LoadPack.Translate("Traitement en cours : impossible de changer les requêtes en cours d'exécution !"));
                    _Queries = value == null ? null : (SQLQuery[])AutoObject.StaticClone(value);
                }
            }
        }

        /// <summary>
        /// Replaces entry 0 in place, with no lock or execution check; at least one query must
        /// already exist.
        /// </summary>
        public void RawSetFirstQuery(string Query)
        {
            _Queries[0] = new SQLQuery(0, Query);
        }

        /// <summary>
        /// Steps are added only when none exist yet, so steps set up beforehand are kept. For
        /// example, 2 queries give 3 steps, indexes 0 to 2.
        /// </summary>
        protected override void OnStartExecute()
        {
            base.OnStartExecute();
            if (Stats.NbSteps < 1)
            {
                Stats.AddStep(new ProgressStep(_CacheTitleStep0, _CacheDescStep0, false));
                foreach (SQLQuery query in _Queries)
                {
                    Stats.AddStep(new ProgressStep(query.Title, query.Explain, false));
                }
            }
        }

        /// <summary>
        /// Copies the field into a local because TraitmentQuery may clear it at the same time;
        /// exceptions from Cancel are ignored so cancelling itself never throws.
        /// </summary>
        protected override void OnCancel()
        {
            base.OnCancel();
            try
            {
                IDbCommand cm = _cancelableCurrentDbCommand;
                if (cm != null) cm.Cancel();
            }
            catch
            {
            }
        }

        private IDbConnection _Connection = null;
        /// <summary>
        /// Non-null only while OnTraitment holds a borrowed connection.
        /// </summary>
        public IDbConnection SQLConnection
        {
            get
            {
                return _Connection;
            }
        }

        public delegate void DataReadyEventHandler(SQLReader Reader, SQLReaderResult SqlDataResult);
        public delegate void DataTraitmentEventHandler(SQLReader Reader, SQLReaderResult SqlDataResult);
        public delegate void RawTraitementEventHandler(SQLReader Reader);
    }
}
