using System;
using EditionsSpec.Etiquettes;

namespace EditionsSpec.TravailPrepare
{
    public partial class TravailImpressionPreparee
    {
        /// <summary>
        /// Travail d'une planche d'étiquettes (le PDF est rempli ensuite par la planche)
        /// </summary>
        public static TravailImpressionPreparee CreateFromConfigurationPlanche(ConfigurationPlanche Planche)
        {
            TravailImpressionPreparee travail = new TravailImpressionPreparee();
            travail.TypeBon = Planche.TypeBon;
            return travail;
        }
    }
}
