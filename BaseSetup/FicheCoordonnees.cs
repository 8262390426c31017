using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;

namespace BaseSetup
{
    /// <summary>
    /// Mise en page des fiches fournisseur, marque et contact : un libellé et sa zone de saisie par
    /// ligne, sur deux colonnes dans le groupe principal.
    /// </summary>
    internal static class FicheCoordonnees
    {
        const int Ligne = 26;

        /// <summary>Ajoute Saisie sous son libellé à la ligne Rang de la colonne Colonne (0 ou 1)</summary>
        internal static T Ajoute<T>(Control Groupe, int Colonne, int Rang, string Libelle, string Nom, T Saisie) where T : Control
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            Label.SetBounds(9 + Colonne * 330, 22 + Rang * Ligne, 100, 16);
            Saisie.Name = Nom;
            Saisie.SetBounds(110 + Colonne * 330, 20 + Rang * Ligne, 210, 21);
            Groupe.Controls.Add(Label);
            Groupe.Controls.Add(Saisie);
            return Saisie;
        }

        internal static TextBox Texte(Control Groupe, int Colonne, int Rang, string Libelle, string Nom)
        {
            return Ajoute(Groupe, Colonne, Rang, Libelle, Nom, new TextBox());
        }

        /// <summary>Recherche du pays, le pays par défaut de l'utilisateur proposé</summary>
        internal static AvTextBox.AvRechFile Pays(Control Groupe, int Colonne, int Rang)
        {
            AvTextBox.AvRechFile Pays = Ajoute(Groupe, Colonne, Rang, "Pays", "avRechFilePays", new AvTextBox.AvRechFile());
            Pays.TableToUse = AvTextBox.AvRechFile.table.Pays;
            return Pays;
        }

        internal static void PaysDefaut(AvTextBox.AvRechFile Pays)
        {
            string Defaut = Parametre.CurrentUser.Params.Comportement.PaysDefaut;
            long No;
            if (long.TryParse(Defaut, out No)) Pays.ChoixNo = No;
        }

        /// <summary>Groupe principal de la fiche, en haut, de Rangs lignes</summary>
        internal static VGroupBox Groupe(string Titre, int Rangs)
        {
            VGroupBox Groupe = new VGroupBox();
            Groupe.Name = "vGroupMain";
            Groupe.Text = LoadPack.Translate(Titre);
            Groupe.Dock = DockStyle.Top;
            Groupe.Height = 30 + Rangs * Ligne;
            return Groupe;
        }
    }
}
