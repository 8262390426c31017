using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

using LoadResources;
using logger;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace RepClient.Utilitaires
{
    /// <summary>
    /// Mise à jour du terminal d'accès depuis son service de réplication (RepStream.UpdateNeeded).
    /// Download rapatrie le paquet de la version du service (archive multi-fichiers lue par
    /// MultiFileStreamUnpacker) dans ./update-tmp/ ; UpdateFrontEnd le décompresse et lance
    /// update.exe, qui remplace les fichiers une fois le programme fermé puis le relance connecté
    /// au même service.
    /// </summary>
    public class InstallUpdates
    {
        /// <summary>Répertoire de travail des mises à jour (vidé au démarrage du programme)</summary>
        public const string UpdateDirectory = "update-tmp";

        /// <summary>Nom du paquet sur le service pour une version donnée</summary>
        public const string RemotePackageFormat = "update/rensaren-{0}.pack";

        private VLogger _Logs;
        private RepStream _Replicateur;
        private VNWURL _ProxyURL;
        private ProgressTraitment _Traitment;

        public InstallUpdates(VLogger Logs, ProgressTraitment Traitment, RepStream Replicateur, VNWURL ProxyURL)
        {
            if (Replicateur == null) throw new ArgumentNullException("Replicateur");
            _Logs = Logs;
            _Traitment = Traitment;
            _Replicateur = Replicateur;
            _ProxyURL = ProxyURL;
        }

        /// <summary>
        /// Télécharge le paquet de la version du service ; le service le rapatrie d'abord de son
        /// superviseur s'il ne l'a pas. Rend les fichiers locaux obtenus.
        /// </summary>
        public string[] Download(ProgressTraitment Traitment)
        {
            string Version = _Replicateur.CurrentService.CompilationTag;
            string LocalFile = Path.Combine(Path.GetFullPath(UpdateDirectory), Version + ".pack");
            if (File.Exists(LocalFile)) File.Delete(LocalFile);

            RepFileExchange Exchange = new RepFileExchange(_Logs, _Replicateur, _ProxyURL);
            if (Traitment != null)
                Exchange.Progress += delegate(RepFileExchange Source, RepFileExchange.EventProgressChangeEventArgs Args)
                {
                    Traitment.Stats.CurrentNbToDo = 100;
                    Traitment.Stats.CurrentNbMade = (long)Args.GeneralProgress;
                };
            _Logs.AddNotice(LoadPack.StringFormat("Téléchargement de la mise à jour {0}...", Version));
            Exchange.Download(Traitment, String.Format(RemotePackageFormat, Version), LocalFile, false, true);
            return new string[] { LocalFile };
        }

        /// <summary>
        /// Décompresse chaque paquet dans son répertoire ./update-tmp/&lt;aaaaMMjjHHmmss&gt;/ et lance
        /// update.exe sur la liste de ces répertoires. Url donne le service, l'utilisateur et le mot
        /// de passe de la reconnexion après la mise à jour. Vrai si update.exe est lancé : le
        /// programme doit alors se fermer.
        /// </summary>
        public bool UpdateFrontEnd(string[] Files, VNWURL Url)
        {
            if (Files == null || Files.Length == 0) return false;

            string WorkingDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!WorkingDir.EndsWith(Path.DirectorySeparatorChar.ToString())) WorkingDir += Path.DirectorySeparatorChar;

            // UpdateParams complet de 068 (l'homonyme RepClient.Utilitaires décrit la même chose)
            RepClients.Utilitaires.UpdateParams Params = new RepClients.Utilitaires.UpdateParams();
            Params.WorkingDir = WorkingDir;
            Params.ExeMode = RepClients.Utilitaires.UpdateParams.ExecutingMethod.FrontEnd;
            Params.ExeFullFile = Assembly.GetEntryAssembly().Location;
            Params.Host = Url.Host;
            Params.Port = Url.Port;
            Params.User = Url.User;
            Params.Password = Url.Password;

            DateTime Tag = DateTime.Now;
            foreach (string File in Files)
            {
                string PatchDir = Path.Combine(Path.GetFullPath(UpdateDirectory), Tag.ToString("yyyyMMddHHmmss")) + Path.DirectorySeparatorChar;
                Tag = Tag.AddSeconds(1);
                if (_Traitment != null) _Traitment.CancelCheck();
                Directory.CreateDirectory(PatchDir);
                MultiFileStreamUnpacker.DecompressMultiFileStreamFile(File, PatchDir);
                Params.Patches.Add(PatchDir);
            }

            // update.exe du premier paquet s'il en contient un, sinon celui du programme
            string Updater = Path.Combine(Params.Patches[0], "update.exe");
            if (!System.IO.File.Exists(Updater)) Updater = WorkingDir + "update.exe";
            if (!System.IO.File.Exists(Updater))
                throw new FileNotFoundException(LoadPack.Translate("Le programme de mise à jour est introuvable !"), Updater);

            string Arguments = "argfile \"" + Params.SaveIntoArgsFile() + "\"";
            ProcessStartInfo Start = new ProcessStartInfo();
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Start.FileName = "mono";
                Start.Arguments = "\"" + Updater + "\" " + Arguments;
            }
            else
            {
                Start.FileName = Updater;
                Start.Arguments = Arguments;
            }
            Start.WorkingDirectory = WorkingDir;
            Start.UseShellExecute = false;
            _Logs.AddNotice(LoadPack.StringFormat("Lancement de la mise à jour «{0}»...", Updater));
            Process.Start(Start);
            return true;
        }

        /// <summary>
        /// Donne au groupe ou à l'utilisateur User les droits Rights (hérités par les fichiers et
        /// sous-répertoires) sur le répertoire. Un nom inconnu du système lève
        /// IdentityNotMappedException. Sous Unix les répertoires n'ont pas de liste d'accès : les
        /// droits sont ceux du compte qui les crée et rien n'est changé.
        /// </summary>
        public static void AddDirectorySecurity(string Directory, string User, FileSystemRights Rights, AccessControlType ControlType)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix) return;

            DirectoryInfo Info = new DirectoryInfo(Directory);
            DirectorySecurity Security = Info.GetAccessControl();
            Security.AddAccessRule(new FileSystemAccessRule(new NTAccount(User), Rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, ControlType));
            Info.SetAccessControl(Security);
        }
    }
}
