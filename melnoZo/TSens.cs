/*
 * Enumerates a sensor's counting direction (both ways, entries only, exits only), each value
 * carrying a French display description.
 */
using System.Data.Common;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.API;

namespace melnoZo
{
    #region OptionCompter
    public enum TSens
    {
        [System.ComponentModel.Description("Entrées et sorties")]
        Bidirectionnel,
        [System.ComponentModel.Description("Entrées")]
        Enter,
        [System.ComponentModel.Description("Sorties")]
        Sortie
    }
    #endregion
}
