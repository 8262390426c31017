/*
 * Counter read from files: VaChercher gathers files matching NameFiles from an FTP server or a
 * local folder into a fresh temporary folder. It can zip them into a daily archive, expands any
 * zip among them, then opens each file matching TypeFichier into _File and calls Lecture for it.
 * The names recorded at retrieval drive archiving, extraction and the optional deletion at the
 * source. The temporary folder is removed once the run reaches its end. Subclasses implement
 * Lecture by reading _File, which is open only during that call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace melnoZo
{
    using NetworkLayer.Utilitaires;
    

    using RepGestionBase.Replication;
    using RepGestionBase.Utilitaire;

    using LoadResources;

    using GestionCompter;

    using DalvaFen;

    public abstract class ACompterFichier : ACompter
    {
        #region Donnees membres

        /// <summary>
        /// Assigned to the current input file just before each Lecture call and closed right after
        /// it.
        /// </summary>
        protected StreamReader _File;

        #endregion

        #region Constructeur

        public ACompterFichier(OptionCompter OptionCompter, TemplateObjet.ProgressTraitment ProgressTraitment, RepGestionBase.RepEnvironment RepEnvironment, IDbConnection SqlConnection)
            : base(OptionCompter, ProgressTraitment, RepEnvironment, SqlConnection)
        {

        }

        #endregion

        #region Methodes Public

        public void AddLog(string Info, TypeLogApplicatif TypeLogApplicatif)
        {
        }

        #endregion


        #region Compteurpassage - Vue d'ensemble
        protected override void VaChercher()
        {


            try
            {
                // Used as a set of retrieved file names with unused values; FTP names are kept as
                // listed, local names are lowercased, and a name matched by several filters is
                // recorded once.
                Dictionary<string, string> ldicosups = new Dictionary<string, string>();
                //--                                                            ------//
                //-- Travail dans un fichier temporaire ------------------------------------//
                //--                                                            ------//

                string lchemindetravail = _RepEnvironment.Daemon.GetNewTmpFilename();

                // The work path comes from a new temporary file name; if a folder already exists
                // there, its files are wiped and the folder recreated, so the run starts empty.
                DirectoryInfo ldir = null;

                if (Directory.Exists(lchemindetravail))
                {
                    ldir = new DirectoryInfo(lchemindetravail);

                    #region Message

                    Message(LoadResources.LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", lchemindetravail));
                    #endregion

                    // DeleteDossier also removes the folder itself, so it is created again for the
                    // CopyTo calls further on.
                    DeleteDossier(lchemindetravail);
                    ldir = Directory.CreateDirectory(lchemindetravail);

                }
                else
                {
                    ldir = Directory.CreateDirectory(lchemindetravail);
                    #region Message

                    Message(LoadResources.LoadPack.StringFormat("Création du dossier {0}", lchemindetravail));
                    #endregion
                }



                //--                                                            ------//
                //-- WEB or DISQUE ------------------------------------//
                //--                                                            ------//

                if (_OptionCompter.URL.Host != "")
                {
                    //-- WEB                                                       ------//
                    //--                                                            ------//

                    #region URL

                    FtpClient ClientWeb = new FtpClient(_RepEnvironment.Daemon.Config.Proxy);

                    ClientWeb.URL = _OptionCompter.URL;

                    ClientWeb.Login(_ProgressTraitment);

                    try
                    {
                        // NameFiles holds several wildcard filters separated by ';', e.g.
                        // "*.csv;data?.txt".
                        string[] filtres = _OptionCompter.NameFiles.Split(';');
                        string[] listefichiers = ClientWeb.GetFileList(_ProgressTraitment);



                        foreach (string filtre in filtres)
                        {
                            string filtrefinal = filtre;

                            // Each filter becomes an anchored regex: "data?.txt" turns into
                            // "^data(.).txt$", and "*" becomes "(.*)"; other characters pass to
                            // the regex unchanged.
                            filtrefinal = "^" + filtrefinal + "$";

                            filtrefinal = filtrefinal.Replace("?", "(.)");
                            filtrefinal = filtrefinal.Replace("*", "(.*)");

                            // Here the regex is matched case-sensitively against the FTP names,
                            // unlike the local branch, which lowercases both sides.
                            Regex regex = new Regex(filtrefinal);

                            foreach (string fichier in listefichiers)
                            {
                                if (regex.IsMatch(fichier))
                                {
                                    // A name is downloaded once, and only if its target path
                                    // resolves inside the work folder, so a listed name that
                                    // climbs out with ".." is skipped.
                                    if (!ldicosups.ContainsKey(fichier) && EstDansDossier(lchemindetravail, lchemindetravail + System.IO.Path.DirectorySeparatorChar + fichier))
                                    {
                                        ldicosups.Add(fichier, "");

                                        #region Message

                                        Message(LoadResources.LoadPack.StringFormat("Téléchargement du fichier : {0}", fichier));
                                        #endregion

                                        ClientWeb.Download(_ProgressTraitment, fichier, lchemindetravail + System.IO.Path.DirectorySeparatorChar + fichier);
                                    }
                                }
                            }

                        }
                    }
                    finally
                    {
                        // The FTP session is closed even if listing or a download fails.
                        ClientWeb.Close();
                    }
                    #endregion
                }
                else
                {
                    #region file

                    // Slashes become the platform separator and trailing separators are dropped;
                    // this changes the option object itself, and the deletion step below applies
                    // the same change again.
                    _OptionCompter.URL.Path = _OptionCompter.URL.Path.Replace('/', System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.DirectorySeparatorChar);


                    string[] filtres = _OptionCompter.NameFiles.Split(';');
                    // Only the top level of the source folder is listed.
                    FileInfo[] Files = new DirectoryInfo(_OptionCompter.URL.Path).GetFiles();

                    foreach (string filtre in filtres)
                    {
                        string filtrefinal = filtre.ToLower();

                        filtrefinal = "^" + filtrefinal + "$";

                        filtrefinal = filtrefinal.Replace("?", "(.)");
                        filtrefinal = filtrefinal.Replace("*", "(.*)");

                        Regex regex = new Regex(filtrefinal);

                        foreach (FileInfo fi in Files)
                        {
                            if (regex.IsMatch(fi.Name.ToLower()))
                            {
                                if (!ldicosups.ContainsKey(fi.Name.ToLower()))
                                {
                                    ldicosups.Add(fi.Name.ToLower(), "");

                                    #region Message

                                    Message(LoadResources.LoadPack.StringFormat("Copie du fichier : {0}", fi));

                                    #endregion

                                    // The copy is stored under its lowercased name and overwrites
                                    // any same-named file already in the work folder.
                                    fi.CopyTo(lchemindetravail + System.IO.Path.DirectorySeparatorChar + fi.Name.ToLower(), true);
                                }
                            }

                        }
                    }

                    #endregion

                }



                //--                                                            ------//
                //-- Gestion de l'archivage ------------------------------------//
                //--                                                            ------//
                if (_OptionCompter.Archive)
                {
                    #region Archive

                    // With no CheminArchive set, archives go to the local application data folder
                    // under "Archive-" followed by the licence name.
                    string cheminarchive = "";

                    //-- Vérification path mise en archive           ------//

                    if (_OptionCompter.CheminArchive != "")
                        cheminarchive = _OptionCompter.CheminArchive.Replace('/', System.IO.Path.DirectorySeparatorChar);
                    else
                        cheminarchive = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                        + System.IO.Path.DirectorySeparatorChar
                                        + "Archive-" + _RepEnvironment.Daemon.Licence.Name;

                    if (!Directory.Exists(cheminarchive))
                    {
                        DirectoryInfo ldirarchive = Directory.CreateDirectory(cheminarchive);
                        #region Message

                        Message(LoadResources.LoadPack.StringFormat("Création du dossier {0}", cheminarchive));

                        #endregion
                    }

                    //-- choix du nom du fichier--                      ------//
                    string filearchive = cheminarchive +
                                            System.IO.Path.DirectorySeparatorChar +
                                            LoadResources.LoadPack.StringFormat("Archive-{0:d}.zip", DateTime.Now).Replace('/', '.').Replace(':', '.');
                    #region Message

                    Message(LoadResources.LoadPack.StringFormat("Création de l'archive : {0}", filearchive));

                    #endregion

                    // The archive name is built from today's short date with '/' and ':' replaced
                    // by '.', giving one name per day; FileMode.Create overwrites an earlier
                    // archive from the same day.
                    using (FileStream zipfile = new FileStream(filearchive, FileMode.Create))
                    {

                        ZipSecurizedArchive archive = new ZipSecurizedArchive(zipfile);
                        archive.Password = null;
                        try
                        {
                            foreach (string filearc in ldicosups.Keys)
                            {
                                // Each retrieved file is read from its lowercased path in the work
                                // folder and stored in the archive under its recorded name.
                                archive.AddFile(lchemindetravail + System.IO.Path.DirectorySeparatorChar + filearc.ToLower(), filearc);
                            }

                        }
                        finally
                        {
                            // The archive is finished before the using block disposes the file
                            // stream.
                            archive.Close();
                        }
                    }
                    #endregion

                }




                //--                                                            ------//
                //-- Extraction                                                 ------//
                //--                                                            ------//

                #region fichier doit etre recupéré  localement même WEB
                foreach (string filetransfert in ldicosups.Keys)
                {

                    //-- version zip                                                ------//
                    //--                                                            ------//

                    if (filetransfert.ToUpper().IndexOf(".ZIP") >= 0)
                    {
                        #region ZIP
                        // Any retrieved name containing ".zip" in any case, anywhere in the name,
                        // is treated as an archive; "data.zip.bak" qualifies.
                        FileInfo zipfile = new FileInfo(lchemindetravail + System.IO.Path.DirectorySeparatorChar + filetransfert);

                        #region Message

                        Message(LoadResources.LoadPack.StringFormat("Extraction de {0}", filetransfert));

                        #endregion

                        using (FileStream archive = new FileStream(lchemindetravail + System.IO.Path.DirectorySeparatorChar + filetransfert.ToLower(), FileMode.Open))
                        {
                            ZipSecurizedArchiveReader reader = new ZipSecurizedArchiveReader(archive);
                            reader.SansDossier = true;
                            reader.Password = null;
                            try
                            {
                                // Contents are expanded straight into the work folder, where the
                                // scan below finds them.
                                reader.ExpandTo(lchemindetravail);
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }

                        // The zip itself is deleted, so only its contents are scanned.
                        zipfile.Delete();
                        #endregion
                    }
                }
                #endregion



                //--                                                            ------//
                //-- Travail dans le dossier ------------------------------------//
                //--                                                            ------//

                FileSystemInfo[] ficstoscannes = ldir.GetFileSystemInfos();

                #region fichier doit etre en local

                // An empty TypeFichier means every file, and the option object keeps "*"
                // afterwards.
                if (_OptionCompter.TypeFichier == "") _OptionCompter.TypeFichier = "*";

                // The same wildcard conversion as at retrieval, applied to lowercased names, so
                // matching here ignores case.
                string filtrefinalscan = _OptionCompter.TypeFichier.ToLower();

                filtrefinalscan = "^" + filtrefinalscan + "$";

                filtrefinalscan = filtrefinalscan.Replace("?", "(.)");
                filtrefinalscan = filtrefinalscan.Replace("*", "(.*)");

                Regex regexscan = new Regex(filtrefinalscan);

                foreach (FileSystemInfo f in ficstoscannes)
                {
                    // Subfolders of the work folder are not read.
                    if ((f.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        continue;
                    }
                    if (regexscan.IsMatch(f.Name.ToLower()))
                    {
                        // Files are decoded as ASCII, so Encoding.ASCII turns any byte above 127
                        // into '?'.
                        _File = new StreamReader(f.FullName, System.Text.Encoding.ASCII);
                        try
                        {
                            // Lecture reads from _File, which holds this file only for the
                            // duration of the call.
                            Lecture();
                        }
                        finally
                        {
                            _File.Close();
                        }
                    }
                }
                #endregion


                #region DELETESERVEUR

                // Removal at the source happens only after every file has been read, and only for
                // names recorded in ldicosups; contents extracted from zips are not among them.
                if (_OptionCompter.DeleteServeur)
                {
                    //-- WEB                                                       ------//
                    //--                                                            ------//

                    if (_OptionCompter.URL.Host != "")
                    {
                        // A new session is opened because the download session was closed above.
                        FtpClient ClientWeb = new FtpClient(_RepEnvironment.Daemon.Config.Proxy);
                        ClientWeb.URL = _OptionCompter.URL;

                        ClientWeb.Login(_ProgressTraitment);

                        try
                        {
                            foreach (String filetransfert in ldicosups.Keys)
                            {
                                ClientWeb.DeleteRemoteFile(_ProgressTraitment, filetransfert);
                            }
                        }
                        finally
                        {
                            ClientWeb.Close();
                        }

                    }
                    else
                    {
                        // Same path normalization as at retrieval; the file names are then
                        // appended to this folder.
                        _OptionCompter.URL.Path = _OptionCompter.URL.Path.Replace('/', System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                        foreach (string file in ldicosups.Keys)
                        {
                            //-- on détruit aussi les fichiers ------//
                            string filetransfert = _OptionCompter.URL.Path + System.IO.Path.DirectorySeparatorChar + file;

                            File.Delete(filetransfert);
                        }

                    }
                }
                #endregion

                //-- vidage répertoire                                ------//
                //--                                                            ------//
                DeleteDossier(ldir);

            }
            finally
            {

            }


        }

        /// <summary>
        /// Returns true only when chemin, once made absolute, lies under dossier, ignoring case;
        /// appending a separator to the base keeps "C:\tmp\ab\x" from counting as inside
        /// "C:\tmp\a".
        /// </summary>
        private static bool EstDansDossier(string dossier, string chemin)
        {
            string basecomplete = Path.GetFullPath(dossier).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(chemin).StartsWith(basecomplete, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Overload for a path string that builds a DirectoryInfo and delegates to the overload
        /// below.
        /// </summary>
        private void DeleteDossier(String chemindetravail)
        {

            DirectoryInfo ldir = new DirectoryInfo(chemindetravail);
            DeleteDossier(ldir);

        }

        /// <summary>
        /// Deletes the top-level files and then the folder; DirectoryInfo.Delete() with no argument
        /// throws if a subfolder is still present, so any subfolder makes this step fail.
        /// </summary>
        private void DeleteDossier(DirectoryInfo directory)
        {

            FileInfo[] ficstoscannes = directory.GetFiles();
            foreach (FileInfo file in ficstoscannes) file.Delete();

            directory.Delete();
        }

        #endregion

    }
}
