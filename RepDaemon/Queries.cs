using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using RepClient.RepMessaging;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace RepDaemon
{
    /// <summary>
    /// Base des commandes du service : accès au service et à la session de la liaison
    /// </summary>
    public abstract class RepQuery : IVNWQuery
    {
        public abstract string GetQueryCmd();

        public virtual TALDABEXPacket ValidateQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, out object[] args)
        {
            args = null;
            return null;
        }

        public abstract TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args);

        protected static RepDaemon Daemon(TALDABEXSlot slot)
        {
            return (RepDaemon)slot.ParentDaemon;
        }

        protected static RepSession Session(TALDABEXSlot slot)
        {
            return (RepSession)slot.ContextData;
        }

        /// <summary>
        /// Réponse 506 (service non installé) tant qu'aucune licence valide n'est chargée, null sinon
        /// </summary>
        protected static TALDABEXPacket CheckLicence(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            if (!Daemon(slot).LicenceValid)
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.NotInstalled, LoadPack.Translate("Le service n'est pas installé : aucune licence valide."));
            return null;
        }

        /// <summary>
        /// Empreinte d'un mot de passe telle que la table profil la stocke : '_' suivi du MD5
        /// hexadécimal (en minuscules) du mot de passe en UTF-8
        /// </summary>
        public static string HashPassword(string Password)
        {
            using (MD5 Md5 = MD5.Create())
            {
                byte[] Hash = Md5.ComputeHash(Encoding.UTF8.GetBytes(Password));
                StringBuilder Result = new StringBuilder("_");
                foreach (byte b in Hash)
                    Result.Append(b.ToString("x2"));
                return Result.ToString();
            }
        }

        protected static IDbDataParameter AddParameter(IDbCommand Cmd, string Name, object Value)
        {
            IDbDataParameter Param = Cmd.CreateParameter();
            Param.ParameterName = Name;
            Param.Value = Value ?? DBNull.Value;
            Cmd.Parameters.Add(Param);
            return Param;
        }
    }

    /// <summary>
    /// hello &lt;version&gt;[,zipping="disable"] : ouverture du dialogue. Répond le défi
    /// d'authentification (=200) puis =250, ou =506 sans licence valide.
    /// </summary>
    public class QueryHello : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "hello";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            TALDABEXPacket Refused = CheckLicence(slot, ReceivedPacket);
            if (Refused != null)
                return Refused;

            foreach (string Option in ReceivedPacket.Data.Split(','))
            {
                string Clean = Option.Trim();
                int Version;
                if (int.TryParse(Clean, out Version))
                    slot.EndPointCaps.ProtocolVersion = Version;
                else if (Clean.Replace(" ", "").ToLower() == "zipping=\"disable\"")
                    slot.EndPointCaps.SupportZipping = 0;
            }

            byte[] Bytes = new byte[24];
            using (RandomNumberGenerator Rand = RandomNumberGenerator.Create())
                Rand.GetBytes(Bytes);
            Session(slot).Challenge = Convert.ToBase64String(Bytes);

            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Session(slot).Challenge));
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.StringFormat("Bienvenue sur le service de réplication {0}", Daemon(slot).Config.ToString()));
        }
    }

    /// <summary>
    /// serverinfos : =200 avec RepServerInfos en XML, puis =250
    /// </summary>
    public class QueryServerInfos : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "serverinfos";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            RepServerInfos Infos = new RepServerInfos();
            Infos.HostName = Daemon.Config.HostName;
            Infos.ListenPort = Daemon.Config.ListenPort;
            Infos.RemoteHostName = slot.RemoteHostIP;
            Infos.AliasName = Daemon.Config.RemoteConfiguration.RepAlias;
            Infos.IsSureNetwork = slot.EndPointCaps.IsNetworkSure;
            Infos.IsMasterRep = Daemon.Config.IsMasterRep;
            Version Ver = Assembly.GetExecutingAssembly().GetName().Version;
            Infos.CompilationTag = Ver.ToString();
            Infos.ProductRevision = Ver.Revision.ToString();
            Infos.NoMagasin = Daemon.Config.RemoteConfiguration.NoMagasin;
            Infos.NoReplicateur = Daemon.NoReplicateur;
            Infos.IsolatedMode = Daemon.IsIsolated;
            Infos.StartDate = Daemon.OnlineSince.ToUniversalTime();
            if (Daemon.LicenceValid)
            {
                Infos.NUR = Daemon.Environment.NUR;
                Infos.LicenceString = System.IO.File.ReadAllText(Daemon.Config.LicencePath + "licence.xml");
            }

            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Infos.ToXml()));
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.Translate("Informations du service"));
        }
    }

    /// <summary>
    /// profiles : un =200 par profil actif (RepProfil en XML) puis =250 ; =506 sans licence
    /// valide ; =515 si la base ne répond pas
    /// </summary>
    public class QueryProfiles : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "profiles";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            TALDABEXPacket Refused = CheckLicence(slot, ReceivedPacket);
            if (Refused != null)
                return Refused;

            RepDaemon Daemon = RepQuery.Daemon(slot);
            List<RepProfil> Profils = new List<RepProfil>();
            try
            {
                IDbConnection Connection = Daemon.SqlPool.GetConnection(Daemon.GetGeneralTraitment());
                try
                {
                    using (IDbCommand Cmd = Connection.CreateCommand())
                    {
                        Cmd.CommandText = "SELECT p.no_profil, p.utilisateur, p.type_prog, p.no_magasin, p.flag, m.nom FROM profil p LEFT JOIN magasin m ON (m.no_magasin = p.no_magasin) WHERE p.quarantaine = 0 AND p.work = 1 ORDER BY p.utilisateur";
                        using (IDataReader Reader = Cmd.ExecuteReader())
                        {
                            while (Reader.Read())
                            {
                                RepProfil Profil = new RepProfil();
                                Profil.No_Profil = Convert.ToString(Reader.GetValue(0));
                                Profil.CompleteName = Convert.ToString(Reader.GetValue(1));
                                Profil.TokenKind = (IOLicence.TokenKind)Convert.ToInt32(Reader.GetValue(2));
                                string NoMagasin = Reader.IsDBNull(3) ? null : Convert.ToString(Reader.GetValue(3));
                                int Flag = Reader.IsDBNull(4) ? 0 : Convert.ToInt32(Reader.GetValue(4));
                                Profil.Properties = RepConnectedUser.GetAttributes(Daemon.Config.RemoteConfiguration.NoMagasin, NoMagasin, Flag);
                                Profil.SiteName = Reader.IsDBNull(5) ? "" : Convert.ToString(Reader.GetValue(5));
                                Profils.Add(Profil);
                            }
                        }
                    }
                }
                finally
                {
                    Daemon.SqlPool.Close(Connection);
                }
            }
            catch (Exception Err)
            {
                Daemon.AddLogError(Err);
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.ServiceBaseFatalError, LoadPack.Translate("La base de données du service est inaccessible."));
            }

            foreach (RepProfil Profil in Profils)
                slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Profil.ToXml()));
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.StringFormat("{0} profil(s)", Profils.Count));
        }
    }

    /// <summary>
    /// login &lt;utilisateur&gt; &lt;réponse&gt; : la réponse est
    /// TALDABEXAuthChallengeResponse.GetResponse(HashPassword(mot de passe), défi de hello).
    /// Vérifie le profil (actif, hors quarantaine), le mot de passe, les mois, jours et heures
    /// d'accès et l'accès depuis l'extérieur du réseau ; les droits sont ceux du profil ET ceux
    /// que la licence accorde à son type de poste, qui prend un jeton libre de son type. Répond
    /// =200 avec RepConnectedUser en XML, =200 avec le jeton d'origine (rep_token.xml_def), =200 avec
    /// l'état de la propagation du service (RepState) puis =250 ; =530 si refusé ; =506 sans licence valide (aucune session n'est ouverte).
    /// </summary>
    public class QueryLogin : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "login";
        }

        public override TALDABEXPacket ValidateQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, out object[] args)
        {
            string Data = ReceivedPacket.Data.Trim();
            int Separator = Data.LastIndexOf(' ');
            if (Separator <= 0)
                throw new ArgumentException(LoadPack.Translate("Utilisateur et réponse attendus"));
            args = new object[] { Data.Substring(0, Separator).Trim(), Data.Substring(Separator + 1) };
            return null;
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            TALDABEXPacket Refused = CheckLicence(slot, ReceivedPacket);
            if (Refused != null)
                return Refused;

            RepDaemon Daemon = RepQuery.Daemon(slot);
            RepSession Session = RepQuery.Session(slot);
            string UserName = (string)args[0];
            string Response = (string)args[1];

            if (Session.Challenge == "")
                return Refuse(slot, ReceivedPacket, LoadPack.Translate("Authentification sans défi : envoyez hello d'abord"));

            string NoProfil = null, Password = null, RightsString = "", NoMagasin = null;
            IOLicence.TokenKind Kind = IOLicence.TokenKind.Gestion;
            bool OutsideAllowed = false;
            DateTime WorkHourStart = DateTime.MinValue, WorkHourEnd = DateTime.MaxValue;
            bool[] WorkMonths = new bool[12];
            bool[] WorkDays = new bool[7];
            List<string> Tokens = new List<string>();

            try
            {
                IDbConnection Connection = Daemon.SqlPool.GetConnection(Daemon.GetGeneralTraitment());
                try
                {
                    using (IDbCommand Cmd = Connection.CreateCommand())
                    {
                        Cmd.CommandText = "SELECT no_profil, password, type_prog, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, no_magasin FROM profil WHERE quarantaine = 0 AND work = 1 AND utilisateur = @utilisateur";
                        AddParameter(Cmd, "utilisateur", UserName.ToLower());
                        using (IDataReader Reader = Cmd.ExecuteReader())
                        {
                            while (Reader.Read())
                            {
                                NoProfil = Convert.ToString(Reader.GetValue(0));
                                Password = Reader.IsDBNull(1) ? "" : Convert.ToString(Reader.GetValue(1));
                                Kind = (IOLicence.TokenKind)Convert.ToInt32(Reader.GetValue(2));
                                OutsideAllowed = !Reader.IsDBNull(3) && Convert.ToBoolean(Reader.GetValue(3));
                                if (!Reader.IsDBNull(4))
                                    WorkHourStart = Convert.ToDateTime(Reader.GetValue(4));
                                if (!Reader.IsDBNull(5))
                                    WorkHourEnd = Convert.ToDateTime(Reader.GetValue(5));
                                ReadList(Reader.IsDBNull(6) ? "" : Convert.ToString(Reader.GetValue(6)), WorkDays, 0);
                                ReadList(Reader.IsDBNull(7) ? "" : Convert.ToString(Reader.GetValue(7)), WorkMonths, 1);
                                RightsString = Reader.IsDBNull(8) ? "" : Convert.ToString(Reader.GetValue(8));
                                NoMagasin = Reader.IsDBNull(9) ? "" : Convert.ToString(Reader.GetValue(9));
                            }
                        }
                    }
                    // Jetons du type du profil attribués à ce service (rep_token, importés ou répartis par TokenPlanner)
                    using (IDbCommand Cmd = Connection.CreateCommand())
                    {
                        Cmd.CommandText = "SELECT xml_def FROM rep_token WHERE no_rep_replicateur = @nur AND type = @type";
                        AddParameter(Cmd, "nur", Convert.ToInt64(Daemon.NoReplicateur));
                        AddParameter(Cmd, "type", (int)Kind);
                        using (IDataReader Reader = Cmd.ExecuteReader())
                            while (Reader.Read())
                                Tokens.Add(Convert.ToString(Reader.GetValue(0)));
                    }
                }
                finally
                {
                    Daemon.SqlPool.Close(Connection);
                }
            }
            catch (Exception Err)
            {
                Daemon.AddLogError(Err);
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.ServiceBaseFatalError, LoadPack.Translate("La base de données du service est inaccessible."));
            }

            if (NoProfil == null)
                return Refuse(slot, ReceivedPacket, LoadPack.Translate("Nom d'utilisateur ou mot de passe incorrect"));

            // Un mot de passe stocké en clair est comparé par son empreinte
            string Stored = (Password.Length < 1 || Password[0] != '_') ? HashPassword(Password) : "_" + Password.Substring(1).ToLower();
            if (TALDABEXAuthChallengeResponse.GetResponse(Stored, Session.Challenge) != Response)
                return Refuse(slot, ReceivedPacket, LoadPack.Translate("Nom d'utilisateur ou mot de passe incorrect"));

            DateTime Now = DateTime.Now;
            if (!WorkMonths[Now.Month - 1] || !WorkDays[(int)Now.DayOfWeek])
                return Refuse(slot, ReceivedPacket, LoadPack.Translate("Ce profil d'utilisateur n'est pas autorisé à se connecter aujourd'hui"));
            if (Now.TimeOfDay.CompareTo(WorkHourStart.TimeOfDay) < 0 || Now.TimeOfDay.CompareTo(WorkHourEnd.TimeOfDay) > 0)
                return Refuse(slot, ReceivedPacket, LoadPack.StringFormat("Ce profil d'utilisateur n'est autorisé à se connecter qu'entre {0} et {1}", WorkHourStart.ToShortTimeString(), WorkHourEnd.ToShortTimeString()));
            if (slot.EndPointCaps.IsOutsideLAN && !OutsideAllowed)
                return Refuse(slot, ReceivedPacket, LoadPack.Translate("Ce profil d'utilisateur n'est pas accessible depuis l'extérieur du réseau"));

            // Un profil n'a jamais plus de droits que la licence n'en accorde à son type de poste
            IOLicence.Rights Rights = IOLicence.Rights.FromString(RightsString, false);
            Rights.LogicalAnd(IOLicence.OriginalToken.GetMasterRights(Daemon.Licence, Kind));

            RepConnectedUser User = new RepConnectedUser(slot);
            User.Name = UserName.ToLower();
            User.No_Profil = NoProfil;
            User.ProfilToken = Kind;
            User.NUR = Daemon.Environment.NUR;
            User.SureLink = slot.EndPointCaps.IsNetworkSure;
            User.BaseParams = Daemon.Config.SQLServerROURL.ToString();
            User.Rights = Rights.SaveToString();
            User.Properties = RepConnectedUser.GetAttributes(Daemon.Config.RemoteConfiguration.NoMagasin, NoMagasin, 0);

            // Le poste prend un jeton non expiré de son type qu'aucune autre session n'utilise
            IOLicence.OriginalToken Token = null;
            lock (Daemon)
            {
                foreach (string Xml in Tokens)
                {
                    IOLicence.OriginalToken Candidate = IOLicence.OriginalToken.LoadFromXml(Xml);
                    if (Candidate.DateExpire > Now && !TokenInUse(slot, Candidate.Uid))
                    {
                        Token = Candidate;
                        break;
                    }
                }
                if (Token == null)
                    return Refuse(slot, ReceivedPacket, LoadPack.StringFormat("Aucun jeton «{0}» n'est libre sur ce service", TemplateObjet.EnumDescription.ReturnDescription(Kind)));
                Session.Token = Token;
            }

            Session.Rights = Rights;
            Session.User = User;
            Session.Challenge = "";
            slot.SlotName = User.Name;
            Daemon.Information(LoadPack.StringFormat("Utilisateur {0} connecté depuis {1}", User.Name, slot.RemoteName));

            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, User.ToXml()));
            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Token.ToString()));
            // L'état de la propagation du service, que le poste montre (RepStream.ServiceState) ; ses changements suivent en notices REPSTATE
            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Daemon.Etat.ToXml()));
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.StringFormat("Bienvenue {0}", User.Name));
        }

        /// <summary>
        /// Le jeton est celui d'une autre liaison du service (une session qui se reconnecte rend le sien)
        /// </summary>
        private static bool TokenInUse(TALDABEXSlot slot, string Uid)
        {
            foreach (TALDABEXSlot Slot in RepQuery.Daemon(slot).Slots)
            {
                RepSession Other = Slot.ContextData as RepSession;
                if (Slot != slot && Other != null && Other.Token != null && Other.Token.Uid == Uid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Liste de numéros séparés par des virgules (jours 0 à 6, mois 1 à 12) vers un tableau de booléens
        /// </summary>
        private static void ReadList(string List, bool[] Values, int First)
        {
            foreach (string Nb in List.Split(','))
            {
                string NbTrim = Nb.Trim();
                int N;
                if (NbTrim != "" && int.TryParse(NbTrim, out N))
                {
                    N -= First;
                    if (N >= 0 && N < Values.Length)
                        Values[N] = true;
                }
            }
        }

        private static TALDABEXPacket Refuse(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, string Reason)
        {
            RepQuery.Session(slot).Challenge = "";
            RepQuery.Daemon(slot).MainStats.LoginError.Collect(1);
            RepQuery.Daemon(slot).AddLogWarning(LoadPack.StringFormat("Connexion refusée depuis {0} : {1}", slot.RemoteName, Reason));
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, Reason);
        }
    }

    /// <summary>
    /// launchcron &lt;no_crontab&gt; | launchcron new &lt;CronTacheLaunchArgs en XML&gt; : lance la tâche
    /// enregistrée, ou une tâche ponctuelle du profil connecté, sans attendre son heure. =506 sans
    /// licence valide ; =530 sans utilisateur authentifié ; =502 si la tâche ou son plugin est
    /// introuvable ; =250 dès que la tâche est lancée sur le service (CronTache.Run vérifie alors
    /// la licence et les droits de l'utilisateur et envoie son compte rendu).
    /// </summary>
    public class QueryLaunchCron : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "launchcron";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            TALDABEXPacket Refused = CheckLicence(slot, ReceivedPacket);
            if (Refused != null)
                return Refused;

            RepDaemon Daemon = RepQuery.Daemon(slot);
            RepSession Session = RepQuery.Session(slot);
            if (!Session.Authentified)
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Authentification requise"));

            CronTache Tache;
            string Data = ReceivedPacket.Data.Trim();
            try
            {
                if (Data.ToLower().StartsWith("new "))
                {
                    CronTacheLaunchArgs LaunchArgs = CronTacheLaunchArgs.LoadFromXMLWithError(Data.Substring(4));
                    Tache = CronTache.CreateFromOperation(LaunchArgs.PluginName + "|" + LaunchArgs.EntryName);
                    Tache.Libelle = LaunchArgs.Libelle;
                    Tache.Flags = LaunchArgs.Flags;
                    Tache.Config = LaunchArgs.ConfigurationString;
                    Tache.NoProfil = Session.User.No_Profil;
                    Tache.NoReplicateur = Daemon.NoReplicateur;
                }
                else
                {
                    IDbConnection Connection = Daemon.SqlPool.GetConnection(Daemon.GetGeneralTraitment());
                    try
                    {
                        CronTache[] Taches = CronTache.LoadFromNo(Daemon.GetGeneralTraitment(), Connection, Data);
                        if (Taches.Length == 0)
                            throw new ArgumentException(LoadPack.StringFormat("La tâche {0} ou son plugin est introuvable sur ce service", Data));
                        Tache = Taches[0];
                    }
                    finally
                    {
                        Daemon.SqlPool.Close(Connection);
                    }
                }
            }
            catch (Exception Err)
            {
                Daemon.AddLogWarning(Err.Message);
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.BadArgs, Err.Message);
            }

            Daemon.RunCronTache(Tache, Session.Rights);
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.StringFormat("La tâche «{0}» est lancée", Tache.Libelle));
        }
    }

    /// <summary>
    /// ping : maintien de la liaison
    /// </summary>
    public class QueryPing : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "ping";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, "PONG");
        }
    }

    /// <summary>
    /// bye : répond =250 puis ferme la liaison
    /// </summary>
    public class QueryBye : RepQuery
    {
        public override string GetQueryCmd()
        {
            return "bye";
        }

        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            slot.TrySendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, LoadPack.Translate("Au revoir")));
            slot.Close();
            return null;
        }
    }

    /// <summary>
    /// Base des commandes d'un utilisateur connecté : =506 sans licence valide, comme login ;
    /// =530 sans utilisateur authentifié ; une erreur du traitement répond =503 avec son texte
    /// </summary>
    public abstract class RepSessionQuery : RepQuery
    {
        public override TALDABEXPacket ExecuteQuery(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, object[] args)
        {
            TALDABEXPacket Refused = CheckLicence(slot, ReceivedPacket);
            if (Refused != null)
                return Refused;
            if (NeedUser && !Session(slot).Authentified)
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Authentification requise"));

            try
            {
                return Execute(slot, ReceivedPacket);
            }
            catch (Exception Err)
            {
                Daemon(slot).AddLogError(Err);
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.UnknowedErr, Err.Message);
            }
        }

        /// <summary>La commande demande un utilisateur authentifié</summary>
        protected virtual bool NeedUser
        {
            get { return true; }
        }

        protected abstract TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket);

        protected static TALDABEXPacket Answer(TALDABEXPacket ReceivedPacket, string Text)
        {
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OK, Text);
        }

        protected static TALDABEXPacket BadArgs(TALDABEXPacket ReceivedPacket, string Text)
        {
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.BadArgs, Text);
        }

        /// <summary>
        /// Environnement des opérations de la liaison : le magasin du service, les droits et les
        /// paramètres de l'utilisateur (lus en base à la première opération)
        /// </summary>
        protected static RepEnvironment Environment(TALDABEXSlot slot)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            RepSession Session = RepQuery.Session(slot);
            string NoMagasin = Daemon.Config.RemoteConfiguration.NoMagasin;
            if (Session.UserParams == null && Session.Authentified)
            {
                ProgressTraitment Traitment = new ProgressTraitment();
                IDbConnection Connection = Daemon.SqlPool.GetConnection(Traitment);
                try
                {
                    ContexteReplicateur Contexte = new ContexteReplicateur(Traitment, new RepEnvironment(Daemon, slot.Id, Int32.MaxValue, NoMagasin, Session.Rights, null), Connection);
                    Session.UserParams = Daemon.Reglages(Contexte, Session.User.No_Profil);
                }
                finally
                {
                    Daemon.SqlPool.Close(Connection);
                }
            }
            return new RepEnvironment(Daemon, slot.Id, Int32.MaxValue, NoMagasin, Session.Rights, Session.UserParams);
        }

        /// <summary>Premier mot des données de la commande, et le reste dans Rest</summary>
        protected static string FirstWord(string Data, out string Rest)
        {
            string Trimmed = Data.Trim();
            int Separator = Trimmed.IndexOf(' ');
            Rest = Separator < 0 ? "" : Trimmed.Substring(Separator + 1).Trim();
            return Separator < 0 ? Trimmed : Trimmed.Substring(0, Separator);
        }
    }

    /// <summary>
    /// writebase &lt;RepJob en XML&gt; : toutes les écritures des postes (SGBDM). Hors transaction
    /// le travail est exécuté (Operation) ; avec un nom de transaction il y est ajouté jusqu'au
    /// commit. Répond =250 avec les retours (NoReturns en XML) dans le texte.
    /// </summary>
    public class QueryWriteBase : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "writebase";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepJob Job = SerializableXml<RepJob>.LoadFromXML(ReceivedPacket.Data);
            if (Job == null)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Impossible de déserialiser le travail !"));

            RepEnvironment Env = Environment(slot);
            NoReturns Results;
            if (!string.IsNullOrEmpty(Job.NomDeTransation))
                Results = Operation.AddOperation(Env, Job.NomDeTransation, ReceivedPacket.Data);
            else
            {
                ProgressTraitment Traitment = new ProgressTraitment();
                IDbConnection Connection = Daemon(slot).SqlPool.GetConnection(Traitment);
                try
                {
                    Results = new Operation(Job).TraitementOperation(Traitment, Env, Connection);
                }
                finally
                {
                    Daemon(slot).SqlPool.Close(Connection);
                }
            }
            return Answer(ReceivedPacket, Results.ToXml());
        }
    }

    /// <summary>
    /// transaction : ouvre une transaction ; son nom est dans le texte de =250
    /// </summary>
    public class QueryTransaction : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "transaction";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            return Answer(ReceivedPacket, Operation.BeginTransaction(Environment(slot)));
        }
    }

    /// <summary>
    /// commit &lt;nom&gt; : exécute les travaux de la transaction dans une seule transaction SQL ;
    /// pendant l'exécution, les notices «*nom : nombre» donnent le nombre de travaux lus. Répond
    /// =250 avec les retours (NoReturns en XML) ; =502 pour une transaction inconnue.
    /// </summary>
    public class QueryCommit : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "commit";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            string Name = ReceivedPacket.Data.Trim();
            RepEnvironment Env = Environment(slot);
            ProgressTraitment Traitment = new ProgressTraitment();
            NoReturns Results;
            IDbConnection Connection = Daemon(slot).SqlPool.GetConnection(Traitment);
            try
            {
                Results = Operation.CommitTransaction(Traitment, Env, Connection, RepJob.OperationWay.Inner, Name, slot);
            }
            finally
            {
                Daemon(slot).SqlPool.Close(Connection);
            }
            if (Results == null)
                return BadArgs(ReceivedPacket, LoadPack.Translate("La transaction n'existe pas !"));
            return Answer(ReceivedPacket, Results.ToXml());
        }
    }

    /// <summary>
    /// rollback &lt;nom&gt; : abandonne la transaction et ses travaux
    /// </summary>
    public class QueryRollBack : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "rollback";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            Operation.RollBackTransaction(ReceivedPacket.Data.Trim());
            return Answer(ReceivedPacket, LoadPack.Translate("Transaction annulée"));
        }
    }

    /// <summary>
    /// traitment &lt;MAJxxx&gt; &lt;arguments&gt; : mise à jour d'un fichier saisi par codes barres
    /// ou des journées de vente (MAJVTE &lt;ParameCaisse&gt;) (MAJGeneric), si les droits de l'utilisateur contiennent ceux qu'elle demande (=530
    /// sinon), ou traitement qu'un plug-in inscrit sous ce nom (PluginMAJTraitment : MAJTransfert...),
    /// si la licence et les droits de l'utilisateur passent ceux de son entrée. Répond =250 avec ses
    /// retours (NoReturns en XML) ; =502 pour un traitement inconnu.
    /// </summary>
    public class QueryTraitment : RepSessionQuery
    {
        private static readonly Dictionary<string, Type> _Traitements = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "MAJINVBAR", typeof(MAJInvBar) },
            { "MAJRECBAR", typeof(MAJRecBar) },
            { "MAJRECCDEBAR", typeof(MAJRecCdeBar) },
            { "MAJRETBAR", typeof(MAJRetBar) },
            { "MAJTRABAR", typeof(MAJTraBar) },
            { "MAJCHGPRIXBAR", typeof(MAJChgPrixBar) },
            { "MAJVTE", typeof(MAJJournee) },
        };

        public override string GetQueryCmd()
        {
            return "traitment";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            string Args;
            string Name = FirstWord(ReceivedPacket.Data, out Args);
            Type TraitementType;
            // Les traitements que les plug-ins inscrivent (PluginMAJTraitment) : la licence et les droits de leur entrée
            PlugIns.PluginMAJTraitment Module = _Traitements.TryGetValue(Name, out TraitementType) ? null : PlugIns.PluginManager.DefaultManager.SearchMAJTraitmentByEntryName(Name);
            if (TraitementType == null && Module == null)
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("Traitement {0} inconnu", Name));

            MAJGeneric Traitement = (MAJGeneric)Activator.CreateInstance(Module != null ? Module.CallEntry : TraitementType);
            if (Module != null ? !Module.Control(Daemon(slot).Licence, Session(slot).Rights) : !Session(slot).Rights.ContainsAll(Traitement.NeedRights()))
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.StringFormat("Vous n'avez pas les droits nécessaires pour «{0}»", Traitement.GetTraitmentName()));

            RepEnvironment Env = Environment(slot);
            ProgressTraitment Traitment = new ProgressTraitment();
            IDbConnection Connection = Daemon(slot).SqlPool.GetConnection(Traitment);
            try
            {
                Traitement.InitTraitment(Traitment, Env, Connection, slot.SlotCulture, Args);
                return Answer(ReceivedPacket, Traitement.Execute().ToXml());
            }
            finally
            {
                Daemon(slot).SqlPool.Close(Connection);
            }
        }
    }

    /// <summary>
    /// file &lt;action&gt; ... : échange de fichiers avec la zone du service (RepFileExchange).
    /// CREATE &lt;taille&gt; (=250 avec le nom du fichier temporaire), STORE "tmp" &lt;position&gt;
    /// &lt;md5&gt; &lt;base64&gt; (le bloc est refusé, =502, si son MD5 diffère), FINALIZE "tmp" "nom",
    /// FINALIZEUNIQUE "tmp" (=250 avec le nom donné), DELETE "nom", SIZE "nom" (=250 avec la
    /// taille), RETRIEVE "nom" &lt;position&gt; &lt;taille&gt; (=250 avec le bloc en base64, vide à
    /// la fin), OPEN-DISTANT "nom" : le service n'a pas de superviseur auprès de qui le rapatrier,
    /// =250 s'il l'a déjà dans sa zone (paquets de mise à jour update/...), =502 sinon
    /// </summary>
    public class QueryFile : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "file";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            List<string> Args = Split(ReceivedPacket.Data);
            string Action = Args.Count > 0 ? Args[0].ToUpperInvariant() : "";
            switch (Action)
            {
                case "CREATE":
                    {
                        string Tmp = Daemon.GetNewTmpFilename();
                        File.WriteAllBytes(Tmp, new byte[0]);
                        return Answer(ReceivedPacket, Path.GetFileName(Tmp));
                    }
                case "STORE":
                    {
                        byte[] Data = Convert.FromBase64String(Args[4]);
                        if (!string.Equals(IOLicence.Md5Hash.HexaHash(Data), Args[3], StringComparison.OrdinalIgnoreCase))
                            return BadArgs(ReceivedPacket, LoadPack.Translate("Bloc de fichier altéré (MD5)"));
                        using (FileStream Stream = new FileStream(TmpFile(Daemon, Args[1]), FileMode.Open, FileAccess.Write))
                        {
                            Stream.Seek(Convert.ToInt64(Args[2]), SeekOrigin.Begin);
                            Stream.Write(Data, 0, Data.Length);
                        }
                        return Answer(ReceivedPacket, Data.Length.ToString());
                    }
                case "FINALIZE":
                    {
                        string Target = ZoneFile(Daemon, Args[2]);
                        Directory.CreateDirectory(Path.GetDirectoryName(Target));
                        File.Delete(Target);
                        File.Move(TmpFile(Daemon, Args[1]), Target);
                        return Answer(ReceivedPacket, Args[2]);
                    }
                case "FINALIZEUNIQUE":
                    {
                        string Name = Guid.NewGuid().ToString("N");
                        File.Move(TmpFile(Daemon, Args[1]), ZoneFile(Daemon, Name));
                        return Answer(ReceivedPacket, Name);
                    }
                case "DELETE":
                    File.Delete(ZoneFile(Daemon, Args[1]));
                    return Answer(ReceivedPacket, Args[1]);
                case "SIZE":
                case "OPEN-DISTANT":
                    {
                        FileInfo Info = new FileInfo(ZoneFile(Daemon, Args[1]));
                        if (!Info.Exists)
                            return BadArgs(ReceivedPacket, LoadPack.StringFormat("Le fichier «{0}» n'existe pas sur le service", Args[1]));
                        return Answer(ReceivedPacket, Action == "SIZE" ? Info.Length.ToString() : Args[1]);
                    }
                case "RETRIEVE":
                    using (FileStream Stream = new FileStream(ZoneFile(Daemon, Args[1]), FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Stream.Seek(Convert.ToInt64(Args[2]), SeekOrigin.Begin);
                        byte[] Data = new byte[Convert.ToInt32(Args[3])];
                        int Read = Stream.Read(Data, 0, Data.Length);
                        return Answer(ReceivedPacket, Convert.ToBase64String(Data, 0, Read));
                    }
                default:
                    return BadArgs(ReceivedPacket, LoadPack.StringFormat("Action {0} inconnue", Action));
            }
        }

        /// <summary>Fichier temporaire donné par CREATE (un nom seul, dans le dossier temporaire du service)</summary>
        private static string TmpFile(RepDaemon Daemon, string Name)
        {
            if (Name != Path.GetFileName(Name))
                throw new ArgumentException(LoadPack.StringFormat("Nom de fichier temporaire incorrect : {0}", Name));
            return Path.Combine(Path.GetDirectoryName(Daemon.GetNewTmpFilename()), Name);
        }

        /// <summary>Fichier de la zone d'échange ; le nom ne peut pas en sortir</summary>
        private static string ZoneFile(RepDaemon Daemon, string Name)
        {
            string Zone = Path.GetFullPath(Daemon.ZoneDirectory);
            string Full = Path.GetFullPath(Path.Combine(Zone, Name));
            if (!Full.StartsWith(Zone.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
                throw new ArgumentException(LoadPack.StringFormat("Nom de fichier incorrect : {0}", Name));
            return Full;
        }

        /// <summary>Mots séparés par des espaces, les noms entre guillemets</summary>
        private static List<string> Split(string Data)
        {
            List<string> Words = new List<string>();
            int i = 0;
            while (i < Data.Length)
            {
                if (Data[i] == ' ')
                    i++;
                else if (Data[i] == '"')
                {
                    int End = Data.IndexOf('"', i + 1);
                    if (End < 0)
                        End = Data.Length;
                    Words.Add(Data.Substring(i + 1, End - i - 1));
                    i = End + 1;
                }
                else
                {
                    int End = Data.IndexOf(' ', i);
                    if (End < 0)
                        End = Data.Length;
                    Words.Add(Data.Substring(i, End - i));
                    i = End;
                }
            }
            return Words;
        }
    }

    /// <summary>
    /// livequery &lt;LiveQuery en XML&gt; : la requête calculée sur la base du service ; =250 avec
    /// ses résultats (LiveResults en XML) dans le texte
    /// </summary>
    public class QueryLiveQuery : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "livequery";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepGestionBase.Utilitaires.LiveQuery Query = RepGestionBase.Utilitaires.LiveQuery.LoadFromXML(ReceivedPacket.Data);
            if (Query == null)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Requête illisible"));
            return Answer(ReceivedPacket, Query.ComputeLocally(new ProgressTraitment(), Environment(slot)).ToXml());
        }
    }

    /// <summary>
    /// querycache &lt;tables séparées par des virgules&gt; : trois lignes =200, les tables, la
    /// dernière modification de l'une d'elles par une opération du service (son démarrage s'il
    /// n'y en a pas eu depuis) et la dernière restauration de la base ; un cache plus ancien que
    /// ces dates est à relire
    /// </summary>
    public class QueryQueryCache : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "querycache";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            List<string> Tables = new List<string>();
            foreach (string Table in ReceivedPacket.Data.Split(','))
                if (Table.Trim() != "")
                    Tables.Add(Table.Trim());

            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, string.Join(",", Tables.ToArray())));
            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, DalvaFen.StringSQL.FormatSQLDateTime(Daemon.LastChange(Tables))));
            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, DalvaFen.StringSQL.FormatSQLDateTime(Daemon.SqlPool.LastRestore)));
            return Answer(ReceivedPacket, LoadPack.Translate("Dates de modification"));
        }
    }

    /// <summary>
    /// ctrlrep getrepsstatus : l'état du service (RepState), celui de son superviseur s'il y est lié, puis celui de
    /// chacun de ses services secondaires liés, en notices «GREPSTAT», puis =250. ctrlrep &lt;TypeCtrlRep&gt;
    /// (PauseUpload, ResumeDownload...) : arrête ou reprend l'envoi vers le superviseur ou la réception depuis lui,
    /// avec le droit de configurer la réplication (=530 sinon) ; =250
    /// </summary>
    public class QueryCtrlRep : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "ctrlrep";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            string Action = ReceivedPacket.Data.Trim();
            if (Action.ToUpperInvariant() != "GETREPSSTATUS")
            {
                CronArgsCtrlRep.TypeCtrlRep Controle;
                if (!Enum.TryParse(Action, true, out Controle) || !Enum.IsDefined(typeof(CronArgsCtrlRep.TypeCtrlRep), Controle))
                    return BadArgs(ReceivedPacket, LoadPack.StringFormat("Action {0} inconnue", Action));
                if (!Session(slot).Rights.ContainsAll(IOLicence.CSTRights.Admin_ConfigRep))
                    return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Vous n'avez pas le droit de configurer la réplication"));
                Daemon.ControleReplication(Controle);
                return Answer(ReceivedPacket, TemplateObjet.EnumDescription.ReturnDescription(Controle));
            }

            slot.SendPacket(TALDABEXPacket.BuildNotice("GREPSTAT", Daemon.Etat.ToXml()));
            RepState Superviseur = Daemon.EtatSuperviseur;
            if (Superviseur != null)
                slot.SendPacket(TALDABEXPacket.BuildNotice("GREPSTAT", Superviseur.ToXml()));
            foreach (TALDABEXSlot Slot in Daemon.Slots)
            {
                RepSession Fils = Slot.ContextData as RepSession;
                if (Fils != null && Fils.EtatReplicateur != null)
                    slot.SendPacket(TALDABEXPacket.BuildNotice("GREPSTAT", Fils.EtatReplicateur.ToXml()));
            }
            return Answer(ReceivedPacket, LoadPack.Translate("Etat des services envoyé"));
        }
    }

    /// <summary>
    /// intercept ON|OFF &lt;notice&gt; : la liaison reçoit (ou ne reçoit plus) les notices
    /// optionnelles de ce nom (IPSNOTICE des passerelles du site internet...)
    /// </summary>
    public class QueryIntercept : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "intercept";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            string Notice;
            string Action = FirstWord(ReceivedPacket.Data, out Notice).ToUpperInvariant();
            if ((Action != "ON" && Action != "OFF") || Notice == "")
                return BadArgs(ReceivedPacket, LoadPack.Translate("ON ou OFF et le nom de la notice attendus"));

            RepSession Session = RepQuery.Session(slot);
            lock (Session.Intercepted)
            {
                if (Action == "ON")
                    Session.Intercepted.Add(Notice.ToUpperInvariant());
                else
                    Session.Intercepted.Remove(Notice.ToUpperInvariant());
            }
            return Answer(ReceivedPacket, Notice);
        }
    }

    /// <summary>
    /// ctrlcopy PJ COPY|PAUSE &lt;no_profil&gt; &lt;no_piece_jointe&gt; : rapatriement d'une pièce jointe
    /// d'un message de l'utilisateur. Ce service n'a pas de superviseur : =250 si tous les blocs
    /// de la pièce jointe sont dans sa base, =502 sinon ; PAUSE n'a rien à suspendre
    /// </summary>
    public class QueryCtrlCopy : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "ctrlcopy";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            string[] Args = ReceivedPacket.Data.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (Args.Length != 4 || Args[0].ToUpperInvariant() != "PJ")
                return BadArgs(ReceivedPacket, LoadPack.Translate("PJ, l'action, le profil et la pièce jointe attendus"));
            if (Args[2] != Session(slot).User.No_Profil)
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Pièce jointe d'un autre profil"));
            if (Args[1].ToUpperInvariant() == "PAUSE")
                return Answer(ReceivedPacket, Args[3]);
            if (Args[1].ToUpperInvariant() != "COPY")
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("Action {0} inconnue", Args[1]));

            RepDaemon Daemon = RepQuery.Daemon(slot);
            long Total = -1, Blocks = 0;
            IDbConnection Connection = Daemon.SqlPool.GetConnection(new ProgressTraitment());
            try
            {
                using (IDbCommand Cmd = Connection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT pj.total_block, COUNT(d.no_piece_jointe_data) FROM piece_jointe pj LEFT JOIN piece_jointe_data d ON (d.no_piece_jointe = pj.no_piece_jointe) WHERE pj.no_piece_jointe = @no GROUP BY pj.total_block";
                    AddParameter(Cmd, "no", Convert.ToInt64(Args[3]));
                    using (IDataReader Reader = Cmd.ExecuteReader())
                        while (Reader.Read())
                        {
                            Total = Reader.IsDBNull(0) ? 0 : Convert.ToInt64(Reader.GetValue(0));
                            Blocks = Convert.ToInt64(Reader.GetValue(1));
                        }
                }
            }
            finally
            {
                Daemon.SqlPool.Close(Connection);
            }
            if (Total < 0 || Blocks < Total)
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("La pièce jointe {0} n'est pas complète sur ce service, qui n'a pas de superviseur", Args[3]));
            return Answer(ReceivedPacket, Args[3]);
        }
    }

    /// <summary>
    /// localresync check : demandée par upgradedb après une migration de PostgreSQL
    /// (internaldatas UPGRADEDB = 1) sur une liaison anonyme ; le service lance alors une
    /// resynchronisation générale et efface la demande. =250
    /// </summary>
    public class QueryLocalResync : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "localresync";
        }

        protected override bool NeedUser
        {
            get { return false; }
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            if (ReceivedPacket.Data.Trim().ToLowerInvariant() != "check")
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("Action {0} inconnue", ReceivedPacket.Data.Trim()));

            RepDaemon Daemon = RepQuery.Daemon(slot);
            ProgressTraitment Traitment = new ProgressTraitment();
            IDbConnection Connection = Daemon.SqlPool.GetConnection(Traitment);
            try
            {
                if (Daemon.SqlPool.GetInternalDataValue(Traitment, Connection, RepGestionSQL.SqlConnectionsPool.InternalDataTypes.UpgradeDb, "0") != "1")
                    return Answer(ReceivedPacket, LoadPack.Translate("Aucune resynchronisation demandée"));
                Daemon.GeneralResync(Traitment, Daemon.CreateEnvironment(), Connection);
                Daemon.SqlPool.SetInternalDataValue(Traitment, Connection, RepGestionSQL.SqlConnectionsPool.InternalDataTypes.UpgradeDb, "0");
            }
            finally
            {
                Daemon.SqlPool.Close(Connection);
            }
            return Answer(ReceivedPacket, LoadPack.Translate("Resynchronisation générale demandée"));
        }
    }

    /// <summary>
    /// queuework &lt;type&gt; &lt;travail en XML&gt; : le travail (classe dérivée de RepQueuedWork) est
    /// confié à la file du service, qui l'exécute ; =250 dès qu'il y est
    /// </summary>
    public class QueryQueueWork : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "queuework";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            string Xml;
            string TypeName = FirstWord(ReceivedPacket.Data, out Xml);
            Type WorkType = null;
            foreach (Assembly Loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                WorkType = Loaded.GetType(TypeName, false);
                if (WorkType != null)
                    break;
            }
            if (WorkType == null || !typeof(DalvaFen.RepQueuedWork).IsAssignableFrom(WorkType) || WorkType.IsAbstract)
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("Travail {0} inconnu", TypeName));

            DalvaFen.RepQueuedWork Work;
            using (StringReader Reader = new StringReader(Xml))
                Work = (DalvaFen.RepQueuedWork)new System.Xml.Serialization.XmlSerializer(WorkType).Deserialize(Reader);
            Daemon(slot).EnqueueWork(new ProgressTraitment(), Work);
            return Answer(ReceivedPacket, Work.GetWorkTitle());
        }
    }

    /// <summary>
    /// restore &lt;fichier&gt; : restaure la base du service maître depuis une sauvegarde (SQL
    /// compressé en gzip) déposée dans sa zone par file ; il faut le droit de restaurer la base
    /// (=530 sinon). =251 : la base est restaurée, les postes doivent se reconnecter
    /// </summary>
    public class QueryRestore : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "restore";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            if (!Session(slot).Rights.ContainsAll(IOLicence.CSTRights.Admin_RestoreBDD))
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Vous n'avez pas le droit de restaurer la base de données"));
            if (!Daemon.IsTLR)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Seul le service maître restaure sa base ; un service secondaire la reçoit de son superviseur"));

            string Name = ReceivedPacket.Data.Trim();
            string Zone = Path.GetFullPath(Daemon.ZoneDirectory);
            string Backup = Path.Combine(Zone, Path.GetFileName(Name));
            if (Name == "" || !File.Exists(Backup))
                return BadArgs(ReceivedPacket, LoadPack.StringFormat("Le fichier «{0}» n'existe pas sur le service", Name));

            Daemon.RestoreBase(new ProgressTraitment(), Backup);
            File.Delete(Backup);
            return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.OKRestartRequired, LoadPack.Translate("Base de données restaurée : reconnectez-vous"));
        }
    }

    /// <summary>
    /// replogin &lt;InterRepLoginParams en XML&gt; : un service secondaire se lie à ce service, son superviseur. Il
    /// signe le défi de hello de la phrase de la licence (LicenceSign, comme un mot de passe pour login) et donne son
    /// NUR, son adresse et son port. =250 ; =530 si la signature ou le NUR est refusé ; =506 sans licence valide
    /// </summary>
    public class QueryRepLogin : RepSessionQuery
    {
        public override string GetQueryCmd()
        {
            return "replogin";
        }

        protected override bool NeedUser
        {
            get { return false; }
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            RepSession Session = RepQuery.Session(slot);
            InterRepLoginParams Params = SerializableXml<InterRepLoginParams>.LoadFromXML(ReceivedPacket.Data);
            if (Params == null)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Paramètres de liaison illisibles"));
            string Challenge = Session.Challenge;
            Session.Challenge = "";
            if (Challenge == "" || Params.LicenceSign != TALDABEXAuthChallengeResponse.GetResponse(Daemon.Licence.Passphrase, Challenge)
                || Params.NUR <= 0 || Params.NUR > 0x3FFF || Params.NUR == Daemon.Environment.NUR)
            {
                Daemon.AddLogWarning(LoadPack.StringFormat("Liaison d'un service secondaire refusée depuis {0}", slot.RemoteName));
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Service de réplication refusé"));
            }
            Session.Replicateur = Params;
            Session.EtatReplicateur = new RepState();
            Session.EtatReplicateur.ServiceID = new RepState.IDReplicateur(Params.HostName, Params.Port, Params.NUR);
            slot.SlotName = LoadPack.StringFormat("service {0}:{1}", Params.HostName, Params.Port);
            Daemon.Information(LoadPack.StringFormat("Service secondaire {0} (NUR {1}) lié depuis {2}", slot.SlotName, Params.NUR, slot.RemoteName));
            return Answer(ReceivedPacket, Daemon.NoReplicateur);
        }
    }

    /// <summary>
    /// Base des commandes d'un service secondaire lié (replogin) : =530 pour une autre liaison
    /// </summary>
    public abstract class RepLinkQuery : RepSessionQuery
    {
        protected override bool NeedUser
        {
            get { return false; }
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket)
        {
            if (Session(slot).Replicateur == null)
                return TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.LoginRefused, LoadPack.Translate("Liaison de service de réplication requise"));
            return Execute(slot, ReceivedPacket, Session(slot).Replicateur.NUR);
        }

        protected abstract TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, int NUR);
    }

    /// <summary>
    /// repmap &lt;sens permis&gt; &lt;sens synchronisés&gt; &lt;carte&gt; : la carte des opérations que tient le service
    /// secondaire (RepMap.SaveToString) et ses sens de propagation (RepState.PropagateWay) ; ceux qu'il vient de
    /// synchroniser marquent sa ligne. =200 avec la carte de ce service, puis =250
    /// </summary>
    public class QueryRepMap : RepLinkQuery
    {
        public override string GetQueryCmd()
        {
            return "repmap";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, int NUR)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            string[] Args = ReceivedPacket.Data.Trim().Split(new char[] { ' ' }, 3);
            if (Args.Length < 2)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Sens de propagation et carte attendus"));
            Session(slot).EtatReplicateur.IsPropagating = (RepState.PropagateWay)Convert.ToInt32(Args[0]);
            Daemon.SynchronisationFils(new ProgressTraitment(), NUR, (RepState.PropagateWay)Convert.ToInt32(Args[1]), RepGestionBase.Replication.Utilities.RepMap.CreateFromString(Daemon, Args.Length > 2 ? Args[2] : ""));
            slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Daemon.LocalReplicationMap.SaveToString()));
            return Answer(ReceivedPacket, Daemon.NoReplicateur);
        }
    }

    /// <summary>
    /// repput &lt;RepJob en XML&gt; : une opération du service secondaire, appliquée comme un travail du fils ; =250
    /// avec ses retours (NoReturns en XML)
    /// </summary>
    public class QueryRepPut : RepLinkQuery
    {
        public override string GetQueryCmd()
        {
            return "repput";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, int NUR)
        {
            RepJob Job = SerializableXml<RepJob>.LoadFromXML(ReceivedPacket.Data);
            if (Job == null || Job.Id == 0)
                return BadArgs(ReceivedPacket, LoadPack.Translate("Impossible de déserialiser le travail !"));
            return Answer(ReceivedPacket, Daemon(slot).Appliquer(new ProgressTraitment(), Job, RepJob.OperationWay.OuterFromChild, slot.Id).ToXml());
        }
    }

    /// <summary>
    /// repget &lt;carte&gt; : les opérations de ce service que la carte du service secondaire n'a pas, de tous les
    /// magasins ou d'un des siens (ReplicationFiltersConfig), au plus RepDaemon.NbOperationsParEnvoi : un =200 par
    /// opération (RepJob en XML), puis =250
    /// </summary>
    public class QueryRepGet : RepLinkQuery
    {
        public override string GetQueryCmd()
        {
            return "repget";
        }

        protected override TALDABEXPacket Execute(TALDABEXSlot slot, TALDABEXPacket ReceivedPacket, int NUR)
        {
            RepDaemon Daemon = RepQuery.Daemon(slot);
            ProgressTraitment Traitment = new ProgressTraitment();
            List<RepJob> Jobs;
            IDbConnection Connection = Daemon.SqlPool.GetConnection(Traitment);
            try
            {
                Jobs = Daemon.OperationsManquantes(Traitment, Connection, RepGestionBase.Replication.Utilities.RepMap.CreateFromString(Daemon, ReceivedPacket.Data.Trim()), Daemon.FiltreDe(Traitment, Connection, NUR));
            }
            finally
            {
                Daemon.SqlPool.Close(Connection);
            }
            foreach (RepJob Job in Jobs)
                slot.SendPacket(TALDABEXPacket.BuildResponse(ReceivedPacket, (int)RepProtocol.Data, Job.ToXml()));
            return Answer(ReceivedPacket, Jobs.Count.ToString());
        }
    }
}
