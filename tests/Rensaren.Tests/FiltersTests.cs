using System;
using System.Globalization;
using System.Linq;
using Filters;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using TemplateObjet;
using VReport;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A filter panel (023) on a query of the local database (build/createdb.sh: one store 16384 of
    /// the demo company 16384 in country 16384): the built-in categories are loaded as the program
    /// does at start-up, then a selection becomes the SQL condition of the query.
    /// </summary>
    public class FiltersTests : IDisposable
    {
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();

        public FiltersTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            FilterComponent.ReconstructBuildinCategories();
        }

        public void Dispose()
        {
            _Pool.CloseConnections();
        }

        [Fact]
        public void CategorySelectionFiltersTheQuery()
        {
            FilterComponent filter = new UserFilterComponent(_Pool, null, "");
            filter.FilterQuery("SELECT COUNT(*) FROM magasin AS m");
            filter.ExcludeAll("Societe");
            filter.Include("Societe", "16384");
            string where = filter.SQLFilter;
            Assert.Contains("m.no_societe IN ('16384')", where);
            Assert.Equal(Convert.ToInt64(SQLDirectReader.Scalar(null, _Pool, "SELECT COUNT(*) FROM magasin WHERE no_societe = 16384")),
                Convert.ToInt64(SQLDirectReader.Scalar(null, _Pool, "SELECT COUNT(*) FROM magasin AS m WHERE " + where)));
        }

        [Fact]
        public void TillReportFilterOfStoresDaysAndTills()
        {
            // The Z report (051 ZCaisse): stores, a range of days and tills 1 to 2, applied to its
            // store query joined to the till sessions; each category takes the first table of the
            // query that has its column.
            FilterComponent filter = FilterComponent.CreateForEntvte(_Pool, null, new DateTime(2026, 12, 1), new DateTime(2026, 12, 14), false, 1, 2, new[] { "16384" });
            const string Query = "SELECT m.nom FROM magasin AS m LEFT JOIN entvte AS e ON (e.no_magasin = m.no_magasin) ";
            filter.FilterQuery(Query);
            string where = filter.SQLFilter;
            Assert.Contains("m.no_magasin IN ('16384')", where);
            Assert.Contains("e.date_vte>='2026-12-01 00:00:00'", where);
            Assert.Contains("e.caisse IN ('1','2')", where);
            Assert.Equal(Convert.ToInt64(SQLDirectReader.Scalar(null, _Pool, "SELECT COUNT(*) FROM (" + Query + "WHERE m.no_magasin = 16384 AND e.date_vte BETWEEN '2026-12-01' AND '2026-12-14' AND e.caisse IN (1, 2)) AS z")),
                Convert.ToInt64(SQLDirectReader.Scalar(null, _Pool, "SELECT COUNT(*) FROM (" + Query + "WHERE " + where + ") AS z")));
        }

        [Fact]
        public void ReportHeaderNamesTheChosenItemsReadFromTheBase()
        {
            // The filter lines printed at the head of a report (VReport): the category reads its
            // items from the base to turn the chosen numbers into names.
            FilterComponent filter = new UserFilterComponent(_Pool, null, "");
            filter.FilterQuery("SELECT e.no_entvte FROM entvte AS e");
            filter.ExcludeAll("Magasin");
            filter.Include("Magasin", "16384");
            // « Tout » on the sales' dates filters nothing, so it prints no line
            filter.IncludeAll("Date.Vte");
            FilterShowData[] lines = filter.GetTextualFilters(new ProgressTraitment(), CultureInfo.GetCultureInfo("fr-FR"));
            Assert.Equal(new[] { "Magasins", "Quarantaine activée" }, lines.Select(l => l.Category));
            FilterShowData magasins = lines[0];
            Assert.Equal("que les éléments suivants : magasin de démonstration.", magasins.List);
        }
    }
}
