using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 007 BaseSetup, the master data windows as their menu entries open them, behind the login
    /// (a profile the test gives every right).
    /// </summary>
    [Collection("Fenêtres")]
    public class BaseSetupTests
    {
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";
        const long NoProfil = 998 * 16384L + 8;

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

        /// <summary>Runs the test logged in under a profile holding every right</summary>
        static void Connecte(Action<ObnoTor.VForm> Test)
        {
            string Droits = string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct());
            Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            Sql("INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) " +
                "VALUES (@p0, 'gestionnaire', 'secret', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @p1, '', 16384)", NoProfil, Droits);
            Filters.FilterComponent.ReconstructBuildinCategories();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "gestionnaire", "secret");
                    FenetresDeTest.Run(() =>
                    {
                        ObnoTor.VForm Principale = new ObnoTor.VForm();
                        ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        try { Test(Principale); }
                        finally { Principale.Close(); }
                    });
                }
            }
            finally
            {
                Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            }
        }

        [Fact]
        public void ClassificationTreeOpensTheRecordOfTheSelectedDepartment()
        {
            Connecte(Principale =>
            {
                BaseSetup.ParamRFS Fenetre = new BaseSetup.ParamRFS();
                Fenetre.Show();
                Browse.Browse Arbre = (Browse.Browse)Fenetre.Controls.Find("browse", true).Single();
                Assert.True(FenetresDeTest.Pump(() => Arbre.Items.Count > 0));
                int Rayon = Enumerable.Range(0, Arbre.Items.Count).Single(i => Convert.ToString(Arbre.GetChampDeReference(i)) == "R16384");
                Arbre.Selected = Rayon;
                ((Button)Fenetre.Controls.Find("vButtonModify", true).Single()).PerformClick();

                BaseSetup.ParamRFSRayonModif Fiche = null;
                Assert.True(FenetresDeTest.Pump(() =>
                {
                    Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamRFSRayonModif", true)).OfType<BaseSetup.ParamRFSRayonModif>().FirstOrDefault();
                    return Fiche != null && Fiche.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<TextBox>()).Any(t => t.Text == "vêtements");
                }));
                Assert.Contains(Fiche.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<TextBox>()), t => t.Text == "V");
                Fiche.FindForm().Close();
                Fenetre.Close();
            });
        }
    }
}
