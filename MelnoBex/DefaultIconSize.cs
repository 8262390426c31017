namespace MelnoBex
{
    /// <summary>
    /// Tailles d'icône par défaut des boutons (IconSize, en pixels)
    /// </summary>
    public static class DefaultIconSize
    {
        /// <summary>
        /// Taille normale : 32 pixels
        /// </summary>
        public const int NORMAL = 32;
    }
}
