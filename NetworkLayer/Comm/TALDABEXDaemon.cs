using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using logger;
using LoadResources;
using NetworkLayer.Stats;

namespace NetworkLayer.Comm
{
    /// <summary>
    /// Service TALDABEX : écoute TCP sur les adresses et le port donnés au démarrage, crée un
    /// TALDABEXSlot par connexion entrante et répond aux requêtes par les IVNWQuery enregistrées.
    /// </summary>
    public class TALDABEXDaemon
    {
        #region Codes de réponse des erreurs du protocole
        public const int CodeUnknowedCmd = 500;
        public const int CodeBadFormattedCmd = 501;
        public const int CodeBadArgs = 502;
        public const int CodeUnknowedErr = 503;
        public const int CodeTooBadMsgNumber = 504;
        public const int CodePacketLoose = 505;
        #endregion

        /// <summary>
        /// Requêtes traitées par le service, indexées par leur commande
        /// </summary>
        public readonly IVNWQueryCollection Queries = new IVNWQueryCollection();

        /// <summary>
        /// Journal du service
        /// </summary>
        public readonly VLogger Logs;

        /// <summary>
        /// Journal des activités en cours (étapes de traitement de chaque thread)
        /// </summary>
        public readonly ActivityLogs ALogs;

        /// <summary>
        /// Nombre de messages incorrects consécutifs tolérés avant la fermeture d'une liaison
        /// </summary>
        public int MaxBadMessageNb = 10;

        /// <summary>
        /// Nombre maximum de liaisons simultanées
        /// </summary>
        public int MaxSlotsNb = 1000;

        /// <summary>
        /// Journalise en débogage chaque étape réseau (lecture, décodage, envoi des paquets)
        /// </summary>
        public bool UltraDebugLog = false;

        /// <summary>
        /// Statistiques générales du service
        /// </summary>
        public readonly TALDABEXDaemonStats MainStats = new TALDABEXDaemonStats(null, LoadPack.Translate("Service"));
        private readonly Dictionary<TALDABEXTypeNetPath, TALDABEXDaemonStats> _PathStats = new Dictionary<TALDABEXTypeNetPath, TALDABEXDaemonStats>();

        private TALDABEXNetworks[] _NetworkMasks = new TALDABEXNetworks[0];
        private readonly Dictionary<int, TcpListener> _Listeners = new Dictionary<int, TcpListener>();
        private readonly List<TALDABEXSlot> _Slots = new List<TALDABEXSlot>();
        private readonly List<Thread> _ListenThreads = new List<Thread>();
        private readonly object _StartStopSyncObject = new object();
        private DateTime _OnlineSince = DateTime.MinValue;
        private static long _TmpFilesCounter = 0;

        #region Evènements
        /// <summary>
        /// Demande les adresses et le port d'écoute au démarrage, et permet de l'annuler
        /// </summary>
        public event DaemonStartEventHandler DaemonStarting;
        public event DaemonStdEventHandler DaemonStarted;
        public event DaemonStopEventHandler DaemonStopping;
        public event DaemonStdEventHandler DaemonStopped;
        public event AttachmentSlotEventHandler SlotAttached;
        public event AttachmentSlotEventHandler SlotDetached;
        public event CreateContextEventHandler CreateContext;
        public event AskPacketEventHandler AskPacket;
        #endregion

        public TALDABEXDaemon(VLogger LogHandler, IVNWQuery[] Queries)
        {
            Logs = LogHandler ?? new VLogger();
            ALogs = new ActivityLogs(this);
            if (Queries != null)
                this.Queries.Add(Queries, true);

            foreach (TALDABEXTypeNetPath Path in Enum.GetValues(typeof(TALDABEXTypeNetPath)))
                _PathStats.Add(Path, new TALDABEXDaemonStats(MainStats, Path.ToString()));
        }

        #region Propriétés
        /// <summary>
        /// Date de démarrage de l'écoute
        /// </summary>
        public DateTime OnlineSince => _OnlineSince;

        /// <summary>
        /// Vrai tant que le service écoute
        /// </summary>
        public bool Online
        {
            get { lock (_Listeners) return _Listeners.Count > 0; }
        }

        /// <summary>
        /// Réseaux locaux de la machine (servent à classer les connexions LAN / WAN)
        /// </summary>
        public TALDABEXNetworks[] NetworkMasks => _NetworkMasks;

        /// <summary>
        /// Liaisons actives
        /// </summary>
        public TALDABEXSlot[] Slots
        {
            get { lock (_Slots) return _Slots.ToArray(); }
        }

        /// <summary>
        /// Points d'écoute effectifs (adresse et port réellement liés)
        /// </summary>
        public IPEndPoint[] ListenEndPoints
        {
            get
            {
                List<IPEndPoint> Result = new List<IPEndPoint>();
                lock (_Listeners)
                    foreach (TcpListener Listener in _Listeners.Values)
                        Result.Add((IPEndPoint)Listener.LocalEndpoint);
                return Result.ToArray();
            }
        }
        #endregion

