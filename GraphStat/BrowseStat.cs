/*
 * Shows a set of statistic series as a grid with a legend column, a total column and one column
 * per legend key. ConstructionColonne must run first: it rebuilds the columns, fills _DicLegende
 * and assigns the series list. Each row is then filled by the per-line callback, which uses
 * _DicLegende to place each value in its column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Listes;
using VReport.Graphs.TypeDonnees;

namespace GraphStat
{
    class BrowseStat : BrowseMem<Serie>
    {
        /// <summary>
        /// Maps legend text to its zero-based position among the value columns. It stays null until
        /// ConstructionColonne runs.
        /// </summary>
        Dictionary<string, int> _DicLegende = null;

        public BrowseStat()
        {
            base.AppelLigneParLigne +=new TAppelLigneParLigne(BrowseStat_AppelLigneParLigne);
        }

        void BrowseStat_AppelLigneParLigne(List<Serie> Liste, Serie DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = Graph.RetournLegende(DonneeDansListe.Name);

            decimal Total = DonneeDansListe.Total();

            // A zero total is shown as an empty cell rather than a formatted zero.
            if (Total != 0)
                Ligne.data[1].donnee = Total.ToString(DonneeDansListe.FormatText);
            else
                Ligne.data[1].donnee ="";

            foreach (Donnee D in DonneeDansListe)
            {
                // Values whose legend is not in the dictionary are skipped. A legend at position 0
                // goes into data[2], after the legend and total cells.
                if (_DicLegende.ContainsKey(D.Legende))
                {
                    if (D.Valeur != 0)
                        Ligne.data[_DicLegende[D.Legende] + 2].donnee = D.Valeur.ToString(DonneeDansListe.FormatText); 
                    else
                        Ligne.data[_DicLegende[D.Legende] + 2].donnee ="";
                }
            }

            // Stores the series itself in the slot just past the last visible column.
            Ligne.data[base.Columns.Count].donnee = DonneeDansListe;
        }

        public void ConstructionColonne(Stat Stat)
        {
            base.BeginUpdate();
            try
            {
                // Current widths are saved by index before clearing, so a rebuild keeps them.
                // Columns beyond the old count get 90 or 60.
                Int32[] tWidth = new Int32[base.Columns.Count];

                foreach (BColumnHeader C in base.Columns)
                    tWidth[C.Index] = C.Width;

                base.Columns.Clear();

                BColumnHeader Col = new BColumnHeader();
                Col.Text = LoadResources.LoadPack.Translate("Légendes");
                Col.FormatChamp = ColumnCasing.Style;
                if (tWidth.Length > 0)
                    Col.Width = tWidth[0];
                else
                    Col.Width = 90;
                base.Columns.Add(Col);

                BColumnHeader Col2 = new BColumnHeader();
                Col2.Text = LoadResources.LoadPack.Translate("Total");
                Col2.FormatChamp = ColumnCasing.Style;
                if (tWidth.Length > 1)
                    Col2.Width = tWidth[1];
                else
                    Col2.Width = 90;
                base.Columns.Add(Col2);

                _DicLegende = Stat.RetourneLegende();

                for (int i = 0; i < _DicLegende.Count; i++)
                {
                    Col = new BColumnHeader();

                    // Mise à right de la colonne
                    Col.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
                    Col.FormatChamp = ColumnCasing.Style;
                    if (tWidth.Length > i + 2)
                        Col.Width = tWidth[i + 2];
                    else
                        Col.Width = 60;
                    base.Columns.Add(Col);
                }

                // Headers are set after all columns exist because the dictionary values, not the
                // enumeration order, give each key's position.
                foreach (KeyValuePair<string, int> Kp in _DicLegende)
                {
                    base.Columns[Kp.Value + 2].Text = Kp.Key;
                }

                // On affecte la liste
                base.Liste = Stat.Series;
            }
            finally
            {
                // Sits in finally so drawing resumes and the rows are regenerated even if building
                // the columns throws.
                base.EndUpdate();
                base.GeneListeNonThread();
            }
        }
    }
}
