/*
 * Runs one scheduled import. It collects files whose names match configured wildcard patterns,
 * from an FTP server or from a local folder, into a fresh temporary directory. It can zip the
 * collected originals into a timestamped archive, then expands any collected zip files in place.
 * Each file in the temporary directory goes to the importer of every enabled import type whose
 * pattern matches its name. The fichiers dictionary carries the collected names through archiving,
 * extraction and deletion at the source, while the shared IEReplicateur instance IE holds options
 * and log entries that end up in the HTML journal attached to the output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using IMessage = RepGestionBase.Utilitaire.IMessage;
using logger;
using LoadResources;
using NetworkLayer;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;

using TemplateObjet;

using mellaNia.Utilitaire;

namespace mellaNia.TacheCron
{
    /// <summary>
    /// Scheduled task configured through _Configuration of type CronArgsImportation. Run drives the
    /// whole job, and EstDansDossier and the two DeleteDossier overloads are helpers used by it.
    /// </summary>
    public class TacheCronImportation: CronTacheWithArgs<CronArgsImportation>
    {
        /// <summary>
        /// Any exception between preparing the working folder and removing it is caught and written
        /// to IE's log instead of propagating. Failure is then reported only through
        /// OutArgs.IsError and the attached journal. The journal steps after the finally block are
        /// outside that catch and can still throw.
        /// </summary>
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Starts as success; only the log's error level, checked at the end, turns it into a
            // failure.
            OutArgs.IsError = false;
            // IE is passed to every importer below, so all of them share its options and its log
            // writer.
            IEReplicateur IE = new IEReplicateur(CronTraitment, SqlConnection, Environment, _Configuration.No_Param_Referencier);
            // The log writer is set before any step runs, so messages from folder preparation and
            // file transfers land in the same journal as import messages.
            IE.LogWriter = new LogWriter(LoadPack.StringFormat("Importation automatique"), TypeLogApplicatif.APP_Automatiques);
            // Used as a set of collected names, with values left empty. A name is added once even
            // if several patterns match it. The same keys later drive archiving, zip extraction
            // and deletion at the source.
            Dictionary<string, string> fichiers = new Dictionary<string, string>();
            try
            {
                try
                {

                    // Working folder for this run. Every downloaded, copied or extracted file
                    // lands here, and the import loops scan its whole content.
                    String tmpRep = Environment.Daemon.GetNewTmpFilename();

                    DirectoryInfo tmpDir = null;
                    // An existing folder of that name is emptied and recreated, so leftover files
                    // cannot reach the import loops.
                    if (Directory.Exists(tmpRep))
                    {
                        tmpDir = new DirectoryInfo(tmpRep);
                        IE.Message(LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", tmpRep));
                        DeleteDossier(tmpRep);
                        tmpDir = Directory.CreateDirectory(tmpRep);
                    }
                    else
                    {
                        tmpDir = Directory.CreateDirectory(tmpRep);
                        IE.Message(LoadPack.StringFormat("Création du dossier {0}", tmpRep));
                    }

                    // A non-empty host in the configured URL selects FTP. An empty host means
                    // URL.Path is read as a local folder.
                    if (_Configuration.URL.Host != "")
                    {
                        FtpClient transfert = new FtpClient(Environment.Daemon.Config.Proxy);
                        transfert.URL = _Configuration.URL;

                        transfert.Login(CronTraitment);
                        try
                        {

                            // NameFiles holds one or more wildcard patterns separated by
                            // semicolons, for example art*.csv;cde?.txt.
                            string[] files = _Configuration.NameFiles.Split(';');

                            // The remote listing is fetched once and reused for every pattern.
                            string[] file = transfert.GetFileList(CronTraitment);
                            foreach (string fic in files)
                            {
                                string filename = fic;
                                // Wildcards become regex groups: ? matches one character and * any
                                // run of characters, with anchors at both ends so the whole name
                                // must match. Only these two are translated, so other characters
                                // keep their regex meaning and a dot matches any character.
                                // Example: art*.csv gives ^art(.*).csv$, which matches art_01.csv.
                                // On this FTP branch neither pattern nor names are lower-cased, so
                                // matching is case-sensitive.
                                string rexFileName = "^" + filename + "$";
                                rexFileName = rexFileName.Replace("?", "(.)");
                                rexFileName = rexFileName.Replace("*", "(.*)");
                                Regex matcher = new Regex(rexFileName);
                                foreach (string ficdistant in file)
                                {
                                    string ficdist = ficdistant;
                                    // A remote name is taken only if, joined to tmpRep, it
                                    // resolves to a path inside tmpRep. A name that climbs out
                                    // through relative segments such as .. is skipped, so
                                    // downloads are written only under the working folder.
                                    if (matcher.IsMatch(ficdist) && EstDansDossier(tmpRep, tmpRep + Path.DirectorySeparatorChar + ficdist))
                                    {
                                        // Skips names already collected through an earlier
                                        // pattern, so each file is downloaded once.
                                        if (!fichiers.ContainsKey(ficdist))
                                        {
                                            fichiers.Add(ficdist, "");
                                            IE.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", ficdist));
                                            transfert.Download(CronTraitment, ficdist, tmpRep + Path.DirectorySeparatorChar + ficdist);
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Closes the connection even when listing or a download throws; the
                            // exception still reaches the outer catch.
                            transfert.Close();
                        }
                    }
                    // Cas d'un fichier local
                    else
                    {
                        // Turns forward slashes into the platform separator and drops a trailing
                        // one, so the folder can be joined with a separator later. The result is
                        // written back into the configuration; repeating the same normalisation in
                        // the deletion step changes nothing more.
                        _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                        string[] files = _Configuration.NameFiles.Split(';');
                        FileInfo[] realfiles = new DirectoryInfo(_Configuration.URL.Path).GetFiles();

                        foreach (string fic in files)
                        {
                            string filename = fic;
                            // Local matching lower-cases both the pattern and each file name, so
                            // it ignores case. The wildcard translation is the same as on the FTP
                            // branch.
                            String rexFileName = "^" + filename.ToLower() + "$";
                            rexFileName = rexFileName.Replace("?", "(.)");
                            rexFileName = rexFileName.Replace("*", "(.*)");
                            Regex matcher = new Regex(rexFileName);
                            foreach (FileInfo ficreal in realfiles)
                            {
                                if (matcher.IsMatch(ficreal.Name.ToLower()))
                                {
                                    // The key and the copied file both use the lower-cased name,
                                    // so later steps that rebuild a path from the key find the
                                    // copy in tmpRep.
                                    if (!fichiers.ContainsKey(ficreal.Name.ToLower()))
                                    {
                                        fichiers.Add(ficreal.Name.ToLower(), "");
                                        IE.Message(LoadPack.StringFormat("Copie du fichier : {0}", ficreal));
                                        // Copying with overwrite leaves the source in place. It is
                                        // removed later only if DeleteServeur is set.
                                        ficreal.CopyTo(tmpRep + Path.DirectorySeparatorChar + ficreal.Name.ToLower(), true);
                                    }
                                }
                            }
                        }
                    }


                    // The archive stores the collected files as they were fetched, before any zip
                    // among them is expanded and deleted.
                    if (_Configuration.Archive)
                    {
                        string chemrep = "";
                        // An empty CheminArchive falls back to an Archive- folder named after the
                        // licence, under the user's local application data.
                        if (_Configuration.CheminArchive != "")
                            chemrep = _Configuration.CheminArchive.Replace('/', Path.DirectorySeparatorChar);
                        else
                            chemrep = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Archive-" + Environment.Daemon.Licence.Name;
                        if (!Directory.Exists(chemrep))
                        {
                            DirectoryInfo di = Directory.CreateDirectory(chemrep);
                            IE.Message(LoadPack.StringFormat("Création du dossier {0}", chemrep));
                        }
                        // The archive name carries the current time. Colons in the formatted value
                        // are replaced by dots because Windows file names cannot contain colons,
                        // so 14:05:09 becomes 14.05.09.
                        string repArchive = chemrep + Path.DirectorySeparatorChar + LoadPack.StringFormat("Archive-{0:s}.zip", DateTime.Now).Replace(':', '.');
                        IE.Message(LoadPack.StringFormat("Création de l'archive : {0}", repArchive));

                        // OpenOrCreate opens an existing file of the same name instead of failing.
                        using (FileStream ostream = new FileStream(repArchive, FileMode.OpenOrCreate))
                        {
                            using (ZipSecurizedArchive OutArchive = new ZipSecurizedArchive(ostream))
                            {

                                OutArchive.Password = null;
                                try
                                {
                                    foreach (string zipfilename in fichiers.Keys)
                                    {
                                        string filename = zipfilename;
                                        // Each entry is read from tmpRep by its lower-cased name
                                        // and stored in the archive under the key as collected.
                                        OutArchive.AddFile(tmpRep + Path.DirectorySeparatorChar + filename.ToLower(), filename);
                                    }
                                }
                                finally
                                {
                                    OutArchive.Close();
                                }
                            }
                        }
                    }

                    // On décompresse
                    foreach (string file in fichiers.Keys)
                    {
                        string filename = file;
                        // Any collected name containing .zip, in any case and at any position, is
                        // treated as an archive. Other files are left as they are for the import
                        // loops.
                        if (filename.ToUpper().IndexOf(".ZIP") < 0) continue;
                        FileInfo infozip = new FileInfo(tmpRep + Path.DirectorySeparatorChar + filename);
                        IE.Message(LoadPack.StringFormat("Extraction de {0}", filename));

                        // The archive is opened by its lower-cased name, the name used when a
                        // local file was copied.
                        using (FileStream istream = new FileStream(tmpRep + Path.DirectorySeparatorChar + filename.ToLower(), FileMode.Open))
                        {
                            using (ZipSecurizedArchiveReader InArchive = new ZipSecurizedArchiveReader(istream))
                            {
                                InArchive.SansDossier = true;
                                InArchive.Password = null;
                                try
                                {
                                    // Entries are expanded straight into tmpRep, next to the other
                                    // collected files, so the import loops below scan them too.
                                    InArchive.ExpandTo(tmpRep);
                                }
                                finally
                                {
                                    InArchive.Close();
                                }
                            }
                        }
                        // The zip is deleted once expanded, so the folder scan below does not hand
                        // it to an importer.
                        infozip.Delete();
                    }

                    // The folder is listed once, after extraction, and every import type below
                    // works from this same snapshot. Files appearing in tmpRep during the imports
                    // are therefore not seen.
                    FileSystemInfo[] filetmp = tmpDir.GetFileSystemInfos();

                    // Maps each import type to the compiled pattern of file names it accepts. A
                    // type with no entry here is skipped even when its flag is set in
                    // TypeImportations.
                    Dictionary<Common.TImp, Regex> patterns = new Dictionary<Common.TImp, Regex>();

                    //pattern corespondant aux fichiers acceptes
                    foreach (CronArgsImportation.ImportFile imf in _Configuration.TypeFileImport)
                    {
                        // An empty pattern is widened to *, so that type accepts every file; the
                        // change is written back to the configuration entry.
                        if (imf.TypeFile == "") imf.TypeFile = "*";
                        string pattern = "^" + imf.TypeFile.ToLower() + "$";
                        pattern = pattern.Replace("?", "(.)");
                        pattern = pattern.Replace("*", "(.*)");
                        Regex matcher = new Regex(pattern);
                        // Dictionary.Add throws on a repeated TImp, so two entries for the same
                        // type end the run through the outer catch before any import happens.
                        patterns.Add(imf.TImp, matcher);
                    }

                    #region Référencier
                    // Each block runs only when its flag is set in the TypeImportations bit mask
                    // and a pattern exists for it. Every file in the snapshot whose lower-cased
                    // name matches is imported in turn. The référencier block comes first because
                    // it supplies the options that later importers read from IE.OptionImp when
                    // they are constructed.
                    if ((_Configuration.TypeImportations & Common.TImp.Referencier) == Common.TImp.Referencier && patterns.ContainsKey(Common.TImp.Referencier))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            // Subfolders in the snapshot are skipped; only plain files go to
                            // importers.
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Referencier].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IReferencier Art = new Importateur.IReferencier(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Art.Importer(fsi.FullName, CronTraitment);
                                // After its import the importer must expose its options. A null
                                // value aborts the run with a missing-properties error, which the
                                // outer catch logs. Otherwise the options are handed to IE through
                                // SetOption before any later importer is built.
                                if (Art.OptionImp == null) throw new UEG_Exception(ERR_ERROR.ERR_MISS_PROPERTIES, LoadPack.Translate("Paramétrages de référenciers"));
                                IE.SetOption(Art.OptionImp);
                            }
                        }
                    }

                    #endregion

                    #region Catégorie 1
                    // Categories 1 to 4, season, collection, store, brand and sub-family follow
                    // this same shape with only the common arguments. A file matching several type
                    // patterns is imported once by each matching type, in block order.
                    if ((_Configuration.TypeImportations & Common.TImp.Cat1) == Common.TImp.Cat1 && patterns.ContainsKey(Common.TImp.Cat1))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Cat1].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ICategorie1 C1 = new Importateur.ICategorie1(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                C1.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Catégorie 2
                    if ((_Configuration.TypeImportations & Common.TImp.Cat2) == Common.TImp.Cat2 && patterns.ContainsKey(Common.TImp.Cat2))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Cat2].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ICategorie2 C2 = new Importateur.ICategorie2(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                C2.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Catégorie 3
                    if ((_Configuration.TypeImportations & Common.TImp.Cat3) == Common.TImp.Cat3 && patterns.ContainsKey(Common.TImp.Cat3))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Cat3].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ICategorie3 C3 = new Importateur.ICategorie3(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                C3.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Catégorie 4
                    if ((_Configuration.TypeImportations & Common.TImp.Cat4) == Common.TImp.Cat4 && patterns.ContainsKey(Common.TImp.Cat4))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Cat4].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ICategorie4 C4 = new Importateur.ICategorie4(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                C4.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Saison
                    if ((_Configuration.TypeImportations & Common.TImp.Saison) == Common.TImp.Saison && patterns.ContainsKey(Common.TImp.Saison))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Saison].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ISaison Saison = new Importateur.ISaison(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Saison.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Collection
                    if ((_Configuration.TypeImportations & Common.TImp.Collection) == Common.TImp.Collection && patterns.ContainsKey(Common.TImp.Collection))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Collection].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ICollection Collection = new Importateur.ICollection(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Collection.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Magasin
                    if ((_Configuration.TypeImportations & Common.TImp.Magasin) == Common.TImp.Magasin && patterns.ContainsKey(Common.TImp.Magasin))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Magasin].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IMagasin Mag = new Importateur.IMagasin(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Mag.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Marque
                    if ((_Configuration.TypeImportations & Common.TImp.Marque) == Common.TImp.Marque && patterns.ContainsKey(Common.TImp.Marque))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Marque].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IMarque Marque = new Importateur.IMarque(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Marque.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Sous_Famille
                    if ((_Configuration.TypeImportations & Common.TImp.RFS) == Common.TImp.RFS && patterns.ContainsKey(Common.TImp.RFS))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.RFS].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.ISous_Famille Sous_Famille = new Importateur.ISous_Famille(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Sous_Famille.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Modele
                    if ((_Configuration.TypeImportations & Common.TImp.Modele) == Common.TImp.Modele && patterns.ContainsKey(Common.TImp.Modele))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Modele].IsMatch(fsi.Name.ToLower()))
                            {
                                // The model importer also takes the default collection from user
                                // settings, plus the configured brand, season, store list and
                                // currency options.
                                Importateur.IModele Article = new Importateur.IModele(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.No_Saison, _Configuration.ListMagasin,
                                    _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                Article.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Commande
                    if ((_Configuration.TypeImportations & Common.TImp.Commande) == Common.TImp.Commande && patterns.ContainsKey(Common.TImp.Commande))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Commande].IsMatch(fsi.Name.ToLower()))
                            {
                                // Order import passes today's date in two places, together with
                                // Coef_Pa, TypeCde and the currency options.
                                Importateur.ICommande Cde = new Importateur.ICommande(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Today,
                                    _Configuration.Coef_Pa, DateTime.Today, _Configuration.TypeCde, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                Cde.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region RecCde
                    if ((_Configuration.TypeImportations & Common.TImp.RecCde) == Common.TImp.RecCde && patterns.ContainsKey(Common.TImp.RecCde))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.RecCde].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IRecCde RecCde = new Importateur.IRecCde(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Today,
                                    _Configuration.Coef_Pa, 0, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                RecCde.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Reception
                    if ((_Configuration.TypeImportations & Common.TImp.Reception) == Common.TImp.Reception && patterns.ContainsKey(Common.TImp.Reception))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Reception].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IReception Reception = new Importateur.IReception(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Today,
                                    _Configuration.Coef_Pa, 0, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                Reception.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Transfert
                    if ((_Configuration.TypeImportations & Common.TImp.Transfert) == Common.TImp.Transfert && patterns.ContainsKey(Common.TImp.Transfert))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Transfert].IsMatch(fsi.Name.ToLower()))
                            {
                                // Transfers take two store numbers, No_MagasinE and No_MagasinR,
                                // plus OpTra, instead of the single No_Magasin.
                                Importateur.ITransfert Transfert = new Importateur.ITransfert(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.No_MagasinE, _Configuration.No_MagasinR, DateTime.Today,
                                    _Configuration.Coef_Pa, _Configuration.OpTra);
                                Transfert.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Prix
                    if ((_Configuration.TypeImportations & Common.TImp.ChangementPrix) == Common.TImp.ChangementPrix && patterns.ContainsKey(Common.TImp.ChangementPrix))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.ChangementPrix].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IPrix Prix = new Importateur.IPrix(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    Environment.UserParams.Comportement.CollectionDefaut, _Configuration.No_Marque, _Configuration.ListMagasin, DateTime.Today,
                                    _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                Prix.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Vente
                    if ((_Configuration.TypeImportations & Common.TImp.Vente) == Common.TImp.Vente && patterns.ContainsKey(Common.TImp.Vente))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Vente].IsMatch(fsi.Name.ToLower()))
                            {
                                // Sales import takes its own flags, including ForceMaj,
                                // UpdateExistant and SansModifStock, and no date argument.
                                Importateur.IVente Ventes = new Importateur.IVente(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier,
                                    _Configuration.ForceMaj, _Configuration.No_Sous_Famille, _Configuration.UpdateExistant, _Configuration.No_Vendeur,
                                    _Configuration.ForcerMonnaies, _Configuration.No_Monnaies, _Configuration.SansModifStock);
                                Ventes.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region Inventaire
                    if ((_Configuration.TypeImportations & Common.TImp.Inventaire) == Common.TImp.Inventaire && patterns.ContainsKey(Common.TImp.Inventaire))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.Inventaire].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IInventaireBarres Inv = new Importateur.IInventaireBarres(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Inv.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    #region ChequeCad
                    if ((_Configuration.TypeImportations & Common.TImp.ChequeCad) == Common.TImp.ChequeCad && patterns.ContainsKey(Common.TImp.ChequeCad))
                    {
                        foreach (FileSystemInfo fsi in filetmp)
                        {
                            if ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory) continue;
                            if (patterns[Common.TImp.ChequeCad].IsMatch(fsi.Name.ToLower()))
                            {
                                Importateur.IChequeCad Inv = new Importateur.IChequeCad(IE, Environment.UserParams, IE.OptionImp, _Configuration.No_Param_Referencier);
                                Inv.Importer(fsi.FullName, CronTraitment);
                            }
                        }
                    }
                    #endregion

                    // Suppression des fichiers distants
                    if (_Configuration.DeleteServeur)
                    {
                        // Source cleanup runs only after every import above has finished without
                        // throwing. It reuses the host test from the fetch step and deletes
                        // exactly the names in fichiers, so files that matched no pattern stay at
                        // the source.
                        if (_Configuration.URL.Host != "")
                        {
                            // A new FTP session is opened because the download session was closed
                            // after the transfer.
                            FtpClient ftp = new FtpClient(Environment.Daemon.Config.Proxy);
                            ftp.URL = _Configuration.URL;
                            ftp.Login(CronTraitment);
                            try
                            {
                                foreach (String file in fichiers.Keys)
                                {
                                    string fname = file;

                                    ftp.DeleteRemoteFile(CronTraitment, fname);

                                }
                            }
                            finally
                            {
                                ftp.Close();
                            }
                        }
                        else
                        {
                            _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                            foreach (String file in fichiers.Keys)
                            {
                                string fname = file;
                                // Local sources are deleted by their lower-cased key joined to the
                                // normalised folder path.
                                File.Delete(_Configuration.URL.Path + Path.DirectorySeparatorChar + fname);
                            }
                        }
                    }

                    // Reached only when every step above succeeded; after an exception the working
                    // folder stays on disk.
                    DeleteDossier(tmpDir);
                }
                catch (Exception e)
                {
                    // Exceptions are written to IE's log instead of being rethrown; whether the
                    // run failed is then decided from the log's level below.
                    IE.WriteException(e);
                }
            }
            finally
            {
                // The log is written whether or not the run succeeded, so it can be read back
                // below to build the journal.
                IE.WriteLog(CronTraitment);
            }
            // Any level other than Information marks the run as failed; otherwise IsError stays
            // false.
            if (IE.LogWriter.NiveauErreur != Typeligne.Information) OutArgs.IsError = true;
            // The journal is reloaded through SqlConnection using the log number IE recorded,
            // rendered as HTML, passed through FilterBalise with hyperlinks off, and attached as
            // Journal.html.
            FilterBalise filtre = new FilterBalise(CronTraitment, SqlConnection, Environment.UserParams, Environment.UserRights, "");
            filtre.HyperLiens = false;
            LogWriter log = LogWriter.Read(CronTraitment, SqlConnection, IE._No_LogApplicatif);
            // UnicodeEncoding.Unicode writes UTF-16 little-endian, so the attachment bytes are in
            // that encoding.
            OutArgs.Attachments.Add(IMessage.MetierMsgAttachement.CreateFromBytes(System.Text.UnicodeEncoding.Unicode.GetBytes(filtre.Changement(log.GenerationHtml(Environment.UserParams, true))), "Journal.html"));
        }

        /// <summary>
        /// Tells whether chemin, once fully resolved, lies strictly under dossier, comparing paths
        /// without regard to case.
        /// </summary>
        private static bool EstDansDossier(string dossier, string chemin)
        {
            // Exactly one trailing separator is forced onto the base, so a sibling folder sharing
            // the prefix is rejected. With base C:\tmp\run, the path C:\tmp\run2\x.csv fails
            // because it does not start with C:\tmp\run\.
            string baseComplete = Path.GetFullPath(dossier).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Both paths go through GetFullPath, so relative segments are resolved before
            // comparing. tmp\..\x.csv resolves outside tmp and returns false.
            return Path.GetFullPath(chemin).StartsWith(baseComplete, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Overload for callers that only hold the folder path as a string.
        /// </summary>
        private void DeleteDossier(string chemindetravail)
        {
            DirectoryInfo di = new DirectoryInfo(chemindetravail);
            DeleteDossier(di);
        }

        /// <summary>
        /// Deletes the folder's direct files, then the folder itself. DirectoryInfo.Delete without
        /// arguments removes only an empty folder, so any subfolder makes this call throw.
        /// </summary>
        private void DeleteDossier(DirectoryInfo directory)
        {
            FileInfo[] files = directory.GetFiles();
            foreach (FileInfo file in files)
            {
                file.Delete();
            }
            directory.Delete();
        }
    }
}
