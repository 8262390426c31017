namespace DalvaFen
{
    /// <summary>
    /// Système de mesure d'un modèle (colonne modele.unite) : à l'unité (désigné), longueur,
    /// surface, volume en cm³, poids ou volume en litres. Les tailles en vente et en achat sont
    /// exprimées dans ce système (norteRo.Metier.Mouvement.MetierModele).
    /// </summary>
    public enum SystemeMetrique
    {
        Designe = 0,
        Centimetre,
        CentimetreCarre,
        CentimetreCube,
        Poids,
        Volume
    }
}
