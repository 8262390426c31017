using DynamicCodes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>User formulas of report columns, compiled at run time against TemplateObjet.dll and DynamicCodes.dll.</summary>
    public class DynamicCodesTests
    {
        [Fact]
        public void FormulaIsCompiledAndComputesOnTheValuesPassed()
        {
            DynamicMathFormula f = DynamicMathFormula.CacheDynamicMathFormula("nombre[0] * 2 + nombre[1]");
            Assert.Equal(13m, f.Evaluate(null, 5m, 3m));
            Assert.Same(f, DynamicMathFormula.CacheDynamicMathFormula("nombre[0] * 2 + nombre[1]"));
        }

        [Fact]
        public void FormulaThatDoesNotCompileIsRefusedWithTheCompilerErrors()
        {
            var ex = Assert.Throws<DynamicClass.DynamicClassErrorException>(() => DynamicMathFormula.CreateDynamicMathFormula("nombre[0] +* 2"));
            Assert.True(ex.CompileResults.Errors.Count > 0);
        }
    }
}
