using System;
using DalvaFen.Constantes;
using LienSGBDM;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The service's commands behind the login, sent by the client's own code (ContexteFrontEnd, SGBDM,
    /// MiseAJourBar, RepFileExchange) to the service on 127.0.0.1; the database is read after.
    /// </summary>
    [Collection("Fenêtres")]
    public class RepDaemonCommandsTests
    {
        private static object Lire(BehindLicence.Service Service, string Sql, params object[] Parametres)
        {
            return BaseLocale.Lire(Service.Daemon.SqlPool, Sql, Parametres);
        }

        private static Instructions Saison(string Libelle)
        {
            Instructions Insert = new Instructions();
            Insert.Add(new InstructionInsert("saison", new Field("libelle", Libelle)));
            return Insert;
        }

        [Fact]
        public void WritebaseInsertsTheRowAndAnswersItsNumber()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                string Libelle = "saison " + Guid.NewGuid().ToString("N");

                NoReturns Retours = new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Saison(Libelle), RepPriorities.Normal, JobTypes.Replication, null);

                Assert.Equal(Convert.ToString(Retours.ListReturn[0].No_Interne), Convert.ToString(Lire(Service, "SELECT no_saison FROM saison WHERE libelle = @l", "l", Libelle)));
            }
        }

        [Fact]
        public void ATransactionWritesOnlyAtItsCommitAndNothingOnRollback()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                string Gardee = "saison " + Guid.NewGuid().ToString("N"), Annulee = "saison " + Guid.NewGuid().ToString("N");
                ContexteFrontEnd Contexte = new ContexteFrontEnd(new ProgressTraitment());

                Contexte.Transaction();
                Contexte.SendToReplicateur(Saison(Gardee), RepPriorities.Normal, JobTypes.Replication, null);
                Assert.Equal(0L, Convert.ToInt64(Lire(Service, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Gardee)));
                NoReturns Retours = Contexte.Commit();
                Assert.Equal(Convert.ToString(Retours.ReturnNoReturn("saison").No_Interne), Convert.ToString(Lire(Service, "SELECT no_saison FROM saison WHERE libelle = @l", "l", Gardee)));

                Contexte.Transaction();
                Contexte.SendToReplicateur(Saison(Annulee), RepPriorities.Normal, JobTypes.Replication, null);
                Contexte.RollBack();
                Assert.Equal(0L, Convert.ToInt64(Lire(Service, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Annulee)));
            }
        }

        /// <summary>A model of one size of the collection @n, its article at the demo store and its bar code @code, all numbered @n</summary>
        internal const string ModeleAuCode =
            "INSERT INTO collection (no_collection, libelle) VALUES (@n, 'réception'); " +
            "INSERT INTO fournisseur (no_fournisseur, nom) VALUES (@n, 'fournisseur'); " +
            "INSERT INTO marque (no_marque, nom, no_fournisseur) VALUES (@n, 'marque', @n); " +
            "INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (@n, @n, @n); " +
            "INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (@n, 'grille'); " +
            "INSERT INTO modele (no_modele, no_marque, no_grille_taille, code_modele, libelle) VALUES (@n, @n, @n, 'm1', 'modèle'); " +
            "INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, pm) VALUES (@n, @n, @n, 'bleu', false); " +
            "INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@n, @n, 'M', 1); " +
            "INSERT INTO code (no_code, code, type) VALUES (@n, @code, 0); " +
            "INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (@n, @n, @n); " +
            "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pva, stock) VALUES (@n, @n, 16384, @n, 10, 25, 0); ";

        [Fact]
        public void MajrecbarMovesTheScannedReceptionIntoAStockEntryForARightfulProfileOnly()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A reception scanned by bar codes: 5 pieces delivered of one size of one model, with its size grid as every model (the
                // store's currency at the demo's parity 1 on its date)
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                string Code = "9" + N.ToString().PadLeft(12, '0');
                BaseLocale.Executer(Service.Daemon.SqlPool,
                    ModeleAuCode +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, 16384, 'réception', CURRENT_DATE, 1, 0, 0); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 5, 0, 10, 25, 0); " +
                    "INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) " +
                    "VALUES (@n, @u, 'demo', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,230,334', '', 16384)",
                    "n", N, "code", Code, "u", "recepteur" + N);
                try
                {
                    NetworkLayer.Comm.TALDABEXPacket Majrecbar = NetworkLayer.Comm.TALDABEXPacket.BuildQuery("TRAITMENT", "MAJRECBAR " + N + " OFF");

                    // The demo's gestion profile has not the reception update right (230)
                    Assert.Equal(530, (int)BehindLicence.Login(Service, "gestion", "demo").Send(new ProgressTraitment(), Majrecbar).AnswerCode);
                    Assert.Equal(0L, Convert.ToInt64(Lire(Service, "SELECT qte_m FROM reccode WHERE no_reccode = @n", "n", N)));

                    RepClient.RepMessage Answer = BehindLicence.Login(Service, "recepteur" + N, "demo").Send(new ProgressTraitment(), Majrecbar);

                    Assert.True(250 == (int)Answer.AnswerCode, Answer.StrErr);
                    Assert.NotNull(SerializableXml<NoReturns>.LoadFromXML(Answer.StrErr).ReturnNoReturn("logapplicatif"));
                    Assert.Equal(5L, Convert.ToInt64(Lire(Service, "SELECT SUM(qt_liv) FROM detmvt WHERE no_article = @n", "n", N)));
                    Assert.Equal(5L, Convert.ToInt64(Lire(Service, "SELECT qte_m FROM reccode WHERE no_reccode = @n", "n", N)));
                    Assert.Equal(2L, Convert.ToInt64(Lire(Service, "SELECT maj FROM entrecbar WHERE no_entrecbar = @n", "n", N)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM profil WHERE no_profil = @n", "n", N);
                }
            }
        }

        [Fact]
        public void TraitmentRunsTheTransferUpdateAPlugInRegistersAndMovesTheRequestedStock()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A transfer request as the demo's restock of its depot (3_demo.sql), of a model of its own: 3 pieces asked
                // from the demo store (5 in stock) to the demo depot
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool,
                    "INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (@n, 'grille'); " +
                    "INSERT INTO modele (no_modele, no_grille_taille, code_modele, libelle) VALUES (@n, @n, @code, 'modèle'); " +
                    "INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle) VALUES (@n, @n, 83574784, 'bleu'); " +
                    "INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@n, @n, 'M', 1); " +
                    "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa, pamp, pva, stock) VALUES (@n, @n, 16384, @n, 18, 18, 45, 5), (@n + 1, @n, 83574784, @n, 18, 18, 45, 0); " +
                    "INSERT INTO enttra (no_enttra, no_collection, code_ent, libelle, date_ent, coef_pa, flag, maj, qt_d) VALUES (@n, 83574784, @n, 'réassort dépôt', '2025-03-11 09:00:00', 1.25, 1, 0, 3); " +
                    "INSERT INTO ligtra (no_ligtra, no_magasinc, no_magasind, no_enttra, no_critmod, code_ligne, date_tra, maj) VALUES (@n, 83574784, 16384, @n, @n, @n, '2025-03-11 09:00:00', 0); " +
                    "INSERT INTO dettra (no_dettra, no_ligtra, no_articlec, no_articled, qt_t, qt_d, pad, pvd, pac, pvc) VALUES (@n, @n, @n + 1, @n, 0, 3, 18, 45, 18, 45)",
                    "n", N, "code", "tra" + N);
                BehindLicence.Profil(Service.Daemon.SqlPool, N, "transfert" + N, "0,1,2,172,334");
                try
                {
                    zenbeVex.MiseAJourArgs Args = new zenbeVex.MiseAJourArgs();
                    Args.NoEntTra = N.ToString();
                    NetworkLayer.Comm.TALDABEXPacket Traitment = NetworkLayer.Comm.TALDABEXPacket.BuildQuery("TRAITMENT", "MAJTransfert " + Args.ToXml());

                    // The demo's gestion profile has not the transfers' right (172)
                    Assert.Equal(530, (int)BehindLicence.Login(Service, "gestion", "demo").Send(new ProgressTraitment(), Traitment).AnswerCode);
                    RepClient.RepMessage Answer = BehindLicence.Login(Service, "transfert" + N, "demo").Send(new ProgressTraitment(), Traitment);

                    Assert.True(250 == (int)Answer.AnswerCode, Answer.StrErr);
                    Assert.NotNull(SerializableXml<NoReturns>.LoadFromXML(Answer.StrErr).ReturnNoReturn("logapplicatif"));
                    Assert.Equal(3L, Convert.ToInt64(Lire(Service, "SELECT qt_t FROM dettra WHERE no_dettra = @n", "n", N)));
                    Assert.Equal(new[] { 2L, 3L }, new[] { Convert.ToInt64(Lire(Service, "SELECT stock FROM article WHERE no_article = @n", "n", N)), Convert.ToInt64(Lire(Service, "SELECT stock FROM article WHERE no_article = @n", "n", N + 1)) });
                }
                finally
                {
                    // (its model, which has no brand, taken out of the next tests' runs over every model)
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM profil WHERE no_profil = @n; DELETE FROM dettra WHERE no_ligtra = @n; DELETE FROM ligtra WHERE no_enttra = @n; " +
                        "DELETE FROM enttra WHERE no_enttra = @n; DELETE FROM article WHERE no_critmod = @n; DELETE FROM libtaille WHERE no_grille_taille = @n; DELETE FROM critmod WHERE no_critmod = @n; " +
                        "DELETE FROM modele WHERE no_modele = @n; DELETE FROM grille_taille WHERE no_grille_taille = @n", "n", N);
                }
            }
        }

        [Fact]
        public void AFileUploadedInChunksIsStoredInTheZoneAndReadBackWithItsMd5()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                RepClient.RepStream Stream = BehindLicence.Login(Service, "gestion", "demo");
                byte[] Contenu = new byte[40000];
                new Random().NextBytes(Contenu);
                string Local = System.IO.Path.GetTempFileName(), Relu = System.IO.Path.GetTempFileName();
                try
                {
                    System.IO.File.WriteAllBytes(Local, Contenu);
                    RepClient.RepFileExchange Echange = new RepClient.RepFileExchange(Stream, null);

                    Echange.Upload(new ProgressTraitment(), new[] { new RepClient.RepFileExchange.ExchangeFileName(Local, "pj/essai.bin") });
                    Echange.Download(new ProgressTraitment(), "pj/essai.bin", Relu, false);

                    string Md5 = IOLicence.Md5Hash.HexaHash(Contenu);
                    Assert.Equal(Md5, IOLicence.Md5Hash.HexaHash(System.IO.File.ReadAllBytes(System.IO.Path.Combine(Service.Daemon.ZoneDirectory, "pj", "essai.bin"))));
                    Assert.Equal(Md5, IOLicence.Md5Hash.HexaHash(System.IO.File.ReadAllBytes(Relu)));

                    // A chunk whose MD5 is not its own is refused, and a name may not leave the zone
                    string Tmp = Stream.Send(new ProgressTraitment(), "FILE CREATE 3").StrErr;
                    Assert.Equal(502, (int)Stream.Send(new ProgressTraitment(), "FILE STORE \"" + Tmp + "\" 0 " + Md5 + " " + Convert.ToBase64String(new byte[] { 1, 2, 3 })).AnswerCode);
                    Assert.Equal(503, (int)Stream.Send(new ProgressTraitment(), "FILE SIZE \"../../repdconf.xml\"").AnswerCode);
                }
                finally
                {
                    System.IO.File.Delete(Local);
                    System.IO.File.Delete(Relu);
                }
            }
        }
    }
}
