using System;
using System.IO;

// Classe déplacée de update/Program.cs (namespace update) : le coeur et update.exe s'en servent tous deux.
namespace IOLicence
{
    public class Md5Hash
    	{
    		/// <summary>
    		/// Calculer une empreinte sur les données passées en paramètres
    		/// </summary>
    		/// <param name="data">Données pour lesquelles il faut calculer une empreinte</param>
    		/// <returns>Empreinte des données</returns>
    		public static byte[] Hash(byte[] data)
    		{
    			System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
    			return Md5.ComputeHash(data);
    		}
    		
    		
    		/// <summary>
    		/// Calculer une empreinte sur les données passées en paramètres
    		/// </summary>
    		/// <param name="data">Données pour lesquelles il faut calculer une empreinte</param>
    		/// <returns>Empreinte des données</returns>
    		public static byte[] Hash(byte[] data, int Length)
    		{
    			System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
    			return Md5.ComputeHash(data,0,Length);
    		}

            /// <summary>
            /// Calculer une empreinte sur un flux de données
            /// </summary>
            /// <param name="Flux">Flux dont on veut calculer l'empreinte</param>
            /// <returns>Empreinte du flux</returns>
            public static byte[] Hash(Stream Flux)
            {
                System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                return Md5.ComputeHash(Flux);
            }


            /// <summary>
            /// Calculer l'empreinte d'un fichier
            /// </summary>
            /// <param name="Filename">Nom du fichier à traiter</param>
            /// <returns>Empreinte du fichier spécifié</returns>
            public static byte[] Hash(string Filename)
            {
                Stream s = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                try
                {
                    System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    return Md5.ComputeHash(s);
                }
                finally
                {
                    s.Close();
                }
            }

            /// <summary>
            /// Formattage d'une empreinte
            /// </summary>
            /// <param name="Hash">Empreinte à formater</param>
            /// <param name="Separated">Indiquer si on veut séparer les bytes par un tiret (Format : AA-BB-CC-DD)</param>
            /// <returns>Valeurs hexadécimales de la signature</returns>
            public static string FormatHash(byte[] Hash, bool Separated)
            {
                string Result;
                if (Separated)
                {
                    Result = "";
                    foreach (byte b in Hash)
                        Result = Result + "-" + String.Format("{0:x2}", b);
                    return Result.Substring(1);
                }
                else
                {
                    Result = "";
                    foreach (byte b in Hash)
                        Result += String.Format("{0:x2}", b);
                    return Result;
                }
            }

            /// <summary>
            /// Calcul empreinte en format Hexa
            /// </summary>
            /// <param name="data">Données pour lesquelles il faut calculer une empreinte</param>
            /// <returns>Empreinte des données en format hexa</returns>
            public static string HexaHash(byte[] data)
            {
                return FormatHash(Hash(data), false);
            }

            /// <summary>
            /// Calcul empreinte en format Hexa
            /// </summary>
            /// <param name="data">Données pour lesquelles il faut calculer une empreinte</param>
            /// <returns>Empreinte des données en format hexa</returns>
            public static string HexaHash(byte[] data, int Len)
            {
                return FormatHash(Hash(data, Len), false);
            }

            /// <summary>
            /// Calcul empreinte en format Hexa
            /// </summary>
            /// <param name="data">Données pour lesquelles il faut calculer une empreinte</param>
            /// <returns>Empreinte des données en format hexa</returns>
            public static string SeparatedHexaHash(byte[] data)
            {
                return FormatHash(Hash(data), true);
            }
    	}
}
