using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MelnoBex.Designers
{
    /// <summary>
    /// Concepteur d'un contrôle ISupportNestedDesigner : son contrôle imbriqué (GetNestedControl) devient
    /// lui-même concevable, de sorte que les contrôles déposés s'y placent.
    /// </summary>
    public class VNestedDesigner : ParentControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            ISupportNestedDesigner Conteneur = component as ISupportNestedDesigner;
            if (Conteneur == null) return;
            Control Imbrique = Conteneur.GetNestedControl();
            if (Imbrique != null) EnableDesignMode(Imbrique, Imbrique.Name);
        }
    }
}
