using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using PlugIns;
using RepClient;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using TemplateObjet;
using valsaNo;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>050: the accounting export task, launched on the service by a logged-in profile.</summary>
    [Collection("Fenêtres")]
    public class ValsaNoTests
    {
        const long No = 990005000L;

        [Fact]
        public void ExportOfTheDemoDayWritesTheSalesAndPaymentsJournalLines()
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // A profile of the test's own that may export data (CSTRights.DataExport)
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'comptable', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,239', '', 16384)", "@n", No);
            // The service's plug-ins, found as MisaTia finds them beside its program
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    RepStream Stream = BehindLicence.Login(Service, "comptable", "demo");
                    List<string> Lines = Exporte(Stream, new DateTime(2026, 12, 1));

                    // The sales journal: each debit's total on the customer account, its VAT and its goods
                    Assert.Contains(Lines, l => l.StartsWith("VT;2026-12-01;1;") && l.Contains(";411000;0;100.00;"));
                    Assert.Contains(Lines, l => l.StartsWith("VT;2026-12-01;1;") && l.Contains(";445710;16.67;0;"));
                    Assert.Contains(Lines, l => l.StartsWith("VT;2026-12-01;1;") && l.Contains(";707000;83.33;0;"));
                    Assert.Contains(Lines, l => l.StartsWith("VT;2026-12-01;1;") && l.Contains(";411000;0;30.00;"));
                    // The payments journal: cash for the first debit, card for the second, each against the customer account
                    Assert.Contains(Lines, l => l.StartsWith("RG;2026-12-01;1;") && l.Contains(";411000;100.00;0;"));
                    Assert.Contains(Lines, l => l.StartsWith("RG;2026-12-01;1;") && l.Contains(";530000;0;100.00;"));
                    Assert.Contains(Lines, l => l.StartsWith("RG;2026-12-01;1;") && l.Contains(";511000;0;30.00;"));
                    Assert.Equal(1 + 6 + 4, Lines.Count);
                    // Once the file is sent, the exported day is flagged as posted
                    bool Posted = false;
                    for (int i = 0; i < 100 && !Posted; i++)
                    {
                        Thread.Sleep(100);
                        System.Data.IDbConnection Cnx = Pool.GetConnection(null);
                        try
                        {
                            using (System.Data.IDbCommand Cmd = Cnx.CreateCommand())
                            {
                                Cmd.CommandText = "SELECT compta FROM entvte WHERE no_entvte = 1638400";
                                Posted = (bool)Cmd.ExecuteScalar();
                            }
                        }
                        finally { Pool.Delock(Cnx); }
                    }
                    Assert.True(Posted);
                    // The second debit paid by card in two halves of 15: each half on its own line
                    BaseLocale.Executer(Pool, "UPDATE modreg SET rg = 15 WHERE no_modreg = 1654784; INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg) VALUES (@n, 1654784, 1654784, '2026-12-01 11:41:00', 15)", "@n", No);
                    Lines = Exporte(Stream, new DateTime(2026, 12, 1));
                    Assert.Equal(2, Lines.Count(l => l.StartsWith("RG;2026-12-01;1;") && l.Contains(";511000;0;15.00;")));
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; UPDATE entvte SET compta = false WHERE no_entvte = 1638400; " +
                    "DELETE FROM modreg WHERE no_modreg = @n; UPDATE modreg SET rg = 30 WHERE no_modreg = 1654784", "@n", No);
                Pool.CloseConnections();
            }
        }

        /// <summary>The export of the sales and payments journals of the demo store's day Jour (forced, or else its closed days not yet exported), launched by the session Stream on its
        /// service: the lines of the file it sent.</summary>
        internal static List<string> Exporte(RepStream Stream, DateTime Jour, bool Force = true)
        {
            string Dir = Path.Combine(Path.GetTempPath(), "compta-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            try
            {
                CronArgsCompta Args = new CronArgsCompta();
                Args.URL = new VNWURL { Protocol = "file", Path = Dir };
                Args.ForceExport = Force;
                Args.DateDeb = Args.DateFin = Jour;
                Args.ListeMagasin.Add("16384");
                Args.ListJournaux.Add(JournauxCompta.Vente);
                Args.ListJournaux.Add(JournauxCompta.Reglement);

                CronTacheLaunchArgs Launch = new CronTacheLaunchArgs("compta", new PlugInfos().PluginName, typeof(TacheCompta), CronTabOptions.None, Args.ToXml());
                RepMessage Answer = Stream.Send(new ProgressTraitment(), Launch.GetQuery());
                Assert.Equal(250, (int)Answer.AnswerCode);

                string[] Files = new string[0];
                for (int i = 0; i < 200 && Files.Length == 0; i++)
                {
                    Thread.Sleep(100);
                    Files = Directory.GetFiles(Dir, "Compta-*.csv");
                }
                Assert.Single(Files);
                return File.ReadAllLines(Files[0]).ToList();
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }
    }
}
