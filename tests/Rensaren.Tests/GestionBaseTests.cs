using System;
using System.Collections.Generic;
using DalvaFen;
using GestionBase.Carte;
using GestionBase.ClassWrite;
using RepGestionBase.Replication;
using RepGestionSQL;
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

        const string Base = "pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren";
        const string Nettoyage = "DELETE FROM carte WHERE no_carte = 990001; DELETE FROM cartemagasin WHERE no_typecarte = 990001; DELETE FROM typecarte WHERE no_typecarte = 990001; "
            + "DELETE FROM membre WHERE no_membre = 990001; DELETE FROM familleclient WHERE no_familleclient = 990001; DELETE FROM adresses WHERE no_adresses = 990001; "
            + "DELETE FROM sous_famille WHERE no_sous_famille = 990001;";

        /// <summary>
        /// A card of a type with these options, taken by the store, with its member, read from the
        /// base as the till reads the customer's card.
        /// </summary>
        static LCarte CarteLue(SqlConnectionsPool Pool, TOptionCarte Option)
        {
            new SQLDirectReader(Pool, Nettoyage).Execute();
            SQLDirectReader Insertion = new SQLDirectReader(Pool);
            Insertion.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                System.Data.IDbCommand Command = Lecteur.CreateCommand("INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (990001, 'carte', @p0); "
                    + "INSERT INTO cartemagasin (no_magasin, no_typecarte) VALUES (16384, 990001); "
                    + "INSERT INTO adresses (no_adresses, no_membre, no_pays) VALUES (990001, 990001, 16384); "
                    + "INSERT INTO familleclient (no_familleclient, no_adresses, no_magasin) VALUES (990001, 990001, 16384); "
                    + "INSERT INTO membre (no_membre, no_familleclient, nom) VALUES (990001, 990001, 'client'); "
                    + "INSERT INTO carte (no_carte, no_membre, no_typecarte, n_point) VALUES (990001, 990001, 990001, 7)");
                System.Data.IDbDataParameter Xml = Command.CreateParameter();
                Xml.ParameterName = "@p0";
                Xml.Value = new SerialiseurOption(Option).ToXml();
                Command.Parameters.Add(Xml);
                Command.ExecuteNonQuery();
                Command.Dispose();
            };
            Insertion.Execute();

            LCarte Carte = new LCarte();
            SQLDirectReader Lecture = new SQLDirectReader(Pool);
            Lecture.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                Carte.Traitment = Lecteur;
                Carte.Read("carte.no_carte = CAST(@p0 AS int8)", "990001");
            };
            Lecture.Execute();
            return Carte;
        }

        static TLigVte Debit()
        {
            return new TLigVte(new TLigVte.TInfoEntete(new DateTime(2026, 12, 14), "16384", 2, 1, ""), new TLigVte.TOptionMaj(false, false, false, DateTime.MinValue, 2));
        }

        [Fact]
        public void PointsCardEarnsThePointsOfTheTierTheSaleReaches()
        {
            // 50 -> 1 point, 150 -> 4 points, per ticket.
            TPoint Point = new TPoint { NbPalier = 2, Declancheur = Declancheur.ITicket };
            Point.Paliers.Add(new List<decimal> { 50m, 1m });
            Point.Paliers.Add(new List<decimal> { 150m, 4m });
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Base);
            try
            {
                LCarte Carte = CarteLue(Pool, Point);
                Assert.Equal(7, Carte.N_Point);

                TLigVte LigVte = Debit();
                LigVte.DetVtes.Add(new TDetVte { Code = "3012345678901", QT_Vte = 2, PV = 60m, PVT = 120m, Quarantaine = TypeQuarantaine.DeQuarantaine });
                LigVte.SetCarte(Carte);
                LigVte.CalCulCarte(Carte, "16384", new DateTime(2026, 12, 14), null, 2);
                Assert.Equal(1, LigVte.N_Point);
                Assert.Equal(2, LigVte.N_Article);
                Assert.Equal(120m, LigVte.Vente);

                // A second article takes the sale over the next tier; a store that does not take
                // the card gets no advantage.
                LigVte.DetVtes.Add(new TDetVte { Code = "3012345678902", QT_Vte = 1, PV = 40m, PVT = 40m, Quarantaine = TypeQuarantaine.DeQuarantaine });
                LigVte.CalCulCarte(Carte, "16384", new DateTime(2026, 12, 14), null, 2);
                Assert.Equal(4, LigVte.N_Point);
                LigVte.CalCulCarte(Carte, "99", new DateTime(2026, 12, 14), null, 2);
                Assert.Equal(0, LigVte.N_Point);
            }
            finally
            {
                new SQLDirectReader(Pool, Nettoyage).Execute();
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void LoyaltyCardPerArticleCountsOnlyTheLinesOfKnownSubFamilies()
        {
            // A sale line control as the web orders and the imported sales run it before the
            // card calculation: a line whose sub-family is not in the base takes no bonus.
            TFidelite Fidelite = new TFidelite { NbPalier = 1, Declancheur = Declancheur.ITicket, Avantage = Avantage.SelonArticle };
            Fidelite.Paliers.Add(20m);
            Fidelite.PointCadeaux.Add(3m);
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Base);
            try
            {
                LCarte Carte = CarteLue(Pool, Fidelite);
                new SQLDirectReader(Pool, "INSERT INTO sous_famille (no_sous_famille, libelle) VALUES (990001, 'rfs')").Execute();

                TLigVte LigVte = Debit();
                TDetVte Connue = new TDetVte { No_Sous_Famille = "990001", QT_Vte = 1, PV = 30m, PVT = 30m, Quarantaine = TypeQuarantaine.DeQuarantaine };
                TDetVte Inconnue = new TDetVte { No_Sous_Famille = "990002", QT_Vte = 1, PV = 50m, PVT = 50m, Quarantaine = TypeQuarantaine.DeQuarantaine };
                LigVte.DetVtes.Add(Connue);
                LigVte.DetVtes.Add(Inconnue);
                LigVte.ListeControleCarte(null, Pool, Parametre.CurrentUser.Params, Carte, "16384", new DateTime(2026, 12, 14));
                LigVte.CalCulCarte(Carte, "16384", new DateTime(2026, 12, 14), null, 2);

                Assert.Equal(TDetVte.TOptionCarte.Oui, Connue.OptionCarte);
                Assert.Equal(TDetVte.TOptionCarte.Non, Inconnue.OptionCarte);
                Assert.Equal(30m, LigVte.Vente);
                Assert.Equal(3, LigVte.FPoint);
            }
            finally
            {
                new SQLDirectReader(Pool, Nettoyage).Execute();
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void PaymentIsReadWithTheCurrencyParityInForceOnTheSaleDate()
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            SQLDirectReader Nettoyage = new SQLDirectReader(Pool, "DELETE FROM reglement WHERE no_reglement = 990001; DELETE FROM parites WHERE no_parites IN (990001, 990002); DELETE FROM monnaies WHERE no_monnaies = 990001;");
            try
            {
                Nettoyage.Execute();
                // A currency of the test's own, whose parity changes on 2026-07-01
                new SQLDirectReader(Pool, "INSERT INTO monnaies (no_monnaies, nom) VALUES (990001, 'essai'); INSERT INTO reglement (no_reglement, no_monnaies, type_reg) VALUES (990001, 990001, 'ESP'); "
                    + "INSERT INTO parites (no_parites, no_monnaies, date_debut, date_fin, parite) VALUES (990001, 990001, '2026-01-01', '2026-06-30 23:59:59', 1.1), (990002, 990001, '2026-07-01', NULL, 1.2);").Execute();

                TReglement Hiver = null, Printemps = null;
                SQLDirectReader Lecture = new SQLDirectReader(Pool);
                Lecture.RawTraitement += delegate(SQLDirectReader Lecteur)
                {
                    Hiver = TReglement.CreateOnReglement("990001", new DateTime(2026, 12, 14), Lecteur);
                    Printemps = TReglement.CreateOnReglement("990001", new DateTime(2026, 3, 1), Lecteur);
                };
                Lecture.Execute();

                Assert.Equal(1.2m, Hiver.Monnaies.Parites.Parite);
                Assert.Equal(1.1m, Printemps.Monnaies.Parites.Parite);
            }
            finally
            {
                Nettoyage.Execute();
                Pool.CloseConnections();
            }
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
