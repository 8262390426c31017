using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

using logger;
using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using RepClient.Constantes;
using RepClient.RepMessaging;
using TemplateObjet;

namespace RepClient
{
   /// <summary>
   /// Liaison d'un client avec le service de réplication : dialogue TALDABEX requête / réponse,
   /// ouverture de session (hello, serverinfos, login), état de la session et notifications du service.
   /// <para>Ouverture : hello 1[,zipping="disable"] (=200 ..., =200 défi, =250 ; =506 service non installé),
   /// serverinfos (=200 RepServerInfos, =250), puis avec un utilisateur :
   /// login &lt;utilisateur&gt; &lt;réponse&gt; où réponse = TALDABEXAuthChallengeResponse.GetResponse('_' + MD5 hexa
   /// du mot de passe, défi) (=200 RepConnectedUser, =250 ; =530 refusé ; =517 caisse à lier : RepCaisseBindException).</para>
   /// <para>Notifications du service (*TETE : données) : MESSAGE texte, PROGRESSMSG pourcentage,texte,
   /// USERPARAMS, BASEPARAMS, RIGHTS droits, ISOLATION true|false, REPSTATE RepState,
   /// KICK raison (nom de RepBrokeReason) avant une déconnexion.</para>
   /// <para>Travaux différés : queuework &lt;type&gt; &lt;RepQueuedWork en XML&gt; (=250).</para>
   /// </summary>
   public partial class RepStream : TALDABEXClient
   {
      #region Types imbriqués
      /// <summary>Raison d'une mise à jour du terminal d'accès</summary>
      public enum UpdateReason
      {
         /// <summary>La version du terminal n'est plus compatible avec celle du service</summary>
         VersionTooOld,
         /// <summary>Le service dispose d'une version plus récente, compatible</summary>
         NewVersion
      }

      public class UpdateNeededEventArgs
      {
         public readonly UpdateReason Reason;
         public readonly ProgressTraitment Traitment;
         public readonly string User;
         public readonly string Password;

         public UpdateNeededEventArgs(UpdateReason Reason, ProgressTraitment Traitment, string User, string Password)
         {
            this.Reason = Reason;
            this.Traitment = Traitment;
            this.User = User;
            this.Password = Password;
         }
      }
      public delegate void UpdateNeededEventHandler(RepStream Source, UpdateNeededEventArgs Args);

      /// <summary>Demande d'approbation d'un certificat de service inconnu</summary>
      public delegate void CertificateApproveEventHandler(RepStream Source, X509Certificate2 Certificate, OpenConfig Config, ref bool Approved);

      public class MessageNotificationEventArgs
      {
         public readonly string Message;
         public MessageNotificationEventArgs(string Message) { this.Message = Message; }
      }
      public delegate void MessageNotificationEventHandler(RepStream Source, MessageNotificationEventArgs Args);

      public class ProgressMessageNotificationEventArgs
      {
         public readonly string Message;
         public readonly int Progression;
         public ProgressMessageNotificationEventArgs(string Message, int Progression)
         {
            this.Message = Message;
            this.Progression = Progression;
         }
      }
      public delegate void ProgressMessageNotificationEventHandler(RepStream Source, ProgressMessageNotificationEventArgs Args);

      public class UserParamsChangedEventArgs
      {
      }
      public delegate void UserParamsChangedEventHandler(RepStream Source, UserParamsChangedEventArgs Args);

      public class BaseParamsChangedEventArgs
      {
         public BaseParamsChangedEventArgs()
         {
         }
      }
      public delegate void BaseParamsChangedEventHandler(RepStream Source, BaseParamsChangedEventArgs Args);

      /// <summary>Jeton de la session : magasin du service, caisse liée et jeton d'origine de la licence</summary>
      public class SessionToken
      {
         public readonly string NoMagasin;
         public readonly int CodeCaisse;
         public readonly IOLicence.OriginalToken OriginalToken;

         public SessionToken(string NoMagasin, int CodeCaisse, IOLicence.OriginalToken OriginalToken)
         {
            this.NoMagasin = NoMagasin;
            this.CodeCaisse = CodeCaisse;
            this.OriginalToken = OriginalToken;
         }
      }
      #endregion

