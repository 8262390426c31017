using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using MelnoBex;
using ObnoTor;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    public class FenetreVenteDeTest : VForm { }
    public class FenetreSoldesDeTest : VForm { }
    public class FenetreRetoursDeTest : VForm { }
    public class FenetreCalculetteDeTest : VForm { }

    /// <summary>A sales plug-in as the program's plug-in assemblies export them.</summary>
    public class PluginVentesDeTest : Plugin
    {
        protected override string GetName() { return "Ventes de test"; }
        protected override int GetPriority() { return 600; }
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[]
            {
                new VFormPluginEntry("", "Ventes|Soldes", typeof(FenetreSoldesDeTest), true, CSTRights.Connected),
                new VFormPluginEntry("", "Ventes|Vendre", typeof(FenetreVenteDeTest), true, CSTRights.Connected),
                new VFormPluginEntry("", "Calculette", typeof(FenetreCalculetteDeTest), true, CSTRights.Connected),
            };
        }
    }

    /// <summary>A scheduled task that a plug-in offers to the task scheduler.</summary>
    public class TacheExportDeTest { }

    /// <summary>A plug-in offering a scheduled task, as the export plug-ins do.</summary>
    public class PluginExportDeTest : Plugin
    {
        protected override string GetName() { return "Export de test"; }
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { new PluginCronTache("Export des ventes", typeof(TacheExportDeTest), "", "Import - Export|Ventes", CSTRights.Connected) };
        }
    }

    /// <summary>A plug-in loaded first (low priority value) whose entry asks to stand after "Ventes|Vendre".</summary>
    public class PluginRetoursDeTest : Plugin
    {
        protected override string GetName() { return "Retours de test"; }
        protected override int GetPriority() { return 100; }
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { new VFormPluginEntry("Ventes|Vendre", "Ventes|Retours", "", typeof(FenetreRetoursDeTest), CSTRights.Admin_ChangeOtherRigths) };
        }
    }

    [Collection("Fenêtres")]
    public class PlugInsTests : IDisposable
    {
        private readonly string _Dossier = Path.Combine(Path.GetTempPath(), "rensaren-plugins-" + Guid.NewGuid().ToString("N"));

        public PlugInsTests()
        {
            // A plug-in folder: one plug-in assembly and a file that is not an assembly.
            Directory.CreateDirectory(_Dossier);
            File.Copy(typeof(PlugInsTests).Assembly.Location, Path.Combine(_Dossier, "Ventes.dll"));
            File.WriteAllText(Path.Combine(_Dossier, "Lisezmoi.dll"), "pas un assembly");
        }

        public void Dispose()
        {
            try { Directory.Delete(_Dossier, true); } catch { }
        }

        private static VForm FenetrePrincipale()
        {
            VForm Main = new VForm();
            Main.Menu = new VMainMenu();
            WindowsManager.Manager.SetMainWindow(Main);
            Main.Show();
            return Main;
        }

        private static Rights Droits(params CSTRights[] Accordes)
        {
            Rights R = new Rights(false);
            foreach (CSTRights D in Accordes) R[D] = true;
            return R;
        }

        [Fact]
        public void LoaderFindsThePluginsOfAFolder()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                PluginManager Manager = new PluginManager();
                List<string> Vus = new List<string>();
                Manager.LookForPlugins(_Dossier, "*.dll", true, (m, f) => Vus.Add(Path.GetFileName(f)), true, new string[0]);

                Assert.Equal(new[] { "Lisezmoi.dll", "Ventes.dll" }, Vus.OrderBy(n => n).ToArray());
                Plugin Ventes = Manager["Ventes de test"];
                Assert.NotNull(Ventes);
                Assert.Same(Manager, Ventes.Manager);
                Assert.NotNull(Manager["Retours de test"]);
                Assert.Same(Ventes["ventes|vendre"], Manager.SearchPluginEntryById("Ventes de test|" + typeof(FenetreVenteDeTest).FullName));
                Main.Kill();
            });
        }

        [Fact]
        public void FilesNamedInTheExceptionsAreNotLoaded()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                PluginManager Manager = new PluginManager();
                List<string> Vus = new List<string>();
                Manager.LookForPlugins(_Dossier, "*.dll", true, (m, f) => Vus.Add(Path.GetFileName(f)), true, Path.Combine(_Dossier, "Ventes"));
                Assert.Equal(new[] { "Lisezmoi.dll" }, Vus.ToArray());
                Assert.Null(Manager["Ventes de test"]);
                Main.Kill();
            });
        }

        [Fact]
        public void MainMenuIsBuiltFromTheEntryNamesInPriorityOrder()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                PluginManager Manager = new PluginManager();
                Manager.LookForPlugins(_Dossier, "*.dll", true, null, true, new string[0]);
                VMainMenu Menu = new VMainMenu();
                PluginMenuEntry.AlterMenuUI(Manager, Menu.MenuItems);

                MenuItem Ventes = Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Ventes");
                // "Retours" belongs to a plug-in loaded earlier but asks to stand after "Vendre".
                Assert.Equal(new[] { "Soldes", "Vendre", "Retours" }, Ventes.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
                // A name without '|' goes under "Autres programmes".
                MenuItem Autres = Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Autres programmes");
                Assert.Equal("Calculette", Autres.MenuItems[0].Text);
                Main.Kill();
            });
        }

        [Fact]
        public void ScheduledTasksOfThePluginsAreListedForTheScheduler()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                PluginManager Manager = new PluginManager();
                Manager.LookForPlugins(_Dossier, "*.dll", true, null, true, new string[0]);

                PluginCronTache Tache = Manager.CronTasks.Single(t => t.TacheCronObjectType == typeof(TacheExportDeTest));
                Assert.Same(Tache, Manager.SearchCronTaskByEntryName("Export de test|" + typeof(TacheExportDeTest).FullName));
                Assert.Equal("Import - Export|Ventes", Tache.CategoryPath);
                // Never launched from a menu; offered only to users with its right.
                Assert.False(Tache.IsDirectLaunchable());
                Assert.True(Tache.IsEnabled(Droits(CSTRights.Connected)));
                Assert.False(Tache.IsEnabled(Droits()));
                Main.Kill();
            });
        }

        [Fact]
        public void MenuClickOpensTheWindowOnceAndOnlyWithTheRight()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                PluginManager Manager = new PluginManager();
                Manager.LookForPlugins(_Dossier, "*.dll", true, null, true, new string[0]);
                VMainMenu Menu = new VMainMenu();
                PluginMenuEntry.AlterMenuUI(Manager, Menu.MenuItems);
                MenuItem Ventes = Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Ventes");
                MenuItem Vendre = Ventes.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Vendre");
                MenuItem Retours = Ventes.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Retours");

                // Connected, without the right that "Retours" needs: the check hides it.
                Manager.Attrib(new IOLicence.IOLicence(), Droits(CSTRights.Connected));
                PluginMenuEntry.SecurityRecurCheckMenuItem(Menu.MenuItems, Manager.Licence, Manager.Rights);
                Assert.True(Vendre.Visible);
                Assert.False(Retours.Visible);

                Vendre.PerformClick();
                FenetreVenteDeTest Vente = Application.OpenForms.OfType<FenetreVenteDeTest>().Single();
                Assert.Same(Vendre.Tag, Vente.PluginEntry);
                Assert.Same(Main, Vente.Owner);
                // A second click brings the open window back instead of opening another.
                Vendre.PerformClick();
                Assert.Same(Vente, Application.OpenForms.OfType<FenetreVenteDeTest>().Single());
                Retours.PerformClick();
                Assert.Empty(Application.OpenForms.OfType<FenetreRetoursDeTest>());

                Vente.Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }
    }
}
