using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;

using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace RepClient
{
    /// <summary>
    /// Configuration d'un service de réplication : une entrée &lt;RepConfig&gt; de repdconf.xml
    /// (écoute, bases PostgreSQL lecture-écriture et lecture seule, licence, dossiers, service parent).
    /// </summary>
    [Serializable]
    public class RepConfig : SerializableXml<RepConfig>
    {
        /// <summary>Nom de la machine annoncé aux clients</summary>
        public string HostName = System.Environment.MachineName;

        /// <summary>Adresses d'écoute séparées par des virgules ; vide : toutes les adresses de la machine</summary>
        public string ListenAddress = "";

        /// <summary>Port TCP d'écoute du service</summary>
        public short ListenPort = 3000;

        /// <summary>Service maître (TLR) : il n'a pas de service parent</summary>
        public bool IsMasterRep = true;

        /// <summary>Service parent auquel se relie un relais</summary>
        public VNWURL FallBackMasterRep = null;

        /// <summary>Certificat (PEM) de l'autorité du service</summary>
        public string AutorityPEMFile = "";

        /// <summary>Mot de passe du certificat P12 du service</summary>
        public string P12Password = "";

        /// <summary>Dossier des utilitaires de sauvegarde de la base (pg_dump, psql...)</summary>
        public string BddSaveUtilities = "";

        /// <summary>Ouvre le port d'écoute sur le routeur (UPNP)</summary>
        public bool OpenRouterPortWithUPNP = false;

        /// <summary>Dossier de licence.xml et keeper.xml, terminé par le séparateur</summary>
        public string LicencePath = "";

        /// <summary>Base de données, accès lecture-écriture (service)</summary>
        public VNWURL SQLServerURL = new VNWURL();

        /// <summary>Base de données, accès lecture seule (donné aux clients connectés)</summary>
        public VNWURL SQLServerROURL = new VNWURL();

        /// <summary>Dossier des zones de fichiers échangés</summary>
        public string ZonePath = "";

        /// <summary>Dossier des fichiers temporaires</summary>
        public string TmpPath = "";

        /// <summary>Proxy des accès sortants (FTP, HTTP) ; null : accès direct</summary>
        public VNWURL Proxy = null;

        /// <summary>Configuration modifiable à distance (alias, journal, magasin, SMTP...)</summary>
        public RepRemoteConfig RemoteConfiguration = new RepRemoteConfig();

        public override string ToString()
        {
            if (RemoteConfiguration != null && RemoteConfiguration.RepAlias != "")
                return RemoteConfiguration.RepAlias + " (" + HostName + ":" + ListenPort + ")";
            return HostName + ":" + ListenPort;
        }

        /// <summary>
        /// Adresses d'écoute : celles de ListenAddress, sinon la boucle locale et les adresses de la machine
        /// </summary>
        public IPAddress[] GetListenAdresses()
        {
            List<IPAddress> Result = new List<IPAddress>();
            foreach (string Address in (ListenAddress ?? "").Split(','))
            {
                string Clean = Address.Trim();
                if (Clean != "")
                    Result.Add(IPAddress.Parse(Clean));
            }

            if (Result.Count == 0)
            {
                Result.Add(IPAddress.Loopback);
                try
                {
                    foreach (IPAddress Ip in Dns.GetHostAddresses(Dns.GetHostName()))
                        if (!IPAddress.IsLoopback(Ip) && !Result.Contains(Ip) && (Ip.AddressFamily == AddressFamily.InterNetwork || Ip.AddressFamily == AddressFamily.InterNetworkV6))
                            Result.Add(Ip);
                }
                catch (SocketException)
                {
                    // Sans résolution du nom de la machine, seule la boucle locale est écoutée
                }
            }
            return Result.ToArray();
        }
    }

    /// <summary>
    /// Les services de réplication d'une machine : le fichier repdconf.xml
    /// </summary>
    [Serializable]
    public class RepConfigsCollection : SerializableXml<RepConfigsCollection>
    {
        /// <summary>Un service par entrée ; une collection neuve en contient un, par défaut</summary>
        [XmlArrayItem("RepConfig")]
        public RepConfig[] RepServices = new RepConfig[] { new RepConfig() };
    }

    /// <summary>
    /// Configuration d'un service stockée en base (rep_replicateur.repconf) et modifiable à distance
    /// </summary>
    [Serializable]
    public class RepRemoteConfig : SerializableXml<RepRemoteConfig>
    {
        /// <summary>Nom du service affiché aux utilisateurs</summary>
        public string RepAlias = "";

        /// <summary>Niveau de journalisation du service</summary>
        public logger.LogType LogLevel = logger.LogType.Info;

        /// <summary>Magasin du service</summary>
        public string NoMagasin = "";

        /// <summary>Types de travaux de réplication que reçoit le service</summary>
        public DalvaFen.Constantes.JobTypes JobType = DalvaFen.Constantes.JobTypes.None;

        /// <summary>Le service ne reçoit que les données des magasins de son groupe</summary>
        public bool RepFiltreMagasin = false;

        public string SmtpHost = "";
        public int SmtpPort = 25;
        public string SmtpUser = "";
        public string SmtpPassword = "";
        public bool SmtpSSL = false;
    }
}
