using System.Linq;
using NetworkLayer.Comm;
using RepClient;
using System.Reflection;
using System.Windows.Forms;
using ObnoTor;
using Port;
using Port.Params;
using SaisieCodeBarres;
using TemplateObjet;
using static ImpressionDirect.ParamIDirect;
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
        /// <summary>Ticket port of the test: keeps what the print of a barcode batch sends it.</summary>
        private class PortTicketDeTest : TOptionLPT
        {
            public OptionSaisieBarre Recu;
            public override void PrintSaisieBarre(ProgressTraitment Source, OptionSaisieBarre Params) { Recu = Params; }
        }

        [Fact]
        public void PrintingABatchSendsTheChosenLayoutToTheTicketPortAndKeepsItForNextTime()
        {
            FenetresDeTest.Run(() =>
            {
                TOptionPort Avant = OptionIDirect.PortTicket;
                PortTicketDeTest PortTicket = new PortTicketDeTest();
                OptionIDirect.PortTicket = PortTicket;
                try
                {
                    ParametrageEditionCodesBarres Fenetre = new ParametrageEditionCodesBarres();
                    Fenetre.No_entete = "TRA0042";
                    Fenetre.TypeSaisie = TypeSaisie.Transfert;
                    Fenetre.Show();
                    Champ<CheckBox>(Fenetre, "vCheckBoxCodeModele").Checked = false;
                    Champ<CheckBox>(Fenetre, "vCheckBoxLibModele").Checked = false;
                    Champ<Button>(Fenetre, "vButtonPrint").PerformClick();

                    // The print runs in the background, on the ticket port of the direct-print settings.
                    Assert.True(FenetresDeTest.Pump(() => PortTicket.Recu != null));
                    if (!Fenetre.IsDisposed) Fenetre.Close();
                    Assert.Equal("TRA0042", PortTicket.Recu.No_Entete);
                    Assert.Equal(TypeSaisie.Transfert, PortTicket.Recu.TypeSaisie);
                    Assert.False(PortTicket.Recu.OptionsEdition.AfficherCodeModele);
                    Assert.False(PortTicket.Recu.OptionsEdition.AfficherLibelleModele);

                    // The next window opens with the layout chosen this time.
                    ParametrageEditionCodesBarres Suivante = new ParametrageEditionCodesBarres();
                    Assert.False(Champ<CheckBox>(Suivante, "vCheckBoxCodeModele").Checked);
                    Assert.False(Champ<CheckBox>(Suivante, "vCheckBoxLibModele").Checked);
                    Suivante.Dispose();
                }
                finally
                {
                    OptionIDirect.PortTicket = Avant;
                }
            });
        }

        private static T Champ<T>(Form Fenetre, string Nom)
        {
            return (T)Fenetre.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fenetre);
        }
    }
}
