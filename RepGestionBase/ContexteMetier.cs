/*
 * Holds the per-run context that business code receives: a connection pool, progress object, user
 * parameters, rights, licence and store and replicator numbers. When a replicator number is given,
 * the constructor loads that replicator's store set through a static cache shared by every context
 * and keyed by licence and replicator. ContexteReplicateur implements the abstract members by
 * forwarding logs and queued work to the daemon. It either executes operations at once or buffers
 * them under a transaction name until Commit. All transaction-state changes go through one sync
 * object, entered through the progress object and released with Monitor.Exit in a finally block.
 */
using System.Collections.Generic;
using System.Threading;

using System;
using System.Data;

using RepGestionSQL;
using logger;
using DalvaFen;

using IOLicence;
using Filters;
using RepGestionBase.Replication.Utilities;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase.Replication;

namespace RepGestionBase
{
    /// <summary>
    /// Classe abstraite regroupant les infos sur l'environnement courant
    /// C'est par ce contexte d'exécution que l'on accéde aux différents objets de l'application
    /// C'est le seul paramètre des méthodes de toutes les classes métiers
    /// 
    /// RepGESTION
    /// Contexte = Base de données à traiter
    /// 
    /// RepREPLICATEUR (mode Batch)
    /// Contexte = Un cluster de BDD et un noeud racine, prêt à recevoir un jobs.xml
    /// </summary>
    public abstract class ContexteMetier
    {
        // La connexion
        readonly public ISqlConnectionsPool Pool = null;
        readonly public ProgressTraitment ProgressTraitment = null;
        readonly public IParamsValues UserParam = null;

        readonly public IOLicence.Rights Rights = null;
        readonly public string RepNoMagasin = null;
        readonly public string NoReplicateur = null;
        readonly public HashSet<Int64> MagasinsSegmentation = null;
        readonly public IOLicence.IOLicence IOLicence = null;

        readonly public int RepCaisse = 0;

        /// <summary>
        /// Two-level cache: licence ID, then replicator number, then the set of store numbers. It
        /// is static, so every context in the process shares it, and each access locks this
        /// dictionary.
        /// </summary>
        static Dictionary<string, Dictionary<string, HashSet<Int64>>> _DicMagasinGroupe = new Dictionary<string, Dictionary<string, HashSet<long>>>();

        /// <summary>
        /// Nombre d'opérations effectuées à partir du contexte métier
        /// Permet d'optimiser le nombre de commit / replicate
        /// </summary>
        protected int _Compteur = 0;
        /// <summary>
        /// In ContexteReplicateur the count is incremented only by operations sent outside a
        /// transaction, and it is reset to zero when a transaction begins.
        /// </summary>
        public int Compteur { get { return _Compteur; } }

        public ContexteMetier(  ProgressTraitment ProgressTraitment, 
                                ISqlConnectionsPool Pool, 
                                IParamsValues UserParam, 
                                Rights Rights, 
                                string RepNoMagasin, 
                                int RepCaisse,
                                IOLicence.IOLicence IOLicence,
                                string NoReplicateur)
        {
            this.Pool = Pool;
            this.ProgressTraitment = ProgressTraitment;
            this.UserParam = UserParam;
            this.Rights = Rights;
            this.RepNoMagasin = RepNoMagasin;
            this.RepCaisse = RepCaisse;
            this.IOLicence = IOLicence;
            this.NoReplicateur = NoReplicateur;

            // Any value other than the empty string triggers the lookup. With an empty value
            // MagasinsSegmentation stays null and IsSegmentation reports false.
            if (this.NoReplicateur != "")
                MagasinsSegmentation = ContexteMetier.GetMagasinGroupe(ProgressTraitment, Pool, this.IOLicence, this.NoReplicateur);
        }

        public abstract RepGestionBase.Replication.NoReturns SendToReplicateur(RepGestionBase.Replication.RepJob Job);
        public abstract RepGestionBase.Replication.NoReturns SendToReplicateur(RepGestionBase.Replication.Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins);
        public abstract void EnqueueWork(DalvaFen.RepQueuedWork Work);
        public abstract void Transaction();
        public abstract RepGestionBase.Replication.NoReturns Commit();
        public abstract void RollBack();
        public abstract void AddLogWarning(string Msg);
        public abstract void AddLogWarning(System.Exception Exception);
        public abstract void AddLogDebug(string Msg);
        public abstract void AddLogCritical(System.Exception Exception);
        public abstract void AddLogError(System.Exception Exception);

        public Filters.UserFilterComponent CreateFilter()
        {
            // The filter is built from the context's pool and the XmlFilter carried by the user
            // parameters, so UserParam must not be null here.
            return new Filters.UserFilterComponent(this.Pool, this.UserParam, this.UserParam.XmlFilter); 
        }

