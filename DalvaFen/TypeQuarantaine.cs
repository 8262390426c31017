using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Etat de la colonne quarantaine des tables : 0 = en service, 1 = en quarantaine (supprimé).
    /// </summary>
    /// <remarks>
    /// La valeur est écrite telle quelle dans la base (UPDATE ... SET quarantaine = (int)valeur).
    /// </remarks>
    public enum TypeQuarantaine
    {
        [Description("Hors quarantaine")]
        DeQuarantaine = 0,
        [Description("En quarantaine")]
        Quarantaine = 1
    }
}
