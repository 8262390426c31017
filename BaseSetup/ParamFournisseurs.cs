/*
 * Builds the supplier list window and, through ListeCoordonnees, shares the column and SQL setup
 * that the supplier list and the contact lists use. Construit adds name, town and phone columns
 * and makes the name the ascending search column. It also limits rows to quarantaine = 0 and sets
 * the table, the key field and the type name of the form to open.
 */
using System;
using Browse;
using Listes;
using LoadResources;
using Templates;

namespace BaseSetup
{
    /// <summary>
    /// Liste des fournisseurs (table fournisseur) hors quarantaine ; la fiche est ParamFournisseursModif.
    /// </summary>
    public class ParamFournisseurs : ManagingWindow
    {
        public ParamFournisseurs()
        {
            ListeCoordonnees.Construit(browse, "f", "fournisseur AS f", "f.no_fournisseur", "BaseSetup.ParamFournisseursModif, BaseSetup", "Fournisseur");
            this.Name = "ParamFournisseurs";
            this.Text = LoadPack.Translate("Gestion des fournisseurs");
            this.Intro = LoadPack.Translate("Les fournisseurs livrent les articles de leurs marques.");
        }
    }

    /// <summary>
    /// Colonnes des listes fournisseurs, marques et contacts : nom, ville, téléphone.
    /// </summary>
    internal static class ListeCoordonnees
    {
        internal static void Construit(Browse.Browse Liste, string Alias, string Table, string Reference, string Fiche, string Nom)
        {
            // Alias prefixes each field name, so an alias of f gives f.nom, f.ville, f.tel1 and
            // f.quarantaine.
            BrowseColumnHeader ColonneNom = Colonne(Liste, Alias + ".nom", Nom, 200);
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = ColonneNom;
            Recherche.OrdreCroissant = true;
            Liste.ColonnesRecherche.Add(Recherche);
            Liste.Columns.AddRange(new BColumnHeader[] { ColonneNom, Colonne(Liste, Alias + ".ville", "Ville", 150), Colonne(Liste, Alias + ".tel1", "Téléphone", 110) });
            Liste.SqlAddTable = Table;
            Liste.SqlAddWhere = Alias + ".quarantaine = 0";
            Liste.SqlChampDeReference = Reference;
            Liste.TypeFormSaisie = Fiche;
        }

        static BrowseColumnHeader Colonne(Browse.Browse Liste, string Champ, string Texte, int Largeur)
        {
            BrowseColumnHeader Colonne = new BrowseColumnHeader();
            Colonne.ChampSQL = Champ;
            Colonne.Text = LoadPack.Translate(Texte);
            Colonne.Width = Largeur;
            // Every column shows its values in upper case, and its header text goes through
            // LoadPack.Translate.
            Colonne.FormatChamp = ColumnCasing.Upper;
            Colonne.ListView = Liste;
            return Colonne;
        }
    }
}
