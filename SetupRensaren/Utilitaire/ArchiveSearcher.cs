using System;
using System.IO;
using System.Windows.Forms;

namespace SetupRensaren.Utilitaire
{
    /// <summary>
    /// Recherche de l'archive du produit livrée à côté du programme d'installation
    /// </summary>
    public static class ArchiveSearcher
    {
        /// <summary>
        /// Nom du fichier de l'archive (ProductName*.zip) du répertoire du programme d'installation ;
        /// la plus récente s'il y en a plusieurs
        /// </summary>
        public static string LookForArchive()
        {
            string SetupDir = Path.GetDirectoryName(Application.ExecutablePath);
            string Found = null;
            DateTime FoundDate = DateTime.MinValue;
            foreach (string File in Directory.GetFiles(SetupDir, Application.ProductName + "*.zip"))
            {
                DateTime Date = System.IO.File.GetLastWriteTime(File);
                if (Found == null || Date > FoundDate)
                {
                    Found = File;
                    FoundDate = Date;
                }
            }
            // Sans archive à côté du setup, les composants qui la déploient échouent à l'installation
            // sur ce nom, les étapes de l'assistant et celles qui n'en ont pas besoin restent possibles.
            if (Found == null)
                return Application.ProductName + ".zip";
            return Path.GetFileName(Found);
        }
    }
}
