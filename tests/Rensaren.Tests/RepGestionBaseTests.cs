using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalvaFen.Constantes;
using LienSGBDM;
using NetworkLayer.Comm;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The replication engine: journals written with a job, and the security of a job.</summary>
    public class RepGestionBaseTests
    {
        [Fact]
        public void JournalBecomesLogapplicatifInsertWithOneDetlogPerLine()
        {
            LogWriter Log = new LogWriter("Mise à jour des transferts", TypeLogApplicatif.InvTra);
            Log.Add("Ligne 1 traitée", Typeligne.Information);
            Log.Add("Code inconnu", Typeligne.Erreur);

            Instructions Result = Log.InstructionsWrite("12");

            Assert.Single(Result);
            InstructionInsert Entete = (InstructionInsert)Result[0];
            Assert.Equal("logapplicatif", Entete.Table);
            Assert.Equal("12", Entete.Fields.ValeurChamp("no_magasin"));
            Assert.Equal(((int)TypeLogApplicatif.InvTra).ToString(), Entete.Fields.ValeurChamp("type"));
            Assert.Equal(((int)Typeligne.Erreur).ToString(), Entete.Fields.ValeurChamp("flag"));
            Assert.Equal(2, Entete.Instructions.Count);
            Assert.Equal("Code inconnu", ((InstructionInsert)Entete.Instructions[1]).Fields.ValeurChamp("message"));
        }

        [Fact]
        public void JournalLevelOnlyRises()
        {
            LogWriter Log = new LogWriter();
            Log.Add("attention", Typeligne.Warning);
            Log.Add("information", Typeligne.Information);
            Assert.Equal(Typeligne.Warning, Log.NiveauErreur);

            Log.Add("sans niveau");
            Log.Add("critique", Typeligne.Critique);
            Assert.Equal(Typeligne.Critique, Log.NiveauErreur);
            Assert.Equal(4, Log.LigneWriters.Count);
        }

        [Fact]
        public void KeyAddsAValueItAlreadyHoldsOnlyOnce()
        {
            Cle Cle = new Cle(new string[] { "no_magasin", "no_article", "no_critmod" });
            Cle.Remove("no_magasin");
            Cle.Add("no_critmod");
            Cle.Add("no_article");
            Assert.Equal(new[] { "no_article", "no_critmod" }, Cle.Cast<string>().ToArray());
        }

        [Fact]
        public void JobSecurityIsTheHighestOfItsInstructions()
        {
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(null));

            InstructionInsert Sure = new InstructionInsert("magasin", new Field("libelle", "A"));
            Sure.Security = TALDABEXCrypting.Never;
            InstructionInsert Sensible = new InstructionInsert("profil", new Field("password", "x"));
            Sensible.Security = TALDABEXCrypting.Always;
            Instructions Instrs = new Instructions();
            Instrs.Add(Sure);
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(Instrs));

            Instrs.Add(Sensible);
            Assert.Equal(TALDABEXCrypting.Always, RepJob.ComputeSecurity(Instrs));
        }

        [Fact]
        public void MergedReturnsWithTheSameInstructionIdStillAnswerLookups()
        {
            NoReturns Premier = new NoReturns();
            Premier.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 16385 });
            NoReturns Second = new NoReturns();
            Second.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 32769 });
            Premier.Add(Second);

            Assert.Equal("16385", Premier.ReturnNo_Interne(7u));
            Assert.Equal(2, Premier.ReturnNosReturn(" Article ").Length);
        }

        [Fact]
        public void APostedMailReachesTheSmtpServerWithItsAttachments()
        {
            // An SMTP server on a free port of this machine, keeping what it is sent
            TcpListener Serveur = new TcpListener(IPAddress.Loopback, 0);
            Serveur.Start();
            StringBuilder Recu = new StringBuilder();
            Thread Smtp = RensarenTests.ServeurSmtp(Serveur, Recu);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    Service.Daemon.Config.RemoteConfiguration.SmtpHost = "127.0.0.1";
                    Service.Daemon.Config.RemoteConfiguration.SmtpPort = ((IPEndPoint)Serveur.LocalEndpoint).Port;
                    BehindLicence.Login(Service, "gestion", "demo");
#pragma warning disable 618
                    InstPostMail Mail = new InstPostMail { FromEmail = "magasin@demo.example", ToEmail = "client@demo.example", Subject = "facture", MsgBody = "<p>ci-joint</p>",
                        PiecesJointes = new[] { Convert.ToBase64String(Encoding.UTF8.GetBytes("bonjour")) }, PiecesJointesName = new[] { "facture.txt" } };
#pragma warning restore 618
                    Instructions Instrs = new Instructions();
                    Instrs.Add(Mail);

                    new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Instrs, RepPriorities.Normal, JobTypes.Replication, null);

                    Assert.True(Smtp.Join(30000), "sent");
                    Assert.Contains("RCPT TO:<client@demo.example>", Recu.ToString());
                    Assert.Contains("facture.txt", Recu.ToString());
                }
            }
            finally { Serveur.Stop(); }
        }

        [Fact]
        public void ALiveQueryOfAMembersPurchasesAnswersThemAndOneTheServiceCannotRunIsAnError()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                RepClient.RepStream Rep = BehindLicence.Login(Service, "gestion", "demo");
                // The demo customer's purchase, as a store's client asks its service for the customer's « Achats » tab
                RepGestionBase.Utilitaires.LiveQuery.LiveResults Achats = new RepGestionBase.Utilitaires.LiveQuery(RepGestionBase.Utilitaires.LiveQuery.Queries.AchatsMembre, "14745601").Query(new ProgressTraitment(), Rep);
                Assert.Equal("39.9000", Assert.Single(Achats.lignes)[7]);
                // One without its member is an error, not an empty list
                Assert.ThrowsAny<Exception>(() => new RepGestionBase.Utilitaires.LiveQuery(RepGestionBase.Utilitaires.LiveQuery.Queries.AchatsMembre).Query(new ProgressTraitment(), Rep));
            }
        }

        [Fact]
        public void MajtrabarOfACodeTheSendingStoreHasNoArticleOfCreatesItThereWhenNegativeTransfersAreAllowed()
        {
            // A model whose size has an article in the demo store only, and 2 pieces of it scanned from the depot to the store:
            // the depot's article is created and sends its 2 pieces
            Majtrabar("(@n, @n, 83574784, 16384, @code, 2)", (Service, N) =>
                Assert.Equal("2", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT d.qt_t FROM dettra AS d JOIN article AS a ON a.no_article = d.no_articled " +
                    "WHERE a.no_critmod = @n AND a.no_magasin = 83574784", "n", N))));
        }

        [Fact]
        public void MajtrabarMarksProcessedEveryRowOfACodeScannedInSeveralRows()
        {
            // The code scanned in two rows, 2 then 3 pieces, from the depot to the store (as above)
            Majtrabar("(@n, @n, 83574784, 16384, @code, 2), (@n + 1, @n, 83574784, 16384, @code, 3)", (Service, N) =>
            {
                // Both rows are transferred (5 pieces) and marked so, each with its own quantity: a later run sends neither again
                Assert.Equal("5", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT d.qt_t FROM dettra AS d JOIN article AS a ON a.no_article = d.no_articled " +
                    "WHERE a.no_critmod = @n AND a.no_magasin = 83574784", "n", N)));
                Assert.Equal("2 maj 2, 3 maj 2", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(qte_m || ' maj ' || maj, ', ' ORDER BY no_tracode) FROM tracode WHERE no_enttrabar = @n", "n", N)));
            });
        }

        /// <summary>
        /// Transfer N of ModeleAuCode's code (@code), its tracode rows given, updated by MAJTraBar under the profile's transfer options
        /// that let a store send what it has not; Verifie then reads the base, and the transfer and the model are deleted.
        /// </summary>
        private static void Majtrabar(string Lignes, Action<BehindLicence.Service, long> Verifie)
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool, RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO enttrabar (no_enttrabar, no_collection, libelle, date, coef_pa, flag) VALUES (@n, @n, @l, CURRENT_DATE, 1, @f); " +
                    "INSERT INTO tracode (no_tracode, no_enttrabar, no_magasind, no_magasinc, code, qte_d) VALUES " + Lignes,
                    "n", N, "code", "9" + N.ToString().PadLeft(12, '0'), "l", "transfert " + N, "f", (int)DalvaFen.OpTra.Intersite);
                System.Data.IDbConnection Cnx = Service.Daemon.SqlPool.GetConnection(null);
                try
                {
                    RepGestionBase.RepEnvironment Env = Service.Daemon.EnvironnementTache(new ProgressTraitment(), Cnx, "", new IOLicence.Rights(true));
                    Env.UserParams.Comportement.ForceNegTraProfil = true;
                    MAJTraBar Maj = new MAJTraBar();
                    Maj.InitTraitment(new ProgressTraitment(), Env, Cnx, System.Globalization.CultureInfo.CurrentCulture, N + " OFF");
                    Maj.Execute();
                    Verifie(Service, N);
                }
                finally
                {
                    Service.Daemon.SqlPool.Delock(Cnx);
                    BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE tra AS SELECT no_enttra FROM enttra WHERE libelle = @l; " +
                        "DELETE FROM dettra WHERE no_ligtra IN (SELECT no_ligtra FROM ligtra WHERE no_enttra IN (SELECT no_enttra FROM tra)); DELETE FROM ligtra WHERE no_enttra IN (SELECT no_enttra FROM tra); " +
                        "DELETE FROM lientrabar WHERE no_enttrabar = @n; DELETE FROM enttra WHERE no_enttra IN (SELECT no_enttra FROM tra); DROP TABLE tra; " +
                        "DELETE FROM tracode WHERE no_enttrabar = @n; DELETE FROM enttrabar WHERE no_enttrabar = @n; " + SupprimeModele, "n", N, "l", "transfert " + N);
                }
            }
        }

        [Fact]
        public void MajreccdebarSpreadsTwoScansOfOneCodeOverTheOrderDetailsOfItsSize()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // An order of one size of one model in two lines (5 pieces, then 8 later), and its reception scanned by bar
                // codes in two lines of the same code: 3, then 4 pieces
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                string Code = "9" + N.ToString().PadLeft(12, '0');
                BaseLocale.Executer(Service.Daemon.SqlPool,
                    RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, libelle, date_ent, coef_pa) VALUES (@n, @n, 16384, @n, 'commande', CURRENT_DATE, 1); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv) VALUES (@n, @n, @n, CURRENT_DATE), (@n + 1, @n, @n, CURRENT_DATE + 30); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES (@n, @n, @n, 5, 10, 10, 25), (@n + 1, @n + 1, @n, 8, 10, 10, 25); " +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, 16384, 'réception', CURRENT_DATE, 1, 1, 0); " +
                    "INSERT INTO lienrecbar (no_entrecbar, no_entcde) VALUES (@n, @n); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 3, 0, 10, 25, 0), (@n + 1, @n, @code, 4, 0, 10, 25, 0)",
                    "n", N, "code", Code);
                BehindLicence.Profil(Service.Daemon.SqlPool, N, "recepteur" + N, "0,1,2,230,334");
                try
                {
                    RepClient.RepMessage Answer = BehindLicence.Login(Service, "recepteur" + N, "demo").Send(new ProgressTraitment(), TALDABEXPacket.BuildQuery("TRAITMENT", "MAJRECCDEBAR " + N + " OFF"));

                    Assert.True(250 == (int)Answer.AnswerCode, Answer.StrErr);
                    // The 7 pieces fill the first detail (5), the rest goes to the second
                    Assert.Equal(5L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qt_liv FROM detcde WHERE no_detcde = @n", "n", N)));
                    Assert.Equal(2L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qt_liv FROM detcde WHERE no_detcde = @n", "n", N + 1)));
                }
                finally
                {
                    // (its order and the stock entry made of it too: a later test reads the orders numbered above its own)
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM profil WHERE no_profil = @n; DELETE FROM lienrecbar WHERE no_entcde = @n; " +
                        "DELETE FROM entmvt WHERE no_entcde = @n; DELETE FROM entcde WHERE no_entcde = @n", "n", N);
                }
            }
        }

        /// <summary>
        /// Updates reception N by bar codes against its linked orders (ModeleAuCode's model, its size M, with what a test adds), as
        /// its « Mise à jour » sends it, by a profile of its own with the reception update right (230), and checks it went through.
        /// </summary>
        private static void Majreccdebar(BehindLicence.Service Service, long N)
        {
            BehindLicence.Profil(Service.Daemon.SqlPool, N, "recepteur" + N, "0,1,2,230,334");
            RepClient.RepMessage Answer = BehindLicence.Login(Service, "recepteur" + N, "demo").Send(new ProgressTraitment(), TALDABEXPacket.BuildQuery("TRAITMENT", "MAJRECCDEBAR " + N + " OFF"));
            Assert.True(250 == (int)Answer.AnswerCode, Answer.StrErr);
        }

        /// <summary>What a reception test N leaves: its profile, reception, orders N and N + 1 with their stock entries, and SupprimeModele.</summary>
        private const string SupprimeReception = "DELETE FROM profil WHERE no_profil = @n; DELETE FROM lienrecbar WHERE no_entrecbar = @n; " +
            "DELETE FROM reccode WHERE no_entrecbar = @n; DELETE FROM entrecbar WHERE no_entrecbar = @n; DELETE FROM entmvt WHERE no_entcde IN (@n, @n + 1); " +
            "DELETE FROM entcde WHERE no_entcde IN (@n, @n + 1); " + SupprimeModele;

        /// <summary>ModeleAuCode's model N with its colours, sizes, codes and articles (N, N + 1).</summary>
        private const string SupprimeModele = "DELETE FROM code WHERE no_code IN (SELECT no_code FROM critcode WHERE no_critmod IN (@n, @n + 1)); " +
            "DELETE FROM critcode WHERE no_critmod IN (@n, @n + 1); DELETE FROM article WHERE no_critmod IN (@n, @n + 1); DELETE FROM libtaille WHERE no_grille_taille = @n; " +
            "DELETE FROM critmod WHERE no_modele = @n; DELETE FROM modele WHERE no_modele = @n; DELETE FROM grille_taille WHERE no_grille_taille = @n; " +
            "DELETE FROM lienfourmarque WHERE no_fournisseur = @n; DELETE FROM marque WHERE no_marque = @n; DELETE FROM fournisseur WHERE no_fournisseur = @n; " +
            "DELETE FROM collection WHERE no_collection = @n";

        [Fact]
        public void MajreccdebarCountsInAScannedLineWhatAnEarlierRunApplied()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // An order of 5 pieces, and its reception's line of 5 scanned of which an earlier run applied 2
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool, RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, libelle, date_ent, coef_pa) VALUES (@n, @n, 16384, @n, 'commande', CURRENT_DATE, 1); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv) VALUES (@n, @n, @n, CURRENT_DATE); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, qt_liv, pa_hc, pa, pv) VALUES (@n, @n, @n, 5, 2, 10, 10, 25); " +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, 16384, 'réception', CURRENT_DATE, 1, 1, 0); " +
                    "INSERT INTO lienrecbar (no_entrecbar, no_entcde) VALUES (@n, @n); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 5, 2, 10, 25, 0)",
                    "n", N, "code", "9" + N.ToString().PadLeft(12, '0'));
                try
                {
                    Majreccdebar(Service, N);

                    // The 3 pieces left are delivered and the line counts its 5 as applied: a later run delivers none again
                    Assert.Equal(3L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qt_liv) FROM detmvt WHERE no_article = @n", "n", N)));
                    Assert.Equal(5L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT qte_m FROM reccode WHERE no_reccode = @n", "n", N)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, SupprimeReception, "n", N);
                }
            }
        }

        [Fact]
        public void MajreccdebarDeliversASizeWithoutArticleOnAnArticleOfItsOwn()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // An order of size M; its reception scans 1 M and 2 of size L, which has no article in the store (M has)
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool, RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@n + 1, @n, 'L', 2); " +
                    "INSERT INTO code (no_code, code, type) VALUES (@n + 1, @code1, 0); INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (@n + 1, @n, @n + 1); " +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, libelle, date_ent, coef_pa) VALUES (@n, @n, 16384, @n, 'commande', CURRENT_DATE, 1); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv) VALUES (@n, @n, @n, CURRENT_DATE); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES (@n, @n, @n, 5, 10, 10, 25); " +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, 16384, 'réception', CURRENT_DATE, 1, 1, 0); " +
                    "INSERT INTO lienrecbar (no_entrecbar, no_entcde) VALUES (@n, @n); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 1, 0, 10, 25, 0), (@n + 1, @n, @code1, 2, 0, 10, 25, 0)",
                    "n", N, "code", "9" + N.ToString().PadLeft(12, '0'), "code1", "9" + (N + 1).ToString().PadLeft(12, '0'));
                try
                {
                    Majreccdebar(Service, N);
                    // M's article gets its 1; the 2 L go to L's article, created in the store
                    Assert.Equal(1L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qt_liv) FROM detmvt WHERE no_article = @n", "n", N)));
                    Assert.Equal(2L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(d.qt_liv) FROM detmvt AS d JOIN article AS a ON a.no_article = d.no_article " +
                        "WHERE a.no_critmod = @n AND a.no_libtaille = @n + 1 AND a.no_magasin = 16384", "n", N)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, SupprimeReception, "n", N);
                }
            }
        }

        [Fact]
        public void MajreccdebarOfAReceptionWithoutStoreBooksEachOrdersScansOnArticlesOfItsStore()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // Two colours of the model, ordered by the store (colour N, size M) and by the depot (colour N + 1, size M), received
                // together on a reception without store, so each order to its own store: 1 M and 1 L of the first colour, 1 L of the
                // second, the sizes L not ordered; the second colour's L has an article in both stores
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool, RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, pm) VALUES (@n + 1, @n, @n, 'rouge', false); " +
                    "INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@n + 1, @n, 'L', 2); " +
                    "INSERT INTO code (no_code, code, type) VALUES (@n + 1, @code1, 0), (@n + 2, @code2, 0); " +
                    "INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (@n + 1, @n, @n + 1), (@n + 2, @n + 1, @n + 1); " +
                    "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pva, stock) VALUES (@n + 1, @n, 16384, @n + 1, 10, 25, 0), " +
                    "(@n + 2, @n + 1, 83574784, @n, 10, 25, 0), (@n + 3, @n + 1, 16384, @n + 1, 10, 25, 0), (@n + 4, @n + 1, 83574784, @n + 1, 10, 25, 0); " +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, libelle, date_ent, coef_pa) VALUES (@n, @n, 16384, @n, 'commande', CURRENT_DATE, 1), " +
                    "(@n + 1, @n, 83574784, @n, 'commande du dépôt', CURRENT_DATE, 1); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv) VALUES (@n, @n, @n, CURRENT_DATE), (@n + 1, @n + 1, @n + 1, CURRENT_DATE + 30); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES (@n, @n, @n, 5, 10, 10, 25), (@n + 1, @n + 1, @n + 2, 5, 10, 10, 25); " +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, NULL, 'réception', CURRENT_DATE, 1, 1, 0); " +
                    "INSERT INTO lienrecbar (no_entrecbar, no_entcde) VALUES (@n, @n), (@n, @n + 1); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 1, 0, 10, 25, 0), (@n + 1, @n, @code1, 1, 0, 10, 25, 0), " +
                    "(@n + 2, @n, @code2, 1, 0, 10, 25, 0)",
                    "n", N, "code", "9" + N.ToString().PadLeft(12, '0'), "code1", "9" + (N + 1).ToString().PadLeft(12, '0'), "code2", "9" + (N + 2).ToString().PadLeft(12, '0'));
                try
                {
                    Majreccdebar(Service, N);
                    // The second colour's L goes to the depot's article, not to the store's
                    Assert.Equal(1L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT SUM(qt_liv) FROM detmvt WHERE no_article = @n + 4", "n", N)));
                    Assert.Equal(0L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COUNT(*) FROM detmvt WHERE no_article = @n + 3", "n", N)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, SupprimeReception, "n", N);
                }
            }
        }

        [Fact]
        public void MajreccdebarBooksTheOrderDetailsOfASizeReceivedInAnotherStoreOnTheArticleCreatedThere()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // The store's order of one size in two lines (5, then 8), received at the depot, which has no article of it: 3 then 4 scanned
                long N = ((long)new Random().Next(100000, 2000000)) << 14;
                BaseLocale.Executer(Service.Daemon.SqlPool, RepDaemonCommandsTests.ModeleAuCode +
                    "INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, libelle, date_ent, coef_pa) VALUES (@n, @n, 16384, @n, 'commande', CURRENT_DATE, 1); " +
                    "INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv) VALUES (@n, @n, @n, CURRENT_DATE), (@n + 1, @n, @n, CURRENT_DATE + 30); " +
                    "INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES (@n, @n, @n, 5, 10, 10, 25), (@n + 1, @n + 1, @n, 8, 10, 10, 25); " +
                    "INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj) VALUES (@n, @n, 83574784, 'réception', CURRENT_DATE, 1, 1, 0); " +
                    "INSERT INTO lienrecbar (no_entrecbar, no_entcde) VALUES (@n, @n); " +
                    "INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj) VALUES (@n, @n, @code, 3, 0, 10, 25, 0), (@n + 1, @n, @code, 4, 0, 10, 25, 0)",
                    "n", N, "code", "9" + N.ToString().PadLeft(12, '0'));
                try
                {
                    Majreccdebar(Service, N);
                    // Both details' pieces (5 and 2) go to the depot's new article
                    Assert.Equal("5 2", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(d.qt_liv::text, ' ' ORDER BY d.qt_liv DESC) FROM detmvt AS d " +
                        "JOIN article AS a ON a.no_article = d.no_article WHERE a.no_critmod = @n AND a.no_magasin = 83574784", "n", N)));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, SupprimeReception, "n", N);
                }
            }
        }
    }
}
