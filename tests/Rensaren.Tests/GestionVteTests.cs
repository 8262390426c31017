using System.Drawing;
using System.Windows.Forms;
using GestionVte.Tactile;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Touch keypads: the buttons a keypad definition lays out.</summary>
    public class GestionVteTests
    {
        [Fact]
        public void KeypadLaysOutOneButtonPerKeyWithItsSizeAndKeys()
        {
            ToucheTactiles Touches = new ToucheTactiles();
            ToucheTactile Entree = new ToucheTactile { Nom = "Valider", TextBouton = "OK", Taille = TailleBouton.x2x1 };
            Entree.SequenceTouchess.Add((int)Keys.Enter);
            Touches.Add(Entree);
            ToucheTactile Un = new ToucheTactile { TextBouton = "1", Taille = TailleBouton.x1x1 };
            Un.SequenceTouchess.Add((int)Keys.Back);
            Un.SequenceTouchess.Add((int)Keys.Tab);
            Touches.Add(Un);

            using (ControleTactile Clavier = new ControleTactile())
            {
                Clavier.Build(Touches, 4, false);

                Assert.Equal(2, Clavier.Controls.Count);
                Control BoutonOk = Clavier.Controls[0];
                Control BoutonUn = Clavier.Controls[1];
                // A case is 50 pixels: x2x1 is two cases wide and one high.
                Assert.Equal(new Size(100, 50), BoutonOk.Size);
                Assert.Equal(new Size(50, 50), BoutonUn.Size);
                Assert.Equal("OK", BoutonOk.Text);
                // The whole key sequence is sent at once on a click.
                Assert.Equal("{ENTER}", BoutonOk.Tag);
                Assert.Equal("{BS}{TAB}", BoutonUn.Tag);
                Assert.False(BoutonOk.Bounds.IntersectsWith(BoutonUn.Bounds));
            }
        }
    }
}
