using System;

namespace GestionBase.ClassWrite.StuctureTable
{
    /// <summary>
    /// Structure de la table article : l'article d'un critère de modèle, avec sa quantité de
    /// stock d'alerte (qsm).
    /// </summary>
    public abstract class AArticle : TClassWrite
    {
        internal string _I_No_Article = "";
        internal string _C_No_Critmod = "%nil%";
        internal int _C_QSM = 0;
    }
}
