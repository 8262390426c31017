using System;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Article vendu par un magasin : la ligne de la table article d'un critère modèle et d'une
    /// taille dans ce magasin, celle qu'une ligne de vente porte.
    /// </summary>
    public static class TarificationArticle
    {
        /// <summary>
        /// Lit l'article No_Critmod / No_LibTaille du magasin No_Magasin ; sans ligne, ReadOk est faux.
        /// Date_Vte est la date de la vente à laquelle l'article est tarifé.
        /// </summary>
        public static LArticle CreateOnArticle(string No_Critmod, string No_LibTaille, string No_Magasin, DateTime Date_Vte, SQLDirectReader Source)
        {
            LArticle Article = new LArticle();
            Article.Traitment = Source;
            Article.Read("article.no_critmod = CAST(@p0 AS int8) AND article.no_libtaille = CAST(@p1 AS int8) AND article.no_magasin = CAST(@p2 AS int8)",
                No_Critmod ?? "", No_LibTaille ?? "", No_Magasin ?? "");
            return Article;
        }
    }
}
