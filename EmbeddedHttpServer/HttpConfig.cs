using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Configuration du serveur http, enregistrable en XML (elle fait partie de la configuration du service web).
	/// </summary>
	public class HttpConfig
	{
		/// <summary>
		/// Port d'écoute HTTP
		/// </summary>
		public int Port = 8080;
		/// <summary>
		/// Port d'écoute HTTPS
		/// </summary>
		public int PortSSL = 8443;
		/// <summary>
		/// Adresses d'écoute, "0.0.0.0" pour toutes les adresses IPv4
		/// </summary>
		public string[] BindTo = new string[] { "0.0.0.0" };
		/// <summary>
		/// Nombre de requêtes traitées en même temps (une connexion occupe un slot tant qu'elle est ouverte)
		/// </summary>
		public int MaxConcurrentRequests = 32;
		/// <summary>
		/// Délai en secondes pendant lequel une connexion inactive reste ouverte en attente d'une autre requête
		/// </summary>
		public int KeepAliveTimeout = 15;
		/// <summary>
		/// Répertoire des fichiers temporaires, celui du système si vide
		/// </summary>
		public string TmpPathDir = null;
		/// <summary>
		/// Certificat (PKCS#12) présenté sur le port HTTPS ; sans certificat les connexions HTTPS sont refusées
		/// </summary>
		public string CertificateFile = null;
		/// <summary>
		/// Mot de passe du certificat
		/// </summary>
		public string CertificatePassword = null;

		/// <summary>
		/// Adresses d'écoute lues depuis BindTo
		/// </summary>
		[XmlIgnore]
		public IPAddress[] BindAddresses
		{
			get
			{
				string[] bindTo = BindTo ?? new string[0];
				IPAddress[] addresses = new IPAddress[bindTo.Length];
				for (int index = 0; index < bindTo.Length; index++)
					addresses[index] = IPAddress.Parse(bindTo[index].Trim());
				return addresses;
			}
		}

		/// <summary>
		/// Retourne le répertoire où sont créés les fichiers temporaires du serveur
		/// </summary>
		public string GetTmpPathDir()
		{
			string dir = TmpPathDir;
			if (string.IsNullOrEmpty(dir))
				return Path.GetTempPath();
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
