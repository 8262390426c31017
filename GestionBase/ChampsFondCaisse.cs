using System;

namespace GestionBase
{
    /// <summary>
    /// Fond de caisse d'une monnaie pour une session de caisse (table gestioncaisse) ;
    /// No_GestionCaisse vide pour une ligne à créer.
    /// </summary>
    public class ChampsFondCaisse
    {
        public string No_GestionCaisse = "";
        public string No_Monnaies = "";
        public decimal FondCaisse = 0;
    }
}
