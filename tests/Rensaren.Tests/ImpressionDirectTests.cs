using ImpressionDirect.Afficheur;
using logger;
using Port;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The customer display (033 AfficheurEpson, as GestionAfficheur drives it) on its 065 port. This
    /// machine has no port device: the port cannot be opened, so the display stays closed.
    /// </summary>
    public class ImpressionDirectTests
    {
        [Fact]
        public void DisplayOnAnAbsentPortStaysClosedAndItsLinesFail()
        {
            // As GestionAfficheur does: the port comes from the display settings, then the display opens it.
            TOptionPort Reglage = new TOptionLPT();
            AfficheurEpson Afficheur = new AfficheurEpson(Reglage.CreatePort(), null);
            Assert.True(Afficheur.IsPort());

            Assert.Throws<UEG_Exception>(() => Afficheur.Open());
            Assert.False(Afficheur.IsOpen());

            // A sale line sent to the absent display fails when the port is reopened after the write.
            Assert.Throws<UEG_Exception>(() => Afficheur.TextLigne1("Total :        12,50"));
            Assert.False(Afficheur.IsOpen());
        }
    }
}
