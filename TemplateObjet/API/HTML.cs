using System.Drawing;

namespace TemplateObjet.API
{
    /// <summary>
    /// Aides pour l'écriture de pages HTML.
    /// </summary>
    public static class HTML
    {
        /// <summary>
        /// Couleur au format HTML "#RRGGBB" (la transparence est ignorée).
        /// </summary>
        public static string CouleurToHtml(Color Couleur)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", Couleur.R, Couleur.G, Couleur.B);
        }
    }
}
