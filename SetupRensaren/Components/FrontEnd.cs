using System;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using IWshRuntimeLibrary;
using IO = System.IO;
using System.Runtime.InteropServices;

namespace SetupRensaren.Components
{
    /// <summary>Light-client Winform</summary>
    public class FrontEnd : TComponent
    {
        [DllImport("gdi32.dll")]
        static extern int AddFontResource(string lpFilename);
        private string _DirectoryName = "FrontEnd";

        protected override string GetId() { return "FE"; }
        protected override string GetName() { return Utils.Translate("Terminal d'accès"); }
        protected override string GetDescription() { return Utils.Translate("Le terminal d'accès est l'interface graphique qui vous permet de manipuler vos données. Vous pouvez l'installer sur n'importe quelle machine de votre réseau."); }
        protected override string GetFileName() { return ArchiveSearcher.LookForArchive(); }
        protected override bool GetToInstall() { return true; }
        protected override string GetIconeLnk() { return "frontend"; }
        protected override decimal GetFileSize() { return 12; }
        protected override int GetPriority() { return 1000; }

        public override string ToString() { return Name; }

        public override void Install(Progress SourceInstall)
        {
            Traitment TraitMent = SourceInstall.InstallTraitment;
            SourceInstall.SetStep(Utils.Translate("Installation des fichiers du terminal d'accès"));

            char sep = System.IO.Path.DirectorySeparatorChar;
            string source = IO.Path.GetDirectoryName(Application.ExecutablePath) + sep;
            string dest = SetupWindow.Parametres.InstallPath + sep + _DirectoryName;

            Utils.Unzip(TraitMent, source + FileName, dest, null);


            #region Dossiers et droits d'accès

            SourceInstall.SetStep(Utils.Translate("Mise en place des polices de caractère"));
            string windir = IO.Path.GetPathRoot(Environment.SystemDirectory);
            string fontsFolder = string.Format("{0}windows{1}fonts", windir, sep);
            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            FileSystemAccessRule fsar = new FileSystemAccessRule(sid, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);

            // Je crée uniquement si ces dossiers n'existent pas
            string cacheFolder = String.Format("{0}{1}Cache", dest, sep, Application.ProductName);
            string localFolder = String.Format("{0}{1}Local", dest, sep, Application.ProductName);
            if (!Directory.Exists(cacheFolder)) Directory.CreateDirectory(cacheFolder);
            if (!Directory.Exists(localFolder)) Directory.CreateDirectory(localFolder);

            // Gestion des droits 
            DirectorySecurity ds = Directory.GetAccessControl(dest);
            ds.SetAccessRule(fsar);
            Directory.SetAccessControl(dest, ds);

            ds = Directory.GetAccessControl(cacheFolder);
            ds.SetAccessRule(fsar);
            Directory.SetAccessControl(cacheFolder, ds);

            ds = Directory.GetAccessControl(localFolder);
            ds.SetAccessRule(fsar);
            Directory.SetAccessControl(localFolder, ds);
            #endregion

            #region Polices de caractère

            try
            {
                foreach (string resource in System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames())
                {
                    if (resource.IndexOf(".Polices.") > 0 && resource.ToUpper().IndexOf(".TTF") > 0)
                    {
                        string destiPolice = fontsFolder + IO.Path.DirectorySeparatorChar + resource.Replace(System.Reflection.Assembly.GetExecutingAssembly().GetName(false).Name + ".Resources.Polices.", "");
                        if (!File.Exists(destiPolice))
                        {
                            using (Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                            {
                                using (FileStream fileStream = File.OpenWrite(destiPolice))
                                {
                                    Byte[] buffer = new byte[resourceStream.Length];
                                    resourceStream.Read(buffer, 0, buffer.Length);
                                    fileStream.Write(buffer, 0, buffer.Length);
                                    fileStream.Close();
                                }
                                AddFontResource(destiPolice);
                                resourceStream.Close();
                            }
                        }

                        if (TraitMent != null)
                            TraitMent.CancelCheck();
                    }
                }

                
            }
            catch (Exception e)
            {
                throw new Exception("L'installation des polices de caractère a échoué : " + e.Message);
            }
            #endregion

            #region Ajout des raccourcis
            SourceInstall.SetStep(Utils.Translate("Création des raccourcis"));

            string premiereFaceExe = dest + sep + Application.ProductName + ".exe";

            // On intègre des raccourcis pour démarrer l'application
            try
            {
                WshShell WshShell = new WshShellClass();

                // Création du raccourci sur le bureau
                string premiereFaceName = Application.ProductName;
                string premiereFaceShortcutFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + sep + premiereFaceName + ".lnk";
                File.Delete(premiereFaceShortcutFolder); // Si un précédent raccourcis existe, je le supprime, pour éviter qu'il n'y ai un fichier verouillé
                IWshShortcut premiereFaceShortcut = (IWshShortcut)WshShell.CreateShortcut(premiereFaceShortcutFolder);
                premiereFaceShortcut.IconLocation = premiereFaceExe + ",0";
                premiereFaceShortcut.WorkingDirectory = dest;
                premiereFaceShortcut.Description = Utils.StringFormat("Démarrer {0}", premiereFaceName);
                premiereFaceShortcut.TargetPath = premiereFaceExe;

                premiereFaceShortcut.Save();
                if (TraitMent != null) TraitMent.CancelCheck();

                // Création du raccourci dans les programmes du menu démarrer de windows
                string programsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                Directory.CreateDirectory(programsFolder + sep + premiereFaceName);
                string quickLaunchFolder = String.Format("{0}{1}{2}{3}{4}.lnk", programsFolder, sep, premiereFaceName, sep, premiereFaceName);
                File.Delete(quickLaunchFolder); // Si un précédent raccourcis existe, je le supprime, pour éviter qu'il n'y ai un fichier verouillé

                IWshShortcut premiereFaceDesktopShortcut = (IWshShortcut)WshShell.CreateShortcut(quickLaunchFolder);
                premiereFaceDesktopShortcut.IconLocation = premiereFaceExe + ",0";
                premiereFaceDesktopShortcut.Description = Utils.StringFormat("Démarrer {0}", premiereFaceName);
                premiereFaceDesktopShortcut.TargetPath = premiereFaceExe;
                premiereFaceDesktopShortcut.WorkingDirectory = dest;
                premiereFaceDesktopShortcut.Save();

                if (TraitMent != null) TraitMent.CancelCheck();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Impossibilité de créer les raccourcis nécessaires");
            }
            #endregion
        }

    }
}