      #region Evènements
      public event RepClientLoginEventHandler AfterLogin;
      public event RepClientEventHandler BeforeDisconnect;
      public event RepClientEventHandler LinkStatusChange;
      public event RepClientEventHandler ServiceStateChange;
      public event RepClientEventHandler RightsChanged;
      public event RepClientEventHandler IsolationModeChanged;
      public event UpdateNeededEventHandler UpdateNeeded;
      public event CertificateApproveEventHandler CertificateApprove;
      public event ProgressMessageNotificationEventHandler ProgressMessageNotification;
      public event MessageNotificationEventHandler MessageNotification;
      public event UserParamsChangedEventHandler UserParamsChanged;
      public event BaseParamsChangedEventHandler BaseParamsChanged;
      #endregion

      /// <summary>Certificats de service connus du terminal</summary>
      private const string ServerKeysFile = "local/server-keys.xml";

      /// <summary>Délai maximum sans aucun paquet du service pendant l'attente d'une réponse</summary>
      private const int AnswerTimeOut = 5 * 60 * 1000;

      private readonly object _SendMutex = new object();
      private readonly object _StateMutex = new object();
      private readonly object _ShouldSuspendIdleCheckMutex = new object();

      private RepLinkStatus _LinkState = 0;
      private RepBrokeReason _BrokeReason = RepBrokeReason.NotBroken;
      /// <summary>La liaison est fermée avec sa raison : le service, salué («bye»), la coupe sans perte du réseau</summary>
      private bool _Quitte = false;
      private RepConnectedUser _CurrentUser = null;
      private IOLicence.Rights _CurrentRights = null;
      private IOLicence.IOLicence _CurrentLicence = null;
      private SessionToken _CurrentToken = null;
      private RepServerInfos _CurrentService = null;
      private RepState _ServiceState = null;
      private X509Certificate2 _ServiceCertificate = null;
      private string _Host = "";
      private int _Port = 0;
      private DateTime _ConnectionDate = DateTime.MinValue;
      private RepConnectedUser _LastAuthentificatedUser = null;
      private string _LastPassword = "";
      private string _OverrideIdFilename = "";

      /// <summary>Désactive la compression des paquets (hello ...,zipping="disable")</summary>
      public bool DisableZipping = false;

      /// <summary>Nombre de traitements longs en cours qui suspendent le contrôle d'inactivité</summary>
      public int ShouldSuspendIdleCheckCounter = 0;

      public RepStream()
      {
         BroadCastNoticeReceived += new NetworkNoticeHandler(ServiceNotice);
      }

      #region Propriétés
      public RepConnectedUser CurrentUser { get { return _CurrentUser; } }
      /// <summary>Droits de l'utilisateur connecté : ceux de son profil ET ceux que la licence accorde à son jeton</summary>
      public IOLicence.Rights CurrentRights { get { return _CurrentRights; } }
      /// <summary>Licence du service (RepServerInfos.LicenceString), null si le service n'en donne pas</summary>
      public IOLicence.IOLicence CurrentLicence { get { return _CurrentLicence; } }
      public SessionToken CurrentToken { get { return _CurrentToken; } }
      public RepServerInfos CurrentService { get { return _CurrentService; } }
      public RepState ServiceState { get { return _ServiceState; } }
      public X509Certificate2 ServiceCertificate { get { return _ServiceCertificate; } }
      public TALDABEXCapabilities ServerCaps { get { return EndPointCaps; } }
      public string Host { get { return _Host; } }
      public int Port { get { return _Port; } }
      public DateTime ConnectionDate { get { return _ConnectionDate; } }
      public RepConnectedUser LastAuthentificatedUser { get { return _LastAuthentificatedUser; } }
      public string LastPassword { get { return _LastPassword; } set { _LastPassword = value; } }
      public RepBrokeReason BrokeReason { get { return _BrokeReason; } }
      public object ShouldSuspendIdleCheckMutex { get { return _ShouldSuspendIdleCheckMutex; } }

      public RepLinkStatus LinkState
      {
         get { lock (_StateMutex) return _LinkState; }
      }

