/*
 * When the window is first shown, ParamsUsers is loaded. With an authenticated link, it uses the
 * current service's NoMagasin and the user's No_Profil across all locations. Otherwise it uses
 * empty identifiers and RelativeToMe.
 */
using System;
using System.Windows.Forms;
using static LienSGBDM.SGBDM;
using norroZo.Parametre;
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;


namespace Parametrage
{
    public partial class WinParams : ObnoTor.VForm
    {
        private void WinParams_Shown(object sender, EventArgs e)
        {
            // Bitwise test: true whenever the Authentificated flag is set, whatever other status
            // flags accompany it.
            if ((Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) != 0)
                this.ParamsUsers.Chargement(Replicateur.CurrentService.NoMagasin, Replicateur.CurrentUser.No_Profil, ParamLocation.All);
            else
                this.ParamsUsers.Chargement("", "", ParamLocation.RelativeToMe);
        }
    }
}
