using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;

using DalvaFen;
using DalvaFen.Constantes;
using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Replication.Utilities;
using RepGestionSQL;
using TemplateObjet;

namespace RepDaemon
{
    /// <summary>
    /// Propagation des opérations entre le service et son superviseur (FallBackMasterRep) : le service secondaire
    /// garde une liaison cliente vers le port du superviseur (replogin) ; au démarrage, à chaque nouvelle opération
    /// et toutes les 30 secondes, les deux échangent leurs cartes (repmap), le secondaire envoie ce qui manque au
    /// superviseur (repput) et reçoit ce qui lui manque (repget), chacun l'appliquant comme un travail de son fils ou
    /// de son père. Les opérations que tous les voisins tiennent sont nettoyées (InstrCleanRep). Sans superviseur
    /// joignable, le service travaille seul et rattrape à la liaison suivante (toutes les 10 secondes).
    /// </summary>
    public partial class RepDaemon
    {
        /// <summary>Opérations au plus par réponse repget, ou lues en une fois pour repput</summary>
        internal const int NbOperationsParEnvoi = 500;

        private readonly RepState _Etat = new RepState();
        private int _EtatPublie = -1;
        private Thread _Liaison = null;
        private RepStream _Superviseur = null;
        private readonly AutoResetEvent _Reveil = new AutoResetEvent(false);
        private volatile bool _ArretLiaison = false;
        /// <summary>Carte du superviseur à la fin de la dernière synchronisation</summary>
        private RepMap _CarteSuperviseur = null;
        /// <summary>Carte de chaque service secondaire (par NUR) à son dernier repmap</summary>
        private readonly Dictionary<int, RepMap> _CartesFils = new Dictionary<int, RepMap>();
        private TemplateObjet.ParamsControl.IParamsValues _ReglagesService = null;

        /// <summary>Le service a un superviseur (service secondaire)</summary>
        public bool ASuperviseur
        {
            get { return !_config.IsMasterRep && _config.FallBackMasterRep != null && !string.IsNullOrEmpty(_config.FallBackMasterRep.Host); }
        }

        /// <summary>Copie de l'état de la propagation du service, tel que ses postes le reçoivent (REPSTATE)</summary>
        public RepState Etat
        {
            get { lock (_Etat) return RepState.LoadFromXML(_Etat.ToXml()); }
        }

        /// <summary>Etat du superviseur tant que la liaison à son port est ouverte (GREPSTAT de ctrlrep getrepsstatus), null sinon</summary>
        public RepState EtatSuperviseur
        {
            get
            {
                RepStream Lien = _Superviseur;
                if (Lien == null || !Lien.IsConnected)
                    return null;
                RepState Superviseur = new RepState();
                Superviseur.ServiceID = new RepState.IDReplicateur(Lien.Host, Lien.Port, Lien.CurrentService.NUR);
                return Superviseur;
            }
        }

        /// <summary>Adresse sous laquelle le service se présente (rep_replicateur.url)</summary>
        private string Adresse
        {
            get { return _config.ListenAddress != "" ? _config.ListenAddress.Split(',')[0].Trim() : _config.HostName; }
        }

        /// <summary>
        /// Au démarrage : cartes des opérations tenues et nettoyées lues de la base, état de la propagation, liaison
        /// au superviseur
        /// </summary>
        private void DemarrerPropagation()
        {
            IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
            try
            {
                LocalReplicationMap = RepMap.BuildFromBase(_GeneralTraitment, this, Connection);
                LocalOldOpsReplicationMap = RepMap.CreateFromString(this, SqlPool.GetInternalDataValue(_GeneralTraitment, Connection, SqlConnectionsPool.InternalDataTypes.CleanRepMap, ""));
            }
            finally
            {
                SqlPool.Close(Connection);
            }
            lock (_Etat)
            {
                _Etat.ServiceID = new RepState.IDReplicateur(Adresse, _config.ListenPort, _environment.NUR);
                _Etat.OptionPropagate = RepState.PropagateWay.Send | RepState.PropagateWay.Receive;
                _Etat.RepErrCount = 0;
                _Etat.IsPropagating = ASuperviseur ? RepState.PropagateWay.None : _Etat.OptionPropagate;
            }
            if (ASuperviseur)
            {
                _ArretLiaison = false;
                _Liaison = new Thread(BoucleLiaison);
                _Liaison.IsBackground = true;
                _Liaison.Name = "Liaison au service superviseur";
                _Liaison.Start();
            }
        }

