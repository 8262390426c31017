using System;
using System.ServiceProcess;

namespace upgrade_db
{
    /// <summary>
    /// Arrêt et démarrage des services Windows (PostgreSQL, service de réplication) pendant la migration.
    /// </summary>
    public static class ServiceUtils
    {
        private static readonly TimeSpan Attente = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Démarre le service s'il ne tourne pas et attend qu'il soit démarré.
        /// </summary>
        public static void StartService(string ServiceName)
        {
            using (ServiceController service = new ServiceController(ServiceName))
            {
                if (service.Status != ServiceControllerStatus.Running)
                {
                    if (service.Status != ServiceControllerStatus.StartPending)
                        service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, Attente);
                }
            }
        }

        /// <summary>
        /// Arrête le service s'il tourne et attend qu'il soit arrêté.
        /// </summary>
        public static void StopService(string ServiceName)
        {
            using (ServiceController service = new ServiceController(ServiceName))
            {
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    if (service.Status != ServiceControllerStatus.StopPending)
                        service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, Attente);
                }
            }
        }

        /// <summary>
        /// Attend que le service s'arrête de lui-même.
        /// </summary>
        public static void WaitStop(string ServiceName)
        {
            using (ServiceController service = new ServiceController(ServiceName))
                service.WaitForStatus(ServiceControllerStatus.Stopped, Attente);
        }
    }
}
