using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Windows of the menu closed as the user closes them, behind the login: no exception reaches the program.</summary>
    [Collection("Fenêtres")]
    public class FermetureTests
    {
        /// <summary>The exceptions the program's UI thread meets while the action runs (formRensaren shows each one).</summary>
        internal static List<Exception> Erreurs(Action Action)
        {
            List<Exception> Erreurs = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler Handler = (s, e) => Erreurs.Add(e.Exception);
            Application.ThreadException += Handler;
            try { Action(); }
            finally { Application.ThreadException -= Handler; }
            return Erreurs;
        }

        /// <summary>
        /// Closes the window as its close button does; true when it asked about unsaved changes (« Vous avez
        /// modifié des données ! », answered yes: the changes are lost).
        /// </summary>
        internal static bool FermeEnDemandant(Form Fenetre)
        {
            bool Demande = false;
            Timer Minuterie = new Timer { Interval = 100 };
            Minuterie.Tick += (s, e) =>
            {
                foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Demande = true;
                    Boite.DialogResult = DialogResult.Yes;
                }
            };
            Minuterie.Start();
            try
            {
                Fenetre.Close();
                FenetresDeTest.Pump(300);
            }
            finally { Minuterie.Dispose(); }
            return Demande;
        }

        [Fact]
        public void ANewSupplierScheduleListsTwoThenThreeInstalmentsAndClosesWithoutAnError()
        {
            BaseSetupTests.Connecte(Service =>
            {
                PlugIns.PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new Echeancier.PluginInfos(), "&Stock|&Livraisons && Ajustements|&Echéanciers fournisseur");
                Entree.Launch();
                Echeancier.ListeEcheanciers Liste = null;
                Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<Echeancier.ListeEcheanciers>().FirstOrDefault()) != null), "list");
                List<Exception> Vues = Erreurs(() =>
                {
                    Liste.Controls.OfType<Button>().Single(b => b.Text == "&Créer").PerformClick();
                    Echeancier.SaisieEcheancier Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("SaisieEcheancier", true)).OfType<Echeancier.SaisieEcheancier>().FirstOrDefault()) != null), "record");
                    FenetresDeTest.Pump(500);
                    // Fees of 90 paid « En deux fois », then « En trois fois »: its instalments listed
                    ClientsTests.Champ<NumericUpDown>(Fiche, "vNumericUpDownFrais").Value = 90m;
                    Listes.ListeAvecBouton Echeances = ClientsTests.Champ<Listes.ListeAvecBouton>(Fiche, "listeEcheances");
                    ClientsTests.Champ<RadioButton>(Fiche, "vRadioButtonEnDeuxFois").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Echeances.Items.Count == 2), "two");
                    ClientsTests.Champ<RadioButton>(Fiche, "vRadioButtonEnTroisFois").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Echeances.Items.Count == 3), "three");
                    ClientsTests.Champ<Control>(Fiche, "schemaNumericUpDownAvoir").Focus();
                    FenetresDeTest.Pump(200);
                    FermeEnDemandant(Fiche.FindForm());
                });
                Assert.Empty(Vues.Select(e => e.ToString()));
                Liste.Close();
            });
        }
    }
}
