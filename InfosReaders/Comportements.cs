namespace InfosReaders
{
    /// <summary>
    /// Affichage d'un niveau facultatif (Params.Comportement.UNiveau1 à UNiveau4, stockés en
    /// entier) : 0 affiché, 1 affiché et obligatoire ; -1, le niveau caché, n'a pas de nom ici.
    /// </summary>
    public enum Comportements
    {
        Show = 0,
        Active = 1
    }
}
