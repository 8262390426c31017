/*
 * Lists InfoFiltreSupp items with one visible cell, the filter, and sends deletions to the
 * SuppFiltre form with this browse as its context.
 */
using Listes;

namespace Referencier.Objects
{
    public partial class BSuppFiltre : BrowseMem<mellaNia.Common.InfoFiltreSupp>
    {
        public BSuppFiltre() : base() {
            InitializeComponent();
            AppelLigneParLigne += new BrowseMem<mellaNia.Common.InfoFiltreSupp>.TAppelLigneParLigne(_AppelLigneParLigne);
            EventSuppression+=new EventData(BSuppFiltre_EventSuppression);
        }

        /// <summary>
        /// The browse put in BrowseContext is what SuppFiltre.SetBrowseContext casts back to
        /// BSuppFiltre.
        /// </summary>
        private void BSuppFiltre_EventSuppression(object sender, BrowseEventDataArgs e) {
            TypeFormSaisie = "Referencier.Objects.SuppFiltre, Referencier";
            e.BrowseContext = this;
        }

        private void _AppelLigneParLigne(System.Collections.Generic.List<mellaNia.Common.InfoFiltreSupp> Liste, mellaNia.Common.InfoFiltreSupp DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].Donnee = DonneeDansListe.Filtre;
            Ligne.data[1].Donnee = DonneeDansListe;
        }

    }
}
