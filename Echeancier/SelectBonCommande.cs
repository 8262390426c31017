namespace Echeancier
{
    /// <summary>
    /// Sélection d'un bon de commande (entcde) à rattacher à l'échéancier.
    /// </summary>
    public class SelectBonCommande : SelectBon
    {
        /// <summary>
        /// Numéro (no_entcde) du bon de commande choisi, null sans sélection
        /// </summary>
        public string NoBonCdeSelected { get { return NoSelected; } }

        public SelectBonCommande(string Criteres)
            : base(Criteres, "entcde", "N° de commande", "Sélection d'un bon de commande")
        {
        }
    }
}
