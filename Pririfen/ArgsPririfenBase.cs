using System.Windows.Forms;
using LoadResources;
using MelnoBex;

namespace Pririfen
{
    /// <summary>
    /// Mise en page des fenêtres d'options des tâches Pririfen (046), ouvertes par le concepteur
    /// de tâches (011 CronTabRecord) : une ligne par option, son libellé à gauche.
    /// </summary>
    public abstract class ArgsPririfenBase : VUserControl
    {
        private int _Haut = 3;

        /// <summary>Le contrôle Saisie, de hauteur Hauteur, sous le libellé donné (vide : sans libellé).</summary>
        protected T AddLigne<T>(string Libelle, T Saisie, int Hauteur) where T : Control
        {
            if (Libelle != null)
            {
                VLabel Label = new VLabel();
                Label.Text = LoadPack.Translate(Libelle.Trim());
                Label.SetBounds(3, _Haut + 3, 160, 20);
                Controls.Add(Label);
            }
            Saisie.SetBounds(166, _Haut, Saisie is CheckBox ? 300 : Saisie.Width, Hauteur);
            Controls.Add(Saisie);
            _Haut += Hauteur + 6;
            MinimumSize = Size = new System.Drawing.Size(620, _Haut);
            return Saisie;
        }

        protected VTextBox AddTexte(string Libelle)
        {
            return AddLigne(Libelle, new VTextBox { Width = 300 }, 20);
        }

        protected VCheckBox AddCase(string Libelle)
        {
            return AddLigne(null, new VCheckBox { Text = LoadPack.Translate(Libelle.Trim()) }, 20);
        }

        protected AvTextBox.AvRechFile AddRecherche(string Libelle, AvTextBox.AvRechFile.table Table)
        {
            return AddLigne(Libelle, new AvTextBox.AvRechFile { TableToUse = Table, Width = 240 }, 21);
        }
    }
}
