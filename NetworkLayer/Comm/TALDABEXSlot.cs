using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Net.Sockets;
using logger;
using LoadResources;
using System.Net;

namespace NetworkLayer.Comm
{
  /// <summary>
  /// Cette classe gère un point terminal du serveur. La connexion est abstraite et son
  /// interface abstrait la communication réseau sous forme de messages ASCII réservés sur TALDABEX
  /// avec notion de session. Lorsque le point req est affecté à une session, il reçoit
  /// une référence vers cette session.
  /// </summary>
  public sealed class TALDABEXSlot : TALDABEXEndPoint
    {
      /// <summary>
      /// Expected two-hex-digit packet number when the NP option is on; it counts 0..255 and wraps
      /// back to 0.
      /// </summary>
      private int _PacketsNoCtrlReceived = 0;

      // Propriétés publiques =============================================================================

      /// <summary>
      /// Informe si la liaison réseau est ouverte
      /// </summary>
      public bool Online
        {
        get
          {
          if (_Socket == null) return false; else return true;
          }
        }

      /// <summary>
      /// Référence unique identifiant le point
      /// </summary>
      public int Id
        {
        get
          {
          return _Id;
          }
        }

      /// <summary>
      /// Adresse IP distante
      /// </summary>
      public string RemoteHostIP
        {
        get
          {
          return TALDABEXDaemon.GetRemoteHostIP(_Socket);
          }
        }

      /// <summary>
      /// Port distant
      /// </summary>
      public int RemoteHostPort
        {
        get
          {
          return TALDABEXDaemon.GetRemoteHostPort(_Socket);
          }
        }

      /// <summary>
      /// nom distant
      /// </summary>
      public string RemoteName
        {
        get
          {
          return TALDABEXNetworks.FormatIP(_Socket);
          }
        }

      /// <summary>
      /// Renvoie vrai si la connexion est en IPv6
      /// </summary>
      public bool IsIPv6
        {
        get
          {
          Socket sk = _Socket;
          if (sk == null)
            return false;
          else
            if (sk.AddressFamily == AddressFamily.InterNetworkV6)
              return true;
            else
              return false;
          }
        }

      /// <summary>
      /// Chaine unique définissant un client du serveur (composée de l'adresse IP et du timestamp
      /// de la date de connexion)
      /// </summary>
      public string UniqueID
        {
        get
          {
          return RemoteHostIP + " " + RemoteHostPort.ToString() + " " + ConnectionDate.Ticks.ToString();
          }
        }

      /// <summary>
      /// Renvoie le temps passé depuis la dernière dernière commande reçue
      /// </summary>
      public TimeSpan IdleSince
        {
        get
          {
          if (_InCmdProgress)
            return TimeSpan.Zero;
          else
            return DateTime.Now - _LastCmdDate;
          }
        }

      /// <summary>
      /// Retourne le temps passé en attente de data sur le flux courant... CF NetworkReader !
      /// </summary>
      public TimeSpan StalledTime
        {
        get
          {
          if (clientNetReader != null)
            return clientNetReader.StalledTime;
          else
            return TimeSpan.Zero;
          }
        }

      /// <summary>
      /// Référence vers un bloc de données contextuelles protégé par le slot
      /// </summary>
      public object ContextData
        {
        get
          {
          return _contextData;
          }
        }

      /// <summary>
      /// Nom de la clientèle (tronc commun LOG/PI)
      /// </summary>
      public string SlotName
        {
        get
          {
          return _SlotName;
          }
        set
          {
          // An empty value clears the name, so ToString falls back to the IP-based name or the
          // slot number.
          if (value == "")
            _SlotName = "";
          else
            _SlotName = "Slot " + value + "/" + _CacheIPName;
          }
        }

      /// <summary>
      /// Renvoi si le slot correspond à un client HTTP ou non
      /// </summary>
      public bool IsHTTPConnection => _HTTPConnection;

      /// <summary>
      /// Renvoie la référence DNS du point distant. Non utilisable en standard pour le moment (bug non corrigé par MS) mais fonctionne
      /// lorsque le client est en @?.?.?.255 (broadcast)
      /// </summary>
      public string RemoteDNSName
        {
        get
          {
          // The DNS name is resolved once and cached; Close resets it to null so it is looked up
          // again on next access.
          if (_CacheDNSname == null)
            {
            if (ParentDaemon != null)
              _CacheDNSname = ParentDaemon.GetRemoteDNSName(_Socket).ToLower();
            else
              _CacheDNSname = TALDABEXDaemon.GetRemoteHostIP(_Socket);
            }

          return _CacheDNSname;
          }
        }

