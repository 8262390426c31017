namespace Ventes
{
    using System;
    using GestionBase.ClassWrite;

    public partial class InfoVente
    {
        /// <summary>
        /// Numéro du débit en cours (la partie haute du n_debit écrit, voir ControlNDebit_PressTabKey).
        /// </summary>
        public long N_Debit = 0;

        /// <summary>Précision des erreurs de la caisse jointes au journal.</summary>
        public MessageLogVente MessageLog = new MessageLogVente();

        /// <summary>
        /// Premier numéro de débit d'une caisse qui n'en a écrit aucun : son numéro de caisse
        /// (1 pour la caisse 0, dont le premier débit serait sinon écrit sous le numéro 0 à
        /// chaque vente).
        /// </summary>
        public int? NumeroCaisse { get { return Math.Max(Caisse, 1); } }

        /// <summary>
        /// Début de la vente du caissier Vendeur : la carte et le client du débit précédent sont
        /// oubliés.
        /// </summary>
        public void Init(LVendeur Vendeur)
        {
            this.Vendeur = Vendeur;
            Carte = null;
            Membre = null;
            OComptes = null;
            OBons = null;
        }
    }
}
