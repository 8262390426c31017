using System;
using System.Globalization;
using ManagedReports.Elements;
using VReport.Constantes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The analysis engine (040): elements of an analysis are SQL bricks and calculations over
    /// them, gathered in an element library as the label sheets (051) and tickets (007) build theirs.
    /// (Computing an analysis on the local database waits for the filter categories of 023: with
    /// none built in, FilterComponent.FilterQuery recurses without end.)
    /// </summary>
    public class ManagedReportsTests
    {
        private static EMSQLElement Element(string Uid, string SqlField, ElementFieldType Type)
        {
            EMSQLElement Element = new EMSQLElement();
            Element.UID = Uid;
            Element.Title[CultureInfo.CurrentCulture] = Uid;
            Element.SQLField = new EMSQLField();
            Element.SQLField.SQLField = SqlField;
            Element.Type = Type;
            return Element;
        }

        [Fact]
        public void CalculationElementBecomesAFormulaOverItsBricks()
        {
            // Average price = turnover / quantity: the money brick is read as a decimal, the
            // quantity brick as an integer widened to decimal (EMOperationElement._ConvertNumber).
            EMElementLibrary Elements = new EMElementLibrary();
            Elements.Add(Element("{0b1f0b1f-0000-4000-8000-00000000000a}", "SUM(ligvte.ca)", ElementFieldType.Money));
            Elements.Add(Element("{0b1f0b1f-0000-4000-8000-00000000000b}", "SUM(ligvte.qte)", ElementFieldType.Quantity));
            EMOperationElement PrixMoyen = new EMOperationElement();
            PrixMoyen.UID = "{0b1f0b1f-0000-4000-8000-00000000000c}";
            PrixMoyen.Formula = "{0b1f0b1f-0000-4000-8000-00000000000a} / {0b1f0b1f-0000-4000-8000-00000000000b}";
            Elements.Add(PrixMoyen);

            Elements.LinkElements();

            // References are numbered from the last one written in the formula.
            Assert.Equal("nombre[1] / Convert.ToDecimal(entier[0])", PrixMoyen.ExecutableFormula);
            Assert.Equal(new[] { "SUM(ligvte.qte)", "SUM(ligvte.ca)" },
                Array.ConvertAll(PrixMoyen.SqlFields, f => f.SQLField));
            // The column evaluates it as VReport does (ColumnParameter.DynFormula).
            object Prix = DynamicCodes.DynamicMathFormula.CacheDynamicMathFormula(PrixMoyen.ExecutableFormula).Evaluate(null, 3, 150m);
            Assert.Equal(50m, Convert.ToDecimal(Prix));
        }

        [Fact]
        public void AListQueryIsReadOnItsFirstFieldAndAFormulaNeedsEveryTableItNames()
        {
            // The keys of a list query are looked for in its first selected field, even when it is the only one.
            Assert.Equal("code_modele", new EMSQLQuery("SELECT code_modele FROM modele").WhereField);
            // A formula written without spaces still joins both of its tables.
            Assert.Equal(new[] { "detvte", "article" }, new EMSQLField("detvte.qt_vte*article.pa").NeededTables);
        }

        [Fact]
        public void AStartingTableReachesEveryTableItJoins()
        {
            // ta joins tb, tc joins tb: neither ta nor tc reaches the other
            DalvaFen.InfoTables Schema = new DalvaFen.InfoTables();
            foreach (string Nom in new[] { "ta", "tb", "tc" })
            {
                DalvaFen.InfoTable Table = new DalvaFen.InfoTable { Table = Nom };
                Table.ClePrimaire.Index = new int[0];
                if (Nom != "tb") Table.RelationMontante.Add(new DalvaFen.DescriptionRelation { Name = Nom + "_tb", ForeignTable = "tb", Index = new int[0], ForeignIndex = new int[0] });
                Schema.Add(Table);
            }
            Type Finder = typeof(ManagedReports.QueryComputer.QueryPlan).GetNestedType("BaseTableFinder", System.Reflection.BindingFlags.NonPublic);
            object Bases = Activator.CreateInstance(Finder, true);
            Finder.GetMethod("Add", new[] { typeof(DalvaFen.InfoTables), typeof(bool), typeof(EMSQLField) }).Invoke(Bases, new object[] { Schema, false, new EMSQLField("ta.x+tb.y+tc.z") });
            Assert.Equal(new[] { "ta", "tc" }, (string[])Finder.GetMethod("GetBasesTables").Invoke(Bases, null));
        }
    }
}