      /// <summary>Nom du service : son alias, ou à défaut le nom de sa machine</summary>
      public string ServiceName
      {
         get
         {
            RepServerInfos Infos = _CurrentService;
            if (Infos == null) return "";
            if (Infos.AliasName != null && Infos.AliasName != "") return Infos.AliasName;
            return Infos.HostName;
         }
      }

      /// <summary>Fichier de l'identifiant de ce poste (liaison à une caisse)</summary>
      public string OverrideIdFilename
      {
         get { return _OverrideIdFilename; }
         set { _OverrideIdFilename = value; }
      }

      /// <summary>Etat de la liaison du service avec son superviseur : erreurs de connexion</summary>
      public string RepSupLastConnectError
      {
         get
         {
            RepState State = _ServiceState;
            if (State == null || State.RepErrCount == 0) return "";
            return LoadPack.StringFormat("{0} erreur(s) de connexion au service superviseur", State.RepErrCount);
         }
      }

      /// <summary>Etat de la liaison du service avec son superviseur : prochaine tentative</summary>
      public DateTime RepSupLastDateReconnect
      {
         get
         {
            RepState State = _ServiceState;
            if (State == null) return DateTime.Now;
            return State.NextTryConnectDate;
         }
      }
      #endregion

      #region Statiques
      /// <summary>
      /// Ajoute le certificat aux certificats de service connus (fichier KeysFile, créé au besoin)
      /// </summary>
      public static void ValidateCertificate(X509Certificate2 Certificate, string KeysFile)
      {
         RepServerCerts Certs = null;
         if (File.Exists(KeysFile)) Certs = RepServerCerts.LoadFromXmlFileWithError(KeysFile);
         if (Certs == null) Certs = new RepServerCerts();
         if (Certs.Contains(Certificate)) return;
         Certs.Add(Certificate);

         string Dir = Path.GetDirectoryName(Path.GetFullPath(KeysFile));
         if (!Directory.Exists(Dir)) Directory.CreateDirectory(Dir);
         Certs.SaveToXmlFile(KeysFile);
      }

      /// <summary>
      /// Indique si le certificat fait partie des certificats de service connus (fichier KeysFile)
      /// </summary>
      public static bool LookValidatedCertificate(X509Certificate2 Certificate, string KeysFile)
      {
         if (Certificate == null || !File.Exists(KeysFile)) return false;
         RepServerCerts Certs = RepServerCerts.LoadFromXmlFile(KeysFile);
         return Certs != null && Certs.Contains(Certificate);
      }

      /// <summary>Version minimum de la plateforme .NET attendue par le terminal</summary>
      public static Version NETPlatformMinimumVersion()
      {
         return new Version(4, 0, 30319);
      }

      /// <summary>
      /// Vérifie que le poste peut se connecter : le dossier local des certificats de service connus
      /// (local/server-keys.xml) doit exister ou pouvoir être créé
      /// </summary>
      public static void CheckPreRequisite(int Level)
      {
         if (!Directory.Exists("local")) Directory.CreateDirectory("local");
      }
      #endregion

      #region Ouverture / fermeture
      /// <summary>Connexion anonyme (sans utilisateur)</summary>
      public void Open(ProgressTraitment Traitment, string Host, int Port)
      {
         Open(Traitment, Host, "", "", new OpenConfig(), Port);
      }

      /// <summary>
      /// Connexion sur le premier hôte qui répond de la liste "hôte[:port],hôte[:port]..." (port 3000
      /// par défaut)
      /// </summary>
      public void OpenMultiHosts(ProgressTraitment Traitment, string Hosts, string User, string Password, OpenConfig Config)
      {
         if (Config == null) Config = new OpenConfig();
         VNWURL Url;
         lock (_SendMutex)
         {
            Reset();
            ChangeStep(Traitment, RepConnectStep.Connexion);
            Url = base.OpenMultiHosts(Hosts);
         }
         Connected(Traitment, Url.Host, Url.Port > 0 ? Url.Port : 3000, User, Password, Config);
      }

      public void Open(ProgressTraitment Traitment, string Host, string User, string Password, OpenConfig Config, int Port)
      {
         if (Config == null) Config = new OpenConfig();
         lock (_SendMutex)
         {
            Reset();
            ChangeStep(Traitment, RepConnectStep.Connexion);
            base.Open(Host, Port);
         }
         Connected(Traitment, Host, Port, User, Password, Config);
      }

