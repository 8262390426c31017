/*
 * Abstract base of the replication service that holds shared statistics and the counters used to
 * stamp new operations. It caches the database size and operation queue figures, and adds stats
 * published by running work on top of the last snapshot. Three ID caches (op_id, pk_id and the
 * per-priority arrival key OA) are guarded by one monitor. A zero or null cache is loaded lazily
 * from the operations table on the next request, and ResetCacheOperations forces that reload.
 * Arrival keys handed out stay pending until confirmed, and GetMaxLOA reports only keys below the
 * lowest pending one. Messaging, broadcast and work-queue members are left abstract.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Threading;

using logger;
using RepGestionSQL;
using RepClient;
using NetworkLayer;
using NetworkLayer.Comm;
using NetworkLayer.Stats;
using RepGestionBase.Replication;
using TemplateObjet.ParamsControl;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase.Replication.Utilities;
using System.Data;
using TemplateObjet;

namespace RepGestionBase
{
    public abstract class ReplicationDaemon : TALDABEXDaemon
    {
        public IOLicence.IOLicenceKeeper Environment => _environment;
        /// <summary>
        /// Single-recipient form with no extra addressees, no target directory and no attachments.
        /// </summary>
        public void SendIMessage(ProgressTraitment SendTraitment, RepEnvironment RepEnv, IDbConnection SqlConnection, string Expediteur, string NoProfilDestinataire, string Subject, string MessageBody)
        {
            this.SendIMessage(SendTraitment, RepEnv, SqlConnection, Expediteur, new string[] { NoProfilDestinataire }, "", Subject, MessageBody, "", null);
        }
        /// <summary>
        /// Demande une resynchronisation générale : l'opération vide rep_sync puis y inscrit une
        /// demande pour chaque réplicateur actif (InstGeneralResync avec DoSync).
        /// </summary>
        public NoReturns GeneralResync(ProgressTraitment Traitment, RepEnvironment RepEnv, IDbConnection SqlConnection)
        {
            Operation Opr = new Operation();
            Opr.Instructions.Add(new InstGeneralResync(true));
            return Opr.TraitementOperation(Traitment, RepEnv, SqlConnection);
        }
        /// <summary>
        /// Set in the constructor to the number of RepPriorities values. It sizes the per-priority
        /// arrays and bounds the priorities accepted from the database. Indexing by (int)Priority
        /// relies on those values running from 0 to this count minus one.
        /// </summary>
        public readonly int NbPrioritiesHandled = 0;

        /// <summary>
        /// Used by the ReInitialize methods when no connection is passed. Its URL path also
        /// supplies the database name for the size query.
        /// </summary>
        public readonly RepGestionSQL.SqlConnectionsPool SqlPool = new RepGestionSQL.SqlConnectionsPool();
        public RepGestionBase.Replication.Utilities.RepMap LocalReplicationMap = null;
        public RepGestionBase.Replication.Utilities.RepMap LocalOldOpsReplicationMap = null;

        /// <summary>
        /// One list per priority of arrival keys given out by GetNewOA and not yet confirmed. The
        /// array itself is the lock object for all of them.
        /// </summary>
        private List<ulong>[] _OAValidities = null;

        #region Gestion des NL
        protected IOLicence.IOLicenceKeeper _environment = null;
        public readonly IOLicence.IOLicence Licence = new IOLicence.IOLicence();
        #endregion
        protected RepClient.RepConfig _config = null;
        public RepClient.RepConfig Config => _config;

        #region Fonctions de la classe
        #region Informations sur les opérations
        private UInt64 _CacheDbSize = 0;
        /// <summary>
        /// Queue snapshot from the last RefreshDbStats. While it is null, PeekQueueStats returns
        /// null.
        /// </summary>
        private CacheOperationStats _CacheOp = null;
        /// <summary>
        /// Counts added by _PublishStats since the last snapshot; each refresh replaces it with a
        /// new zeroed instance.
        /// </summary>
        private CacheOperationStats _CacheComputingOp = new CacheOperationStats();
        private NetworkLayer.Stats.NWStats _NbOperationsSecond = new NWStats();

        public bool IsIsolated => _IsolationMode;

        internal void _PublishStats(CacheOperationStats StatsToAdd)
        {
            // The field is read once so that the object locked is the one updated, even if a
            // refresh swaps the field meanwhile. Additions to a replaced instance are dropped with
            // it.
            var lCacheComputingOp = _CacheComputingOp;
            if (lCacheComputingOp != null)
            {
                lock (lCacheComputingOp)
                {
                    lCacheComputingOp.Nb += StatsToAdd.Nb;
                    lCacheComputingOp.Size += StatsToAdd.Size;
                    lCacheComputingOp.NbErr += StatsToAdd.NbErr;
                }
            }
        }

        /// <summary>
        /// Returns the stored queue counts plus the counts published since. Example: 10 queued and
        /// 3 published give Nb 13.
        /// </summary>
        public RepDbStats PeekQueueStats()
        {
            RepDbStats Result = null;
            var CacheOp = _CacheOp;
            var CacheOpComputing = _CacheComputingOp;
            if (CacheOp != null)
            {
                Result = new RepDbStats();
                Result.DBSize = _CacheDbSize;

                Result.OpQueue.Nb = CacheOp.Nb;
                Result.OpQueue.Size = CacheOp.Size;
                Result.OpQueue.NbErr = CacheOp.NbErr;

                if (CacheOpComputing != null)
                {
                    Result.OpQueue.Nb += CacheOpComputing.Nb;
                    Result.OpQueue.Size += CacheOpComputing.Size;
                    Result.OpQueue.NbErr += CacheOpComputing.NbErr;
                }
            }
            return Result;
        }

        public void RefreshDbStats(ProgressTraitment InterrogationTraitment, IDbConnection SqlConnection)
        {
            //On commence par la taille de la base
            try
            {
                ALogs.Enter(true, "Calcul de la taille de la base...");
                try
                {
                    // The database name comes from the pool's URL, with quotes doubled, while the
                    // query runs on the given connection. A null path yields an empty name.
                    SQLDirectReader Query = new SQLDirectReader(SqlConnection, String.Format("SELECT pg_database_size('{0}')", (SqlPool.DbURL.Path ?? "").Replace("'", "''")));
                    Query.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                            _CacheDbSize = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(0));
                    };
                    Query.Execute(InterrogationTraitment);
                }
                catch (Exception Ex)
                {
                    throw ALogs.Encapsulate(Ex);
                }
                finally
                {
                    ALogs.Exit();
                }
            }
            catch (Exception Ex)
            {
                // A failure to read the size is only logged, so the queue statistics below are
                // still refreshed.
                AddLogWarning(Ex);
            }

            //Puis les statistiques pour les opérations
            _CacheOp = null;
            // With the snapshot already cleared, readers get null rather than mixing the old queue
            // with the zeroed counters until the new snapshot is stored.
            _CacheComputingOp = new CacheOperationStats();
            _CacheOp = CacheOperationStats.RefreshQueueStats(this, InterrogationTraitment, SqlConnection);
        }
        #endregion

        #region Informations persos
        protected bool _IsolationMode = false;

        #region Gestion du cache des IDs de replicateurs (optimisation)
        public void ResetCacheOperations(TemplateObjet.ProgressTraitment Traitment)
        {
            // Zero and null are the markers for "not loaded", so the next GetNew call reloads each
            // cache from the database.
            Traitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
            try
            {
                _CacheOPID = 0;
                _CachePKID = 0;
                _CachesOA = null;
            }
            finally
            {
                Monitor.Exit(ObjSyncCacheOperationIDAccess);
            }
        }
        private void _InvalidateOA(RepPriorities Priority, ulong OA)
        {
            lock (_OAValidities)
                _OAValidities[(int)Priority].Add(OA);
        }
        /// <summary>
        /// Removes one occurrence of the key handed out by GetNewOA; until then GetMaxLOA stays
        /// below it.
        /// </summary>
        internal void ConfimOA(RepPriorities Priority, ulong OA)
        {
            lock (_OAValidities)
                _OAValidities[(int)Priority].Remove(OA);
        }
        public int GetLockedOAs()
        {
            int Sum = 0;
            lock (_OAValidities)
                foreach (List<ulong> liArray in _OAValidities)
                    Sum += liArray.Count;

            return Sum;
        }
        /// <summary>
        /// Starts from the last key given out for the priority and lowers it to one below the
        /// smallest pending key. Example: cache 120 with 115 and 118 pending gives 114. A pending 0
        /// is skipped so the unsigned subtraction cannot wrap. Returns 0 while the cache is
        /// unloaded.
        /// </summary>
        public UInt64 GetMaxLOA(RepPriorities Priority)
        {
            // Takes the monitor before _OAValidities, the same order GetNewOA follows through
            // _InvalidateOA.
            lock (ObjSyncCacheOperationIDAccess)
            {
                RepOA lCachesOA = _CachesOA;

                if (lCachesOA != null)
                {
                    UInt64 Result = lCachesOA[Priority];

                    lock (_OAValidities)
                        foreach (ulong OA in _OAValidities[(int)Priority])
                            if (OA != 0)
                            {
                                UInt64 Value = OA - 1;
                                if (Value < Result)
                                    Result = Value;
                            }
                    return Result;
                }
                return 0;
            }
        }

        public void ReInitializeOACache(ProgressTraitment GetTraitment, IDbConnection SqlConnection)
        {
            ALogs.Enter(true, "Mise en cache des clés d'arrivée d'opérations...");
            try
            {
                ALogs.ChangeStep("Attente Monitor");
                // Monitors are re-entrant, so GetNewOA, already holding this one, can call in
                // here.
                GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
                try
                {
                    int pLength;
                    ALogs.ChangeStep("Calcul");
                    // Copied to a local for the reader delegate, which rejects priorities outside
                    // 0..count-1 with a warning.
                    pLength = NbPrioritiesHandled;
                    // The cache stays null during the load and is published only after the query
                    // completes. If the query throws, it stays null and the next GetNewOA retries.
                    _CachesOA = null;
                    RepOA lCachesOA = new RepOA(this);
                    string SQLCMD = "SELECT priority, COALESCE(MAX(oa), 0) FROM operations GROUP BY priority";
                    SQLDirectReader Query;
                    if (SqlConnection == null)
                        Query = new SQLDirectReader(SqlPool, SQLCMD);
                    else
                        Query = new SQLDirectReader(SqlConnection, SQLCMD);

                    Query.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            int nPriority = SqlDataResult.DataReader.GetInt32(0);
                            if (nPriority >= 0 && nPriority < pLength)
                            {
                                UInt64 oa = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(1));
                                lCachesOA[(RepPriorities)nPriority] = oa;
                            }
                            else
                                AddLogWarning(LoadResources.LoadPack.StringFormat("Priorité d'opération «{0}» non supportée dans la base !", nPriority));
                        }
                    };

                    Query.Execute(GetTraitment);
                    _CachesOA = lCachesOA;
                }
                finally
                {
                    Monitor.Exit(ObjSyncCacheOperationIDAccess);
                }
            }
            finally
            {
                ALogs.Exit();
            }
        }
        /// <summary>
        /// The caller receives the incremented key, which is also marked pending, and must later
        /// call ConfimOA. Example: cache 120 returns 121 with 121 pending.
        /// </summary>
        internal UInt64 GetNewOA(ProgressTraitment GetTraitment, IDbConnection SqlConnection, RepPriorities Priority)
        {
            GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
            try
            {
                if (_CachesOA == null)
                    ReInitializeOACache(GetTraitment, SqlConnection);


                ++_CachesOA[Priority];
                _InvalidateOA(Priority, _CachesOA[Priority]);
                return _CachesOA[Priority];
            }
            finally
            {
                Monitor.Exit(ObjSyncCacheOperationIDAccess);
            }
        }

        public void ReInitializeOPIDCache(ProgressTraitment GetTraitment, IDbConnection SqlConnection)
        {
            ALogs.Enter(true, "Mise en cache des clés d'opérations...");
            try
            {
                ALogs.ChangeStep("Attente Monitor");
                GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
                try
                {
                    ALogs.ChangeStep("Calcul");
                    _CacheOPID = 0;
                    // op_id keeps the node's NUR in the low 14 bits and a counter above them. Only
                    // this node's ids are scanned, and the shift keeps just the counter.
                    string SQLCMD = String.Format("SELECT COALESCE(MAX(op_id), 0) >> {0} FROM operations WHERE (op_id&{1}) = {2}", 14, 16383, _environment.NUR);
                    SQLDirectReader Query;
                    if (SqlConnection == null)
                        Query = new SQLDirectReader(SqlPool, SQLCMD);
                    else
                        Query = new SQLDirectReader(SqlConnection, SQLCMD);

                    Query.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            _CacheOPID = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(0));
                        }
                    };
                    Query.Execute(GetTraitment);

                    // The counter stored in maxtable must belong to this NUR unless it is zero,
                    // and it raises the cache when it is higher than what the operations table
                    // shows.
                    SQLCMD = "SELECT max_no_interne FROM maxtable WHERE nomtable = 'operations'";
                    if (SqlConnection == null)
                        Query = new SQLDirectReader(SqlPool, SQLCMD);
                    else
                        Query = new SQLDirectReader(SqlConnection, SQLCMD);

                    Query.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            UInt64 maxValue = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(0));
                            if (((Int64)(maxValue & 16383UL) != _environment.NUR) && (maxValue != 0))
                                throw new UEG_Exception(16777218
                                        , _environment.NUR
                                        , maxValue & 16383UL
                                        , maxValue);
                            // Example: 688133 with NUR 5 passes the check and yields counter 42.
                            maxValue = maxValue >> 14;
                            if (_CacheOPID < maxValue)
                                _CacheOPID = maxValue;
                        }
                    };
                    Query.Execute(GetTraitment);
                    Information(LoadResources.LoadPack.StringFormat("Prochain ID d'opération pour ce service : {0}/{1}", _environment.NUR, _CacheOPID + 1));
                }
                finally
                {
                    Monitor.Exit(ObjSyncCacheOperationIDAccess);
                }
            }
            finally
            {
                ALogs.Exit();
            }
        }
        internal ulong GetNewOPID(ProgressTraitment GetTraitment, IDbConnection SqlConnection)
        {
            GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
            try
            {
                if (_CacheOPID == 0)
                    ReInitializeOPIDCache(GetTraitment, SqlConnection);

                ++_CacheOPID;
                // Example: NUR 5 and counter 41 become 42, returning 42*16384+5 = 688133.
                return (_CacheOPID << 14) + (ulong)_environment.NUR;
            }
            finally
            {
                Monitor.Exit(ObjSyncCacheOperationIDAccess);
            }
        }


        public void ReInitializePKIDCache(ProgressTraitment GetTraitment, IDbConnection SqlConnection)
        {
            ALogs.Enter(true, "Mise en cache des clés primaires d'opérations...");
            try
            {
                ALogs.ChangeStep("Attente Monitor");
                GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
                try
                {
                    ALogs.ChangeStep("Calcul");
                    _CachePKID = 0;
                    // Unlike op_id, primary keys are a single sequence over all operations, with
                    // no NUR partition.
                    string SQLCMD = "SELECT COALESCE(MAX(pk_id), 0) FROM operations";
                    SQLDirectReader Query;
                    if (SqlConnection == null)
                        Query = new SQLDirectReader(SqlPool, SQLCMD);
                    else
                        Query = new SQLDirectReader(SqlConnection, SQLCMD);

                    Query.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            _CachePKID = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(0));
                        }
                    };
                    Query.Execute(GetTraitment);
                }
                finally
                {
                    Monitor.Exit(ObjSyncCacheOperationIDAccess);
                }
            }
            finally
            {
                ALogs.Exit();
            }
        }

        internal ulong GetNewPKID(ProgressTraitment GetTraitment, IDbConnection SqlConnection)
        {
            GetTraitment.CancelableEnterMonitor(ObjSyncCacheOperationIDAccess);
            try
            {
                // Zero means "not loaded", so an empty table reloads only until the first key, 1,
                // is handed out.
                if (_CachePKID == 0)
                    ReInitializePKIDCache(GetTraitment, SqlConnection);

                return ++_CachePKID;
            }
            finally
            {
                Monitor.Exit(ObjSyncCacheOperationIDAccess);
            }
        }

        /// <summary>
        /// One monitor guards all three ID caches. The GetNew methods hold it while calling the
        /// ReInitialize methods, which enter it again.
        /// </summary>
        private readonly object ObjSyncCacheOperationIDAccess = new object();
        private UInt64 _CacheOPID = 0;
        private UInt64 _CachePKID = 0;
        private RepOA _CachesOA = null;
        #endregion

        public double NbOperationsSecond => _NbOperationsSecond.ValuePerSecond;
        internal void _StatsOperations(Operation Op)
        {
            // Each processed operation counts as one event in the rate reported by
            // NbOperationsSecond.
            _NbOperationsSecond.Collect(1);
        }
        #endregion
        #endregion

        #region Interface Module
        public ReplicationDaemon(logger.VLogger LogHandler, IVNWQuery[] Queries) : base(LogHandler, Queries)
        {
            // Priorities must be counted before the per-priority lists are allocated below.
            NbPrioritiesHandled = Enum.GetValues(typeof(DalvaFen.Constantes.RepPriorities)).Length;
            LocalReplicationMap = new RepMap(this);

            _OAValidities = new List<UInt64>[NbPrioritiesHandled];
            for (int I = 0; I < NbPrioritiesHandled; ++I)
                _OAValidities[I] = new List<UInt64>();
        }

        // Abstract:
        public abstract string NoReplicateur { get; }
        public abstract bool IsTLR { get; }
        public abstract bool HaveChild { get; }


        // Interface:
        public abstract TemplateObjet.ParamsControl.ParamsSet ParamsSet { get; }
        public abstract void SendIMessage(ProgressTraitment SendTraitment, RepEnvironment RepEnv, IDbConnection SqlConnection, string Expediteur, string[] NosProfilDestinataire, string Destinataires, string Subject, string MessageBody, string TargetDirectory, IEnumerable<RepGestionBase.Utilitaire.IMessage.MetierMsgAttachement> Attachements);
        public abstract void EnqueueWork(ProgressTraitment Traitment, DalvaFen.RepQueuedWork Work);
        public abstract void SignalNewOperations(RepPriorities Priority, RepGestionBase.Replication.RepJob.OperationWay OpWay, int IdSlot);
        public abstract void RefreshQueueStats();
        public abstract void OnNewDelayedOperations();
        public abstract ReplicationTriggers CreateNewTriggersEnv();

        public abstract void Notify(ProgressTraitment BroadcastTraitment, string NoticeMsg, string NoticeData, DalvaFen.Utilitaires.SessionType MaskSend, TALDABEXSlot Exception);
        public abstract void OptionalBroadCast(ProgressTraitment BroadcastTraitment, string NoticeMsg, string NoticeData, DalvaFen.Utilitaires.SessionType MaskSend, bool ReachDownside, bool ReachUpside, TALDABEXSlot Exception);
        /// <summary>
        /// Notice facultative pour les seules sessions démon de ce serveur, ni vers le bas ni vers le haut.
        /// </summary>
        public void OptionalBroadCast(ProgressTraitment BroadcastTraitment, string NoticeMsg, string NoticeData)
        {
            OptionalBroadCast(BroadcastTraitment, NoticeMsg, NoticeData, DalvaFen.Utilitaires.SessionType.Daemon, false, false, null);
        }
        public abstract void PushProgression(ProgressTraitment BroadcastTraitment, string InProgressTraitment, int Percent);
        public abstract void PushProgression(ProgressTraitment BroadcastTraitment, string InProgressTraitment, string NoProfil, int Percent);
        public abstract ProgressTraitment GetGeneralTraitment();
        public abstract RepEnvironment CreateEnvironment();
        #endregion
    }
    /// <summary>
    /// Abstract hooks for an operation: Register receives an operation and Commit receives the
    /// results, both using the caller's connection and progress object.
    /// </summary>
    public abstract class ReplicationTriggers
    {
        protected ReplicationTriggers()
        {
        }
        public abstract void Commit(TemplateObjet.ProgressTraitment Traitment, System.Data.IDbConnection SqlConnection, RepGestionBase.Replication.NoReturns Results);
        public abstract void Register(TemplateObjet.ProgressTraitment Traitment, System.Data.IDbConnection SqlConnection, RepGestionBase.Replication.Operation Op);
    }
}
