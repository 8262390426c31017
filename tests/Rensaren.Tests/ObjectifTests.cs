using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LienSGBDM;
using Listes;
using ObnoTor;
using Objectif;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 043's sales objectives, behind the login: the store window opened as its plug-in entry opens it, on
    /// the demo objectives of March 2025 (200 a day on the 10th to the 12th, 215 realised on the 11th).
    /// </summary>
    [Collection("Fenêtres")]
    public class ObjectifTests
    {
        const string Rensaren = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";
        const long NoProfil = 12 * 16384L + 1;
        const BindingFlags Prive = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void StoreObjectivesAreFollowedEnteredSavedAndReadBack()
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            try
            {
                Connecte(() =>
                {
                    SaisieObjectifs Saisie = Ouvre();
                    Assert.Equal(200m, Ligne(Saisie, 11, "bObjectif"));
                    Assert.Equal(215m, Ligne(Saisie, 11, "bRealiser"));
                    Assert.Equal(200m, Ligne(Saisie, 10, "bObjectif"));
                    Assert.Equal(0m, Ligne(Saisie, 13, "bObjectif"));
                    // Running total of the objectives on the 12th: 10th + 11th + 12th
                    Assert.Equal(600m, Ligne(Saisie, 12, "bObjectifC"));
                    // The day column draws the day of the week and its number
                    BrowseMem<DateTime> Jours = Champ<BrowseMem<DateTime>>(Saisie, "listeObjectif1");
                    BColumnHeader Jour = Champ<BColumnHeader>(Saisie, "bJour");
                    Assert.Matches(@"^\S+ 11$", Jours.Items[Enumerable.Range(0, Jours.Items.Count).Single(i => Jours.GetChampDeReference(i) == new DateTime(2025, 3, 11))].data[Jour.Index].formatText(Jour));

                    // 250 on every Tuesday of the month with the days tab's "Appliquer" (the tools group opened), then
                    // Ok saves through the server
                    Champ<MelnoBex.VRetractGroup2>(Saisie, "vRetractGroup21").IsCollapsed = false;
                    Champ<TabControl>(Saisie, "vTabControl1").SelectedTab = Champ<TabPage>(Saisie, "vTabSJour");
                    Champ<LienSGBDM.UIs.SchemaNumericUpDown>(Saisie, "vSaisieJObjectif").Value = 250;
                    Champ<AvTextBox.AvSelectDays>(Saisie, "avSelectDays1").DaysList = ",2,";
                    Button Appliquer = Champ<Button>(Saisie, "vApSJour");
                    Assert.True(FenetresDeTest.Pump(() => Appliquer.CanSelect));
                    Appliquer.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Ligne(Saisie, 11, "bObjectif") == 250m));
                    Assert.Equal(250m, Ligne(Saisie, 18, "bObjectif"));
                    Assert.Equal(200m, Ligne(Saisie, 10, "bObjectif"));
                    Champ<Button>(Saisie, "vOk").PerformClick();
                    Saisie.Close();

                    SaisieObjectifs Relue = Ouvre();
                    Assert.Equal(250m, Ligne(Relue, 11, "bObjectif"));
                    Assert.Equal(250m, Ligne(Relue, 25, "bObjectif"));
                    Assert.Equal(200m, Ligne(Relue, 12, "bObjectif"));
                    // The month's chart: objectives, realised and their running totals for each open day
                    Champ<TabControl>(Relue, "vTabControlObjectif").SelectedTab = Champ<TabPage>(Relue, "vTabGrapheMois");
                    VReport.Graphs.TypeDonnees.Stat Stat = Champ<GraphStat.Statistique>(Relue, "statistiqueMois").Stat;
                    Assert.True(FenetresDeTest.Pump(() => Stat.Series.Count > 0));
                    VReport.Graphs.TypeDonnees.Serie Objectifs = Stat.Series.First(s => s.Name == "Objectif");
                    Assert.Equal(26, Objectifs.Count);
                    Assert.Equal(1000m + 400m, Objectifs.Sum(d => d.Valeur));
                    Assert.Equal(215m, Stat.Series.First(s => s.Name == "Réalisé").Sum(d => d.Valeur));

                    Relue.Close();
                });
                Assert.Equal("4:58:1000", Convert.ToString(BaseLocale.Lire(Pool, "SELECT COUNT(*) || ':' || SUM(EXTRACT(DAY FROM date_vte)) || ':' || ROUND(SUM(ca_prev)) FROM objectif " +
                    "WHERE no_magasin = 16384 AND date_vte BETWEEN '2025-03-01' AND '2025-03-31' AND EXTRACT(DOW FROM date_vte) = 2")));
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM objectif WHERE no_magasin = 16384 AND date_vte BETWEEN '2025-03-01' AND '2025-03-31' AND no_objectif NOT BETWEEN 196608 AND 196610; " +
                    "UPDATE objectif SET ca_prev = 200 WHERE no_objectif BETWEEN 196608 AND 196610");
                Pool.CloseConnections();
            }
        }

        /// <summary>
        /// The salesperson window (its own plug-in entry) reads the salesperson's objectives and, as realised, the
        /// sale lines they made: 100 and 215 on 11 March 2025 for the depot's salesperson.
        /// </summary>
        [Fact]
        public void SalespersonObjectivesAreFollowedAgainstTheirSales()
        {
            Connecte(() =>
            {
                PlugIns.PluginEntry Entree = new PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(SaisieObjectifsVendeur));
                Assert.Equal("&Ventes|&Saisie des objectifs|Objectifs &vendeur", Entree.Name);
                SaisieObjectifs Saisie = (SaisieObjectifs)Entree.CreatePluginObject();
                Saisie.RunPlug(Entree, null);
                ComboBox Vendeurs = Champ<ComboBox>(Champ<AvTextBox.AvVendeur>(Saisie, "avVendeur"), "comboChoix");
                Assert.True(FenetresDeTest.Pump(() => Vendeurs.Items.Count > 0));
                Champ<AvDate>(Saisie, "avDate").Date = new DateTime(2025, 3, 1);
                Vendeurs.SelectedIndex = Enumerable.Range(0, Vendeurs.Items.Count).Single(i => Champ<InfosReaders.InfosVendeur>(Vendeurs.Items[i], "Vendeur").NoVendeur == "83574784");
                Assert.True(FenetresDeTest.Pump(() => Ligne(Saisie, 11, "bObjectif") == 100m));
                // Her sales of the day: 215 at the demo store, 45 at the depot
                Assert.Equal(260m, Ligne(Saisie, 11, "bRealiser"));
                Assert.Equal(0m, Ligne(Saisie, 10, "bObjectif"));
                Saisie.Close();
            });
        }

        /// <summary>
        /// A sale made at the till today (the shirt's S and M, 79.80) is the store's realised of the day, beside its objective typed in the list.
        /// </summary>
        [Fact]
        public void TodaysTillSaleIsTheStoresRealisedOfTheDay()
        {
            VentesCaisseTests.ALaCaisse("0,1,2,65,66,67", (Fenetre, NDebit, PortTicket) =>
            {
                VentesCaisseTests.DeuxChemisesEnEspeces(null, Fenetre);
                VentesCaisseTests.Valide(Fenetre, PortTicket);
                SaisieObjectifs Saisie = Ouvre(DateTime.Today);
                // 150 typed as today's objective in its cell
                BrowseMem<DateTime> Liste = Champ<BrowseMem<DateTime>>(Saisie, "listeObjectif1");
                int Jour = Enumerable.Range(0, Liste.Items.Count).Single(i => Liste.GetChampDeReference(i) == DateTime.Today);
                FenetresDeTest.Saisit(Liste, Jour, Champ<BColumnHeader>(Saisie, "bObjectif").Index, new object[] { 150m, "€" });
                Assert.True(FenetresDeTest.Pump(() => Ligne(Saisie, 0, "bRealiser", DateTime.Today) == 79.80m), "realised: " + Ligne(Saisie, 0, "bRealiser", DateTime.Today));
                Assert.Equal(0.532m, Liste.Items[Jour].data[Champ<BColumnHeader>(Saisie, "bVariation").Index].Decimal);
                // « Fermer », and « Oui » to losing the objective typed
                using (System.Windows.Forms.Timer Oui = new System.Windows.Forms.Timer { Interval = 200, Enabled = true })
                {
                    Oui.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
                    Champ<Button>(Saisie, "vFermer").PerformClick();
                }
                Assert.True(Saisie.IsDisposed);
            });
        }

        /// <summary>
        /// The daily objective field (a SchemaNumericUpDown on objectif.ca_prev, numeric(15,4)) takes its bounds
        /// from its column: amounts above the control's default 100 are taken, negative ones are not.
        /// </summary>
        [Fact]
        public void TheObjectiveFieldTakesItsBoundsFromItsColumn()
        {
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            LienSGBDM.UIs.SchemaNumericUpDown Champ = new LienSGBDM.UIs.SchemaNumericUpDown();
            LienSGBDM.UIs.FileSchema Table = new LienSGBDM.UIs.FileSchema();
            Champ.Champs = "ca_prev";
            Champ.FileSchema = Table;
            Table.Table = "objectif";
            Champ.Value = 25000;
            Assert.Equal(25000m, Champ.Value);
            Assert.Equal(0m, Champ.Minimum);
            // Set by hand while the bounds follow the column, a bound is ignored
            Champ.Maximum = 10;
            Assert.True(Champ.Maximum > 999999999m);
        }

        /// <summary>
        /// Runs Test in the windows' thread, behind the login of a profile of the test's own that may enter the
        /// objectives (Ventes_ReadObjectif, Ventes_WriteObjectif), over the client's main window.
        /// </summary>
        static void Connecte(Action Test)
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Rensaren);
            BehindLicence.Profil(Pool, NoProfil, "objectifs", "0,1,2,66,67");
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "objectifs", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = BehindLicence.Principale();
                        try { Test(); }
                        finally { Principale.Close(); }
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n", "@n", NoProfil);
                Pool.CloseConnections();
            }
        }

        /// <summary>Opens the store objectives as the plug-in's menu entry does, on the demo store and March 2025 (or Jour's month), its
        /// readings over (the tools group left open reads its stores as the window opens, its input blocked meanwhile).</summary>
        static SaisieObjectifs Ouvre(DateTime? Jour = null)
        {
            DateTime Mois = Jour.HasValue ? Jour.Value.AddDays(1 - Jour.Value.Day) : new DateTime(2025, 3, 1);
            PlugIns.PluginEntry Entree = new PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(SaisieObjectifsMagasin));
            Assert.Equal("&Ventes|&Saisie des objectifs|Objectifs &magasin", Entree.Name);
            SaisieObjectifs Saisie = (SaisieObjectifs)Entree.CreatePluginObject();
            Saisie.RunPlug(Entree, null);
            Assert.True(FenetresDeTest.Pump(() => Saisie.Visible));
            Champ<AvTextBox.AvMagasin>(Saisie, "avMagasin").SetHome();
            Champ<AvDate>(Saisie, "avDate").Date = Mois;
            BrowseMem<DateTime> Liste = Champ<BrowseMem<DateTime>>(Saisie, "listeObjectif1");
            Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0 && Liste.GetChampDeReference(0) == Mois));
            Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Liste) && EntreesDeMenuTests.Lue(Saisie)));
            return Saisie;
        }

        /// <summary>The amount a column shows on a day of March 2025 (or the day Le) (null while the list has no row for it).</summary>
        static decimal? Ligne(SaisieObjectifs Saisie, int Jour, string Colonne, DateTime? Le = null)
        {
            BrowseMem<DateTime> Liste = Champ<BrowseMem<DateTime>>(Saisie, "listeObjectif1");
            for (int i = 0; i < Liste.Items.Count; i++)
                if (Liste.GetChampDeReference(i) == (Le ?? new DateTime(2025, 3, Jour)))
                    return Convert.ToDecimal(Liste.Items[i].data[Champ<BColumnHeader>(Saisie, Colonne).Index].Donnees[0]);
            return null;
        }

        static T Champ<T>(object Objet, string Nom)
        {
            for (Type t = Objet.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(Nom, Prive | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(Objet);
            }
            throw new MissingFieldException(Nom);
        }
    }
}
