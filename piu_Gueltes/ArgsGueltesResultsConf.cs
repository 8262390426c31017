using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using piu_Gueltes;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace Gueltes
{
    /// <summary>
    /// Réglages de la tâche « Résultats des plans d'intéressements » (054 CronTaskGueltesResults) :
    /// résultats détaillés, une page par entité, bénéficiaire, et la sortie des éditions, dont les
    /// filtres choisissent les plans.
    /// </summary>
    public class ArgsGueltesResultsConf : VUserControl, ICronConfControl
    {
        private VCheckBox vCheckBoxDetailed;
        private VCheckBox vCheckBoxUnePageParEntite;
        private VComboBox vComboBoxBeneficiaire;
        private CronDesigner.LocalControls.CronReportConfig cronReportConfig1;

        private static readonly BeneficiaireGueltes[] Beneficiaires = (BeneficiaireGueltes[])Enum.GetValues(typeof(BeneficiaireGueltes));

        public ArgsGueltesResultsConf()
        {
            VPanel vPanelOptions = new VPanel();
            vPanelOptions.Dock = DockStyle.Top;
            vPanelOptions.Height = 80;
            vCheckBoxDetailed = new VCheckBox();
            vCheckBoxDetailed.Text = LoadPack.Translate("Résultats détaillés");
            vCheckBoxDetailed.SetBounds(8, 3, 300, 20);
            vCheckBoxUnePageParEntite = new VCheckBox();
            vCheckBoxUnePageParEntite.Text = LoadPack.Translate("Une page par bénéficiaire");
            vCheckBoxUnePageParEntite.SetBounds(8, 27, 300, 20);
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate("Bénéficiaire :");
            Label.SetBounds(8, 54, 90, 20);
            vComboBoxBeneficiaire = new VComboBox();
            vComboBoxBeneficiaire.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxBeneficiaire.SetBounds(100, 51, 300, 21);
            foreach (BeneficiaireGueltes Beneficiaire in Beneficiaires)
                vComboBoxBeneficiaire.Items.Add(EnumDescription.ReturnDescription(Beneficiaire));
            vPanelOptions.Controls.AddRange(new Control[] { vCheckBoxDetailed, vCheckBoxUnePageParEntite, Label, vComboBoxBeneficiaire });

            cronReportConfig1 = new CronDesigner.LocalControls.CronReportConfig();
            cronReportConfig1.Dock = DockStyle.Fill;
            cronReportConfig1.ReportFilterActived = true;
            // Les filtres proposés sont ceux des plans, comme la tâche les applique
            cronReportConfig1.ChangeFilterQuery("SELECT no_planguelte FROM planguelte");
            Controls.Add(cronReportConfig1);
            Controls.Add(vPanelOptions);
            MinimumSize = new System.Drawing.Size(486, 640);
            Size = MinimumSize;
        }

        public void PostData(string NoProfil)
        {
            cronReportConfig1.PostData(NoProfil);
        }

        public string SaveToString()
        {
            CronArgsGueltes Data = new CronArgsGueltes();
            Data.GueltesOptions.Detailed = vCheckBoxDetailed.Checked;
            Data.GueltesOptions.UnePageParEntite = vCheckBoxUnePageParEntite.Checked;
            Data.GueltesOptions.Beneficiaire = Beneficiaires[Math.Max(0, vComboBoxBeneficiaire.SelectedIndex)];
            Data.ReportOptions = cronReportConfig1.Value;
            if (Data.ReportOptions == null) return "";
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            CronArgsGueltes Data = SerializableXml<CronArgsGueltes>.LoadFromXML(XML);
            if (Data == null) Data = new CronArgsGueltes();
            vCheckBoxDetailed.Checked = Data.GueltesOptions.Detailed;
            vCheckBoxUnePageParEntite.Checked = Data.GueltesOptions.UnePageParEntite;
            vComboBoxBeneficiaire.SelectedIndex = Array.IndexOf(Beneficiaires, Data.GueltesOptions.Beneficiaire);
            cronReportConfig1.Value = Data.ReportOptions;
        }
    }
}
