/*
 * Edits the size labels of a grid as one upper-case text column per size, headed 1 up to the
 * user's maximum number of sizes. Each row's LibTaille entries are placed by Ordre and stored as
 * their cell's Tag. Edits set the Libelle of the first row's entry. Column moves or restores
 * renumber every entry's Ordre from its display position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Listes;
using AvTextBox;
using TemplateObjet;
using LoadResources;
using Parametre;

using norteRo;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    class BrowseTaille : BrowseMem<List<MetierGrilleTaille.LibTaille>>
    {
        public BrowseTaille()
        {
            SuspendLayout();
            BeginUpdate();

            try
            {
                for (int i = 0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
                {
                    BColumnHeader ch = CreateColTaille();

                    ch.AutoTrie = false;
                    ch.ColonneEdit = true;
                    ch.FormatChamp = ColumnCasing.Upper;
                    ch.Text = (i + 1).ToString();

                    Columns.Add(ch);
                }
            }
            finally { EndUpdate(); }

            SauveColList = false;

            ResumeLayout(true);

            this.AppelLigneParLigne += delegate(List<List<norteRo.Metier.BaseSetup.MetierGrilleTaille.LibTaille>> Liste, List<norteRo.Metier.BaseSetup.MetierGrilleTaille.LibTaille> DonneeDansListe, BListViewItem Ligne)
            {
                foreach (MetierGrilleTaille.LibTaille LibTaille in DonneeDansListe)
                {
                    // A label with Ordre 1 lands in column 0, so Ordre must stay between 1 and the
                    // column count.
                    Ligne.data[LibTaille.Ordre - 1].donnee = LibTaille.Libelle;
                    Ligne.data[LibTaille.Ordre - 1].Tag = LibTaille;
                }
                Ligne.data[Columns.Count].donnee = DonneeDansListe; // > Pour stocker l'objet
            };

            this.ChangeColonneDePlace += delegate(object sender, EventArgsColonneChange e) { _CalculOrdre(); };
            this.ApresRestaureColonnes += delegate(object sender, EventArgs e) { _CalculOrdre(); };
            // Writes the edited text into the first row's entry for that column, with the value
            // cast to string.
            this.ValideChampSaisie += delegate(object sender, EventArgsEdit e) { MetierGrilleTaille.LibTaille lt = (MetierGrilleTaille.LibTaille)Items[0].data[e.Column.Index].Tag; lt.Libelle = (string)e.ControlSaisie.Donnee; };
        }

        /// <summary>
        /// Renumbers labels after a column move or restore: Ordre becomes display position plus
        /// one, so the left-most column holds Ordre 1.
        /// </summary>
        public void _CalculOrdre()
        {
            if (Items.Count > 0)
            {
                foreach (BColumnHeader ch in Columns)
                {
                    MetierGrilleTaille.LibTaille t = (MetierGrilleTaille.LibTaille)Items[0].data[ch.Index].Tag;
                    t.Ordre = ch.PosIndex + 1;
                }
            }
        }
    }
}
