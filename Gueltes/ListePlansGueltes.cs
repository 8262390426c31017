/*
 * Lists the planguelte rows by label, start date and end date, searching on the label in ascending
 * order. Creating or editing a row opens DefinePlan, which is named by its assembly-qualified
 * type.
 */
using System;
using Browse;
using Listes;
using Templates;

namespace Gueltes
{
    /// <summary>
    /// Liste des plans de gueltes (planguelte) ; création et modification par DefinePlan, qui reçoit
    /// le numéro du plan ("" pour un nouveau) et la liste à rafraîchir.
    /// </summary>
    public class ListePlansGueltes : ManagingWindow
    {
        private BrowseColumnHeader bLibelle = new BrowseColumnHeader();
        private BrowseColumnHeader bDebut = new BrowseColumnHeader();
        private BrowseColumnHeader bFin = new BrowseColumnHeader();

        public ListePlansGueltes()
        {
            // The column fields use the alias p, declared by SqlAddTable below.
            bLibelle.ChampSQL = "p.libelle";
            bLibelle.Text = "Plan";
            bLibelle.Width = 200;
            bDebut.ChampSQL = "p.datedebut";
            bDebut.Text = "Début";
            bDebut.Width = 90;
            bDebut.FormatChamp = ColumnCasing.Date;
            bFin.ChampSQL = "p.datefin";
            bFin.Text = "Fin";
            bFin.Width = 90;
            bFin.FormatChamp = ColumnCasing.Date;
            // The three columns appear in this order.
            browse.Columns.AddRange(new BColumnHeader[] { bLibelle, bDebut, bFin });
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = bLibelle;
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.SqlAddTable = "planguelte AS p";
            // The selected row's p.no_planguelte reaches EventModification as ChampDeSelection,
            // which is turned into the string number passed to DefinePlan.
            browse.SqlChampDeReference = "p.no_planguelte";
            browse.TypeFormSaisie = typeof(DefinePlan).AssemblyQualifiedName;
            // An empty number tells DefinePlan to create a plan, and the browse is passed along so
            // it can be refreshed.
            browse.EventCreation += delegate(object sender, BrowseEventDataArgs e) { e.BrowseContext = new object[] { "", browse }; };
            browse.EventModification += delegate(object sender, BrowseEventDataArgs e) { e.BrowseContext = new object[] { Convert.ToString(e.ChampDeSelection), browse }; };

            Text = "Plans de gueltes";
            Intro = "Les plans de gueltes intéressent les vendeurs aux ventes des modèles ou des clients choisis.";
            Picture = "paramModReg";
            Name = "ListePlansGueltes";
        }
    }
}
