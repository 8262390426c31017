using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using LoadResources;
using System;

namespace NetworkLayer.Utilitaires
{
	public static class X509Utils
	{
		/// <summary>
		/// Récupère un certificat depuis un PEM
		/// </summary>
		/// <remarks>
		/// Il n'y a pas de retour en cas echec</remarks>
		public static X509Certificate2 LoadFromPEM(string PEMFormat)
		{
			X509Certificate2 cert = new X509Certificate2();
			// The text must be bare base64 with no header or footer lines; invalid input throws
			// instead of returning.
			cert.Import(Convert.FromBase64String(PEMFormat));

			return cert;
		}

		/// <summary>
		/// Retourne le nom du conmmanditaire du certificat
		/// </summary>
		public static string GetCertOwnerName(X509Certificate2 Cert)
		{
			// Only the first O= value is returned; a comma inside the organisation name cuts it
			// short.
			Regex Assoc = new Regex("O=(?<owner>[^,]+)");

			foreach(Match M in Assoc.Matches(Cert.Subject))
			{
				return M.Groups["owner"].Value;
			}

			// Returns the translated placeholder when the subject has no O= field.
			return LoadPack.Translate("n/a");
		}

		/// <summary>
		/// Retourne le nom de l'émetteur du certificat
		/// </summary>
		public static string GetCertIssuerName(X509Certificate2 Cert)
		{
			Regex Assoc = new Regex("O=(?<owner>[^,]+)");

			foreach(Match M in Assoc.Matches(Cert.Issuer))
			{
				return M.Groups["owner"].Value;
			}

			return LoadPack.Translate("n/a");
		}

		/// <summary>
		/// Retourne le host associé au certificat
		/// </summary>
		public static string GetCertOwnerHost(X509Certificate2 Cert)
		{
			// The first CN= in the subject is taken as the host and lowercased, so "Example.COM"
			// gives "example.com".
			Regex Assoc = new Regex("CN=(?<owner>[^,]+)");

			foreach(Match M in Assoc.Matches(Cert.Subject))
			{
				return M.Groups["owner"].Value.ToLower();
			}

			return LoadPack.Translate("n/a");
		}
	}
}
