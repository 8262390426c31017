/*
 * Address tab that lists the adresses rows whose a.no_membre belongs to the client in context,
 * with label, address, postal code and city; the city is shown in upper case.
 */
using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des adresses du client.
    /// </summary>
    public class ListeAdresses : ListeOngletMembre
    {
        public ListeAdresses()
            : base("Adresses", "adresses AS a", "a.no_adresses", "a.no_membre",
                "a.libelle", "Libellé", ColumnCasing.Normal, "a.adresse1", "Adresse", ColumnCasing.Normal, "a.code_postal", "Code postal", ColumnCasing.Normal,
                "a.ville", "Ville", ColumnCasing.Upper)
        {
        }
    }
}
