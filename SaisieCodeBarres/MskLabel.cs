namespace SaisieCodeBarres
{
    /// <summary>
    /// Index des styles (StyleCase) des listes de saisies par codes barres : l'état de mise à jour
    /// dans la première cellule (les icônes de imageList1), BRONZE pour les autres cellules d'une
    /// ligne d'inventaire, dont l'état prend le même style décalé de 4.
    /// </summary>
    public static class MskLabel
    {
        public const int WARNING = 0;
        public const int DEFAULT_ERROR = 1;
        public const int DEFAULT_SUCCESS = 2;
        public const int BRONZE = 3;
    }
}
