using System;
using DalvaFen.Constantes;
using LienSGBDM;
using RepClient.RepMessaging;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A head office's service (062_MisaTia/conf/repdconf.xml, database rensaren) and a store's under it
    /// (repdconf-magasin.xml, database rensaren_magasin), started as the README starts them; the client logs in to one
    /// or the other behind the check and writes through it, the other's base is read after.
    /// </summary>
    [Collection("Fenêtres")]
    public class PropagationTests
    {
        internal const RepState.PropagateWay LesDeuxSens = RepState.PropagateWay.Send | RepState.PropagateWay.Receive;

        /// <summary>Both services, the store's once linked to the head office; its line is removed from both bases after.</summary>
        internal static void SiegeEtMagasin(Action<BehindLicence.Service, BehindLicence.Service> Test)
        {
            BehindLicence.Service Siege = BehindLicence.Start();
            BehindLicence.Service Magasin = null;
            try
            {
                Magasin = BehindLicence.StartMagasin(Siege);
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == LesDeuxSens, 30), "store linked to its head office");
                Test(Siege, Magasin);
            }
            finally
            {
                if (Magasin != null)
                {
                    Magasin.Dispose();
                    BaseLocale.Executer(Magasin.Daemon.SqlPool, "DELETE FROM rep_replicateur WHERE no_rep_replicateur = 1");
                }
                BaseLocale.Executer(Siege.Daemon.SqlPool, "DELETE FROM rep_replicateur WHERE no_rep_replicateur = 1");
                Siege.Dispose();
            }
        }

        internal static bool Attendre(Func<bool> Condition, int Secondes)
        {
            DateTime Fin = DateTime.Now.AddSeconds(Secondes);
            while (!Condition())
            {
                if (DateTime.Now > Fin)
                    return false;
                System.Threading.Thread.Sleep(200);
            }
            return true;
        }

        internal static long Compte(BehindLicence.Service Service, string Sql, params object[] Parametres)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, Sql, Parametres));
        }

        [Fact]
        public void ABrandCreatedAtTheStoreReachesTheHeadOfficeAndAPriceSetThereReachesTheStore()
        {
            string Nom = "marque " + Guid.NewGuid().ToString("N").Substring(0, 8);
            object Prix = null;
            SiegeEtMagasin((Siege, Magasin) =>
            {
                Prix = BaseLocale.Lire(Siege.Daemon.SqlPool, "SELECT pva FROM article WHERE no_article = 8192001");
                try
                {
                    BehindLicence.Login(Magasin, "gestion", "demo");
                    norteRo.Metier.BaseSetup.MetierMarque Marque = new norteRo.Metier.BaseSetup.MetierMarque(null);
                    Marque.SetMarqueNom(Nom);
                    Marque.SetMarqueNoPays(16384);
                    Marque.Sauvegarde(new ContexteFrontEnd(new ProgressTraitment()), false);
                    Assert.Equal(1L, Compte(Magasin, "SELECT COUNT(*) FROM marque WHERE nom = @n", "n", Nom));
                    Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM marque WHERE nom = @n", "n", Nom) == 1, 60), "brand at the head office");

                    BehindLicence.Login(Siege, "gestion", "demo");
                    Instructions Prix2 = new Instructions();
                    Prix2.Add(new InstructionUpdate("article", new Field[] { new Field("pva", 71.5m) }, "8192001"));
                    new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Prix2, RepPriorities.Normal, JobTypes.Replication, null);
                    Assert.True(Attendre(() => Convert.ToDecimal(BaseLocale.Lire(Magasin.Daemon.SqlPool, "SELECT pva FROM article WHERE no_article = 8192001")) == 71.5m, 60), "price at the store");
                }
                finally
                {
                    foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                        BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET pva = @p WHERE no_article = 8192001; DELETE FROM marque WHERE nom = @n", "p", Prix, "n", Nom);
                }
            });
        }

        /// <summary>A season written through the client's session, as the client writes its rows (writebase)</summary>
        internal static void Saison(string Libelle)
        {
            Instructions Insert = new Instructions();
            Insert.Add(new InstructionInsert("saison", new Field("libelle", Libelle)));
            new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Insert, RepPriorities.Normal, JobTypes.Replication, null);
        }

        [Fact]
        public void WithTheHeadOfficeStoppedTheStoreStillWritesAndItsOperationsArriveOnceItIsBack()
        {
            string Libelle = "saison " + Guid.NewGuid().ToString("N");
            SiegeEtMagasin((Siege, Magasin) =>
            {
                Siege.Daemon.Stop();
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == RepState.PropagateWay.None, 30), "store alone");

                BehindLicence.Login(Magasin, "gestion", "demo");
                Saison(Libelle);
                Assert.Equal(1L, Compte(Magasin, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));
                Assert.Equal(0L, Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));

                Siege.Daemon.Start();
                Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle) == 1, 60), "season at the head office once it is back");
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == LesDeuxSens, 30), "store linked again");
            });
        }

        [Fact]
        public void OperationsHeldByBothServicesAreCleanedFromBothBases()
        {
            string Premiere = "saison " + Guid.NewGuid().ToString("N"), Seconde = "saison " + Guid.NewGuid().ToString("N");
            SiegeEtMagasin((Siege, Magasin) =>
            {
                BehindLicence.Login(Magasin, "gestion", "demo");
                Saison(Premiere);
                long Operation = Convert.ToInt64(BaseLocale.Lire(Magasin.Daemon.SqlPool, "SELECT op_id FROM operations WHERE instruction LIKE @l", "l", "%" + Premiere + "%"));
                Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM operations WHERE op_id = @o", "o", Operation) == 1, 60), "operation at the head office");
                // The last operation of a service and priority stays: the next one lets the first go
                Saison(Seconde);
                foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                    Assert.True(Attendre(() => Compte(Service, "SELECT COUNT(*) FROM operations WHERE op_id = @o", "o", Operation) == 0, 60), "operation cleaned at " + Service.Daemon);
                Assert.Equal(1L, Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Seconde));
            });
        }
    }
}