      // Cycle de vie ====================================================================================

      public TALDABEXSlot(TALDABEXDaemon parent, Socket clientSocket)
        {
        _Socket = clientSocket;
        // Static counter, read and incremented without a lock, so ids are only unique as long as
        // slots are built on one thread.
        _Id = _NbId++;
        ParentDaemon = parent;
        _contextData = ParentDaemon.CreateSlotContext();
        _CacheIPName = RemoteName;

        _EndPointCaps.IsNetworkSure = true;
        // Classification is done once at construction; it chooses which stats collector this slot
        // reports to.
        _EndPointCaps.TypeNetwork = GetTypeNetPath(parent.NetworkMasks, (IPEndPoint)_Socket.RemoteEndPoint);

        NetworkLayer.Stats.TALDABEXDaemonStats stats = ParentDaemon.GetStatAppropriateCollector(_EndPointCaps.TypeNetwork);

        _StatsCollector = new NetworkLayer.Stats.TALDABEXLinkDuplexStats(stats, ToString());

        /* Collecte */
        stats.Connects.Collect(1);
            // Nagle is disabled so short text answers go out immediately instead of waiting to be
            // merged.
            _Socket.NoDelay = true;
        }

      /// <summary>
      /// Order matters: loopback first, then IPv6 link/site-local, then the configured masks;
      /// anything unmatched counts as WAN.
      /// </summary>
      public static TALDABEXTypeNetPath GetTypeNetPath(TALDABEXNetworks[] Netmasks, IPEndPoint endPoint)
        {
        IPAddress ipad = endPoint.Address;

        /* Déclaration en dur des adresses IPv4 */
        if (IPAddress.IsLoopback(ipad))
          return TALDABEXTypeNetPath.LoopBack;

        if (endPoint.Address.AddressFamily == AddressFamily.InterNetworkV6)
          if (endPoint.Address.IsIPv6LinkLocal || endPoint.Address.IsIPv6SiteLocal)
            return TALDABEXTypeNetPath.LAN;

        foreach (TALDABEXNetworks net in Netmasks)
          if (net.AccessibleWithoutGateway(ipad))
            return TALDABEXTypeNetPath.LAN;

        return TALDABEXTypeNetPath.WAN;
        }

      /// <summary>
      /// Retourne un nom explicite pour le slot
      /// </summary>
      /// <returns></returns>
      public override string ToString()
        {
        if (_SlotName != "")
          return _SlotName;
        else
          if (_CacheIPName != "")
          return "Client " + _CacheIPName;
        else
          return "Slot. " + _Id;
        }

      /// <summary>
      /// La est lancé par le Listener. Anciennement appelé CheckAccept
      /// </summary>
      public void Start()
        {
        _SlotThread = new Thread(ThreadProc);
        _SlotThread.Name = "EP/" + _CacheIPName;
        _SlotThread.Start();
        }

      /// <summary>
      /// Attends pendant le nombre de millisecondes spécifié la fin du traitement du thread lié
      /// à la session, renvoi vrai si la session a terminée dans le timeout spécifié. Non bloquant
      /// si on passe 0
      /// </summary>
      /// <param name="TimeOut"></param>
      /// <returns></returns>
      public bool WaitForTermination(int TimeOut)
        {
        // Join(0) returns at once, so passing 0 only tests whether the session thread has ended.
        if (_SlotThread.Join(TimeOut))
          return true;
        else
          return false;
        }

      /// <summary>
      /// Destructeur
      /// </summary>
      public override void Close()
        {
        base.Close();

        /* Supprime les éventuels paquets différés planifiés */
 
        lock (_DelayedPackets)
          {
          // Queued packets are dropped under the same lock the sender thread uses, so a packet is
          // either already taken or never sent.
          _DelayedPackets.Clear();
          }

        /* Invalide la référence DNS du point */
        _CacheDNSname = null;
        }

