/*
 * Lets services on a local network find one another over UDP: a service answers discovery requests
 * with an XML description of itself, and clients collect those answers. Announce is that
 * description; its GetHostsList turns the advertised addresses into a ranked, de-duplicated list
 * of connection endpoints and caches the result. NewAnnouncer binds at most one IPv4 and one IPv6
 * socket inside a fixed port range. Call broadcasts "ASK" requests to every port of that range.
 * The receive callback answers those requests with the payloads queued by AddService, and raises
 * ServiceDiscovered for each "ANSWER" it receives. Stop marks the sockets closed before closing
 * them so that pending callbacks end quietly.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net;
using System.Net.Sockets;

using TemplateObjet;
using NetworkLayer.Utilitaires;
using NetworkLayer.Comm;

using LoadResources;


namespace RepClient
{
    //Nom du service que l'on alance sur le réseau interne
    [Serializable()]
    public class Announce : SerializableXml<Announce>
    {
        public const string class_research = "1";
        /// <summary>
        /// Key carried in every request. DataReceived answers an "ASK" only when its first field
        /// equals the key the announcer was built with, which by default is this value.
        /// </summary>
        public const string announce = "discover.rensaren.class." + class_research;

        /// <summary>
        /// Stays "n/d" when GetAnnounceFor is given no licence.
        /// </summary>
        public string LicenceName = "n/d";
        public string Hostname = "";
        /// <summary>
        /// Falls back to Hostname when no source address was recorded, for instance for an announce
        /// built locally.
        /// </summary>
        public string SenderIP { get { if (_SenderIP != "") return _SenderIP; else return Hostname; } }
        /// <summary>
        /// Set by DataReceived to the source address of the received datagram. Empty for announces
        /// created by GetAnnounceFor.
        /// </summary>
        internal string _SenderIP = "";
        public int Port = 0;
        public string Alias = "";
        private string _ServiceIPs = "";

        /// <summary>
        /// False when _SenderIP is empty or is not an IP literal.
        /// </summary>
        public bool SentInIPv6 { get { if (_SenderIP != "") { IPAddress ip; if (IPAddress.TryParse(_SenderIP, out ip)) if (ip.AddressFamily == AddressFamily.InterNetworkV6) return true; } return false; } }       //true si envoyé en IPv6 (différent de l'argument envoyé par le client)
        public bool IsLoopback { get { if (_SenderIP != "") { IPAddress ip; if (IPAddress.TryParse(_SenderIP, out ip)) return IPAddress.IsLoopback(ip); } return false; } }       //True si le client est en loopback

        //Contient une liste des ips de services du client (',' séparées) en fonction de SentInIpv6
        public string ServiceIPs { set { _ServiceIPs = value; _CacheHostsLists = null; } get { if (_ServiceIPs == null || _ServiceIPs == "") return SenderIP; else return _ServiceIPs; } }

        /// <summary>
        /// Used by GetAnnounceFor, which fills the fields afterwards.
        /// </summary>
        public Announce() { }

        public Announce(string url, int port) { Hostname = url; Port = port; }

        public override string ToString()
        {
            // Example: with no alias, Hostname "srv" and Port 8000 give "srv:8000".
            if (Alias != "") return Alias; else return Hostname + ":" + Port.ToString();
        }

        public string URLToString()
        {
            return Hostname + ":" + Port.ToString();
        }

        /// <summary>
        /// Identity is the trimmed, case-insensitive hostname plus the port. Sender and service
        /// addresses play no part, and a null argument is never the same host.
        /// </summary>
        public bool IsSameHost(Announce Other)
        {
            if (Other == null) return false;
            //On pourrait vérifier ServiceIPs mais en fonction du sens dans lequel on annonce, les addresses sont les mêmes ou non
            if (Other.Hostname.Trim().ToLower() == Hostname.Trim().ToLower() && Other.Port == Port) return true; else return false;
        }

        //Met à jour avec un autre announce en prenant les meilleures valeurs (ip en local, par exemple)
        public void Update(Announce OtherAnnounce)
        {
            // Identity fields are always overwritten, even when the addresses below are kept.
            LicenceName = OtherAnnounce.LicenceName;
            Hostname = OtherAnnounce.Hostname;
            Alias = OtherAnnounce.Alias;
            Port = OtherAnnounce.Port;
            // Addresses are taken only if the other announce did not arrive over IPv6, and only if
            // this one was not received over loopback. An entry first heard over IPv4 or loopback
            // therefore keeps those addresses. Going through the ServiceIPs setter also clears the
            // cached host list.
            if (!OtherAnnounce.SentInIPv6)
            {
                if (!IsLoopback)
                {
                    _SenderIP = OtherAnnounce._SenderIP;
                    // The other announce's getter yields its SenderIP when its own list is empty,
                    // so that fallback gets stored here as an explicit list.
                    ServiceIPs = OtherAnnounce.ServiceIPs;
                }
            }
        }

        //-1 si A plus haut que b, 1 si A plus bas que B (Effectue le tri des adresses par qualité)
        private int MeilleureIP(VNWURL A, VNWURL B)
        {
            //On test les case risquées suivantes
            // - Zero ip
            // - Mixage ipv4/ipv6
            // - Mixage loopback/!loopback
            // - Mixage fe80!/fe82
            IPAddress[] CibleA = Dns.GetHostAddresses(A.Host);
            // Every comparison resolves both hosts, so a sort of n hosts does many lookups. An IP
            // literal resolves to itself. A failed lookup throws out of the comparison, and
            // GetHostsList's sort sits outside its try.
            IPAddress[] CibleB = Dns.GetHostAddresses(B.Host);

            //Zero ip
            if (CibleA.Length == 0 || CibleB.Length == 0)
            {
                // A host that resolves to nothing ranks after one that resolves; two empty ones
                // tie.
                if (CibleA.Length == 0 && CibleB.Length == 0)
                    return 0;
                else if (CibleA.Length == 0)
                    return 1;
                else
                    return -1;
            }

            //mixage ipv4/ipv6
            bool ContainsIPv6 = false;
            bool ContainsIPv4 = false;
            foreach (IPAddress ip in CibleA)
                ContainsIPv6 |= (ip.AddressFamily == AddressFamily.InterNetworkV6);
            foreach (IPAddress ip in CibleB)
                ContainsIPv4 |= (ip.AddressFamily == AddressFamily.InterNetworkV6);
            if (ContainsIPv6 && !ContainsIPv4)
                return 1;
            else if (ContainsIPv4 && !ContainsIPv6)
                return -1;

            //Mixage loopback/!loopback
            bool ContainsLoopBack = false;
            // A host with a loopback address ranks first.
            bool ContainsLoopBackB = false;
            foreach (IPAddress ip in CibleA)
                ContainsLoopBack |= IPAddress.IsLoopback(ip);
            foreach (IPAddress ip in CibleB)
                ContainsLoopBackB |= IPAddress.IsLoopback(ip);
            if (ContainsLoopBack && !ContainsLoopBackB)
                return -1;
            else if (ContainsLoopBackB && !ContainsLoopBack)
                return 1;

            //Mixage fe80!/fe82
            //Ce prefix implique que deux interfaces appartenant à deux réseaux distincts peuvent porter la même adresse.
            bool ContainsLinkLocal = false;
            // A host with an IPv6 link-local address then ranks before one without.
            bool ContainsLinkLocalB = false;
            foreach (IPAddress ip in CibleA)
                ContainsLinkLocal |= ip.IsIPv6LinkLocal;
            foreach (IPAddress ip in CibleB)
                ContainsLinkLocalB |= ip.IsIPv6LinkLocal;
            if (ContainsLinkLocal && !ContainsLinkLocalB)
                return -1;
            else if (ContainsLinkLocalB && !ContainsLinkLocal)
                return 1;

            // Ties keep no guaranteed order, because List.Sort is not stable.
            return 0;
        }

        /// <summary>
        /// Null means "not computed yet". An empty string is a valid cached result.
        /// </summary>
        private string _CacheHostsLists = null;

        //Retourne une liste des urls de connexion pour parler à un Rep par ordre de mérite
        public string GetHostsList()
        {
            // The cached list is returned without resolving again. It is cleared only by the
            // ServiceIPs setter, so setting _SenderIP, Hostname or Port directly leaves an earlier
            // list in place.
            string ret = _CacheHostsLists;
            if (ret == null)
            {
                List<VNWURL> hosts = new List<VNWURL>();

                //On rempli de la version avec hostnames puis on tri en fonction des ips resolues
                foreach (string ipdef in ServiceIPs.Split(new char[] { ',', ';', ' ' }))
                {
                    // Entries may be separated by ',', ';' or spaces. The empty pieces left by
                    // doubled separators are skipped.
                    string Trimed = ipdef.Trim();
                    if (Trimed != "")
                    {
                        try
                        {
                            // An entry is either an IP literal or a name resolved through DNS into
                            // all its addresses. Any exception on one entry drops just that entry
                            // through the empty catch below.
                            List<IPAddress> listips = new List<IPAddress>();
                            IPAddress parsedIP;
                            if (IPAddress.TryParse(ipdef, out parsedIP))
                                listips.Add(parsedIP);
                            else
                                listips.AddRange(Dns.GetHostAddresses(ipdef));
                            foreach (IPAddress ip in listips)
                            {
                                VNWURL url = new VNWURL();

                                // The protocol is the literal text "null", not a null reference.
                                url.Protocol = "null";
                                url.Port = (ushort)Port;

                                if (IPAddress.IsLoopback(ip))
                                {
                                    if (_SenderIP == "")
                                    {
                                        url.Host = ip.ToString();
                                    }
                                    else
                                    {
                                        //Si on vient de la machine locale, on renvoi l'ip locale
                                        if (TALDABEXNetworks.IsLocalMachine(_SenderIP))
                                            url.Host = ip.ToString();
                                        else
                                            url = null;
                                    }
                                }
                                else
                                {
                                    //Si l'ip est ANY alors
                                    //Renvoi l'ip via-wan ou standard de la machine
                                    if (ip.Equals(IPAddress.Any))
                                    {
                                        url.Host = SenderIP;
                                    }
                                    else
                                        if (ip.Equals(IPAddress.IPv6Any))
                                        {
                                            url.Host = SenderIP;
                                        }
                                        else
                                        {
                                            url.Host = ip.ToString();
                                        }
                                }

                                // Null here only marks a dropped loopback entry.
                                if (url != null)
                                    hosts.Add(url);
                            }
                        }
                        catch
                        { }
                    }
                }

                StringBuilder Str = new StringBuilder();
                // Sorting comes before de-duplication, so each endpoint keeps its best-ranked
                // position.
                hosts.Sort(MeilleureIP);

                //On supprime les hosts doublons apres le tri
                Dictionary<string, bool> NoDouble = new Dictionary<string, bool>();
                foreach (VNWURL kh in hosts)
                {
                    string str = kh.ToString(false);
                    if (!NoDouble.ContainsKey(str))
                    {
                        // Each entry is written with a leading comma, and the first comma is cut
                        // afterwards.
                        Str.Append(",");
                        Str.Append(kh.ToString(false));
                        NoDouble.Add(str, true);
                    }
                }

                // When no host survives, the result is an empty string, and that empty string is
                // cached as well.
                if (Str.Length > 0) Str.Remove(0, 1);

                ret = Str.ToString();
                _CacheHostsLists = ret;
            }
            return ret;
        }
    }


    //Mise en ecoute des annonces

    public class NewAnnouncer
    {
        /// <summary>
        /// Raised from the asynchronous receive callback, not on the thread that called Start. It
        /// is raised only when a handler is attached.
        /// </summary>
        public event AnnouncerRepDiscoverEventHandler ServiceDiscovered;

        private readonly logger.VLogger Logs = null;
        /// <summary>
        /// Key that incoming requests must match. It is also sent in the requests made by Call.
        /// </summary>
        private readonly string _Announce = "";
        /// <summary>
        /// Complete "ANSWER " datagrams encoded by AddService. Replies to an IPv4 asker come from
        /// the first list, and all other askers get the second.
        /// </summary>
        private readonly List<byte[]> _IPv4Announces = new List<byte[]>();
        private readonly List<byte[]> _IPv6Announces = new List<byte[]>();
        /// <summary>
        /// Sockets opened by Start, at most one per address family.
        /// </summary>
        private ClosableSocket[] _CurrentSockets = new ClosableSocket[0];
        /// <summary>
        /// Ports 1000 to 1099. Start binds the first free one for each family, so several processes
        /// on one host end up on different ports; that is why Call and BroadcastNow send to the
        /// whole range.
        /// </summary>
        private int _AnnouncePortBase = 1000;
        private int _AnnouncePortRange = 100;
        /// <summary>
        /// Adresses où partent les demandes d'annonce (IPv4, IPv6) : réglages AnnounceBroadcast et
        /// AnnounceBroadcastV6 du fichier de configuration du programme, sinon tout le réseau local.
        /// </summary>
        private static readonly IPAddress _BroadcastV4 = IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["AnnounceBroadcast"] ?? "255.255.255.255");
        /// <summary>
        /// Read once when the type initializes. A value that cannot be parsed makes the first use
        /// of the type fail with a TypeInitializationException.
        /// </summary>
        private static readonly IPAddress _BroadcastV6 = IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["AnnounceBroadcastV6"] ?? "ff02::1");

        public NewAnnouncer(logger.VLogger Logs) : this(Logs, Announce.announce) { }

        /// <summary>
        /// LookForAnnounce is the key that an incoming request must carry to be answered.
        /// </summary>
        public NewAnnouncer(logger.VLogger Logs, string LookForAnnounce)
        {
            this.Logs = Logs;
            _Announce = LookForAnnounce;
        }

        /// <summary>
        /// Closes the sockets if the object is collected without Stop being called.
        /// </summary>
        ~NewAnnouncer()
        {
            Stop();
        }

        public Announce GetAnnounceFor(IOLicence.IOLicence Licence, RepConfig Config, AddressFamily Family)
        {
            var repconf = Config.RemoteConfiguration;
            Announce ret = new Announce();
            ret.Hostname = Config.HostName;
            ret.Port = Config.ListenPort;
            if (repconf != null && repconf.RepAlias != "")
                ret.Alias = repconf.RepAlias;
            if (Licence != null)
                ret.LicenceName = Licence.Name;

            StringBuilder Str = new StringBuilder();

            //On envoi que des adresses des services correspondant au type de la question
            foreach (IPAddress ip in Config.GetListenAdresses())
            {
                if (ip.AddressFamily == Family)
                {
                    Str.Append(",");
                    Str.Append(ip.ToString());
                }
            }

            // Null when the service has no address in that family, so no answer is queued for it.
            if (Str.Length == 0)
                return null;

            Str.Remove(0, 1);

            ret.ServiceIPs = Str.ToString();

            return ret;
        }

        /// <summary>
        /// Encodes the answers immediately, so later changes to Config are not reflected. Each call
        /// appends its answers, and a single request is then answered with all of them.
        /// </summary>
        public void AddService(IOLicence.IOLicence Licence, RepConfig Config)
        {
            //Répond aux demandes IPv4
            Announce v4 = GetAnnounceFor(Licence, Config, AddressFamily.InterNetwork);

            if (v4 != null)
                _IPv4Announces.Add(Encoding.UTF8.GetBytes("ANSWER " + v4.ToXml()));

            //Répond aux demandes ipv6
            Announce v6 = GetAnnounceFor(Licence, Config, AddressFamily.InterNetworkV6);
            if (v6 != null)
                _IPv6Announces.Add(Encoding.UTF8.GetBytes("ANSWER " + v6.ToXml()));
        }

        /// <summary>
        /// Opens the listening sockets and starts receiving. Only once that is done can Call and
        /// BroadcastNow send anything, since both loop over the opened sockets.
        /// </summary>
        public void Start()
        {
            List<ClosableSocket> NewSock = new List<ClosableSocket>();

            //Tente d'écouter sur plusieurs ports pour n'en trouver qu'un qui peut servir
            //Deux socket peuvent se livrer guerre pour écouter les annonces (une en ipv6, l'autre en ipv4 par exemple)
            foreach (AddressFamily af in new AddressFamily[] { AddressFamily.InterNetwork, AddressFamily.InterNetworkV6})
            {
                // A failed bind is closed and the next port is tried.
                for (int i = _AnnouncePortBase; i < _AnnouncePortBase + _AnnouncePortRange; i++)
                {
                    Socket Sock = null;
                    try
                    {
                        Sock = new Socket(af, SocketType.Dgram, ProtocolType.Udp);
                        switch (af)
                        {
                            case AddressFamily.InterNetwork:
                                Sock.Bind(new IPEndPoint(IPAddress.Any, i));
                                break;
                            case AddressFamily.InterNetworkV6:
                                Sock.Bind(new IPEndPoint(IPAddress.IPv6Any, i));
                                // The socket joins the IPv6 all-nodes multicast group so that it
                                // hears requests sent there. The group is fixed here rather than
                                // taken from AnnounceBroadcastV6.
                                Sock.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.AddMembership, new IPv6MulticastOption(IPAddress.Parse("ff02::1")));	//Multicast !
                                break;
                            default:
                                throw new NotSupportedException(LoadPack.Translate("Ne supporte que IPv4 et IPv6"));
                        }
                        NewSock.Add(new ClosableSocket(Sock));
                    }
                    catch
                    {
                        if (Sock != null) Sock.Close();
                        continue;
                    }
                    // Stops at the first port that binds, which leaves one socket per family.
                    break;
                }
            }

            //Mise en ecoute de tout ce que l'on à pu trouver, en asynch
            foreach (ClosableSocket sock in NewSock)
            {
                ReceiveArgs Data = new ReceiveArgs(sock);
                Logs.AddNotice(LoadPack.StringFormat("Démarrage d'annonciation sur {0}:{1}...", ((IPEndPoint)sock.Sock.LocalEndPoint).Address.ToString(), ((IPEndPoint)sock.Sock.LocalEndPoint).Port));
                // DataReceived re-arms this receive after every datagram.
                Data.Sock.Sock.BeginReceiveFrom(Data.Buffer, 0, Data.Buffer.Length, SocketFlags.None, ref Data.RemoteEP, DataReceived, Data);
            }

            //Successfull ?
            if (NewSock.Count == 0)
            {
                // Raised only when neither family could bind anywhere in the range. If just one
                // family binds, the service still runs.
                throw new logger.UEG_Exception(0, LoadPack.StringFormat("Impossible de trouver un port de libre dans la plage {0}-{1} pour écouter les demandes d'annonces. Ce service ne se manifestera pas sur le réseau !", _AnnouncePortBase, _AnnouncePortBase + _AnnouncePortRange));
            }

            // Published after the receives have started. Call, BroadcastNow and Stop act only on
            // sockets that are in this array.
            _CurrentSockets = NewSock.ToArray();
        }

        /// <summary>
        /// Handles one datagram and then re-arms. Errors in decoding or parsing are dropped
        /// silently, while receive errors are logged as warnings.
        /// </summary>
        private void DataReceived(IAsyncResult ar)
        {
            ReceiveArgs Args = (ReceiveArgs)ar.AsyncState;

            try
            {
                try
                {
                    // Stop sets Closed before it closes the socket, so the completion caused by
                    // closing returns here without logging, and the finally block does not re-arm.
                    if (Args.Sock.Closed)
                        return;

                    int RecvBytes = Args.Sock.Sock.EndReceiveFrom(ar, ref Args.RemoteEP);

                    try
                    {
                        string Received = Encoding.UTF8.GetString(Args.Buffer, 0, RecvBytes);

                        //Quelqu'un nous demande si on est là
                        if (Received.StartsWith("ASK "))
                        {
                            IPEndPoint EP = (IPEndPoint)Args.RemoteEP;
                            Logs.AddDebugMsg(LoadPack.StringFormat("Demande d'annonciation reçue de {0}:{1} !", EP.Address.ToString(), EP.Port));

                            // Example: "ASK discover.rensaren.class.1:1003" splits into the key
                            // and "1003".
                            string[] Response = Received.Substring(4).Split(':');
                            if (Response.Length >= 2 && Response[0] == _Announce)
                            {
                                // The reply port comes from the message because _Broadcast sends
                                // from a fresh socket whose source port is arbitrary. A port that
                                // is not a number throws, and the inner catch drops the request.
                                int Port = Convert.ToInt32(Response[1]);

                                bool Done = false;
                                //On adapte la réponse en fonction de ce que le client peut comprendre
                                List<byte[]> Buffers = EP.AddressFamily == AddressFamily.InterNetwork ? _IPv4Announces : _IPv6Announces;
                                // Each payload goes out as its own datagram from a fresh socket.
                                // With no payloads for that family, nothing is sent and nothing is
                                // logged.
                                foreach (byte[] buffer in Buffers)
                                {
                                    Socket Sock = new Socket(EP.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                                    try
                                    {
                                        Sock.SendTo(buffer, new IPEndPoint(EP.Address, Port));
                                    }
                                    finally
                                    {
                                        Sock.Close();
                                    }
                                    Done = true;
                                }

                                if (Done)
                                    Logs.AddDebugMsg(LoadPack.StringFormat("Annonciation envoyée à {0}:{1}", EP.Address.ToString(), EP.Port));
                            }
                        }
                        else if (Received.StartsWith("ANSWER "))
                        {
                            // Answers sent without a prior request, by BroadcastNow, are handled
                            // the same way.
                            Announce rep = Announce.LoadFromXML(Received.Substring(7));

                            if (ServiceDiscovered != null && rep != null)
                            {
                                // The address the datagram came from replaces whatever the XML
                                // claims, and SenderIP and GetHostsList rely on it. Hostname is
                                // only the fallback.
                                rep._SenderIP = rep.Hostname;
                                if (Args.RemoteEP is IPEndPoint)
                                    rep._SenderIP = ((IPEndPoint)Args.RemoteEP).Address.ToString();

                                Logs.AddDebugMsg("Service trouvé sur [" + rep._SenderIP + "]:" + rep.Port.ToString());

                                ServiceDiscovered(this, rep);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                catch (Exception ex)
                {
                    // Reached when EndReceiveFrom fails on a socket that is still open. The local
                    // endpoint is put in the warning on a best-effort basis.
                    string addr = "?";
                    try
                    {
                        IPEndPoint ep = (IPEndPoint)(Args.Sock.Sock.LocalEndPoint);
                        VNWURL vfrom = new VNWURL();
                        vfrom.Host = ep.Address.ToString();
                        vfrom.Port = (ushort)ep.Port;
                        addr = vfrom.ToString(false);
                    }
                    catch
                    { }
                    Logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur sur l'annonceur {0}", addr), ex));
                }
            }
            finally
            {
                //Re-controle les receptions
                try
                {
                    // Listening continues after errors as well, unless Stop has closed the socket.
                    if (!Args.Sock.Closed)
                        Args.Sock.Sock.BeginReceiveFrom(Args.Buffer, 0, Args.Buffer.Length, SocketFlags.None, ref Args.RemoteEP, DataReceived, Args);
                }
                catch
                { }
            }

        }

        /// <summary>
        /// Safe to call repeatedly, and also from the finalizer. Every exception is swallowed.
        /// </summary>
        public void Stop()
        {
            try
            {
                foreach (ClosableSocket cl in _CurrentSockets)
                {
                    // The flag is set before Close so that the callback triggered by closing sees
                    // it.
                    cl.Closed = true;
                    try
                    {
                        cl.Sock.Close();
                    }
                    catch
                    {
                    }
                }
                // With an empty array, Call and BroadcastNow no longer send anything.
                _CurrentSockets = new ClosableSocket[0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses a short-lived socket for each send. The Broadcast option is needed to send to an
        /// IPv4 broadcast address. IPv6 has no broadcast, so a multicast group is used instead.
        /// </summary>
        private void _Broadcast(AddressFamily Family, int Port, byte[] Msg)
        {
            Socket Sock = new Socket(Family, SocketType.Dgram, ProtocolType.Udp);

            try
            {
                if (Family == AddressFamily.InterNetwork)
                {
                    Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                    Sock.SendTo(Msg, new IPEndPoint(_BroadcastV4, Port));
                }
                else if (Family == AddressFamily.InterNetworkV6)
                {
                    Sock.SendTo(Msg, new IPEndPoint(_BroadcastV6, Port));
                }
                else
                    throw new NotSupportedException(LoadPack.Translate("Ne supporte que les réseaux IPv4 et IPv6"));
            }
            finally
            {
                Sock.Close();
            }
        }

        /// <summary>
        /// Maps a family to its configured address. Any other family throws.
        /// </summary>
        private IPAddress GetBroadcastAddr(AddressFamily Family)
        {
            switch (Family)
            {
                case AddressFamily.InterNetwork:
                    return _BroadcastV4;
                case AddressFamily.InterNetworkV6:
                    return _BroadcastV6;
                default:
                    throw new NotSupportedException(LoadPack.Translate("Ne supporte que les réseaux IPv4 et IPv6"));
            }
        }

        /// <summary>
        /// Sends a request from each open socket's family, carrying that socket's port for the
        /// reply. Example: a socket on port 1003 sends "ASK &lt;key&gt;:1003" to all 100 ports, so
        /// two sockets send 200 datagrams.
        /// </summary>
        public void Call()
        {
            foreach (ClosableSocket Sock in _CurrentSockets)
            {
                if (!Sock.Closed)
                {
                    try
                    {
                        IPEndPoint EP = (IPEndPoint)Sock.Sock.LocalEndPoint;

                        // ASCII is enough here, as long as the key holds only ASCII characters.
                        // The receiver decodes as UTF-8.
                        byte[] ASK = Encoding.ASCII.GetBytes("ASK " + _Announce + ":" + EP.Port.ToString());
                        for (int i = _AnnouncePortBase; i < _AnnouncePortBase + _AnnouncePortRange; i++)
                            _Broadcast(EP.AddressFamily, i, ASK);
                    }
                    catch (SocketException ex)
                    {
                        // An aborted connection is ignored for that socket. Any other socket error
                        // ends the whole call and propagates.
                        if (ex.SocketErrorCode != SocketError.ConnectionAborted)
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes this service's answers to every port of the range without waiting for a request.
        /// Listeners handle them as normal answers.
        /// </summary>
        public void BroadcastNow()
        {
            foreach (ClosableSocket Sock in _CurrentSockets)
            {
                if (!Sock.Closed)
                {
                    try
                    {
                        IPEndPoint EP = (IPEndPoint)Sock.Sock.LocalEndPoint;
                        //On respecte la réponse demandée en fonction du type de socket
                        List<byte[]> mussend = EP.AddressFamily == AddressFamily.InterNetwork ? _IPv4Announces : _IPv6Announces;
                        foreach (byte[] buff in mussend)
                        {
                            //Envoi direct
                            for (int i = _AnnouncePortBase; i < _AnnouncePortBase + _AnnouncePortRange; i++)
                                _Broadcast(EP.AddressFamily, i, buff);
                        }
                    }
                    catch (SocketException ex)
                    {
                        if (ex.SocketErrorCode != SocketError.ConnectionAborted)
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// The Closed flag is shared between Stop and the receive callback, to tell a deliberate
        /// close apart from a failure.
        /// </summary>
        class ClosableSocket
        {
            public bool Closed = false;
            public Socket Sock = null;

            public ClosableSocket(Socket Sock)
            {
                this.Sock = Sock;
            }
        }

        class ReceiveArgs
        {
            public EndPoint RemoteEP;
            /// <summary>
            /// A datagram has to fit in these 4096 bytes, including the 7-byte "ANSWER " prefix of
            /// an answer.
            /// </summary>
            public byte[] Buffer = new byte[4096];
            public ClosableSocket Sock;

            public ReceiveArgs(ClosableSocket sock)
            {
                this.Sock = sock;
                // ReceiveFrom needs an endpoint of the socket's own family. Port 0 is only a
                // placeholder until a datagram fills it in.
                this.RemoteEP = new IPEndPoint(((IPEndPoint)sock.Sock.LocalEndPoint).Address, 0);
            }
        }
    }
}
