using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SetupRensaren.Components;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Choix du type d'installation : le serveur (service de réplication et PostgreSQL) ou un poste
    /// de travail, qui coche ses composants ; les étapes des composants cochés suivent.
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
        private CheckedListBox checkedListBoxComposants;
        private TComponentCollection _Composants;

        public TypeInstall()
            : base(Utils.Translate("Type d'installation"), Utils.Translate("Choisissez ce que [ProductName] doit installer sur cette machine."), "ImageUpdate.jpg")
        {
            labelText.Height = 40;
            radioButtonServeur = new RadioButton();
            radioButtonServeur.Text = Utils.Translate("Serveur : service de réplication, base de données et terminal d'accès");
            radioButtonServeur.SetBounds(30, 90, 300, 36);
            radioButtonServeur.Checked = true;
            radioButtonServeur.CheckedChanged += new EventHandler(radioButtonServeur_CheckedChanged);
            radioButtonPoste = new RadioButton();
            radioButtonPoste.Text = Utils.Translate("Poste de travail : terminal d'accès");
            radioButtonPoste.SetBounds(30, 126, 300, 20);
            checkedListBoxComposants = new CheckedListBox();
            checkedListBoxComposants.CheckOnClick = true;
            checkedListBoxComposants.SetBounds(30, 152, 300, 140);
            panelLeft.Controls.Add(radioButtonServeur);
            panelLeft.Controls.Add(radioButtonPoste);
            panelLeft.Controls.Add(checkedListBoxComposants);

            _Composants = new TComponentCollection(new TComponent[] {
                new PostgreSQL(), new Replicateur(), new FrontEnd(), new RensarenSyncTools(),
                new AideVideos(), new DeployTestBDD(), new UpgradeFromOldSystem() });
            foreach (TComponent Composant in _Composants.Values)
                if (Composant.AvailableForThisSystem)
                    checkedListBoxComposants.Items.Add(Composant);
            CocheEdition();
        }

        private TTypeInstall Edition
        {
            get { return radioButtonServeur.Checked ? Serveur : Poste; }
        }

        /// <summary>
        /// Coche les composants de l'édition choisie qui s'installent par défaut
        /// </summary>
        private void CocheEdition()
        {
            for (int i = 0; i < checkedListBoxComposants.Items.Count; i++)
            {
                TComponent Composant = (TComponent)checkedListBoxComposants.Items[i];
                checkedListBoxComposants.SetItemChecked(i, Composant.DefaultInstall && Array.IndexOf(Edition.Tags, Composant.Id) >= 0);
            }
        }

        private void radioButtonServeur_CheckedChanged(object sender, EventArgs e)
        {
            CocheEdition();
        }

        /// <summary>
        /// Les composants cochés, dans l'ordre de l'édition puis dans celui de la liste
        /// </summary>
        public override SetupElement GetNext()
        {
            List<string> Tags = new List<string>();
            foreach (string Tag in Edition.Tags)
                if (_Composants.ContainsKey(Tag) && checkedListBoxComposants.CheckedItems.Contains(_Composants[Tag]))
                    Tags.Add(Tag);
            foreach (TComponent Composant in checkedListBoxComposants.CheckedItems)
                if (!Tags.Contains(Composant.Id))
                    Tags.Add(Composant.Id);
            _Composants.Install(new TTypeInstall(Tags.ToArray()));
            return base.GetNext();
        }
    }
}
