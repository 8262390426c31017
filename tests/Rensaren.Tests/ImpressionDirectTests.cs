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

        [Fact]
        public void AFailedOpenOfTheDisplayPortLeavesItToAnotherThread()
        {
            // The display's port fails to open; a later sale opens it from another thread, and fails too instead of waiting
            IPort Port = new TOptionLPT().CreatePort();
            Assert.Throws<UEG_Exception>(() => Port.Open());
            System.Threading.Tasks.Task Ouverture = System.Threading.Tasks.Task.Run(() => Assert.Throws<UEG_Exception>(() => Port.Open()));
            Assert.True(Ouverture.Wait(5000), "the port is still held");
        }

        /// <summary>A ticket port whose port is not set (none is created).</summary>
        private class PortTicketSansPort : TOptionLPT
        {
            public override IPort CreatePort() { return null; }
        }

        [Fact]
        public void TesterOnTheTicketPortSendsOneCutTestLineAndAnUnsetPortFails()
        {
            // « Tester » of the ticket port's settings (044 ControlParamPort) calls the port's TestImpressionTicket.
            VentesCaisseTests.PortTicketDeTest Reglage = new VentesCaisseTests.PortTicketDeTest();
            Reglage.TestImpressionTicket(new TemplateObjet.ProgressTraitment());
            string Recu = Reglage.Recu.ToString();
            Assert.StartsWith("\u001b@", Recu);
            Assert.Contains("Impression de test ticket\n\r", Recu);
            Assert.True(Recu.EndsWith("\u001bi") || Recu.EndsWith("\u001dV\0\u0030"), Recu);
            Assert.True(Reglage.Imprime);

            UEG_Exception Erreur = Assert.Throws<UEG_Exception>(() => new PortTicketSansPort().TestImpressionTicket(new TemplateObjet.ProgressTraitment()));
            Assert.Contains("Erreur de paramétrage sur le port", Erreur.Message);
        }

        [Fact]
        public void ABlindBankDepositPrintsItsPaymentOnTheTicketPort()
        {
            VentesCaisseTests.PortTicketDeTest Reglage = new VentesCaisseTests.PortTicketDeTest();
            Reglage.PrintAveugle(150m, 0m, "cheque", "euro", new OptionVente(), new TemplateObjet.ProgressTraitment());
            Assert.Contains("remise en banque du r", Reglage.Recu.ToString());
        }
    }
}
