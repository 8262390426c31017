using System;
using TemplateObjet;

namespace RepClient.RepMessaging {
	/// <summary>
	/// Cette classe contient l'ensemble des paramètres visible sur des clients distants. Il s'agit de l'ensemble des paramétres non sensibles du Rep-server.
	/// Ces paramètres sont utilisés pour le dialogue Hello/Serverinfo.
	/// </summary>
	[Serializable]
	public class RepServerInfos : SerializableXml<RepServerInfos> {
		#region Public Variables
		public string HostName = null;
		public string AliasName = "";
		public int ListenPort;
		public bool IsSureNetwork = false;
		public bool IsMasterRep = false;
		public string RemoteHostName = null;

		public string CompilationTag = "";
		public string ReleaseTag = "";
		public string NoMagasin = "";
		public string NoReplicateur = "";
		public int NUR = -1;
		public int BaseNUR = -1;

		public string CompressionLayer = "";
		public int ZipPoint = 0;
		public int RemoteNUR = -1;
		public string LicenceString = "";

		public DateTime StartDate = DateTime.Now.ToUniversalTime();

		public string PEMCertificate = "";
		public bool IsolatedMode = false;
		#endregion Public Variables
	}
}
