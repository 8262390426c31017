/*
 * Connects the web service to its reference replication service over RepStream and relays its
 * requests there. OnConnect opens one shared anonymous stream, and every other method sends on it,
 * so it must run before information, transaction or save calls. OnGetRepServiceInformation reads
 * licence, store and replicator from a serverinfos reply. It takes the database address from the
 * local configuration whose listen port matches the stream's port. Each profile login opens a
 * second stream to the same host and port with that profile's credentials, kept by token uid until
 * the profile, or all profiles, disconnect.
 */
using System;

using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;

using TemplateObjet;
using LoadResources;

using RepClient;
using RepClient.RepMessaging;
using RepClient.Constantes;
using Token = RepClient.RepStream.SessionToken;

using RepGestionBase;
using RepGestionBase.Replication;

namespace WebServiceCore.TelsaVanconnection
{
    /// <summary>
    /// Liaison du service web avec son service de réplication de référence
    /// (WebServiceConfig.RepServiceAddress) par RepStream, comme le client : ouverture anonyme
    /// (hello, serverinfos ; =506 si le service n'a pas de licence valide), puis serverinfos pour la
    /// licence, le magasin et le n° de réplicateur. Le service ne donne pas l'adresse de sa base :
    /// c'est celle que nomme sa configuration (repdconf.xml) parmi les services de cette machine.
    /// </summary>
    public class RepStreamConnector : RepServiceConnector
    {
        /// <summary>
        /// Never null: a null argument is replaced by an empty array, so the port lookup then finds
        /// no match.
        /// </summary>
        private readonly RepConfig[] _LocalServices;
        /// <summary>
        /// Shared stream opened by OnConnect and used by the information, transaction and save
        /// calls; null before connection and after OnDisconnect.
        /// </summary>
        private RepStream _Stream = null;

        /// <param name="localServices">Configuration des services de réplication de cette machine</param>
        public RepStreamConnector(RensarenWebService parentService, RepConfig[] localServices) : base(parentService)
        {
            _LocalServices = localServices ?? new RepConfig[0];
        }

        public override bool Connected
        {
            get
            {
                // The field is copied to a local, so a disconnect that clears it between the null
                // test and IsConnected cannot cause a null dereference.
                RepStream stream = _Stream;
                return stream != null && stream.IsConnected;
            }
        }

        protected override void OnConnect(ProgressTraitment connectTraitment)
        {
            RepStream stream = new RepStream();
            // Empty user and password open the link anonymously. The field is assigned only after
            // the open returns, so a failed open leaves its previous value.
            stream.OpenMultiHosts(connectTraitment, Service.WebServiceConfiguration.RepServiceAddress, "", "", new OpenConfig());
            _Stream = stream;
        }

        protected override void OnDisconnect(ProgressTraitment disconnectTraitment)
        {
            RepStream stream = _Stream;
            // The field is cleared before Close, so Connected already reports false while the
            // stream is closing.
            _Stream = null;
            if (stream != null)
                stream.Close(RepBrokeReason.NotBroken);
        }

        protected override RepServiceConnectInfos OnGetRepServiceInformation(ProgressTraitment getTraitment)
        {
            RepMessage msg = _Stream.Send(getTraitment, "serverinfos");
            // Any answer other than OK is thrown as the exception the message carries.
            if (msg.AnswerCode != RepProtocol.OK)
                throw msg.GetException();
            RepServerInfos infos = RepServerInfos.LoadFromXMLWithError(msg.StringDatas[0]);

            RepServiceConnectInfos result = new RepServiceConnectInfos();
            // A missing licence is passed on as an empty string; the store number is set only when
            // the service reports a non-empty one.
            result.LicenceXML = infos.LicenceString ?? "";
            if (infos.NoMagasin != null && infos.NoMagasin != "")
                result.NoMagasin = infos.NoMagasin;
            result.NoReplicator = infos.NoReplicateur;
            foreach (RepConfig config in _LocalServices)
            {
                // The first local configuration whose listen port, cast to ushort, equals the
                // stream's port gives the read-only database URL. For example, a stream on port
                // 4500 takes the URL of the configuration listening on 4500.
                if ((ushort)config.ListenPort == _Stream.Port)
                {
                    result.BddURL = config.SQLServerROURL;
                    break;
                }
            }
            // With no matching port, BddURL stays null and the call fails with the stream's host
            // and port in the message.
            if (result.BddURL == null)
                throw new Exception(LoadPack.StringFormat("Le service de réplication {0}:{1} n'est pas configuré sur cette machine : l'adresse de sa base de données est inconnue", _Stream.Host, _Stream.Port));
            return result;
        }

