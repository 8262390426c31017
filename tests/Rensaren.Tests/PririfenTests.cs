using LectureCodeBarres;
using PlugIns.Addons;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 002 Pririfen: the "RB" voucher reader that the scan search (QueVeuxTu) calls when nothing
    /// matched the scanned code.
    /// </summary>
    public class PririfenTests
    {
        [Fact]
        public void LecteurBon_LaisseLeCodeAuxAutresPluginsQuandLOperateurDemandeUnClient()
        {
            // "RB" followed by a valid EAN 13: a Pririfen voucher code, but scanned after the
            // customer key, so the reader must not claim it.
            QueVeuxTu Recherche = new QueVeuxTu();
            Recherche.ChampRecherche = "RB4006381333931";
            Recherche.Action = QueVeuxTu.TAction.Client;
            PluginComportement.PluginComportementEnvironment Env = new PluginComportement.PluginComportementEnvironment(new object[] { Recherche });

            new PluginLectureCode(typeof(Pririfen.PluginCodeBon)).Launch(Env);

            Assert.Null(Env.NoReturns);
            Assert.Empty(Recherche.Informations);
        }
    }
}
