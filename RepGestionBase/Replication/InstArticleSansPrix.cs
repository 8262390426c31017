/*
 * Article instruction that adds no behaviour of its own: every constructor forwards to InstArticle
 * unchanged.
 */
using System.Xml.Serialization;
using logger;

namespace RepGestionBase.Replication
{
    public class InstArticleSansPrix : InstArticle
    {
        #region Constructeur

        public InstArticleSansPrix()
            : base()
        {
        }

        public InstArticleSansPrix(Field[] fields)
            : base(fields)
        {
        }

        public InstArticleSansPrix(Fields fields)
            : base(fields)
        {
        }

        public InstArticleSansPrix(string[] Keys, Field[] fields)
            : base(Keys, fields)
        {
        }

        public InstArticleSansPrix(string[] Keys, Fields fields)
            : base(Keys, fields)
        {
        }

        /// <summary>
        /// Builds the fields no_critmod, no_magasin and no_libtaille from the three arguments, in
        /// that order, and hands them to InstArticle.
        /// </summary>
        public InstArticleSansPrix(string No_CritMod, string No_Magasin, string No_LibTaille)
            : base(new Field[] 
                    { 
                        new Field("no_critmod", No_CritMod),
                        new Field("no_magasin", No_Magasin),
                        new Field("no_libtaille", No_LibTaille),
                    })
        {
        }        

        #endregion
    }
}
