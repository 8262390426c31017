using System;
using System.Collections.Generic;
using DalvaFen;
using GestionBase.Carte;
using GestionBase.ClassWrite;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Loyalty card types: their stored options and the tier a sale reaches. Sale lines: the
    /// instructions a debit writes.
    /// </summary>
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

        static List<InstMajDetvte> MisesAJour(Instructions Liste)
        {
            List<InstMajDetvte> Trouvees = new List<InstMajDetvte>();
            foreach (Instruction I in Liste)
            {
                if (I is InstMajDetvte) Trouvees.Add((InstMajDetvte)I);
                Trouvees.AddRange(MisesAJour(I.Instructions));
            }
            return Trouvees;
        }

        [Fact]
        public void DebitUpdatesTheStockOfItsSoldDetailsOnlyWhenTheTillDoes()
        {
            TLigVte.TInfoEntete Entete = new TLigVte.TInfoEntete(new DateTime(2026, 12, 14), "16384", 2, 1, "");
            TDetVte Vendu = new TDetVte { Code = "3012345678901", QT_Vte = 1, PV = 10m, PVT = 10m, Quarantaine = TypeQuarantaine.DeQuarantaine };
            TDetVte Annule = new TDetVte { Code = "3012345678918", QT_Vte = 1, PV = 5m, PVT = 5m, Quarantaine = TypeQuarantaine.Quarantaine };

            // Automatic update with negative stock allowed: one stock update, for the sold detail.
            TLigVte Debit = new TLigVte(Entete, new TLigVte.TOptionMaj(true, true, false, DateTime.MinValue, 2));
            Debit.N_Debit = "1";
            Debit.DetVtes.Add(Vendu);
            Debit.DetVtes.Add(Annule);
            Instructions Ecrites = Debit.InstructionWrite();
            Assert.IsType<InstructionInsert>(Ecrites[0]);
            InstMajDetvte MiseAJour = Assert.Single(MisesAJour(Ecrites));
            Assert.True(MiseAJour.Negatif);

            // Without automatic update, the details are written and the stock is left to the
            // day update.
            TLigVte SansMaj = new TLigVte(Entete, new TLigVte.TOptionMaj(false, false, false, DateTime.MinValue, 2));
            SansMaj.N_Debit = "2";
            SansMaj.DetVtes.Add(new TDetVte { Code = "3012345678901", QT_Vte = 1, PV = 10m, PVT = 10m });
            Assert.Empty(MisesAJour(SansMaj.InstructionWrite()));
        }
    }
}
