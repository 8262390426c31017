using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Objectif de vente d'un magasin pour un jour (table objectif).
    /// </summary>
    public class TObjectif : TClassWrite
    {
        internal string _I_No_Objectif = "";
        internal string _C_No_Magasin = "%nil%";
        internal DateTime _C_Date_Vte = DateTime.MinValue;
    }
}
