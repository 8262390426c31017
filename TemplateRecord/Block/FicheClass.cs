/*
 * Defines event arguments that carry either an arbitrary data object or a BoutonAction, plus two
 * themed containers for the views. On each UpdateIU call, the containers skip work in design mode,
 * repaint from the current user's theme background colour, and then pass the update on to their
 * children through VUserControl.IUpDateIUControl.
 */
using System;
using System.Windows.Forms;
using Objets = TemplateObjet;
using MelnoBex;
using Browse;

using utilitaires;

namespace TemplateRecord.Block
{
    //// //////////////////////////////////////////////////
    /// classes communes à toutes les vues
    //// //////////////////////////////////////////////////


    #region classe d'arguments


    public class EventArgData : EventArgs
    {
        public readonly object Data = null;
        public EventArgData(object Data)
        {
            this.Data = Data;
        }
    }
    public class EventArgBoutonAction : EventArgs
    {
        /// <summary>
        /// The Suivant default is always replaced, because the only constructor assigns the
        /// argument.
        /// </summary>
        public BoutonAction BoutonAction = BoutonAction.Suivant;
        public EventArgBoutonAction(BoutonAction BoutonAction)
        {
            this.BoutonAction = BoutonAction;
        }
    }
    #endregion

    #region VPanelMetro
    //// //////////////////////////////////////////////////
    ///  Classes VPanelMetro,  VSplitContainerMetro
    /// 
    //// //////////////////////////////////////////////////
    public class VPanelMetro : VPanel
    {
        public override void UpdateIU(Objets.UserConfort UserConfort)
        {
            // Returning in design mode keeps the designer from reading Parametre.CurrentUser.
            if (Parametre.Params.DesignMode) return;
            this.BackColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1.HLS_Transform(-15, 0);
            VUserControl.IUpDateIUControl(this, UserConfort);
        }
    }
    #endregion

    #region VSplitContainerMetro
    //// Splitter qui sauvegarde son orientation et sa position
    //// 
    internal class VSplitContainerMetro : VSplitContainer
    {

        public override void UpdateIU(Objets.UserConfort UserConfort)
        {
            // Unlike VPanelMetro, this also returns when UserConfort is null, so nothing is
            // repainted or saved.
            if (Parametre.Params.DesignMode || UserConfort == null) return;
            this.BackColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1;
            // Panel1 gets a shifted shade while Panel2 keeps the plain theme colour.
            Panel1.BackColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1.HLS_Transform(-7, 0);
            Panel2.BackColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurfond1;
            SauvOrientationPos(UserConfort);

            // Each panel is updated separately, so both halves receive UserConfort.
            VUserControl.IUpDateIUControl(Panel1, UserConfort);
            VUserControl.IUpDateIUControl(Panel2, UserConfort);
            _ModeLecture = false;
        }
    }
    #endregion
}
