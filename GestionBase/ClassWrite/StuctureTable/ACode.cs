using System;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table code : un code barre et son type (TTypeDeCode). Les classes filles
    /// posent en _AutoCalCul[0] le calcul automatique du code (AutoCodeBarres) fait à l'écriture.
    /// </summary>
    public abstract class ACode : TClassWrite
    {
        internal string _I_No_Code = "";
        internal string _C_Code = "";
        internal int _C_Type = 0;

        public AutoCodeBarres AutoCodeBarres { get { return _AutoCalCul[0] as AutoCodeBarres; } }

        public string Code
        {
            get { return _C_Code; }
            set
            {
                if (_C_Code != value)
                {
                    _C_Code = value;
                    _Modifier = true;
                }
            }
        }

        public TTypeDeCode Type
        {
            get { return (TTypeDeCode)_C_Type; }
            set
            {
                if (_C_Type != (int)value)
                {
                    _C_Type = (int)value;
                    _Modifier = true;
                }
            }
        }
    }
}
