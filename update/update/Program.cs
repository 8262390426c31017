/*
 * Applies a staged update folder over the installed program's directory, then relaunches the
 * program, its service, or update.exe itself for the next queued patch. Main reads the parameters
 * and, in front-end mode, runs the window on the UI thread while _DoUpdate works on a second
 * thread; GeneralSignal holds the worker until the window is shown. _DoUpdate waits for the old
 * process or service to stop, moves every target file aside with BackupFile and copies the new
 * files with UpdateFile. It then either restores the targets with RevertFile or drops the backups
 * with ConfirmFile, and StopUpdate publishes the exit code.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using RepClients.Utilitaires;
using IOLicence;

namespace update
{

    static class Program
     {
      /// <summary>
      /// Set only in front-end mode. While it is non-null, Logs shows each message in the window
      /// instead of writing the log file, and StopUpdate closes the window and clears the field.
      /// </summary>
      public static FrontEndUpdate feUpdate = null;
      /// <summary>
      /// Filled once by Main. _DoUpdate reads it and replaces its Patches list with one that no
      /// longer holds the folder being applied.
      /// </summary>
      public static UpdateParams Params;
      /// <summary>
      /// Exit code returned by Main. StopUpdate sets it to 0 on success or to -1 when _DoUpdate
      /// catches an error.
      /// </summary>
      public static int ReturnValue = 0;
      /// <summary>
      /// Auto-reset, so one Set releases one WaitOne in _DoUpdate. It is set by the window's Shown
      /// handler in front-end mode, or by Main just before the direct call otherwise.
      /// </summary>
      public static readonly AutoResetEvent GeneralSignal = new AutoResetEvent (false);

      public static string GrabTag (string Filename)
          {
             // The tag is exactly fourteen digits after the last slash. For "a/b/12345678901234",
             // Split returns {"", "a/b", "12345678901234", ""}, so index 2 is the tag; any other
             // input yields an empty string.
             Regex RegTag = new Regex (@"^(.*)/([0-9]{14})$", RegexOptions.IgnoreCase);

             if (RegTag.IsMatch (Filename))
                return RegTag.Split (Filename)[2];

              return "";
          }

      /// <summary>
      ///  Sauvegarde un fichier
      /// </summary>
      /// <param name="Filename">Fichier à Sauvegarder</param>
      /// <param name="ToPath">Dossier dans lequel on veut sauvegarder</param>
      private static bool BackupFile (string Filename, string ToPath)
         {
            string RelativePath = "";
            int FileNameLen = Path.GetFileName (Filename).Length;
            bool Retry;
            int Tries;

            // The relative directory is the path minus the file name and its separator. For
            // "lib/a.dll", 9 - 5 - 1 = 3 gives "lib", which is created under ToPath so that later
            // copies into it succeed.
            if (Filename.Length > FileNameLen)
               RelativePath = Filename.Substring (0, Filename.Length - FileNameLen - 1);

            if (RelativePath != "")
              {
               RelativePath = ToPath + RelativePath;

               if (!Directory.Exists (RelativePath))
                  Directory.CreateDirectory (RelativePath);
              }

              // Retry starts true so the loop is entered. It stays true only if the fifth attempt
              // also fails, so the method returns true on failure and false on success.
              Retry = true;
              Tries = 0;

            while (Retry && Tries < 5)
               {
                Tries++;
                Retry = false;
                Logs (String.Format ("Copie de sauvegarde de «{0}» / Tentative n°{1}", ToPath + Filename, Tries), false);
                try
                   {
                    // The current file is renamed to the backup-point name after any older backup
                    // is deleted. A file absent from the target is skipped and counts as success.
                    if (File.Exists (ToPath + Filename))
                      {
                       File.Delete (ToPath + Filename + ".update-backup-point");
                       File.Move (ToPath + Filename, ToPath + Filename + ".update-backup-point");
                      }

                    Logs ("OK!");
                   }
                 catch (Exception E)
                   {
                    Logs ("ERR : " + E.Message);
                    Retry = true;
                    Logs ("Attente libération ressources...");
                    // A file still locked by the closing program gets 15 seconds between attempts,
                    // so one backup can take over a minute before it gives up.
                    Thread.Sleep (15000);
                   }
               }

              // True means the backup failed, and _DoUpdate then skips replacement entirely.
              return Retry;
         }


      /// <summary>
      /// Restaure un fichier à partir d'un point de restauration
      /// </summary>
      /// <param name="Filename">Chemin relatif du fichier</param>
      /// <param name="ToPath">Dossier de destination du fichier</param>
      private static void RevertFile (string Filename, string ToPath)
         {
          Logs(String.Format ("Reversion de «{0}»...", ToPath + Filename), false);
          try {
            // Overwrites the target with its backup copy when one exists. The backup itself is
            // left in place, and failures are only logged.
            if (File.Exists (ToPath + Filename + ".update-backup-point"))
               File.Copy (ToPath + Filename + ".update-backup-point", ToPath + Filename, true);
            Logs("OK!");
          } catch(Exception e) {
            Logs ("ERR : " + e.Message);
          }
         }


      private static void ConfirmFile (string Filename, string ToPath)
         {
          Logs (String.Format ("Confirmation de «{0}»...", ToPath + Filename), false);
          try {
            // Removes the backup point after a successful update; when there is no backup there is
            // nothing to do.
            if (File.Exists (ToPath + Filename + ".update-backup-point"))
               File.Delete (ToPath + Filename + ".update-backup-point");
            Logs ("OK!");
          } catch (Exception e){
            Logs ("ERR : " + e.Message);
          }
         }


      private static bool UpdateFile (string Filename, string FromPath, string ToPath)
         {
            string RelativePath = "";
            string baseName = Path.GetFileName (Filename);

            // On Unix, files named mono.* are not replaced. The original is put back from its
            // backup point, and false is returned so the file does not count as an update failure.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
              {
               if (baseName.ToLower().StartsWith("mono."))
                 {
                  RevertFile (Filename, ToPath);
                  return false;
                 }
              }


            int FileNameLen = baseName.Length;
            bool Retry;
            int Tries;

            if (Filename.Length > FileNameLen)
               RelativePath = Filename.Substring (0, Filename.Length - FileNameLen - 1);

            if (RelativePath != "")
              {
               RelativePath = ToPath + RelativePath;

               if (!Directory.Exists (RelativePath))
                  Directory.CreateDirectory (RelativePath);
              }

              Retry = true;
              Tries = 0;

            // Same retry scheme as BackupFile but with a one-second pause. Returns true after five
            // failed attempts.
            while (Retry && Tries < 5)
               {
                Tries++;
                Retry = false;
                Logs (String.Format ("Copie de «{0}» vers «{1}»... / Tentative n°{2}", FromPath + Filename, ToPath + Filename, Tries), false);
                try
                   {
                    // The source MD5 is compared with the MD5 of the written copy. A copy that
                    // differs throws, and it is retried like an I/O error.
                    string NewMd5 = Md5Hash.FormatHash(Md5Hash.Hash(FromPath + Filename), false);

                    File.Copy(FromPath + Filename, ToPath + Filename, true);

                    string CopiedMD5 = Md5Hash.FormatHash(Md5Hash.Hash(ToPath + Filename), false);
                    if (CopiedMD5 != NewMd5)
                      throw new Exception("La copie a échouée, MD5 non correct !!");

                    Logs ("OK!");
                   }
                 catch (Exception E)
                   {
                    Logs ("ERR : " + E.Message);
                    Retry = true;
                    Thread.Sleep (1000);
                   }
               }

              return Retry;
         }


      private static string GetLogFileName()
         {
          string LogPath = "";

          // On Unix the log goes to a file under /var/log; on other platforms it goes to a file at
          // the root of the current drive.
          if (Environment.OSVersion.Platform == PlatformID.Unix)
              LogPath = "/var/log/" + Path.DirectorySeparatorChar + "update-rensaren.log";
          else
              LogPath = Path.DirectorySeparatorChar + "update-rensaren.txt";

          return LogPath;
         }

      private static void PurgeLogs ()
         {
          try {
              string PathLog = GetLogFileName ();

              bool ToDelete = false;
              Stream File = System.IO.File.OpenRead(PathLog);
              try {
                // The log is truncated once it grows past 1 MB (1,048,576 bytes). A missing file
                // or any I/O error is ignored.
                if (File.Length > 1024 * 1024)
                   ToDelete = true;
             } finally {
              File.Close ();
             }

              if (ToDelete)
                  System.IO.File.Open(PathLog, FileMode.Create).Close();

          }catch{
          }
         }

      private static void Logs(string Txt)
        {
         Logs(Txt, true);
        }

      private static void Logs(string Txt, bool EndLine)
        {
            // In front-end mode the message only replaces the window's step text, and nothing is
            // written to the log file.
            if (feUpdate != null)
               { // Mode GUI
                feUpdate.Step = Txt;
                return;
               }

            try
              {
               // The file is opened in append mode for each message and closed right after. Any
               // write error is swallowed.
               StreamWriter SW = new StreamWriter(GetLogFileName(), true);

               try {
                  // When EndLine is false, the console gets no newline, so the following "OK!" or
                  // "ERR" lands on the same line. The file still gets one timestamped line per
                  // message.
                  if (EndLine)
                     System.Console.WriteLine(Txt);
                  else
                     System.Console.Write(Txt);
                  SW.WriteLine(DateTime.Now.ToString() + " - " + Txt);
                }
               finally {
                  SW.Flush();
                  SW.Close();
                }
              }
            catch{}
        }


      /// <summary>
      /// Main
      /// </summary>
      [STAThread]
      static int Main (string[] args)
      {
          try
           {
            Application.EnableVisualStyles ();
           }
        catch
           {
           }

        try
           {
            Application.SetCompatibleTextRenderingDefault (false);
           }
        catch
           {
           }

          try
          {
            // Either "argfile <path>" loads parameters saved by a previous run, or args[0] is
            // parsed directly. Missing arguments or a parse failure end the program with -1.
            if (args[0] == "argfile")
                Params = UpdateParams.ReadFromArgsFile(args[1]);
            else
                Params = UpdateParams.GetFrom(args[0]);
          }
          catch
          {
            return -1; // Pas possible de créer les paramètres
          }

        // The worker thread does the update while the window owns the main STA thread.
        // Application.Run returns once StopUpdate closes the window, and only then is ReturnValue
        // read.
        if (Params.ExeMode == UpdateParams.ExecutingMethod.FrontEnd)
         {
          feUpdate = new FrontEndUpdate();
          new Thread(_DoUpdate).Start();
          Application.Run(feUpdate);
         }
        else
         {
          // No window raises Shown here, so the event is set by hand before the update runs on the
          // main thread.
          GeneralSignal.Set();
          _DoUpdate();
         }

          return ReturnValue;
      }

      static void StopUpdate(int ReturnCode)
        {
            ReturnValue = ReturnCode;

            if (feUpdate != null)
               {
                feUpdate.Close();
                feUpdate = null;
               }
        }

      static void _DoUpdate ()
         {
          // Attendre la fermeture de la fenetre gui
          GeneralSignal.WaitOne();

          // PurgeLogs runs before the first line of this session is written, so a truncated file
          // starts with the new session.
          try
             {
              PurgeLogs();
             }
          catch{}
              
          Logs ("---");
          Logs ("Mise à jour du " + DateTime.Now.ToString());

          string MainPath = "";

          try
             {
              // Patches[0] is the staged folder applied now; the loop keeps the rest for the next
              // update.exe run. An empty list throws here and ends in the catch with -1.
              MainPath = Params.Patches[0];

              // Solution de contournement = En fait passer la liste des patches à UPDATE !!!
              List<string> newList = new List<string>();
              for (int i = 1; i < Params.Patches.Count; i ++)
                    newList.Add(Params.Patches[i]);
              Params.Patches = newList;


              Process PSvr=null;
              try
                 {
                  Logs ("Attente de la fermeture de l'application...");
          
                  // GetProcessById throws when the process is already gone. PSvr then stays null,
                  // and all waiting is skipped.
                  PSvr = Process.GetProcessById (Params.ProcessId);
                 }
              catch{}

              if (PSvr != null)
                 {
                  Logs ("Fermeture du programme à mettre à jour...");
                  if (Params.ExeMode == UpdateParams.ExecutingMethod.Service)
                     {
                      // Tentative d'arrêter un service qui aurait pû s'exécuter
                      Logs (String.Format ("Attente de la fermeture du service existant {0}...", Params.ServiceName));
                      // Stop is requested first. Each pass then waits up to 10 seconds for
                      // Stopped, refreshes the status and issues Stop again; after 10 minutes the
                      // loop throws and the update aborts.
                      ServiceController ServiceCtrl = new ServiceController (Params.ServiceName);
                      try
                         {
                            ServiceCtrl.Stop();
                         }
                      catch (Exception se)
                         {
                         Logs("WRN : " + se.Message);
                         }
                      DateTime BeginTime = DateTime.Now;
                      while (true)
                         {
                            TimeSpan ts = DateTime.Now - BeginTime;
                            if (ts.TotalMinutes > 10)
                                throw new Exception("Impossible d'arrêter le service !");

                            try
                              {
                               ServiceCtrl.WaitForStatus (ServiceControllerStatus.Stopped, new TimeSpan(0,0,10));
                              }
                            catch (Exception se)
                              {
                               Logs("WRN : " + se.Message);
                              }

                            ServiceCtrl.Refresh ();

                            if (ServiceCtrl.Status == ServiceControllerStatus.Stopped)
                              {
                               try {
                                   ServiceCtrl.Close();
                                  }
                               catch{
                               }
                               break;
                              }

                            try
                              {
                               ServiceCtrl.Stop();
                              }
                            catch (Exception se)
                              {
                               Logs("WRN : " + se.Message);
                              }
                         }

                      Logs ("Service arrêté...");

                      Logs ("Attente libération ressources...");
                      // Even after the service reports Stopped, its process gets up to 10 minutes
                      // to exit, or a TimeoutException aborts the update.
                      if (!PSvr.WaitForExit (10*60*1000))
                         throw new System.TimeoutException();
                     }
                  else
                  {
                      Logs ("Attente libération ressources...");
                      // On Unix the process is not waited on, and a fixed 20-second pause is used
                      // instead. On other platforms the wait is capped at 15 minutes.
                      if (Environment.OSVersion.Platform == PlatformID.Unix)
                         Thread.Sleep (20000);
                      else
                         if (!PSvr.WaitForExit (15*60*1000))
                            throw new System.TimeoutException();
                  }

                  // Extra 10-second pause before any file is touched.
                  Thread.Sleep(10000);

                  try
                     {
                        foreach (Thread t in PSvr.Threads)
                           try
                             {
                                t.Abort();
                                t.Join();
                             }
                           catch{
                             }
                     }
                  catch
                     {
                     }
                 }

              // Takes every file of the staged folder, recursively. Removing MainPath from each
              // path gives its path relative to WorkingDir: MainPath "/tmp/p1/" and
              // "/tmp/p1/lib/a.dll" give "lib/a.dll". WorkingDir is joined by plain concatenation,
              // so it ends with a separator.
              string[] AllFiles = Directory.GetFiles (MainPath, "*.*", SearchOption.AllDirectories);

              Logs ("Création point de restauration...");
              bool Error = false;
              // The first failed backup stops this loop. Files after it get no backup point, and
              // RevertFile tolerates that.
              foreach (string baseFile in AllFiles)
                     {
                      if (BackupFile (baseFile.Replace(MainPath, ""), Params.WorkingDir))
                      {
                         Error = true; break;
                      }
                     }

              if (!Error)
                 {
                  Logs ("Remplacement des fichiers...");
                  int i = 0;
                  foreach (string baseFile in AllFiles)
                     {
                      if (feUpdate != null)
                          feUpdate.Progress = (i * 100) / AllFiles.Length;
                      // A failed file marks the update as failed, but the remaining files are
                      // still copied before the revert runs.
                      if (UpdateFile (baseFile.Replace(MainPath, ""), MainPath, Params.WorkingDir))
                        {
                         Error = true;
                        }
                      i ++;
                     }
                 }

              // Revert or confirm runs over every file, whichever step failed. Each target that
              // has a backup point is either restored from it or has it removed.
              if (Error)
                 {
                  Logs ("Echec de la mise à jour, procédure de restauration enclenchée...");
                  foreach (string baseFile in AllFiles)
                       RevertFile (baseFile.Replace (MainPath, ""), Params.WorkingDir);
                 }
              else
                 {
                  Logs ("Purge du point de restauration...");
                  foreach (string baseFile in AllFiles)
                       ConfirmFile (baseFile.Replace (MainPath, ""), Params.WorkingDir);
                 }

              SuppressionFile ();

              // The program is relaunched when no patch remains or when this one failed. Otherwise
              // update.exe starts again for the next patch.
              if (Params.Patches.Count < 1 || Error)
                 {
                  switch (Params.ExeMode)
                    {
                      case UpdateParams.ExecutingMethod.FrontEnd:
                      case UpdateParams.ExecutingMethod.Console:
                          ProcessStartInfo SII = new ProcessStartInfo();

                          SII.FileName = Params.ExeFullFile;

                          // mono runs the program: its path goes first in mono's arguments
                          if (Environment.OSVersion.Platform == PlatformID.Unix)
                          {
                              // An absolute path is passed to mono as it is; a relative one is
                              // resolved against WorkingDir.
                              if (SII.FileName.StartsWith("/"))
                                  SII.Arguments = "\"" + SII.FileName + "\" ";
                              else
                                  SII.Arguments = "\"" + Params.WorkingDir + SII.FileName + "\" ";
                              SII.FileName = "mono";
                          }

                          // Connection arguments are added only for the front end when a host is
                          // set. The console program gets its configuration file instead.
                          if (Params.ExeMode == UpdateParams.ExecutingMethod.FrontEnd && Params.Host != "")
                              SII.Arguments += String.Format("\"host={0}\" port={1} \"user={2}\" \"pass={3}\"", Params.Host, Params.Port, Params.User, Params.Password);

                          if (Params.ExeMode == UpdateParams.ExecutingMethod.Console && Params.ConfFile != "")
                          {
                              SII.Arguments += String.Format("\"conf={0}\"", Params.ConfFile);
                          }

                          string LoggedArguments = SII.Arguments;
                          // The password is masked only in the logged command line; the real
                          // arguments still carry it.
                          if (!String.IsNullOrEmpty(Params.Password))
                              LoggedArguments = LoggedArguments.Replace("pass=" + Params.Password, "pass=****");
                          Logs(String.Format("Lancement «{0}»...", SII.FileName + " " + LoggedArguments));
                          Process.Start(SII);
                          break;

                      case UpdateParams.ExecutingMethod.Service:
                          try
                             {
                              Logs ("Lancement du service...");
                              // Service mode restarts the service by name. A failure is logged
                              // with its full exception text and is not rethrown.
                              ServiceController ServiceCtrl = new ServiceController(Params.ServiceName);

                              ServiceCtrl.Start();
                              ServiceCtrl.Close();
                             }
                          catch (Exception se)
                             {
                              Logs (se.ToString());
                             }
                          break;
                    }
                 
                  Logs ("Lancement effectué !");
                 }
              else
                 { // On doit encore prendre en compte un patch
                  Logs ("Renvoi UPDATE.EXE pour autre mise à jour...");
                                    
                  const string resetter = "update.exe";
                  // The next patch folder's own update.exe is preferred, with the copy in
                  // WorkingDir as the fallback.
                  string ExeFile = Params.Patches[0] + "/" + resetter;
                  if (!File.Exists (ExeFile))
                      ExeFile = Params.WorkingDir + resetter;

                  ProcessStartInfo SII = new ProcessStartInfo();
                  SII.FileName = ExeFile;
                  if (Environment.OSVersion.Platform == PlatformID.Unix)
                     {
                     SII.FileName = "mono";
                     SII.Arguments = "\"" + ExeFile + "\" ";
                     }
                  try
                     {
                     // The remaining parameters, including the shortened Patches list, are saved
                     // to a file. Its path is passed after the "argfile" keyword that Main
                     // recognises.
                     SII.Arguments += "argfile \"" + Params.SaveIntoArgsFile() + "\"";
                     }
                  catch (Exception e)
                     {
                      throw new Exception("Erreur à la compilation des paramètres de mise à jour", e);
                     }
                  Process.Start(SII);
                 }
             }
          catch (Exception E)
           {
            // Any error logs its message, sets exit code -1 and closes the window. The finally
            // block still runs before the return.
            Logs ("ERR : " + E.Message);
            StopUpdate(-1);
            return;
           }
         finally
           {
            try
              {
               // The staged folder is deleted recursively whether the update succeeded, was
               // reverted or threw.
               if (MainPath != "")
                   System.IO.Directory.Delete (MainPath, true);
              }
            catch{}
            }
          // Reached whenever the try completes, including after a revert, so the exit code is 0 in
          // those cases too.
          StopUpdate(0);
}
    	
    	private static void SuppressionFile()
    	{
    		// The relative name is resolved against the current working directory, and File.Delete
    		// does not throw when the file is absent.
    		System.IO.File.Delete("tpe.dll");
    	}
  }
}