      /// <summary>
      /// Planifie un paquet à expédier, l'envoi est différé (asynchrone) si applicable. Ne 
      /// convient que pour les messages qui ne répondent pas à une requête.
      /// </summary>
      /// <param name="Packet"></param>
      public void PlanPacket(TALDABEXPacket Packet)
        {
        try
          {
          PlannedMsg msg = new PlannedMsg();
          msg.Msg = Packet;

          /* Met en queue le packet pour envoi */
          lock (_DelayedPackets) /* Queue */
            {
            _DelayedPackets.Enqueue(msg);

            // At most one sender thread per slot: it is created only when none is running, and it
            // clears this field itself under the lock before exiting.
            if (_DelayedSendThread == null)
              {
              _DelayedSendThread = new Thread(_DelayedSendThreadProc);

              try
                {
                _DelayedSendThread.Name = "DQM/" + _CacheIPName;
                _DelayedSendThread.Start();
                }
              catch (Exception catched)
                {
                // Resetting the field lets a later PlanPacket try again to start the thread; the
                // queued packet stays in the queue.
                _DelayedSendThread = null;
                throw new Exception(LoadPack.Translate("Erreur au lancement d'un nouveau thread DQM !"), catched);
                }
              }
            }
          }
        catch (Exception errorEncountered)
          {
          // Errors are only logged, so callers of PlanPacket never see a failure.
          ParentDaemon.AddLogWarning(errorEncountered);
          }
        }

      /// <summary>
      /// Envoi un paquet en différé - cette fonction ne doit pas être appelée directement comme il ne
      /// s'agit pas d'une fonction réentrante. Elle est utilisée pour les actions de monitoring, communications client / serveur gérées automatiquement. 
      /// Utilisez PlanPacket() pour envoyer des paquets en différé de façon sécurisée.
      /// </summary>
      private void _DelayedSendThreadProc()
        {
        try
          {
          ParentDaemon.ALogs.Enter(false, "Envoi des paquets différés");

          try
            {
            try
              {
              PlannedMsg ActiveMsg = null;

              /* On envoi tous les messages de la queue, puis on termine le thread si 
               * plus aucun message n'est en attente */
              do
                {
                lock (_DelayedPackets)
                  {
                  // The exit test and the null reset happen under the queue lock, so a packet
                  // enqueued concurrently either gets sent here or causes a new thread to be
                  // started.
                  if (_DelayedPackets.Count < 1)
                    {
                    _DelayedSendThread = null;
                    return;
                    }

                  ActiveMsg = _DelayedPackets.Dequeue();
                  }

                /* Envoi des messages */
                if (ActiveMsg != null && !ActiveMsg.Canceled)
                  {
                  try
                    {
                    SendPacket(ActiveMsg.Msg);
                    }
                  catch (Exception err)
                    {
                    // A failed send is logged and the loop goes on with the next queued packet.
                    ParentDaemon.AddLogWarning(err);
                    }
                  }
                }
              while (ActiveMsg != null);
              }
            catch (Exception err)
              {
              throw ParentDaemon.ALogs.Encapsulate(err);
              }
            }
          finally
            {
            ParentDaemon.ALogs.Exit();
            }
          }
        catch (Exception err)
          {
          ParentDaemon.AddLogError(err);
          // After an unexpected failure the field is cleared so the next PlanPacket starts a fresh
          // thread.
          _DelayedSendThread = null; 
          }
        }

      /// <summary>
      /// Thread qui récupère les paquets en différé à envoyer
      /// </summary>
      private Thread _DelayedSendThread = null;

      /// <summary>
      /// Liste des paquets en attente de transmission
      /// </summary>
      private Queue<PlannedMsg> _DelayedPackets = new Queue<PlannedMsg>();

      /// <summary>
      /// Objet mémorisant un paquet planifié à l'envoi
      /// </summary>
      private class PlannedMsg
        {
        public TALDABEXPacket Msg = null;
        public bool Canceled = false;
        }

      /// <summary>
      /// Envoie un paquet sur la liaison slot, en synchrone (on patiente donc jusqu'à ce que
      /// l'envoi soit complété)
      /// </summary>
      /// <param name="Packet"></param>
      public Exception TrySendPacket(TALDABEXPacket Packet)
        {
        try
          {
          /* Tentative unique d'envoi */
          SendPacket(Packet);
          return null;
          }
        catch (Exception err)
          {
          // Logs the inner exception, which is the cause wrapped by SendPacket, and hands the
          // outer one back to the caller instead of throwing.
          ParentDaemon.AddLogError(new UEG_Exception(err.InnerException, 33554502));
          return err;
          }
        }