      private void Reset()
      {
         Close();
         lock (_StateMutex)
         {
            _BrokeReason = RepBrokeReason.NotBroken;
            _Quitte = false;
            _CurrentUser = null;
            _CurrentRights = null;
            _CurrentLicence = null;
            _CurrentToken = null;
            _CurrentService = null;
            _ServiceState = null;
            _ServiceCertificate = null;
         }
      }

      /// <summary>
      /// Dialogue d'ouverture une fois la liaison TCP établie ; toute erreur ferme la liaison
      /// </summary>
      private void Connected(ProgressTraitment Traitment, string Host, int Port, string User, string Password, OpenConfig Config)
      {
         _Host = Host;
         _Port = Port;
         _ConnectionDate = DateTime.Now;
         SetLinkState(RepLinkStatus.Connected);
         try
         {
            // Accueil : la dernière ligne de données est le défi d'authentification
            RepMessage Hello = Send(Traitment, TALDABEXPacket.BuildQuery("hello", DisableZipping ? "1,zipping=\"disable\"" : "1"));
            if (Hello.AnswerCode != RepProtocol.OK) throw Hello.GetException();
            string Challenge = Hello.StringDatas.Length > 0 ? Hello.StringDatas[Hello.StringDatas.Length - 1] : "";

            // Vérification de sécurité : le service et son certificat
            ChangeStep(Traitment, RepConnectStep.Verification);
            RepMessage Infos = Send(Traitment, "serverinfos");
            if (Infos.AnswerCode != RepProtocol.OK) throw Infos.GetException();
            RepServerInfos Service = RepServerInfos.LoadFromXMLWithError(Infos.StringDatas[0]);
            IOLicence.IOLicence Licence = null;
            if (Service.LicenceString != null && Service.LicenceString.Trim() != "") Licence = IOLicence.IOLicence.CreateLicenceFromString(Service.LicenceString);
            lock (_StateMutex)
            {
               _CurrentService = Service;
               _CurrentLicence = Licence;
            }
            // Le service dit si la liaison est sûre : les paquets «IfNetworkUnsure» (écritures) partent alors en clair
            EndPointCaps.IsNetworkSure = Service.IsSureNetwork;
            CheckCertificate(Service, Config);

            if (User != "")
            {
               // Authentification
               ChangeStep(Traitment, RepConnectStep.Authentification);
               string Response = TALDABEXAuthChallengeResponse.GetResponse(HashPassword(Password), Challenge);
               RepMessage Login = Send(Traitment, TALDABEXPacket.BuildQuery("login", User + " " + Response));
               if (Login.AnswerCode == RepProtocol.CaisseBindNeeded) throw new RepCaisseBindException(Login.StrErr);
               if (Login.AnswerCode != RepProtocol.OK) throw Login.GetException();
               RepConnectedUser Infos_User = RepConnectedUser.LoadFromXMLWithError(Login.StringDatas[0]);
               // Une seconde ligne de données, si le service la donne, porte le jeton d'origine (xml_def de rep_token)
               IOLicence.OriginalToken Original = Login.StringDatas.Length > 1 ? IOLicence.OriginalToken.LoadFromXml(Login.StringDatas[1]) : null;
               // Une troisième, l'état de la propagation du service ; ses changements suivent en notices REPSTATE
               RepState State = Login.StringDatas.Length > 2 ? RepState.LoadFromXML(Login.StringDatas[2]) : null;
               lock (_StateMutex)
               {
                  _ServiceState = State;
                  _CurrentUser = Infos_User;
                  _CurrentRights = IOLicence.Rights.FromString(Infos_User.Rights, false);
                  _CurrentToken = new SessionToken(Service.NoMagasin, Config.no_caisse, Original);
                  _LastAuthentificatedUser = Infos_User;
                  _LastPassword = Password;
               }
               SetLinkState(_LinkState | RepLinkStatus.Authentificated);

               // Recherche de mise à jour
               ChangeStep(Traitment, RepConnectStep.Update);
               CheckUpdate(Traitment, Service, User, Password);

               // Retrait des paramètres
               ChangeStep(Traitment, RepConnectStep.RetraitParams);
               if (AfterLogin != null) AfterLogin(Traitment, this, Infos_User);
            }
         }
         catch
         {
            Close();
            throw;
         }
      }

