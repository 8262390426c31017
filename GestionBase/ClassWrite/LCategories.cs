using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Catégorie 1 d'un modèle (table categorie1) : son code est la clé, posée par le modèle
    /// (No_Categorie1).
    /// </summary>
    public class LCategorie1 : TClassWrite
    {
        internal string _I_No_Categorie1 = "";
    }

    /// <summary>
    /// Catégorie 2 d'un modèle (table categorie2) : son code est la clé, posée par le modèle
    /// (No_Categorie2).
    /// </summary>
    public class LCategorie2 : TClassWrite
    {
        internal string _I_No_Categorie2 = "";
    }

    /// <summary>
    /// Catégorie 3 d'un modèle (table categorie3) : son code est la clé, posée par le modèle
    /// (No_Categorie3).
    /// </summary>
    public class LCategorie3 : TClassWrite
    {
        internal string _I_No_Categorie3 = "";
    }

    /// <summary>
    /// Catégorie 4 d'un modèle (table categorie4) : son code est la clé, posée par le modèle
    /// (No_Categorie4).
    /// </summary>
    public class LCategorie4 : TClassWrite
    {
        internal string _I_No_Categorie4 = "";
    }
}
