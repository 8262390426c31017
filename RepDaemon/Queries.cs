using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using RepClient.RepMessaging;
using RepGestionBase.Utilitaire.TacheCron;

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
                Infos.NUR = (int)Daemon.Environment.NUR;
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
    /// =200 avec RepConnectedUser en XML, =200 avec le jeton d'origine (rep_token.xml_def) puis
    /// =250 ; =530 si refusé ; =506 sans licence valide (aucune session n'est ouverte).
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
            User.NUR = (int)Daemon.Environment.NUR;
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
}
