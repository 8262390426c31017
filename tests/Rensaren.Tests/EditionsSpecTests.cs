using EditionsSpec.RawPrinting;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Loyalty cards printed by 051 EditionsSpec.</summary>
    public class EditionsSpecTests
    {
        [Fact]
        public void CardHolderNameIsStyledAsPrinted()
        {
            CarteFidelite.Data carte = new CarteFidelite.Data(" m. ", "dupont ", "jean-PIERRE", "978200588558");
            Assert.Equal("M. Jean-Pierre DUPONT", carte.Fullname);
        }
    }
}
