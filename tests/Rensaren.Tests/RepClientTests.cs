using NetworkLayer.Comm;
using RepClient;
using RepClient.RepMessaging;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Answers of the replication service as the client reads them off the wire.</summary>
    public class RepClientTests
    {
        private static RepMessage Answer(params string[] Lines)
        {
            TALDABEXCapabilities Caps = new TALDABEXCapabilities();
            TALDABEXPacket[] Packets = new TALDABEXPacket[Lines.Length];
            for (int i = 0; i < Lines.Length; i++)
                Packets[i] = TALDABEXPacket.BuildFromNetworkMsg(Caps, Lines[i]);
            return new RepMessage(Packets);
        }

        [Fact]
        public void ProfileListIsTheDataLinesBeforeTheFinalCode()
        {
            RepMessage Msg = Answer("=200 - <RepProfil><CompleteName>anne</CompleteName></RepProfil>", "=200 - <RepProfil><CompleteName>bob</CompleteName></RepProfil>", "=250 - 2 profil(s)");

            Assert.Equal(RepProtocol.OK, Msg.AnswerCode);
            Assert.Equal(250, (int)Msg.AnswerCode);
            Assert.Equal("2 profil(s)", Msg.StrErr);
            Assert.Equal(2, Msg.StringDatas.Length);
            Assert.Equal("bob", TemplateObjet.SerializableXml<RepProfil>.LoadFromXML(Msg.StringDatas[1]).CompleteName);
        }

        [Fact]
        public void ServiceWithoutLicenceIsRefusedWithTheNotInstalledError()
        {
            RepMessage Msg = Answer("=506 - Le service n'est pas installé : aucune licence valide.");

            Assert.Equal(RepProtocol.NotInstalled, Msg.AnswerCode);
            logger.UEG_Exception Err = Assert.Throws<logger.UEG_Exception>(() => Msg.GetException());
            Assert.Equal(33554491, Err.UError.IdErr);
        }

        [Fact]
        public void BrokenDatabaseAndMaintenanceGiveTheErrorsTheLoginRetriesOn()
        {
            Assert.Equal(33554614, Assert.Throws<logger.UEG_Exception>(() => Answer("=515 - La base de données du service est inaccessible.").GetException()).UError.IdErr);

            logger.UEG_Exception Maintenance = Assert.Throws<logger.UEG_Exception>(() => Answer("=507 - 3,40").GetException());
            Assert.Equal(33554592, Maintenance.UError.IdErr);
            Assert.Equal(40, Maintenance.Data["Progression"]);
        }

        [Fact]
        public void RefusedLoginKeepsTheCodeAndTheServiceText()
        {
            RepMessage Msg = Answer("=530 - Nom d'utilisateur ou mot de passe incorrect");

            logger.UEG_Exception Err = Assert.Throws<logger.UEG_Exception>(() => Msg.GetException());
            Assert.Equal(33554494, Err.UError.IdErr);
            Assert.Equal("Nom d'utilisateur ou mot de passe incorrect", Msg.StrErr);
        }
    }
}
