using System;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Utiliser cet objet à la place de UserControl.
    /// UpdateIU applique le thème de l'utilisateur puis se propage à tous les contrôles enfants.
    /// </summary>
    public class VUserControl : UserControl, IUpdateIU
    {
        public VUserControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region IUpdateIU Members
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
            IUpDateIUControl(this, UserConfort);
        }
        #endregion

        #region Propagation
        /// <summary>
        /// Transmet le profil à chaque enfant de Control : un enfant IUpdateIU le reçoit par son
        /// UpdateIU (qui se charge de ses propres enfants), les autres sont parcourus à leur tour.
        /// </summary>
        public static void IUpDateIUControl(Control Control, UserConfort UserConfort)
        {
            if (Control == null) return;
            foreach (Control Enfant in Control.Controls)
            {
                IUpdateIU Interface = Enfant as IUpdateIU;
                if (Interface != null)
                    Interface.UpdateIU(UserConfort);
                else
                    IUpDateIUControl(Enfant, UserConfort);
            }
        }
        #endregion
    }
}
