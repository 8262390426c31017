/*
 * Declares a write-only parent CMetier property for implementers to receive.
 */
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    interface IModifContact
    {
        CMetier MetierParent
        {
            set;
        }
    }
}
