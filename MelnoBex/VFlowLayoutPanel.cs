using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    public class VFlowLayoutPanel : FlowLayoutPanel, IUpdateIU
    {
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
            VUserControl.IUpDateIUControl(this, UserConfort);
        }
    }
}
