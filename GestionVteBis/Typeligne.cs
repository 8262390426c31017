/*
 * Defines three line kinds (expected reception date, order and stock), each with a French display
 * label in its Description attribute.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using GestionBase;

#endregion

namespace GestionVteBis {
    public enum Typeligne {
        [Description ("Date prévisionnelle de réception")]
        Date,

        [Description ("Commande")]
        Cde,

        [Description ("Stock")]
        Stock
    }
}
