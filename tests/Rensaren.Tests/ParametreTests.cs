using System;
using System.IO;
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
    }
}