        private void ArreterPropagation()
        {
            _ArretLiaison = true;
            _Reveil.Set();
            if (_Liaison != null)
                _Liaison.Join(10000);
            _Liaison = null;
        }

        #region Liaison au superviseur (service secondaire)
        private void BoucleLiaison()
        {
            while (!_ArretLiaison)
            {
                bool Synchronise = false;
                try
                {
                    if (_Superviseur == null || !_Superviseur.IsConnected)
                        Connecter();
                    Synchroniser();
                    Synchronise = true;
                }
                catch (Exception Err)
                {
                    FermerLiaison();
                    bool Premiere;
                    lock (_Etat)
                    {
                        Premiere = _Etat.RepErrCount == 0;
                        _Etat.RepErrCount++;
                        _Etat.IsPropagating = RepState.PropagateWay.None;
                        _Etat.NextTryConnectDate = DateTime.Now.AddSeconds(10).ToUniversalTime();
                    }
                    if (Premiere && !_ArretLiaison)
                        AddLogWarning(new Exception(LoadPack.StringFormat("Liaison au service superviseur {0}:{1} interrompue, le service travaille seul", _config.FallBackMasterRep.Host, _config.FallBackMasterRep.Port), Err));
                }
                PublierEtat();
                _Reveil.WaitOne(Synchronise ? 30000 : 10000);
            }
            FermerLiaison();
        }

        private void FermerLiaison()
        {
            RepStream Lien = _Superviseur;
            _Superviseur = null;
            if (Lien != null)
            {
                try { Lien.Close(RepClient.Constantes.RepBrokeReason.NotBroken); }
                catch { }
            }
        }

        /// <summary>
        /// Ouvre la liaison au port du superviseur (comme techutils l'ouvre), s'y authentifie en service (replogin :
        /// son défi signé de la phrase de la licence) et y inscrit le service (rep_replicateur)
        /// </summary>
        private void Connecter()
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            VNWURL Url = _config.FallBackMasterRep;
            RepStream Lien = new RepStream();
            Lien.Open(Traitment, Url.Host, "", "", new OpenConfig(), Url.Port > 0 ? Url.Port : 3000);
            try
            {
                RepMessage Hello = Lien.Send(Traitment, TALDABEXPacket.BuildQuery("hello", "1"));
                if (Hello.AnswerCode != RepProtocol.OK)
                    throw Hello.GetException();
                InterRepLoginParams Params = new InterRepLoginParams();
                Params.NUR = _environment.NUR;
                Params.HostName = Adresse;
                Params.Port = _config.ListenPort;
                Params.LicenceSign = TALDABEXAuthChallengeResponse.GetResponse(Licence.Passphrase, Hello.StringDatas[Hello.StringDatas.Length - 1]);
                RepMessage Login = Lien.Send(Traitment, TALDABEXPacket.BuildQuery("replogin", Params.ToXml()));
                if (Login.AnswerCode != RepProtocol.OK)
                    throw Login.GetException();
                Lien.InterceptNotice("REPNEWOPS", delegate (TALDABEXClient Source, string Notice, string NoticeMsg)
                {
                    _Reveil.Set();
                    return false;
                });
                Inscrire(Traitment, Lien.CurrentService.NUR);
            }
            catch
            {
                Lien.Close();
                throw;
            }
            _Superviseur = Lien;
            Information(LoadPack.StringFormat("Liaison établie avec le service superviseur {0}:{1}", Url.Host, Url.Port));
        }

