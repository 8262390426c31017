namespace VReport.Graphs
{
    /// <summary>
    /// Enumère les différents types de graphes possibles (histogramme ou histogramme cumulé).
    /// </summary>
    public enum TypeGraph
    {
        /// <summary>
        /// The values are explicit, 0 and 1, so stored numbers stay the same if the members are
        /// reordered.
        /// </summary>
        Histogramme = 0,
        HistogrammeCumuler = 1,
    }

	/// <summary>
	/// Enumère les types de série possible, soit la représentation sous forme d'histogramme, soit en forme de courbe
	/// </summary>
    public enum TypeGraphSerie
    { 
        /// <summary>
        /// This type describes how a single series is drawn, unlike TypeGraph, which describes the
        /// whole chart.
        /// </summary>
        Histogramme,
        Ligne
    }

}
