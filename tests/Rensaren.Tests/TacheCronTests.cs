using System;
using System.Data;
using System.IO;
using System.Text;
using logger;
using NetworkLayer.Utilitaires;
using norroZo.IMail;
using RepClient;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Scheduled tasks: when their schedule makes them run, and how their results are delivered.</summary>
    public class TacheCronTests
    {
        private static CronTache Tache(string DateString)
        {
            CronTache tache = new CronTache();
            tache.SetDateString(DateString);
            return tache;
        }

        [Fact]
        public void ScheduleGivesTheNextRunAfterTheLastOne()
        {
            // minute hour day month year weekday: at 06:00 and 06:30 every day
            CronTache tache = Tache("0,30 6 * * * *");
            Assert.Equal(new DateTime(2026, 3, 10, 6, 30, 0), tache.GetNextExecution(new DateTime(2026, 3, 10, 6, 0, 42)));
            Assert.Equal(new DateTime(2026, 3, 11, 6, 0, 0), tache.GetNextExecution(new DateTime(2026, 3, 10, 6, 31, 0)));
            Assert.True(tache.NeedExecute(new DateTime(2026, 3, 10, 6, 30, 0)));
            Assert.False(tache.NeedExecute(new DateTime(2026, 3, 10, 7, 30, 0)));
        }

        [Fact]
        public void WeekDayScheduleWaitsForThatDay()
        {
            // Mondays at 08:00; 2026-03-14 is a Saturday
            CronTache tache = Tache("0 8 * * * 1");
            Assert.Equal(new DateTime(2026, 3, 16, 8, 0, 0), tache.GetNextExecution(new DateTime(2026, 3, 14, 9, 0, 0)));
        }

        [Fact]
        public void ImpossibleOrPastScheduleNeverRunsAgain()
        {
            Assert.Equal(new DateTime(2000, 1, 1), Tache("0 8 31 2 * *").GetNextExecution(new DateTime(2026, 3, 14)));
            Assert.Equal(new DateTime(2000, 1, 1), Tache("0 8 * * 2020 *").GetNextExecution(new DateTime(2026, 3, 14)));
        }

        [Fact]
        public void RunIsDueOnlyAfterTheStartOfTheRange()
        {
            CronTache tache = Tache("0 6 * * * *");
            DateTime Start = new DateTime(2026, 3, 10, 6, 0, 0);
            Assert.False(tache.NeedExecute(Start, Start.AddHours(23)));
            Assert.True(tache.NeedExecute(Start, Start.AddDays(1)));
        }

        [Fact]
        public void OutOfRangeValueFallsBackToTheMinimumAndStringRoundTrips()
        {
            CronTache tache = Tache("5 25 * 13 * *");
            Assert.Equal("5 0 * 1 * *", tache.GetDateString());
        }

        private class TacheDeTest : CronTache
        {
            public bool Executee = false;
            protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
            {
                Executee = true;
            }
        }

        [Fact]
        public void TaskWhosePluginIsNotLoadedOnTheServiceDoesNotRun()
        {
            TacheDeTest tache = new TacheDeTest { PluginEntryName = "Absent|Absent.Tache", Flags = CronTabOptions.None, Libelle = "essai" };
            RepEnvironment Env = new RepEnvironment(null, 0, int.MaxValue, "0", new IOLicence.Rights(true), null);

            string Result = tache.Run(new ProgressTraitment(), Env, null, "service");

            Assert.False(tache.Executee);
            Assert.Contains("Absent|Absent.Tache", Result);
        }

        [Fact]
        public void ResultFilesAreMovedToTheFolderUnderTheirFinalNames()
        {
            string Dir = Path.Combine(Path.GetTempPath(), "tachecron-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            try
            {
                string Tmp = Path.GetTempFileName();
                File.WriteAllText(Tmp, "rapport");
                VNWURL Url = new VNWURL { Protocol = "file", Path = Dir };

                new CronTache().SendFiles(new ProgressTraitment(), null, Url, "", "", "", "", "", new[] { Tmp, "" }, new[] { "rapport.csv", "vide.csv" }, true, false);

                Assert.Equal("rapport", File.ReadAllText(Path.Combine(Dir, "rapport.csv")));
                Assert.False(File.Exists(Tmp));
                Assert.False(File.Exists(Path.Combine(Dir, "vide.csv")));
            }
            finally { Directory.Delete(Dir, true); }
        }

        [Fact]
        public void FileAndNameCountsMustMatch()
        {
            VNWURL Url = new VNWURL { Protocol = "file", Path = Path.GetTempPath() };
            Exception ex = Assert.ThrowsAny<Exception>(() =>
                new CronTache().SendFiles(new ProgressTraitment(), null, Url, "", "", "", "", "", new[] { "a" }, new string[0], false, false));
            UEG_Exception inner = Assert.IsType<UEG_Exception>(ex.InnerException);
            Assert.Equal(vFwErreurUserPompage.NbrParametresIncorrectDansFonction, inner.UError.IdErr);
        }
        private class TacheAvecRapport : CronTache
        {
            protected override bool CanExecute() { return true; }
            protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
            {
                OutArgs.Message = "12 articles exportés";
                OutArgs.Attachments.Add(MetierMsgAttachement.CreateFromBytes(Encoding.ASCII.GetBytes("abc;12"), "export.csv"));
            }
        }

        private static IDbCommand Commande(IDbConnection cnx, long No, string Sql)
        {
            IDbCommand cmd = cnx.CreateCommand();
            cmd.CommandText = Sql;
            IDbDataParameter n = cmd.CreateParameter();
            n.ParameterName = "@n";
            n.Value = No;
            cmd.Parameters.Add(n);
            return cmd;
        }

        private static void Executer(IDbConnection cnx, long No, string Sql)
        {
            using (IDbCommand cmd = Commande(cnx, No, Sql))
                cmd.ExecuteNonQuery();
        }

        /// <summary>The service with its replicator number (keeper.xml) but no licence: its writes are numbered by it</summary>
        private class ServiceAttache : RepDaemon.RepDaemon
        {
            public ServiceAttache(RepConfigsCollection Conf, string Keeper) : base(new VLogger(), Conf, Conf.RepServices[0], "")
            {
                _environment = IOLicence.IOLicenceKeeper.LoadFromDisk(Keeper);
            }
        }

        [Fact]
        public void ReportOfATaskRunByTheServiceLandsInTheTaskFolderOfItsProfile()
        {
            const long No = 990000300L;
            string Nettoyage = "DELETE FROM piece_jointe_data WHERE no_piece_jointe IN (SELECT l.no_piece_jointe FROM piece_jointe_imessage l INNER JOIN imessage_profil b ON b.no_imessage = l.no_imessage WHERE b.no_profil = @n);" +
                "DELETE FROM piece_jointe WHERE no_piece_jointe IN (SELECT l.no_piece_jointe FROM piece_jointe_imessage l INNER JOIN imessage_profil b ON b.no_imessage = l.no_imessage WHERE b.no_profil = @n);" +
                "DELETE FROM piece_jointe_imessage WHERE no_imessage IN (SELECT no_imessage FROM imessage_profil WHERE no_profil = @n);" +
                "DELETE FROM imessage WHERE no_imessage IN (SELECT no_imessage FROM imessage_profil WHERE no_profil = @n);" +
                "DELETE FROM imessage_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n; DELETE FROM rep_replicateur WHERE no_rep_replicateur = 16001;" +
                "DELETE FROM operations WHERE op_id & 16383 = 16001; DELETE FROM maxtable WHERE max_no_interne::int8 & 16383 = 16001;";
            RepConfigsCollection Conf = new RepConfigsCollection();
            Conf.RepServices[0].SQLServerURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Conf.RepServices[0].LicencePath = Path.Combine(Path.GetTempPath(), "sans-licence-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string Keeper = Path.GetTempFileName();
            File.WriteAllText(Keeper, "<keeper computerid=\"\" licenceid=\"\" nur=\"16001\" />");
            RepDaemon.RepDaemon Daemon = new ServiceAttache(Conf, Keeper);
            File.Delete(Keeper);
            Daemon.Prepare();
            ProgressTraitment Traitment = new ProgressTraitment();
            IDbConnection cnx = Daemon.SqlPool.GetConnection(Traitment);
            try
            {
                Executer(cnx, No, Nettoyage + "INSERT INTO profil (no_profil, utilisateur) VALUES (@n, 'martine'); INSERT INTO rep_replicateur (no_rep_replicateur, complete_name, repconf) VALUES (16001, 'relais', '<RepRemoteConfig />')");
                TacheAvecRapport Tache = new TacheAvecRapport { Libelle = "export", NoProfil = No.ToString(), Flags = CronTabOptions.SendToProfil };
                RepEnvironment Env = new RepEnvironment(Daemon, 0, int.MaxValue, "0", new IOLicence.Rights(true), null);

                Assert.Equal("12 articles exportés", Tache.Run(Traitment, Env, cnx, "service"));

                string NoMail = null;
                using (IDbCommand cmd = Commande(cnx, No, "SELECT no_imessage_profil FROM imessage_profil WHERE no_profil = @n"))
                    NoMail = Convert.ToString(Assert.IsType<long>(cmd.ExecuteScalar()));
                MetierMsg Msg = new MetierMsg();
                ContexteReplicateur Contexte = new ContexteReplicateur(Traitment, Env, cnx);
                Msg.Load(Contexte, NoMail);
                Assert.Equal("Tâche «export» finie !", Msg.Subject);
                Assert.Equal("Planificateur de tâches", Msg.SenderName);
                Assert.Contains("12 articles exportés", Msg.HTMLMessageBody);
                Assert.Equal(new[] { "martine" }, Msg.GetDestinataires());
                Assert.Equal("Rapports de tâches", Msg.GetCurrentDirectory(No.ToString()));
                string Fichier = Path.GetTempFileName();
                try
                {
                    MetierMsg.DownloadAttachment(Contexte, Assert.Single(Msg.Attachments), Fichier);
                    Assert.Equal("abc;12", File.ReadAllText(Fichier));
                }
                finally { File.Delete(Fichier); }
            }
            finally
            {
                Executer(cnx, No, Nettoyage);
                Daemon.SqlPool.Close(cnx);
            }
        }
    }
}
