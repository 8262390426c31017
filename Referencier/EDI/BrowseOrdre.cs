using System.Collections.Generic;
using Listes;

namespace Referencier.EDI
{
    /// <summary>
    /// Ordre des éléments exportés (ConstructionEDI.CalculListCSV) : chaque ligne est
    /// { « code : description », clé de l'élément } ; la clé reste en dernière colonne pour
    /// retrouver l'élément quand l'utilisateur change l'ordre (ConstructionEDI.SerOrdre)
    /// </summary>
    public class BrowseOrdre : BrowseMem<string[]>
    {
        public BrowseOrdre() : base()
        {
            AppelLigneParLigne += new BrowseMem<string[]>.TAppelLigneParLigne(_AppelLigneParLigne);
        }

        private void _AppelLigneParLigne(List<string[]> Liste, string[] DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].Donnee = DonneeDansListe[0];
            Ligne.data[1].Donnee = DonneeDansListe[1];
        }
    }
}
