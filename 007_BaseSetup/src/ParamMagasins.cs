using Browse;
using Listes;
using Templates;

namespace BaseSetup
{
    /// <summary>
    /// Liste des magasins (Base de travail › Entités › Magasins, fenêtre de modification des choix
    /// de magasin) : code, nom, ville, pays, monnaie et société. ParamMagasinsc la reprend sur la
    /// vue des magasins de transfert.
    /// </summary>
    public class ParamMagasins : ManagingWindow
    {
        public ParamMagasins()
        {
            string[][] Colonnes = new string[][] {
                new string[] { "m.code_magasin", "Code" }, new string[] { "m.nom", "Magasin" }, new string[] { "m.ville", "Ville" },
                new string[] { "p.pays", "Pays" }, new string[] { "s.nom", "Monnaie" }, new string[] { "o.nom", "Société" } };
            foreach (string[] Colonne in Colonnes)
            {
                BrowseColumnHeader Entete = new BrowseColumnHeader();
                Entete.ChampSQL = Colonne[0];
                Entete.Text = Colonne[1];
                Entete.Width = 100;
                browse.Columns.Add(Entete);
            }
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.Columns[0];
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            NomDeSauveGarde = "magasin";
            browse.SqlAddTable = "magasin AS m LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) LEFT JOIN monnaies AS s ON (s.no_monnaies = m.no_monnaies) LEFT JOIN societe AS o ON (o.no_societe = m.no_societe)";
            browse.SqlChampDeReference = "m.no_magasin";
            browse.TypeFormSaisie = "BaseSetup.ParamMagasinsModif, BaseSetup";
            Text = "Fenêtre des magasins";
            Intro = "Gérer ici les magasins.";
            Picture = "paramMagasin";
            Name = "ParamMagasins";
        }
    }
}
