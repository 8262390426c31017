using System;
using System.Windows.Forms;
using SetupRensaren.Components;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Choix du type d'installation : le serveur (service de réplication et PostgreSQL) ou un poste
    /// de travail ; les étapes des composants choisis suivent.
    /// </summary>
    public class TypeInstall : SetupTextElement
    {
        /// <summary>
        /// Serveur : service de réplication, PostgreSQL, terminal d'accès, outils des terminaux portables, vidéos d'aide
        /// </summary>
        public static readonly TTypeInstall Serveur = new TTypeInstall("SR", "POSTGRESQL", "FE", "PST", "VIDEO");
        /// <summary>
        /// Poste de travail : terminal d'accès, outils des terminaux portables, vidéos d'aide
        /// </summary>
        public static readonly TTypeInstall Poste = new TTypeInstall("FE", "PST", "VIDEO");

        private RadioButton radioButtonServeur;
        private RadioButton radioButtonPoste;

        public TypeInstall()
            : base(Utils.Translate("Type d'installation"), Utils.Translate("Choisissez ce que [ProductName] doit installer sur cette machine."), "ImageUpdate.jpg")
        {
            labelText.Height = 40;
            radioButtonServeur = new RadioButton();
            radioButtonServeur.Text = Utils.Translate("Serveur : service de réplication, base de données et terminal d'accès");
            radioButtonServeur.SetBounds(30, 100, 300, 36);
            radioButtonServeur.Checked = true;
            radioButtonPoste = new RadioButton();
            radioButtonPoste.Text = Utils.Translate("Poste de travail : terminal d'accès");
            radioButtonPoste.SetBounds(30, 140, 300, 20);
            panelLeft.Controls.Add(radioButtonServeur);
            panelLeft.Controls.Add(radioButtonPoste);
        }

        public override SetupElement GetNext()
        {
            TComponentCollection Composants;
            try
            {
                Composants = new TComponentCollection(new TComponent[] {
                    new PostgreSQL(), new Replicateur(), new FrontEnd(), new RensarenSyncTools(),
                    new AideVideos(), new DeployTestBDD(), new UpgradeFromOldSystem() });
            }
            catch (Exception ex)
            {
                return EndInstallWithError.OneError(ex);
            }
            Composants.Install(radioButtonServeur.Checked ? Serveur : Poste);
            return base.GetNext();
        }
    }
}
