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
        public void ShortestLeftJoinsJoinEachTableOnceOnItsLinkColumns()
        {
            // magasin.no_societe references societe; the view _view_artcode (no key) is linked to article by no_article, as GetShema links it.
            InfoTables tables = new InfoTables();
            InfoTable societe = new InfoTable { Table = "societe" };
            societe.Champs.Add(new DescriptionChamp { Nom = "no_societe", NotNull = true });
            societe.ClePrimaire.Index = new[] { 0 };
            InfoTable magasin = new InfoTable { Table = "magasin" };
            magasin.Champs.Add(new DescriptionChamp { Nom = "no_magasin", NotNull = true });
            magasin.Champs.Add(new DescriptionChamp { Nom = "no_societe", NotNull = true });
            magasin.ClePrimaire.Index = new[] { 0 };
            magasin.RelationMontante.Add(new DescriptionRelation { Name = "magasin_societe", Index = new[] { 1 }, ForeignIndex = new[] { 0 }, ForeignTable = "societe" });
            InfoTable vue = new InfoTable { Table = "_view_artcode", TypeTable = TypeTable.View };
            vue.Champs.Add(new DescriptionChamp { Nom = "no_article" });
            vue.Champs.Add(new DescriptionChamp { Nom = "code" });
            vue.ClePrimaire.Index = new int[0];
            InfoTable article = new InfoTable { Table = "article" };
            article.Champs.Add(new DescriptionChamp { Nom = "no_article", NotNull = true });
            article.ClePrimaire.Index = new[] { 0 };
            article.RelationMontante.Add(new DescriptionRelation { Name = "view_dynkey_0", Index = new[] { 0 }, ForeignIndex = new[] { 0 }, ForeignTable = "_view_artcode" });
            foreach (InfoTable table in new[] { societe, magasin, vue, article })
                tables.Add(table);
            Assert.Equal("magasin LEFT JOIN societe USING (no_societe) ", tables.GetShortestLeftJoins("magasin", "societe"));
            Assert.Equal("article LEFT JOIN _view_artcode USING (no_article) ", tables.GetShortestLeftJoins("article", "_view_artcode"));
        }

        [Fact]
        public void Ean13KeyIsComputedAndChecked()
        {
            Assert.Equal('5', CodeBars.Cle("978200588558"));
            Assert.True(CodeBars.VerifCle("9782005885585"));
            Assert.False(CodeBars.VerifCle("9782005885583"));
            Assert.Equal('\0', CodeBars.Cle("97820058855X"));
            // A code starting with 0 (« 0712345678911 ») keeps its weights once the zero is dropped.
            Assert.True(CodeBars.VerifCle("0712345678911"));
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
