using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 001: Analyses › Statistiques par graphiques, its charts computed on 029's FilteredStatistique,
    /// whose chart menu chooses the filter and computes the chart again.
    /// </summary>
    [Collection("Fenêtres")]
    public class AnalysesParGraphTests
    {
        [Fact]
        public void TheYearlyChartFilteredFromItsMenuOnOneDayShowsOnlyThatDaysYear()
        {
            BaseSetupTests.Connecte(Service =>
            {
                FenetresDeTest.EntreeDuMenu(new AnalysesParGraph.PlugInfos(), "&Analyses|&Statistiques par graphiques").Launch();
                AnalysesParGraph.StatsWindow Fenetre = null;
                Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<AnalysesParGraph.StatsWindow>().FirstOrDefault()) != null), "window");
                TabControl Onglets = Fenetre.Controls.OfType<TabControl>().Single();
                Onglets.SelectedTab = Onglets.TabPages.Cast<TabPage>().Single(p => p.Text == "C.A. annuel");
                GraphStat.FilteredStatistique Annuel = (GraphStat.FilteredStatistique)Onglets.SelectedTab.Controls[0];
                Func<string[]> Annees = () => { lock (Annuel.Stat) return Annuel.Stat.RetourneLegende().Keys.OrderBy(a => a).ToArray(); };
                Assert.True(FenetresDeTest.Pump(() => Annees().Contains("2025") && Annees().Contains("2026")), "years: " + string.Join(", ", Annees()));

                Filtre(Annuel, new DateTime(2025, 3, 11));
                Assert.True(FenetresDeTest.Pump(() => Annees().SequenceEqual(new[] { "2025" })), "years: " + string.Join(", ", Annees()));
                Fenetre.Close();
            }, 1 * 16384L + 301, "statistiques");
        }

        [Fact]
        public void TheRealTimeChartShowsTodaysSalesUntilItsMenuFiltersAnotherDay()
        {
            // A sale of the depot today: its only other one, 45.00, is of 11/03/2025
            BaseSetupTests.Sql("INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (990118004, 83574784, current_date, 1); " +
                "INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur) VALUES (990118004, 990118004, 1, 83574784); INSERT INTO detvte " +
                "(no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, qt_vte, pv, pvt, date_vte, heure) VALUES (990118004, 990118004, 83574784, 83574784, 83591168, 1, 12.5, 12.5, current_date, now())");
            // The errors logged, which the client shows in error windows
            System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
            logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
            logger.RensarenLogs.logs.NewLogError += Journal;
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    FenetresDeTest.EntreeDuMenu(new AnalysesParGraph.PlugInfos(), "&Analyses|&Statistiques par graphiques").Launch();
                    Form Fenetre = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<AnalysesParGraph.StatsWindow>().FirstOrDefault()) != null), "window");
                    // Its first tab, « C.A. en temps réel », computed as the window shows: the depot's bar is today's sale alone
                    TabControl Onglets = Fenetre.Controls.OfType<TabControl>().Single();
                    GraphStat.FilteredStatistique TempsReel = (GraphStat.FilteredStatistique)Onglets.SelectedTab.Controls[0];
                    Func<decimal> Depot = () => { lock (TempsReel.Stat) return TempsReel.Stat.Series.SelectMany(s => s).Where(d => d.Legende.StartsWith("51-")).Sum(d => d.Valeur); };
                    Assert.True(FenetresDeTest.Pump(() => Depot() == 12.5m), "depot: " + Depot());
                    Filtre(TempsReel, new DateTime(2025, 3, 11));
                    Assert.True(FenetresDeTest.Pump(() => Depot() == 45m), "depot: " + Depot());
                    // « Aucun filtre »: today again
                    TempsReel.Controls.OfType<GraphStat.Graph>().Single().ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Aucun filtre").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Depot() == 12.5m), "depot: " + Depot());
                    // Each other chart on its default period
                    foreach (TabPage Onglet in Onglets.TabPages)
                    {
                        Onglets.SelectedTab = Onglet;
                        Assert.True(FenetresDeTest.Pump(() => ((GraphStat.FilteredStatistique)Onglet.Controls[0]).Stat.Series.Count > 0), Onglet.Text);
                    }
                    Fenetre.Close();
                }, 1 * 16384L + 301, "statistiques");
            }
            finally
            {
                logger.RensarenLogs.logs.NewLogError -= Journal;
                BaseSetupTests.Sql("DELETE FROM detvte WHERE no_detvte = 990118004; DELETE FROM ligvte WHERE no_ligvte = 990118004; DELETE FROM entvte WHERE no_entvte = 990118004");
            }
            Assert.Empty(Erreurs);
        }

        /// <summary>The chart's menu, « Filtres... »: the sale date from Jour to Jour, Ok</summary>
        private static void Filtre(GraphStat.FilteredStatistique Statistique, DateTime Jour)
        {
            Control Graphique = Statistique.Controls.OfType<GraphStat.Graph>().Single();
            Timer Filtre = new Timer { Interval = 100 };
            Filtre.Tick += delegate
            {
                Form Edition = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<ExtractionWindow.FiltersControl>().Any());
                if (Edition == null) return;
                Filtre.Stop();
                ExtractionWindow.FiltersControl Filtres = Edition.Controls.OfType<ExtractionWindow.FiltersControl>().Single();
                ListBox Categories = Filtres.Controls.OfType<ListBox>().Single(l => !(l is CheckedListBox));
                Categories.SelectedItem = Categories.Items.Cast<object>().Single(c => c.ToString() == "Date de vente");
                Panel Periode = Filtres.Controls.OfType<Panel>().Single(p => p.Controls.OfType<DateTimePicker>().Any());
                ComboBox Mode = Periode.Controls.OfType<ComboBox>().Single();
                Mode.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(Filters.Extractor.FilterDateData)), Filters.Extractor.FilterDateData.Personalized);
                foreach (DateTimePicker Date in Periode.Controls.OfType<DateTimePicker>())
                    Date.Value = Jour;
                ((Button)Edition.AcceptButton).PerformClick();
            };
            Filtre.Start();
            ContextMenu Menu = Graphique.ContextMenu;
            Assert.IsType<ExtractionWindow.FilterContextMenu>(Menu);
            Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Filtres...").PerformClick();
        }
    }
}
