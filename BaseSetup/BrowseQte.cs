/*
 * Shows the delivered quantities of a size grid as one editable integer column per size, up to the
 * user's maximum number of sizes. Each row's list of quantity entries is spread over the columns
 * by Ordre, and each entry is kept as its cell's Tag. Edits write back into Qt_Liv of the entry in
 * the first row. After columns are reordered or restored, _CalculOrdre rewrites each entry's Ordre
 * from its column's display position.
 */
using System;
using System.Collections.Generic;
using Listes;
using AvTextBox;
using TemplateObjet;
using LoadResources;
using norteRo;
using Parametre;

using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    class BrowseQte : BrowseMem<List<MetierGrilleQte.ListeGrilleQte>>
    {
        public BrowseQte()
        {
            ControlSaisies.Add(new AvRControlNumerique());

            SuspendLayout();
            BeginUpdate();

            try
            {
                for (int i = 0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
                {
                    BColumnHeader ch = CreateColTaille();

                    ch.AutoTrie = false;
                    ch.ColonneEdit = true;
                    ch.FormatChamp = ColumnCasing.Entier;
                    ch.TypeSaisie = 1;
                    ch.Cacher();

                    Columns.Add(ch);
                }
            }
            finally { EndUpdate(); }

            SauveColList = false;
            ColumnMove = false;

            ResumeLayout(true);

            this.AppelLigneParLigne += delegate(List<List<norteRo.Metier.BaseSetup.MetierGrilleQte.ListeGrilleQte>> Liste, List<norteRo.Metier.BaseSetup.MetierGrilleQte.ListeGrilleQte> DonneeDansListe, BListViewItem Ligne)
            {
                foreach (MetierGrilleQte.ListeGrilleQte GrilleQte in DonneeDansListe)
                {
                    // Ordre is 1-based, so an entry with Ordre 3 fills the third column; each
                    // Ordre must lie between 1 and NombreMaxTaille.
                    Ligne.data[GrilleQte.Ordre - 1].donnee = GrilleQte.Qt_Liv;
                    Ligne.data[GrilleQte.Ordre - 1].Tag = GrilleQte;
                }
                Ligne.data[Columns.Count].donnee = DonneeDansListe; // > Pour stocker l'objet
            };

            this.ChangeColonneDePlace += delegate(object sender, EventArgsColonneChange e) { _CalculOrdre(); };
            this.ApresRestaureColonnes += delegate(object sender, EventArgs e) { _CalculOrdre(); };
            // Only the first row's entries are updated, and Convert.ToInt32 turns a null value
            // into 0.
            this.ValideChampSaisie += delegate(object sender, EventArgsEdit e) { MetierGrilleQte.ListeGrilleQte gq = (MetierGrilleQte.ListeGrilleQte)Items[0].data[e.Column.Index].Tag; gq.Qt_Liv = Convert.ToInt32(e.ControlSaisie.Donnee); };
        }

        /// <summary>
        /// Each entry's Ordre becomes its column's display position plus one, so a column now shown
        /// first gets Ordre 1; every column of the first row must carry an entry in its Tag.
        /// </summary>
        public void _CalculOrdre()
        {
            if (Items.Count > 0)
            {
                foreach (BColumnHeader ch in Columns)
                {
                    MetierGrilleQte.ListeGrilleQte ql = (MetierGrilleQte.ListeGrilleQte)Items[0].data[ch.Index].Tag;
                    ql.Ordre = ch.PosIndex + 1;
                }
            }
        }
    }
}
