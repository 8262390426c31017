using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    public class VTreeView : TreeView, IUpdateIU
    {
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurEcriture;
        }
    }
}
