namespace Echeancier
{
    /// <summary>
    /// Sélection d'un bon de réception (entmvt) à rattacher à l'échéancier.
    /// </summary>
    public class SelectBonReception : SelectBon
    {
        /// <summary>
        /// Numéro (no_entmvt) du bon de réception choisi, null sans sélection
        /// </summary>
        public string NoBonReceptionSelected { get { return NoSelected; } }

        public SelectBonReception(string Criteres)
            : base(Criteres, "entmvt", "N° de réception", "Sélection d'un bon de réception")
        {
        }
    }
}