        /// <summary>
        /// Ligne du service dans rep_replicateur (adresse, port, nom, superviseur, magasin, configuration), écrite
        /// par une opération si elle manque ou a changé : elle part vers le superviseur avec les autres
        /// </summary>
        private void Inscrire(ProgressTraitment Traitment, int NurSuperviseur)
        {
            List<Field> Champs = new List<Field>();
            Champs.Add(new Field("url", Adresse));
            Champs.Add(new Field("port", _config.ListenPort.ToString()));
            Champs.Add(new Field("complete_name", _config.RemoteConfiguration.RepAlias != "" ? _config.RemoteConfiguration.RepAlias : _config.ToString()));
            Champs.Add(new Field("no_replicateur_maitre", NurSuperviseur.ToString()));
            if (_config.RemoteConfiguration.NoMagasin != "")
                Champs.Add(new Field("no_magasin", _config.RemoteConfiguration.NoMagasin));
            Champs.Add(new Field("repconf", _config.RemoteConfiguration.ToXml()));

            IDbConnection Connection = SqlPool.GetConnection(Traitment);
            try
            {
                bool Existe = false, Identique = false;
                using (IDbCommand Cmd = Connection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT url, port, complete_name, no_replicateur_maitre, no_magasin, repconf FROM rep_replicateur WHERE no_rep_replicateur = @nur";
                    Parametre(Cmd, "nur", (long)_environment.NUR);
                    using (IDataReader Reader = Cmd.ExecuteReader())
                        while (Reader.Read())
                        {
                            Existe = true;
                            Identique = true;
                            foreach (Field Champ in Champs)
                                Identique &= Convert.ToString(Reader[Champ.Champ]) == Champ.Value;
                        }
                }
                if (Identique)
                    return;

                Operation Inscription = new Operation();
                Inscription.Priority = RepPriorities.Previous;
                if (Existe)
                    Inscription.Instructions.Add(new InstructionUpdate("rep_replicateur", Champs.ToArray(), _environment.NUR.ToString()));
                else
                {
                    Champs.Insert(0, new Field("no_rep_replicateur", _environment.NUR.ToString()));
                    Inscription.Instructions.Add(new InstructionInsert("rep_replicateur", Champs.ToArray()));
                }
                // Sans les paramètres du service : les lire (ContexteReplicateur) demande la ligne qu'elle écrit
                Inscription.TraitementOperation(Traitment, new RepEnvironment(this, -1, Int32.MaxValue, _config.RemoteConfiguration.NoMagasin, new IOLicence.Rights(true), null), Connection);
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        /// <summary>
        /// Une synchronisation : cartes échangées, opérations envoyées et reçues dans les sens permis
        /// (OptionPropagate), cartes échangées à nouveau, marques du service, nettoyage
        /// </summary>
        private void Synchroniser()
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            RepState.PropagateWay Voies;
            lock (_Etat)
                Voies = _Etat.OptionPropagate;

            RepMap Superieur = EchangerCartes(Traitment, Voies, RepState.PropagateWay.None);
            if ((Voies & RepState.PropagateWay.Send) != 0)
                Envoyer(Traitment, Superieur);
            if ((Voies & RepState.PropagateWay.Receive) != 0)
                Recevoir(Traitment);
            _CarteSuperviseur = EchangerCartes(Traitment, Voies, Voies);

            lock (_Etat)
            {
                _Etat.RepErrCount = 0;
                _Etat.IsPropagating = _Etat.OptionPropagate;
            }
            Marquer(Traitment, _environment.NUR, Voies);
            Nettoyer(Traitment);
        }

        /// <summary>
        /// repmap &lt;sens permis&gt; &lt;sens synchronisés&gt; &lt;carte de ce service&gt; : la carte du superviseur
        /// </summary>
        private RepMap EchangerCartes(ProgressTraitment Traitment, RepState.PropagateWay Voies, RepState.PropagateWay Faites)
        {
            RepMessage Reponse = _Superviseur.Send(Traitment, TALDABEXPacket.BuildQuery("repmap", (int)Voies + " " + (int)Faites + " " + LocalReplicationMap.SaveToString()));
            if (Reponse.AnswerCode != RepProtocol.OK)
                throw Reponse.GetException();
            return RepMap.CreateFromString(this, Reponse.StringDatas[0]);
        }

        /// <summary>
        /// repput de chaque opération que la carte du superviseur n'a pas
        /// </summary>
        private void Envoyer(ProgressTraitment Traitment, RepMap Superieur)
        {
            List<RepJob> Travaux;
            do
            {
                IDbConnection Connection = SqlPool.GetConnection(Traitment);
                try
                {
                    Travaux = OperationsManquantes(Traitment, Connection, Superieur, null);
                }
                finally
                {
                    SqlPool.Close(Connection);
                }
                foreach (RepJob Travail in Travaux)
                {
                    RepMessage Reponse = _Superviseur.Send(Traitment, TALDABEXPacket.BuildQuery("repput", Travail.ToXml()));
                    if (Reponse.AnswerCode != RepProtocol.OK)
                        throw Reponse.GetException();
                    Superieur[Travail.Priority, OpIdUtils.NUR(Travail.Id)] = OpIdUtils.ID(Travail.Id);
                }
            }
            while (Travaux.Count == NbOperationsParEnvoi && !_ArretLiaison);
        }

        /// <summary>
        /// repget &lt;carte de ce service&gt; jusqu'à ce que le superviseur n'ait plus rien à donner ; chaque opération
        /// reçue est appliquée comme un travail du père
        /// </summary>
        private void Recevoir(ProgressTraitment Traitment)
        {
            string[] Travaux;
            do
            {
                RepMessage Reponse = _Superviseur.Send(Traitment, TALDABEXPacket.BuildQuery("repget", LocalReplicationMap.SaveToString()));
                if (Reponse.AnswerCode != RepProtocol.OK)
                    throw Reponse.GetException();
                Travaux = Reponse.StringDatas;
                foreach (string Xml in Travaux)
                    Appliquer(Traitment, SerializableXml<RepJob>.LoadFromXMLWithError(Xml), RepJob.OperationWay.OuterFromParent, -1);
            }
            while (Travaux.Length == NbOperationsParEnvoi && !_ArretLiaison);
        }
        #endregion

        #region Opérations échangées
        /// <summary>Environnement des opérations reçues : le magasin du service, tous les droits, ses paramètres</summary>
        internal RepEnvironment EnvironnementReplication(int IdSlot)
        {
            if (_ReglagesService == null)
                _ReglagesService = CreateEnvironment().UserParams;
            return new RepEnvironment(this, IdSlot, Int32.MaxValue, _config.RemoteConfiguration.NoMagasin, new IOLicence.Rights(true), _ReglagesService);
        }

        /// <summary>
        /// Applique un travail reçu d'un voisin (Way : de son fils ou de son père) comme une opération terminée ; déjà
        /// tenu, il est ignoré
        /// </summary>
        internal NoReturns Appliquer(ProgressTraitment Traitment, RepJob Travail, RepJob.OperationWay Way, int IdSlot)
        {
            Travail.F = OperationFlag.OpNull;
            IDbConnection Connection = SqlPool.GetConnection(Traitment);
            try
            {
                return new Operation(Travail).TraitementOperation(Traitment, EnvironnementReplication(IdSlot), Connection, Way);
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        /// <summary>
        /// Les opérations de la base que la carte Distante n'a pas (sauf les données locales), dans l'ordre où la base
        /// les a reçues, au plus NbOperationsParEnvoi : celles qui portent leurs instructions, exécutées ou dont
        /// l'exécution différée est demandée ; avec un filtre, celles de tous les magasins ou d'un de ses magasins
        /// </summary>
        internal List<RepJob> OperationsManquantes(ProgressTraitment Traitment, IDbConnection Connection, RepMap Distante, ReplicationFiltersConfig Filtre)
        {
            StringBuilder Conditions = new StringBuilder();
            foreach (RepPriorities Priorite in Enum.GetValues(typeof(RepPriorities)))
            {
                StringBuilder Condition = new StringBuilder();
                if (Priorite == RepPriorities.Local || !LocalReplicationMap.GenerateWhereConditionForPriority(Distante, Condition, Priorite))
                    continue;
                if (Conditions.Length > 0)
                    Conditions.Append(" OR ");
                Conditions.Append("(priority = ").Append((int)Priorite).Append(" AND ").Append(Condition).Append(")");
            }
            List<RepJob> Travaux = new List<RepJob>();
            if (Conditions.Length == 0)
                return Travaux;

            using (IDbCommand Cmd = Connection.CreateCommand())
            {
                Cmd.CommandText = "SELECT " + RepJob.JobSelectFields + " FROM operations WHERE (" + Conditions + ") AND opsize > 0 AND flag IN (@fait, @differe)"
                    + (Filtre != null && Filtre.Magasins != null ? " AND (no_magasins IS NULL OR no_magasins && " + Filtre.SqlArrayMagasins + ")" : "")
                    + " ORDER BY pk_id LIMIT " + NbOperationsParEnvoi;
                Parametre(Cmd, "fait", (int)OperationFlag.OpNull);
                Parametre(Cmd, "differe", (int)OperationFlag.OFDiffOperation);
                using (IDataReader Reader = Cmd.ExecuteReader())
                    while (Reader.Read())
                        Travaux.Add(new RepJob(Reader));
            }
            return Travaux;
        }

        /// <summary>Filtre des magasins d'un service secondaire (ReplicationFiltersConfig) ; il lève une erreur tant que le service n'est pas inscrit</summary>
        internal ReplicationFiltersConfig FiltreDe(ProgressTraitment Traitment, IDbConnection Connection, int NUR)
        {
            ReplicationFiltersConfig Filtre = new ReplicationFiltersConfig();
            Filtre.Load(Traitment, Connection, NUR.ToString());
            return Filtre;
        }

        /// <summary>
        /// repmap d'un service secondaire : sa carte retenue pour le nettoyage ; sa dernière synchronisation et les
        /// marques des sens qu'il a synchronisés notées sur sa ligne
        /// </summary>
        internal void SynchronisationFils(ProgressTraitment Traitment, int NUR, RepState.PropagateWay Faites, RepMap Carte)
        {
            lock (_CartesFils)
                _CartesFils[NUR] = Carte;
            _HaveChild = -1;
            if (Faites != RepState.PropagateWay.None)
            {
                Marquer(Traitment, NUR, Faites);
                Nettoyer(Traitment);
            }
        }

        /// <summary>Marques d'envoi et de réception (heure universelle, comme la fenêtre des services les lit) et dernière synchronisation de la ligne du service NUR</summary>
        private void Marquer(ProgressTraitment Traitment, int NUR, RepState.PropagateWay Faites)
        {
            IDbConnection Connection = SqlPool.GetConnection(Traitment);
            try
            {
                using (IDbCommand Cmd = Connection.CreateCommand())
                {
                    Cmd.CommandText = "UPDATE rep_replicateur SET last_synchro = @t"
                        + ((Faites & RepState.PropagateWay.Send) != 0 ? ", snd_mark_medium = @t, snd_mark_all = @t" : "")
                        + ((Faites & RepState.PropagateWay.Receive) != 0 ? ", rcv_mark_medium = @t, rcv_mark_all = @t" : "")
                        + " WHERE no_rep_replicateur = @nur";
                    Parametre(Cmd, "t", DateTime.UtcNow);
                    Parametre(Cmd, "nur", (long)NUR);
                    Cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        /// <summary>
        /// Nettoie les opérations que tous les voisins tiennent : la carte minimum de ce service, de son superviseur
        /// et de chacun de ses services secondaires inscrits (rien tant que l'un n'a pas donné la sienne) devient la
        /// carte du dernier accord (LastSyncRepMap) ; les données locales, que nul autre ne tient, sont nettoyées
        /// jusqu'à la dernière ; l'opération de nettoyage reste locale
        /// </summary>
        private void Nettoyer(ProgressTraitment Traitment)
        {
            List<RepMap> Cartes = new List<RepMap>();
            Cartes.Add(LocalReplicationMap);
            if (ASuperviseur)
            {
                if (_CarteSuperviseur == null)
                    return;
                Cartes.Add(_CarteSuperviseur);
            }
            IDbConnection Connection = SqlPool.GetConnection(Traitment);
            try
            {
                using (IDbCommand Cmd = Connection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT no_rep_replicateur FROM rep_replicateur WHERE no_replicateur_maitre = @nur AND quarantaine = 0";
                    Parametre(Cmd, "nur", (long)_environment.NUR);
                    using (IDataReader Reader = Cmd.ExecuteReader())
                        while (Reader.Read())
                        {
                            RepMap Carte;
                            lock (_CartesFils)
                                if (!_CartesFils.TryGetValue(Convert.ToInt32(Reader.GetValue(0)), out Carte))
                                    return;
                            Cartes.Add(Carte);
                        }
                }
                if (Cartes.Count < 2)
                    return;

                RepMap Accord = RepMap.MinimumOf(this, Cartes);
                Accord[RepPriorities.Local, _environment.NUR] = LocalReplicationMap[RepPriorities.Local, _environment.NUR];
                string Texte = Accord.SaveToString();
                SqlPool.SetInternalDataValue(Traitment, Connection, SqlConnectionsPool.InternalDataTypes.LastSyncRepMap, Texte);
                if (Texte == SqlPool.GetInternalDataValue(Traitment, Connection, SqlConnectionsPool.InternalDataTypes.CleanRepMap, ""))
                    return;

                Operation Nettoyage = new Operation();
                Nettoyage.Priority = RepPriorities.Local;
                Nettoyage.Instructions.Add(new InstrCleanRep(Accord));
                Nettoyage.TraitementOperation(Traitment, EnvironnementReplication(-1), Connection);
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        private static void Parametre(IDbCommand Cmd, string Nom, object Valeur)
        {
            IDbDataParameter Param = Cmd.CreateParameter();
            Param.ParameterName = Nom;
            Param.Value = Valeur;
            Cmd.Parameters.Add(Param);
        }
        #endregion

        #region Etat
        /// <summary>
        /// Pause ou reprise de l'envoi vers le superviseur, ou de la réception depuis lui (ctrlrep, tâche « Contrôle de
        /// la réplication ») : les sens permis (OptionPropagate), que les postes reçoivent
        /// </summary>
        public void ControleReplication(RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep Controle)
        {
            RepState.PropagateWay Sens;
            switch (Controle)
            {
                case RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUpload:
                case RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.ResumeUpload:
                    Sens = RepState.PropagateWay.Send;
                    break;
                case RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseDownload:
                case RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.ResumeDownload:
                    Sens = RepState.PropagateWay.Receive;
                    break;
                default:
                    Sens = RepState.PropagateWay.Send | RepState.PropagateWay.Receive;
                    break;
            }
            bool Pause = Controle == RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUpload
                || Controle == RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseDownload
                || Controle == RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUploadAndDownload;
            lock (_Etat)
            {
                _Etat.OptionPropagate = Pause ? _Etat.OptionPropagate & ~Sens : _Etat.OptionPropagate | Sens;
                if (!ASuperviseur || _Etat.IsPropagating != RepState.PropagateWay.None)
                    _Etat.IsPropagating = _Etat.OptionPropagate;
            }
            Information(LoadPack.StringFormat("Contrôle de la réplication : {0}", EnumDescription.ReturnDescription(Controle)));
            PublierEtat();
            _Reveil.Set();
        }

        /// <summary>Un état changé est envoyé aux postes connectés (notice REPSTATE)</summary>
        private void PublierEtat()
        {
            string Xml;
            lock (_Etat)
            {
                if (_Etat.Revision == _EtatPublie)
                    return;
                _EtatPublie = _Etat.Revision;
                Xml = _Etat.ToXml();
            }
            Notify(_GeneralTraitment, "REPSTATE", Xml, DalvaFen.Utilitaires.SessionType.Daemon, null);
        }
        #endregion
    }
}
