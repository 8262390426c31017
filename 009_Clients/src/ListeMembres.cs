using Listes;

namespace Clients
{
    /// <summary>
    /// Onglet des membres de la famille du client ; un membre s'ouvre dans sa fiche (MembreModif).
    /// </summary>
    public class ListeMembres : ListeOngletMembre
    {
        public ListeMembres()
            : base("Membres", "membre AS m", "m.no_membre", "m.no_membre",
                "m.nom", "Nom", ColumnCasing.Upper, "m.prenom", "Prénom", ColumnCasing.Style, "m.mail", "E-mail", ColumnCasing.Normal)
        {
            browse1.TypeFormSaisie = "Clients.MembreModif,Clients";
        }
    }
}