      /// <summary>
      /// Demande à rafraichir les options du protocole
      /// </summary>
      /// <param name="NewOptions"></param>
      public void ChangeSlotProtocolOptions(TALDABEXCapabilities.PacketOptions NewOptions)
        {
        SendPacket(TALDABEXPacket.BuildProtocolChangeOptionsNotification(NewOptions));
        }

      /// <summary>
      /// Envoie immédiat d'un message sur le socket associé au point
      /// </summary>
      /// <param name="Packet"></param>
      public void SendPacket(TALDABEXPacket Packet)
        {
        ParentDaemon.ALogs.Enter(false, "Envoi réseau sur {0}", _CacheIPName);

        try
          {
          ParentDaemon.ALogs.ChangeStep("Attente disponibilité");

          /* Capture le droit pour envoyer un message sans mélanger le texte */
          try
            {
            bool LockObtained = false;

            try
              {
              // The shared write lock keeps packets from the session thread and the delayed sender
              // from interleaving on the socket.
              Monitor.Enter(NetStream.WriteSocketAccessSyncObj, ref LockObtained);

              ParentDaemon.ALogs.ChangeStep("Envoi");
              Packet.Export(NetStream, _EndPointCaps);

              NetStream.Flush();

              if (Packet.Type == TALDABEXTypePacket.ProtocolOptionsChanged)
                {
                // The local protocol flags change only after the notification has been flushed, so
                // that packet itself is still encoded with the old options. Packet.Query must hold
                // the enum name or Enum.Parse throws, which closes the slot.
                _EndPointCaps.ProtocolFlags = (TALDABEXCapabilities.PacketOptions)Enum.Parse(typeof(TALDABEXCapabilities.PacketOptions), Packet.Query);
                }
              }
           
            finally
              {
              if (LockObtained)
                Monitor.Exit(NetStream.WriteSocketAccessSyncObj);
              }
            }
          catch (Exception err)
            {
            // Any send failure closes the whole slot before the error is rethrown.
            Close();
            throw new UEG_Exception(err, 33554502);
            }
          }
        finally
          {
          ParentDaemon.ALogs.Exit();
          }
        }

