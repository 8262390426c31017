/*
 * Keeps a ParamMvtEdition flag set and a group of check boxes in step, one box per flag. Setting
 * ParamEdition stores the flags and pushes them to the boxes through _post; reading it rebuilds
 * the flags from the boxes through _refresh, so the getter reflects what the user ticked. TypeBon
 * only toggles which boxes are enabled.
 */
using EditionsSpec.Bons;
using DalvaFen;

namespace CronDesigner.LocalControls
{
    public partial class UIParamBon : MelnoBex.VUserControl
    {
        private TypeBon _typeBon = TypeBon.Commande;
        private ParamMvtEdition _args = ParamMvtEdition.VM_None;
        /// <summary>
        /// Each read discards the stored value and rebuilds it from the boxes. On set, a value of 0
        /// is replaced by the current user's default parameters before the boxes are updated.
        /// </summary>
        public ParamMvtEdition ParamEdition { get { _refresh(); return _args; } set { _args = value; if (_args == 0) _args = Bons.LoadDefaultParams(Parametre.CurrentUser.Params); _post(); } }
        public TypeBon TypeBon { get { return _typeBon; } set {
                _typeBon = value;
                try {
                    SuspendLayout();
                    // Re-enabling every box first means that switching from Commande to Transfert
                    // turns PAMP back on before MSec is turned off.
                    foreach (System.Windows.Forms.Control c in vGroupBox2.Controls)
                        if (c is MelnoBex.VCheckBox) c.Enabled = true;
                    switch (_typeBon)
                    {
                        // Disabling a box leaves its Checked state untouched, so _refresh still
                        // includes that box's flag.
                        case TypeBon.Commande: vCB_PAMP.Enabled = false; break;
                        case TypeBon.Mouvement: break;
                        case TypeBon.Transfert: vCheckBoxMSec.Enabled = false; break;
                    }
                } finally { ResumeLayout(); }
            } }
        
        public UIParamBon()
        {
            InitializeComponent();

            // In design mode _args keeps its initial VM_None, and _post still runs so the boxes
            // match it.
            if (!Parametre.Params.DesignMode) _args = Bons.LoadDefaultParams(Parametre.CurrentUser.Params);
            _post();
        }

        void _refresh()
        {
            try
            {
                SuspendLayout();

                // The flags start from zero and each checked box ORs in its own flag. For example,
                // with only PAHT and Mult checked the result is PANHT | Mult.
                _args = 0;
                if (vCB_PAHT.Checked) _args |= ParamMvtEdition.PANHT;
                if (vCB_PAMP.Checked) _args |= ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL;
                if (vCB_PAUHT.Checked) _args |= ParamMvtEdition.PAOHT;
                if (vCB_PVTTC.Checked) _args |= ParamMvtEdition.PVNTTC;
                if (vCB_PVUHT.Checked) _args |= ParamMvtEdition.PVOHT;
                if (vCB_DateLiv.Checked) _args |= ParamMvtEdition.DateLiv;
                if (vCB_Mult.Checked) _args |= ParamMvtEdition.Mult;
                if (vCB_LibMod.Checked) _args |= ParamMvtEdition.LibMod;
                if (vCB_LibCrit.Checked) _args |= ParamMvtEdition.LibCrit;
                if (vCheckBoxFullRFS.Checked) _args |= ParamMvtEdition.FullRFS;
                if (vCheckBoxMarque.Checked) _args |= ParamMvtEdition.Marque;
                if (vCheckBoxMSec.Checked) _args |= ParamMvtEdition.SECONDE_UNITE_MONETAIRE;
                if (vCheckBoxCategories.Checked) _args |= ParamMvtEdition.LibCat;
                if (vCheckBoxPVS.Checked) _args |= ParamMvtEdition.PVPromoOHT;
            }
            finally { ResumeLayout(); }
        }

        void _post()
        {
            // A box is checked when its flag's bits overlap _args.
            vCB_PAHT.Checked = (_args & ParamMvtEdition.PANHT) > 0;
            vCB_PAMP.Checked = (_args & ParamMvtEdition.REPORTER_PAMP_SUR_DETAIL) > 0;
            vCB_PAUHT.Checked = (_args & ParamMvtEdition.PAOHT) > 0;
            vCB_PVTTC.Checked = (_args & ParamMvtEdition.PVNTTC) > 0;
            vCB_PVUHT.Checked = (_args & ParamMvtEdition.PVOHT) > 0;
            vCB_DateLiv.Checked = (_args & ParamMvtEdition.DateLiv) > 0;
            vCB_Mult.Checked = (_args & ParamMvtEdition.Mult) > 0;
            vCB_LibMod.Checked = (_args & ParamMvtEdition.LibMod) > 0;
            vCB_LibCrit.Checked = (_args & ParamMvtEdition.LibCrit) > 0;
            vCheckBoxMarque.Checked = (_args & ParamMvtEdition.Marque) > 0;
            vCheckBoxFullRFS.Checked = (_args & ParamMvtEdition.FullRFS) > 0;
            vCheckBoxMSec.Checked = (_args & ParamMvtEdition.SECONDE_UNITE_MONETAIRE) > 0;
            vCheckBoxCategories.Checked = (_args & ParamMvtEdition.LibCat) > 0;
            vCheckBoxPVS.Checked = (_args & ParamMvtEdition.PVPromoOHT) > 0;
        }
    }
}
