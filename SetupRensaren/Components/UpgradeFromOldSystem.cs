using System;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren.Components
{
    public class UpgradeFromOldSystem : TComponent
    {
        public enum OldSystemType { ZalvarenWIN, Sigma, Virginie, Unknown };
        public static OldSystemType OldSystem = OldSystemType.ZalvarenWIN;
        public static string OldSystemName = "";

        static UpgradeFromOldSystem()
        {
            switch (Application.CompanyName.ToLower().Trim())
            {
                case "zalvaren informatique":
                    OldSystemName = "ZalvarenWIN v.11";
                    OldSystem = OldSystemType.ZalvarenWIN;
                    break;

                case "brirarix":
                    OldSystemName = "Sigma";
                    OldSystem = OldSystemType.Unknown;
                    break;

                case "ibr":
                    OldSystemName = "Virginie";
                    OldSystem = OldSystemType.Unknown;
                    break;

                default:
                    OldSystemName = "";
                    OldSystem = OldSystemType.Unknown;
                    break;
            }

            // Ne pas désactiver !!!! Car la plupart des utilisateurs de Vegawin mettent comme nom de société, des noms "Personalisé"....
            OldSystemName = "ZalvarenWIN v.11";
            OldSystem = OldSystemType.ZalvarenWIN;
        }

        public override Boolean AvailableForThisSystem { get { if (OldSystem == OldSystemType.Unknown) return false; return true; } }
        public override Boolean Installable { get { if (SetupWindow.Parametres.Login != "") return true; return false; } }

        protected override string GetId() { return "UPGRADE"; }
        protected override string GetName() { return Utils.StringFormat("Outils de migration depuis «{0}»", OldSystemName); }
        protected override string GetDescription() { return Utils.StringFormat("Si vous migrez votre infrastructure de gestion depuis {0}, vous devez choisir ce composant afin de convertir vos données dans votre nouveau logiciel.", OldSystemName); }
        protected override string GetFileName() { return ""; }
        protected override bool GetToInstall() { return false; }
        protected override string GetIconeLnk() { return "upgrade"; }
        protected override decimal GetFileSize() { return 1000; }
        protected override int GetPriority() { return 1000; }

        public override string ToString() { return Name; }

        protected override SetupElement[] GetSetupElements() { return null; }

        public override void Install(Progress SourceInstall)
        {
        }
    }
}