      /// <summary>
      /// Traitement de la session : lecture des requêtes du client (protocole ou HTTP) et envoi
      /// des réponses jusqu'à la fermeture de la liaison
      /// </summary>
      private void ThreadProc()
        {
        if (_Socket == null)
          return;

        ParentDaemon.ALogs.Enter(true, "Gestion nouvelle connexion");

        try
          {
          try
            {
            NetStream = new TALDABEXNetStream(this);
            clientNetReader = new TALDABEXNetworkReader(_Socket, _StatsCollector.Receive);
            ParentDaemon.AttachSlot(this);

            int BadMsgCount = 0;
            bool FirstLine = true;
            VNWHTTPRequest HttpRequest = null;

            // The loop ends when the socket is released by Close or when the source listener is
            // gone.
            while (_Socket != null && ParentDaemon.GetListener(_ListenerId) != null)
              {
              TALDABEXPacket Answer = null;
              string Line;

              try
                {
                if (!_HTTPConnection)
                  ParentDaemon.ALogs.Replace(false, "Attente requête");

                Line = clientNetReader.ReadNetwork();
                }
              catch (Exception err)
                {
                // Every read failure becomes an IOException, which the outer handler treats as a
                // normal disconnect.
                throw new IOException(LoadPack.Translate("Communication réseau interrompue !"), err);
                }

              try
                {
                _InCmdProgress = true;

                try
                  {
                  ParentDaemon.AddLogDebug(Line);

                  /* La première ligne détermine s'il s'agit d'un client HTTP */
                  if (FirstLine)
                    {
                    // Only the very first line decides the mode: a line starting with "get "
                    // switches the whole connection to HTTP for good.
                    if (Line.ToLower().StartsWith("get "))
                      {
                      _HTTPConnection = true;
                      ParentDaemon.ALogs.Replace(true, "Requête HTTP");
                      ParentDaemon.MainStats.HTTPConnects.Collect(1);
                      }

                    FirstLine = false;
                    }

                  if (!_HTTPConnection)
                    {
                    ParentDaemon.ALogs.Replace(false, "Decodage requête");

                    /* Contrôle du numéro de paquet */
                    if ((_EndPointCaps.ProtocolFlags & TALDABEXCapabilities.PacketOptions.NP) == TALDABEXCapabilities.PacketOptions.NP)
                      {
                      int PacketNo;

                      try
                        {
                        // The first two characters are the hex packet number, e.g. "0A..." gives
                        // 10; a shorter or non-hex prefix is a format error.
                        PacketNo = int.Parse(Line.Substring(0, 2), NumberStyles.HexNumber);
                        }
                      catch
                        {
                        throw new IOException(LoadPack.Translate("Le numéro de contrôle du paquet réseau n'a pas été renseigné correctement !"));
                        }

                      if (PacketNo != _PacketsNoCtrlReceived)
                        {
                        TALDABEXPacket LooseMsg = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.PacketLoose, null);

                        // A gap in numbering only closes the link when the daemon supplies a loss
                        // message; otherwise the count simply carries on from the expected value.
                        if (LooseMsg != null)
                          {
                          TrySendPacket(LooseMsg);
                          Close();
                          ParentDaemon.AddLogWarning(new IOException(LoadPack.Translate("La liaison est instable : détection de perte de paquets, réinitialisation de la connexion !")));
                          break;
                          }
                        }

                      _PacketsNoCtrlReceived++;

                      // Wraps after 255 so the expected number always fits in two hex digits.
                      if (_PacketsNoCtrlReceived > 255)
                        _PacketsNoCtrlReceived = 0;

                      Line = Line.Substring(2);
                      }

                    TALDABEXPacket Request = TALDABEXPacket.BuildFromNetworkMsg(_EndPointCaps, Line);

                    if (Request != null)
                      {
                      ParentDaemon.ALogs.Replace(false, "Traitement requête {0}", Request.Query);

                      IVNWQuery Handler = ParentDaemon.Queries[Request.Query];

                      if (Handler != null)
                        {
                        // A known command resets the bad message counter, so only consecutive bad
                        // messages can trip the limit.
                        BadMsgCount = 0;
                        object[] QueryArgs = null;

                        try
                          {
                          // A non-null answer from validation is an error reply and skips
                          // execution; an exception there becomes a BadArgs reply.
                          Answer = Handler.ValidateQuery(this, Request, out QueryArgs);
                          }
                        catch
                          {
                          Answer = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.BadArgs, null);
                          }

                        if (Answer == null)
                          {
                          try
                            {
                            Answer = Handler.ExecuteQuery(this, Request, QueryArgs);
                            }
                          catch (Exception err)
                            {
                            ParentDaemon.AddLogError(new UEG_Exception(err, 33554503));
                            Answer = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.UnknowedErr, null);
                            }
                          }
                        }
                      else
                        {
                        Exception UnknownCmd = new UEG_Exception(33554504, Request.Query);
                        ParentDaemon.AddLogWarning(UnknownCmd);
                        BadMsgCount++;
                        Answer = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.UnknowedCmd, Request);
                        }
                      }
                    }
                  else
                    {
                    // An empty line closes the HTTP header block. HttpRequest is still null if no
                    // "get " line came first, and that throws into the bad message handler.
                    if (Line == "")
                      {
                      /* Fin des entêtes : traitement de la requête HTTP */
                      ParentDaemon.ALogs.Replace(false, "Traitement requête HTTP {0}", HttpRequest["url"]);

                      VNWHTTPResponse Response = new VNWHTTPResponse(HttpRequest, "\n");
                      ParentDaemon.OnProcessHTMLRequest(Response);
                      Response.Flush(true);

                      if (!Response.KeepAlive)
                        Close();

                      HttpRequest = null;
                      }
                    else if (Line.ToLower().StartsWith("get "))
                      {
                      HttpRequest = new VNWHTTPRequest(this);

                      // For "GET /a HTTP/1.1", VersionPos is 6, so url is "/a" and version is the
                      // text after " http/", i.e. "1.1".
                      int VersionPos = Line.ToLower().LastIndexOf(" http");

                      if (VersionPos > 0)
                        {
                        HttpRequest.SetValue("url", Line.Substring(4, VersionPos - 4));
                        HttpRequest.SetValue("version", Line.Substring(VersionPos + 6));
                        }
                      else
                        {
                        HttpRequest.SetValue("url", Line.Substring(4));
                        HttpRequest.SetValue("version", "1.0");
                        }
                      }
                    else
                      {
                      int SeparatorPos = Line.IndexOf(":");

                      // Header names are stored in lower case; lines with no colon, or with a
                      // colon in first position, are ignored.
                      if (SeparatorPos > 0)
                        HttpRequest.SetValue(Line.Substring(0, SeparatorPos).ToLower(), Line.Substring(SeparatorPos + 1).Trim());
                      }
                    }
                  }
                catch (Exception err)
                  {
                  ParentDaemon.AddLogError(new UEG_Exception(err, 33554503));
                  BadMsgCount++;
                  Answer = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.BadFormattedCmd, null);
                  }

