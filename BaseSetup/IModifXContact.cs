/*
 * Gives read-only access to a form-type string, a list of IContact items and their parent CMetier.
 */
using System;
using System.Collections.Generic;
using RepMetier;

namespace BaseSetup
{
    interface IModifXContact
    {
        String TypeFormSaisie
        {
            get;
        }
        List<norteRo.Metier.BaseSetup.IContact> ListContact
        {
            get;
        }
        CMetier MetierParent
        {
            get;
        }
    }
}
