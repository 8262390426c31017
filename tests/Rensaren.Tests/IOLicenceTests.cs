using System.IO;
using IOLicence;
using RepClient;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The licence as the utilities (078 IUtilitaires.InitLicence) and the service check it; no licence passes.</summary>
    public class IOLicenceTests
    {
        private class Utilitaire : TechUtils.Utilitaires.IUtilitaires
        {
            public Utilitaire(string LicencePath)
            {
                Configuration = new RepConfig();
                Configuration.LicencePath = LicencePath;
            }

            public override void Run(ProgressTraitment Traitment)
            {
            }
        }

        private static int InitLicenceError(string Dir)
        {
            Utilitaire Util = new Utilitaire(Dir + Path.DirectorySeparatorChar);
            return Assert.Throws<logger.UEG_Exception>(() => Util.InitLicence()).UError.IdErr;
        }

        [Fact]
        public void MissingLicenceIsRefused()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "licence-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            try
            {
                Assert.Equal(0x0200005F, InitLicenceError(Dir));
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void LicenceNotSignedByThePublisherIsRefusedEvenWhenAttachedToThisMachine()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "licence-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            try
            {
                File.WriteAllText(Path.Combine(Dir, "licence.xml"),
                    "<licence><option name=\"Serial\">L-1</option><jeton type=\"2\">3,5,7</jeton><signature>AAECAwQFBgcICQ==</signature></licence>");
                File.WriteAllText(Path.Combine(Dir, "keeper.xml"),
                    "<keeper computerid=\"" + IOLicenceKeeper.GetComputerID() + "\" licenceid=\"L-1\" nur=\"1\" />");

                Assert.Equal(0x0200005F, InitLicenceError(Dir));
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void ProfileRightsAreAndedWithTheLicenceRightsOfTheTokenKind()
        {
            // As Session.ReloadRights and the service's login combine them
            Rights Profile = Rights.FromString("3,5,7", false);
            Assert.True(Profile.ContainsAll(CSTRights.Admin_ChangeOtherRigths, CSTRights.Admin_SearchUpdates));

            Profile.LogicalAnd(OriginalToken.GetMasterRights(new IOLicence.IOLicence(), TokenKind.Gestion));

            Assert.False(Profile.ContainsAtLeastOne(CSTRights.Admin_ChangeOtherRigths, CSTRights.Admin_SearchUpdates, CSTRights.Admin_StopService));
            Assert.Equal("", Profile.SaveToString());

            Rights Group = Rights.FromString("3,5,7", false);
            Group.LogicalAnd(Rights.FromString("5,7,9", false));
            Assert.Equal("5,7", Group.SaveToString());
        }
    }
}
