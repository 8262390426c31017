using System;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using Echeancier;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A supplier invoice is paid in instalments: ManageEcheancier computes their dates and amounts
    /// as the schedule window asks it to.
    /// </summary>
    [Collection("Fenêtres")]
    public class EcheancierTests
    {
        [Fact]
        public void TheDemoReceptionIsAddedToANewSupplierScheduleWhoseOnePaymentIsMarkedPaid()
        {
            // A payment type of the schedules, as Base de travail makes one
            BaseSetupTests.Sql("DELETE FROM regech WHERE no_regech = 16400; INSERT INTO regech (no_regech, libelle) VALUES (16400, 'virement')");
            try
            {
                BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Stock › Livraisons & Ajustements › Echéanciers fournisseur, « Créer »
                    FenetresDeTest.EntreeDuMenu(new PluginInfos(), "&Stock|&Livraisons && Ajustements|&Echéanciers fournisseur").Launch();
                    ListeEcheanciers Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<ListeEcheanciers>().FirstOrDefault()) != null), "list");
                    Liste.Controls.OfType<Button>().Single(b => b.Text == "&Créer").PerformClick();
                    SaisieEcheancier Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("SaisieEcheancier", true)).OfType<SaisieEcheancier>().FirstOrDefault()) != null), "schedule");
                    AvTextBox.AvRechFile Fournisseur = ClientsTests.Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileFournisseur");
                    Fournisseur.Choix = "327680";
                    Assert.True(FenetresDeTest.Pump(() => Fournisseur.Text != ""), "supplier");
                    // for the demo store; « Ajouter » a reception: the demo supplier's applied receptions are offered (the shirts', ch100 blanc's), the shirts' chosen
                    ClientsTests.Champ<RadioButton>(Fiche, "vRadioButtonMagasin").PerformClick();
                    ClientsTests.Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileMagasin").Choix = "16384";
                    Button Ajouter = ClientsTests.Champ<Button>(Fiche, "vButtonAjouterBonRec");
                    Assert.True(FenetresDeTest.Pump(() => Ajouter.Enabled), "Ajouter");
                    Ajouter.PerformClick();
                    SelectBonReception Choix = null;
                    Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<SelectBonReception>().FirstOrDefault()) != null), "reception choice");
                    Browse.Browse Bons = Choix.Controls.OfType<Browse.Browse>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Bons.Items.Count == 2), "demo receptions offered");
                    Bons.Selected = Enumerable.Range(0, 2).Single(i => Convert.ToString(Bons.GetChampDeReference(i)) == "327680");
                    Choix.Controls.OfType<Button>().Single(b => b.Text == "Sélectionner").PerformClick();
                    Browse.Browse Receptions = ClientsTests.Champ<Browse.Browse>(Fiche, "browseBonsReception");
                    Assert.True(FenetresDeTest.Pump(() => Receptions.Items.Count == 1), "reception added");
                    // One payment by the payment type, marked paid; Valider
                    AvTextBox.AvRechFile Type = ClientsTests.Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileTypeReglEcheancier");
                    Type.Choix = "16400";
                    Assert.True(FenetresDeTest.Pump(() => Type.Text != ""), "payment type");
                    ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Fiche, "avComboBoxEnumStatutRegl").SelectedItem = StatutEcheance.Paye;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed), "saved");
                    Assert.Equal("327680;1", ClientsTests.Lire("SELECT e.no_fournisseur || ';' || string_agg(l.flag::text, ',') FROM entmvt AS m JOIN entech AS e ON e.no_entech = m.no_entech " +
                        "JOIN ligech AS l ON l.no_entech = e.no_entech WHERE m.no_entmvt = @n GROUP BY e.no_fournisseur", 327680L));
                    // for the reception's value with its tax: 300.00 at 20 %
                    Assert.Equal("300.00 360.00", ClientsTests.Lire("SELECT round(e.montant, 2) || ' ' || round(e.montantttc, 2) FROM entmvt AS m JOIN entech AS e ON e.no_entech = m.no_entech WHERE m.no_entmvt = @n", 327680L));
                    Liste.Close();
                }), 16 * 16384L + 2, "echeancier");
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM ligech WHERE no_entech IN (SELECT no_entech FROM entmvt WHERE no_entmvt = 327680); DELETE FROM entech WHERE no_entech IN (SELECT no_entech FROM entmvt WHERE no_entmvt = 327680); " +
                    "UPDATE entmvt SET no_entech = NULL WHERE no_entmvt = 327680; DELETE FROM regech WHERE no_regech = 16400");
            }
        }

        /// <summary>
        /// The demo store's schedule with taxes (the shirts' reception: 360.00 and its 15.00 of fees in three payments), Test given its
        /// opening from Stock › Livraisons &amp; Ajustements › Echéanciers fournisseur, « Modifier » on its row, once read
        /// </summary>
        static void Rouvert(Action<Func<SaisieEcheancier>> Test)
        {
            BaseSetupTests.Sql("INSERT INTO regech (no_regech, libelle) VALUES (16400, 'virement'); INSERT INTO entech (no_entech, no_fournisseur, no_magasin, facture, date_facture, montant, montantttc, frais, tva) " +
                "VALUES (16400, 327680, 16384, 'F1', '2027-01-10', 300, 360, 15, true); INSERT INTO ligech (no_ligech, no_entech, no_regech, date_ech, somme) " +
                "SELECT 16400 + i, 16400, 16400, date '2027-01-31' + i * interval '1 month', 125 FROM generate_series(0, 2) AS i; UPDATE entmvt SET no_entech = 16400 WHERE no_entmvt = 327680");
            try
            {
                BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    FenetresDeTest.EntreeDuMenu(new PluginInfos(), "&Stock|&Livraisons && Ajustements|&Echéanciers fournisseur").Launch();
                    ListeEcheanciers Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<ListeEcheanciers>().FirstOrDefault()) != null), "list");
                    Browse.Browse Lignes = Liste.Controls.OfType<Browse.Browse>().Single();
                    Test(() =>
                    {
                        Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 1 && !FenetresDeTest.Lit(Lignes)), "listed");
                        Lignes.Selected = 0;
                        Liste.Controls.OfType<Button>().Single(b => b.Text == "&Modifier").PerformClick();
                        SaisieEcheancier Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("SaisieEcheancier", true)).OfType<SaisieEcheancier>().FirstOrDefault()) != null
                            && ClientsTests.Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileFournisseur").Text != "" && EntreesDeMenuTests.Lue(Fiche.FindForm())), "schedule");
                        FenetresDeTest.Pump(300);
                        return Fiche;
                    });
                    Liste.Close();
                }), 16 * 16384L + 2, "echeancier");
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE entmvt SET no_entech = NULL WHERE no_entmvt = 327680; DELETE FROM ligech WHERE no_entech = 16400; DELETE FROM entech WHERE no_entech = 16400; DELETE FROM regech WHERE no_regech = 16400");
            }
        }

        [Fact]
        public void AStoresScheduleWithTaxesReopensWithItsStoreAndItsTaxes()
        {
            Rouvert(Ouvre =>
            {
                SaisieEcheancier Fiche = Ouvre();
                Assert.Equal("16384", ClientsTests.Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileMagasin").Choix);
                CheckBox Taxes = ClientsTests.Champ<CheckBox>(Fiche, "vCheckBoxTTC");
                Assert.True(Taxes.Checked && Taxes.Enabled, "Paiement avec taxes");
                Fiche.FindForm().Close();
            });
        }

        [Fact]
        public void AStoresScheduleWhoseFeesOrCreditAreChangedIsSavedWithPaymentsAddingUpToTheAmountShown()
        {
            Rouvert(Ouvre =>
            {
                foreach (string[] Saisie in new[] { new[] { "vNumericUpDownFrais", "115", "475.00" }, new[] { "schemaNumericUpDownAvoir", "15", "460.00" } })
                {
                    // « Frais », then « Avoir », typed and left, the amount to pay read; « Valider »
                    SaisieEcheancier Fiche = Ouvre();
                    NumericUpDown Champ = ClientsTests.Champ<NumericUpDown>(Fiche, Saisie[0]);
                    ClaviersTactilesTests.Active(Fiche.FindForm());
                    Champ.Focus();
                    Champ.Select(0, Champ.Text.Length);
                    SendKeys.SendWait(Saisie[1] + "{TAB}");
                    NumericUpDown Total = ClientsTests.Champ<NumericUpDown>(Fiche, "schemaNumericUpDownMontantTotal");
                    Assert.True(FenetresDeTest.Pump(() => Total.Text == Saisie[2]), Total.Text);
                    decimal Montant = Total.Value;
                    ClientsTests.Champ<Button>(Fiche.FindForm(), "vButtonOk").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed), "saved");
                    Assert.Equal(Montant.ToString("0.00"), ClientsTests.Lire("SELECT round(sum(somme), 2) FROM ligech WHERE no_entech = @n", 16400L));
                }
            });
        }

        [Fact]
        public void FeesSelectedThenTypedOverOnComingBackToTheScheduleAreTheFeesTyped()
        {
            Rouvert(Ouvre =>
            {
                // « Frais » selected; the list's window activated, then the schedule's again (as a window manager does); 115 typed
                // with the keys of the X server (to the window under the mouse) and « Avoir » clicked; « Valider »
                SaisieEcheancier Fiche = Ouvre();
                NumericUpDown Frais = ClientsTests.Champ<NumericUpDown>(Fiche, "vNumericUpDownFrais");
                ClaviersTactilesTests.Active(Fiche.FindForm());
                Frais.Focus();
                Frais.Select(0, Frais.Text.Length);
                ClaviersTactilesTests.Active(Application.OpenForms.OfType<ListeEcheanciers>().Single());
                ClaviersTactilesTests.Active(Fiche.FindForm());
                System.Drawing.Point Centre = Frais.PointToScreen(new System.Drawing.Point(Frais.Width / 2, Frais.Height / 2));
                using (System.Diagnostics.Process Touches = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove " + Centre.X + " " + Centre.Y + " type 115") { UseShellExecute = false }))
                    Assert.True(FenetresDeTest.Pump(() => Touches.HasExited));
                FenetresDeTest.Clic(ClientsTests.Champ<Control>(Fiche, "schemaNumericUpDownAvoir"));
                NumericUpDown Total = ClientsTests.Champ<NumericUpDown>(Fiche, "schemaNumericUpDownMontantTotal");
                Assert.True(FenetresDeTest.Pump(() => Total.Text == "475.00"), Frais.Text + " " + Total.Text);
                ClientsTests.Champ<Button>(Fiche.FindForm(), "vButtonOk").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed), "saved");
                Assert.Equal("115.00 475.00", ClientsTests.Lire("SELECT round(frais, 2) || ' ' || (SELECT round(sum(somme), 2) FROM ligech WHERE no_entech = @n) FROM entech WHERE no_entech = @n", 16400L));
            });
        }

        [Fact]
        public void NewScheduleSplitsTheTotalOverMonthEnds()
        {
            ManageEcheancier Echeancier = new ManageEcheancier("", null);
            Echeancier.TotalAPayer = 100m;
            Echeancier.NbPaiements = 3;

            Echeancier.CalculEcheances(new DateTime(2027, 1, 31), "16384", "Chèque", StatutEcheance.NonPaye, TypeMontant.ResteFacture, 0m, JourPaiement.FinMois);

            Assert.Equal(3, Echeancier.Echeances.Count);
            Assert.Equal(new DateTime(2027, 1, 31), Echeancier.Echeances[0].DatePaiement);
            Assert.Equal(new DateTime(2027, 2, 28), Echeancier.Echeances[1].DatePaiement);
            Assert.Equal(new DateTime(2027, 3, 31), Echeancier.Echeances[2].DatePaiement);
            // The last instalment takes the rounding difference.
            Assert.Equal(33.33m, Echeancier.Echeances[0].Montant);
            Assert.Equal(33.33m, Echeancier.Echeances[1].Montant);
            Assert.Equal(33.34m, Echeancier.Echeances[2].Montant);
            Assert.Equal(100m, Echeancier.MontantPasEncorePaye);
        }

        [Fact]
        public void ExactDateWithSixtyDaysFallsTwoMonthsAfterTheInvoice()
        {
            ManageEcheancier Echeancier = new ManageEcheancier("", null);

            DateTime Premiere = Echeancier.CalculeDateFirstEcheance(new DateTime(2027, 3, 10), JourPaiement.DateExacte, DelaiPaiement.Soixante);

            Assert.Equal(new DateTime(2027, 5, 10), Premiere);
        }
    }
}
