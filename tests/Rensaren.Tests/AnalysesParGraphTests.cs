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

                // The chart's menu, « Filtres... »: the sale date from 11/03/2025 to 11/03/2025, Ok
                Control Graphique = Annuel.Controls.OfType<GraphStat.Graph>().Single();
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
                        Date.Value = new DateTime(2025, 3, 11);
                    ((Button)Edition.AcceptButton).PerformClick();
                };
                Filtre.Start();
                ContextMenu Menu = Graphique.ContextMenu;
                Assert.IsType<ExtractionWindow.FilterContextMenu>(Menu);
                Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Filtres...").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Annees().SequenceEqual(new[] { "2025" })), "years: " + string.Join(", ", Annees()));
                Fenetre.Close();
            }, 1 * 16384L + 301, "statistiques");
        }
    }
}
