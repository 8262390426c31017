/*
 * Option for cards that grant discounts automatically. It carries a default percentage and tags
 * itself as a discount card.
 */
using System;

namespace GestionBase.Carte
{
    [Serializable]
    public class TRemise : TOptionCarte
    {
        // Declenche des remises automatique.

        private decimal _PourcentageDefaut = 0;

        public decimal PourcentageDefaut { get { return _PourcentageDefaut; } set { _PourcentageDefaut = value; } }

        public TRemise()
            : base()
        {
            ActionCarte = TypeCarte.CarteRemise;
        }
    }
}
