namespace MelnoBex
{
    /// <summary>
    /// Côté de l'entête de colonne où se place son image.
    /// </summary>
    public enum HorizontalImageAlignment
    {
        Left,
        Right
    }
}
