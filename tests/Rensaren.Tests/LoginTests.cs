using IOLicence;
using LienSGBDM;
using RepClient;
using RepClient.Constantes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The login path behind the licence check: the service's login, the client's session.</summary>
    [Collection("Fenêtres")]
    public class LoginTests
    {
        [Fact]
        public void DemoProfileLogsInAndTheSessionHoldsItsUserRightsTokenAndService()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                RepStream Stream = BehindLicence.Login(Service, "gestion", "demo");

                Assert.NotEqual(0, (int)(Stream.LinkState & RepLinkStatus.Authentificated));
                Assert.Equal("gestion", Stream.CurrentUser.Name);
                Assert.Equal("49152", Stream.CurrentUser.No_Profil);
                Assert.Equal(TokenKind.Gestion, Stream.CurrentUser.ProfilToken);
                Assert.True(Stream.CurrentRights.ContainsAll(CSTRights.Connected));
                Assert.NotNull(Stream.CurrentToken);
                Assert.NotNull(Stream.CurrentService);
                Assert.Same(Service.Daemon.Licence, Stream.CurrentLicence);
            }
        }
    }
}
