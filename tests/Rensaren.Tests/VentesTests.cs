using System;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using Ventes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Sales (082 Ventes): a customer's account as the till sums it up; the payment data typed in the sale grid.</summary>
    public class VentesTests
    {
        [Fact]
        public void CustomerAccountSumsEachPaymentTypeApart()
        {
            DateTime Jour = new DateTime(2026, 12, 14);
            OComptes Comptes = new OComptes(Jour);
            // The payment type is read under the Type_Reglement mask, whatever the behaviour bits.
            Comptes.Add(new OCompte { Rg = 20m, ComportementReglement = ComportementReglement.Avoir | ComportementReglement.Positif });
            Comptes.Add(new OCompte { Rg = 5m, ComportementReglement = ComportementReglement.Avoir });
            Comptes.Add(new OCompte { Rg = 15m, ComportementReglement = ComportementReglement.Credit });
            Comptes.Add(new OCompte { Rg = 30m, ComportementReglement = ComportementReglement.Arrhes });
            // A dated cheque is counted; only one cashed after the sale day is still due.
            Comptes.Add(new OCompte { Rg = 50m, ComportementReglement = ComportementReglement.Cheque | ComportementReglement.Date, Date_dif = Jour.AddDays(30) });
            Comptes.Add(new OCompte { Rg = 40m, ComportementReglement = ComportementReglement.Cheque | ComportementReglement.Date, Date_dif = Jour.AddDays(-1) });
            // Cash is listed but counted nowhere.
            Comptes.Add(new OCompte { Rg = 10m, ComportementReglement = ComportementReglement.Espece });

            Assert.Equal(7, Comptes.Count);
            Assert.Equal(2, Comptes.NBAvoir);
            Assert.Equal(25m, Comptes.TotalAvoir);
            Assert.Equal(1, Comptes.NBCredit);
            Assert.Equal(15m, Comptes.TotalCredit);
            Assert.Equal(1, Comptes.NBArrhes);
            Assert.Equal(30m, Comptes.TotalArrhes);
            Assert.Equal(0, Comptes.NBAcompte);
            Assert.Equal(2, Comptes.NBChequeDif);
            Assert.Equal(50m, Comptes.TotalCheDifRestant);
        }

        [Fact]
        public void PaymentDataEditorReadsTheValueItsPaymentTypeAsks()
        {
            EditBoxDonneeReg Edit = new EditBoxDonneeReg();
            Control Saisie = Edit.Controls.OfType<TextBox>().First();

            // A till discount is typed as a percentage and kept as a rate.
            Edit.Donnee = new object[] { 1m, ComportementReglement.Remise | ComportementReglement.Positif };
            Saisie.Text = "15 %";
            Assert.True(Edit.OnValidating());
            Assert.Equal(0.15m, ((object[])Edit.Donnee)[0]);

            // A card payment keeps the number typed, without its spaces.
            Edit.Donnee = new object[] { "", ComportementReglement.CarteCredit };
            Saisie.Text = "4970 1234 5678";
            Assert.True(Edit.OnValidating());
            Assert.Equal("497012345678", ((object[])Edit.Donnee)[0]);

            // Text that is no rate is refused, unless it is the word that abandons the line.
            Edit.Donnee = new object[] { 1m, ComportementReglement.Remise };
            Saisie.Text = "x";
            Assert.False(Edit.OnValidating());
            Saisie.Text = OVentes.Abandon.ToLower();
            Assert.True(Edit.OnValidating());
            Assert.Equal(OVentes.Abandon.ToLower(), ((object[])Edit.Donnee)[0]);
        }

        [Fact]
        public void QuantityEditorValidatesAQuantityShownWithGroupSeparators()
        {
            // 1234 is shown « 1 234 » (or « 1,234 »); validated as shown, it stays 1234.
            EditBoxQte Edit = new EditBoxQte();
            Edit.Donnee = 1234;
            Assert.True(Edit.OnValidating());
            Assert.Equal(1234, Edit.Donnee);
        }
    }
}
