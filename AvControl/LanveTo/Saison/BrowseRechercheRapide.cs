/*
 * A one-column list for the season popup that shows each GrilleSaison by its label and keeps the
 * object itself on the row, so a click can return it.
 */
using ObnoTor;
using AvTextBox;
using LoadResources;
using Parametre;
using RepGestionBase;
using System.Collections.Generic;
using System.Drawing;
using Templates;
using MelnoBex;
using System.Windows.Forms;
using Listes;

namespace LanveTo.Saison
{
    //
    // Résumé :
    //     Cette classe modélise une liste de sélection simplifier de demande de niveau.
    //     
    //
    //
    //
    public class BrowseRechercheRapide : BrowseMem<GrilleSaison>
    {
        /// <summary>
        /// The single Saison header, 200 pixels wide, set up in the constructor.
        /// </summary>
        private BColumnHeader bColumnHeader1;
        /// <summary>
        /// Brose de sélection simplifier
        /// </summary>
        public BrowseRechercheRapide()
        {
            // Create the Column Header for the ListView

            bColumnHeader1 = new BColumnHeader();

            // Add it to the columns collection
            base.Columns.AddRange(new BColumnHeader[] { bColumnHeader1 });


            // Automatic sorting is off, so rows stay in list order, with the advanced search entry
            // last.
            bColumnHeader1.AutoTrie = false;
            bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            bColumnHeader1.IconPackImg = null;
            bColumnHeader1.ListView = this;
            bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            bColumnHeader1.PosIndex = 0;
            bColumnHeader1.Text = "Saison";
            bColumnHeader1.Width = 200;
            // The base list calls _AppelLigneParLigne once for each GrilleSaison as it builds its
            // rows.
            base.AppelLigneParLigne += new BrowseMem<GrilleSaison>.TAppelLigneParLigne(_AppelLigneParLigne);
        }

        private void _AppelLigneParLigne(List<GrilleSaison> Liste, GrilleSaison DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Libelle;
            // Slot 0 is the displayed label; slot 1 holds the GrilleSaison object, which PopSaison
            // casts back on selection.
            Ligne.data[1].donnee = DonneeDansListe;

        }
    }
}