        #region Cycle de vie
        /// <summary>
        /// Démarre l'écoute sur les adresses et le port donnés par l'évènement DaemonStarting
        /// </summary>
        public void Start()
        {
            lock (_StartStopSyncObject)
            {
                if (Online)
                    Stop();

                bool Cancel = false;
                IPAddress[] IpListen = null;
                short Port = 0;
                DaemonStartEventHandler Starting = DaemonStarting;
                if (Starting != null)
                    Starting(this, ref Cancel, out IpListen, out Port);
                if (Cancel)
                    return;
                if (IpListen == null || IpListen.Length == 0)
                    throw new ArgumentException(LoadPack.Translate("Aucune adresse d'écoute n'a été définie pour le service !"));

                try
                {
                    _NetworkMasks = TALDABEXNetworks.GetNetworks();
                }
                catch (Exception Err)
                {
                    AddLogWarning(Err);
                    _NetworkMasks = new TALDABEXNetworks[0];
                }

                int ListenerId = 0;
                try
                {
                    // Le port est donné en short : au-delà de 32767 il se lit non signé
                    int ListenPort = (ushort)Port;
                    foreach (IPAddress Ip in IpListen)
                    {
                        IPEndPoint EndPoint = new IPEndPoint(Ip, ListenPort);
                        Information(LoadPack.StringFormat("Démarrage de l'écoute sur {0}", TALDABEXNetworks.FormatIP(Ip, ListenPort)));
                        TcpListener Listener = new TcpListener(EndPoint);
                        Listener.Start();

                        int Id = ++ListenerId;
                        lock (_Listeners)
                            _Listeners.Add(Id, Listener);

                        Thread ListenThread = new Thread(delegate () { ListenThreadProc(Id, Listener); });
                        ListenThread.Name = "Listen/" + TALDABEXNetworks.FormatIP(Ip, ListenPort);
                        ListenThread.IsBackground = true;
                        lock (_ListenThreads)
                            _ListenThreads.Add(ListenThread);
                        ListenThread.Start();
                    }
                }
                catch
                {
                    StopListeners();
                    throw;
                }

                _OnlineSince = DateTime.Now;
            }

            DaemonStdEventHandler Started = DaemonStarted;
            if (Started != null)
                Started(this);
        }

        /// <summary>
        /// Arrête l'écoute et ferme toutes les liaisons
        /// </summary>
        public void Stop()
        {
            lock (_StartStopSyncObject)
            {
                bool Cancel = false;
                DaemonStopEventHandler Stopping = DaemonStopping;
                if (Stopping != null)
                    Stopping(this, ref Cancel);
                if (Cancel)
                    return;

                bool WasOnline = Online;
                StopListeners();

                foreach (TALDABEXSlot Slot in Slots)
                {
                    try { Slot.Close(); }
                    catch (Exception Err) { AddLogWarning(Err); }
                }
                foreach (TALDABEXSlot Slot in Slots)
                    Slot.WaitForTermination(10000);

                if (!WasOnline)
                    return;
                Information(LoadPack.Translate("Service arrêté"));
            }

            DaemonStdEventHandler Stopped = DaemonStopped;
            if (Stopped != null)
                Stopped(this);
        }

        private void StopListeners()
        {
            TcpListener[] Listeners;
            lock (_Listeners)
            {
                Listeners = new TcpListener[_Listeners.Count];
                _Listeners.Values.CopyTo(Listeners, 0);
                _Listeners.Clear();
            }
            foreach (TcpListener Listener in Listeners)
            {
                try { Listener.Stop(); }
                catch (Exception Err) { AddLogWarning(Err); }
            }

            Thread[] Threads;
            lock (_ListenThreads)
            {
                Threads = _ListenThreads.ToArray();
                _ListenThreads.Clear();
            }
            foreach (Thread T in Threads)
                if (T != Thread.CurrentThread)
                    T.Join(10000);
        }

