using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Net.Sockets;
using TemplateObjet;
using DalvaFen;
using logger;
using LoadResources;

namespace RepGestionSQL
{
    /// <summary>
    /// Class liant un traitement de traçage de données et une connexion sql, permettant par application de query de générée des retours
    /// dynamiquement grace a des evenements
    /// </summary>
    public class SQLDirectReader : ProgressTraitment, ISqlConnectionUser
    {
        /// <summary>
        /// Only stored here; nothing in this class reads the flag.
        /// </summary>
        public bool TryToDoNotPreloadReader { get { return _TryToDoNotPreloadReader; } set { _TryToDoNotPreloadReader = value; } }
        bool _TryToDoNotPreloadReader = false;

        /// <summary>
        /// Récupère des données proxy pour la conversion de la propriété ContextData pour les query
        /// </summary>
        public object[] ContextDatas
        {
            get
            {
                // Throws InvalidCastException if ContextData holds something other than an object
                // array; Execute stores its params array there, which always passes the cast.
                return (object[])ContextData;
            }
        }
        /// <summary>
        /// Récupère des données proxy pour la conversion de la propriété ContextData pour les query
        /// </summary>
        public object[] ContextReturnDatas
        {
            get
            {
                return (object[])ContextReturnData;
            }
        }

        IDbConnection _CurrentSqlConnection = null;
        IDbCommand _CancelableCurrentDbCommand = null;
        public IDbConnection SQLConnection { get { return _CurrentSqlConnection; } }

        /// <summary>
        /// Lieur de gestion SQL
        /// </summary>
        readonly ISqlConnectionsPool _Lieur = null;
        /// <summary>
        /// Connexion directe
        /// </summary>
        readonly IDbConnection _DirectConnection = null;

        SQLQuery[] _Queries = null;
        /// <summary>
        /// Titre du traitement
        /// </summary>
        string _Title = "";

        /// <summary>
        /// Durée maximal d'execution d'une requette
        /// </summary>
        int _QueryTimeOut = 0;
        /// <summary>
        /// Durée maximal d'execution d'une requette
        /// </summary>
        public int QueryTimeOut
        {
            get
            {
                return _QueryTimeOut;
            }
            set
            {
                /// si la valeur est supérieure a 20 minutes il y a un chance que se soit le résultat d'un débordement
                /// et que l'utilisateur ai entré ou non une valeur de temps  d'éxécution de requette
                if (value > 20 * 60 * 1000)
                    _QueryTimeOut = 0;
                else
                    _QueryTimeOut = value;
            }
        }

        public delegate void DataReadyEventHandler(SQLDirectReader Reader, SQLReaderResult SqlDataResult);

        /// <summary>
        /// Donnees retournees par le serveur et pret a etre traitees
        /// </summary>
        public event DataTraitmentEventHandler DatasTraitment;
        public delegate void DataTraitmentEventHandler(SQLDirectReader Reader, SQLReaderResult SqlDataResult);

        /// <summary>
        /// Traitement a effectuer en fontion du type de retour parametres
        /// </summary>
        public event RawTraitementEventHandler RawTraitement;
        public delegate void RawTraitementEventHandler(SQLDirectReader Reader);

        public class BeforeSQLExecuteEventArgs
        {
            public readonly SQLQuery Query;
            /// <summary>
            /// 10800 is only a default. TraitmentQuery and CreateCommand overwrite it with
            /// QueryTimeOut before raising the event, so handlers see the current timeout.
            /// </summary>
            public int CommandTimeout = 10800;
            public bool CancelExecution = false;

            internal BeforeSQLExecuteEventArgs(SQLQuery query)
            {
                Query = query;
            }
        }

        /// <summary>
        /// Event déclenché juste avant l'execution d'une requette
        /// </summary>
        public event BeforeSQLExecuteEventHandler BeforeSQLExecute;
        public delegate void BeforeSQLExecuteEventHandler(SQLDirectReader Reader, BeforeSQLExecuteEventArgs Args);

