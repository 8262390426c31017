/*
 * Fills a list view from a list of BorneArrondi. A callback attached in the constructor writes
 * each row's cells from one item.
 */
using System.Collections.Generic;
using Listes;
using TemplateObjet.ParamsControl.TypeParametre;

namespace Parametrage.Controls
{
    // No serializable car pas utilisé dans ceScreenIO (ou alors faire une Key)!
    class BrowseParam : BrowseMem<BorneArrondi>
    {
        public BrowseParam()
        {
            // Runs once per row. Cells 2–3 come from rounding entry 0 and cells 4–5 from entry 1,
            // so ArrondireAs needs at least two entries. The "FinirPar" cell holds null when
            // Terminer is false.
            this.AppelLigneParLigne += delegate(List<BorneArrondi> Liste, BorneArrondi DonneeDansListe, BListViewItem Ligne)
            {
                Ligne.data[0].donnee = (double)DonneeDansListe.BorneInferieur;
                // Wrapped in an object array, unlike the numeric cells, which are cast to double.
                Ligne.data[1].donnee = new object[] { DonneeDansListe.TArrondi };
                Ligne.data[2].donnee = (double)DonneeDansListe.ArrondireAs[0].PositionVirgule;
                if (DonneeDansListe.ArrondireAs[0].Terminer)
                    Ligne.data[3].donnee = (double)DonneeDansListe.ArrondireAs[0].FinirPar;
                else
                    Ligne.data[3].donnee = null;
                Ligne.data[4].donnee = (double)DonneeDansListe.ArrondireAs[1].PositionVirgule;
                if (DonneeDansListe.ArrondireAs[1].Terminer)
                    Ligne.data[5].donnee = (double)DonneeDansListe.ArrondireAs[1].FinirPar;
                else
                    Ligne.data[5].donnee = null;
                // Index Columns.Count is one past the last column index, so the source item is
                // kept with the row without filling a visible column.
                Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
            };
        }
    }
}
