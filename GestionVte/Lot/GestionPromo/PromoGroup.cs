using System.Collections.Generic;
using System.Windows.Forms;

namespace GestionVte.Lot.GestionPromo
{
    /// <summary>
    /// Regroupe les regles par promo, chaque promo peut etre en fonction d'une ou plusieurs regles
    /// </summary>
    internal sealed class PromoGroup
    {
        #region Liste des regles
        public List<PromoUnite> PromoUnites = new List<PromoUnite>();
        #endregion
        #region Description de la promo
        /// <summary>
        /// Pourcentage is a fraction, for example 0.2 for 20 %, applied to the matched total.
        /// </summary>
        public decimal Pourcentage = 0;
        public decimal PvFixe = 0;
        /// <summary>
        /// When IsFixe is true, PvFixe is the price of the matched lines instead.
        /// </summary>
        public bool IsFixe = false;
        public string Libelle = "";
        public string No_PromoGroup = "";
        public bool VteRFS = false;
        public bool Solde = false;
        #endregion

    }
}
