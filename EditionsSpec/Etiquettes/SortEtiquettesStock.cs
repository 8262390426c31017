using System;

namespace EditionsSpec.Etiquettes
{
    /// <summary>
    /// Critères de tri des étiquettes de stock. Les valeurs sont enregistrées en entier
    /// (GestionVte ParamsEtiquettesSoldeEdit : "0*4*1" = magasin, modèle, taille, le tri par défaut
    /// de ConfigurationPlanche).
    /// </summary>
    public enum SortEtiquettesStock
    {
        [SortEtiquettes("magasin.code_magasin")]
        Magasin = 0,
        [SortEtiquettes("TO_CHAR(libtaille.ordre, '999')")]
        Taille = 1,
        [SortEtiquettes("modele.code_modele")]
        Modele = 4
    }

    /// <summary>
    /// Champs SQL (tables nommées en entier : modele., magasin., libtaille.) sur lesquels trie un
    /// critère de SortEtiquettesStock.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SortEtiquettesAttribute : Attribute
    {
        public readonly string[] SQLFieldToSort;

        public SortEtiquettesAttribute(params string[] SQLFieldToSort)
        {
            this.SQLFieldToSort = SQLFieldToSort;
        }

        /// <summary>
        /// Retourne l'attribut du critère
        /// </summary>
        public static SortEtiquettesAttribute ReturnAttribute(SortEtiquettesStock Sort)
        {
            var fld = typeof(SortEtiquettesStock).GetField(Sort.ToString());
            if (fld == null)
                return new SortEtiquettesAttribute();
            var atts = (SortEtiquettesAttribute[])fld.GetCustomAttributes(typeof(SortEtiquettesAttribute), false);
            return atts.Length > 0 ? atts[0] : new SortEtiquettesAttribute();
        }
    }
}
