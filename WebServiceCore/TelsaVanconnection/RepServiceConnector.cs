/*
 * Abstract link to the replication service. Subclasses implement the On* calls; each public method
 * wraps its call in one shared lock and connects first when needed. Connect reads the service
 * information and reconnects the profiles it has recorded. ProfilConnect and ProfilDisconnect keep
 * a map from token uid to profile number, and credentials given at login are kept per profile for
 * subclasses. Transactions and job saves take the same lock, so calls from all sessions run one at
 * a time.
 */
using NetworkLayer.Utilitaires;

using TemplateObjet;
using DalvaFen.Constantes;

using IOLicence;
using Token = RepClient.RepStream.SessionToken;

using RepGestionBase.Replication;

using System.Collections.Generic;

namespace WebServiceCore.TelsaVanconnection
{
    public abstract class RepServiceConnector
    {
        public readonly RensarenWebService Service;
        public RepServiceConnector(RensarenWebService parentService)
        {
            Service = parentService;
        }

        /// <summary>
        /// Set by Connect; ContexteWebService reads the replicator number from it.
        /// </summary>
        public RepServiceConnectInfos ServiceInformation = null;
        public abstract bool Connected { get; }

        /// <summary>
        /// One lock for every public call. C# locks are re-entrant, so the Connect calls nested
        /// inside locked methods do not deadlock.
        /// </summary>
        protected readonly object _AccessSyncObj = new object();

        protected abstract void OnConnect(ProgressTraitment connectTraitment);
        protected abstract void OnDisconnect(ProgressTraitment disconnectTraitment);

        protected abstract RepServiceConnectInfos OnGetRepServiceInformation(ProgressTraitment getTraitment);

        protected abstract Token OnProfilConnect(ProgressTraitment connectTraitment, string no_profil);
        protected abstract void OnDisconnectAllProfiles(ProgressTraitment disconnectTraitment);
        protected abstract void OnProfilDisconnect(ProgressTraitment disconnectTraitment, Token usedToken);


        protected abstract string OnBeginTransaction(ProgressTraitment beginTransactionTraitment, WebServiceSession forSession);
        protected abstract NoReturns OnCommit(ProgressTraitment commitTraitment, WebServiceSession forSession, string transactionName);
        protected abstract void OnRollback(ProgressTraitment rollbackTraitment, WebServiceSession forSession, string transactionName);

        protected abstract NoReturns OnSave(ProgressTraitment saveTraitment, WebServiceSession forSession, RepJob job);

        #region gestion des connexions
        /// <summary>
        /// Token uid to profile number for each profile connected here; ResyncUsedProfiles uses it
        /// to redo the connections.
        /// </summary>
        private readonly Dictionary<string, string> _TokenIdToNoProfiles = new Dictionary<string, string>();

