using DalvaFen;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Barcode keys, and the codes of stored movement and order types, as DalvaFen computes them.</summary>
    public class DalvaFenTests
    {
        [Fact]
        public void TablesLinkedByNotNullKeysBothWaysAreStillSorted()
        {
            // commande.no_client and client.no_commande are both NOT NULL foreign keys.
            InfoTables tables = new InfoTables();
            foreach (string[] lien in new[] { new[] { "commande", "client" }, new[] { "client", "commande" } })
            {
                InfoTable table = new InfoTable { Table = lien[0] };
                table.Champs.Add(new DescriptionChamp { Nom = "no_" + lien[1], NotNull = true });
                table.RelationMontante.Add(new DescriptionRelation { Name = lien[0] + "_" + lien[1], Index = new[] { 0 }, ForeignTable = lien[1] });
                tables.Add(table);
            }
            Assert.True(System.Threading.Tasks.Task.Run(() => tables.Sort()).Wait(10000));
            Assert.Equal(2, tables.Count);
        }

        [Fact]
        public void Ean13KeyIsComputedAndChecked()
        {
            Assert.Equal('5', CodeBars.Cle("978200588558"));
            Assert.True(CodeBars.VerifCle("9782005885585"));
            Assert.False(CodeBars.VerifCle("9782005885583"));
            Assert.Equal('\0', CodeBars.Cle("97820058855X"));
        }

        [Fact]
        public void Ean13IsFormattedForTheBarcodeFont()
        {
            // Start character of the first digit, its parity digits (0-9 or A-J), the guards, then the right digits a-j.
            Assert.Equal("(!4BC81H-ehhaad!", CodeBars.Format("5412817477003"));
            // A code starting with 0 keeps its thirteen digits
            Assert.Equal("#!036000-cjbefc!", CodeBars.Format("0036000291452"));
        }

        [Fact]
        public void Ean8KeyIsComputed()
        {
            // EAN 8 « 96385074 » and « 12345670 »: the digit beside the key weighs 3, as in an EAN 13.
            Assert.Equal('4', CodeBars.Cle("9638507"));
            Assert.Equal('0', CodeBars.Cle("1234567"));
        }

        [Fact]
        public void AnInternationalNumberOpensOnItsBracket()
        {
            Assert.StartsWith("(+33", ProcedureFormatage.DisplayNumber(new Parametre.DefaultParamsValues(), "+33612345678"));
        }

        [Fact]
        public void StoredMovementTypeShowsItsCode()
        {
            // entmvt.flag_type as read from the database: a reception on order, an inventory
            // adjustment, a price change (first type past the stock movements).
            Assert.Equal("LC", ProcedureFormatage.PTypeRec(null, 2));
            Assert.Equal("AI", ProcedureFormatage.PTypeRec(null, 131));
            Assert.Equal("CP", ProcedureFormatage.PTypeRec(null, (int)TypeMvt.Channel));
            // A value the enum does not name is shown as read.
            Assert.Equal("999", ProcedureFormatage.PTypeRec(null, 999));
        }

        [Fact]
        public void StoredOrderTypeShowsItsCode()
        {
            // entcde.flag_type 0 is the standard (season) order; the enum value itself is accepted too.
            Assert.Equal("SCD", ProcedureFormatage.PTypeCde(null, 0));
            Assert.Equal("RCD", ProcedureFormatage.PTypeCde(null, TypeCde.TypeAchat));
        }

        [Fact]
        public void TimeSpanIsWrittenAsItsTimeOfDay()
        {
            // A time column (TClassWrite) holding 14:05:09 is written as that time, not the clock's.
            Assert.Equal("14:05:09", StringSQL.FormatSQLTime(new System.TimeSpan(14, 5, 9)));
        }
    }
}
