/*
 * Edits the arguments of a scheduled client-balance report and stores them as one XML string
 * holding the balance options and the output settings. LoadFromString pushes stored values into
 * both child controls and SaveToString reads them back, while PostData only passes the profile
 * number to the output panel.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
	public partial class ArgsBalanceClientsConf : MelnoBex.VUserControl, ICronConfControl
	{
		EditionsSpec.BalanceClients.BalanceClientsCronArgs _data = null;

		public ArgsBalanceClientsConf()
		{
			InitializeComponent();
		}

        public void PostData(string NoProfil)
        {
            cronReportConfig1.PostData(NoProfil);
        }

		public string SaveToString()
		{
			_data = new EditionsSpec.BalanceClients.BalanceClientsCronArgs();
			_data.BalanceOptions = balanceClientsArgsDesigner1.Args;
            _data.ReportOptions = cronReportConfig1.Value;

            // Without output settings nothing is serialized, and the caller gets an empty string.
            if (_data.ReportOptions == null) return "";
                
			return _data.ToXml();
		}

		public void LoadFromString(string XML)
		{
			_data = EditionsSpec.BalanceClients.BalanceClientsCronArgs.LoadFromXML(XML);
            if (_data == null) _data = new EditionsSpec.BalanceClients.BalanceClientsCronArgs();

			balanceClientsArgsDesigner1.Args = _data.BalanceOptions;
            cronReportConfig1.Value = _data.ReportOptions;

			// Populate is called only after Args has been replaced by the loaded options.
			balanceClientsArgsDesigner1.Populate();
		}
    }
}
