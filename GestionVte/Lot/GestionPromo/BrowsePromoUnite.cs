/*
 * Shows TPromoUnite objects held in memory through the base browse's per-row hooks. The filter
 * hook lets a row through only when its Quarantaine is DeQuarantaine. The fill hook labels each
 * row "Elément n" from a running counter and keeps the object itself in a cell after the last
 * column. Action sets that counter back to 0, so numbering restarts at 0 on each run. Both
 * constructors wire the same three handlers.
 */
using System;
using System.Collections.Generic;
using Listes;
using GestionVte.Lot.GestionPromo.ClassWrites;
using DalvaFen;
using LoadResources;

namespace GestionVte.Lot.GestionPromo
{
    internal partial class BrowsePromoUnite : Listes.BrowseMem<TPromoUnite>
    {
        int _Cpt = 0;

        public BrowsePromoUnite()
            : base()
        {
            InitializeComponent();
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowsePromoUnite_AppelLigneParLigne);
            base.ControleLigneParLigne += new TControleLigneParLigne(BrowsePromoUnite_ControleLigneParLigne);
            base.Action = new TAction(_Action);
        }

        private void _Action(List<TPromoUnite> Liste)
        {
            _Cpt = 0;
        }

        private void BrowsePromoUnite_ControleLigneParLigne(List<TPromoUnite> Liste, TPromoUnite DonneeDansListe, ref bool AfficherLigne)
        {
            AfficherLigne = DonneeDansListe.Quarantaine == TypeQuarantaine.DeQuarantaine;
        }

        void BrowsePromoUnite_AppelLigneParLigne(List<TPromoUnite> Liste, TPromoUnite DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = LoadPack.StringFormat("Elément {0}", _Cpt);
            _Cpt++;
            // The object goes in the slot at index Columns.Count, one past the last visible
            // column, so the row can give back its TPromoUnite.
            Ligne.data[Columns.Count].donnee = DonneeDansListe;
        }

        public BrowsePromoUnite(System.ComponentModel.IContainer container)
        {
            ///
            /// Requis pour la prise en charge du Concepteur Windows.Forms
            ///
            container.Add(this);
            InitializeComponent();
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowsePromoUnite_AppelLigneParLigne);
            base.ControleLigneParLigne += new TControleLigneParLigne(BrowsePromoUnite_ControleLigneParLigne);
            base.Action = new TAction(_Action);
        }
    }
}
