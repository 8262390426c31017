using System;
using System.Collections.Generic;

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Tranche d'arrondi : s'applique aux montants à partir de BorneInferieur. Les tranches se
    /// trient par borne croissante.
    /// </summary>
    public class BorneArrondi : IComparable<BorneArrondi>
    {
        /// <summary>
        /// AuDessousDe : pas de règle de pas, le montant est seulement arrondi aux décimales.
        /// V1_1 : les règles ArrondireAs s'appliquent (la seconde seulement si les deux finissent
        /// par un chiffre imposé).
        /// </summary>
        public enum TypeArrondi
        {
            AuDessousDe = 0,
            V1_1 = 1
        }

        public decimal BorneInferieur = 0;
        public TypeArrondi TArrondi = TypeArrondi.AuDessousDe;
        public List<ArrondireA> ArrondireAs = new List<ArrondireA>();

        public int CompareTo(BorneArrondi other)
        {
            if (other == null) return 1;
            return BorneInferieur.CompareTo(other.BorneInferieur);
        }
    }
}
