using System;
using System.IO;
using System.Windows.Forms;

using SetupRensaren.Utilitaire;

namespace SetupRensaren.Components
{
    /// <summary>Vidéos d'aide</summary>
    public class AideVideos : TComponent
    {
        protected Progress SourceInstall;

        protected override string GetId() { return "VIDEO"; }
        protected override string GetName() { return Utils.Translate("Vidéos d'aide"); }
        protected override string GetDescription() { return Utils.Translate("Copie sur votre disque dur les vidéos d'aide pour Rensaren."); }
        protected override string GetFileName() { return ""; }
        protected override bool GetToInstall() { return true; }
        protected override string GetIconeLnk() { return "video"; }
        protected override decimal GetFileSize() { return 100; }
        protected override int GetPriority() { return 0; }

        public override string ToString() { return Name; }
        public override bool Installable { get { return true; } }

        public override void Install(Progress SourceInstall)
        {
            this.SourceInstall = SourceInstall;

            SourceInstall.SetStep(Utils.Translate("Installation des fichiers du terminal d'accès"));

            char sep = Path.DirectorySeparatorChar;
            string source = Path.GetDirectoryName(Application.ExecutablePath) + sep + "Videos";
            string dest = "FrontEnd" + sep + "Videos";

            string installDest = SetupWindow.Parametres.InstallPath + sep + dest;
            if (!Directory.Exists(installDest))
                Directory.CreateDirectory(installDest);

            foreach (string fileName in Directory.GetFiles(source))
            {
                if (!fileName.EndsWith(".wmv"))
                    continue;

                FileInfo fi = new FileInfo(fileName);
                string installFileName = installDest + sep + fi.Name;
                if (!File.Exists(installFileName)) fi.CopyTo(installFileName);
            }
        }
    }
}
