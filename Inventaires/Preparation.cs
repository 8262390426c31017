/*
 * Dialog that launches an inventory preparation as an immediate scheduled task. The inventory and
 * any filter are held until Preparation_Load hands them to the embedded control. Load also checks
 * the low 14 bits of the inventory number against the current replication service's NUR and
 * enables Valider only on a match or for an unnumbered inventory. Valider runs a Traitment whose
 * work sends the task request to the replicator. On success, the dialog marks the inventory
 * modified, shows a notice and closes itself once that notice raises ApresParentReactive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using norteRo.Utilitaire.Inventaires;
using LienSGBDM;
using LoadResources;
using DesignProgress;
using Filters;
using RepGestionBase;
using norteRo;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using static Filters.Extractor.Filters;

namespace Inventaires
{
    public partial class Preparation : ObnoTor.VForm
    {
        /// <summary>
        /// Reads and writes go straight to the control, so before Load this returns the designer's
        /// blank Inventaire, not the constructor argument.
        /// </summary>
        public Inventaire Inventaire
        {
            get { return invPreparationCtrl1.Inventaire; }
            set { invPreparationCtrl1.Inventaire = value; }
        }

        /// <summary>
        /// Stays null unless SetContext received a FilterComponent before Load, which then passes
        /// it to the control as is.
        /// </summary>
        private FilterComponent _FilterComponent = null;
        private Inventaire _InventaireTemps = null;

        public Preparation()
        {
            InitializeComponent();
        }

        public Preparation(Inventaire Inventaire)
            : this()
        {
            // Only stored here; Preparation_Load applies it to the control.
            _InventaireTemps = Inventaire;
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            // An empty string from SaveToString (its check refused) blocks the launch; nothing is sent.
            if (invPreparationCtrl1.SaveToString() != "")
            {
                Traitment preparationInventaire = new Traitment();
                preparationInventaire.Title = LoadPack.Translate("Préparation de l'inventaire");
                preparationInventaire.Stats.AddStep(new ProgressStep(LoadPack.Translate("Démarrage de la préparation"), LoadPack.Translate("Le programme démarre la préparation d'inventaire..."), false));
                preparationInventaire.QuietTime = 1;
                // TraitmentProc does the sending; TraitmentComplete reacts to its outcome.
                preparationInventaire.TraitmentProc += new Traitment.TraitmentEventHandler(preparationInventaire_TraitmentProc);
                preparationInventaire.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(preparationInventaire_TraitmentComplete);
                preparationInventaire.BeginExecute(this, new object[0]);
            }
        }

        /// <summary>
        /// A null Error means the replicator answered OK, because TraitmentProc throws a
        /// RepException for any other answer code.
        /// </summary>
        private void preparationInventaire_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                Inventaire.HaveBeenModified = true;
                PreparationDemarree windowAlert = new PreparationDemarree();
                // The handler closes this dialog when the notice raises ApresParentReactive, so
                // the dialog stays open under the notice until then.
                windowAlert.ApresParentReactive += new EventHandler(windowAlert_ApresParentReactive);
                windowAlert.ShowOwned(this);
            }
        }

		private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        void preparationInventaire_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // The task label becomes, for an inventory named "Janvier", the translated "Prépa.
            // d'inventaire" followed by " (Janvier)"; the payload is the inventory's XML.
            CronTacheLaunchArgs infos = new CronTacheLaunchArgs(LoadPack.Translate("Prépa. d'inventaire") + " (" + Inventaire.Name + ")",
                                                                            new PluginGestionStock().PluginName,
                                                                            typeof(TacheCronPrepInv).FullName,
                                                                            CronTabOptions.Immediate | CronTabOptions.DeleteOnComplete,
                                                                            Inventaire.ToXml());

            // A non-OK answer is thrown as a RepException and reaches TraitmentComplete as Error.
            RepClient.RepMessage rp = SGBDM.Replicateur.Send(Source, infos.GetQuery());
            if (rp.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) throw new RepException(rp);
        }

        private void windowAlert_ApresParentReactive(object sender, EventArgs e)
        {
            Close();
        }

        private void Preparation_Load(object sender, EventArgs e)
        {
            Inventaire = _InventaireTemps;
            invPreparationCtrl1.SetFilterComponent(_FilterComponent);

            // Vérifie si l'inventaire peut être relancé par le NUR courant
            if (Inventaire.NoInvent != "")
            {
                // Convert.ToUInt64 throws on a non-numeric number; e.g. "16389" is 16384 + 5, so
                // the mask keeps 5.
                int invNUR = (int)(Convert.ToUInt64(Inventaire.NoInvent) & 0X3FFF); // premiers 14 bits du n° inventaire
                if (invNUR != SGBDM.Replicateur.CurrentService.NUR)
                {
                    vButtonTemplateOK.Enabled = false;
                    vLabelInfosNUR.Text = LoadPack.StringFormat("Seul le NUR {0} peut relancer la prépa. de cet inventaire !", invNUR);
                }
                else
                {
                    vButtonTemplateOK.Enabled = true;
                    vLabelInfosNUR.Text = "";
                }
            }
            else
            {
                // An inventory without a number has no owning NUR yet, so launching is allowed.
                vButtonTemplateOK.Enabled = true;
                vLabelInfosNUR.Text = "";
            }
        }

        /// <summary>
        /// Only a non-null FilterComponent is kept; any other data is ignored, and the call must
        /// come before Load to reach the control.
        /// </summary>
        public void SetContext(object data)
        {
            if (data != null)
            {
                if (data is FilterComponent)
                {
                    _FilterComponent = (FilterComponent)data;
                    // The caller's filter object itself is changed to cover quarantined data only.
                    _FilterComponent.IncludeQuarantineDatas = QuarantineState.Only;
                    _FilterComponent.RestrictQuarantines = true;
                }
            }
        }
    }
}
