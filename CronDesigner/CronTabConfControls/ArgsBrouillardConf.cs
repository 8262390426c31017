/*
 * Edits the options of the day-sheet or cash-draft task and turns them into XML and back.
 * SaveToString gathers the checkbox, the checked options combined as flags and the report settings
 * from cronReportConfig1 into a CronArgsBrouillard, and LoadFromString spreads one back over the
 * same controls. Both map checked-list item k to Options[k+1], the order in which
 * InitializeComponent fills the list.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    /// <summary>
    /// Réglages de la tâche « Brouillard/Feuille de journée » (051 EditionsSpec.Cron.EditBrouillard) :
    /// feuille de journée ou brouillard de caisse et ses parties, journées, magasins et caisses
    /// filtrés, sortie de l'édition.
    /// </summary>
    public class ArgsBrouillardConf : VUserControl, ICronConfControl
    {
        private VCheckBox vCheckBoxFeuilleJournee;
        private CheckedListBox checkedListBoxOptions;
        private CronDesigner.LocalControls.CronReportConfig cronReportConfig1;

        /// <summary>
        /// Every value of the enum, in Enum.GetValues order; the first one is not offered in the
        /// list, so item indices are shifted by one.
        /// </summary>
        private static readonly CronArgsBrouillard.BrouillardOptions[] Options = (CronArgsBrouillard.BrouillardOptions[])Enum.GetValues(typeof(CronArgsBrouillard.BrouillardOptions));

        public ArgsBrouillardConf()
        {
            InitializeComponent();
            // Les filtres proposés sont ceux des journées de caisse (magasin, date, caisse)
            cronReportConfig1.ReportFilterActived = true;
            cronReportConfig1.ChangeFilterQuery("FROM entvte");
        }

        public void PostData(string NoProfil)
        {
            // The report settings control is the only part here that uses the profile number.
            cronReportConfig1.PostData(NoProfil);
        }

        public string SaveToString()
        {
            CronArgsBrouillard Data = new CronArgsBrouillard();
            Data.FeuilleJournee = vCheckBoxFeuilleJournee.Checked;
            // Starts empty so that unchecked items add nothing; checking items 0 and 2, for
            // example, gives Options[1] | Options[3].
            Data.Options = CronArgsBrouillard.BrouillardOptions.Rien;
            foreach (int Index in checkedListBoxOptions.CheckedIndices)
                Data.Options |= Options[Index + 1];
            Data.ReportOptions = cronReportConfig1.Value;
            // With no report settings there is nothing to save, and the empty string is returned.
            if (Data.ReportOptions == null) return "";
            Data.XMLFilters = Data.ReportOptions.Filters;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            CronArgsBrouillard Data = SerializableXml<CronArgsBrouillard>.LoadFromXML(XML);
            if (Data == null) Data = new CronArgsBrouillard();
            vCheckBoxFeuilleJournee.Checked = Data.FeuilleJournee;
            for (int i = 1; i < Options.Length; i++)
                checkedListBoxOptions.SetItemChecked(i - 1, (Data.Options & Options[i]) != 0);
            // Empty report filters are restored from the XMLFilters copy written at save time.
            if (Data.ReportOptions.Filters == "") Data.ReportOptions.Filters = Data.XMLFilters;
            cronReportConfig1.Value = Data.ReportOptions;
        }

        private void InitializeComponent()
        {
            this.vCheckBoxFeuilleJournee = new VCheckBox();
            this.checkedListBoxOptions = new CheckedListBox();
            this.cronReportConfig1 = new CronDesigner.LocalControls.CronReportConfig();
            this.SuspendLayout();
            // 
            // vCheckBoxFeuilleJournee
            // 
            this.vCheckBoxFeuilleJournee.Dock = DockStyle.Top;
            this.vCheckBoxFeuilleJournee.Name = "vCheckBoxFeuilleJournee";
            this.vCheckBoxFeuilleJournee.Size = new System.Drawing.Size(583, 24);
            this.vCheckBoxFeuilleJournee.Text = LoadPack.Translate("Feuille de journée plutôt que brouillard de caisse");
            // 
            // checkedListBoxOptions
            // 
            this.checkedListBoxOptions.CheckOnClick = true;
            this.checkedListBoxOptions.Dock = DockStyle.Top;
            this.checkedListBoxOptions.Name = "checkedListBoxOptions";
            this.checkedListBoxOptions.Size = new System.Drawing.Size(583, 130);
            for (int i = 1; i < Options.Length; i++)
                this.checkedListBoxOptions.Items.Add(EnumDescription.ReturnDescription(Options[i]));
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.Dock = DockStyle.Fill;
            this.cronReportConfig1.Name = "cronReportConfig1";
            // 
            // ArgsBrouillardConf
            // 
            this.Controls.Add(this.cronReportConfig1);
            this.Controls.Add(this.checkedListBoxOptions);
            this.Controls.Add(this.vCheckBoxFeuilleJournee);
            this.MinimumSize = new System.Drawing.Size(583, 640);
            this.Name = "ArgsBrouillardConf";
            this.Size = new System.Drawing.Size(583, 640);
            this.ResumeLayout(false);
        }
    }
}
