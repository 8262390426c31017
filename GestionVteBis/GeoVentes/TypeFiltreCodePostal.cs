/*
 * Lists the postal-code grouping choices (none, department, region or postal code), each with a
 * display label held in its Description attribute.
 */
#region Using Directives

using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using GestionBase;

#endregion

namespace GestionVteBis.GeoVentes {
    public enum TypeFiltreCodePostal { 
        [Description("Aucun regroupement")]
        Aucun,

        [Description("Département")]
        Departement,

        [Description("Region")]
        Region,

        [Description("Code Postal")]
        CodePostal
    }
}