        /// <summary>
        /// Boucle d'acceptation d'un point d'écoute : chaque connexion reçoit son slot
        /// </summary>
        private void ListenThreadProc(int ListenerId, TcpListener Listener)
        {
            while (GetListener(ListenerId) == Listener)
            {
                Socket ClientSocket;
                try
                {
                    ClientSocket = Listener.AcceptSocket();
                }
                catch (Exception Err)
                {
                    // L'arrêt de l'écoute interrompt l'attente : ce n'est pas une erreur
                    if (GetListener(ListenerId) == Listener)
                        AddLogError(Err);
                    continue;
                }

                try
                {
                    TALDABEXSlot Slot = new TALDABEXSlot(this, ClientSocket);
                    Slot._ListenerId = ListenerId;
                    Information(LoadPack.StringFormat("Nouvelle connexion de {0}", Slot.RemoteName));
                    Slot.Start();
                }
                catch (Exception Err)
                {
                    AddLogError(Err);
                    try { ClientSocket.Close(); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Renvoie le point d'écoute de l'identifiant donné, null s'il n'écoute plus
        /// </summary>
        public TcpListener GetListener(int ListenerId)
        {
            lock (_Listeners)
            {
                TcpListener Listener;
                if (_Listeners.TryGetValue(ListenerId, out Listener))
                    return Listener;
                return null;
            }
        }
        #endregion

        #region Liaisons
        /// <summary>
        /// Crée le bloc de données contextuelles d'un nouveau slot
        /// </summary>
        public virtual object CreateSlotContext()
        {
            object Context = null;
            CreateContextEventHandler Create = CreateContext;
            if (Create != null)
                Create(this, out Context);
            return Context;
        }

        /// <summary>
        /// Enregistre un slot qui démarre sa session ; lève TALDABEXServerFullException si le
        /// nombre maximum de liaisons est atteint
        /// </summary>
        public void AttachSlot(TALDABEXSlot Slot)
        {
            lock (_Slots)
            {
                if (_Slots.Count >= MaxSlotsNb)
                    throw new TALDABEXServerFullException();
                _Slots.Add(Slot);
            }

            AttachmentSlotEventHandler Attached = SlotAttached;
            if (Attached != null)
                Attached(this, Slot);
        }

        /// <summary>
        /// Retire un slot dont la session est terminée
        /// </summary>
        public void DetachSlot(TALDABEXSlot Slot)
        {
            bool Removed;
            lock (_Slots)
                Removed = _Slots.Remove(Slot);

            AttachmentSlotEventHandler Detached = SlotDetached;
            if (Removed && Detached != null)
                Detached(this, Slot);
        }

        /// <summary>
        /// Paquet à renvoyer au client pour une action d'erreur du traitement d'un message
        /// </summary>
        public virtual TALDABEXPacket AskActionMsg(TALDABEXSlot Slot, TALDABEXDaemonAction Action, TALDABEXPacket SourcePacket)
        {
            AskPacketEventHandler Ask = AskPacket;
            if (Ask != null)
            {
                TALDABEXPacket Result;
                Ask(this, Slot, SourcePacket, Action, out Result);
                return Result;
            }

            switch (Action)
            {
                case TALDABEXDaemonAction.NoError:
                    return null;
                case TALDABEXDaemonAction.UnknowedCmd:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodeUnknowedCmd, LoadPack.StringFormat("Commande inconnue : {0}", SourcePacket == null ? "" : SourcePacket.Query));
                case TALDABEXDaemonAction.BadFormattedCmd:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodeBadFormattedCmd, LoadPack.Translate("Commande mal formée"));
                case TALDABEXDaemonAction.BadArgs:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodeBadArgs, LoadPack.Translate("Arguments incorrects"));
                case TALDABEXDaemonAction.TooBadMsgNumber:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodeTooBadMsgNumber, LoadPack.Translate("Trop de messages incorrects, fermeture de la liaison"));
                case TALDABEXDaemonAction.PacketLoose:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodePacketLoose, LoadPack.Translate("Perte de paquets détectée, fermeture de la liaison"));
                default:
                    return TALDABEXPacket.BuildResponse(SourcePacket, CodeUnknowedErr, LoadPack.Translate("Erreur interne du service"));
            }
        }

        /// <summary>
        /// Traite une requête HTTP reçue sur le port du service ; par défaut la page n'existe pas
        /// </summary>
        public virtual void OnProcessHTMLRequest(VNWHTTPResponse Response)
        {
            Response.ResponseCode = HttpStatusCode.NotFound;
            Response.Translate("Page introuvable");
        }

        /// <summary>
        /// Collecteur de statistiques du type de réseau donné
        /// </summary>
        public TALDABEXDaemonStats GetStatAppropriateCollector(TALDABEXTypeNetPath TypeNetwork)
        {
            return _PathStats[TypeNetwork];
        }

        public static string GetRemoteHostIP(Socket Sock)
        {
            if (Sock == null)
                return "";
            try
            {
                return ((IPEndPoint)Sock.RemoteEndPoint).Address.ToString();
            }
            catch (ObjectDisposedException)
            {
                return "";
            }
        }

