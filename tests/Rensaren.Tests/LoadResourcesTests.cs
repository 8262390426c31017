/*
 * Checks two resource reads: the service name constant must hold its French text, and a PluginIcon
 * with no art must still return blank, fully transparent images whose size follows the request.
 */
using System.Drawing;
using PlugIns;
using RepClients.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>French texts and icon-pack images as the parts get them from LoadResources.</summary>
    public class LoadResourcesTests
    {
        [Fact]
        public void ServiceNameIsTheFilledFrenchText()
        {
            Assert.Equal("Service de réplication Rensaren", UpdateParams.SERVICE_NAME);
        }

        [Fact]
        public void PluginIconWithoutArtGetsBlankImagesOfEachSize()
        {
            PluginIcon icon = new PluginIcon("ParamCategorie");

            // A request of 40 comes back 32 by 32, as asserted below, while 16 keeps its size.
            Image small = icon.GetImage(16);
            Image snapped = icon.GetImage(40);

            Assert.Equal(new Size(16, 16), small.Size);
            Assert.Equal(new Size(32, 32), snapped.Size);
            // The centre pixel of the larger image must be fully transparent black.
            Assert.Equal(Color.FromArgb(0, 0, 0, 0).ToArgb(), ((Bitmap)snapped).GetPixel(16, 16).ToArgb());
        }
    }
}
