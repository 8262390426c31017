/*
 * A double-buffered TableLayoutPanel whose UpdateIU, outside design mode, copies the parent's
 * background colour and passes the profile to VUserControl.IUpDateIUControl.
 */
using System.Windows.Forms;
using MelnoBex;
namespace MelnoBex
{
    public class VTableLayoutPanel : TableLayoutPanel, TemplateObjet.IUpdateIU
    {
        public VTableLayoutPanel()
        {
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
        }
        #endregion
        #region Implémentation des membres de l'interface IUpdateIU
        /// <summary>
        /// Parent must be set, since its BackColor is read; design mode skips everything.
        /// </summary>
        public virtual void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode == false)
            {
                BackColor = this.Parent.BackColor;
                VUserControl.IUpDateIUControl(this, UserConfort);
            }
        }
        #endregion
    }
}
