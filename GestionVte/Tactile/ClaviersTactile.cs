using Templates;
using Listes;
using Browse;

namespace GestionVte.Tactile
{
    /// <summary>
    /// Liste des claviers tactiles (table clavierstactile) que les caisses affichent : ouverte par
    /// le menu Base de travail › Matériels › Claviers tactiles et par la recherche des claviers
    /// (AvRechFile, table ClaviersTactiles) ; un clavier s'ouvre dans sa fiche ModifClavierTactile.
    /// </summary>
    public class ClaviersTactile : ManagingWindow
    {
        public ClaviersTactile()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("ct.libelle", "Clavier", 250, ColumnCasing.Style);
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.SqlAddTable = "clavierstactile AS ct";
            browse.SqlChampDeReference = "ct.no_clavierstactile";
            browse.TypeFormSaisie = "GestionVte.Tactile.ModifClavierTactile, GestionVte";
            ClientSize = new System.Drawing.Size(448, 291);
            Intro = "Les claviers tactiles affichés par les caisses.";
            Name = "ClaviersTactile";
            Rights = IOLicence.CSTRights.Designer_ClavierTactil;
            Text = "Fenêtre des claviers tactiles";
            ResumeLayout(false);
        }
    }
}
