using System.Windows.Forms.VisualStyles;

namespace utilitaires
{
    /// <summary>
    /// Accès aux thèmes visuels du système.
    /// </summary>
    public static class ThemeRoutines
    {
        /// <summary>
        /// Etat du glyphe d'ouverture/fermeture (signe plus ou moins).
        /// </summary>
        public enum SPNP
        {
            Plus,
            Minus
        }

        /// <summary>
        /// Retourne 1 quand les styles visuels sont actifs (les VisualStyleRenderer peuvent dessiner),
        /// 0 sinon.
        /// </summary>
        public static int IsThemeActive()
        {
            try
            {
                return VisualStyleRenderer.IsSupported ? 1 : 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}
