using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CompteurPassage;
using LienSGBDM;
using melnoZo;
using melnoZo.GestionCompter;
using NetworkLayer.Utilitaires;
using Npgsql;
using RepGestionBase.Utilitaire.TacheCron;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The passage-counter import task (049): its options control, driven as CronTabRecord drives it (ICronConfControl), and its run on the service.</summary>
    [Collection("Fenêtres")]
    public class CompteurPassageTests
    {
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";

        static void Sql(string Requete, params object[] Valeurs)
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
            {
                Connexion.Open();
                using (NpgsqlCommand Cmd = new NpgsqlCommand(Requete, Connexion))
                {
                    for (int i = 0; i < Valeurs.Length; i++) Cmd.Parameters.AddWithValue("p" + i, Valeurs[i]);
                    Cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A store of the test's own, and what the program has loaded before a task's options open: the
        /// built-in filter categories the lookups use (after login) and the counter catalogue (the plug-in's load).
        /// </summary>
        static void Preparer(long NoMagasin, int Code)
        {
            Sql("DELETE FROM compterpassage WHERE no_magasin = @p0", NoMagasin);
            Sql("DELETE FROM magasin WHERE no_magasin = @p0", NoMagasin);
            Sql("INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (@p0, @p1, @p2)", NoMagasin, Code, "Magasin compteur " + Code);
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Filters.FilterComponent.ReconstructBuildinCategories();
            new melnoZo.PlugInfos();
        }

        /// <summary>
        /// The task's options (ICronConfControl, as CronTabRecord drives it) loaded from Saved; once the store is
        /// shown, Saisie reads or types in them, then they are saved.
        /// </summary>
        static string Options(CronArgsCompter Saved, System.Action<ArgsCompter> Saisie)
        {
            string Xml = null;
            FenetresDeTest.Run(() =>
            {
                // The background reads report back through the main window, as in the program.
                ObnoTor.VForm Principale = new ObnoTor.VForm();
                ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                Principale.Show();
                using (ArgsCompter Control = new ArgsCompter())
                {
                    Principale.Controls.Add(Control);
                    ICronConfControl Conf = Control;
                    Conf.LoadFromString(Saved.ToXml());
                    AvTextBox.AvRechFile Magasin = (AvTextBox.AvRechFile)Control.Controls.Find("avRechFile1", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Magasin.Text != ""));
                    Saisie(Control);
                    Xml = Conf.SaveToString();
                }
            });
            return Xml;
        }

        [Fact]
        public void CounterTaskGetsOneSensorPerSensorOfTheModel()
        {
            const long NoMagasin = 998 * 16384L + 1;
            Preparer(NoMagasin, 98);
            try
            {
                CronArgsCompter Saved = new CronArgsCompter();
                Saved.OptionCompter.Nom = "CCX";
                Saved.OptionCompter.No_Magasin = NoMagasin.ToString();
                Saved.OptionCompter.OptionsCapteurs.Add(new OptionCompter.OptionCapteur { IdCapteur = 0, Sens = TSens.Enter });
                string Xml = Options(Saved, Control =>
                {
                    AvCompter Modeles = (AvCompter)Control.Controls.Find("avCompter1", true).Single();
                    Assert.Equal(new[] { "CCX", "Fichier Rensaren", "iComptipix" }, Modeles.Items.Cast<InfoCompter>().Select(i => i.Name).OrderBy(n => n));
                });

                OptionCompter Result = CronArgsCompter.LoadFromXML(Xml).OptionCompter;
                Assert.Equal(NoMagasin.ToString(), Result.No_Magasin);
                Assert.Equal(3, Result.NbCapteur);
                Assert.Equal(new[] { 0, 1, 2 }, Result.OptionsCapteurs.Select(o => o.IdCapteur));
                Assert.Equal(TSens.Enter, Result.OptionsCapteurs[0].Sens);
            }
            finally
            {
                Sql("DELETE FROM magasin WHERE no_magasin = @p0", NoMagasin);
            }
        }

        [Fact]
        public void FileCounterTaskWritesThePassagesOfTheFilesInItsFolderOnceUnderItsMachine()
        {
            const long NoMagasin = 997 * 16384L + 1;
            string Dossier = Path.Combine(Path.GetTempPath(), "compteurs-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            Preparer(NoMagasin, 97);
            BehindLicence.Service Service = BehindLicence.Start(IOLicence.IOLicenceOptions.PluginDataImport);
            try
            {
                // The counter's export, in the layout the kind reads: date;time;sensor;count;direction.
                File.WriteAllText(Path.Combine(Dossier, "passages.csv"), "20261201;100000;1;7;e\n20261201;110000;1;4;s\n20261201;120000;1;;e\n");
                File.WriteAllText(Path.Combine(Dossier, "notes.txt"), "20261201;130000;1;9;e\n");
                CronArgsCompter Saved = new CronArgsCompter();
                Saved.OptionCompter.Nom = "Fichier Rensaren";
                Saved.OptionCompter.No_Magasin = NoMagasin.ToString();
                string Xml = Options(Saved, Control =>
                {
                    // A new file task takes the kind's default names; the user gives the folder.
                    Assert.Equal("*.csv", Control.Controls.Find("vNameFiles", true).Single().Text);
                    Control Repertoire = Control.Controls.Find("ftpConfigurator1", true).Single().Controls.OfType<MelnoBex.VTextBox>().Last();
                    Assert.Equal("/var/lib/rensaren/compteurs", Repertoire.Text);
                    Repertoire.Text = Dossier;
                    // Its machine number
                    ((MelnoBex.VNumericUpDown)Control.Controls.Find("vNumericUpDown1", true).Single()).Value = 2;
                });

                // The service runs the task (RepDaemon.RunCronTache) with its saved settings.
                PlugIns.PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(TacheCompter).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
                PlugIns.PluginCronTache Entree = PlugIns.PluginManager.DefaultManager.CronTasks.Single(t => t.TacheCronObjectType == typeof(TacheCompter));
                CronTache Tache = CronTache.CreateFromOperation(Entree.GetUniqueIdentifier());
                Tache.Config = Xml;
                Tache.Flags = CronTabOptions.None;
                IDbConnection Cnx = Service.Daemon.SqlPool.GetConnection(null);
                try
                {
                    string Resultat = Tache.Run(new TemplateObjet.ProgressTraitment(), new RepGestionBase.RepEnvironment(Service.Daemon, 0, int.MaxValue, "16384", new IOLicence.Rights(true), null), Cnx, "service");
                    Assert.False(Resultat.Contains("Exception"), Resultat);
                    // Read again once the day's file has grown: each reading counted once, the new count of 10:00 in place of the first
                    File.WriteAllText(Path.Combine(Dossier, "passages.csv"), "20261201;100000;1;9;e\n20261201;110000;1;4;s\n20261201;120000;1;;e\n");
                    Resultat = Tache.Run(new TemplateObjet.ProgressTraitment(), new RepGestionBase.RepEnvironment(Service.Daemon, 0, int.MaxValue, "16384", new IOLicence.Rights(true), null), Cnx, "service");
                    Assert.False(Resultat.Contains("Exception"), Resultat);
                }
                finally { Service.Daemon.SqlPool.Delock(Cnx); }

                List<string> Lignes = new List<string>();
                using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
                {
                    Connexion.Open();
                    using (NpgsqlCommand Cmd = new NpgsqlCommand("SELECT heure, idcapteur, sens, passage, idmachine FROM compterpassage WHERE no_magasin = @p0 ORDER BY heure", Connexion))
                    {
                        Cmd.Parameters.AddWithValue("p0", NoMagasin);
                        using (NpgsqlDataReader R = Cmd.ExecuteReader())
                            while (R.Read()) Lignes.Add(string.Format("{4} {0:HH:mm} {1} {2} {3}", R.GetDateTime(0), R.GetInt32(1), R.GetInt32(2), R.GetInt32(3), R.GetInt32(4)));
                    }
                }
                Assert.Equal(new[] { "2 10:00 1 1 9", "2 11:00 1 2 -4" }, Lignes);
            }
            finally
            {
                Service.Dispose();
                Directory.Delete(Dossier, true);
                Sql("DELETE FROM compterpassage WHERE no_magasin = @p0", NoMagasin);
                Sql("DELETE FROM magasin WHERE no_magasin = @p0", NoMagasin);
            }
        }
    }
}
