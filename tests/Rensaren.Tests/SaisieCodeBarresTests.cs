using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObnoTor;
using TelleLio.Gencod;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Barcode entry of a size (TelleLio.Gencod.SaisieGencod): the EAN check digit decides.</summary>
    public class SaisieCodeBarresTests
    {
        [Fact]
        public void GencodEntryKeepsAGoodCodeAndShowsTheRightCheckDigitForAWrongOne()
        {
            FenetresDeTest.Run(() =>
            {
                Form Fenetre = new Form();
                SaisieGencod Saisie = new SaisieGencod();
                Fenetre.Controls.Add(Saisie);
                Fenetre.Show();

                // "978200588558" has the check digit 5; leading zeros are dropped before the check.
                Saisie.Edit.Text = "009782005885585";
                Assert.True(Saisie.OnValidating());
                Assert.Equal("9782005885585", Saisie.Donnee);

                // A wrong last digit is refused and the balloon on the field carries the right one.
                Saisie.Edit.Text = "9782005885584";
                Assert.False(Saisie.OnValidating());
                VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().Last();
                string Description = (string)typeof(VCtrlHotSpot).GetField("_Description", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle);
                Assert.Equal("5", Description);

                // Letters are cleared and refused.
                Saisie.Edit.Text = "97820A";
                Assert.False(Saisie.OnValidating());
                Assert.Equal("", Saisie.Edit.Text);
                Fenetre.Close();
            });
        }
    }
}
