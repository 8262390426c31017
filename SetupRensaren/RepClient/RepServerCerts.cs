using System.Security.Cryptography.X509Certificates;

using RepClient.RepMessaging;
using TemplateObjet;
using SetupRensaren.Utilitaire;

namespace RepClient {
	/// <summary>
	/// Cette classe agrège l'ensemble des certificats acceptés par des serveurs lors de communication. Utilisé pour la 
	/// création des serveurs de réplications, pour accepter au préalable certains certificats utilisés de façon sur pour 
	/// signer les communications.
	/// </summary>
	public class RepServerCerts : SerializableXml<RepServerCerts>{
		#region Variables
		public string[] Certificates = new string[] { };
		#endregion Variables
	
		#region Private Methods

		/// <summary>
		/// Retourne le certificat sous forme texte
		/// </summary>
		/// <param name="Certificate">Le certificat à convertir</param>
		/// <returns>Le certificat en base64</returns>
		private string GetCertificatTxt(X509Certificate2 Certificate) {
			// Affichage du certificat en Base-64
			return System.Convert.ToBase64String(Certificate.RawData);
		}
		#endregion Private Methods

		#region Methodes
		/// <summary>
		/// Retourne si le certificat est déjà dans la liste des certificats acceptés.
		/// </summary>
		/// <param name="Certificate">Le certificat à tester</param>
		/// <returns>True, le certificat est dans la liste</returns>
		public bool Contains(X509Certificate2 Certificate) {
			string CertificatePtr = GetCertificatTxt(Certificate);
			foreach (string c in Certificates)
				if (c == CertificatePtr)
					return true;
			return false;
		}

		/// <summary>
		/// Ajoute un certificat à la liste des certificats acceptés
		/// </summary>
		/// <param name="Certificate">Le certificat à accepter</param>
		public void Add(X509Certificate2 Certificate) {
			string[] ListCertificates = new string[Certificates.Length + 1];
			int Offset = 0;
			foreach (string c in Certificates)
				ListCertificates[Offset++] = c;
			ListCertificates[Offset] = GetCertificatTxt(Certificate);
			Certificates = ListCertificates;
		}
		#endregion Methodes
	}
}
