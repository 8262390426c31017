/*
 * Fills a BrowseMem list control from a list of objects and reads the result back. Each test hosts
 * the control on a shown Form and adds its columns. It then attaches the per-row handlers, assigns
 * Liste and calls GeneListeNonThread. Finally it checks either the rows in Items or the CSV file
 * written by ExportToCSV.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Listes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>An in-memory list (BrowseMem, a BListView) filled from its objects and read back.</summary>
    public class ListesTests
    {
        /// <summary>
        /// The object type the rows are built from; its public fields are read directly by the row
        /// handlers.
        /// </summary>
        class Article
        {
            public string Libelle;
            public int Quantite;
        }

        [Fact]
        public void BrowseMemShowsOneRowPerObjectOfItsList()
        {
            using (Form form = new Form())
            {
                BrowseMem<Article> browse = new BrowseMem<Article>();
                BColumnHeader libelle = new BColumnHeader();
                libelle.Text = "Libellé";
                BColumnHeader quantite = new BColumnHeader();
                quantite.Text = "Quantité";
                quantite.FormatChamp = ColumnCasing.Entier;
                browse.Columns.Add(libelle);
                browse.Columns.Add(quantite);
                form.Controls.Add(browse);
                form.Show();

                // Three objects go in and only the middle one has Quantite 0, so the filter below
                // must drop it and leave two rows.
                List<Article> articles = new List<Article>
                {
                    new Article { Libelle = "Chemise", Quantite = 3 },
                    new Article { Libelle = "Pantalon", Quantite = 0 },
                    new Article { Libelle = "Veste", Quantite = 12 },
                };
                // Rows with no stock are left out by the control event, the others are filled.
                browse.ControleLigneParLigne += (List<Article> l, Article a, ref bool afficher) => afficher = a.Quantite > 0;
                // Cells are indexed by each column's Index, so the handler uses the Index of the
                // same BColumnHeader objects that were added above rather than fixed positions.
                browse.AppelLigneParLigne += (l, a, ligne) =>
                {
                    ligne.data[libelle.Index].donnee = a.Libelle;
                    ligne.data[quantite.Index].donnee = a.Quantite;
                };
                // Both handlers are attached before GeneListeNonThread runs over Liste. The rows
                // exist as soon as that call returns, which is why Items can be read right after
                // it.
                browse.Liste = articles;
                browse.GeneListeNonThread();

                List<BListViewItem> lignes = browse.Items.Cast<BListViewItem>().ToList();
                Assert.Equal(2, lignes.Count);
                // The labels are sorted before they are compared, so the check holds whatever
                // order the control inserts its rows in.
                Assert.Equal(new[] { "Chemise", "Veste" }, lignes.Select(l => (string)l.data[libelle.Index].donnee).OrderBy(s => s));
                // The cell after the last column holds the object behind the row.
                Article veste = (Article)lignes.Single(l => (string)l.data[libelle.Index].donnee == "Veste").data[browse.Columns.Count].donnee;
                // Assert.Same requires the very object from the list, not an equal copy.
                Assert.Same(articles[2], veste);
                // The quantity is compared as a boxed int 12, so the cell keeps the int the
                // handler assigned rather than a formatted string.
                Assert.Equal(12, lignes.Single(l => l.data[browse.Columns.Count].donnee == veste).data[quantite.Index].donnee);
            }
        }

        [Fact]
        public void ExportToCsvKeepsALabelWithQuotesInItsOwnCell()
        {
            using (Form form = new Form())
            {
                BrowseMem<Article> browse = new BrowseMem<Article>();
                BColumnHeader libelle = new BColumnHeader();
                libelle.Text = "Libellé";
                browse.Columns.Add(libelle);
                form.Controls.Add(browse);
                form.Show();
                browse.AppelLigneParLigne += (l, a, ligne) => ligne.data[libelle.Index].donnee = a.Libelle;
                // The label holds both double quotes and a comma, the characters that would end or
                // split a CSV cell if they were written raw.
                browse.Liste = new List<Article> { new Article { Libelle = "Veste \"alpha\", bleue" } };
                browse.GeneListeNonThread();

                // GetTempFileName creates an empty file. ExportToCSV writes into it and the file
                // is deleted once the check has run.
                string fichier = System.IO.Path.GetTempFileName();
                // The expected lines below show the layout: the column titles come first, then one
                // line per row, with every cell wrapped in double quotes.
                browse.ExportToCSV(fichier);
                // A quote inside a cell is doubled, so the cell stays whole for a spreadsheet.
                Assert.Equal(new[] { "\"Libellé\"", "\"Veste \"\"alpha\"\", bleue\"" }, System.IO.File.ReadAllLines(fichier));
                System.IO.File.Delete(fichier);
            }
        }
    }
}