        #region Gestion des instances

        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink)
        {
            _DirectConnection = SQLLink;
            _Queries = new SQLQuery[0];
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, string SqlQuery)
        {
            _DirectConnection = SQLLink;
            _Queries = new SQLQuery[] { new SQLQuery(0, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, TypeQuery QueryType, string SqlQuery)
        {
            _DirectConnection = SQLLink;
            _Queries = new SQLQuery[] { new SQLQuery(0, QueryType, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, string Title, string SqlQuery)
        {
            _DirectConnection = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { new SQLQuery(0, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, string Title, TypeQuery QueryType, string SqlQuery)
        {
            _DirectConnection = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { new SQLQuery(0, QueryType, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, string Title, SQLQuery Query)
        {
            _DirectConnection = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { Query };
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, string Title, SQLQuery[] Queries)
        {
            _DirectConnection = SQLLink; _Title = Title;
            _Queries = Queries;
        }
        /// <summary>
        /// Constructeur pour un serveur sur lequel on ne fera la requete que sur connexion directe
        /// </summary>
        public SQLDirectReader(IDbConnection SQLLink, params SQLQuery[] Queries)
        {
            _DirectConnection = SQLLink;
            _Queries = Queries;
        }

        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink)
        {
            _Lieur = SQLLink;
            _Queries = new SQLQuery[0];
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, string SqlQuery)
        {
            _Lieur = SQLLink;
            _Queries = new SQLQuery[] { new SQLQuery(0, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, TypeQuery QueryType, string SqlQuery)
        {
            _Lieur = SQLLink;
            _Queries = new SQLQuery[] { new SQLQuery(0, QueryType, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, string Title, string SqlQuery)
        {
            _Lieur = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { new SQLQuery(0, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, string Title, TypeQuery QueryType, string SqlQuery)
        {
            _Lieur = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { new SQLQuery(0, QueryType, SqlQuery) };
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, string Title, SQLQuery Query)
        {
            _Lieur = SQLLink; _Title = Title;
            _Queries = new SQLQuery[] { Query };
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, string Title, SQLQuery[] Queries)
        {
            _Lieur = SQLLink; _Title = Title;
            _Queries = Queries;
        }
        /// <summary>
        /// Constructeur pour accerder a un serveur soit via la connexion directe soit par le Pooling de connexion automatisé
        /// </summary>
        public SQLDirectReader(ISqlConnectionsPool SQLLink, params SQLQuery[] Queries)
        {
            _Lieur = SQLLink;
            _Queries = Queries;
        }
        #endregion

        #region Fonctions utilitaires statiques

        /// <summary>
        /// Execute une requete retournant un résultat scalaire
        /// </summary>
        /// <param name="sqlPool">pool de connexion sql</param>
        /// <param name="query">requete a être executée</param>
        /// <param name="traitment">ProgressTraitment pour la prise en compte du temps de traitement</param>
        /// <returns>Resultat de la requete</returns>
        public static object Scalar(ProgressTraitment traitment, ISqlConnectionsPool sqlPool, string query)
        {
            SQLDirectReader reader;
            object value = null;

            reader = new SQLDirectReader(sqlPool, query);
            // The handler keeps reading to the end, so the result is the first column of the last
            // row. It stays null when there are no rows.
            reader.DatasTraitment += (rd, result) =>
            {
                while (result.DataReader.Read()) value = result.DataReader.GetValue(0);
            };
            reader.Execute(traitment);

            return value;
        }

        /// <summary>
        /// Execute une requete retournant un résultat scalaire
        /// </summary>
        /// <param name="sqlConnection">Connexion sql</param>
        /// <param name="query">requete a être executée</param>
        /// <param name="traitment">ProgressTraitment pour la prise en compte du temps de traitement</param>
        /// <returns>Resultat de la requete</returns>
        public static object Scalar(ProgressTraitment traitment, IDbConnection sqlConnection, string query)
        {
            SQLDirectReader reader;
            object value = null;

            reader = new SQLDirectReader(sqlConnection, query);
            reader.DatasTraitment += (rd, result) =>
            {
                while (result.DataReader.Read()) value = result.DataReader.GetValue(0);
            };
            reader.Execute(traitment);

            return value;
        }

        /// <summary>
        /// Traitements de donnes pretes utilisant le nb d'enregistrement alteres
        /// </summary>
        public static void ReadNbModifDataTraitment(SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            // For a Query type command this field is never set and stays 0.
            Reader.ContextReturnData = ReaderResult.SqlNbRowAltered;
        }

        /// <summary>
        /// Traitements de donnes pretes utilisant la premiere valeur
        /// </summary>
        public static void ReadScalarDataTraitment(SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            while (ReaderResult.DataReader.Read())
                Reader.ContextReturnData = ReaderResult.DataReader.GetValue(0);
        }
        /// <summary>
        /// Traitements de donnes pretes utilisant la premiere valeur, resultat la premiere liste disponible dans ContextReturnData ou ContextData[0] ou une nouvelle instance de List<string> dans ContextReturnData si objet innexistant ou different de List<string>
        /// </summary>
        public static void ReadScalarListStringDataTraitment(SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            // ContextReturnData is checked first so that several queries in one Execute add to the
            // same list. ContextDatas[0] is only read when context data was passed.
            List<string> list =
                (Reader.ContextReturnData as List<string>) ??
                (Reader.ContextDatas != null && Reader.ContextDatas.Length > 0 ? Reader.ContextDatas[0] as List<string> : null);

            if (list == null)
            {
                list = new List<string>();
                Reader.ContextReturnData = list;
            }
            while (ReaderResult.DataReader.Read())
                list.Add(ReaderResult.DataReader.GetString(0));
        }
        /// <summary>
        /// Traitements de donnes pretes utilisant les tables, genere des chaines separes par '|' et y ajoute le retour dans la propriété ContextReturnData sous forme de List
        /// </summary>
        public static void ReadNoListDataTraitment(SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            List<string> ListeAdds = new List<string>();

            while (ReaderResult.DataReader.Read())
                ListeAdds.Add(ReaderResult.DataReader.GetString(0));

            // A fresh array replaces ContextReturnData for every query, so after a multi-query
            // Execute only the last query's rows are left.
            Reader.ContextReturnData = ListeAdds.ToArray();
        }
        #endregion

        public override void Execute(ProgressTraitment Traitment, params object[] Donnees)
        {
            // An empty params array keeps the previous ContextData, so reusing a reader without
            // arguments keeps its old context.
            if (Donnees.Length > 0)
            {
                ContextData = Donnees;
            }
            if (Traitment != null)
            {
                try
                {
                    Traitment.Register(this);
                    Execute();
                }
                finally
                {
                    Traitment.Unregister(this);
                }
                // Stats are recorded only when Execute ends normally; an exception skips this line
                // because it sits after the finally.
                Traitment.RecordSQLStats(base.StatsSQLQueries, base.StatsSQLTimeToExecute, base.StatsSQLEllapsedTime);
            }
            else Execute();
        }

        /// <summary>
        /// Execute la sequence des requetes en recevant les retours, doit etre defini un delegate pour la reception des donnees
        /// </summary>
        public override void Execute(params object[] Donnees)
        {
            if (Donnees.Length > 0)
            {
                ContextData = Donnees;
            }
            IDbConnection SqlConnection = null; ;

            // The direct connection wins over the pool, and it is never released afterwards
            // because the caller owns it.
            if (_DirectConnection != null)
                SqlConnection = _DirectConnection;
            else
                SqlConnection = _Lieur.GetConnection(this);

            try
            {
                _CurrentSqlConnection = SqlConnection;

                for (int i = 0; i < _Queries.Length; i++)
                {
                    // Each query takes a new step of 3 units: one when it starts, one after
                    // execution and one after the data handler.
                    Stats.ChangeToStep(Stats.CurrentStepIndex + 1, 3);
                    // The last-query flag is passed but TraitmentQuery never reads it.
                    TraitmentQuery(SqlConnection, _Queries[i], i == _Queries.Length - 1);
                }

                // Runs once after all queries, while the connection is still current, so handlers
                // can still call CreateCommand.
                if (RawTraitement != null) RawTraitement(this);
            }
            finally
            {
                _CurrentSqlConnection = null;

                // A pooled connection is unlocked even when a query throws, so the pool gets it
                // back.
                if (_DirectConnection == null)
                    _Lieur.Delock(SqlConnection);
            }
        }
        /// <summary>
        /// Traitement d'une query lambda
        /// </summary>
        /// <param name="SqlConnection">Connextion SQL a utiliser</param>
        /// <param name="Query">Requete a executer</param>
        void TraitmentQuery(IDbConnection SqlConnection, SQLQuery Query, bool CutProgressWindow)
        {
            IDbCommand SQLCommand = null;
            try
            {
                Stats.CurrentNbMade++;
                SQLCommand = SqlConnection.CreateCommand();
                try
                {
                    SQLCommand.CommandTimeout = _QueryTimeOut;
                    if (BeforeSQLExecute != null)
                    {
                        BeforeSQLExecuteEventArgs args = new BeforeSQLExecuteEventArgs(Query);
                        args.CommandTimeout = this._QueryTimeOut;
                        BeforeSQLExecute(this, args);
                        // Cancelling skips this query; the inner finally still disposes the
                        // command and no stats are recorded.
                        if (args.CancelExecution)
                            return;
                        SQLCommand.CommandTimeout = args.CommandTimeout;
                    }

                    SQLCommand.CommandText = Query.Query;
                    RensarenLogs.logs.AddDebugMsg(Query.Query);

                    // Published so that OnCancel, on another thread, can call Cancel on the
                    // running command.
                    _CancelableCurrentDbCommand = SQLCommand;

                    {
                        SQLReaderResult result = null;
                        DateTime T1 = DateTime.Now;
                        double ExecT = 0;
                        try
                        {
                            switch (Query.Type)
                            {
                                case TypeQuery.Query: result = new SQLReaderResult(Query, SQLCommand.ExecuteReader()); break;
                                case TypeQuery.NonQuery: result = new SQLReaderResult(Query, SQLCommand.ExecuteNonQuery()); break;
                                case TypeQuery.Scalar: result = new SQLReaderResult(Query, SQLCommand.ExecuteScalar()); break;
                                default: throw new ArgumentException();
                            }
                            ExecT = (DateTime.Now - T1).TotalMilliseconds;

                            // After a long query, this checks whether the user cancelled before
                            // any handler sees the result.
                            CancelCheck();

                            Stats.CurrentNbMade++;

                            if (DatasTraitment != null) DatasTraitment(this, result);

                            this.Stats.CurrentNbMade++;

                            CancelCheck();
                        }
                        finally
                        {
                            base.RecordSQLStats(1, ExecT, (DateTime.Now - T1).TotalMilliseconds);

                            // Cleared before the reader closes, so a late OnCancel no longer
                            // reaches a command that is being disposed.
                            if (_CancelableCurrentDbCommand != null)
                                _CancelableCurrentDbCommand = null;

                            if (result != null && result.DataReader != null)
                            {
                                // The reader is closed before the command is disposed, and
                                // handlers cannot keep it beyond DatasTraitment.
                                result.DataReader.Close();
                                result.DataReader.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    SQLCommand.Parameters.Clear();
                    SQLCommand.CommandText = "";
                    SQLCommand.Dispose();
                    SQLCommand = null;
                }
            }
            catch (CancelException ee) { throw ee; }
            catch (Exception e)
            {
                // A cancel that happened during the failure is reported as a cancel, not as a
                // database error.
                CancelCheck();
                /// erreur d'adds service
                System.Data.Common.DbException ContainsDbError = UEG_Exception.ContainsDbError(e);
                if (ContainsDbError != null)
                {
                    // The DbException that was found is used, even when it is wrapped.
                    StringSQL.SqlCommonError common = StringSQL.GetSqlCommonError(ContainsDbError);
                    // This one recognized error is swallowed and the query counts as done, so the
                    // remaining queries still run.
                    if (common == StringSQL.SqlCommonError.RelationAlreadyExist) return;
                }

                Exception ie = e;
                while (ie != null)
                {
                    if (ie is UEG_Exception)
                    {
                        // Errors at or above this id are rethrown unchanged, keeping an error
                        // raised by a handler as it was.
                        if (((UEG_Exception)ie).UError.IdErr >= 150994944)
                            throw;
                    }

                    ie = ie.InnerException;
                }

                if (e.InnerException != null)
                {
                    // A socket failure is reported as a connection error nested inside the query
                    // error.
                    if (e.InnerException is System.Net.Sockets.SocketException)
                        throw new UEG_Exception(new UEG_Exception(e, 0x020000A3), 0x0100000F, Query.Query);
                }

                throw new UEG_Exception(e, 0x0100000F, Query.Query);
            }
            CancelCheck();
        }

        protected override void OnCancel()
        {
            base.OnCancel();

            /// peut être sur certains base de donner ne faut il pas oublier cette ligne pour l'arreter en cours d'execution
            IDbCommand c = this._CancelableCurrentDbCommand;
            try
            {
                if (c != null)
                    c.Cancel();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Crée une commande a partir de la connexion sql en cours d'utilisation
        /// </summary>
        /// <param name="Query">Query permettant de préparer la commande</param>
        /// <returns>Command pour effectuer une requete</returns>
        public IDbCommand CreateCommand(string Query)
        {
            return CreateCommand(new SQLQuery(0, Query));
        }

        /// <summary>
        /// Crée une commande a partir de la connexion sql en cours d'utilisation
        /// </summary>
        /// <param name="Query">Query permettant de préparer la commande</param>
        /// <returns>Command pour effectuer une requete</returns>
        public IDbCommand CreateCommand(SQLQuery Query)
        {
            IDbConnection SqlConnection = _CurrentSqlConnection;

            if (SqlConnection == null)
                throw new Exception(LoadPack.Translate("La connexion SQL n'a pas été établie"));

            IDbCommand SQLCommand = SqlConnection.CreateCommand();
            // This command becomes the one OnCancel targets; callers must call CloseCommand when
            // done. Disposing the command is left to the caller.
            _CancelableCurrentDbCommand = SQLCommand;

            SQLCommand.CommandTimeout = _QueryTimeOut;
            if (this.BeforeSQLExecute != null)
            {
                BeforeSQLExecuteEventArgs args = new BeforeSQLExecuteEventArgs(Query);
                args.CommandTimeout = this._QueryTimeOut;

                BeforeSQLExecute(this, args);
                // Returns null when a handler cancels, so callers have to check for it.
                if (args.CancelExecution)
                {
                    _CancelableCurrentDbCommand = null;
                    SQLCommand.Dispose();
                    return null;
                }
                SQLCommand.CommandTimeout = args.CommandTimeout;
            }

            SQLCommand.CommandText = Query.Query;
            RensarenLogs.logs.AddDebugMsg(Query.Query);

            return SQLCommand;
        }

        /// <summary>
        /// Ferme la commande et nettoie les références non-géré.
        /// </summary>
        /// <param name="Command">Commande à fermer</param>
        public void CloseCommand(IDbCommand Command)
        {
            _CancelableCurrentDbCommand = null;
        }
    }
}
