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
    }
}
