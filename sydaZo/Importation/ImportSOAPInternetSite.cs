/*
 * Imports Internet site SOAP messages as a scheduled task. The server to read from comes from the
 * task's XML arguments. Each message is passed, along with its SQL connection, the user rights,
 * the daemon licence and the environment, to the SOAP plugin registered as "soap-internet".
 */
using System;
using DalvaFen;
using NetworkLayer.Utilitaires;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;

using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Replication;
using RepMetier;
using PlugIns;
using LoadResources;
using IOLicence;

namespace sydaZo.Importation
{
    public class ImportSOAPInternetSite : CronTacheImportSOAP<ImportSOAPInternetSiteCronArgs>
    {
        protected override VNWURL GetImportConfiguration()
        {
            return _Configuration.ServerURL;
        }

        protected override void ProcessSOAP(TemplateObjet.ProgressTraitment ProcessTraitment, SOAPEnvironment SOAP_Env)
        {
            // "soap-internet" is the entry name PluginImport gives to SOAPInternetSite. If no
            // plugin has that name, the task throws NotSupportedException instead of skipping the
            // message.
            PluginSOAP _PSOAP = PluginManager.DefaultManager.SearchSOAPByEntryName("soap-internet");
            if (_PSOAP == null) throw new NotSupportedException(LoadResources.LoadPack.Translate("Le plugin iCatalog n'a pas été trouvé !"));
            _PSOAP.Launch(new PluginSOAP.PluginSOAPEnvironment(ProcessTraitment, SOAP_Env.SqlConnection, SOAP_Env.SOAPMessage, Environment.UserRights, Environment.Daemon.Licence, Environment));
        }
    }

    public class ImportSOAPInternetSiteCronArgs : SerializableXml<ImportSOAPInternetSiteCronArgs>
    {
        /// <summary>
        /// The default when nothing else is configured is localhost, port 110, protocol pop3.
        /// GetImportConfiguration returns this value.
        /// </summary>
        public VNWURL ServerURL = new VNWURL("localhost", 110) { Protocol = "pop3" };
    }
}
