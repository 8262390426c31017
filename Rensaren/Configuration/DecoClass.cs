using System;
using PlugIns;
using RepClient;
using LienSGBDM;

namespace Rensaren.Configuration
{
    /// <summary>
    /// Entrée "Se déconnecter..." du menu Système : ferme la session du service de réplication.
    /// </summary>
    public class DecoClass : IPluggable
    {
        public event EventHandler EvPlugIn;

        public void RunPlug(PluginEntry Options, object Param)
        {
            if (EvPlugIn != null) EvPlugIn(this, EventArgs.Empty);
            SGBDM.Replicateur.Close();
        }
    }
}
