using System;
using LienSGBDM;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>047 quaveZa: a supplier's back margin (RemiseArriere), behind the login.</summary>
    [Collection("Fenêtres")]
    public class QuaveZaTests
    {
        [Fact]
        public void ABackMarginOnTheDemoSuppliersReceptionRepricesItsSizesAndTheArticlesAverageCost()
        {
            const string Reception = "SELECT string_agg(d.pa::numeric(15,2)::text || '/' || a.pamp::numeric(15,2)::text, ',' ORDER BY d.no_detmvt) || ';' || e.pa::numeric(15,2) " +
                "FROM detmvt AS d JOIN article AS a ON a.no_article = d.no_article JOIN ligmvt AS l ON l.no_ligmvt = d.no_ligmvt JOIN entmvt AS e ON e.no_entmvt = l.no_entmvt WHERE e.no_entmvt = @n GROUP BY e.pa";
            // The demo reception of 2 March 2026 (25 shirts at 12): its purchase value, as it was written
            Assert.Equal("12.00/12.00,12.00/12.00,12.00/12.00;300.00", ClientsTests.Lire(Reception, 327680L));
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    // 30 of back margin from its supplier over March, as a caller of the library computes it, written through the session
                    object Calcul = Activator.CreateInstance(typeof(quaveZa.ParamVente).Assembly.GetType("quaveZa.RemiseArriere.CalculRemiseArriere"),
                        "327680", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), Parametre.CurrentUser.Params);
                    Instructions Ecritures = (Instructions)Calcul.GetType().GetMethod("Calcul").Invoke(Calcul, new object[] { new ProgressTraitment(), SGBDM.ListeConnexions, 30m });
                    Assert.Equal(RepClient.RepMessaging.RepProtocol.OK, SGBDM.SendToReplicateur(new ProgressTraitment(), new RepJob(Ecritures)).AnswerCode);
                }, 47 * 16384L + 1, "remisearriere");
                // Each size at 10.80 (12 less a tenth), the reception at 270, and the articles' average cost worked again from their stock:
                // 20 in stock at 12 less the 25 received plus the 5 sold in May at the cost the till wrote (12) gives none before the
                // reception, every unit in stock from it: 10.80
                Assert.Equal("10.80/10.80,10.80/10.80,10.80/10.80;270.00", ClientsTests.Lire(Reception, 327680L));
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE detmvt SET pa = 12 WHERE no_ligmvt = 327680; UPDATE article SET pamp = 12 WHERE no_critmod = 327680; UPDATE detvte SET pamp = 12 WHERE no_detvte IN (327680, 344064); " +
                    "DELETE FROM detlog WHERE no_logapplicatif IN (SELECT no_logapplicatif FROM logapplicatif WHERE titre LIKE 'Remises arrières%'); DELETE FROM logapplicatif WHERE titre LIKE 'Remises arrières%'");
            }
        }
    }
}
