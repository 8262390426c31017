/*
 * Edits the arguments of a scheduled cumulative transfer-invoice job and stores the invoice
 * options and report output settings together as one XML string. SaveToString builds them from the
 * two child controls, LoadFromString sets both controls from the stored XML, and PostData only
 * passes the profile number to the output panel.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    public partial class ArgsFactureTraConf : UserControl, ICronConfControl
    {
        EditionsSpec.FactureTraCumulee.CronFactureTraArgs _data = null;

        
        public ArgsFactureTraConf()
        {
            InitializeComponent();
        }

        public void PostData(string NoProfil)
        {
            cronReportConfig1.PostData(NoProfil);
        }

        public string SaveToString()
        {
            // A new arguments object is built on each save, so _data matches the controls at save
            // time.
            _data = new EditionsSpec.FactureTraCumulee.CronFactureTraArgs();
            _data.FacturesOptions = factureTraCumuleeParamControl1.Options;
            _data.ReportOptions = cronReportConfig1.Value;

            // Unset output settings, or invoice options refused, save as an empty string instead of XML.
            if (_data.ReportOptions == null || _data.FacturesOptions == null) return "";

            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = EditionsSpec.FactureTraCumulee.CronFactureTraArgs.LoadFromXML(XML);
            // When LoadFromXML yields null, a default object is used so that both child controls
            // still receive values.
            if (_data == null) _data = new EditionsSpec.FactureTraCumulee.CronFactureTraArgs();

            factureTraCumuleeParamControl1.Options = _data.FacturesOptions;
            cronReportConfig1.Value = _data.ReportOptions;

        }


    }
}
