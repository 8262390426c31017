using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using norroZo.Parametre;
using TemplateObjet.ParamsControl;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The user's settings as the program loads them at start-up (formRensaren_Load, ExeDirect
    /// Connexion): MetierParametre.CreateFromMagasinProfil over Parametre.Params.Set, put into
    /// Parametre.CurrentUser.Params, where every window reads them.
    /// </summary>
    [Collection("Fenêtres")]
    public class ParametreTests : IDisposable
    {
        private static readonly string Dossier = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Local");
        private static readonly string Fichier = Path.Combine(Dossier, "parametres.xml");

        static ParametreTests()
        {
            // Settings declared as the plug-ins declare theirs (PluginManager.SetParamsList).
            Parametre.Params.Set.AddParam(new Param("Tests", "TestsNombreTickets", "Nombre de tickets", ParamType.Integer, 1, ParamLocation.IniFile));
            Parametre.Params.Set.AddParam(new Param("Tests", "TestsImprimante", "Imprimante", ParamType.String, "defaut", ParamLocation.IniFile));
        }

        public ParametreTests()
        {
            Directory.CreateDirectory(Dossier);
        }

        public void Dispose()
        {
            if (File.Exists(Fichier)) File.Delete(Fichier);
            Parametre.CurrentUser.Params = new Parametre.DefaultParamsValues();
        }

        private static void Charger()
        {
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set,
                new MetierParametre.ParamLocationParam(new ParamLocation[] { ParamLocation.IniFile }), "", "");
        }

        [Fact]
        public void SavedLocalSettingIsReadBackThroughCurrentUser()
        {
            File.WriteAllText(Fichier, "<parametres><param key=\"TestsNombreTickets\">3</param></parametres>");

            Charger();

            Assert.Equal(3, Parametre.CurrentUser.Params.GetInt32("TestsNombreTickets"));
            // A setting the file does not hold keeps its declared default.
            Assert.Equal("defaut", Parametre.CurrentUser.Params.GetString("TestsImprimante"));
        }

        [Fact]
        public void UnreadableSavedValueKeepsTheDefault()
        {
            File.WriteAllText(Fichier, "<parametres><param key=\"TestsNombreTickets\">trois</param></parametres>");

            Charger();

            Assert.Equal(1, Parametre.CurrentUser.Params.GetInt32("TestsNombreTickets"));
        }

        [Fact]
        public void ValueSetAtStartUpOverridesTheSavedOne()
        {
            // formRensaren sets the log level on the loaded settings right after start-up.
            File.WriteAllText(Fichier, "<parametres><param key=\"TestsImprimante\">caisse 1</param></parametres>");
            Charger();
            Assert.Equal("caisse 1", Parametre.CurrentUser.Params.GetString("TestsImprimante"));

            ((MetierParametre)Parametre.CurrentUser.Params).SetValue("TestsImprimante", "caisse 2");

            Assert.Equal("caisse 2", Parametre.CurrentUser.Params.GetString("TestsImprimante"));
        }
    
        [Fact]
        public void ALabelChangedThenPutBackInParametragesKeepsItsOneRow()
        {
            const long NoProfil = 999 * 16384L + 54;
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Profil(Service.Daemon.SqlPool, NoProfil, "reglages54", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
                FenetresDeTest.Run(() =>
                {
                    TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                    Rensaren.formRensaren Main = new Rensaren.formRensaren();
                    try
                    {
                        Main.Show();
                        BehindLicence.Login(Service, "reglages54", "demo");
                        FenetresDeTest.Pump(500);
                        // Système › Paramétrages, « Libellés des niveaux, catégories et tarifs »: « Niveau 1 » renamed, Valider; then put back, Valider
                        foreach (string Libelle in new[] { "Famille", "Niveau 1" })
                        {
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
                            Parametrage.WinParams Fenetre = null;
                            Parametrage.ParamsUsers Liste = null;
                            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                                && (Liste = LoginTests.Champ<Parametrage.ParamsUsers>(Fenetre, "ParamsUsers")).MetierParametre != null), "settings");
                            CategoryTreeItem Libelles = Parametre.Params.Set.BuildCategoryTree("default").SelectMany(c => c.Ordered).Single(c => c.Category.Name == "OptionsLibelles");
                            Control Niveau1 = SetupRensarenTests.Controles(Liste.GetControls(Libelles))
                                .Single(p => p.Controls.OfType<Label>().Any(l => l.Text == "Niveau 1") && p.Controls.OfType<TextBox>().Any());
                            Niveau1.Controls.OfType<TextBox>().Single().Text = Libelle;
                            LoginTests.Champ<Button>(Fenetre, "vButtonTemplateOk").PerformClick();
                            Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed && Parametre.CurrentUser.Params == Liste.MetierParametre), "saved");
                        }
                        FenetresDeTest.Pump(500);
                        Assert.Equal("1;Niveau 1", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT count(*) || ';' || max(params_value) FROM params_base WHERE lower(params_key) = 'paramsniveau1'")));
                    }
                    finally
                    {
                        LienSGBDM.SGBDM.Replicateur.Close();
                        Main.Kill();
                        Parametre.CurrentUser.ConfortParams = Confort;
                        BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_base WHERE lower(params_key) = 'paramsniveau1'; DELETE FROM profil WHERE no_profil = @n", "n", NoProfil);
                    }
                });
            }
        }
    }
}
