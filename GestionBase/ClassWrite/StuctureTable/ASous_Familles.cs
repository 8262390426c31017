/*
 * Holds a subfamily's label, stored lowercased through its property, which raises _Modifier only
 * on a change.
 */
using System;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table sous_famille : son libellé.
    /// </summary>
    public abstract class ASous_Familles : TClassWrite
    {
        internal string _I_No_Sous_Famille = "";
        internal string _C_Libelle = "";

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                // The value is lowercased before the comparison, so "ABC" over a stored "abc" is
                // not a change. A null label throws.
                if (_C_Libelle != value.ToLower())
                {
                    _C_Libelle = value.ToLower();
                    _Modifier = true;
                }
            }
        }
    }
}
