using System.Collections.Generic;
using DalvaFen;
using PlanAchat;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A purchase plan cell is found by the plan number and one key column per level of detail
    /// chosen for the plan.
    /// </summary>
    public class PlanAchatTests
    {
        [Fact]
        public void PlanCellConditionHasOneParameterPerLevel()
        {
            List<string> Champs = new List<string>();
            string Condition = "";

            InfoPlan.CalculBorne(Champs, ref Condition, ElementDeSaisie.Marque | ElementDeSaisie.PointDeVente);

            Assert.Equal("no_entplan = '{0}' AND no_magasin = '{1}' AND no_marque = '{2}'", Condition);
            Assert.Equal(new[] { "no_entplan", "no_magasin", "no_marque" }, Champs.ToArray());
        }
    }
}
