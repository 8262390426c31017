using System;
using System.Collections.Generic;

using NetworkLayer.Comm;

using RepClient;

using WebServiceCore.TelsaVanconnection;

namespace WebServiceCore
{
    /// <summary>
    /// Service web concret : l'interface web (web-ui et pages wa*) liée par RepStream au service de
    /// réplication de référence de sa configuration (RepServiceAddress).
    /// </summary>
    public class WebServiceHost : web_ui.WebServiceUI
    {
        private readonly RepConfig[] _LocalServices;

        /// <param name="configPath">Fichier de configuration du service web ("" : /etc/Rensaren/webserviceconf.xml)</param>
        /// <param name="localServices">Configuration des services de réplication de cette machine (adresse de leur base)</param>
        public WebServiceHost(string configPath, bool Embedded, RepConfig[] localServices) : base(configPath, Embedded)
        {
            _LocalServices = localServices;
        }

        protected override RepServiceConnector OnNewRepServiceConnector()
        {
            return new RepStreamConnector(this, _LocalServices);
        }

        /// <summary>
        /// Hors de l'application cliente (MisaTia, argument webservice[=fichier]) : le service web
        /// démarre quand le premier service de la ferme est en ligne, et s'arrête avec lui. Ses
        /// erreurs (dont le refus d'un service sans licence) vont au journal.
        /// </summary>
        public static void StartWith(global::RepDaemon.RepServicesFarm farm, string configPath)
        {
            List<RepConfig> configs = new List<RepConfig>();
            global::RepDaemon.RepDaemon first = null;
            foreach (global::RepDaemon.RepDaemon daemon in farm)
            {
                configs.Add(daemon.Config);
                if (first == null)
                    first = daemon;
            }
            if (first == null)
                return;

            WebServiceHost service = null;
            first.DaemonStarted += delegate (TALDABEXDaemon daemon)
            {
                try
                {
                    service = new WebServiceHost(configPath, false, configs.ToArray());
                    service.Start();
                }
                catch (Exception ex)
                {
                    logger.RensarenLogs.logs.AddError(ex);
                }
            };
            first.DaemonStopped += delegate (TALDABEXDaemon daemon)
            {
                if (service != null)
                    service.Stop();
            };
        }
    }
}
