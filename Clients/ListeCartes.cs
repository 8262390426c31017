/*
 * Loyalty card tab whose rows come from carte joined to its card type and its code.
 */
using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des cartes de fidélité du client.
    /// </summary>
    public class ListeCartes : ListeOngletMembre
    {
        /// <summary>
        /// LEFT JOINs keep cards that have no type or no code; a card with several codecarte rows
        /// appears once per code.
        /// </summary>
        public ListeCartes()
            : base("Cartes de fidélité", "carte AS c LEFT JOIN typecarte AS t ON t.no_typecarte = c.no_typecarte LEFT JOIN codecarte AS cc ON cc.no_carte = c.no_carte LEFT JOIN code AS co ON co.no_code = cc.no_code", "c.no_carte", "c.no_membre",
                "co.code", "Code", ColumnCasing.Normal, "t.libelle", "Type de carte", ColumnCasing.Normal, "c.date_validite", "Validité", ColumnCasing.Date,
                "c.n_passage", "Passages", ColumnCasing.Entier, "c.n_point", "Points", ColumnCasing.Entier)
        {
        }
    }
}
