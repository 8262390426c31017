using System;
using DalvaFen;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Les règlements d'un ticket
	/// </summary>
    public class TModRegs : TClassWrites<TModReg>
    {
        /// <summary>
        /// Le premier règlement dont le mode (bits Type_Reglement du comportement) est CR, par
        /// exemple la remise caisse d'un ticket ; null si le ticket n'en a pas.
        /// </summary>
        public TModReg RechercherRemise(ComportementReglement CR)
        {
            foreach (TModReg ModReg in this)
            {
                if ((ModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == CR)
                    return ModReg;
            }
            return null;
        }

        /// <summary>
        /// Le premier règlement de mode CR dont le comportement porte aussi tous les bits
        /// d'Autre (comme TReglement.CreateOnCR) ; null si le ticket n'en a pas.
        /// </summary>
        public TModReg RechercherReg(ComportementReglement CR, ComportementReglement Autre)
        {
            foreach (TModReg ModReg in this)
            {
                ComportementReglement Comportement = ModReg.Reglement.ComportementReglement;
                if ((Comportement & ComportementReglement.Type_Reglement) == CR && (Comportement & Autre) == Autre)
                    return ModReg;
            }
            return null;
        }

        public TModReg RechercherReg(ComportementReglement CR)
        {
            return RechercherReg(CR, ComportementReglement.Normal);
        }

        /// <summary>
        /// Total des remises caisse du ticket hors quarantaine, quand elles se déduisent
        /// (Deduire) ; 0 sinon.
        /// </summary>
        public decimal RechercherRemise(bool Deduire)
        {
            decimal Total = 0;
            if (!Deduire) return Total;
            foreach (TModReg ModReg in this)
                if (ModReg.Quarantaine != TypeQuarantaine.Quarantaine && (ModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Remise)
                    Total += ModReg.Rg;
            return Total;
        }
    }
}
