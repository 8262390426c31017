/*
 * Builds a scrollable form of three text boxes and fourteen lookup fields, each with a translated
 * label, placed on a two-column grid by the _Texte and _Recherche helpers. The fields are public
 * so the owning screen can read and check them directly. ResetObject clears every field, and
 * Annulation does only that.
 */
using System.Drawing;
using System.Windows.Forms;
using AvTextBox;
using LoadResources;
using MelnoBex;

namespace GestionVte.Lot
{
    /// <summary>
    /// Fiche du modèle d'un lot (onglet « Modèles par lots » de SaisiePlanLot) : son code, ses
    /// libellés de modèle et de critère, et ses rattachements (marque, étiquette, taxes, saison,
    /// collection, catégories, sous-famille, niveaux), que l'enregistrement du plan donne au modèle
    /// du lot.
    /// </summary>
    public class ChampModele : VUserControl
    {
        public VTextBox avModele;
        public VTextBox vLibelleModele;
        public VTextBox vLibelleCritere;
        public AvRechFile avMarque;
        public AvRechFile avEtiquette;
        public AvRechFile avTaxes;
        public AvRechFile avSaison;
        public AvRechFile avCollection;
        public AvRechFile avSousFamille;
        public AvRechFile avCat1;
        public AvRechFile avCat2;
        public AvRechFile avCat3;
        public AvRechFile avCat4;
        public AvRechFile avNiveau1;
        public AvRechFile avNiveau2;
        public AvRechFile avNiveau3;
        public AvRechFile avNiveau4;

        public ChampModele()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column 0 holds the code, the two labels and the first attachments in rows 0 to 8, while
        /// column 1 holds the four categories and the four levels in rows 0 to 7.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            avModele = _Texte("Code modèle", 0, 0);
            vLibelleModele = _Texte("Libellé modèle", 0, 1);
            vLibelleCritere = _Texte("Libellé critère", 0, 2);
            avMarque = _Recherche("Marque", AvRechFile.table.Marque, 0, 3);
            avSousFamille = _Recherche("Sous-famille", AvRechFile.table.Sous_famille, 0, 4);
            avEtiquette = _Recherche("Etiquette", AvRechFile.table.Etiquette, 0, 5);
            avTaxes = _Recherche("Taxes", AvRechFile.table.GroupeTaxes, 0, 6);
            avSaison = _Recherche("Saison", AvRechFile.table.Saison, 0, 7);
            avCollection = _Recherche("Collection", AvRechFile.table.Collection, 0, 8);
            avCat1 = _Recherche("Catégorie 1", AvRechFile.table.Catégorie1, 1, 0);
            avCat2 = _Recherche("Catégorie 2", AvRechFile.table.Catégorie2, 1, 1);
            avCat3 = _Recherche("Catégorie 3", AvRechFile.table.Catégorie3, 1, 2);
            avCat4 = _Recherche("Catégorie 4", AvRechFile.table.Catégorie4, 1, 3);
            avNiveau1 = _Recherche("Niveau 1", AvRechFile.table.Niveau1, 1, 4);
            avNiveau2 = _Recherche("Niveau 2", AvRechFile.table.Niveau2, 1, 5);
            avNiveau3 = _Recherche("Niveau 3", AvRechFile.table.Niveau3, 1, 6);
            avNiveau4 = _Recherche("Niveau 4", AvRechFile.table.Niveau4, 1, 7);
            AutoScroll = true;
            Name = "ChampModele";
            Size = new Size(436, 200);
            ResumeLayout(false);
        }

        /// <summary>
        /// Each cell is 215 pixels further right per column and 24 pixels further down per row, so
        /// column 1, row 7 puts the label at (219, 172).
        /// </summary>
        private void _Libelle(string Texte, int Colonne, int Ligne)
        {
            VLabel Libelle = new VLabel();
            Libelle.Text = LoadPack.Translate(Texte);
            Libelle.TextAlign = ContentAlignment.MiddleLeft;
            Libelle.Location = new Point(4 + 215 * Colonne, 4 + 24 * Ligne);
            Libelle.Size = new Size(85, 20);
            Controls.Add(Libelle);
        }

        private VTextBox _Texte(string Texte, int Colonne, int Ligne)
        {
            _Libelle(Texte, Colonne, Ligne);
            VTextBox Champ = new VTextBox();
            // The field starts 86 pixels after its label, so column 1, row 7 puts it at (305,
            // 172).
            Champ.Location = new Point(90 + 215 * Colonne, 4 + 24 * Ligne);
            Champ.Size = new Size(120, 20);
            Controls.Add(Champ);
            return Champ;
        }

        private AvRechFile _Recherche(string Texte, AvRechFile.table Table, int Colonne, int Ligne)
        {
            _Libelle(Texte, Colonne, Ligne);
            AvRechFile Champ = new AvRechFile();
            Champ.TableToUse = Table;
            Champ.Location = new Point(90 + 215 * Colonne, 4 + 24 * Ligne);
            Champ.Size = new Size(120, 21);
            Controls.Add(Champ);
            return Champ;
        }

        /// <summary>Vide la fiche.</summary>
        public void ResetObject()
        {
            avModele.Text = "";
            vLibelleModele.Text = "";
            vLibelleCritere.Text = "";
            // This array lists all fourteen lookups, so a lookup added to the form must also be
            // added here or it keeps its value after a reset.
            foreach (AvRechFile Champ in new AvRechFile[] { avMarque, avEtiquette, avTaxes, avSaison, avCollection, avSousFamille,
                avCat1, avCat2, avCat3, avCat4, avNiveau1, avNiveau2, avNiveau3, avNiveau4 })
                Champ.ResetObject();
        }

        /// <summary>Abandonne la saisie en cours du modèle (on quitte l'onglet).</summary>
        public void Annulation()
        {
            ResetObject();
        }
    }
}
