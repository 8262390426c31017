using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Niveau 1 d'un critère de modèle (table niveau1) : son code est la clé, posée par le
    /// critère (No_Niveau1) ; le libellé modifié est écrit avec le critère.
    /// </summary>
    public class LNiveau1 : TClassWrite
    {
        internal string _I_No_Niveau1 = "";
        internal string _C_Libelle = "";

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }
    }

    /// <summary>
    /// Niveau 2 d'un critère de modèle (table niveau2) : son code est la clé, posée par le
    /// critère (No_Niveau2) ; le libellé modifié est écrit avec le critère.
    /// </summary>
    public class LNiveau2 : TClassWrite
    {
        internal string _I_No_Niveau2 = "";
        internal string _C_Libelle = "";

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }
    }

    /// <summary>
    /// Niveau 3 d'un critère de modèle (table niveau3) : son code est la clé, posée par le
    /// critère (No_Niveau3) ; le libellé modifié est écrit avec le critère.
    /// </summary>
    public class LNiveau3 : TClassWrite
    {
        internal string _I_No_Niveau3 = "";
        internal string _C_Libelle = "";

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }
    }

    /// <summary>
    /// Niveau 4 d'un critère de modèle (table niveau4) : son code est la clé, posée par le
    /// critère (No_Niveau4) ; le libellé modifié est écrit avec le critère.
    /// </summary>
    public class LNiveau4 : TClassWrite
    {
        internal string _I_No_Niveau4 = "";
        internal string _C_Libelle = "";

        public string Libelle
        {
            get { return _C_Libelle; }
            set
            {
                if (_C_Libelle != value)
                {
                    _C_Libelle = value;
                    _Modifier = true;
                }
            }
        }
    }
}
