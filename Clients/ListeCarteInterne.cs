using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des cartes prépayées (cartes internes de paiement) du client.
    /// </summary>
    public class ListeCarteInterne : ListeOngletMembre
    {
        public ListeCarteInterne()
            : base("Cartes internes", "cp_carte AS cc", "cc.no_cp_carte", "cc.no_membre",
                "cc.code", "Code", ColumnCasing.Normal, "cc.valeur", "Valeur", ColumnCasing.Normal, "cc.date_depart", "Départ", ColumnCasing.Date,
                "cc.date_validite", "Validité", ColumnCasing.Date)
        {
        }
    }
}
