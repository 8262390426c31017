/*
 * Shows InfoFiltre items in a browse with three cells per row, and sends deletions to the
 * SuppBFiltres form with this browse as its context.
 */
using Listes;

namespace Referencier.Objects
{
    public partial class BFiltres : BrowseMem<mellaNia.Common.InfoFiltre>
    {
        public BFiltres() : base() {
            InitializeComponent();
            AppelLigneParLigne += new BrowseMem<mellaNia.Common.InfoFiltre>.TAppelLigneParLigne(_AppelLigneParLigne);
            EventSuppression+=new EventData(BFiltres_EventSuppression);
        }

        /// <summary>
        /// On delete, names the SuppBFiltres type by its assembly-qualified string and hands over
        /// this browse, whose Liste that form edits.
        /// </summary>
        private void BFiltres_EventSuppression(object sender, BrowseEventDataArgs e) {
            TypeFormSaisie = "Referencier.Objects.SuppBFiltres, Referencier";
            e.BrowseContext = this;
        }

        private void _AppelLigneParLigne(System.Collections.Generic.List<mellaNia.Common.InfoFiltre> Liste, mellaNia.Common.InfoFiltre DonneeDansListe, BListViewItem Ligne)
        {
            // Cells 0 and 1 show the raw and filtered fields, and cell 2 keeps the InfoFiltre
            // itself so the object can be got back from the row.
            Ligne.data[0].Donnee = DonneeDansListe.ChampBrut;
            Ligne.data[1].Donnee = DonneeDansListe.ChampFiltrer;
            Ligne.data[2].Donnee = DonneeDansListe;
        }
    }
}
