/*
 * Indexes install components by Id and turns an edition's tags into the shared list of components
 * to install, kept in tag order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;


namespace SetupRensaren.Utilitaire
{
    public class TComponentCollection : Dictionary<string,TComponent>
    {
        public TComponentCollection(TComponent[] Components)
        {
            foreach (TComponent Component in Components)
                this.Add(Component.Id, Component);
        }

        public void Install(TTypeInstall Edition)
        {
            // The shared list is cleared first, so an unknown tag throws KeyNotFoundException and
            // leaves the list only partly filled.
            SetupWindow.Parametres.ComponentsToInstall.Clear();
            foreach (string tag in Edition.Tags)
                SetupWindow.Parametres.ComponentsToInstall.Add(this[tag]);
        }
    }
}
