/*
 * Edits a scheduled database backup sent to a local path or an FTP address under a file name
 * pattern. Both targets are kept in one URL object, and its protocol tells them apart.
 */
using System.Windows.Forms;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    public partial class ArgsSaveBDDConf : MelnoBex.VUserControl, ICronConfControl
    {
        CronArgsSaveBDD _data = null;


        public ArgsSaveBDDConf()
        {
            InitializeComponent();

            // Only file and FTP are offered, with FTP and the "database-{j}" name as defaults.
            sendWorkControl1.ConsiderOnly(SendWorkMethods.File | SendWorkMethods.FTP);
            sendWorkControl1.SelectedMethod = SendWorkMethods.FTP;
            sendWorkControl1.Filename = "database-{j}";
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // Input rejected by the control gives an empty string rather than XML.
            if (!sendWorkControl1.CheckData()) return "";

            _data = new CronArgsSaveBDD();

            switch (sendWorkControl1.SelectedMethod)
            {
                case SendWorkMethods.File:
                    // A local target is stored under the "file" protocol.
                    _data.FTP_URL.Protocol = "file";
                    _data.FTP_URL.Path = sendWorkControl1.FilePath;
                    break;

                case SendWorkMethods.FTP:
                    _data.FTP_URL = sendWorkControl1.URLAddress;
                    break;
            }

            _data.Name = sendWorkControl1.Filename;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = CronArgsSaveBDD.LoadFromXML(XML);
            if (_data == null) _data = new CronArgsSaveBDD();

            // Only "ftp" and "pftp" select FTP, and any other protocol falls back to the file
            // method with the stored path.
            switch (_data.FTP_URL.Protocol)
            {
                case "ftp": case "pftp":
                    sendWorkControl1.SelectedMethod = SendWorkMethods.FTP;
                    break;

                default:
                    sendWorkControl1.SelectedMethod = SendWorkMethods.File;
                    sendWorkControl1.FilePath = _data.FTP_URL.Path;
                    break;
            }

            // The URL is set in both cases, and an empty stored name keeps the default.
            sendWorkControl1.URLAddress = _data.FTP_URL;
            if (_data.Name!="")
                sendWorkControl1.Filename = _data.Name;
        }
        

    }
}
