using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Sous-famille d'une ligne de vente (table sous_famille), lue avec elle pour son libellé.
    /// </summary>
    public class VSous_Famille : TClassWrite
    {
        internal string _I_No_Sous_Famille = "";
        internal string _C_Libelle = "";

        public string Libelle { get { return _C_Libelle; } }
    }
}
