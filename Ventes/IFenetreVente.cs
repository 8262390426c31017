namespace Ventes
{
    using System.Windows.Forms;
    using Browse;
    using Listes;

    /// <summary>
    /// Étape de la saisie d'un débit : numéro du débit, code du caissier, puis vente (lignes et
    /// règlements).
    /// </summary>
    public enum PhaseDeVente
    {
        NDebit,
        CodeCassier,
        Vente
    }

    /// <summary>
    /// Fenêtre de caisse avec laquelle le moteur de vente (OVentes) dialogue : les zones du
    /// numéro de débit, du caissier, de la recherche, les listes des lignes et des règlements et
    /// leurs colonnes.
    /// </summary>
    public interface IFenetreVente
    {
        Form GetForm();

        EditBoxNDebit ControlNDebit { get; }
        EditBoxVendeur ControlCaissier { get; }
        Control ControlRecherche { get; }
        Control ControlTicket { get; }
        Control ControlNote { get; }
        Control RechercheParListeDebit { get; }

        long ValeurNDebit { get; set; }
        string ValeurCaissier { get; set; }
        string ValeurRecherche { get; set; }
        string TotalDebit { get; set; }

        BrowseClassWrites ListDetvte { get; }
        BrowseClassWrites ListReglement { get; }

        BColumnHeader Vendeur { get; }
        BColumnHeader Qte { get; }
        BColumnHeader RemSolde { get; }
        BColumnHeader PVU { get; }
        BColumnHeader PVT { get; }
        BColumnHeader PVTHS { get; }
        BColumnHeader Statut { get; }
        BColumnHeader Defectueux { get; }
        BColumnHeader Montant { get; }

        /// <summary>Lien de lecture des débits (SData).</summary>
        object DataReport { get; }

        /// <summary>Modèle du ticket de caisse imprimé à la fin du débit.</summary>
        BaseSetup.Ticket Ticket { get; }

        /// <summary>Une facture est éditée à la fin du débit.</summary>
        bool Facture { get; }

        /// <summary>Page HTML du panneau d'information du débit (client, carte, alertes, règlements).</summary>
        string Information { get; set; }

        void ChangementDePhase(PhaseDeVente Phase);
    }
}
