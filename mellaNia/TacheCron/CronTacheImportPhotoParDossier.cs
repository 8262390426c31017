/*
 * Imports product photos as a cron task. Files whose names match NameFiles are fetched by FTP or
 * copied from a folder into a working directory, and zip archives there are unpacked. Each file
 * name is parsed with the FormeNom pattern into a model code and up to four level labels, and
 * files sharing those codes form one group. For each group, the matching critmod rows are queried,
 * and each critmod's photo sequence is written through the replication layer when it has none or,
 * with Modifier set, when hashes, sizes or count differ. Every step logs to a LogWriter that is
 * saved in the finally block and attached to the output as an HTML journal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using System.IO;
using System.Text.RegularExpressions;
using NetworkLayer.Utilitaires;
using System.Data;
using System.Xml.Serialization;
using RepGestionSQL;
using RepGestionBase.Replication;
using NetworkLayer;
using System.Drawing;
using System.Drawing.Imaging;
using IOLicence;
using LoadResources;
using RepGestionBase.Utilitaire;
using RepGestionBase;
using GestionBase.ClassWrite;

namespace mellaNia.TacheCron
{
    /// <summary>
    /// Run drives the whole import; the private helpers rely on the fields below, which Run sets
    /// first, so they must not be called before it.
    /// </summary>
    public class TacheCronPhotoParDossier : CronTacheWithArgs<CronArgsPhotoParDossier>
    {
        /// <summary>
        /// Number of the stored log record; it stays empty until _WriteLog's first insert and is
        /// not reset by Run, so a later Run on the same instance updates that record instead of
        /// inserting a new one.
        /// </summary>
        private string _No_LogApplicatif = "";
        private LogWriter _LogWriter = null;
        private IDbConnection _SqlConnection = null;
        private RepEnvironment _RepEnvironment = null;

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            _SqlConnection = SqlConnection;
            _RepEnvironment = Environment;
            // Starts as success; it is switched to error after the log is saved, when the log's
            // NiveauErreur is not Information.
            OutArgs.IsError = false;

            _LogWriter = new LogWriter(LoadPack.StringFormat("Importation automatique des photos"), TypeLogApplicatif.Service);

            try
            {
                Dictionary<string, string> Dic_FileName = new Dictionary<string, string>();
                // The working folder sits under the process's current directory and is named after
                // the licence, so every run reuses it and empties it first.
                string chemindetravail = System.Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar + "TempImport-" + Environment.Daemon.Licence.Name;

                DirectoryInfo DirWork = null;
                if (Directory.Exists(chemindetravail))
                {
                    DirWork = new DirectoryInfo(chemindetravail);
                    _Message(LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", chemindetravail));
                    // Only the folder's content is removed; the folder itself stays and DirWork
                    // points at it.
                    _DeleteDossier(chemindetravail);
                }
                else
                {
                    DirWork = Directory.CreateDirectory(chemindetravail);
                    _Message(LoadPack.StringFormat("Création du dossier {0}", chemindetravail));
                }

                #region Importation des fichiers à partir du répertoire de travail

                #region Importation des fichiers à partir du serveur
                // An empty Host means URL.Path names a folder reached through the file system
                // instead of an FTP server.
                if (_Configuration.URL.Host != "")
                {
                    FtpClient Ftp = new FtpClient(Environment.Daemon.Config.Proxy);
                    Ftp.URL = _Configuration.URL;
                    Ftp.Login(CronTraitment);

                    try
                    {
                        // NameFiles is a ';'-separated list of wildcard patterns, each turned into
                        // an anchored regex: "*.zip" gives "^(.*).zip$" and "img?.jpg" gives
                        // "^img(.).jpg$", where '.' still matches any character.
                        string[] NameFiles = _Configuration.NameFiles.Split(';');
                        string[] FileList = Ftp.GetFileList(CronTraitment);
                        foreach (string filenameExp in NameFiles)
                        {
                            string NameExp = filenameExp;
                            
                            string regexpFile = "^" + NameExp + "$";
                            if ((regexpFile.Replace("?", "").Length - regexpFile.Length) != 0) regexpFile = regexpFile.Replace("?", "(.)");
                            if((regexpFile.Replace("*", "").Length - regexpFile.Length) != 0) regexpFile = regexpFile.Replace("*", "(.*)");

                            Regex regFile = new Regex(regexpFile);
                            foreach (string filename in FileList)
                            {
                                string nameSt = filename;
                                if (regFile.IsMatch(nameSt))
                                {
                                    // Dic_FileName keeps each name once, so a file matched by two
                                    // patterns is downloaded once; its keys later drive unzipping
                                    // and the deletion on the source.
                                    if (!Dic_FileName.ContainsKey(nameSt))
                                    {
                                        Dic_FileName.Add(nameSt, "");
                                        _Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", nameSt));
                                        Ftp.Download(CronTraitment, nameSt, chemindetravail + System.IO.Path.DirectorySeparatorChar + nameSt);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        Ftp.Close();
                    }
                }
                else
                {
                    // Rewrites the configured path in place with the platform separator and
                    // without a trailing one, so paths built from it get exactly one separator.
                    _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.DirectorySeparatorChar);


                    string[] NameFiles = _Configuration.NameFiles.Split(';');
                    FileInfo[] FileList = new DirectoryInfo(_Configuration.URL.Path).GetFiles();
                    foreach(string filenameExp in NameFiles)
                    {
                        string NameExp = filenameExp;
                        
                        string regexpFile = "^" + NameExp + "$";
                        if ((regexpFile.Replace("?", "").Length - regexpFile.Length) != 0) regexpFile = regexpFile.Replace("?", "(.)");
                        if ((regexpFile.Replace("*", "").Length - regexpFile.Length) != 0) regexpFile = regexpFile.Replace("*", "(.*)");
                        
                        Regex regFile = new Regex(regexpFile);

                        foreach (FileInfo fileName in FileList)
                        {
                            if (regFile.IsMatch(fileName.Name))
                            {
                                if (!Dic_FileName.ContainsKey(fileName.Name))
                                {
                                    Dic_FileName.Add(fileName.Name, "");
                                    _Message(LoadPack.StringFormat("Copie du fichier : {0}", fileName));
                                    // The copy overwrites any file of the same name already in the
                                    // working folder.
                                    fileName.CopyTo(chemindetravail + System.IO.Path.DirectorySeparatorChar + fileName.Name, true);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Décompression des fichiers
                // Any fetched name containing ".zip", in any letter case, is unpacked into the
                // working folder and then deleted, so only the extracted files reach the photo
                // scan below.
                foreach (string name in Dic_FileName.Keys)
                {
                    string nameSt = name;
                    if (nameSt.ToUpper().IndexOf(".ZIP") >= 0)
                    {
                        FileInfo FileCheminDeTravail = new FileInfo(chemindetravail + System.IO.Path.DirectorySeparatorChar + nameSt);
                        _Message(LoadPack.StringFormat("Extraction de {0}", nameSt));
                        FileStream sr = new FileStream(chemindetravail + System.IO.Path.DirectorySeparatorChar + nameSt, FileMode.Open);
                        try
                        {
                            ZipSecurizedArchiveReader zipReader = new ZipSecurizedArchiveReader(sr);
                            zipReader.SansDossier = true; //On met le flag à true car on extrait une seule fois. Pas de recursion de dossier
                            zipReader.Password = null;
                            try
                            {
                                zipReader.ExpandTo(chemindetravail);
                            }
                            finally
                            {
                                zipReader.Close();
                            }
                        }
                        finally
                        {
                            sr.Close();
                        }
                        FileCheminDeTravail.Delete();
                    }
                }

                #endregion

                #region Dictionnaire des photos

                // FormeNom is the pattern for photo names, e.g. "<modele>-<niveau2>.jpg" gives
                // ^(?<modelerensaren>[\w\s]+)-(?<niveau2rensaren>[\w\s]*).jpg$.
                string regexpSt = "^" + _Configuration.FormeNom.Replace('/', '\\') + "$";

                // Wildcards are converted only when the pattern has no "rensaren" text, which means
                // a FormeNom already written as a regex with named groups is left as is.
                if (!Regex.IsMatch(regexpSt, "rensaren", RegexOptions.IgnoreCase))
                {
                    regexpSt = regexpSt.Replace("?", "(.)");
                    regexpSt = regexpSt.Replace("*", "(.*)");
                }

                // The model group needs at least one word or space character, while level groups
                // may be empty; both spellings of the model token are accepted in any letter case.
                regexpSt = Regex.Replace(regexpSt, "<modele>", @"(?<modelerensaren>[\w\s]+)", RegexOptions.IgnoreCase);
                regexpSt = Regex.Replace(regexpSt, "<modèle>", @"(?<modelerensaren>[\w\s]+)", RegexOptions.IgnoreCase);
                regexpSt = Regex.Replace(regexpSt, "<niveau1>", @"(?<niveau1rensaren>[\w\s]*)", RegexOptions.IgnoreCase);
                regexpSt = Regex.Replace(regexpSt, "<niveau2>", @"(?<niveau2rensaren>[\w\s]*)", RegexOptions.IgnoreCase);
                regexpSt = Regex.Replace(regexpSt, "<niveau3>", @"(?<niveau3rensaren>[\w\s]*)", RegexOptions.IgnoreCase);
                regexpSt = Regex.Replace(regexpSt, "<niveau4>", @"(?<niveau4rensaren>[\w\s]*)", RegexOptions.IgnoreCase);

                // A level takes part in the SQL filter only when its token was in FormeNom; with
                // the default pattern, only n2.libelle is tested.
                bool FiltreNivaeau1 = Regex.IsMatch(regexpSt, "<niveau1rensaren>", RegexOptions.IgnoreCase);
                bool FiltreNivaeau2 = Regex.IsMatch(regexpSt, "<niveau2rensaren>", RegexOptions.IgnoreCase);
                bool FiltreNivaeau3 = Regex.IsMatch(regexpSt, "<niveau3rensaren>", RegexOptions.IgnoreCase);
                bool FiltreNivaeau4 = Regex.IsMatch(regexpSt, "<niveau4rensaren>", RegexOptions.IgnoreCase);

                Regex reg = new Regex(regexpSt);

                Dictionary<string, _DonnnePhoto> DicDonneePhoto = new Dictionary<string, _DonnnePhoto>();
                // The scan lists the working folder itself, so files extracted from archives are
                // included; subfolders are skipped.
                FileSystemInfo[] dir = DirWork.GetFileSystemInfos();
                foreach (FileSystemInfo inf in dir)
                {
                    #region Extraction des données à partir du Nom de fichier
                    if ((inf.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;

                    // Names are lowercased before matching, so literal text in FormeNom must be
                    // lowercase: ".JPG" in the pattern never matches. With the ^ and $ anchors,
                    // each name yields at most one match.
                    if (reg.IsMatch(inf.Name.ToLower()))
                    {
                        MatchCollection Collection = reg.Matches(inf.Name.ToLower());

                        foreach (Match m in Collection)
                        {
                            GroupCollection groups = m.Groups;

                            string Code_Modele = groups["modelerensaren"].Value.Trim();
                            string Code_Niveau1 = groups["niveau1rensaren"].Value.Trim();
                            string Code_Niveau2 = groups["niveau2rensaren"].Value.Trim();
                            string Code_Niveau3 = groups["niveau3rensaren"].Value.Trim();
                            string Code_Niveau4 = groups["niveau4rensaren"].Value.Trim();

                            // Files giving the same model and levels share one key and one group.
                            // With the default FormeNom, "ABC12-Rouge.jpg" gives model "abc12",
                            // level 2 "rouge" and the key "abc12--rouge--"; groups absent from the
                            // pattern give empty strings.
                            string Key = string.Format("{0}-{1}-{2}-{3}-{4}", Code_Modele, Code_Niveau1, Code_Niveau2, Code_Niveau3, Code_Niveau4);

                            if (!DicDonneePhoto.ContainsKey(Key))
                            {
                                _DonnnePhoto DonnePhoto = new _DonnnePhoto();
                                DonnePhoto.Code_Modele = Code_Modele;
                                DonnePhoto.Niveau1 = Code_Niveau1;
                                DonnePhoto.Niveau2 = Code_Niveau2;
                                DonnePhoto.Niveau3 = Code_Niveau3;
                                DonnePhoto.Niveau4 = Code_Niveau4;

                                DicDonneePhoto.Add(Key, DonnePhoto);
                            }

                            filePhoto FilePhoto = new filePhoto();
                            FilePhoto.FileName = inf.FullName;

                            DicDonneePhoto[Key].Files.Add(FilePhoto);
                        }
                    }
                    else
                    {
                        // A name that does not fit the pattern is only logged as a warning, and
                        // the scan goes on.
                        _LogWriter.Add(LoadPack.StringFormat("Le fichier \"{0}\" ne correspond pas au bon format", inf.Name), Typeligne.Warning);
                        continue;
                    }
                    #endregion
                }

                foreach (_DonnnePhoto DonnePhoto in DicDonneePhoto.Values)
                {
                    #region Extractions des données à partir de la base de données par CritMod
                    
                    StringBuilder SqlText = new StringBuilder();
                    SqlText.Append("SELECT c.no_critmod, c.no_sequencephoto ");
                    SqlText.Append("FROM critmod AS c ");
                    SqlText.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
                    SqlText.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
                    SqlText.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
                    SqlText.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
                    SqlText.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");

                    // Each code is quoted through _SqlLiteral, which doubles single quotes inside
                    // the literal.
                    SqlText.AppendFormat("WHERE m.code_modele = '{0}' ", _SqlLiteral(DonnePhoto.Code_Modele));

                    if(FiltreNivaeau1)
	                    SqlText.AppendFormat("AND n1.libelle = '{0}' ", _SqlLiteral(DonnePhoto.Niveau1));
                    if(FiltreNivaeau2)
	                    SqlText.AppendFormat("AND n2.libelle = '{0}' ", _SqlLiteral(DonnePhoto.Niveau2));
                    if(FiltreNivaeau3)
	                    SqlText.AppendFormat("AND n3.libelle = '{0}' ", _SqlLiteral(DonnePhoto.Niveau3));
                    if(FiltreNivaeau4)
	                    SqlText.AppendFormat("AND n4.libelle = '{0}' ", _SqlLiteral(DonnePhoto.Niveau4));

                    // One query runs per photo group; rows arrive through the DatasTraitment
                    // handler while Execute runs, so list is filled before the count check below.
                    SQLDirectReader SqlReader = new SQLDirectReader(_SqlConnection, SqlText.ToString());
                    List<_Critmod> list = new List<_Critmod>();
                    SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            _Critmod Critmod = new _Critmod();
                            Critmod.No_Critmod = SqlDataResult.DataReader.GetString(0);
                            // A critmod whose sequence column is null keeps No_SequencePhoto
                            // empty.
                            if (!SqlDataResult.DataReader.IsDBNull(1))
                                Critmod.No_SequencePhoto = SqlDataResult.DataReader.GetString(1);
                            list.Add(Critmod);
                        }
                    };

                    SqlReader.Execute(CronTraitment);

                    #endregion

                    // Every critmod matching the model and the filtered levels gets the same set
                    // of files, whatever its values on levels absent from FormeNom.
                    if (list.Count > 0)
                    {
                        #region Calcul des photos par CritMod
                        foreach (_Critmod C in list)
                        {
                            _CalculPhoto(CronTraitment, DonnePhoto.Files, C.No_Critmod, C.No_SequencePhoto);
                        }
                        #endregion
                    }
                    else
                    {
                        // The warning names the photo by the group's first file.
                        _LogWriter.Add(LoadPack.StringFormat("Aucun modèle trouvé pour la photo \"{0}\"", DonnePhoto.Files[0].FileName), Typeligne.Warning);
                    }
                }
                #endregion

                #endregion

                #region Suppression des fichiers du serveur
                // Deletion on the source covers exactly the names in Dic_FileName, zip archives
                // included. It is skipped when an exception reached the catch block before this
                // point.
                if (_Configuration.DeleteServeur)
                {
                    if (_Configuration.URL.Host != "")
                    {
                        FtpClient Ftp = new FtpClient(Environment.Daemon.Config.Proxy);
                        Ftp.URL = _Configuration.URL;
                        Ftp.Login(CronTraitment);

                        try
                        {
                            foreach (string name in Dic_FileName.Keys)
                            {
                                string nameSt = name;
                                Ftp.DeleteRemoteFile(CronTraitment, nameSt);
                            }
                        }
                        finally
                        {
                            Ftp.Close();
                        }
                    }
                    else
                    {
                        _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.DirectorySeparatorChar);

                        foreach (string name in Dic_FileName.Keys)
                        {
                            string nameSt = name;
                            File.Delete(_Configuration.URL.Path + System.IO.Path.DirectorySeparatorChar + nameSt);
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown, so Run returns normally and the failure
                // shows through the log level checked below.
                _WriteException(e);
            }
            finally
            {
                // The log is saved before it is read back for the attachment, so the journal holds
                // this run's lines.
                _WriteLog(CronTraitment);
            }

            if (this._LogWriter.NiveauErreur != Typeligne.Information) OutArgs.IsError = true;

            // The attachment is built by reading the saved log back by its number, rendering it to
            // HTML, passing that through FilterBalise with hyperlinks off and encoding it as
            // UTF-16 (Encoding.Unicode) under the name Journal.html.
            FilterBalise mbf = new FilterBalise(CronTraitment, SqlConnection, Environment.UserParams, Environment.UserRights, "");
            mbf.HyperLiens = false;
            LogWriter LogUpdateData = LogWriter.Read(CronTraitment, SqlConnection, _No_LogApplicatif);
            OutArgs.Attachments.Add(RepGestionBase.Utilitaire.IMessage.MetierMsgAttachement.CreateFromBytes(Encoding.Unicode.GetBytes(mbf.Changement(LogUpdateData.GenerationHtml(Environment.UserParams, true))), "Journal.html"));
        }

        #region private
        /// <summary>
        /// Compares a group's files with the sequence stored for one critmod and sends a new
        /// sequence when needed. It re-encodes every file, sorts the list, and reads the stored
        /// photos in index order. It writes when the critmod has no photos or, with Modifier set,
        /// when they differ. The list is shared by all critmods of the group, so it is loaded and
        /// sorted again on each call.
        /// </summary>
        private void _CalculPhoto(ProgressTraitment Source, List<filePhoto> name_files, string No_CritMod, string No_SequencePhoto)
        {
	        #region Création des photos
	        foreach(filePhoto FilePhoto in name_files)
	        {
                #region Chargement du fichier en mémoire converti les photos si besoin
		        // Each file goes through LoadPack.RetailImg with the DiaporamaInsertPhotoMaxSize
		        // setting, and the result is saved to memory. The hash and size compared later are
		        // those of these saved bytes, not of the file on disk.
		        using (System.Drawing.Image Photo = System.Drawing.Image.FromFile(FilePhoto.FileName))
		        using (System.Drawing.Image PhotoJpg = LoadPack.RetailImg(Photo, Environment.UserParams.Comportement.DiaporamaInsertPhotoMaxSize))
		        using (MemoryStream sr = new MemoryStream())
		        {
			        System.Drawing.Imaging.ImageFormat Img = ImageFormat.Jpeg;
			        // GIF, PNG and icon sources keep their own format; every other source format
			        // is saved as JPEG.
			        if (Photo.RawFormat.Guid == ImageFormat.Gif.Guid
				        || Photo.RawFormat.Guid == ImageFormat.Png.Guid
				        || Photo.RawFormat.Guid == ImageFormat.Icon.Guid)
			        {
				        Img = Photo.RawFormat;
			        }				
			        PhotoJpg.Save( sr, Img);
			        FilePhoto.PhotoBytes = sr.ToArray();

			        // Md5 is the hex MD5 of the saved bytes, the value compared with photo.md5 in
			        // the database.
			        FilePhoto.Md5 = Md5Hash.HexaHash(FilePhoto.PhotoBytes);
		        }
                #endregion
	        }

	        #endregion

            #region Tri des name_files
            // Sorting by name length first keeps numbered files in numeric order: "a-2.jpg" comes
            // before "a-10.jpg", which a plain string comparison would reverse. The sorted order
            // becomes the photo order of the sequence.
            name_files.Sort(new comp());
	        #endregion

            #region Test de modifications
            bool testmodification = false;
            bool existence = false;

            StringBuilder SqlText = new StringBuilder();
            SqlText.Append("SELECT p.md5, p.size, lsp.index ");
            SqlText.Append("FROM sequencephoto AS sp ");
            SqlText.Append("LEFT JOIN listesequencephoto AS lsp ON(lsp.no_sequencephoto = sp.no_sequencephoto) ");
            SqlText.Append("LEFT JOIN photo AS p ON(lsp.no_photo = p.no_photo) ");
            // Only sequence photos out of quarantine are read, ordered by index, so row i is
            // compared with the i-th sorted file.
            SqlText.AppendFormat("WHERE sp.no_sequencephoto IN(SELECT no_sequencephoto FROM critmod WHERE no_critmod = '{0}') AND  sp.quarantaine = 0 AND p.quarantaine = 0 ", _SqlLiteral(No_CritMod));
            SqlText.Append("ORDER BY lsp.index");
            SQLDirectReader SqlReader = new SQLDirectReader(_SqlConnection, SqlText.ToString());
	        SqlReader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
	        {
		        // The sequence counts as changed when a stored photo has no file at its position or
		        // a hash or size differs; a model without photo gets them, replacing asked or not.
		        // Extra new files beyond the stored count are a change too.
		        int i = 0;
		        while (SqlDataResult.DataReader.Read())
		        {
			        Reader.CancelCheck();
			        // Set on the first row, telling a critmod that has stored photos apart from
			        // one that has none.
			        existence = true;

			        string Md5 = SqlDataResult.DataReader.GetString(0);
			        int Size = SqlDataResult.DataReader.GetInt32(1);
			        int Index = SqlDataResult.DataReader.GetInt32(2);

			        if(i >= name_files.Count)
			        {
				        testmodification = true;
				        break;
			        }
			        if(name_files[i].Md5 != Md5 || name_files[i].PhotoBytes.Length != Size)
			        {
				        testmodification = true;
				        break;
			        }
			        i++;
		        }
		        if(i < name_files.Count) testmodification = true;
	        };
	        SqlReader.Execute(Source);
	        #endregion

	        #region Création du message de transfert

	        // A model without stored photo gets them; a stored sequence is rewritten only when changed and Modifier is set.
	        if (!existence || (testmodification && _Configuration.Modifier))
	        {

	        
		        TSequencePhoto SP = new TSequencePhoto();
		        // The new sequence takes the critmod's current sequence number, empty when it had
		        // none. Each file, in sorted order, becomes one entry carrying its MD5, byte size
		        // and Base64 data.
		        SP.No_SequencePhotoQuarantaine = No_SequencePhoto;
	        foreach(filePhoto FilePhoto in name_files)
	        {
		        TListeSequencePhoto LSP = new TListeSequencePhoto();
		        LSP.Photo.MD5 = FilePhoto.Md5;
		        LSP.Photo.Size = FilePhoto.PhotoBytes.Length;
		        LSP.Photo.Data = Convert.ToBase64String(FilePhoto.PhotoBytes);
		        SP.ListeSequencePhotos.Add(LSP);				
	        }
	        Instructions instructions = SP.InstructionWrite();
	        SP.Instruction.Instructions.Add(new InstructionUpdate("critmod", new Field[] { new Field("no_sequencephoto", "") }, No_CritMod));
	        NoReturns NoReturns = _SendToReplicateur(Source, instructions);

	        }
	        #endregion
        }

        /// <summary>
        /// One photo group: the codes parsed from a file name and every file that gave those codes.
        /// </summary>
        private class _DonnnePhoto
        {
	        public string Code_Modele = "";
	        public string Niveau1 = "";
	        public string Niveau2 = "";
	        public string Niveau3 = "";
	        public string Niveau4 = "";
	        public List<filePhoto> Files = new List<filePhoto>();
        }

        /// <summary>
        /// One photo file; PhotoBytes and Md5 stay empty until _CalculPhoto re-encodes it.
        /// </summary>
        private class filePhoto
        {
            public string FileName = "";
            public byte[] PhotoBytes = null;
            public string Md5 = "";
        }

        private class comp : IComparer<filePhoto>
        {
	        /// <summary>
	        /// Names of equal length fall back to string CompareTo, which follows the current
	        /// culture.
	        /// </summary>
	        public int Compare(filePhoto x, filePhoto y)
	        {
		        if (x.FileName.Length == y.FileName.Length)
			        return x.FileName.CompareTo(y.FileName);
		        else if (x.FileName.Length > y.FileName.Length)
			        return 1;
		        else
			        return -1;
	        }
        }

        /// <summary>
        /// One critmod row: its number and its sequence number, which is empty when the column is
        /// null.
        /// </summary>
        private class _Critmod
        {
            public string No_Critmod = "";
            public string No_SequencePhoto = "";
        }

        /// <summary>
        /// Deletes everything inside the folder, depth first: a subfolder is emptied by the
        /// recursive call before inf.Delete removes it, since deleting a folder that still has
        /// content fails.
        /// </summary>
        private void _DeleteDossier(string chemindetravail)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(chemindetravail);
            FileSystemInfo[] infoFiles = dirInfo.GetFileSystemInfos();

            foreach (FileSystemInfo inf in infoFiles)
            {
                if ((inf.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    //Recursif
                    this._DeleteDossier(chemindetravail.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + inf.Name);
                }
                inf.Delete();
            }
        }

        private void _Message(string Msg)
        {
            _LogWriter.Add(Msg, Typeligne.Information);
        }

        /// <summary>
        /// Turns a value into SQL literal text: null gives an empty string and each single quote is
        /// doubled, so l'ete becomes l''ete.
        /// </summary>
        private static string _SqlLiteral(string Value)
        {
            return Value == null ? "" : Value.Replace("'", "''");
        }

        /// <summary>
        /// On the first call, the whole log is inserted, its lines are cleared so they are not sent
        /// again, and the returned internal number is kept. Later calls update the log's Flag and
        /// pass its current lines to InsertLigne for that number.
        /// </summary>
        private void _WriteLog(ProgressTraitment Source)
        {
            NoReturns NoReturns;
            if (_No_LogApplicatif == "")
            {
                NoReturns = _SendToReplicateur(Source, _LogWriter.InstructionsWrite());
                _LogWriter.LigneWriters.Clear();
                _No_LogApplicatif = NoReturns.ReturnNo_Interne("LogApplicatif");
            }
            else
            {
                Instructions instructions = new Instructions();

                InstructionUpdate Update = new InstructionUpdate("LogApplicatif", new Field[] { new Field("Flag", _LogWriter.Flag) }, _No_LogApplicatif);
                instructions.Add(Update);

                _LogWriter.InsertLigne(instructions, _No_LogApplicatif);

                NoReturns = _SendToReplicateur(Source, instructions);
            }
        }

        /// <summary>
        /// Both overloads wrap what they get in a new Operation and run it with the environment and
        /// connection Run saved; _WriteLog reads the new log number from the returned NoReturns.
        /// </summary>
        private NoReturns _SendToReplicateur(ProgressTraitment Source, Instructions Instructions)
        {
            Operation operation = new Operation();
            operation.Instructions.Add(Instructions);
            return operation.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }
        private NoReturns _SendToReplicateur(ProgressTraitment Source, Instruction Instruction)
        {
            Operation operation = new Operation();
            operation.Instructions.Add(Instruction);
            return operation.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }

        /// <summary>
        /// Adds one error line for the exception and one for each inner exception. Newlines become
        /// &lt;br/&gt; and the source and stack trace are set in italics, since the log is rendered
        /// as HTML.
        /// </summary>
        private void _WriteException(Exception e)
        {
            while (e != null)
            {
                this._LogWriter.Add(e.Message.
                    Replace("\n", "<br/>") + "<br/>" +
                    "<br/><i>" + e.Source.Replace("\n", "<br/>") +
                    e.StackTrace.Replace("\n", "<br/>") + "</i>", Typeligne.Erreur);
                e = e.InnerException;
            }
        }

#endregion
    }

    #region class TParam
    /// <summary>
    /// Class Nomd l'extraction des arguments de la tache Cron
    /// </summary>
    public class CronArgsPhotoParDossier : SerializableXml<CronArgsPhotoParDossier>
    {
        /// <summary>
        /// URL has no initializer; Run reads URL.Host before fetching any file, so a configuration
        /// without URL ends in the catch block.
        /// </summary>
        public VNWURL URL;
        /// <summary>
        /// The default "*.*" becomes "^(.*).(.*)$", which any non-empty name matches.
        /// </summary>
        public string NameFiles = "*.*";
        public string FormeNom = "<modele>-<niveau2>.jpg";
        public bool DeleteServeur = false;
        /// <summary>
        /// Lets changed sequences be rewritten; critmods without photos get them either way.
        /// </summary>
        public bool Modifier = false;
    }
    #endregion
}