        public static int GetRemoteHostPort(Socket Sock)
        {
            if (Sock == null)
                return 0;
            try
            {
                return ((IPEndPoint)Sock.RemoteEndPoint).Port;
            }
            catch (ObjectDisposedException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Nom DNS du point distant, son adresse IP si la résolution échoue
        /// </summary>
        public string GetRemoteDNSName(Socket Sock)
        {
            string Ip = GetRemoteHostIP(Sock);
            if (Ip == "")
                return Ip;
            try
            {
                return Dns.GetHostEntry(((IPEndPoint)Sock.RemoteEndPoint).Address).HostName;
            }
            catch (Exception)
            {
                return Ip;
            }
        }
        #endregion

        #region Fichiers temporaires
        /// <summary>
        /// Dossier des fichiers temporaires du service
        /// </summary>
        protected virtual string TmpDirectory => Path.GetTempPath();

        /// <summary>
        /// Nom d'un nouveau fichier temporaire, unique pour le service (le fichier n'est pas créé)
        /// </summary>
        public string GetNewTmpFilename()
        {
            string Dir = TmpDirectory;
            if (!Directory.Exists(Dir))
                Directory.CreateDirectory(Dir);

            string Filename;
            do
            {
                long No = Interlocked.Increment(ref _TmpFilesCounter);
                Filename = System.IO.Path.Combine(Dir, String.Format("repd-{0}-{1}-{2}.tmp", System.Diagnostics.Process.GetCurrentProcess().Id, DateTime.Now.Ticks, No));
            }
            while (File.Exists(Filename));
            return Filename;
        }
        #endregion

        #region Journalisation
        public void AddLogCritical(Exception Err)
        {
            Logs.AddCritical(Err);
        }

        public void AddLogError(Exception Err)
        {
            Logs.AddError(Err);
        }

        public void AddLogWarning(Exception Err)
        {
            Logs.AddWarning(Err);
        }

        public void AddLogWarning(string Msg)
        {
            Logs.AddWarning(Msg);
        }

        public void AddLogDebug(string Msg)
        {
            Logs.AddDebugMsg(Msg);
        }

        public void Information(string Msg)
        {
            Logs.AddNotice(Msg);
        }
        #endregion

        /// <summary>
        /// Suivi, par thread, des traitements en cours et de leur étape : sert à situer une
        /// erreur (Encapsulate) et à journaliser en débogage l'entrée dans les traitements.
        /// </summary>
        public class ActivityLogs
        {
            private readonly TALDABEXDaemon _Daemon;

            [ThreadStatic]
            private static Stack<Activity> _Activities;

            private class Activity
            {
                public string Name;
                public string Step;
                public bool Important;
            }

            internal ActivityLogs(TALDABEXDaemon Daemon)
            {
                _Daemon = Daemon;
            }

            private static Stack<Activity> Activities
            {
                get
                {
                    if (_Activities == null)
                        _Activities = new Stack<Activity>();
                    return _Activities;
                }
            }

            private static string Format(string Msg, object[] Args)
            {
                if (Args == null || Args.Length == 0)
                    return LoadPack.Translate(Msg);
                return LoadPack.StringFormat(Msg, Args);
            }

            /// <summary>
            /// Entre dans un traitement, journalisé en débogage s'il est important ou si le
            /// service trace toutes ses étapes (UltraDebugLog)
            /// </summary>
            public void Enter(bool Important, string Msg, params object[] Args)
            {
                Activity A = new Activity();
                A.Name = Format(Msg, Args);
                A.Step = "";
                A.Important = Important;
                Activities.Push(A);
                if (Important || _Daemon.UltraDebugLog)
                    _Daemon.AddLogDebug(A.Name);
            }

            /// <summary>
            /// Remplace le traitement courant par un autre
            /// </summary>
            public void Replace(bool Important, string Msg, params object[] Args)
            {
                Stack<Activity> Stack = Activities;
                if (Stack.Count > 0)
                    Stack.Pop();
                Enter(Important, Msg, Args);
            }

            /// <summary>
            /// Change l'étape du traitement courant
            /// </summary>
            public void ChangeStep(string Step, params object[] Args)
            {
                Stack<Activity> Stack = Activities;
                if (Stack.Count > 0)
                    Stack.Peek().Step = Format(Step, Args);
            }

            /// <summary>
            /// Sort du traitement courant
            /// </summary>
            public void Exit()
            {
                Stack<Activity> Stack = Activities;
                if (Stack.Count > 0)
                    Stack.Pop();
            }

            /// <summary>
            /// Traitement courant et son étape, "" hors traitement
            /// </summary>
            public string Current
            {
                get
                {
                    Stack<Activity> Stack = Activities;
                    if (Stack.Count == 0)
                        return "";
                    Activity A = Stack.Peek();
                    return A.Step == "" ? A.Name : A.Name + " (" + A.Step + ")";
                }
            }

            /// <summary>
            /// Enveloppe une erreur dans une exception qui nomme le traitement et l'étape en cours
            /// </summary>
            public Exception Encapsulate(Exception Err)
            {
                string Where = Current;
                if (Where == "")
                    return Err;
                return new Exception(Where + " : " + Err.Message, Err);
            }
        }
    }
}