        /// <summary>
        /// Runs OnConnect, then reads the service information and reconnects the known profiles.
        /// The nested calls enter Connect again only if Connected is still false after OnConnect.
        /// </summary>
        public void Connect(ProgressTraitment connectTraitment)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                {
                    OnConnect(connectTraitment);
                    ServiceInformation = GetRepServiceInformation(connectTraitment);
                    ResyncUsedProfiles(connectTraitment);
                }
            }
        }

        /// <summary>
        /// Profiles are released first, even when not connected, then the link is closed if it is
        /// open. The uid map is kept, so a later Connect reconnects the same profiles.
        /// </summary>
        public void Disconnect(ProgressTraitment disconnectTraitment)
        {
            lock (_AccessSyncObj)
            {
                OnDisconnectAllProfiles(disconnectTraitment);
                if (Connected)
                    OnDisconnect(disconnectTraitment);
            }
        }

        public RepServiceConnectInfos GetRepServiceInformation(ProgressTraitment getTraitment)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                    Connect(getTraitment);
                return OnGetRepServiceInformation(getTraitment);
            }
        }

        /// <summary>
        /// Drops every profile on the service, then reconnects each recorded one. The map is copied
        /// and cleared first because ProfilConnect adds the new uids back, so a profile that gets
        /// no token leaves the map.
        /// </summary>
        public void ResyncUsedProfiles(ProgressTraitment connectTraitment)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                    Connect(connectTraitment);
                OnDisconnectAllProfiles(connectTraitment);
                List<string> profils = new List<string>(_TokenIdToNoProfiles.Values);
                _TokenIdToNoProfiles.Clear();
                foreach (string no_profil in profils)
                    ProfilConnect(connectTraitment, no_profil);
            }
        }

        public Token ProfilConnect(ProgressTraitment connectTraitment, string no_profil)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                    Connect(connectTraitment);
                Token result = OnProfilConnect(connectTraitment, no_profil);
                if (result != null)
                {
                    // A uid that is already present keeps its first profile number.
                    if (!_TokenIdToNoProfiles.ContainsKey(result.OriginalToken.Uid))
                        _TokenIdToNoProfiles.Add(result.OriginalToken.Uid, no_profil);
                }
                return result;
            }
        }

        /// <summary>
        /// Profile number to verified user name and password. A later login of the same profile
        /// replaces the entry, and this class does not remove entries.
        /// </summary>
        private readonly Dictionary<string, string[]> _Credentials = new Dictionary<string, string[]>();

        /// <summary>
        /// Jeton d'un profil dont le service web a vérifié l'utilisateur et le mot de passe : le service de
        /// réplication ne remet un jeton qu'au login ; ils sont gardés pour reprendre le jeton à la reconnexion.
        /// </summary>
        public Token ProfilConnect(ProgressTraitment connectTraitment, string no_profil, string username, string password)
        {
            lock (_AccessSyncObj)
            {
                _Credentials[no_profil] = new string[] { username, password };
                return ProfilConnect(connectTraitment, no_profil);
            }
        }

        /// <summary>Utilisateur et mot de passe vérifiés du profil (null s'il n'en a pas donné)</summary>
        protected string[] GetCredentials(string no_profil)
        {
            string[] credentials;
            return _Credentials.TryGetValue(no_profil, out credentials) ? credentials : null;
        }

        public void ProfilDisconnect(ProgressTraitment disconnectTraitment, Token usedToken)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                    Connect(disconnectTraitment);
                string no_profil = null;
                // The profile is looked up before OnProfilDisconnect so that only a recorded uid
                // is removed; an unknown token is still passed to the subclass.
                if (_TokenIdToNoProfiles.ContainsKey(usedToken.OriginalToken.Uid))
                    no_profil = _TokenIdToNoProfiles[usedToken.OriginalToken.Uid];
                OnProfilDisconnect(disconnectTraitment, usedToken);
				if (no_profil != null)
                    _TokenIdToNoProfiles.Remove(usedToken.OriginalToken.Uid);
            }
        }

        #endregion

        #region gestion des transactions

        /// <summary>
        /// Returns the transaction name chosen by the subclass, which ContexteWebService keeps and
        /// hands back to Commit or Rollback.
        /// </summary>
        public string BeginTransaction(ProgressTraitment beginTransactionTraitment, WebServiceSession forSession)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                    Connect(beginTransactionTraitment);
                return OnBeginTransaction(beginTransactionTraitment, forSession);
            }
        }

        public NoReturns Commit(ProgressTraitment commitTraitment, WebServiceSession forSession, string transactionName)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                {
                    Connect(commitTraitment);
                }
                return OnCommit(commitTraitment, forSession, transactionName);
            }
        }

        public void Rollback(ProgressTraitment rollbackTraitment, WebServiceSession forSession, string transactionName)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                {
                    Connect(rollbackTraitment);
                }
                OnRollback(rollbackTraitment, forSession, transactionName);
            }
        }

        #endregion

        #region réplication

        /// <summary>
        /// Each job arrives with its transaction name already set by ContexteWebService, empty
        /// outside a transaction.
        /// </summary>
        public NoReturns Save(ProgressTraitment saveTraitment, WebServiceSession forSession, RepJob job)
        {
            lock (_AccessSyncObj)
            {
                if (!Connected)
                {
                    Connect(saveTraitment);
                }
                return OnSave(saveTraitment, forSession, job);
            }
        }

        #endregion
    }
}
