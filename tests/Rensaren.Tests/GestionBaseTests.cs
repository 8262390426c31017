using System.Collections.Generic;
using GestionBase.Carte;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Loyalty card types: their stored options and the tier a sale reaches.</summary>
    public class GestionBaseTests
    {
        [Fact]
        public void CardTypeOptionsSurviveTheirStoredXml()
        {
            // The card type window stores the options as ParamTypeCarteModif does, the card type
            // record reads them back as TTypeCarte.Construction does.
            TPoint Point = new TPoint { NbPalier = 2, Declancheur = Declancheur.ITicket, Validite = Validite.RelativeVente, NbJour = 30 };
            Point.Paliers.Add(new List<decimal> { 100m, 5m });
            Point.Paliers.Add(new List<decimal> { 300m, 20m });

            string Xml = new SerialiseurOption(Point).ToXml();
            TOptionCarte Lu = SerializableXml<SerialiseurOption>.LoadFromXML(Xml).OptionCarte;

            TPoint PointLu = Assert.IsType<TPoint>(Lu);
            Assert.Equal(TypeCarte.Point, PointLu.ActionCarte);
            Assert.Equal(Declancheur.ITicket, PointLu.Declancheur);
            Assert.Equal(Validite.RelativeVente, PointLu.Validite);
            Assert.Equal(30, PointLu.NbJour);
            Assert.Equal(300m, PointLu.Paliers[1][0]);
        }

        [Fact]
        public void SaleReachesTheHighestTierAtOrBelowIt()
        {
            TFidelite Fidelite = new TFidelite { NbPalier = 3 };
            Fidelite.Paliers.AddRange(new decimal[] { 100m, 200m, 500m });

            Assert.Equal(1, Fidelite.ReturnPalier(250m));
            Assert.Equal(2, Fidelite.ReturnPalier(500m));
            Assert.Equal(-1, Fidelite.ReturnPalier(99.99m));
        }

        [Fact]
        public void PointsTierIsReadFromTheFirstValueOfEachTier()
        {
            TPoint Point = new TPoint { NbPalier = 2 };
            Point.Paliers.Add(new List<decimal> { 50m, 1m });
            Point.Paliers.Add(new List<decimal> { 150m, 4m });

            Assert.Equal(0, Point.ReturnPalier(149m));
            Assert.Equal(1, Point.ReturnPalier(150m));
        }
    }
}
