/*
 * Dialog that asks whether to keep a newly applied theme. "Garder" saves the current user's
 * parameters in a background Traitment. The session-only button closes without saving. Cancel
 * re-applies OldTheme before closing.
 */
using System;
using System.Windows.Forms;
using System.Xml.Schema;
using ObnoTor;
using DesignProgress;
using static LienSGBDM.SGBDM;
using logger;
using LoadResources;
using norroZo.Parametre;
using PlugIns;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Parametrage
{
    internal partial class ThemeAccept : VForm
    {
        /// <summary>
        /// The caller must fill this with the previous values before the dialog is used. Left
        /// empty, cancel restores nothing but still re-runs the apply calls in ApplyToCurrent.
        /// </summary>
        public ThemeFileContent OldTheme = new ThemeFileContent();

        public ThemeAccept()
        {
            InitializeComponent();
        }

        private void vButton3_Click(object sender, EventArgs e)
        {
            // Closes without saving, so the applied theme lasts only until the parameters are next
            // reloaded.
            this.Close();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            OldTheme.ApplyToCurrent();
            this.Close();
        }

        private void vButtonOK_Click(object sender, EventArgs e)
        {
            Traitment skinapply = new Traitment { Title = LoadPack.Translate("Sauvegarde du thème...") };

            skinapply.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Stats.ChangeToStep(0, 3);
                Stats.CurrentNbMade++;
                // Saves every parameter of the current user, not only the theme ones.
                MetierParametre mparams = (MetierParametre)Parametre.CurrentUser.Params;
                mparams.Sauvegarde(new LienSGBDM.ContexteFrontEnd(Source), true);
            };
            skinapply.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The dialog closes only on success. After an error it stays open so the user can
                // retry or cancel.
                if (Error == null) this.Close();
            };
            skinapply.BeginExecute(this);
        }
    }
}
