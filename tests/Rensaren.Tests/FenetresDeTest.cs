using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Tests that open windows run one at a time (they share WindowsManager.Manager and the display).</summary>
    [CollectionDefinition("Fenêtres", DisableParallelization = true)]
    public class FenetresCollection
    {
    }

    /// <summary>Runs a window test on its own STA thread with its message loop, as the program's UI thread.</summary>
    internal static class FenetresDeTest
    {
        public static void Run(Action Test)
        {
            Exception Erreur = null;
            Thread Fil = new Thread(() =>
            {
                try { Test(); }
                catch (Exception ex) { Erreur = ex; }
            });
            Fil.SetApartmentState(ApartmentState.STA);
            Fil.Start();
            if (!Fil.Join(60000))
                throw new TimeoutException("window test did not end; open: " + string.Join(", ", System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.OfType<Form>(Application.OpenForms), f => f.GetType().Name + (f.Modal ? " (modal) " : " ") + f.Text)));
            if (Erreur != null)
                throw new Exception(Erreur.Message, Erreur);
        }

        /// <summary>Pumps messages until the condition holds (false if it never does in time).</summary>
        public static bool Pump(Func<bool> Until, int TimeOutMs = 10000)
        {
            DateTime Fin = DateTime.Now.AddMilliseconds(TimeOutMs);
            while (!Until())
            {
                if (DateTime.Now > Fin) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// A module's menu entry as formRensaren gives it after the login: under a main window (shown, with its menu),
        /// the plug-in registered with the session's licence and rights.
        /// </summary>
        public static PlugIns.PluginEntry EntreeDuMenu(PlugIns.Plugin Module, string Nom)
        {
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            Principale.Menu = new MainMenu();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            PlugIns.PluginManager Manager = new PlugIns.PluginManager();
            Manager.AddPlugin(Module, true);
            Manager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
            return System.Linq.Enumerable.Single(Manager.GetAllEntries(), e => e.Name == Nom);
        }

        /// <summary>Pumps messages for a while.</summary>
        public static void Pump(int DurationMs)
        {
            DateTime Fin = DateTime.Now.AddMilliseconds(DurationMs);
            while (DateTime.Now < Fin)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
