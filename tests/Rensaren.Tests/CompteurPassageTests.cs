using System.Linq;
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
    /// <summary>The passage-counter import task's configuration control, driven as CronTabRecord drives it (ICronConfControl).</summary>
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

        [Fact]
        public void CounterTaskGetsOneSensorPerSensorOfTheModel()
        {
            const long NoMagasin = 998 * 16384L + 1;
            Sql("DELETE FROM magasin WHERE no_magasin = @p0", NoMagasin);
            Sql("INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (@p0, 98, @p1)", NoMagasin, "Magasin compteur");
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // As the main window does after login: the built-in filter categories the lookups use
            Filters.FilterComponent.ReconstructBuildinCategories();
            // The catalogue is filled from the program's resources; the test gives it one serial counter.
            if (!TypeCompters.Compters.DicDonnee.ContainsKey("Compteur test"))
            {
                InfoCompter Info = new InfoCompter { Nom = "Compteur test", NbCapteur = 3, TypeFile = false };
                TypeCompters.Compters.DicDonnee.Add(Info.Name, Info);
                TypeCompters.Compters.List.Add(Info);
            }
            try
            {
                CronArgsCompter Saved = new CronArgsCompter();
                Saved.OptionCompter.Nom = "Compteur test";
                Saved.OptionCompter.No_Magasin = NoMagasin.ToString();
                Saved.OptionCompter.OptionsCapteurs.Add(new OptionCompter.OptionCapteur { IdCapteur = 0, Sens = TSens.Enter });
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
                        Xml = Conf.SaveToString();
                    }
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
    }
}
