/*
 * Tracks one promotion being applied. AddIndice collects the matched indices and sums their PV,
 * Bonus turns that sum into a discount using the group's fixed price or its percentage, and
 * AddDeja copies the used indice keys into a dictionary the caller shares.
 */
using System;
using System.Collections.Generic;

namespace GestionVte.Lot.GestionPromo
{
    /// <summary>
    /// Information d'une promotions en cours et les indices qui servent à la calculer
    /// </summary>
    internal sealed class PromoEncours
    {
        public readonly PromoGroup PromoGroup = null;
        internal List<PossibiliteGroup.Indice> Indices = new List<PossibiliteGroup.Indice>();
        public decimal Bonus
        {
            get
            {
                // A fixed-price promo gives as bonus the gap between the summed PV and the fixed
                // price, and writes the matching rate back into the shared PromoGroup. For
                // example, a total of 50 with PvFixe 40 sets Pourcentage to 0.2 and returns 10.
                if (PromoGroup.IsFixe)
                {
                    PromoGroup.Pourcentage = (this._TotalBonus - PromoGroup.PvFixe) / this._TotalBonus;
                    return this._TotalBonus - PromoGroup.PvFixe;
                }
                else
                    return Math.Round(this._TotalBonus * PromoGroup.Pourcentage, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
            }
        }
        private decimal _TotalBonus = 0;
        #region Constructeur
        public PromoEncours()
        {
        }

        public PromoEncours(PromoGroup PromoGroup)
        {
            this.PromoGroup = PromoGroup;
        }
        #endregion
        /// <summary>
        /// Appends the indices and adds each PV to the running total, so Bonus reflects every call
        /// so far.
        /// </summary>
        public void AddIndice(PossibiliteGroup.Indice[] Indices)
        {
            this.Indices.AddRange(Indices);
            foreach (PossibiliteGroup.Indice I in Indices)
                this._TotalBonus += I.PV;
        }
        public void AddDeja(Dictionary<PossibiliteGroup.Key, bool> Deja)
        {
            foreach (PossibiliteGroup.Indice I in this.Indices)
            {
                // Keys already present are skipped, so Dictionary.Add never meets a duplicate key.
                if (!Deja.ContainsKey(I.Key))
                    Deja.Add(I.Key, true);
            }
        }
    }
}
