using System;
using System.IO;
using NetworkLayer.Utilitaires;

namespace RepClient.Utilitaires
{
    /// <summary>
    /// Décompresse un fichier qui contient plusieurs fichiers (MisaTia decompress=). Le seul
    /// format multi-fichiers du produit est l'archive zip de TALDABEXZipSecurizedArchive : c'est
    /// celui qui est lu ici.
    /// </summary>
    public static class MultiFileStreamUnpacker
    {
        /// <summary>
        /// Extrait tous les fichiers de SourceFile dans DestinationDir ("" = dossier courant).
        /// </summary>
        public static void DecompressMultiFileStreamFile(string SourceFile, string DestinationDir)
        {
            if (DestinationDir == null || DestinationDir == "")
                DestinationDir = Directory.GetCurrentDirectory();

            using (FileStream Source = File.OpenRead(SourceFile))
            using (ZipSecurizedArchiveReader Archive = new ZipSecurizedArchiveReader(Source))
            {
                Archive.ExpandTo(DestinationDir);
            }
        }
    }
}
