namespace DynamicCodes
{
    /// <summary>
    /// Elément qui demande le calcul d'une formule dynamique (colonne d'un rapport, champ d'un connecteur web) :
    /// il est passé à <see cref="DynamicMathFormula.Evaluate"/>.
    /// </summary>
    public interface IDynamicCaller
    {
    }
}
