using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using sydaZo.Importation;
using TemplateObjet;

namespace iCatalog.PluginsTacheCron
{
    /// <summary>
    /// Réglages de la tâche « Importation des commandes Internet » (056 ImportSOAPInternetSite) : la
    /// boîte POP3 où le site dépose ses messages SOAP (serveur, port, identifiant, mot de passe).
    /// </summary>
    public class ArgsImportSOAPInternetSiteConf : VUserControl, ICronConfControl
    {
        private VNWURL _URL = new VNWURL();
        private VTextBox vTextBoxHost;
        private VTextBox vTextBoxPort;
        private VTextBox vTextBoxUser;
        private VTextBox vTextBoxPassword;

        public ArgsImportSOAPInternetSiteConf()
        {
            vTextBoxHost = CronDesigner.CronTabConfControls.ArgsExportPhotosConf.AddLine(this, "Serveur POP3 :", 3);
            vTextBoxPort = CronDesigner.CronTabConfControls.ArgsExportPhotosConf.AddLine(this, "Port :", 30);
            vTextBoxUser = CronDesigner.CronTabConfControls.ArgsExportPhotosConf.AddLine(this, "Identifiant :", 57);
            vTextBoxPassword = CronDesigner.CronTabConfControls.ArgsExportPhotosConf.AddLine(this, "Mot de passe :", 84);
            vTextBoxPassword.UseSystemPasswordChar = true;
            Size = new System.Drawing.Size(392, 117);
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            ushort Port;
            if (vTextBoxHost.Text.Trim() == "" || !ushort.TryParse(vTextBoxPort.Text.Trim(), out Port))
            {
                MessageBox.Show(LoadPack.Translate("Veuillez indiquer le serveur POP3 et son port."), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
            ImportSOAPInternetSiteCronArgs Data = new ImportSOAPInternetSiteCronArgs();
            Data.ServerURL = _URL;
            Data.ServerURL.Host = vTextBoxHost.Text.Trim();
            Data.ServerURL.Port = Port;
            Data.ServerURL.User = vTextBoxUser.Text;
            Data.ServerURL.Password = vTextBoxPassword.Text;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            ImportSOAPInternetSiteCronArgs Data = SerializableXml<ImportSOAPInternetSiteCronArgs>.LoadFromXML(XML);
            if (Data == null) Data = new ImportSOAPInternetSiteCronArgs();
            _URL = Data.ServerURL;
            vTextBoxHost.Text = _URL.Host;
            vTextBoxPort.Text = _URL.Port.ToString();
            vTextBoxUser.Text = _URL.User;
            vTextBoxPassword.Text = _URL.Password;
        }
    }
}
