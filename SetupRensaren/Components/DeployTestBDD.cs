using System;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren.Components
{
    public class DeployTestBDD : TComponent
    {
        public static Boolean DeployTestBase = false;

        public override Boolean AvailableForThisSystem { get { return true; } }
        public override Boolean Installable { get { if (SetupWindow.Parametres.Login != "") return true; return false; } }

        protected override string GetId() { return "BDDTEST"; }
        protected override string GetName() { return Utils.StringFormat("Base de données de test"); }
        protected override string GetDescription() { return Utils.StringFormat("Déploie une base de données de test afin de pouvoir essayer le programme en toute tranquilité !"); }
        protected override string GetFileName() { return ""; }
        protected override bool GetToInstall() { return false; }
        protected override string GetIconeLnk() { return "dbbtest"; }
        protected override decimal GetFileSize() { return 40; }
        protected override int GetPriority() { return 1; }

        public override string ToString() { return Name; }

        protected override SetupElement[] GetSetupElements() { return null; }

        public override void Install(Progress SourceInstall)
        {
            DeployTestBase = true;
        }
    }
}
