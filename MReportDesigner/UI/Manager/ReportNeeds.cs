using System;

namespace ReportConfig
{
    /// <summary>
    /// Mises à jour qu'une modification des propriétés d'une édition impose à l'aperçu
    /// </summary>
    [Flags]
    public enum ReportNeeds
    {
        None = 0,
        /// <summary>Redessiner avec les mêmes données</summary>
        NeedRefresh = 0x01,
        /// <summary>Réévaluer les conditions de style et d'affichage</summary>
        NeedRefreshConditions = 0x02,
        /// <summary>Recalculer les données de l'édition</summary>
        NeedRecompute = 0x04
    }
}
