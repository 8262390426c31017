namespace MelnoBex
{
    /// <summary>
    /// Alignement des composants
    /// </summary>
    public enum VerHorAlignment
    {
        /// <summary>
        /// Alignement vertical
        /// </summary>
        Verticale,
        /// <summary>
        /// Alignement horizontal
        /// </summary>
        Horizontal
    }
}
