/*
 * Manages a Windows Mobile device over RAPI. It connects to the device, copies the device's .SPE
 * header files and their .SPD data files into the working directory, deletes them, and pushes
 * files into the device's system folder. Every remote path is built on demand from a storage root:
 * \BACKUP when that exists on the device, and \Flash Storage otherwise. RetrieveHeaders first
 * reads params.dat, whose first line can move the articles folder, and then fills the enumerable
 * list of toEntete headers. Connect blocks on this object's monitor until the RAPI connected event
 * or Dispose pulses it.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using OpenNETCF.Desktop.Communication; 
using TemplateObjet;
using GFiles;
using logger;
using LoadResources;

namespace RensarenSync
{
    public class WMFiles : IEnumerable
    {
        /// <summary>
        /// The getter checks the device again on each read, so the root can change between calls;
        /// the setter stores only the part below the root, which RetrieveOptionsFile supplies.
        /// </summary>
        public string RemoteArticlesPath
        {
            get
            {
                if (SmartDevice.DeviceFileExists(_DirBackup))
                    return _DirBackup + _RemoteArticlesPath;
                return _DirFlashStorage + _RemoteArticlesPath;
            }
            set
            {
                _RemoteArticlesPath = value;
            }
        }
        public string RemoteSystemPath
        {
            get
            {
                if (SmartDevice.DeviceFileExists(_DirBackup))
                    return _DirBackup + _RemoteSystemPath;
                return _DirFlashStorage + _RemoteSystemPath;
            }
        }
        public string RemoteOptionsFile
        {
            get
            {
                if (SmartDevice.DeviceFileExists(_DirBackup))
                    return _DirBackup + _RemoteOptionsFile;
                return _DirFlashStorage + _RemoteOptionsFile;
            }
        }

        //these Files are characteristic of the Device Memory
        private string _DirBackup            = @"\BACKUP";
        private string _DirFlashStorage      = @"\Flash Storage";
        /// <summary>
        /// These sub-paths start with a backslash so they append directly to either root, and the
        /// folder paths also end with one so a file name can be appended.
        /// </summary>
        private string _RemoteArticlesPath   = @"\ScanMobile\Fichiers Articles\";
        private string _RemoteSystemPath     = @"\ScanMobile\Fichiers Systeme\";
        private string _RemoteOptionsFile    = @"\ScanMobile\Fichiers Systeme\params.dat";

        public object Tag = null;
        private RensarenSync _parent;

        /// <summary>
        /// Created in the constructor; every device operation goes through it.
        /// </summary>
        RAPI SmartDevice = null;
        //liste des entetes de fichiers dans le portable
        ArrayList Files = new ArrayList();
        
        /// <summary>
        /// Any failure while creating the RAPI access, including from RAPItesteur, is rethrown as a
        /// UEG_Exception wrapping the cause.
        /// </summary>
        public WMFiles()
        {
            try
            {
                new RAPItesteur(); 
                //creation de l'acces au portable
                SmartDevice = new RAPI();
            }
            catch(Exception e)
            {
                throw new UEG_Exception(e, 50331655); 
            }
        }

        #region IEnumerable Membres

        /// <summary>
        /// Enumerates the toEntete headers gathered by the last RetrieveHeaders call.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Files.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Deletes a header file and its paired data file, whose name differs only by .SPD in place
        /// of .SPE; nothing is deleted when the header is absent from the articles folder.
        /// </summary>
        public void DeleteFiles(toEntete RecordsFile)
        {
            string pFullNameFile = RemoteArticlesPath + RecordsFile.Filename;
            if (SmartDevice.DeviceFileExists(pFullNameFile))
            {
                //on efface le fichier source
                SmartDevice.DeleteDeviceFile(pFullNameFile);
                //on efface le fichier donnees 
                pFullNameFile = pFullNameFile.Replace(".SPE", ".SPD");
                SmartDevice.DeleteDeviceFile(pFullNameFile);
            }
        }

        /// <summary>
        /// Copies a local file into the device system folder under DestinationFilename, overwriting
        /// any existing file; a missing source file is skipped without error.
        /// </summary>
        public void SendToDevice(string SourceFilename, string DestinationFilename)
        {
            try
            {
                //on s'assure que le repertoire existe sur le PDA
                try
                {
                    // Any failure here is swallowed; if the folder really is unavailable, the copy
                    // below fails and is reported with the destination path.
                    SmartDevice.CreateDeviceDirectory(RemoteSystemPath);
                }
                catch { };

                if (File.Exists(SourceFilename))
                {
                    //on recopie le fichier des articles modifies
                    SmartDevice.CopyFileToDevice(SourceFilename, RemoteSystemPath + DestinationFilename, true);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Impossible de charger le fichier de listing «{0}» sur le portable", RemoteSystemPath + DestinationFilename), ex);
            }
        }
        
        /// <summary>
        /// Copies the .SPD data file paired with the header into the working directory under its
        /// bare name and returns its records: GestFile records when codeEANbin is set, otherwise
        /// each text line as a string.
        /// </summary>
        public ArrayList RetrieveFile(toEntete RecordsFile, bool codeEANbin)
        {
            ArrayList lireFichier = new ArrayList();
            StreamReader sr = null;
            try
            {
                //on recopie le fichier sur le disque dur et on le lit a la volee
                string fn = Path.GetFileName(RecordsFile.Filename.Replace(".SPE", ".SPD"));
                SmartDevice.CopyFileFromDevice(fn, RemoteArticlesPath + RecordsFile.Filename.Replace(".SPE", ".SPD"), true);

                if (codeEANbin)
                {
                    GestFile gf = new GestFile(fn);
                    gf.Set();
                    // This loop has no exit of its own and stops only when an exception is raised;
                    // GFRecordNotFoundException is caught below so the records read so far are
                    // returned, while other exceptions propagate.
                    while (true)
                    {
                        gf.Next();
                        lireFichier.Add(gf.dernier_lu);
                    }
                }
                else
                {
                    sr = new StreamReader(fn);
                    string ligne = sr.ReadLine();
                    while(ligne != null)
                    {
                        lireFichier.Add(ligne);
                        ligne = sr.ReadLine(); 
                    }
                }
            }
            catch (GFRecordNotFoundException) {}
            finally { if (sr != null) sr.Close(); }
            
            return lireFichier;
        }

        /// <summary>
        /// Remembers the owner and subscribes to ActiveSync activation so that each activation
        /// reloads the owner's headers; ActiveSync_Active uses _parent, so it needs this call
        /// first.
        /// </summary>
        public void CheckConnection(RensarenSync pParent)
        {
            _parent = pParent;
            SmartDevice.ActiveSync.Active += new ActiveHandler(ActiveSync_Active);
        }

        private void ActiveSync_Active()
        {
            _parent.LoadHeaders();
        }

        public void Connect(ProgressTraitment ConnectTraitment)
        {
            // Monitor.Wait releases this lock while waiting, which lets SmartDevice_RAPIConnected
            // and Dispose take the lock and pulse.
            lock (this)
            {
                //connecte SmartDevice
                SmartDevice.RAPIConnected += new RAPIConnectedHandler(SmartDevice_RAPIConnected);
                try
                {
                    SmartDevice.Connect(false, -1);
                    if (!SmartDevice.DevicePresent)
                        throw new Exception(LoadPack.Translate("Impossible de se connecter au périphérique. Vérifiez qu'il soit branché et allumé."));

                    // Wakes every 100 ms so CancelCheck can abort the wait; the loop ends once a
                    // pulse arrives from the connected event or from Dispose.
                    while (!Monitor.Wait(this, 100))
                        ConnectTraitment.CancelCheck();
                }
                finally
                {
                    // Removing the handler in finally limits the subscription to this call,
                    // however the call ends.
                    SmartDevice.RAPIConnected -= new RAPIConnectedHandler(SmartDevice_RAPIConnected);
                }
            }
        }

        public void Disconnect()
        {
            SmartDevice.Disconnect();
        }

        /// <summary>
        /// Pulses the monitor first so that a Connect still waiting returns, and then releases the
        /// RAPI object.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                Monitor.Pulse(this);
            }
            SmartDevice.Dispose();
        }

        /// <summary>
        /// Rebuilds Files from scratch. params.dat is read first because it may change
        /// RemoteArticlesPath. Each *.SPE* file in the articles folder is then copied to the
        /// working directory under its bare name and parsed into a toEntete, which reads that local
        /// copy. A failed copy or header parse stops the loop and leaves the entries added so far.
        /// </summary>
        public void RetrieveHeaders()
        {
            int i = 0;
            int count = 0;

            RetrieveOptionsFile();

            Files.Clear();

            //Recupere le listing des fichiers du portable
            FileList fl = SmartDevice.EnumFiles(RemoteArticlesPath + "*.SPE*");

            count = 1;

            if (fl != null)
            {
                count += fl.Count;
                i++;

                foreach (FileInformation fi in fl)
                {
                    // chemin et le nom du lixhier en local
                    string fileLocal = RemoteArticlesPath + fi.FileName;
                    string fn = Path.GetFileName(fileLocal);
                    // on le recupere sur le dique du pc le a la suite
                    try
                    {
                        SmartDevice.CopyFileFromDevice(fn, fileLocal, true);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("Err. Récupération fichier {0} : {1}", fileLocal, e.Message), e);
                    }
                    Files.Add(new toEntete(fi.FileName));
                    i++;
                }
            }
        }

        /// <summary>
        /// Runs on the RAPI connected event and wakes the thread blocked in Connect.
        /// </summary>
        private void SmartDevice_RAPIConnected()
        {
            lock (this)
            {
                Monitor.Pulse(this);
            }
        }

        /// <summary>
        /// Takes the first line of params.dat as the articles folder, dropping its first two
        /// segments. For example, the line \ScanMobile\Articles becomes \ScanMobile\Articles\ after
        /// the appended backslash. That splits into an empty segment, ScanMobile, Articles and an
        /// empty segment, and rebuilding from index 2 gives \Articles\, so articles are then read
        /// from the root plus \Articles\.
        /// </summary>
        private void RetrieveOptionsFile()
        {
            FileList flopts = SmartDevice.EnumFiles(RemoteOptionsFile);
            if (flopts != null)
            {
                //chemin et le nom du lixhier en local
                string pRemoteOptions = RemoteOptionsFile;
                string fn = Path.GetFileName(pRemoteOptions);

                try
                {
                    SmartDevice.CopyFileFromDevice(fn, pRemoteOptions, true);
                }
                catch { } //C'est pas grave si on ne trouve pas le fichier

                // Because the copy failure above is ignored, a local params.dat left from an
                // earlier run is read here instead.
                FileInfo fo = new FileInfo(fn);
                if (fo.Exists)
                {
                    StreamReader str = null;
                    try
                    {
                        str = new StreamReader(fn);

                        // An empty file reads as null, which becomes a lone backslash; that leaves
                        // the articles path empty, so the storage root itself is used.
                        string ligne = str.ReadLine() + @"\";
                        string[] chemin = ligne.Split(new char[] { '\\' });
                        
                        //on cumule chemin au fur et a mesure, sauf pour le premier et le second qui est toujours l'appli name
                        string cheminReal = "";
                        for (int i = 0; i < chemin.Length; i++)
                        {
                            if (i != 0 & i != 1) cheminReal = cheminReal + @"\" + chemin[i];
                        }

                        RemoteArticlesPath = cheminReal;
                    }
                    catch (Exception ex)
                    {
                        // Read errors are logged rather than thrown, so headers are then listed
                        // from the previous articles path.
                        RensarenLogs.logs.AddError(
                            new Exception(
                                LoadPack.Translate("Erreur lors de la lecture du répertoire des fichiers articles"),
                                ex
                                )
                            );
                    }
                    finally { if (str != null) str.Close(); }
                }
            }
        }
    }

    /// <summary>
    /// An Exception that carries only a message.
    /// </summary>
    public class ExceptionTime : Exception
    {
        public ExceptionTime(string text) : base(text)
        { }
    }
}