        public bool IsSegmentation
        {
            get
            {
                // An empty set counts as no segmentation. For example, a replicator whose filter
                // configuration lists no stores yields an empty set, and this returns false.
                return MagasinsSegmentation != null && MagasinsSegmentation.Count != 0;
            }
        }

        /// <summary>
        /// Methode static permettant de renvoyer le groupe de magasin associé à un replicateur
        /// </summary>
        /// <param name="ProgressTraitment"></param>
        /// <param name="Pool"></param>
        /// <param name="IOLicence"></param>
        /// <param name="No_replicateur"></param>
        /// <returns></returns>
        public static HashSet<Int64> GetMagasinGroupe(ProgressTraitment ProgressTraitment, ISqlConnectionsPool Pool, IOLicence.IOLicence IOLicence, string No_replicateur)
        {
            // The whole lookup, including the database read on a cache miss, runs under the lock.
            // Concurrent callers wait, and only one of them loads a given replicator.
            lock(_DicMagasinGroupe)
            {
                if (!_DicMagasinGroupe.ContainsKey(IOLicence.LicenceID))
                    _DicMagasinGroupe.Add(IOLicence.LicenceID, new Dictionary<string, HashSet<Int64>>());

                // A hit returns the cached HashSet instance itself, so every context using the
                // same licence and replicator shares one set object.
                if (_DicMagasinGroupe[IOLicence.LicenceID].ContainsKey(No_replicateur))
                    return _DicMagasinGroupe[IOLicence.LicenceID][No_replicateur];

                // The empty set is registered before the read runs, and the load below fills that
                // same instance.
                _DicMagasinGroupe[IOLicence.LicenceID].Add(No_replicateur, new HashSet<Int64>());

                RepGestionBase.Replication.Utilities.ReplicationFiltersConfig replicationfiltersconfig = new ReplicationFiltersConfig();
                RepGestionSQL.SQLDirectReader sqldirectreader = new SQLDirectReader(Pool);

                // The filter configuration is loaded inside the reader's RawTraitement callback,
                // using the reader's own SQL connection, and Execute on the next line drives that
                // callback.
                sqldirectreader.RawTraitement += delegate(SQLDirectReader sender)
                {
                    replicationfiltersconfig.Load(sender, sender.SQLConnection, No_replicateur);
                };

                sqldirectreader.Execute(ProgressTraitment);

                // Each store string is parsed with Convert.ToInt64, so a non-numeric entry throws
                // FormatException. Duplicates collapse in the HashSet: for example, "12", "12",
                // "7" gives {12, 7}.
                if (replicationfiltersconfig.Magasins != null)
                    foreach (string s in replicationfiltersconfig.Magasins)
                        _DicMagasinGroupe[IOLicence.LicenceID][No_replicateur].Add(System.Convert.ToInt64(s));

                return _DicMagasinGroupe[IOLicence.LicenceID][No_replicateur];
            }
        }


        /// <summary>
        /// Empties the whole cache for every licence, so the next GetMagasinGroupe call reads the
        /// database again.
        /// </summary>
        public static void ClearBuffer()
        {
            lock (_DicMagasinGroupe)
            {
                _DicMagasinGroupe.Clear();
            }
        }
    }

    /// <summary>
    /// Permet d'avoir les infos sur l'environnement courant 
    /// C'est par ce contexte d'exécution que l'on accéde aux différents objets de l'application
    /// C'est le seul paramètre des méthodes de toutes les classes métiers
    /// </summary>
    public class ContexteReplicateur : ContexteMetier
    {
        /// <summary>
        /// Serialises sending, Transaction, Commit and RollBack on this context so that
        /// _TransactionName cannot change while an operation is being routed.
        /// </summary>
        private readonly object ObjSync = new Object();
        /// <summary>
        /// Attribut usefull in the transaction mode, mark all instructions with a transaction name.
        /// </summary>
        private string _TransactionName = null;

        public readonly RepGestionBase.ReplicationDaemon Deamon = null;

        private readonly RepEnvironment RepEnvironment = null;

        /// <summary>
        /// The given connection is wrapped together with the daemon's pool. The store number comes
        /// from the daemon's remote configuration, not from RepEnvironment.NoMagasin, and the till
        /// number is fixed at 0.
        /// </summary>
        public ContexteReplicateur(ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, IDbConnection SqlConnection)
            : base(ProgressTraitment, 
                    new RepGestionSQL.SqlDirectConnection(RepEnvironment.Daemon.SqlPool, SqlConnection), 
                    RepEnvironment.UserParams,
                    RepEnvironment.UserRights,
                    RepEnvironment.Daemon.Config.RemoteConfiguration.NoMagasin,
                    0, 
                    RepEnvironment.Daemon.Licence,
                    RepEnvironment.Daemon.NoReplicateur)
        {
            this.RepEnvironment = RepEnvironment;
            Deamon = RepEnvironment.Daemon;
        }

        #region AddLog
        public override void AddLogWarning(string Msg)
        {
            this.RepEnvironment.Daemon.AddLogWarning(Msg);
        }

