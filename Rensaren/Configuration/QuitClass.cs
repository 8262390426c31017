using System;
using PlugIns;
using ObnoTor;

namespace Rensaren.Configuration
{
    /// <summary>
    /// Entrée "Quitter" du menu Système : ferme la fenêtre principale, donc le programme.
    /// </summary>
    public class QuitClass : IPluggable
    {
        public event EventHandler EvPlugIn;

        public void RunPlug(PluginEntry Options, object Param)
        {
            if (EvPlugIn != null) EvPlugIn(this, EventArgs.Empty);
            WindowsManager.Manager.MainWindow.Close();
        }
    }
}
