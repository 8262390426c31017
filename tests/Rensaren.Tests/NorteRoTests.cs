using System;
using System.Collections.Generic;
using System.Data;
using NetworkLayer.Utilitaires;
using norteRo.Metier.BaseSetup;
using norteRo.StockMini;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Business objects of 053 norteRo read from the local database (build/createdb.sh) and saved
    /// as the client saves them: the instructions go to the replicator, here kept by the context.
    /// </summary>
    public class NorteRoTests : IDisposable
    {
        /// <summary>The front-end context: reads through the pool, keeps what is sent to replication.</summary>
        internal class Contexte : ContexteMetier
        {
            public readonly List<Instruction> Envoyees = new List<Instruction>();
            public Contexte(ISqlConnectionsPool Pool) : base(new ProgressTraitment(), Pool, Parametre.CurrentUser.Params, null, "", 0, null, "") { }
            public override NoReturns SendToReplicateur(RepJob Job) { throw new NotSupportedException(); }
            public override NoReturns SendToReplicateur(Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins)
            {
                foreach (Instruction I in Instructions) Envoyees.Add(I);
                return new NoReturns();
            }
            public override void EnqueueWork(DalvaFen.RepQueuedWork Work) { throw new NotSupportedException(); }
            public override void Transaction() { }
            public override NoReturns Commit() { return new NoReturns(); }
            public override void RollBack() { }
            public override void AddLogWarning(string Msg) { }
            public override void AddLogWarning(Exception Exception) { }
            public override void AddLogDebug(string Msg) { }
            public override void AddLogCritical(Exception Exception) { }
            public override void AddLogError(Exception Exception) { }
        }

        const long No = 990000101L;
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();

        public NorteRoTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Executer(Nettoyage +
                "INSERT INTO sous_famille (no_sous_famille, libelle) VALUES (@n + 1, 'robes'), (@n + 2, 'jupes');" +
                "INSERT INTO cpt_compte (no_cpt_compte, compte, libelle, lien, sens, no_societe) VALUES (@n, '707100', 'Ventes robes', 6, 1, (SELECT MIN(no_societe) FROM societe));" +
                "INSERT INTO cpt_liencomptarfs (no_cpt_liencomptarfs, no_cpt_compte, no_sous_famille) VALUES (@n + 10, @n, @n + 1);");
        }

        const string Nettoyage = "DELETE FROM cpt_liencomptarfs WHERE no_cpt_compte = @n; DELETE FROM cpt_compte WHERE no_cpt_compte = @n; DELETE FROM sous_famille WHERE no_sous_famille IN (@n + 1, @n + 2);";

        public void Dispose()
        {
            Executer(Nettoyage);
            _Pool.CloseConnections();
        }

        void Executer(string Sql)
        {
            BaseLocale.Executer(_Pool, Sql, "@n", No);
        }

        [Fact]
        public void AccountMovedToAnotherSubFamilyReplacesItsLinkRow()
        {
            Contexte Ctx = new Contexte(_Pool);
            MetierCptCompte Compte = MetierCptCompte.LoadFromCptCompte(Ctx, No.ToString());
            Assert.Equal("707100", Compte.GetCptCompteCompte());
            Assert.Equal(new List<long> { No + 1 }, Compte.GetSousFamille());

            Compte.SetCptLienComptaRFS(new List<long> { No + 2 });
            Compte.Sauvegarde(Ctx);

            // The link rows are written as links: the old row is deleted by its number, the new
            // one inserted for the account.
            Instruction Suppression = Assert.Single(Ctx.Envoyees, i => i is InstructionDelete);
            Assert.Equal("cpt_liencomptarfs", Suppression.Table);
            Instruction Ajout = Assert.Single(Ctx.Envoyees, i => i is InsInsertMagic);
            Assert.Equal("cpt_liencomptarfs", Ajout.Table);
            Assert.Equal((No + 2).ToString(), ((InsInsertMagic)Ajout).Fields.ValeurChamp("no_sous_famille"));
        }

        [Fact]
        public void BrandListsItsSuppliersAndLinksAnAddedOne()
        {
            const string Marques = "DELETE FROM lienfourmarque WHERE no_marque = @n + 20; DELETE FROM marque WHERE no_marque = @n + 20; DELETE FROM fournisseur WHERE no_fournisseur IN (@n + 21, @n + 22);";
            Executer(Marques +
                "INSERT INTO fournisseur (no_fournisseur, nom) VALUES (@n + 21, 'tissages du nord'), (@n + 22, 'filatures du sud');" +
                "INSERT INTO marque (no_marque, no_fournisseur, nom, no_pays) VALUES (@n + 20, @n + 21, 'nordique', (SELECT MIN(no_pays) FROM pays));" +
                "INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (@n + 23, @n + 21, @n + 20);");
            try
            {
                Contexte Ctx = new Contexte(_Pool);
                MetierMarque Marque = MetierMarque.LoadFromMarque(Ctx, (No + 20).ToString(), null);
                Assert.Equal("nordique", Marque.GetMarqueNom());
                Assert.Equal(new List<string> { (No + 21).ToString() }, Marque.GetFournisseur());

                Marque.AddFournisseur(No + 22);
                Marque.Sauvegarde(Ctx, false);

                // The added supplier is linked to the brand as a new link row.
                Assert.Contains(Ctx.Envoyees, i => i is InsInsertMagic && i.Table == "lienfourmarque"
                    && ((InsInsertMagic)i).Fields.ValeurChamp("no_fournisseur") == (No + 22).ToString()
                    && ((InsInsertMagic)i).Fields.ValeurChamp("no_marque") == (No + 20).ToString());
                // Nothing else is written: no supplier, no second link.
                Assert.DoesNotContain(Ctx.Envoyees, i => i.Table == "fournisseur");
                Assert.Single(Ctx.Envoyees, i => i.Table == "lienfourmarque");
            }
            finally
            {
                Executer(Marques);
            }
        }

        [Fact]
        public void LabelFormatChangedThroughItsDefinitionIsSavedWithIt()
        {
            Contexte Ctx = new Contexte(_Pool);
            MetierEtiquettes Etiquette = new MetierEtiquettes();
            Etiquette.SetEtiquettesLibelle("prix");
            Etiquette.GetEtiquettes().Libelle = "format du prix";
            Etiquette.Sauvegarde(Ctx);

            // The definition changed in memory is written with the label row.
            Instruction Ajout = Assert.Single(Ctx.Envoyees, i => i.Table == "etiquette");
            Assert.Contains("format du prix", ((InsInsertMagic)Ajout).Fields.ValeurChamp("xml_def"));
        }

        [Fact]
        public void GridForcedToMatchItsGroupTakesTheGroupsSizesAndLeavesTheOtherGrids()
        {
            const string Grilles = "DELETE FROM libtaille WHERE no_grille_taille IN (@n + 31, @n + 32); DELETE FROM grille_taille WHERE no_grille_taille IN (@n + 31, @n + 32); DELETE FROM groupe_taille WHERE no_groupe_taille = @n + 30;";
            Executer(Grilles +
                "INSERT INTO groupe_taille (no_groupe_taille, libelle) VALUES (@n + 30, 'hauts');" +
                "INSERT INTO grille_taille (no_grille_taille, no_groupe_taille, libelle) VALUES (@n + 31, @n + 30, 'courte'), (@n + 32, @n + 30, 'longue');" +
                "INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@n + 33, @n + 31, 's', 1), (@n + 34, @n + 31, 'm', 2), (@n + 35, @n + 32, 's', 1), (@n + 36, @n + 32, 'm', 2), (@n + 37, @n + 32, 'l', 3);");
            try
            {
                Contexte Ctx = new Contexte(_Pool);
                MetierGrilleTaille Grille = MetierGrilleTaille.LoadFromGrilleTaille(Ctx, (No + 31).ToString());
                Grille.SetListeGrilleCheckData(Grille.GetLibTailles().ConvertAll(t => t.Libelle));
                Grille.ForceLaGrilleAEtreCompatibleAvecSonGroupe();
                Grille.Sauvegarde(Ctx);

                // The grid gets the group's third size; the other grid keeps its sizes.
                Assert.Contains(Ctx.Envoyees, i => i is InsInsertMagic && i.Table == "libtaille" && ((InsInsertMagic)i).Fields.ValeurChamp("ordre") == "3");
                Assert.DoesNotContain(Ctx.Envoyees, i => i is InsUpdateMagic && ((InsUpdateMagic)i).Fields.ValeurChamp("no_libtaille") == (No + 37).ToString());
            }
            finally
            {
                Executer(Grilles);
            }
        }

        [Fact]
        public void SupplierWithoutPriorityIsRankedAfterThoseWithOne()
        {
            ManagePrioFourn Prio = new ManagePrioFourn();
            Prio.Fournisseurs.Add(new Fournisseur("1", "alpha", "", 1, true));
            Prio.Fournisseurs.Add(new Fournisseur("2", "beta", "", 0, true));
            Prio.ReInitPriorites();
            Assert.Equal(new[] { "alpha", "beta" }, Prio.Fournisseurs.ConvertAll(f => f.Nom));
        }
    }
}