                // Closing sends the limit answer first, if any, then shuts the slot; the loop then
                // ends because the socket is null.
                if (BadMsgCount > ParentDaemon.MaxBadMessageNb)
                  {
                  ParentDaemon.AddLogError(new UEG_Exception(33554505));
                  Answer = ParentDaemon.AskActionMsg(this, TALDABEXDaemonAction.TooBadMsgNumber, null);

                  if (Answer != null)
                    SendPacket(Answer);

                  Close();
                  }
                else
                  {
                  if (Answer != null)
                    SendPacket(Answer);
                  }
                }
              finally
                {
                // Updated in finally so IdleSince counts from the end of the last command even
                // when it failed.
                _LastCmdDate = DateTime.Now;
                _InCmdProgress = false;
                }
              }
            }
          catch (TALDABEXServerFullException)
            {
            ParentDaemon.AddLogError(new UEG_Exception(33554506));
            }
          catch (IOException)
            {
            // An I/O break on an HTTP connection is the normal end of the exchange, so it is only
            // logged for protocol clients.
            if (!_HTTPConnection)
              {
              Exception Interrupted = new UEG_Exception(33554507);
              ParentDaemon.AddLogWarning(Interrupted);
              }
            }
          catch (Exception err)
            {
            ParentDaemon.AddLogError(new UEG_Exception(err, 33554515));
            }
          finally
            {
            ParentDaemon.ALogs.Replace(false, "Détachement slot");

            try
              {
              ParentDaemon.DetachSlot(this);
              }
            catch (Exception err)
              {
              ParentDaemon.AddLogError(new UEG_Exception(err, 33554516));
              }

            Close();
            ParentDaemon.Information(LoadPack.Translate("Client déconnecté"));
            }
          }
        finally
          {
          ParentDaemon.ALogs.Exit();
          }
        }

      private static int _NbId = 0;

      /// <summary>
      /// Informe le processus qui maintient la session active de la date du dernier accès à la session
      /// </summary>
      private DateTime _LastCmdDate = DateTime.Now;
      public readonly System.DateTime ConnectionDate = System.DateTime.Now;

      /// <summary>
      /// Nom défini par le programme de la session    -    utilisé pour les logs et les messages d'erreurs     -  TRADUCTION REQUISE sur cette valeur dans le PI
      /// </summary>
      private string _SlotName = "";
      private bool _InCmdProgress = false;
      private TALDABEXNetworkReader clientNetReader = null;

      public readonly TALDABEXDaemon ParentDaemon = null;

      /// <summary>
      /// Référence vers un bloc de données gérées par le slot
      /// </summary>
      private object _contextData = null;

      /// <summary>
      /// Thread associé à la session
      /// </summary>
      private Thread _SlotThread = null;

      /// <summary>
      /// Id unique de chaque point terminal (fictif ou réel)
      /// </summary>
      private readonly int _Id = 0;

      /// <summary>
      /// Référence l'identifiant du listener source
      /// </summary>
      internal int _ListenerId = 0;

      // Propriétés et méthodes upper dans TALDABEXEndPoint
      string _CacheIPName = ""; // Slot.RemoteIP + ":Port du slot par exemple
      bool _HTTPConnection = false;
      public System.Globalization.CultureInfo SlotCulture = LoadResources.LoadPack.CurrentCulture;

      /// <summary>
      /// Stocke le DNS de la connexion, uniquement lisible en liste d'acceptation des connexions et valide
      /// essentiellement pour DHCP, très mauvais pour IP dynamique car seule l'IP est enregistrée et non le machine.
      /// </summary>
      private string _CacheDNSname = null;

    }
}
