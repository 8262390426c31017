/*
 * Window for editing software parameters through the ParamsUsers control. Apply and OK both save
 * through the same background Traitment procedure. Only OK also subscribes the completion handler,
 * which closes the window when saving succeeds. Cancel closes directly without saving, so anything
 * already saved with Apply stays saved.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using static LienSGBDM.SGBDM;
using LoadResources;
using RepMetier;
using MelnoBex.Templates;

namespace Parametrage
{
    public partial class WinParams : ObnoTor.VForm
    {
        public WinParams()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves without closing. No completion handler is attached, so the window stays open
        /// whether saving succeeds or fails.
        /// </summary>
        private void vButtonTemplateApply_Click(object sender, EventArgs e)
        {
            Traitment skinapply = new Traitment();
            skinapply.Title = LoadPack.Translate("Sauvegarde des paramètres...");
            skinapply.TraitmentProc += new Traitment.TraitmentEventHandler(SaveParamTraitment_TraitmentProc);
            skinapply.BeginExecute(this);
        }

        private void vButtonTemplateOk_Click(object sender, EventArgs e)
        {
            Traitment skinapply = new Traitment();
            skinapply.Title = LoadPack.Translate("Sauvegarde des paramètres...");
            skinapply.TraitmentProc += new Traitment.TraitmentEventHandler(SaveParamTraitment_TraitmentProc);
            skinapply.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(SaveParamTraitment_TraitmentComplete);
            skinapply.BeginExecute(this);
        }

        /// <summary>
        /// Shared by Apply and OK. It runs inside the Traitment and hands the Traitment to
        /// SaveParams as its context.
        /// </summary>
        private void SaveParamTraitment_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade++;
            this.ParamsUsers.SaveParams(Source);
        }

        private void SaveParamTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the window stays open, so the edited values are not lost and the user can
            // retry.
            if (Error == null) this.Close();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            // Discards unsaved edits only. Changes already saved with Apply are kept.
            this.Close();
        }
    }
}
