using piu_Gueltes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Salesperson incentive plans (054 piu-Gueltes): the report procedure that prints a plan's
    /// trigger, given the value read from the database or the enum itself.
    /// </summary>
    public class GueltesTests
    {
        [Fact]
        public void TriggerReadFromTheDatabaseIsPrintedAsItsDescription()
        {
            Assert.Equal("C.A. dépassé en une seule vente",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, (long)TypeDeclencheur.CAVente));
            Assert.Equal("% d'un panier moyen",
                ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, TypeDeclencheur.PanierMoyen));
        }

        [Fact]
        public void UnreadableTriggerPrintsNothing()
        {
            Assert.Equal("", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(Parametre.CurrentUser.Params, "CAVente"));
        }
    }
}
