/*
 * Client side of a TCP link to the replication service. Open resolves a host, connects to the
 * first reachable address and starts a background thread, WaiterThread, which reads messages and
 * turns them into packets. Notices go to the registered callbacks, option-change packets update
 * the link's capabilities, and every other packet or read error is put in a synchronized queue
 * that WaitNewMsg drains. SendMsg writes packets through the shared network stream.
 * WaitingMsgsQueue also serves as the lock guarding the connection state, which Open, Close,
 * SendMsg and IsConnected all take, and Close is the single teardown path that stops the thread
 * and raises Closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using LoadResources;
using NetworkLayer.Stats;

namespace NetworkLayer.Comm
{
    #region TALDABEXClient
    public class TALDABEXClient : TALDABEXEndPoint
    {
        /// <summary>
        /// Raised when no address could be reached; Addresses lists every host or ip:port that was
        /// tried.
        /// </summary>
        public class CouldNotConnectException : Exception
        {
            public readonly string[] Addresses = null;
            public CouldNotConnectException(params string[] Addresses) :
                    base(LoadPack.StringFormat("Le service de réplication ne répond pas (adresses essayées : {0})", TemplateObjet.API.FormatString.Liste(", ", Addresses)))
            {
                this.Addresses = Addresses;
            }
        }

        /// <summary>
        /// Sequence number expected on the next packet when the NP option is active; it runs from 0
        /// to 255 and then wraps back to 0.
        /// </summary>
        int _PacketsNoCtrlReceived = 0;
        TALDABEXNetworkReader clientNetReader = null;
        TcpClient TcpLink = null;
        /// <summary>
        /// Each item is either a parsed packet or an Exception caught while parsing one; WaitNewMsg
        /// rethrows the exceptions to its caller.
        /// </summary>
        Queue WaitingMsgsQueue = Queue.Synchronized(new Queue(1024)); // Messages en attente de réception
        /// <summary>
        /// Auto-reset signal, set after each enqueue and on Close, so a waiting WaitNewMsg wakes up
        /// and checks the queue and the link again.
        /// </summary>
        EventWaitHandle WaitingMsgsQueueSync = new EventWaitHandle(false, EventResetMode.AutoReset);
        Thread _ListenThread = null;

        // Gestion des NET NOTICE interceptées
        Dictionary<string, List<NetworkNoticeHandler>> NWNoticeHandlers = new Dictionary<string, List<NetworkNoticeHandler>>();

		public TALDABEXClient()
		{
			this._StatsCollector = new TALDABEXLinkDuplexStats(null, LoadPack.Translate("Lien SR"));
		}

        #region Propriétés
        public TimeSpan StalledTime
        {
            get
            {
                if (clientNetReader != null) return clientNetReader.StalledTime;
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Renvoi un indicateur disant si le lien de communication réseau est en fonctionnement
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (WaitingMsgsQueue)
                {
                    if (TcpLink != null) return TcpLink.Connected;
                    else return false;
                }
            }
        }

        public Thread ListenThread
        {
            get { return _ListenThread; }
        }
        #endregion

        #region Evènements
        /// <summary>
        /// Backing delegate for Closed, updated without locks by the accessors below.
        /// </summary>
        EventHandler d = null;
        public event EventHandler Closed
        {
            add
            {
                EventHandler prev = d;
                EventHandler next;
                // Lock-free update: combine the handler with the delegate last seen, then publish
                // the result only if the field still holds that delegate. If another thread
                // changed it in between, CompareExchange returns the newer delegate and the loop
                // retries with it.
                do
                {
                    next = prev;
                    EventHandler combine = (EventHandler)Delegate.Combine(next, value);
                    prev = System.Threading.Interlocked.CompareExchange<EventHandler>(ref d, combine, next);
                } while (prev != next);
            }

            remove
            {
                EventHandler prev = d;
                EventHandler next;
                do
                {
                    next = prev;
                    EventHandler remove1 = (EventHandler)Delegate.Remove(next, value);
                    prev = System.Threading.Interlocked.CompareExchange<EventHandler>(ref d, remove1, next);
                } while (prev != next);
            }
        }

        /// <summary>
        /// Backing delegate for BroadCastNoticeReceived, which is called first for every incoming
        /// notice.
        /// </summary>
        NetworkNoticeHandler f = null;
        public event NetworkNoticeHandler BroadCastNoticeReceived
        {
            add
            {
                NetworkNoticeHandler prev = f;
                NetworkNoticeHandler next;
                do
                {
                    next = prev;
                    NetworkNoticeHandler combine = (NetworkNoticeHandler)Delegate.Combine(next, value);
                    prev = System.Threading.Interlocked.CompareExchange<NetworkNoticeHandler>(ref f, combine, next);
                } while (prev != next);
            }

            remove
            {
                NetworkNoticeHandler prev = f;
                NetworkNoticeHandler next;
                do
                {
                    next = prev;
                    NetworkNoticeHandler remove1 = (NetworkNoticeHandler)Delegate.Remove(next, value);
                    prev = System.Threading.Interlocked.CompareExchange<NetworkNoticeHandler>(ref f, remove1, next);
                } while (prev != next);
            }
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Défini une méthode de rappel pour une NET_NOTICE spécifique
        /// </summary>
        /// <param name="NoticeHead"></param>
        /// <param name="Callback"></param>
        public void InterceptNotice(string NoticeHead, NetworkNoticeHandler Callback)
        {
            // Keys are stored in upper case. WaiterThread looks handlers up with the notice name
            // exactly as received, so only an upper-case name reaches these callbacks.
            string Notice = NoticeHead.ToUpper();
            lock (NWNoticeHandlers)
            {
                if (!NWNoticeHandlers.ContainsKey(Notice))
                {
                    NWNoticeHandlers.Add(Notice, new List<NetworkNoticeHandler>());
                }
                // The same callback can be added more than once for a head, and it is then called
                // once per registration.
                NWNoticeHandlers[Notice].Add(Callback);
            }
        }

        /// <summary>
        /// Arrête d'intercepter une NET_NOTICE donnée.
        /// </summary>
        /// <param name="NoticeHead"></param>
        /// <param name="Callback"></param>
        public void StopInterceptNotice(string NoticeHead, NetworkNoticeHandler Callback)
        {
            string Notice = NoticeHead.ToUpper();
            lock (NWNoticeHandlers)
            {
                // List.Remove drops only the first matching registration; an unknown head is
                // ignored.
                if (NWNoticeHandlers.ContainsKey(Notice)) NWNoticeHandlers[Notice].Remove(Callback);
            }
        }

        /// <summary>
        /// Ouvre une connexion sur un ensemble d'hôtes spécifié
        /// </summary>
        public NetworkLayer.Utilitaires.VNWURL OpenMultiHosts(string Hosts)
        {
            List<string> Hors = null;

            // Hosts are comma-separated and tried in order. For example, "a, b:4000" tries a on
            // the default port 3000, then b on 4000, and the URL of the first one that opens is
            // returned.
            foreach (string Host in Hosts.Split(','))
            {
                string CleanHost = Host.Trim().ToLower();
                if (CleanHost != "")
                {
                    NetworkLayer.Utilitaires.VNWURL url = NetworkLayer.Utilitaires.VNWURL.FromString("null://" + CleanHost);
                    try
                    {
                        ushort Port = 3000;
                        if (url.Port > 0) Port = url.Port;
                        this.Open(url.Host, Port);
                        return url;
                    }
                    catch (CouldNotConnectException cce)
                    {
                        if (Hors == null) Hors = new List<string>();
                        Hors.AddRange(cce.Addresses);
                        continue;
                    }
                }
            }

            // Reached without any recorded address only when the string held no non-empty host.
            if (Hors == null || Hors.Count == 0) throw new Exception(LoadPack.Translate("Aucun hôte valide dans la chaîne de connexion"));
            throw new CouldNotConnectException(Hors.ToArray());
        }


        /// <summary>
        /// Ouvre un nouveau canal de connexion avec la couche de communication réplication
        /// </summary>
        /// <param name="Host"></param>
        /// <param name="Port"></param>
        public void Open(string Host, int Port)
        {
            // Held for the whole connect sequence, so other callers of this lock wait until the
            // link and its listen thread are fully set up or torn down.
            lock (WaitingMsgsQueue)
            {
                try
                {
                    // A new link starts with sequence number 0 and no packet options; NP checking
                    // only begins once the server sends a ProtocolOptionsChanged packet.
                    this._PacketsNoCtrlReceived = 0;
                    this._EndPointCaps = new TALDABEXCapabilities();
                    this._EndPointCaps.ProtocolFlags = TALDABEXCapabilities.PacketOptions.None;

                    // Tears down any previous link and its listen thread first. The Monitor lock
                    // is reentrant, so Close can take the same lock here.
                    Close();
                    WaitingMsgsQueue.Clear();
                    IPAddress[] Ips = null;
                    TcpLink = null;

                    // Connexion sur le serveur TCP
                    try { Ips = Dns.GetHostAddresses(Host); }
                    catch (SocketException) { Ips = null; }
                    // A failed or empty DNS lookup is reported as a connection failure naming the
                    // host.
                    if (Ips == null || Ips.Length < 1) throw new CouldNotConnectException(Host);

                    foreach (IPAddress IPAdd in Ips)
                    {
                        try
                        {
                            TcpLink = new TcpClient(IPAdd.AddressFamily);
                            TcpLink.Connect(IPAdd, Port);
                            break;
                        }
                        catch (SocketException SkEx)
                        {
                            // These errors mean only that this address is unreachable, so the loop
                            // moves on to the next resolved address; any other socket error aborts
                            // Open.
                            switch (SkEx.SocketErrorCode)
                            {
                                case SocketError.NetworkDown:
                                case SocketError.NetworkUnreachable:
                                case SocketError.NetworkReset:
                                case SocketError.ConnectionReset:
                                case SocketError.TimedOut:
                                case SocketError.ConnectionRefused:
                                case SocketError.HostDown:
                                case SocketError.HostUnreachable:
                                case SocketError.HostNotFound:
                                case SocketError.TryAgain:
                                    TcpLink.Close();
                                    TcpLink = null;
                                    break;
                                default: throw;
                            }
                        }
                    }
                    // Still null only when every resolved address failed, and the exception then
                    // lists each address with its port.
                    if (TcpLink == null)
                    {
                        List<string> Adresses = new List<string>();
                        foreach (IPAddress IPAdd in Ips) Adresses.Add(TALDABEXNetworks.FormatIP(IPAdd, Port));
                        throw new CouldNotConnectException(Adresses.ToArray());
                    }

                    // Identifier le type de réseau IP(v4) sur lequel on est connecté
                    this._EndPointCaps.TypeNetwork = TALDABEXSlot.GetTypeNetPath(TALDABEXNetworks.GetNetworks(), (IPEndPoint)TcpLink.Client.RemoteEndPoint);
                    // Setting NoDelay to false keeps Nagle's algorithm on, so small writes may be
                    // grouped into fewer TCP segments.
                    TcpLink.NoDelay = false; // Activer l'algorythme de ralentissement des paquets tcp/ip
                    // Hands the connected socket to the base endpoint.
                    this._Socket = TcpLink.Client;

                    clientNetReader = new TALDABEXNetworkReader(TcpLink, _StatsCollector.Receive);
                    NetStream = new TALDABEXNetStream(this);


                    // Démarrer la réception de message
                    _ListenThread = new Thread(new ThreadStart(WaiterThread));
                    _ListenThread.Name = @"Network Msg WaiterThread";
                    _ListenThread.Start();
                }
                catch (Exception ex)
                {
                    // Releases whatever was partly opened before rethrowing to the caller.
                    Close();
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Ferme la connexion ouverte sur la couche de communication et arrête le thread d'attente des messages
        /// </summary>
        public override void Close()
        {
            Thread LauncherThread = null;
            try
            {
                bool IsRaiseEvent;
                lock (WaitingMsgsQueue)
                {
                    // Taking and clearing the thread reference under the lock means only the first
                    // Close after an Open raises Closed; later calls find no thread.
                    LauncherThread = _ListenThread;
                    _ListenThread = null;

                    IsRaiseEvent = false;
                    if (LauncherThread != null) IsRaiseEvent = true;

                    // Fermer la connexion 
                    if (TcpLink != null)
                    {
                        try
                        {
                            TcpClient Savedlcl = TcpLink;
                            // TcpLink is cleared before the socket is closed, so the WaiterThread
                            // loop, WaitNewMsg and SendMsg all see the link as gone.
                            TcpLink = null;
                            Savedlcl.Close();
                            base.Close();
                        }
                        catch { }
                    }

                    // Notifier du changement d'état
                    WaitingMsgsQueueSync.Set();
                    // Closed is raised while the lock is still held, and its event args are null.
                    if (IsRaiseEvent && d != null) d(this, null);
                }
            }
            finally
            {
                // Attendre la fin du thread d'attente
                if (LauncherThread != null && LauncherThread != Thread.CurrentThread)
                {
                    if (!LauncherThread.Join(10000)) throw new TimeoutException();
                }
                // After any Close the link's capabilities go back to the default values: no
                // cipher, no options and a LoopBack path.
                this._EndPointCaps = new TALDABEXCapabilities();
            }
        }

        /// <summary>
        /// Envoi un message à partir d'un Paquet TALDABEXPacket
        /// </summary>
        /// <param name="Packet"></param>
        public void SendMsg(TALDABEXPacket Packet)
        {
            DateTime Debut = DateTime.Now;
            lock (WaitingMsgsQueue)
            {
                if (TcpLink == null)
                {
                    // Runs Close so the link is torn down and Closed is raised if a listen thread
                    // was still recorded, then reports the failure.
                    Close();
                    throw new IOException(LoadPack.Translate("Le média réseau a été déconnecté : impossible d'envoyer un message !"));
                }

                // Exporter le message
                bool LockTaken = false;
                try
                {
                    // Writers also serialise on the stream's own write lock. The ref flag records
                    // whether the lock was taken, so the finally block releases it only in that
                    // case.
                    Monitor.Enter(NetStream.WriteSocketAccessSyncObj, ref LockTaken);
                    // The packet is encoded using the current capabilities, including any option
                    // flags set by the server.
                    Packet.Export(NetStream, _EndPointCaps);
                    NetStream.Flush();
                }
                finally
                {
                    if (LockTaken) Monitor.Exit(NetStream.WriteSocketAccessSyncObj);
                }
            }
        }

        /// <summary>
        /// Attend un nouveau message
        /// </summary>
        /// <returns></returns>
        public TALDABEXPacket WaitNewMsg(int delay)
        {
            // Waits up to delay milliseconds for each signal. A wake-up with nothing queued and
            // the link still open waits again, and a timed-out wait throws TimeoutException.
            while (WaitingMsgsQueue.Count <= 0 && TcpLink != null)
            {
                if (!WaitingMsgsQueueSync.WaitOne(delay, false)) throw new TimeoutException();
            }
            // Once the link is closed this throws even if packets are still queued; they are not
            // handed out.
            if (TcpLink == null) throw new IOException();

            object o = WaitingMsgsQueue.Dequeue();
            if (o is Exception) throw (Exception)o;
            return (TALDABEXPacket)o;
        }


        /// <summary>
        /// Thread de rénception des messages réseau
        /// </summary>
        void WaiterThread()
        {
            try
            {
                // Ends when Close clears TcpLink, or when a read failure jumps to the outer catch.
                while (TcpLink != null)
                {
                    // Attendre un message
                    string NetMsg = clientNetReader.ReadNetwork();

                    // Si lien socket perdu 
                    if (NetMsg == null || TcpLink == null) throw new IOException(LoadPack.Translate("Perte de la connexion réseau !"));

                    // Scission du message
                    object o = null;
                    // Errors raised while parsing one message are caught just below and queued for
                    // WaitNewMsg, and the loop keeps reading.
                    try
                    {
                        if ((_EndPointCaps.ProtocolFlags & TALDABEXCapabilities.PacketOptions.NP) == TALDABEXCapabilities.PacketOptions.NP)
                        {
                            int No;
                            // The first two characters are the sequence number in hexadecimal; for
                            // example, "0A..." is packet 10.
                            try { No = int.Parse(NetMsg.Substring(0, 2), System.Globalization.NumberStyles.HexNumber); }
                            catch { throw new IOException(LoadPack.Translate("Le numéro de contrôle du paquet réseau n'a pas été renseigné correctement !")); }
                            if (No != _PacketsNoCtrlReceived)
                            {
                                // On a mismatch the expected number moves past the received one,
                                // so a single gap is reported once. For example, if 5 is expected
                                // and 7 arrives, the next expected number becomes 8.
                                _PacketsNoCtrlReceived = (No + 1) & 0xFF;
                                throw new IOException(LoadPack.Translate("La liaison est instable : détection de perte de paquets, réinitialisation de la connexion !"));
                            }

                            _PacketsNoCtrlReceived++;
                            // After 255 the counter wraps to 0, matching what the two hex digits
                            // can carry.
                            if (_PacketsNoCtrlReceived > 255) _PacketsNoCtrlReceived = 0;
                            NetMsg = NetMsg.Substring(2);
                        }

                        o = TALDABEXPacket.BuildFromNetworkMsg(_EndPointCaps, NetMsg);
                        TALDABEXPacket Packet = (TALDABEXPacket)o;

                        // Si le message est une NetNotice, appeler les callbacks
                        if (Packet.Type == TALDABEXTypePacket.Notice)
                        {
                            NetworkNoticeHandler[] CareUsers = null;
                            // The handler list is copied under the lock, so callbacks run without
                            // it and may register or unregister handlers themselves.
                            lock (NWNoticeHandlers) if (NWNoticeHandlers.ContainsKey(Packet.Query)) CareUsers = NWNoticeHandlers[Packet.Query].ToArray();

                            // Callback principal
                            if (f != null)
                            {
                                try
                                {
                                    // Exceptions from the main notice callback are swallowed so
                                    // they cannot stop the reading loop.
                                    f(this, Packet.Query, Packet.Data);
                                }
                                catch { }
                            }

                            // Callbacks secondaires
                            if (CareUsers != null)
                            {
                                // Secondary handlers run in registration order, and the first one
                                // that returns true stops the rest.
                                foreach (NetworkNoticeHandler NnoticeH in CareUsers)
                                {
                                    try
                                    {
                                        if (NnoticeH(this, Packet.Query, Packet.Data)) break;
                                    }
                                    catch { }
                                }
                            }
                            // Notices are consumed here and never reach the queue.
                            continue;
                        }

                        // Si le message est une NetNotice de type protocol options changed, on le traite ici
                        if (Packet.Type == TALDABEXTypePacket.ProtocolOptionsChanged)
                        {
                            // Data holds the option names as text, for example "NP", which turns
                            // on sequence checking for every later message. If parsing fails, the
                            // exception is queued.
                            this._EndPointCaps.ProtocolFlags = (TALDABEXCapabilities.PacketOptions)Enum.Parse(typeof(TALDABEXCapabilities.PacketOptions), Packet.Data);
                            continue;
                        }
                    }
                    catch (Exception ex) { o = ex; }

                    // Réponse, ajout du paquet dans la file d'attente
                    WaitingMsgsQueue.Enqueue(o);
                    WaitingMsgsQueueSync.Set();
                }
            }
            catch
            {
                // Teardown runs only when the link was lost while still recorded as open; when
                // Close started the shutdown, TcpLink is already null.
                if (TcpLink != null)
                {
                    Close();
                }
            }
        }
        #endregion
    }
    #endregion
}
