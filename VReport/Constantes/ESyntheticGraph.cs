using VReport.Graphs;

namespace VReport.Constantes
{
    /// <summary>
    /// Graphique de synthèse d'une édition : les types de série (TypeGraphSerie), ou aucun graphique.
    /// </summary>
    public enum ESyntheticGraph
    {
        Histogramme = TypeGraphSerie.Histogramme,
        Ligne = TypeGraphSerie.Ligne,
        NoGraph
    }
}
