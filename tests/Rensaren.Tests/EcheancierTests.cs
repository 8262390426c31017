using System;
using DalvaFen;
using Echeancier;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A supplier invoice is paid in instalments: ManageEcheancier computes their dates and amounts
    /// as the schedule window asks it to.
    /// </summary>
    public class EcheancierTests
    {
        [Fact]
        public void NewScheduleSplitsTheTotalOverMonthEnds()
        {
            ManageEcheancier Echeancier = new ManageEcheancier("", null);
            Echeancier.TotalAPayer = 100m;
            Echeancier.NbPaiements = 3;

            Echeancier.CalculEcheances(new DateTime(2027, 1, 31), "16384", "Chèque", StatutEcheance.NonPaye, TypeMontant.ResteFacture, 0m, JourPaiement.FinMois);

            Assert.Equal(3, Echeancier.Echeances.Count);
            Assert.Equal(new DateTime(2027, 1, 31), Echeancier.Echeances[0].DatePaiement);
            Assert.Equal(new DateTime(2027, 2, 28), Echeancier.Echeances[1].DatePaiement);
            Assert.Equal(new DateTime(2027, 3, 31), Echeancier.Echeances[2].DatePaiement);
            // The last instalment takes the rounding difference.
            Assert.Equal(33.33m, Echeancier.Echeances[0].Montant);
            Assert.Equal(33.33m, Echeancier.Echeances[1].Montant);
            Assert.Equal(33.34m, Echeancier.Echeances[2].Montant);
            Assert.Equal(100m, Echeancier.MontantPasEncorePaye);
        }

        [Fact]
        public void ExactDateWithSixtyDaysFallsTwoMonthsAfterTheInvoice()
        {
            ManageEcheancier Echeancier = new ManageEcheancier("", null);

            DateTime Premiere = Echeancier.CalculeDateFirstEcheance(new DateTime(2027, 3, 10), JourPaiement.DateExacte, DelaiPaiement.Soixante);

            Assert.Equal(new DateTime(2027, 5, 10), Premiere);
        }
    }
}
