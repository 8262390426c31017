using System;
using System.Diagnostics;
using System.Windows.Forms;

using SetupRensaren.Utilitaire;

namespace SetupRensaren.Components
{
    /// <summary>Outil de communication avec le PocketPC</summary>
    public class RensarenSyncTools : TComponent
    {
        protected Progress SourceInstall;

        protected override string GetId() { return "PST"; }
        protected override string GetName() { return Utils.Translate("Outils de communication avec le PocketPC"); }
        protected override string GetDescription() { return Utils.Translate("Les outils de communication permettent à Rensaren d'intéragir avec le PocketPC."); }
        protected override string GetFileName() { return SetupWindow.ComPocketPc; }
        protected override bool GetToInstall() { return true; }
        protected override string GetIconeLnk() { return "pocketpc"; }
        protected override decimal GetFileSize() { return 10; }
        protected override int GetPriority() { return 1000; }

        public override string ToString() { return Name; }
        public override bool Installable { get { return true; } }

        public override void Install(Progress SourceInstall)
        {
            this.SourceInstall = SourceInstall;

            SourceInstall.SetStep(Utils.Translate("Installation des outils de communication avec le Pocket PC"));

            ProcessStartInfo PSI = new ProcessStartInfo();

            try
            {
                PSI.FileName = SetupWindow.ComPocketPc;
                PSI.CreateNoWindow = false; PSI.UseShellExecute = true;
                PSI.WindowStyle = ProcessWindowStyle.Hidden;
                using (Process P = Process.Start(PSI)) P.WaitForExit();
            }
            catch (Exception e)
            {
                throw new Exception(Utils.Translate("Erreur à l'installation du logiciel de communication avec le Pocket PC"), e);
            }
        }
    }
}
