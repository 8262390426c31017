/*
 * Holds one country row: the country name and the province, each in an internal column field. Each
 * field is exposed by a property that raises the inherited _Modifier flag only when the new value
 * differs.
 */
using System;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table pays : nom du pays et province.
    /// </summary>
    public abstract class APays : TClassWrite
    {
        internal string _I_No_Pays = "";
        internal string _C_Pays = "";
        internal string _C_Province = "";

        public string Pays
        {
            get { return _C_Pays; }
            set
            {
                // The value is compared as given, with no lowercasing, so a change of case alone
                // counts as a modification.
                if (_C_Pays != value)
                {
                    _C_Pays = value;
                    _Modifier = true;
                }
            }
        }

        public string Province
        {
            get { return _C_Province; }
            set
            {
                if (_C_Province != value)
                {
                    _C_Province = value;
                    _Modifier = true;
                }
            }
        }
    }
}
