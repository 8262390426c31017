using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Verrou d'une journée de vente d'une caisse (entvte.cloture).
    /// </summary>
    /// <remarks>
    /// La colonne est lue comme un booléen (GetBoolean, "e.cloture = true") : une journée clôturée
    /// n'accepte plus de ventes et seules les journées clôturées partent en comptabilité.
    /// </remarks>
    public enum TypeVteCloture
    {
        [Description("Ouverte")]
        Ouverte = 0,
        [Description("Clôturée")]
        Cloturee = 1
    }
}
