using System;
using InfosReaders;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The info readers load rows of the local database (build/createdb.sh: demo company, country
    /// and currency, all numbered 16384) through the connection pool, as the screens do.
    /// </summary>
    public class InfosReadersTests : IDisposable
    {
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();

        public InfosReadersTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
        }

        public void Dispose()
        {
            _Pool.CloseConnections();
        }

        [Fact]
        public void CompanyIsReadWithItsCountry()
        {
            InfosSociete societe = InfosSociete.CreateFromNo(null, _Pool, "16384");

            // Numbers are int8 columns read as strings, the fiscal year start a date read as text.
            Assert.Equal("16384", societe.NoSociete);
            Assert.Equal("société de démonstration", societe.Libelle);
            Assert.Equal(new DateTime(2026, 1, 1), societe.DateExercice);
            Assert.Equal("16384", societe.Pays.NoPays);
            Assert.Equal("fr-FR", societe.Pays.CodeISO);
        }

        [Fact]
        public void UnknownNumberGivesNullAndKnownOnesAreKept()
        {
            Assert.Null(InfosPays.CreateFromNo(null, _Pool, "1"));

            // Numbers without a row are left out of the result.
            InfosMonnaie[] monnaies = InfosMonnaie.CreateFromNos(null, _Pool, "1", "16384");
            Assert.Single(monnaies);
            Assert.Equal("978", monnaies[0].CodeInternationnal);
            Assert.Equal(0, monnaies[0].Flag);
        }

        [Fact]
        public void AllCurrenciesOfTheBase()
        {
            InfosMonnaie[] monnaies = InfosMonnaie.CreateFromBase(null, _Pool);
            Assert.Contains(monnaies, m => m.NoMonnaie == "16384" && m.Symbole == "€");
        }
    }
}
