namespace Ventes
{
    public partial class OVentes
    {
        /// <summary>
        /// Mot saisi (en majuscules) dans une zone de la ligne de vente pour l'abandonner : la
        /// ligne en cours est supprimée au lieu d'être modifiée.
        /// </summary>
        public const string Abandon = "A";
    }
}
