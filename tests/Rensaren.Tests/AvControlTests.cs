using System;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using Npgsql;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The rights editor's "copy the rights of another profile" dialog (003 CopyRights), on the
    /// local database (build/createdb.sh).
    /// </summary>
    [Collection("Fenêtres")]
    public class AvControlTests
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
        public void CopyRightsReadsTheRightsOfTheProfileChosenInTheLookup()
        {
            const long NoProfil = 999 * 16384L + 1;
            Rights Source = new Rights(false);
            Source[CSTRights.Admin_ChangeOtherRigths] = true;
            Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            Sql("INSERT INTO profil (no_profil, utilisateur, rights) VALUES (@p0, @p1, @p2)", NoProfil, "Modèle droits", Source.SaveToString());
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // As the main window does after login: the built-in filter categories the lookups use
            Filters.FilterComponent.ReconstructBuildinCategories();
            try
            {
                string Lus = null;
                FenetresDeTest.Run(() =>
                {
                    // The background reads report back through the main window, as in the program.
                    ObnoTor.VForm Principale = new ObnoTor.VForm();
                    ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                    Principale.Show();
                    Type TypeFenetre = typeof(LanveTo.UserRightsControl).Assembly.GetType("AvControl.CopyRights");
                    Form Fenetre = (Form)Activator.CreateInstance(TypeFenetre);
                    Fenetre.Show();
                    AvTextBox.AvRechFile Profil = (AvTextBox.AvRechFile)Fenetre.Controls.Find("avRechFile1", true).Single();
                    Button Valider = (Button)Fenetre.Controls.Find("vButtonTemplateOK", true).Single();

                    // The profile is picked as the lookup does after a selection: by its number.
                    Profil.RechercheParRef(NoProfil.ToString());
                    Assert.True(FenetresDeTest.Pump(() => Profil.Text == "Modèle droits"));

                    Valider.PerformClick();
                    // The read runs in the background; the dialog closes once the rights are in.
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed || !Fenetre.Visible, 20000));
                    Lus = (string)TypeFenetre.GetField("LoadedRights").GetValue(Fenetre);
                });

                Rights Copie = Rights.FromString(Lus, false);
                Assert.True(Copie[CSTRights.Admin_ChangeOtherRigths]);
                Assert.False(Copie[CSTRights.Admin_SearchUpdates]);
            }
            finally
            {
                Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            }
        }

        /// <summary>006's manual criterion picker (AvCritereManuel): with no criterion listed, or its list cleared, none is selected.</summary>
        [Fact]
        public void TheCriterionPickerSelectsNoCriterionWhenItsListIsEmpty()
        {
            FenetresDeTest.Run(() =>
            {
                AvTextBox.AvCritereManuel Criteres = new AvTextBox.AvCritereManuel();
                Assert.Null(Criteres.SCritModSelected);
                Criteres.Clear();
                Assert.Null(Criteres.SCritModSelected);
                Assert.Null(Criteres.TCritModSelected);
            });
        }
    }
}
