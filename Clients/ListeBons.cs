/*
 * Voucher tab over the bon table, filtered on b.no_membre, showing label and amount with three
 * date columns: issue, validity and return.
 */
using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des bons (avoirs, chèques cadeaux) du client.
    /// </summary>
    public class ListeBons : ListeOngletMembre
    {
        public ListeBons()
            : base("Bons", "bon AS b", "b.no_bon", "b.no_membre",
                "b.libelle", "Libellé", ColumnCasing.Normal, "b.montant", "Montant", ColumnCasing.Normal, "b.date_emis", "Emis le", ColumnCasing.Date,
                "b.date_validite", "Validité", ColumnCasing.Date, "b.date_retour", "Retour", ColumnCasing.Date)
        {
        }
    }
}
