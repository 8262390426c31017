using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Options de calcul d'une planche d'étiquettes (ConfigurationPlanche.CalculOptions),
    /// cumulables.
    /// </summary>
    [Flags]
    public enum PlancheEtiquettesOptions
    {
        /// <summary>Une étiquette intercalaire sépare les commandes</summary>
        [Description("Intercalaire entre les commandes")]
        IntercalaireCommande = 1,
        /// <summary>Une nouvelle page à chaque changement de la valeur de tri</summary>
        [Description("Nouvelle page après chaque commande")]
        NewPageAfterOrder = 1 << 1,
        [Description("Articles triés par taille")]
        ArticleOrderedBySize = 1 << 2,
        [Description("Prix hors taxe au lieu du prix TTC")]
        ArticleHTVAInsteadTVA = 1 << 3,
        [Description("Prix TTC doublé sur l'intercalaire")]
        ArticleTVAIntercalDoubled = 1 << 4,
        [Description("Marques de la sélection")]
        MarqueeInSelection = 1 << 5
    }
}
