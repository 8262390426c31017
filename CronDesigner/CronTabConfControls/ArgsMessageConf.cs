/*
 * Edits a scheduled message and stores it as XML: the text, plus a flag telling whether it is sent
 * to the whole system. PostData is empty.
 */
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    public partial class ArgsMessageConf : MelnoBex.VUserControl, ICronConfControl
    {
        CronArgsMessage _data = null;


        public ArgsMessageConf()
        {
            InitializeComponent();
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            _data = new CronArgsMessage();
            _data.Message = vTextBox1.Text;
            _data.SendToAllNetwork = vCheckBox1.Checked;

            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = CronArgsMessage.LoadFromXML(XML);
            if (_data == null) _data = new CronArgsMessage();

            vCheckBox1.Checked = _data.SendToAllNetwork;
            // Splitting on '\n' and assigning Lines lets the multiline box show each stored line
            // on its own row.
            vTextBox1.Lines = _data.Message.Split('\n');
        }
    }
}
