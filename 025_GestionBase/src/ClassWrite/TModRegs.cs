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
    }
}
