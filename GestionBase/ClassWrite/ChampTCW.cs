using System;
using System.Reflection;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Un champ d'un TClassWrite : la colonne (nom du champ sans son préfixe _C_, _U_ ou _I_) et
    /// le champ de la classe qui en porte la valeur.
    /// </summary>
    public class ChampTCW
    {
        private readonly string _Name;
        private readonly FieldInfo _FieldInfo;
        private readonly bool _Upper;

        public string Name { get { return _Name; } }
        public FieldInfo FieldInfo { get { return _FieldInfo; } }
        /// <summary>La colonne est lue en majuscules (UPPER) : champ préfixé _U_</summary>
        public bool Upper { get { return _Upper; } }

        public ChampTCW(string Name, FieldInfo FieldInfo)
            : this(Name, FieldInfo, false)
        {
        }

        public ChampTCW(string Name, FieldInfo FieldInfo, bool Upper)
        {
            _Name = Name;
            _FieldInfo = FieldInfo;
            _Upper = Upper;
        }
    }
}
