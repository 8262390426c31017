using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Article d'une ligne de vente (table article), lu avec elle : son stock et sa taille.
    /// </summary>
    public class LArticle : TClassWrite
    {
        internal string _I_No_Article = "";
        internal int _C_Stock = 0;

        [NonWrited]
        internal TLibTaille _LibTaille = new TLibTaille();

        public int Stock { get { return _C_Stock; } }
        public TLibTaille LibTaille { get { return _LibTaille; } }
    }
}
