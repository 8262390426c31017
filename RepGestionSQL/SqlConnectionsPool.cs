/*
 * Pools database connections to one URL, hands them out to callers and takes them back, and runs a
 * one-time setup on the first connection opened after the pool is reset. GetConnection takes the
 * pool monitor, reuses a queued connection younger than ConnectionLifeTime or creates one within
 * MaxConcurrentConnect, and AssureConnectionIsOK opens it. While _DoOriginalConnection is set,
 * AssureConnectionIsOK also checks the server version, raises the Prepare and Original events,
 * reads BDDNUR and loads the schema. Callers hand connections back with Delock, which requeues
 * them and signals _PoolChangedEvent so that waiting callers retry. ObtainExclusiveAccess pushes a
 * lock context that makes other threads wait in GetConnection, and closes the other connections,
 * until ReleaseExclusiveAccess pops it; the InternalDatas key/value table holds base metadata
 * through GetInternalDataValue and SetInternalDataValue.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Data.Common;
using TemplateObjet;
using NetworkLayer.Utilitaires;
using DalvaFen;
using logger;
using LoadResources;
using System.Security.Cryptography;
using System.IO;

#endregion

namespace RepGestionSQL
{
    public class SqlConnectionsPool:ISqlConnectionsPool
    {
        #region Definition des enums

        /// <summary>
        /// Each member maps to one data_name key in InternalDatas through
        /// GetKeyFromInternalDataTypes; a member added here without a case there makes that method
        /// throw NotSupportedException.
        /// </summary>
        public enum InternalDataTypes
        {
            TagBase,
            StopAskSGBDMUpdateAsk,
            BddNUR,
            LastBackup,
            LastRestore,
            LastSyncBDD,
            LastSyncRepMap,
            CleanRepMap,
            UpgradeDb,
            RensarenBinaryDate
        }
        /// <summary>
        /// Bits combine: ConversionError is set by SignalConversionError and cleared at each
        /// original connection, and UpdatingSGBDM is set or cleared by SignalSGBDMLockForUpdate
        /// without touching the other bit.
        /// </summary>
        [Flags]
        public enum PoolerState
        {
            NoState = 0x0000,
            ConversionError = 0x0001,
            UpdatingSGBDM = 0x0002,

        }

        #endregion

        #region Définition des Event Handlers Args

        /// <summary>
        /// Used by both PrepareOriginalSqlConnection and OriginalSqlConnection; handlers report
        /// back by writing fields of the shared args object.
        /// </summary>
        public delegate void OriginalSqlConnectionEventHandler(SqlConnectionsPool SqlPool, OriginalSqlConnectionEventArgs Args);
        /// <summary>
        /// Raised at the end of AssureConnectionIsOK each time a closed or broken connection is
        /// reopened, after any original-connection setup.
        /// </summary>
        public delegate void NewSqlConnectionEventHandler(SqlConnectionsPool SqlPool, IDbConnection NewConnection);
        #endregion

        /// <summary>
        /// Starts false; CloseConnections, which the DbURL setter calls when the URL changes, sets
        /// it to true. While true, the next connection opened runs the original-connection setup.
        /// Only a non-emergency setup that completes clears it.
        /// </summary>
        private bool _DoOriginalConnection;

        /// <summary>
        /// True unless the server version found on an original connection is below the recommended
        /// one or an OriginalSqlConnection handler says otherwise; CloseConnections and
        /// SignalNoSGBDMUpdateWanted put it back to true.
        /// </summary>
        private bool _SGBDM_Ideal_Update = true;
        public bool Is_SGBDM_Updatable
        {
            get { return _SGBDM_Can_Be_updated; }
        }
        public bool Is_SGBDM_Updated
        {
            get { return _SGBDM_Ideal_Update; }
        }
        /// <summary>
        /// Set only from the SGBDM_Can_Be_Updated field that OriginalSqlConnection handlers return,
        /// which starts false in each args object; CloseConnections resets it.
        /// </summary>
        private bool _SGBDM_Can_Be_updated=false;
        /// <summary>
        /// Taken from the server's reported version on the last original connection; it stays null
        /// when the base type is not PostgreSQL8 or the version text cannot be parsed.
        /// </summary>
        private Version _Version_Actuelle = null;
        public Version Version_Actuelle { get { return _Version_Actuelle; } }
        private Version _Version_A_Avoir = null;
        public Version Version_A_Avoir { get { return _Version_A_Avoir; } }
        #region Events


        /// <summary>
        /// The inverse of _DoOriginalConnection, so it turns true only once an original-connection
        /// setup has completed without emergency mode.
        /// </summary>
        public bool Connected
        {
            get { return !this._DoOriginalConnection; }
        }
        public event OriginalSqlConnectionEventHandler OriginalSqlConnection = null;
        public event OriginalSqlConnectionEventHandler PrepareOriginalSqlConnection = null;
        public event NewSqlConnectionEventHandler NewSqlConnection = null;

        #endregion

        public bool IsBaseOkay { get { return _BaseIntegrityCheck; } }
        public DateTime LastBackup { get { return _BDD_LAST_BACKUP; } }
        public DateTime LastRestore { get { return _BDD_LAST_RESTORE; } }
        /// <summary>
        /// Computed from the current URL on every read, so it follows the latest DbURL assignment.
        /// </summary>
        public StringSQL.BaseType TypeBase
        {
            get { return StringSQL.GetConnectionType(_dbUrl); }
        }
        public PoolerState State { get { return _State; } }

        #region Variables de fonctionnement

        private PoolerState _State = PoolerState.NoState;
        /// <summary>
        /// Upper bound on pooled connections; _FindAvailableConnection treats 0 as no limit. With
        /// the default 1, a second caller waits until the first one calls Delock.
        /// </summary>
        private int _MaxConcurrentConnect = 1;
        /// <summary>
        /// Milliseconds that each waiting round of GetConnection and ObtainExclusiveAccess blocks
        /// on _PoolChangedEvent before checking again, so cancellation and lock changes are seen at
        /// least this often.
        /// </summary>
        private int _SeekCancelTimeOut = 500;
        /// <summary>
        /// Seconds after ConnectionDate beyond which a queued connection is closed instead of
        /// reused. ConnectionDate is stamped only when AssureConnectionIsOK reopens a connection,
        /// so the age counts from the open, not from the last use.
        /// </summary>
        public int ConnectionLifeTime = 300;

        private VNWURL _dbUrl = new VNWURL();
        /// <summary>
        /// Idle connections ready for reuse; each one is also held in _ConnectionsAll.
        /// </summary>
        private Queue<SqlConnection> _ConnectionsAvailable = new Queue<SqlConnection>();
        /// <summary>
        /// Every wrapper the pool owns, idle or in use; locking this list guards all three
        /// collections.
        /// </summary>
        private List<SqlConnection> _ConnectionsAll = new List<SqlConnection>();
        /// <summary>
        /// Maps the IDbConnection handed to callers back to its wrapper, so Delock, Close and the
        /// optimisation calls can find it.
        /// </summary>
        private Dictionary<IDbConnection, SqlConnection> _DbConnection2SqlConnection = new Dictionary<IDbConnection, SqlConnection>();
        private InfoTables _BaseSchema = null;
        private readonly object _BaseSchemaSyncObject = new object();
        /// <summary>
        /// Starts signalled and is set whenever a connection is returned or a lock released. As an
        /// AutoResetEvent, each Set wakes a single waiter, and the others wake on their own wait
        /// slice.
        /// </summary>
        private readonly AutoResetEvent _PoolChangedEvent = new AutoResetEvent(true);
        /// <summary>
        /// Serialises connection handout, exclusive-lock acquisition, URL changes and
        /// CloseConnections.
        /// </summary>
        private readonly object _PoolAccessSyncObj = new object();
        /// <summary>
        /// Serialises reads and writes of InternalDatas. Monitor locks are reentrant, so
        /// SetInternalDataValue can call GetInternalDataValue while holding it.
        /// </summary>
        private readonly object _InternalValueSyncObj = new object();
        private string _BDD_UID = "";
        /// <summary>
        /// Placeholder dates until LAST_BACKUP and LAST_RESTORE are read or written through the
        /// internal data methods.
        /// </summary>
        private DateTime _BDD_LAST_BACKUP = new DateTime(1999, 1, 1);
        private DateTime _BDD_LAST_RESTORE = new DateTime(1999, 1, 1);

        /// <summary>
        /// Holds -2 until BDDNUR is read, and again if reading it fails on an original connection;
        /// when the key is absent, -1 is stored and read back.
        /// </summary>
        private int _BDD_NUR = -2;
        /// <summary>
        /// Cleared by ReloadSchema when a schema failure happens on a working connection, and by
        /// SetReloadBaseTag; CloseConnections sets it back to true.
        /// </summary>
        private bool _BaseIntegrityCheck = true;

        /// <summary>
        /// Top of _LOCKING_CONTEXTS, or null when no exclusive access is held; both are read and
        /// changed under the stack's lock.
        /// </summary>
        private SqlAccessLockContext _LOCKING_CONTEXT = null;
        private Stack<SqlAccessLockContext> _LOCKING_CONTEXTS = new Stack<SqlAccessLockContext>();

        #endregion

        #region Gestion du cache des valeurs
        /// <summary>
        /// Wraps one pooled IDbConnection with the pool's bookkeeping and the PostgreSQL planner
        /// settings captured right after it was opened.
        /// </summary>
        private class SqlConnection
        {
            #region thread
            /// <summary>
            /// Set in GetConnection to the thread that last obtained this connection.
            /// </summary>
            public Thread thread;
            #endregion

            #region correct optimisation

            // storage area for the initial configuration
            private int geqo_threshold = 12;
            /// <summary>
            /// Overwritten by SauveOptimisation after each open, so RestaureOptimisation goes back
            /// to the server's session values rather than these initial numbers.
            /// </summary>
            private int join_collapse_limit = 8;
            private int from_collapse_limit = 8;

            /// <summary>
            /// Reads the three planner settings with SHOW; AssureConnectionIsOK calls it right
            /// after each Open. Convert.ToInt32 throws on a non-integer value, which makes
            /// GetConnection close the connection.
            /// </summary>
            internal void SauveOptimisation()
            {
                IDbCommand Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = "SHOW geqo_threshold;";
                geqo_threshold = Convert.ToInt32(Cmd.ExecuteScalar());
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = "SHOW join_collapse_limit;";
                join_collapse_limit = Convert.ToInt32(Cmd.ExecuteScalar());
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = "SHOW from_collapse_limit;";
                from_collapse_limit = Convert.ToInt32(Cmd.ExecuteScalar());
            }

            /// <summary>
            /// Changes the settings for this session only; they stay in force until
            /// RestaureOptimisation runs or the connection is closed.
            /// </summary>
            public void SetOptimisation(int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
            {
                IDbCommand Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET geqo_threshold = {0}", geqo_threshold);
                Cmd.ExecuteNonQuery();
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET join_collapse_limit = {0}", join_collapse_limit);
                Cmd.ExecuteNonQuery();
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET from_collapse_limit = {0}", from_collapse_limit);
                Cmd.ExecuteNonQuery();
            }

            /// <summary>
            /// Writes back the values that SauveOptimisation captured at open time.
            /// </summary>
            public void RestaureOptimisation()
            {
                IDbCommand Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET geqo_threshold = {0}", geqo_threshold);
                Cmd.ExecuteNonQuery();
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET join_collapse_limit = {0}", join_collapse_limit);
                Cmd.ExecuteNonQuery();
                Cmd = DbConnection.CreateCommand();
                Cmd.CommandText = string.Format("SET from_collapse_limit = {0}", from_collapse_limit);
                Cmd.ExecuteNonQuery();
            }
            #endregion


            /// <summary>
            /// Pool size when the wrapper was created, whereas NbSlot comes from a counter shared
            /// by every pool in the process.
            /// </summary>
            public readonly int Id = 0;
            public readonly IDbConnection DbConnection = null;
            public bool InUse = false;
            /// <summary>
            /// Copied from EmergencyDone after the OriginalSqlConnection handlers run. Delock
            /// closes an emergency connection instead of requeuing it, and such a connection leaves
            /// _DoOriginalConnection set, so the next open repeats the setup.
            /// </summary>
            public bool Emergency = false;
            public DateTime ConnectionDate = new DateTime(2000, 1, 1);
            public readonly int NbSlot = 0;
            /// <summary>
            /// Shown by ToString when the connection is in use.
            /// </summary>
            internal string _ReservingMethod = "";
            private static int NbUsed = 0;
            private static readonly object NbUsedSyncObj = new object();
            /// <summary>
            /// Each wrapper gets a distinct NbSlot under a static lock; the counter only grows and
            /// is never reused.
            /// </summary>
            public SqlConnection()
            {
                lock (NbUsedSyncObj)
                    NbSlot = NbUsed++;
            }

            public SqlConnection(int Id, IDbConnection DbConnection)
                : this()
            {
                this.Id = Id;
                this.DbConnection = DbConnection;
            }

            public override string ToString()
            {
                if (this.InUse)
                {
                    return string.Format("Connexion SQL n°{0} : {1} utilisée par {2}", NbSlot, DbConnection.ConnectionString, _ReservingMethod);
                }
                else
                {
                    return string.Format("Connexion SQL n°{0} : {1}", NbSlot, this.DbConnection.ConnectionString);
                }
            }
        }
        #endregion

        #region Gestion de communication
        /// <summary>
        /// Waits with no time limit (-1) for a non-emergency connection, and turns a null result
        /// into a CANTCONNECT_DATABASE error.
        /// </summary>
        public IDbConnection GetConnection(ProgressTraitment ConnectTraitment)
        {
            IDbConnection Response = this.GetConnection(ConnectTraitment, -1, false);
            if (Response == null)
                throw new UEG_Exception((uint)UEGError.CANTCONNECT_DATABASE);
            return Response;
        }

        /// <summary>
        /// Same wait as GetConnection, but with emergency mode accepted, so a schema load failure
        /// during the original setup does not abort and handlers may mark the connection as
        /// emergency.
        /// </summary>
        public IDbConnection GetEmergencyConnection(ProgressTraitment ConnectTraitment)
        {
            IDbConnection Response = this.GetConnection(ConnectTraitment, -1, true);
            if (Response == null)
                throw new UEG_Exception((uint)UEGError.CANTCONNECT_DATABASE);
            return Response;
        }

        /// <summary>
        /// Dequeues idle connections, closing any that are past ConnectionLifeTime or closed, and
        /// returns the first usable one marked InUse. If the queue empties, it creates a new, still
        /// unopened wrapper when below MaxConcurrentConnect. It returns null when the pool is full,
        /// which makes GetConnection wait.
        /// </summary>
        private SqlConnection _FindAvailableConnection()
        {
            SqlConnection Connection;
            lock (this._ConnectionsAll)
            {
                while (this._ConnectionsAvailable.Count > 0)
                {
                    Connection = this._ConnectionsAvailable.Dequeue();
                    // Example: with a lifetime of 300, a connection stamped 301 seconds ago is
                    // closed here and the loop tries the next one.
                    TimeSpan ts = DateTime.Now - Connection.ConnectionDate;
                    if (ts.TotalSeconds > this.ConnectionLifeTime || Connection.DbConnection.State == ConnectionState.Closed)
                    {
                        this.Close(Connection);
                    }
                    else
                    {
                        Connection.InUse = true;
                        return Connection;
                    }
                }

                // Counted after the expired wrappers were removed by Close, so they free room for
                // the new one; the nested lock on _ConnectionsAll reenters on the same thread.
                int NbConnection = this.NbActiveConnections;
                if (this._MaxConcurrentConnect == 0 || NbConnection < this._MaxConcurrentConnect)
                {
                    // Id is the count before the add, e.g. 0 for the first connection; opening it
                    // is left to AssureConnectionIsOK.
                    Connection = new SqlConnection(NbConnection, StringSQL.CreateConnection(this._dbUrl));
                    Connection.InUse = true;
                    this._ConnectionsAll.Add(Connection);
                    this._DbConnection2SqlConnection.Add(Connection.DbConnection, Connection);
                    return Connection;
                }
            }
            return null;
        }

        /// <summary>
        /// Acts only on connections this pool created; any other IDbConnection is ignored.
        /// </summary>
        public virtual void Close(IDbConnection SqlConnection)
        {
            lock (this._ConnectionsAll)
            {
                if (this._DbConnection2SqlConnection.ContainsKey(SqlConnection))
                    this.Close(this._DbConnection2SqlConnection[SqlConnection]);
            }
        }

        /// <summary>
        /// InUse is cleared before Delock, so Delock skips requeuing and only signals waiters. A
        /// wrapper still in _ConnectionsAvailable stays there, and _FindAvailableConnection
        /// discards it when it dequeues it and sees the Closed state. Errors during the close are
        /// swallowed.
        /// </summary>
        private void Close(SqlConnection Connection)
        {
            lock (this._ConnectionsAll)
            {
                try
                {
                    Connection.InUse = false;
                    this.Delock(Connection.DbConnection);
                    this._ConnectionsAll.Remove(Connection);
                    this._DbConnection2SqlConnection.Remove(Connection.DbConnection);
                    Connection.DbConnection.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Acts only when the connection is Broken or Closed, as on first use or after a drop; an
        /// open connection passes through without raising NewSqlConnection or restamping
        /// ConnectionDate.
        /// </summary>
        private void AssureConnectionIsOK(ProgressTraitment ConnectTraitment, SqlConnection Connection, bool EmergencyAccepted)
        {
            if (Connection.DbConnection.State == ConnectionState.Broken || Connection.DbConnection.State == ConnectionState.Closed)
            {
                RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Nouvelle connexion SQL sur «{0}»", this._dbUrl.ToSecureString()));
                try
                {
                    // Closing first resets a broken connection so that Open can run on it.
                    Connection.DbConnection.Close();
                }
                catch { }
                Connection.DbConnection.Open();
                Connection.SauveOptimisation();

                if (this._DoOriginalConnection)
                {
                    if (Connection.DbConnection is DbConnection)
                    {
                        Version SGBDM_RecommandedVers = null;
                        Version SGBDM_RealVers = null;
                        // verification si le SGBD utilisé est OK
                        try
                        {
                            StringSQL.BaseType BtType = StringSQL.GetConnectionType(_dbUrl);
                            if (BtType == StringSQL.BaseType.PostgreSQL8)
                            {
                                // c'est un postgreSQL
                                SGBDM_RecommandedVers = LoadPack.PostgreSQL_Conseillee;
                                // Splits the server version text on space, dot, comma and
                                // semicolon. Example: "9.6.2" gives three parts and Version 9.6.2,
                                // and "8.4" gives 8.4. A non-numeric part among those used makes
                                // Convert throw, which is logged as a warning and leaves the real
                                // version null.
                                String[] VersArray = ((DbConnection)Connection.DbConnection).ServerVersion.Split(new char[] { ' ', '.', ',', ';' });

                                if (VersArray.Length > 3)
                                {
                                    SGBDM_RealVers = new Version(Convert.ToInt32(VersArray[0]), Convert.ToInt32(VersArray[1]), Convert.ToInt32(VersArray[2]), Convert.ToInt32(VersArray[3]));
                                }
                                else
                                    if (VersArray.Length > 2)
                                        SGBDM_RealVers = new Version(Convert.ToInt32(VersArray[0]), Convert.ToInt32(VersArray[1]), Convert.ToInt32(VersArray[2]));
                                    else
                                        if (VersArray.Length > 1)
                                            SGBDM_RealVers = new Version(Convert.ToInt32(VersArray[0]), Convert.ToInt32(VersArray[1]));
                            }
                        }
                        catch (Exception e)
                        {
                            RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Impossible de rétribuer la version du serveur SQL !"), e));
                        }
                        // Compared only when both versions are known. Example: recommended 9.1
                        // against a real 8.4 sets the flag to false; nothing here sets it back to
                        // true.
                        if (SGBDM_RecommandedVers != null && SGBDM_RealVers != null)
                        {
                            if (SGBDM_RecommandedVers > SGBDM_RealVers)
                            {
                                this._SGBDM_Ideal_Update = false;
                            }
                        }
                        _Version_Actuelle = SGBDM_RealVers;
                        _Version_A_Avoir = SGBDM_RecommandedVers;

                    }
                    else
                    {
                        // A connection that is not a DbConnection exposes no server version, so it
                        // counts as up to date.
                        this._SGBDM_Ideal_Update = true;
                    }

                    #region Envoi d'un évenement original connexion
                    // The same args object goes to both events, so values a Prepare handler sets
                    // are seen by OriginalSqlConnection handlers; SGBDM_Can_Be_Updated starts
                    // false every time.
                    OriginalSqlConnectionEventArgs Args = new OriginalSqlConnectionEventArgs();
                    Args.ConnectionTraitment = ConnectTraitment;
                    Args.SqlConnection = Connection.DbConnection;
                    Args.SGBDM_ConsideredUpdate = this._SGBDM_Ideal_Update;
                    Args.SGBDM_Can_Be_Updated = false;
                    Args.EmergencyAccepted = EmergencyAccepted;
                    if (this.PrepareOriginalSqlConnection != null)
                        this.PrepareOriginalSqlConnection(this, Args);
                    // Cancelling here throws before BDDNUR or the schema are read; GetConnection
                    // then closes the connection and wraps the error as CANTACCESSBDD.
                    if (Args.CancelConnection)
                        throw new CancelException(true);
                    #endregion

                    this._State &= ~PoolerState.ConversionError;
                    RensarenLogs.logs.AddDebugMsg(LoadPack.Translate("Connexion SQL originale, chargement du schéma..."));
                    try
                    {
                        // Reads BDDNUR, inserting "-1" when the key is absent; any failure,
                        // including a non-numeric value, leaves -2.
                        this._BDD_NUR = Convert.ToInt32(this.GetInternalDataValue(ConnectTraitment, Connection.DbConnection, InternalDataTypes.BddNUR, "-1"));
                    }
                    catch (Exception e)
                    {
                        this._BDD_NUR = -2;
                        RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur au chargement du NUR de la base"), e));
                    }

                    try
                    {
                        // In emergency mode a schema failure is swallowed and the events still
                        // fire, leaving the schema null until BaseSchema is next read.
                        this.ReloadSchema(Connection.DbConnection);
                    }
                    catch
                    {
                        if (!EmergencyAccepted)
                            throw;
                    }
                    #region Envoi d'un évenement original connexion
                    // Handler results are copied back only when a handler is attached; without
                    // one, Emergency stays false and the version flag keeps the computed value.
                    if (this.OriginalSqlConnection != null)
                    {
                        this.OriginalSqlConnection(this, Args);

                        Connection.Emergency = Args.EmergencyDone;
                        this._SGBDM_Can_Be_updated = Args.SGBDM_Can_Be_Updated;
                        this._SGBDM_Ideal_Update = Args.SGBDM_ConsideredUpdate;
                        if (Args.CancelConnection)
                            throw new CancelException(true);
                    }
                    #endregion
                    // An emergency connection leaves the flag set, so the original setup runs
                    // again on the next open.
                    if (!Connection.Emergency)
                        this._DoOriginalConnection = false;
                }
                if (this.NewSqlConnection != null)
                    this.NewSqlConnection(this, Connection.DbConnection);
                Connection.ConnectionDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Non-emergency variant; TimeOut is in milliseconds and -1 means wait without limit.
        /// </summary>
        public IDbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut)
        {
            return this.GetConnection(ConnectTraitment, TimeOut, false);
        }

        /// <summary>
        /// Each round takes the pool monitor and, unless another thread holds exclusive access,
        /// finds or creates a connection and makes sure it is open. Otherwise it releases the
        /// monitor, signals the event, waits up to _SeekCancelTimeOut ms and retries until TimeOut
        /// is used up. Exceptions raised inside the try are rethrown as CANTACCESSBDD, and the
        /// time-up check after the wait throws a bare TimeoutException.
        /// </summary>
        public IDbConnection GetConnection(ProgressTraitment ConnectTraitment, int TimeOut, bool EmergencyAccepted)
        {
            DateTime time = DateTime.Now;
            SqlConnection Connection;
            while (true)
            {
                // Checked before each round and outside the try, so a cancellation here is not
                // wrapped as CANTACCESSBDD.
                if(ConnectTraitment!=null)
                ConnectTraitment.CancelCheck();
                try
                {
                    Connection = null;
                    // demande de vérouillage des connexions
                    if (ConnectTraitment != null)
                    { if (!ConnectTraitment.CancelableEnterMonitor(this._PoolAccessSyncObj, TimeOut)) throw new System.TimeoutException(); }
                    else if (TimeOut == -1)
                    { Monitor.Enter(this._PoolAccessSyncObj); }
                    else { if (!Monitor.TryEnter(this._PoolAccessSyncObj, TimeOut)) throw new System.TimeoutException(); }
                    try
                    {
                        // An empty host means no database URL has been configured.
                        if (this._dbUrl.Host == "") throw new UEG_Exception((uint)UEGError.RUNTIME_NO_DBINFO);
                        SqlAccessLockContext Lock;
                        lock (this._LOCKING_CONTEXTS)
                            Lock = this._LOCKING_CONTEXT;

                        // The thread that holds exclusive access can still get connections; any
                        // other thread falls through and waits.
                        if (Lock == null || Lock.LockingThread == Thread.CurrentThread)
                        {
                            Connection = this._FindAvailableConnection();
                            if (Connection != null)
                            {
                                try
                                {
                                    Connection.thread = Thread.CurrentThread;
                                    this.AssureConnectionIsOK(ConnectTraitment, Connection, EmergencyAccepted);
                                    return Connection.DbConnection;
                                }
                                catch
                                {
                                    // A failed open or setup closes the wrapper so that it no
                                    // longer counts against MaxConcurrentConnect, then rethrows.
                                    this.Close(Connection);
                                    throw;
                                }
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(this._PoolAccessSyncObj);
                    }
                    // signale que la connexion a bougé
                    this._PoolChangedEvent.Set();
                }
                catch (Exception e)
                {
                    // Builds the host text for the error, e.g. "dbhost:5432" when a port is set,
                    // or just "dbhost".
                    string Host = this._dbUrl.Host;
                    if (this._dbUrl.Port > 0)
                        Host += ":" + this._dbUrl.Port.ToString();
                    throw new UEG_Exception(e, (uint)UEGError.CANTACCESSBDD, Host);
                }

                // Example: TimeOut 2000 with 1800 ms elapsed leaves 200, below the 500 ms slice,
                // so the wait is 200 ms; on the next round without a connection, the remaining
                // time is zero or less and TimeoutException is thrown.
                int WaitingTime = this._SeekCancelTimeOut;
                if (TimeOut != -1)
                {
                    TimeSpan ts = DateTime.Now - time;
                    int NewTimeout = TimeOut - (int)ts.TotalMilliseconds;
                    if (NewTimeout <= 0)
                        throw new System.TimeoutException();
                    if (NewTimeout < WaitingTime)
                        WaitingTime = NewTimeout;
                }
                this._PoolChangedEvent.WaitOne(WaitingTime, false);
            }

        }
        /// <summary>
        /// Progress reported by the current exclusive holder, or 0 when nothing is locked.
        /// </summary>
        public int ExclusiveLockProgress
        {
            get
            {
                lock (this._LOCKING_CONTEXTS)
                {
                    if (this._LOCKING_CONTEXT != null)
                    {
                        return this._LOCKING_CONTEXT.LockProgress;
                    }
                    return 0;
                }
            }
        }
        /// <summary>
        /// Reason of the current exclusive holder, or NonLocked when nothing is locked.
        /// </summary>
        public SqlMaintenanceOperation ExclusiveLockReason
        {
            get
            {
                lock (this._LOCKING_CONTEXTS)
                {
                    if (this._LOCKING_CONTEXT != null)
                    {
                        return this._LOCKING_CONTEXT.LockReason;
                    }
                    return SqlMaintenanceOperation.NonLocked;
                }
            }
        }
        /// <summary>
        /// Waits without a time limit.
        /// </summary>
        public SqlAccessLockContext ObtainExclusiveAccess(ProgressTraitment LockTraitment, IDbConnection SqlConnection, SqlMaintenanceOperation Reason, string Explain)
        {
            return this.ObtainExclusiveAccess(LockTraitment, SqlConnection, Reason, Explain, -1);
        }
        /// <summary>
        /// When no other thread holds exclusive access, pushes a new context, so nested calls by
        /// the holder stack up, and closes every pooled connection except the one passed in,
        /// including ones other callers are using. Otherwise it waits on _PoolChangedEvent as
        /// GetConnection does; timeouts here are thrown unwrapped.
        /// </summary>
        public SqlAccessLockContext ObtainExclusiveAccess(ProgressTraitment LockTraitment, IDbConnection SqlConnection, SqlMaintenanceOperation Reason, string Explain, int TimeOut)
        {
            int oldTimeOut = TimeOut;
            SqlAccessLockContext Context = new SqlAccessLockContext(Reason, Explain);
            DateTime time = DateTime.Now;
            while (true)
            {
                // demande de vérouillage des connexions
                if (LockTraitment != null)
                {
                    if (!LockTraitment.CancelableEnterMonitor(this._PoolAccessSyncObj, TimeOut))
                        throw new System.TimeoutException();
                }
                else
                    if (TimeOut == -1)
                    {
                        Monitor.Enter(this._PoolAccessSyncObj);
                    }
                    else
                    {
                        if (!Monitor.TryEnter(this._PoolAccessSyncObj, TimeOut))
                            throw new System.TimeoutException();
                    }
                try
                {

                    lock (this._LOCKING_CONTEXTS)
                    {
                        if (this._LOCKING_CONTEXT == null || this._LOCKING_CONTEXT.LockingThread == Thread.CurrentThread)
                        {
                            this._LOCKING_CONTEXTS.Push(Context);
                            this._LOCKING_CONTEXT = Context;

                            // Iterates over a copy because Close removes entries from
                            // _ConnectionsAll.
                            SqlConnection[] ConnectionSaver = this._ConnectionsAll.ToArray();
                            foreach (SqlConnection Connection in ConnectionSaver)
                            {
                                if (Connection.DbConnection != SqlConnection)
                                    this.Close(Connection);
                            }

                            return Context;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this._PoolAccessSyncObj);
                }
                int WaitingTime = this._SeekCancelTimeOut;
                if (TimeOut != -1)
                {
                    TimeSpan ts = DateTime.Now - time;
                    int NewTimeout = TimeOut - (int)ts.TotalMilliseconds;
                    if (NewTimeout <= 0)
                        throw new System.TimeoutException();
                    oldTimeOut = NewTimeout;
                    if (NewTimeout < WaitingTime)
                        WaitingTime = NewTimeout;
                }
                this._PoolChangedEvent.WaitOne(WaitingTime, false);
            }
        }


        /// <summary>
        /// Releases follow stack order: the most recent context is popped whatever Context is
        /// passed, the previous one becomes current, and waiters are signalled so they retry.
        /// </summary>
        public void ReleaseExclusiveAccess(SqlAccessLockContext Context)
        {
            lock (this._LOCKING_CONTEXTS)
            {
                // Throws when no exclusive access is held.
                if (this._LOCKING_CONTEXTS.Count < 1)
                    throw new Exception(LoadPack.Translate("Aucun de verrouillage en cours !"));
                this._LOCKING_CONTEXTS.Pop();
                if (this._LOCKING_CONTEXTS.Count > 0)
                    this._LOCKING_CONTEXT = this._LOCKING_CONTEXTS.Peek();
                else
                    this._LOCKING_CONTEXT = null;
            }
            this._PoolChangedEvent.Set();
        }

        #endregion

        #region Gestion du Schéma
        /// <summary>
        /// The next BaseSchema read reloads the schema through a fresh connection.
        /// </summary>
        public void InvalidateSchema()
        {
            lock (this._BaseSchemaSyncObject)
            {
                this._BaseSchema = null;
            }
        }

        /// <summary>
        /// Loads the schema under the schema lock; InvalidateSchema reenters that lock, and after a
        /// failure the schema stays null. If GetBaseIntegrity finds the connection working, the
        /// failure counts against the base and integrity is set to false; the exception is rethrown
        /// either way.
        /// </summary>
        public void ReloadSchema(IDbConnection SqlConnection)
        {
            try
            {
                lock (this._BaseSchemaSyncObject)
                {
                    this.InvalidateSchema();
                    this._BaseSchema = InfoTables.GetShema(SqlConnection);
                }
            }
            catch (Exception e)
            {
                if (this.GetBaseIntegrity(e, SqlConnection))
                    this.SetBaseIntegrity(false);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the connection is neither Broken nor Closed and no exception in
        /// the inner chain is CANTACCESSBDD or a CancelException; ReloadSchema then treats the
        /// failure as a fault in the base.
        /// </summary>
        public bool GetBaseIntegrity(Exception ex, IDbConnection SqlConnection)
        {
            Exception e = ex;
            bool BaseIntegrityCheck = !(((SqlConnection.State & ConnectionState.Broken) == ConnectionState.Broken) || (SqlConnection.State == ConnectionState.Closed));
            while (e != null)
            {
                if (e is UEG_Exception)
                    if (((UEG_Exception)e).UError.IdErr == (uint)UEGError.CANTACCESSBDD)
                    {
                        BaseIntegrityCheck = false;
                        break;
                    }
                if (e is CancelException)
                {
                    BaseIntegrityCheck = false;
                    break;
                }
                e = e.InnerException;
            }
            return BaseIntegrityCheck;
        }

        /// <summary>
        /// Loads lazily through a pooled connection with a 10000 ms timeout while holding the
        /// schema lock; the nested lock taken by ReloadSchema reenters on the same thread.
        /// </summary>
        public InfoTables BaseSchema
        {
            get
            {
                lock (this._BaseSchemaSyncObject)
                {
                    if (this._BaseSchema == null)
                        this.ReloadSchema(10000);
                    return this._BaseSchema;
                }
            }
        }

        #endregion

        #region Gestion des URL

        /// <summary>
        /// The getter returns a clone, so changing it does not affect the pool. The setter closes
        /// all connections and drops the schema when the URL text differs, the old URL has an empty
        /// host, or either side is null; a null value becomes an empty URL, and setting the same
        /// URL again keeps the connections.
        /// </summary>
        public NetworkLayer.Utilitaires.VNWURL DbURL
        {
            get { lock (this._PoolAccessSyncObj) { VNWURL Url = this._dbUrl; return (Url!=null) ? Url.Clone():new VNWURL(); } }
            set
            {
                lock (this._PoolAccessSyncObj)
                {
                    VNWURL OldUrl = this._dbUrl;
                    if (OldUrl == null || value == null || OldUrl.Host == "" || OldUrl.ToString() != value.ToString())
                    {
                        this.CloseConnections();
                        this.InvalidateSchema();
                    }
                    if (value == null)
                        this._dbUrl = new VNWURL();
                    else
                        this._dbUrl = value;
                }
            }
        }

        /// <summary>
        /// Runs with a new, default progress object.
        /// </summary>
        public void ReloadSchema(int Timeout)
        {
            this.ReloadSchema(new ProgressTraitment(), Timeout);
        }

        /// <summary>
        /// Takes a connection, reloads the schema on it and always hands the connection back
        /// through Delock, even on failure.
        /// </summary>
        public void ReloadSchema(ProgressTraitment LoadTraitment, int Timeout)
        {
            IDbConnection SqlConnection = this.GetConnection(LoadTraitment, Timeout);
            try
            {
                this.ReloadSchema(SqlConnection);
            }
            finally
            {
                this.Delock(SqlConnection);
            }
        }

        #endregion

        #region Gestion de la base

        /// <summary>
        /// Hands an in-use connection back: an emergency connection is closed and any other is
        /// queued for reuse. Unknown or already idle connections are ignored, but waiters are
        /// signalled in every case.
        /// </summary>
        public void Delock(IDbConnection Connection)
        {
            if (Connection == null)
            {
                return;
            }

            SqlConnection SqlConn;
            lock (this._ConnectionsAll)
            {
                if (this._DbConnection2SqlConnection.ContainsKey(Connection))
                {
                    SqlConn = this._DbConnection2SqlConnection[Connection];
                    if (SqlConn != null && SqlConn.InUse)
                    {
                        SqlConn.InUse = false;
                        if (SqlConn.Emergency)
                        {
                            this.Close(SqlConn);
                        }
                        else
                            this._ConnectionsAvailable.Enqueue(SqlConn);
                    }
                }
            }
            this._PoolChangedEvent.Set();
        }

        /// <summary>
        /// Closes every connection and resets the per-base state, so the next connection opened
        /// runs the original setup again. It holds the pool monitor so no handout runs meanwhile,
        /// leaves exclusive contexts untouched and swallows errors.
        /// </summary>
        public void CloseConnections()
        {
            lock (this._PoolAccessSyncObj)
            {
                try
                {
                    lock (this._ConnectionsAll)
                    {
                        if (this._ConnectionsAll.Count > 0)
                        {
                            logger.RensarenLogs.logs.AddDebugMsg(LoadPack.Translate("Fermeture des liens SQL !"));
                            foreach (SqlConnection Connection in this._ConnectionsAll)
                            {
                                try
                                {
                                    Connection.DbConnection.Close();
                                }
                                catch { }
                            }
                            this._ConnectionsAvailable.Clear();
                            this._DbConnection2SqlConnection.Clear();
                            this._ConnectionsAll.Clear();
                        }
                    }
                    this.InvalidateSchema();
                    this._SetBaseUID("");
                    this._BaseIntegrityCheck=true;
                    this._SGBDM_Can_Be_updated = false;
                    this._SGBDM_Ideal_Update = true;
                    this._DoOriginalConnection = true;
                }
                catch { }
            }
        }



        /// <summary>
        /// Sends 8 random bytes as a 12-character Base64 literal in a SELECT and reports true only
        /// if the same text comes back; any error gives false.
        /// </summary>
        public bool TestConnector(ProgressTraitment Traitment, IDbConnection Connection)
        {
            RandomNumberGenerator RNG = RandomNumberGenerator.Create();
            byte[] SendChallenge = new byte[8];
            RNG.GetBytes(SendChallenge);
            string Challenge = Convert.ToBase64String(SendChallenge);
            bool isOk = false;
            try
            {
                SQLDirectReader Rd = new SQLDirectReader(Connection, string.Format("SELECT '{0}'", Challenge));
                Rd.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        if (SqlDataResult.DataReader.GetString(0) == Challenge)
                            isOk = true;
                    }
                };
                Rd.Execute(Traitment);
            }
            catch { }
            return isOk;
        }
        /// <summary>
        /// Pattern check on the lowercased message; e.g. "Timeout expired" matches through
        /// "timeout".
        /// </summary>
        public bool IsSGBDMOverloaded(DbException e)
        {
            string ErrTxt = e.Message.ToLower();
            if (
                ErrTxt.Contains("timeout") ||
                 ErrTxt.Contains("deadlock") ||
                 ErrTxt.Contains("could not read block") ||
                 ErrTxt.Contains("canceling statement due") ||
                 ErrTxt.Contains("permission denied") ||
                 ErrTxt.Contains("invalid block"))
                return true;
            return false;
        }
        /// <summary>
        /// Searches the exception chain for a DbException with UEG_Exception.ContainsDbError and
        /// returns false when none is found.
        /// </summary>
        public bool IsSGBDMOverloaded(Exception e)
        {
            DbException dbe = UEG_Exception.ContainsDbError(e);
            if (dbe != null)
                return this.IsSGBDMOverloaded(dbe);
            return false;
        }

        /// <summary>
        /// Stores "recommended version/ProductRelease" under SGBDM_NO_UPDATE and stops reporting
        /// the server as outdated. It needs Version_A_Avoir from an original connection, because
        /// ToString on null throws.
        /// </summary>
        public void SignalNoSGBDMUpdateWanted(ProgressTraitment SignalTraitment, IDbConnection SqlConnection)
        {
            this.SetInternalDataValue(SignalTraitment, SqlConnection, InternalDataTypes.StopAskSGBDMUpdateAsk, this._Version_A_Avoir.ToString() + "/" + LoadPack.ProductRelease);
            this._SGBDM_Ideal_Update = true;
        }


        public void SignalSGBDMLockForUpdate(bool Block)
        {
            if (Block)
                this._State |= PoolerState.UpdatingSGBDM;
            else
                this._State &= ~PoolerState.UpdatingSGBDM;
        }

        public void SignalConversionError()
        {
            this._State |= PoolerState.ConversionError;
        }


        /// <summary>
        /// CloseConnections empties it, and NeedToDownloadFromParent compares it with the marker
        /// written by SetReloadBaseTag.
        /// </summary>
        public void _SetBaseUID(string BaseUID)
        {
            this._BDD_UID = BaseUID;

        }

        /// <summary>
        /// Runs a one-row SELECT. It returns false only when the inner exception is a DbException
        /// classed as UndefinedTable, and rethrows other DbExceptions; a failure with no inner
        /// exception, or with a non-database inner one, still returns true.
        /// </summary>
        public bool TestTable(ProgressTraitment TestTraitment, IDbConnection SqlConnection, string TableName)
        {
            try
            {
                SQLDirectReader R = new SQLDirectReader(SqlConnection, "SELECT * FROM " + TableName + " LIMIT 1");
                R.Execute(TestTraitment);
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    e = e.InnerException;
                    if (e is DbException)
                    {
                        if (StringSQL.GetSqlCommonError((DbException)e) == StringSQL.SqlCommonError.UndefinedTable)
                        {
                            return false;
                        }
                        else
                            throw e;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// crée la table interne InternalDatas si besoin et y assure les valeurs par défaut
        /// </summary>
        /// <param name="CheckTraitment"></param>
        /// <param name="SqlConnection"></param>
        public void AssureInternalConfigTableExists(ProgressTraitment CheckTraitment, IDbConnection SqlConnection)
        {
            // Creates the table when TestTable reports it missing, then seeds LAST_BACKUP and
            // LAST_RESTORE only if absent, which also fills the cached dates. Example: a new base
            // gets backup 2000-01-01 and restore set to now.
            lock (this._InternalValueSyncObj)
            {
                if (!this.TestTable(CheckTraitment, SqlConnection, "internaldatas"))
                {
                    IDbCommand Cmd = SqlConnection.CreateCommand();
                    Cmd.CommandText = "CREATE TABLE InternalDatas (data_name VARCHAR(255) NOT NULL, data_value VARCHAR(255) NOT NULL, PRIMARY KEY(data_name))";
                    Cmd.ExecuteNonQuery();
                }
                this.GetInternalDataValue(CheckTraitment, SqlConnection, InternalDataTypes.LastBackup, "2000-01-01 00:00:00");
                this.GetInternalDataValue(CheckTraitment, SqlConnection, InternalDataTypes.LastRestore, StringSQL.FormatSQLDateTime(DateTime.Now));
            }
        }

        /// <summary>
        /// Maps each data type to its stored key; an unmapped value throws NotSupportedException.
        /// </summary>
        private String GetKeyFromInternalDataTypes(InternalDataTypes Type)
        {
            switch (Type)
            {
                case InternalDataTypes.TagBase:
                    return "BDDTAG";
                case InternalDataTypes.StopAskSGBDMUpdateAsk:
                    return "SGBDM_NO_UPDATE";
                case InternalDataTypes.BddNUR:
                    return "BDDNUR";
                case InternalDataTypes.LastBackup:
                    return "LAST_BACKUP";
                case InternalDataTypes.LastRestore:
                    return "LAST_RESTORE";
                case InternalDataTypes.LastSyncBDD:
                    return "LAST_SYNC";
                case InternalDataTypes.LastSyncRepMap:
                    return "LAST_SYNC_REPMAP";
                case InternalDataTypes.CleanRepMap:
                    return "CLEANED_REPMAP";
                case InternalDataTypes.UpgradeDb:
                    return "UPGRADEDB";
                case InternalDataTypes.RensarenBinaryDate:
                    return "RENSAREN_BINARY_DATE";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only the two date keys update the in-memory cache; other types are ignored here.
        /// </summary>
        private void _AffectCacheValues(InternalDataTypes Type, String Value)
        {
            switch (Type)
            {
                case InternalDataTypes.LastBackup:
                    this._BDD_LAST_BACKUP = StringSQL.FromSQLDateTime(Value);
                    break;
                case InternalDataTypes.LastRestore:
                    this._BDD_LAST_RESTORE = StringSQL.FromSQLDateTime(Value);
                    break;

            }
        }

        /// <summary>
        /// Returns the stored value and caches it when the row exists. Otherwise it inserts
        /// DefaultValue and returns it, so a read also creates the key. The key goes into the query
        /// as is, while the stored values pass through AddSlash.
        /// </summary>
        public String GetInternalDataValue(ProgressTraitment GetTraitment, IDbConnection SqlConnection, InternalDataTypes Type, String DefaultValue)
        {
            lock (this._InternalValueSyncObj)
            {
                String Key = this.GetKeyFromInternalDataTypes(Type);

                SQLDirectReader R = new SQLDirectReader(SqlConnection, String.Format("SELECT data_value FROM InternalDatas WHERE data_name = '{0}'", Key));
                R.ContextReturnData = null;
                R.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
                R.Execute(GetTraitment);

                if (R.ContextReturnData != null)
                {
                    String Ret = Convert.ToString(R.ContextReturnData);
                    this._AffectCacheValues(Type, Ret);
                    return Ret;
                }

                SQLDirectReader Rw = new SQLDirectReader(SqlConnection, new SQLQuery[]{
                    new SQLQuery(0, TypeQuery.NonQuery, String.Format("INSERT INTO InternalDatas (data_name, data_value) VALUES ('{0}', '{1}')", Key, StringSQL.AddSlash(DefaultValue)))
                 });
                Rw.Execute(GetTraitment);

                this._AffectCacheValues(Type, DefaultValue);
                return DefaultValue;
            }
        }

        public void SetInternalDataValue(ProgressTraitment SetTraitment, IDbConnection SqlConnection, InternalDataTypes Type, String Value)
        {
            lock (this._InternalValueSyncObj)
            {
                // Passing Value as the default inserts it when the key is missing, so the equality
                // check returns early. Example: absent key and Value "x" insert "x" and return; a
                // stored "a" falls through to the update.
                if (this.GetInternalDataValue(SetTraitment, SqlConnection, Type, Value) == Value)
                    return;
                String Key = this.GetKeyFromInternalDataTypes(Type);
                // The direct command runs on the caller's connection, outside any progress
                // handling.
                IDbCommand Cmd = SqlConnection.CreateCommand();
                Cmd.CommandText = String.Format("UPDATE InternalDatas SET data_value = '{1}' WHERE data_name = '{0}'", Key, StringSQL.AddSlash(Value));
                Cmd.ExecuteNonQuery();

                SQLDirectReader W = new SQLDirectReader(SqlConnection, new SQLQuery[]{
                    new SQLQuery(0, TypeQuery.NonQuery,  String.Format("UPDATE InternalDatas SET data_value = '{1}' WHERE data_name = '{0}'", Key, StringSQL.AddSlash(Value)))
                 });
                W.Execute(SetTraitment);
                this._AffectCacheValues(Type, Value);
            }
        }

        /// <summary>
        /// Permet de changer le Tag de bddtag
        /// </summary>
        /// <param name="ChangeTraitment"></param>
        /// <param name="SqlConnection"></param>
        /// <param name="NewTag"></param>
        public void ChangeBDDTag(ProgressTraitment ChangeTraitment, IDbConnection SqlConnection, String NewTag)
        {
            // Stores the tag in the base, then updates the cached BDD_UID.
            this.SetInternalDataValue(ChangeTraitment, SqlConnection, InternalDataTypes.TagBase, NewTag);
            this._SetBaseUID(NewTag);
        }

        /// <summary>
        /// Marque la base comme devant être rechargée depuis le parent
        /// </summary>
        /// <param name="ChangeTraitment"></param>
        /// <param name="SqlConnection"></param>
        public void SetReloadBaseTag(ProgressTraitment ChangeTraitment, IDbConnection SqlConnection)
        {
            // Writes the marker tag, so NeedToDownloadFromParent turns true, and marks the base as
            // not intact.
            this.ChangeBDDTag(ChangeTraitment, SqlConnection, "need-download");
            this._BaseIntegrityCheck = false;
        }

        /// <summary>
        /// Reflects only the in-memory UID: true after SetReloadBaseTag or ChangeBDDTag with the
        /// same marker, false again once CloseConnections empties it.
        /// </summary>
        public bool NeedToDownloadFromParent
        {
            get
            {
                if (this._BDD_UID == "need-download")
                    return true;
                return false;
            }
        }


        public string BDD_UID
        {
            get { return _BDD_UID; }
        }


        /// <summary>
        /// -2 when BDDNUR could not be read or has not been read yet, -1 when the key was absent
        /// and seeded.
        /// </summary>
        public int BDD_NUR
        {
            get { return _BDD_NUR; }
        }



        #endregion


        public void SetBaseIntegrity(bool baseIntegrity)
        {
            this._BaseIntegrityCheck = baseIntegrity;
        }
        /// <summary>
        /// Lowering the limit does not close existing connections; new ones are simply not created
        /// until the count drops below it.
        /// </summary>
        public int MaxConcurrentConnect
        {
            get
            {
                return this._MaxConcurrentConnect;
            }

            set
            {
                lock (this._ConnectionsAll)
                {
                    this._MaxConcurrentConnect = value;
                }
            }
        }

        public int NbActiveConnections
        {
            get
            {
                lock (this._ConnectionsAll)
                {
                    return this._ConnectionsAll.Count;
                }
            }
        }
        /// <summary>
        /// All owned wrappers minus queued ones, both read under the same lock.
        /// </summary>
        public int NbUsedConnections
        {
            get
            {
                lock (this._ConnectionsAll)
                {
                    return this._ConnectionsAll.Count - this._ConnectionsAvailable.Count;
                }
            }
        }

        /// <summary>
        /// Looks up the wrapper under the pool lock, then runs the SET commands outside it;
        /// connections from another pool are ignored.
        /// </summary>
        public void SetOptimisation(IDbConnection SqlConnection, int geqo_threshold, int join_collapse_limit, int from_collapse_limit)
        {
            SqlConnection SqlConn = null;
            lock (this._ConnectionsAll)
            {
                if (this._DbConnection2SqlConnection.ContainsKey(SqlConnection))
                    SqlConn = this._DbConnection2SqlConnection[SqlConnection];
            }
            if (SqlConn != null)
                SqlConn.SetOptimisation(geqo_threshold, join_collapse_limit, from_collapse_limit);
        }

        /// <summary>
        /// Restores the settings captured at open time; unknown connections are ignored.
        /// </summary>
        public void RestaureOptimisation(IDbConnection SqlConnection)
        {
            SqlConnection SqlConn = null;
            lock (this._ConnectionsAll)
            {
                if (this._DbConnection2SqlConnection.ContainsKey(SqlConnection))
                    SqlConn = this._DbConnection2SqlConnection[SqlConnection];
            }
            if (SqlConn != null)
                SqlConn.RestaureOptimisation();
        }




        /// <summary>
        /// Prepare handlers may set CancelConnection. OriginalSqlConnection handlers may set
        /// CancelConnection, EmergencyDone, SGBDM_Can_Be_Updated and SGBDM_ConsideredUpdate, and
        /// EmergencyAccepted tells them whether emergency mode is allowed.
        /// </summary>
        public class OriginalSqlConnectionEventArgs
        {
            public ProgressTraitment ConnectionTraitment;
            public IDbConnection SqlConnection;
            public bool CancelConnection = false;
            public bool SGBDM_Can_Be_Updated = false;
            public bool SGBDM_ConsideredUpdate = true;
            public bool EmergencyAccepted = false;
            public bool EmergencyDone = false;
        }
    }
}
