using System.ComponentModel;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Label qui prend la couleur de texte du thème, sauf si ColorFix garde la couleur choisie.
    /// </summary>
    public class VLabel : Label, IUpdateIU
    {
        private bool _ColorFix = false;

        [Browsable(true), DefaultValue(false), Description("Conserve la couleur du texte au lieu de celle du thème"), Category("Comportement")]
        public bool ColorFix
        {
            get { return _ColorFix; }
            set { _ColorFix = value; }
        }

        public VLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            if (!_ColorFix)
                ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
            VUserControl.IUpDateIUControl(this, UserConfort);
        }
    }
}
