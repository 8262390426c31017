using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    public class VGroupBox : GroupBox, IUpdateIU
    {
        public VGroupBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
            VUserControl.IUpDateIUControl(this, UserConfort);
        }
    }
}
