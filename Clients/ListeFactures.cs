/*
 * Invoice tab over facture rows whose f.no_membre belongs to the client in context, showing number
 * and date.
 */
using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des factures du client.
    /// </summary>
    public class ListeFactures : ListeOngletMembre
    {
        public ListeFactures()
            : base("Factures", "facture AS f", "f.no_facture", "f.no_membre",
                "f.codefacture", "N° de facture", ColumnCasing.Entier, "f.date_facture", "Date", ColumnCasing.Date)
        {
        }
    }
}
