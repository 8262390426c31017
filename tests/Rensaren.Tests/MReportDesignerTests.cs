/*
 * Tests for the report designer's property panels, each run through FenetresDeTest.Run and in the
 * xUnit collection "Fenêtres", so they never run in parallel with the other tests of that
 * collection. Every test builds an element library, an edition and one of its column, level or
 * detail entries, then opens the matching panel. It checks either what CheckApply reports or the
 * panel's title. CheckApply(false) only reports the ReportNeeds of the pending edits, while
 * CheckApply(true) also writes them back to the edited entry.
 */
using System.Globalization;
using System.Reflection;
using ManagedReports.Elements;
using ManagedReports.Params;
using MReportDesigner.UI.Manager;
using ReportConfig;
using VReport.Constantes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Laying out an analysis (041): the property panel of a column shows the column and reports
    /// what an edit asks of the preview before writing it back.
    /// </summary>
    [Collection("Fenêtres")]
    public class MReportDesignerTests
    {
        /// <summary>
        /// A quantity column starts on the Sum aggregation once Initialize has run against the
        /// library and rights. Choosing Maximum in the panel is a change that needs the preview
        /// recomputed.
        /// </summary>
        [Fact]
        public void ColumnPanelWritesAnAggregateChangeAndAsksForARecompute()
        {
            FenetresDeTest.Run(() =>
            {
                EMElementLibrary Elements = new EMElementLibrary();
                EMSQLElement Quantite = new EMSQLElement();
                Quantite.UID = "{QTE}";
                Quantite.Title[CultureInfo.CurrentCulture] = "Quantité";
                Quantite.SQLField.SQLField = "SUM(ligvte.qte)";
                Quantite.Type = ElementFieldType.Quantity;
                Elements.Add(Quantite);

                EMEdition Edition = new EMEdition();
                EMEditionColumn Colonne = new EMEditionColumn("{QTE}");
                Edition.Columns.Add(Colonne);
                // The same rights object goes to Initialize and to the panel, so both see the
                // column under one profile.
                EMElementsRightsCatalog.EMElementsRights Droits = new EMElementsRightsCatalog().GetRightsForProfil("16384");
                Colonne.Initialize(Elements, Droits);

                // The panel is disposable and is disposed when the block ends.
                using (ColumnProperties Panneau = new ColumnProperties(Elements, Droits, Edition, Colonne))
                {
                    // As opened, the panel shows the column as it is.
                    Assert.Equal(ReportNeeds.None, Panneau.CheckApply(false));

                    // The user picks another aggregation in the panel's list.
                    object Liste = typeof(ColumnProperties).GetField("avComboBoxEnum1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panneau);
                    ((System.Windows.Forms.ComboBox)Liste).SelectedItem = VReportAgregatMode.Maximum;

                    // A dry check already reports the recompute, yet the column still holds Sum
                    // until an apply writes the choice.
                    Assert.Equal(ReportNeeds.NeedRecompute, Panneau.CheckApply(false));
                    Assert.Equal(VReportAgregatMode.Sum, Colonne.Agregate);
                    // The apply reports the same need it announced and writes Maximum into the
                    // column.
                    Assert.Equal(ReportNeeds.NeedRecompute, Panneau.CheckApply(true));
                    Assert.Equal(VReportAgregatMode.Maximum, Colonne.Agregate);
                    // With panel and column now agreeing, a further check finds nothing pending.
                    Assert.Equal(ReportNeeds.None, Panneau.CheckApply(false));
                }
            });
        }

        /// <summary>
        /// Initialize throws when the level's element is missing from the library, yet the panel
        /// still opens, and its title comes from ForceTitle ("Famille").
        /// </summary>
        [Fact]
        public void LevelPanelOpensOnALevelWhoseElementLeftTheLibrary()
        {
            FenetresDeTest.Run(() =>
            {
                EMElementLibrary Elements = new EMElementLibrary();
                EMEdition Edition = new EMEdition();
                EMEditionLevel Niveau = new EMEditionLevel("{ABSENT}");
                Niveau.ForceTitle = new LoadResources.LocalizableString();
                Niveau.ForceTitle[CultureInfo.CurrentCulture] = "Famille";
                // The element is no longer in the library: the level keeps no template element.
                Assert.ThrowsAny<System.Exception>(() => Niveau.Initialize(Elements, new EMElementsRightsCatalog().GetRightsForProfil("16384")));
                using (LevelProperties Panneau = new LevelProperties(Elements, Edition, Niveau))
                    Assert.Contains("Famille", Panneau.Text);
            });
        }

        /// <summary>
        /// When an element is absent and no title is set, the panels put an empty pair of
        /// guillemets in their text instead of failing.
        /// </summary>
        [Fact]
        public void DetailAndColumnPanelsOpenOnElementsThatLeftTheLibrary()
        {
            FenetresDeTest.Run(() =>
            {
                // Neither element is in the library, and neither has a title of its own
                EMEdition Edition = new EMEdition();
                EMEditionColumn Colonne = new EMEditionColumn("{ABSENT}");
                Edition.Columns.Add(Colonne);
                using (DetailProperties Panneau = new DetailProperties(new EMElementLibrary(), Edition, new EMEditionDetail("{ABSENT}")))
                    Assert.Contains("«»", Panneau.Text);
                using (ColumnProperties Panneau = new ColumnProperties(new EMElementLibrary(), new EMElementsRightsCatalog().GetRightsForProfil("16384"), Edition, Colonne))
                    Assert.Contains("«»", Panneau.Text);
            });
        }

        /// <summary>
        /// With a null detail there is nothing to write, so even an apply reports None.
        /// </summary>
        [Fact]
        public void DetailPanelWithoutADetailAsksNothing()
        {
            FenetresDeTest.Run(() =>
            {
                using (DetailProperties Panneau = new DetailProperties(new EMElementLibrary(), new EMEdition(), null))
                    Assert.Equal(ReportNeeds.None, Panneau.CheckApply(true));
            });
        }
    }
}
