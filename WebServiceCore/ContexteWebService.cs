/*
 * Business context that forwards replication work to the parent service's replication connector
 * rather than writing it itself. Transaction asks the connector for a named transaction and keeps
 * the name. Each SendToReplicateur tags its job with that name, counts it in _Compteur and saves
 * it through the connector. Commit or RollBack hands the name back and clears it, so one
 * transaction is open at a time per context.
 */
using System;

using LoadResources;

using TemplateObjet;

using DalvaFen;

using logger;

using IOLicence;

using RepGestionSQL;

using RepGestionBase;
using RepGestionBase.Replication;

using IOLicence;
using DalvaFen.Constantes;

namespace WebServiceCore
{
    public class ContexteWebService : ContexteMetier
    {
        private readonly RensarenWebService _ParentService;

        private readonly WebServiceSession _ForSession;

        /// <summary>
        /// Name of the open transaction. An empty string means none is open, which Transaction,
        /// Commit and RollBack test.
        /// </summary>
        private string _NomTransactionFile = "";

        /// <summary>
        /// Session-bound context: user data, shop and till code come from the session's token, and
        /// the replicator number comes from the connector's service information, so the connector
        /// must already be set on the parent service.
        /// </summary>
        internal ContexteWebService(RensarenWebService parentService, ProgressTraitment progressTraitment, ISqlConnectionsPool sqlPool, WebServiceSession forSession) : base(progressTraitment, sqlPool, forSession.UserParams, forSession.UserRights, forSession.UsedToken.NoMagasin, forSession.UsedToken.CodeCaisse, parentService.Licence, parentService._RepServiceConnector.ServiceInformation.NoReplicator)
        {
            _ParentService = parentService;
            _ForSession = forSession;
        }

        /// <summary>
        /// Context without a session: the base gets null user data, an empty shop and till 0, and
        /// connector calls then receive a null session.
        /// </summary>
        internal ContexteWebService(RensarenWebService parentService, ProgressTraitment progressTraitment, ISqlConnectionsPool sqlPool) : base(progressTraitment, sqlPool, null, null, "", 0, parentService.Licence, parentService._RepServiceConnector.ServiceInformation.NoReplicator)
        {
            _ParentService = parentService;
            _ForSession = null;
        }

        public override void AddLogCritical(Exception Exception)
        {
        }

        public override void AddLogDebug(string Msg)
        {
        }

        public override void AddLogError(Exception Exception)
        {
        }

        public override void AddLogWarning(Exception Exception)
        {
        }

        public override void AddLogWarning(string Msg)
        {
        }

        public override void Transaction()
        {
            // Calling Transaction again before Commit or RollBack raises an exception, so
            // transactions never nest.
            if (_NomTransactionFile != "")
            {
                throw new UEG_Exception(16777375);
            }
            // The job counter restarts for each new transaction.
            _Compteur = 0;
            _NomTransactionFile = _ParentService._RepServiceConnector.BeginTransaction(ProgressTraitment, _ForSession);
        }

        public override NoReturns Commit()
        {
            if (_NomTransactionFile != "")
            {
                NoReturns result = _ParentService._RepServiceConnector.Commit(ProgressTraitment, _ForSession, _NomTransactionFile);
                _NomTransactionFile = "";
                return result;
            }
            // With no open transaction nothing is sent to the connector and null is returned.
            return null;
        }

        public override void RollBack()
        {
            if (_NomTransactionFile != "")
            {
                _ParentService._RepServiceConnector.Rollback(ProgressTraitment, _ForSession, _NomTransactionFile);
                _NomTransactionFile = "";
            }
        }

        public override NoReturns SendToReplicateur(Instructions Instructions, RepPriorities RepPriorities, JobTypes JobType, string[] No_Magasins)
        {
            RepJob repJob = new RepJob(Instructions);
            repJob.Priority = RepPriorities;
            repJob.JobType = JobType;
            // A null shop list leaves the job's list as the RepJob constructor set it.
            if (No_Magasins != null)
            {
                repJob.No_Magasins = No_Magasins;
            }
            // Outside a transaction the job carries the empty name.
            repJob.NomDeTransation = _NomTransactionFile;
            _Compteur++;
            return _ParentService._RepServiceConnector.Save(ProgressTraitment, _ForSession, repJob);
        }

        public override NoReturns SendToReplicateur(RepJob job)
        {
            job.NomDeTransation = _NomTransactionFile;
            _Compteur++;
            return _ParentService._RepServiceConnector.Save(ProgressTraitment, _ForSession, job);
        }

        public override void EnqueueWork(RepQueuedWork Work)
        {
            throw new NotImplementedException();
        }
    }
}
