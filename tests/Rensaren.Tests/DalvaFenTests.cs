using DalvaFen;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Barcode keys as DalvaFen computes them for labels and scans.</summary>
    public class DalvaFenTests
    {
        [Fact]
        public void Ean13KeyIsComputedAndChecked()
        {
            Assert.Equal('5', CodeBars.Cle("978200588558"));
            Assert.True(CodeBars.VerifCle("9782005885585"));
            Assert.False(CodeBars.VerifCle("9782005885583"));
            Assert.Equal('\0', CodeBars.Cle("97820058855X"));
        }
    }
}
