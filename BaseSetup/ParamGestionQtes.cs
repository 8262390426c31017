using System;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;

namespace BaseSetup
{
    /// <summary>
    /// Grilles quantitatives (grille_qte) du groupe de la grille de tailles donnée par Filtre ; Entrée ou
    /// double-clic renvoie le no_grille_qte choisi par OnSelect puis ferme la fenêtre.
    /// </summary>
    public class ParamGestionQtes : Templates.ManagingParent
    {
        private Browse.Browse browseGrilles;

        public ParamGestionQtes()
        {
            Text = LoadPack.Translate("Grilles quantitatives");
            Size = new System.Drawing.Size(420, 320);
            browseGrilles = new Browse.Browse();
            browseGrilles.AjouteColonne("q.libelle", "Libellé", 300, ColumnCasing.Normal);
            browseGrilles.SqlAddTable = "grille_qte AS q";
            browseGrilles.SqlChampDeReference = "q.no_grille_qte";
            browseGrilles.Dock = DockStyle.Fill;
            browseGrilles.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Choisir(); };
            browseGrilles.DoubleClick += delegate(object sender, EventArgs e) { Choisir(); };
            Controls.Add(browseGrilles);
        }

        /// <summary>Filtre : no_grille_taille dont le groupe de tailles restreint les grilles listées.</summary>
        public override void Filtre(object Filtre)
        {
            long NoGrilleTaille = 0;
            long.TryParse(Convert.ToString(Filtre), out NoGrilleTaille);
            browseGrilles.SqlAddWhere = "q.quarantaine = 0 AND q.no_groupe_taille = (SELECT t.no_groupe_taille FROM grille_taille AS t WHERE t.no_grille_taille = " + NoGrilleTaille + ")";
            browseGrilles.GeneListe();
        }

        private void Choisir()
        {
            if (!browseGrilles.SelectValide()) return;
            BrowseEventDataArgs e = new BrowseEventDataArgs();
            e.ChampDeSelection = browseGrilles.ChampDeReference;
            RaiseOnSelect(this, e);
            Close();
        }
    }
}
