using System.Linq;
using EditionsSpec.Common;
using EditionsSpec.Cron;
using EditionsSpec.RawPrinting;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Loyalty cards printed by 051 EditionsSpec.</summary>
    public class EditionsSpecTests
    {
        [Fact]
        public void CardHolderNameIsStyledAsPrinted()
        {
            CarteFidelite.Data carte = new CarteFidelite.Data(" m. ", "dupont ", "jean-PIERRE", "978200588558");
            Assert.Equal("M. Jean-Pierre DUPONT", carte.Fullname);
        }

        [Fact]
        public void DataExportTasksAreOfferedOnlyWithTheirLicenceOption()
        {
            PluginExport plugin = new PluginExport();

            Assert.Equal(new[] { typeof(Export), typeof(ExportPhotos) }, plugin.PluginEntries.Cast<PluginCronTache>().Select(t => t.TacheCronObjectType).ToArray());
            // A licence without the data export option keeps the plug-in out.
            Assert.False(plugin.ControlLicence(new IOLicence.IOLicence()));
            Assert.False(plugin.ControlLicence(null));
        }
    }
}
