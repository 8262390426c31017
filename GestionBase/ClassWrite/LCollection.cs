using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Collection d'un critère de modèle (table collection), lue avec lui.
    /// </summary>
    public class LCollection : TClassWrite
    {
        internal string _I_No_Collection = "";
    }

    /// <summary>
    /// Saison d'un critère de modèle (table saison), lue avec lui.
    /// </summary>
    public class LSaison : TClassWrite
    {
        internal string _I_No_Saison = "";
    }
}
