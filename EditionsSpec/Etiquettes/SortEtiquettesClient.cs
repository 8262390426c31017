using System;

namespace EditionsSpec.Etiquettes
{
    /// <summary>
    /// Critère de tri des étiquettes clients (ConfigurationPlanche.SortingClient).
    /// </summary>
    public enum SortEtiquettesClient
    {
        /// <summary>
        /// Ordre alphabétique des clients (nom puis prénom)
        /// </summary>
        [SortEtiquettesSimple("ADDSTR(UPPER(membre.nom), ' ', UPPER(membre.prenom))")]
        Alpha = 0
    }

    /// <summary>
    /// Expression SQL sur laquelle trie un critère de SortEtiquettesClient.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SortEtiquettesSimpleAttribute : Attribute
    {
        public readonly string SQLFieldToSort;

        public SortEtiquettesSimpleAttribute(string SQLFieldToSort)
        {
            this.SQLFieldToSort = SQLFieldToSort;
        }

        /// <summary>
        /// Retourne l'attribut du critère
        /// </summary>
        public static SortEtiquettesSimpleAttribute ReturnAttribute(SortEtiquettesClient Sort)
        {
            var fld = typeof(SortEtiquettesClient).GetField(Sort.ToString());
            var atts = fld == null ? new SortEtiquettesSimpleAttribute[0] : (SortEtiquettesSimpleAttribute[])fld.GetCustomAttributes(typeof(SortEtiquettesSimpleAttribute), false);
            return atts.Length > 0 ? atts[0] : new SortEtiquettesSimpleAttribute("");
        }
    }
}
