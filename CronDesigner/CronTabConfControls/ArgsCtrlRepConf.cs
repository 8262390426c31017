/*
 * Lets the user pick one replication-control action among the CronArgsCtrlRep.TypeCtrlRep values,
 * and stores it as XML. SaveToString reads the combo box into a new CronArgsCtrlRep, and
 * LoadFromString selects the saved value.
 */
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    /// <summary>
    /// Réglages de la tâche « Contrôle de la réplication » (RepDaemon.TachesCron.ControleReplication) : l'action, parmi
    /// celles de CronArgsCtrlRep.TypeCtrlRep (arrêter ou reprendre l'envoi, la réception, ou les deux).
    /// </summary>
    public class ArgsCtrlRepConf : VUserControl, ICronConfControl
    {
        private VLabel vLabelAction;
        private AvComboBoxEnum avComboBoxEnumAction;

        public ArgsCtrlRepConf()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No control here takes the profile number.
        /// </summary>
        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            CronArgsCtrlRep Data = new CronArgsCtrlRep();
            // With nothing selected, TypeCtrl keeps the default value of a new CronArgsCtrlRep.
            if (avComboBoxEnumAction.SelectedItem != null)
                Data.TypeCtrl = (CronArgsCtrlRep.TypeCtrlRep)avComboBoxEnumAction.SelectedItem;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            CronArgsCtrlRep Data = SerializableXml<CronArgsCtrlRep>.LoadFromXML(XML);
            // Unreadable XML falls back to a new CronArgsCtrlRep, which selects its default
            // action.
            if (Data == null) Data = new CronArgsCtrlRep();
            avComboBoxEnumAction.SelectedItem = Data.TypeCtrl;
        }

        private void InitializeComponent()
        {
            this.vLabelAction = new VLabel();
            this.avComboBoxEnumAction = new AvComboBoxEnum();
            this.SuspendLayout();
            // 
            // vLabelAction
            // 
            this.vLabelAction.AutoSize = true;
            this.vLabelAction.Location = new System.Drawing.Point(14, 18);
            this.vLabelAction.Name = "vLabelAction";
            this.vLabelAction.Text = LoadPack.Translate("&Action sur la réplication :");
            // 
            // avComboBoxEnumAction
            // 
            this.avComboBoxEnumAction.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.avComboBoxEnumAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.avComboBoxEnumAction.Location = new System.Drawing.Point(17, 36);
            this.avComboBoxEnumAction.Name = "avComboBoxEnumAction";
            this.avComboBoxEnumAction.Size = new System.Drawing.Size(460, 21);
            this.avComboBoxEnumAction.TabIndex = 1;
            this.avComboBoxEnumAction.Enumeration = typeof(CronArgsCtrlRep.TypeCtrlRep).FullName;
            // 
            // ArgsCtrlRepConf
            // 
            this.Controls.Add(this.avComboBoxEnumAction);
            this.Controls.Add(this.vLabelAction);
            this.Name = "ArgsCtrlRepConf";
            this.Size = new System.Drawing.Size(495, 90);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