        /// <summary>
        /// Profile streams keyed by the uid of the token that each login returned.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, RepStream> _ProfileStreams = new System.Collections.Generic.Dictionary<string, RepStream>();

        /// <summary>
        /// Le service de réplication ne remet un jeton qu'au login d'un utilisateur avec son mot de
        /// passe : le profil vérifié par le service web se connecte par son propre RepStream avec ceux
        /// qu'il a donnés, et garde son jeton tant que ce lien reste ouvert (null : refusé ou sans identifiants).
        /// </summary>
        protected override Token OnProfilConnect(ProgressTraitment connectTraitment, string no_profil)
        {
            string[] credentials = GetCredentials(no_profil);
            // A profile without credentials gets no token.
            if (credentials == null)
                return null;
            RepStream stream = new RepStream();
            try
            {
                // Uses the same host and port as the shared stream, so OnConnect must have run
                // first. The first two credential entries fill the places that the anonymous open
                // leaves empty.
                stream.Open(connectTraitment, _Stream.Host, credentials[0], credentials[1], new OpenConfig(), _Stream.Port);
            }
            catch (logger.UEG_Exception)
            {
                // A refused login of this exception type yields null; other exceptions propagate
                // to the caller.
                return null;
            }
            // A later login that returns the same uid replaces this entry.
            _ProfileStreams[stream.CurrentToken.OriginalToken.Uid] = stream;
            return stream.CurrentToken;
        }

        protected override void OnDisconnectAllProfiles(ProgressTraitment disconnectTraitment)
        {
            foreach (RepStream stream in _ProfileStreams.Values)
                stream.Close(RepBrokeReason.NotBroken);
            // The dictionary is cleared only after every stream in it has been closed.
            _ProfileStreams.Clear();
        }

        protected override void OnProfilDisconnect(ProgressTraitment disconnectTraitment, Token usedToken)
        {
            RepStream stream;
            // An unknown uid is ignored; a known entry is removed before its stream is closed.
            if (_ProfileStreams.TryGetValue(usedToken.OriginalToken.Uid, out stream))
            {
                _ProfileStreams.Remove(usedToken.OriginalToken.Uid);
                stream.Close(RepBrokeReason.NotBroken);
            }
        }

        protected override string OnBeginTransaction(ProgressTraitment beginTransactionTraitment, WebServiceSession forSession)
        {
            TALDABEXPacket query = TALDABEXPacket.BuildQuery("TRANSACTION", "");
            // The three transaction control packets are sent unencrypted.
            query.SetEncryption(TALDABEXCrypting.Never);
            RepMessage msg = _Stream.Send(beginTransactionTraitment, query);
            if (msg.AnswerCode != RepProtocol.OK)
                throw new RepException(msg);
            // The service's name for the new transaction comes back in StrErr; COMMIT and ROLLBACK
            // send that name back.
            return msg.StrErr;
        }

        protected override NoReturns OnCommit(ProgressTraitment commitTraitment, WebServiceSession forSession, string transactionName)
        {
            TALDABEXPacket query = TALDABEXPacket.BuildQuery("COMMIT", transactionName);
            query.SetEncryption(TALDABEXCrypting.Never);
            RepMessage msg = _Stream.Send(commitTraitment, query);
            if (msg.AnswerCode != RepProtocol.OK)
                throw new RepException(msg);
            // The commit result is a NoReturns XML document carried in StrErr.
            return SerializableXml<NoReturns>.LoadFromXML(msg.StrErr);
        }

        protected override void OnRollback(ProgressTraitment rollbackTraitment, WebServiceSession forSession, string transactionName)
        {
            TALDABEXPacket query = TALDABEXPacket.BuildQuery("ROLLBACK", transactionName);
            query.SetEncryption(TALDABEXCrypting.Never);
            RepMessage msg = _Stream.Send(rollbackTraitment, query);
            if (msg.AnswerCode != RepProtocol.OK)
                throw new RepException(msg);
        }

        protected override NoReturns OnSave(ProgressTraitment saveTraitment, WebServiceSession forSession, RepJob job)
        {
            // Security is computed before ToXml so that it is part of the serialized job; the
            // job's RS value chooses the packet encryption.
            job.ComputeSecurity();
            TALDABEXPacket query = TALDABEXPacket.BuildQuery("WRITEBASE", job.ToXml());
            query.SetEncryption(job.RS);
            RepMessage msg = _Stream.Send(saveTraitment, query);
            if (msg.AnswerCode != RepProtocol.OK)
                throw new RepException(msg);
            return SerializableXml<NoReturns>.LoadFromXML(msg.StrErr);
        }
    }
}
