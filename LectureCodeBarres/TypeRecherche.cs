using System;
using System.Windows.Forms;

namespace LectureCodeBarres
{
    /// <summary>
    /// Type de recherche effectuée lors de la lecture du code-barres.
    /// </summary>
    public enum TypeRecherche
    {
        /// <summary>
        /// Default value (0); searches across every category, not one kind.
        /// </summary>
        Toute,
        Article,
        Client,
        Bon
    }
}