      /// <summary>
      /// Un service qui présente un certificat doit être connu (local/server-keys.xml), approuvé
      /// (CertificateApprove) ou ignoré par la configuration ; sinon UEG 33554578
      /// </summary>
      private void CheckCertificate(RepServerInfos Service, OpenConfig Config)
      {
         if (Service.PEMCertificate == null || Service.PEMCertificate.Trim() == "") return;

         X509Certificate2 Certificate = new X509Certificate2(Convert.FromBase64String(Service.PEMCertificate.Trim()));
         lock (_StateMutex) _ServiceCertificate = Certificate;
         if (!Config.ignore_certificate)
         {
            bool Approved = LookValidatedCertificate(Certificate, ServerKeysFile);
            if (CertificateApprove != null) CertificateApprove(this, Certificate, Config, ref Approved);
            if (!Approved) throw new UEG_Exception(33554578);
            if (Config.register_certificate) ValidateCertificate(Certificate, ServerKeysFile);
         }
         SetLinkState(_LinkState | RepLinkStatus.Securized);
      }

      /// <summary>
      /// Compare la version du service à celle du terminal : autre version majeure.mineure, le
      /// terminal est trop ancien ; même version plus récente, une nouvelle version est disponible
      /// </summary>
      private void CheckUpdate(ProgressTraitment Traitment, RepServerInfos Service, string User, string Password)
      {
         Version ServiceVersion, Local;
         try
         {
            ServiceVersion = new Version(Service.CompilationTag);
            Local = new Version(LoadPack.ProductRelease);
         }
         catch { return; }

         UpdateReason Reason;
         if (ServiceVersion.Major != Local.Major || ServiceVersion.Minor != Local.Minor) Reason = UpdateReason.VersionTooOld;
         else if (ServiceVersion > Local) Reason = UpdateReason.NewVersion;
         else return;

         if (UpdateNeeded != null) UpdateNeeded(this, new UpdateNeededEventArgs(Reason, Traitment, User, Password));
      }

