namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Une règle d'arrondi d'une tranche : arrondir au pas PositionVirgule (0.01, 0.1, 1, 10…) et,
    /// si Terminer, faire finir le prix par FinirPar, exprimé en plus petite unité (avec deux
    /// décimales, 90 fait finir par ,90).
    /// </summary>
    public class ArrondireA
    {
        public decimal PositionVirgule = 0.01m;
        public bool Terminer = false;
        public int FinirPar = 0;
    }
}