        public override void AddLogWarning(System.Exception Exception)
        {
            this.RepEnvironment.Daemon.AddLogWarning(Exception);
        }

        public override void AddLogDebug(string Msg)
        {
            this.RepEnvironment.Daemon.AddLogDebug(Msg);
        }

        public override void AddLogCritical(System.Exception Exception)
        {
            this.RepEnvironment.Daemon.AddLogCritical(Exception);
        }

        public override void AddLogError(System.Exception Exception)
        {
            this.RepEnvironment.Daemon.AddLogError(Exception);
        }
        #endregion

        /// <summary>
        /// The progress object is passed along with the work to the daemon's queue.
        /// </summary>
        public override void EnqueueWork(RepQueuedWork Work)
        {
            this.RepEnvironment.Daemon.EnqueueWork(this.ProgressTraitment, Work);
        }

        /// <summary>
        /// Hors transaction, l'opération est envoyée directement au replicateur.
        /// En transaction, elle est mise en attente jusqu'au "Commit" et là l'opération sera envoyée au replicateur.
        /// </summary>
        /// <param name="Op"></param>
        /// <returns>
        /// Si transaction la le tableau des noreturn est renvoyé à la fin du commit
        /// Ce n'est pas une erreur !
        /// </returns>
        RepGestionBase.Replication.NoReturns SendToReplicateur(Operation Op)
        {
            // Outside a transaction, the operation borrows a pooled connection and runs at once.
            // Inside one, it is only registered under the transaction name and runs when Commit is
            // called.
            this.ProgressTraitment.CancelableEnterMonitor(ObjSync);

            try
            {
                if (_TransactionName == null)
                {
                    IDbConnection cnx = Pool.GetConnection(this.ProgressTraitment);
                    try
                    {
                        // Only direct sends are counted; operations buffered in a transaction
                        // leave the counter unchanged.
                        _Compteur++;
                        return Op.TraitementOperation(this.ProgressTraitment, this.RepEnvironment, cnx);
                    }
                    finally
                    {
                        // The connection is handed back to the pool even when the operation
                        // throws.
                        Pool.Delock(cnx);
                    }
                }
                else
                {
                    return Replication.Operation.AddOperation(RepEnvironment, _TransactionName, Op);
                }
            }
            finally
            {
                Monitor.Exit(ObjSync);
            }
        }


        public override NoReturns SendToReplicateur(Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins)
        {
            // Wraps a single instruction set into an operation that carries its target stores,
            // priority and job type, then routes it like any other operation.
            Operation Op = new Operation();
            Op.Instructions.Add(Instructions);
            Op.No_Magasins = No_Magasins;
            Op.Priority = RepPriorities;
            Op.JobType = JobTypes;

            return this.SendToReplicateur(Op);
        }

        public override NoReturns SendToReplicateur(RepJob Job)
        {
            // Wraps an existing job into an operation and routes it through the same
            // direct-or-buffered path.
            return this.SendToReplicateur(new Operation(Job));
        }


        public override void Transaction()
        {
            this.ProgressTraitment.CancelableEnterMonitor(ObjSync);

            try
            {
                // Nesting is refused: a second Transaction call before Commit throws.
                if (_TransactionName != null)
                    throw new logger.UEG_Exception(16777374);

                _Compteur = 0;
                // The name returned here tags every later operation until Commit clears it.
                _TransactionName = Operation.BeginTransaction(RepEnvironment);
            }
            finally
            {
                Monitor.Exit(ObjSync);
            }
        }


        public override RepGestionBase.Replication.NoReturns Commit()
        {
            this.ProgressTraitment.CancelableEnterMonitor(ObjSync);

            try
            {
                // Commit without an open transaction throws.
                if (_TransactionName == null)
                    throw new logger.UEG_Exception(16777375);

                // Ce n'est pas un deadlock la première operation "Begin" renvoie le noreturns, la seconde est dans une transaction
                IDbConnection cnx = Pool.GetConnection(this.ProgressTraitment);
                try
                {
                    // Commits every operation buffered under the transaction name, using the Inner
                    // operation way, and returns their combined results.
                    return Operation.CommitTransaction(this.ProgressTraitment, this.RepEnvironment, cnx, RepGestionBase.Replication.RepJob.OperationWay.Inner, _TransactionName, null);
                }
                finally
                {
                    // The name is cleared even if the commit throws, so later sends go straight to
                    // the replicator again.
                    _TransactionName = null;

                    Pool.Delock(cnx);
                }
            }
            finally
            {
                Monitor.Exit(ObjSync);
            }
        }


        public override void RollBack()
        {
            this.ProgressTraitment.CancelableEnterMonitor(ObjSync);

            try
            {
                // With no open transaction this does nothing.
                if (_TransactionName != null)
                    Operation.RollBackTransaction(_TransactionName);
            }
            finally
            {
                Monitor.Exit(ObjSync);
            }
        }

    }
}