      /// <summary>Empreinte du mot de passe telle que le service la stocke : '_' + MD5 hexadécimal</summary>
      private static string HashPassword(string Password)
      {
         using (System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create())
         {
            byte[] Hash = Md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Password));
            System.Text.StringBuilder Result = new System.Text.StringBuilder("_");
            foreach (byte b in Hash) Result.Append(b.ToString("x2"));
            return Result.ToString();
         }
      }

      /// <summary>Ferme la liaison en donnant la raison de la déconnexion</summary>
      public void Close(RepBrokeReason Reason)
      {
         lock (_StateMutex)
         {
            _BrokeReason = Reason;
            _Quitte = true;
         }
         if (IsConnected)
         {
            try { SendMsg(TALDABEXPacket.BuildQuery("bye")); }
            catch { }
         }
         Close();
      }

      /// <summary>
      /// Ferme la liaison ; une fermeture par perte du réseau (thread d'écoute) a pour raison Unknown
      /// </summary>
      public override void Close()
      {
         bool WasAuthentificated = (LinkState & RepLinkStatus.Authentificated) != 0;
         if (WasAuthentificated && BeforeDisconnect != null)
         {
            try { BeforeDisconnect(this); }
            catch { }
         }
         lock (_StateMutex)
         {
            if (_LinkState != 0 && _BrokeReason == RepBrokeReason.NotBroken && !_Quitte && Thread.CurrentThread == ListenThread)
               _BrokeReason = RepBrokeReason.Unknown;
         }
         base.Close();
         SetLinkState(0);
      }

      private void SetLinkState(RepLinkStatus State)
      {
         bool Changed;
         lock (_StateMutex)
         {
            Changed = _LinkState != State;
            _LinkState = State;
         }
         if (Changed && LinkStatusChange != null) LinkStatusChange(this);
      }

      private static void ChangeStep(ProgressTraitment Traitment, RepConnectStep Step)
      {
         if (Traitment == null) return;
         Traitment.CancelCheck();
         if ((int)Step < Traitment.Stats.NbSteps) Traitment.Stats.ChangeToStep((int)Step, 0);
      }
      #endregion

      #region Requêtes
      public RepMessage Send(ProgressTraitment Traitment, string Query)
      {
         return Send(Traitment, TALDABEXPacket.BuildQuery(Query));
      }

      /// <summary>
      /// Envoie une requête et attend la réponse complète : les lignes =200 puis la ligne finale
      /// </summary>
      public RepMessage Send(ProgressTraitment Traitment, TALDABEXPacket Query)
      {
         lock (_SendMutex)
         {
            if (Traitment != null) Traitment.CancelCheck();
            SendMsg(Query);

            List<TALDABEXPacket> Packets = new List<TALDABEXPacket>();
            while (true)
            {
               TALDABEXPacket Packet;
               try { Packet = WaitNewMsg(AnswerTimeOut); }
               catch (TimeoutException)
               {
                  Close(RepBrokeReason.TimeOut);
                  throw;
               }
               if (Packet == null || Packet.Type != TALDABEXTypePacket.Response) continue;
               Packets.Add(Packet);
               if (Packet.iResponse != (int)RepProtocol.Data) break;
            }
            return new RepMessage(Packets.ToArray());
         }
      }

      /// <summary>
      /// Confie un travail à la file d'attente du service : queuework &lt;type&gt; &lt;travail en XML&gt;
      /// (type : nom complet de la classe dérivée de RepQueuedWork)
      /// </summary>
      public void EnqueueWork(ProgressTraitment Traitment, DalvaFen.RepQueuedWork Work)
      {
         RepMessage Answer = Send(Traitment, TALDABEXPacket.BuildQuery("queuework", Work.GetType().FullName + " " + Work.ToXml()));
         if (Answer.AnswerCode != RepProtocol.OK) throw Answer.GetException();
      }
      #endregion

      #region Notifications du service
      private bool ServiceNotice(TALDABEXClient Source, string Notice, string NoticeMsg)
      {
         switch (Notice)
         {
            case "MESSAGE":
               if (MessageNotification != null) MessageNotification(this, new MessageNotificationEventArgs(NoticeMsg));
               break;
            case "PROGRESSMSG":
               {
                  string[] Fields = NoticeMsg.Split(new char[] { ',' }, 2);
                  int Progression = 0;
                  int.TryParse(Fields[0], out Progression);
                  if (ProgressMessageNotification != null) ProgressMessageNotification(this, new ProgressMessageNotificationEventArgs(Fields.Length > 1 ? Fields[1] : "", Progression));
               }
               break;
            case "USERPARAMS":
               if (UserParamsChanged != null) UserParamsChanged(this, new UserParamsChangedEventArgs());
               break;
            case "BASEPARAMS":
               if (BaseParamsChanged != null) BaseParamsChanged(this, new BaseParamsChangedEventArgs());
               break;
            case "RIGHTS":
               {
                  RepConnectedUser User = _CurrentUser;
                  if (User != null)
                  {
                     lock (_StateMutex)
                     {
                        User.Rights = NoticeMsg;
                        _CurrentRights = IOLicence.Rights.FromString(NoticeMsg, false);
                     }
                  }
                  if (RightsChanged != null) RightsChanged(this);
               }
               break;
            case "ISOLATION":
               {
                  RepServerInfos Infos = _CurrentService;
                  if (Infos != null) Infos.IsolatedMode = NoticeMsg.Trim().ToLower() == "true";
                  if (IsolationModeChanged != null) IsolationModeChanged(this);
               }
               break;
            case "REPSTATE":
               {
                  RepState State = RepState.LoadFromXML(NoticeMsg);
                  if (State != null)
                  {
                     lock (_StateMutex) _ServiceState = State;
                     if (ServiceStateChange != null) ServiceStateChange(this);
                  }
               }
               break;
            case "KICK":
               try { lock (_StateMutex) _BrokeReason = (RepBrokeReason)Enum.Parse(typeof(RepBrokeReason), NoticeMsg.Trim(), true); }
               catch (ArgumentException) { }
               break;
         }
         return false;
      }
      #endregion
   }
}
