using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Outils communs de l'assistant d'installation (textes, images, certificats, services, fichiers)
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Nom du service windows de réplication
        /// </summary>
        private const string RepServiceName = "Service de réplication Rensaren";

        #region Textes
        public static string Translate(string Text)
        {
            return LoadResources.LoadPack.Translate(Text);
        }

        public static string StringFormat(string Format, params object[] Args)
        {
            return String.Format(Translate(Format), Args);
        }

        /// <summary>
        /// Remplace dans le texte du contrôle les balises du produit ([ProductName], [ProductRelease], [PublisherName])
        /// </summary>
        public static void ReplaceTags(Control Ctrl)
        {
            ReplaceTags(Ctrl, null);
        }

        /// <summary>
        /// Remplace dans le texte du contrôle les balises du produit puis celles données
        /// </summary>
        public static void ReplaceTags(Control Ctrl, Dictionary<string, string> Tags)
        {
            string Text = Translate(Ctrl.Text)
                .Replace("[ProductName]", Application.ProductName)
                .Replace("[ProductRelease]", Application.ProductVersion)
                .Replace("[PublisherName]", Application.CompanyName);
            if (Tags != null)
                foreach (KeyValuePair<string, string> Tag in Tags)
                    Text = Text.Replace(Tag.Key, Tag.Value);
            Ctrl.Text = Text;
        }

        /// <summary>
        /// Nom utilisable comme identifiant SQL ou nom de fichier : tout caractère hors lettres,
        /// chiffres et '_' devient '_'
        /// </summary>
        public static string SecureString(string Text)
        {
            StringBuilder Result = new StringBuilder(Text.Length);
            foreach (char c in Text)
                Result.Append((c < 128 && Char.IsLetterOrDigit(c)) || c == '_' ? c : '_');
            return Result.ToString();
        }

        /// <summary>
        /// Mot de passe aléatoire de lettres et de chiffres
        /// </summary>
        public static string CreatePassword(int Length)
        {
            const string Chars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            byte[] Random = new byte[Length];
            using (RNGCryptoServiceProvider Rng = new RNGCryptoServiceProvider())
                Rng.GetBytes(Random);
            StringBuilder Result = new StringBuilder(Length);
            foreach (byte b in Random)
                Result.Append(Chars[b % Chars.Length]);
            return Result.ToString();
        }

        public static string Base64Encode(string Text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Text));
        }

        /// <summary>
        /// Décode une adresse "hôte[:port]" ; sans port, le port reste à 0
        /// </summary>
        public static void DecodeURL(string URL, out string Host, out int Port)
        {
            Port = 0;
            int Pos = URL.LastIndexOf(':');
            if (Pos < 0)
            {
                Host = URL;
                return;
            }
            Host = URL.Substring(0, Pos);
            if (!Int32.TryParse(URL.Substring(Pos + 1), out Port))
                throw new FormatException(StringFormat("Port invalide dans l'adresse «{0}»", URL));
        }
        #endregion

        #region Ressources
        public static Image GetImage(string Name)
        {
            return LoadResources.LoadPack.GetImage(Name);
        }

        public static Icon GetIcon(string Name)
        {
            return LoadResources.LoadPack.Icons(Name);
        }
        #endregion

        #region Certificats
        /// <summary>
        /// Lit un certificat PKCS#12 avec sa clé privée
        /// </summary>
        public static X509Certificate2 GetCertificate(string Filename, string Password)
        {
            return new X509Certificate2(Filename, Password, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
        }

        public static string GetCertOwnerName(X509Certificate2 Certificate)
        {
            return Certificate.GetNameInfo(X509NameType.SimpleName, false);
        }

        public static string GetCertIssuerName(X509Certificate2 Certificate)
        {
            return Certificate.GetNameInfo(X509NameType.SimpleName, true);
        }

        /// <summary>
        /// CN du titulaire ; ForFileName le rend utilisable dans un nom de fichier ou de répertoire
        /// </summary>
        public static string GetCertCNName(X509Certificate2 Certificate, bool ForFileName)
        {
            string CN = GetCertOwnerName(Certificate);
            return ForFileName ? SecureString(CN) : CN;
        }
        #endregion

        #region Système
        public static bool Is64BitsOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Lance une commande système (cmd /c) et attend sa fin
        /// </summary>
        public static void ExexcuteCmdAsRoot(string Command)
        {
            ProcessStartInfo PSI = new ProcessStartInfo("cmd.exe", "/c " + Command);
            PSI.UseShellExecute = false;
            PSI.CreateNoWindow = true;
            using (Process Cmd = Process.Start(PSI))
                Cmd.WaitForExit();
        }

        /// <summary>
        /// Arrête le service de réplication et attend son arrêt
        /// </summary>
        public static void StopService(Traitment Source)
        {
            using (ServiceController Service = new ServiceController(RepServiceName))
            {
                if (Service.Status == ServiceControllerStatus.Stopped)
                    return;
                Service.Stop();
                while (Service.Status != ServiceControllerStatus.Stopped)
                {
                    if (Source != null)
                        Source.CancelCheck();
                    System.Threading.Thread.Sleep(500);
                    Service.Refresh();
                }
            }
        }

        /// <summary>
        /// Démarre le service de réplication
        /// </summary>
        public static void StartService()
        {
            using (ServiceController Service = new ServiceController(RepServiceName))
            {
                if (Service.Status != ServiceControllerStatus.Running)
                    Service.Start();
            }
        }

        /// <summary>
        /// Supprime le service de réplication des services windows (hors Windows, aucun n'est inscrit)
        /// </summary>
        public static void UninstallService()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return;
            ExexcuteCmdAsRoot("sc delete \"" + RepServiceName + "\"");
        }
        #endregion

        #region Fichiers
        /// <summary>
        /// Cherche un fichier dans un répertoire et ses sous-répertoires
        /// </summary>
        /// <returns>Le répertoire qui contient le fichier, ou "" s'il n'est pas trouvé</returns>
        public static string LookForFile(Traitment Source, string Directory, string Filename)
        {
            if (!System.IO.Directory.Exists(Directory))
                return "";
            if (File.Exists(Path.Combine(Directory, Filename)))
                return Directory;
            string[] SubDirectories;
            try
            {
                SubDirectories = System.IO.Directory.GetDirectories(Directory);
            }
            catch (UnauthorizedAccessException)
            {
                return "";
            }
            foreach (string SubDirectory in SubDirectories)
            {
                if (Source != null)
                    Source.CancelCheck();
                string Found = LookForFile(Source, SubDirectory, Filename);
                if (Found != "")
                    return Found;
            }
            return "";
        }

        /// <summary>
        /// Décompresse une archive zip dans le répertoire donné (FileFilter null : tous les fichiers)
        /// </summary>
        public static void Unzip(Traitment Source, string ZipFile, string Destination, string FileFilter)
        {
            ICSharpCode.SharpZipLib.Zip.FastZip Zip = new ICSharpCode.SharpZipLib.Zip.FastZip();
            Zip.CreateEmptyDirectories = true;
            Zip.ExtractZip(ZipFile, Destination, FileFilter);
            if (Source != null)
                Source.CancelCheck();
        }
        #endregion
    }
}
