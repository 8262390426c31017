using System;

namespace LanveTo.Saison
{
    /// <summary>
    /// Paramètre de l'événement EvGrilleSaison.
    /// </summary>
    public class EventArgsSaison : EventArgs
    {
        /// <summary>
        /// Grille Saison.
        /// </summary>
        public GrilleSaison GrilleSaison;

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public EventArgsSaison()
        {
        }

        /// <summary>
        /// Constructeur principal
        /// </summary>
        /// <param name="GrilleSaison">Grille Saison.</param>
        public EventArgsSaison(GrilleSaison GrilleSaison)
        {
            // A null argument is stored as is; the AvSaison handler reads No_Saison without a null
            // check.
            this.GrilleSaison = GrilleSaison;
        }
    }
}
