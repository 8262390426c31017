using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using logger;
using LoadResources;
using NetworkLayer.Comm;
using RepClient;
using TemplateObjet;

namespace RepDaemon
{
    /// <summary>
    /// Ferme de services de réplication : un RepDaemon par entrée du fichier de configuration
    /// (repdconf.xml). Run démarre les services et attend qu'ils soient tous arrêtés.
    /// </summary>
    public class RepServicesFarm : IEnumerable<RepDaemon>
    {
        private readonly string _ConfFile;
        private readonly VLogger _Logs;
        private readonly List<RepDaemon> _Daemons = new List<RepDaemon>();
        private readonly ManualResetEvent _AllStopped = new ManualResetEvent(true);
        private int _NbRunning = 0;
        private NewAnnouncer _Announcer = null;

        public RepServicesFarm(string ConfFile, VLogger Logs)
        {
            _ConfFile = ConfFile;
            _Logs = Logs;
        }

        /// <summary>
        /// Lit la configuration et prépare un service par entrée
        /// </summary>
        public void Prepare()
        {
            RepConfigsCollection Collection = SerializableXml<RepConfigsCollection>.LoadFromXmlFileWithError(_ConfFile);
            if (Collection == null || Collection.RepServices == null || Collection.RepServices.Length == 0)
                throw new Exception(LoadPack.StringFormat("Aucun service de réplication n'est configuré dans {0}", _ConfFile));

            lock (_Daemons)
            {
                _Daemons.Clear();
                foreach (RepConfig Config in Collection.RepServices)
                {
                    RepDaemon Daemon = new RepDaemon(_Logs, Collection, Config, _ConfFile);
                    Daemon.DaemonStopped += Daemon_DaemonStopped;
                    _Daemons.Add(Daemon);
                }
            }

            foreach (RepDaemon Daemon in this)
                Daemon.Prepare();
        }

        /// <summary>
        /// Démarre tous les services puis attend leur arrêt
        /// </summary>
        public void Run()
        {
            RepDaemon[] Daemons;
            lock (_Daemons)
                Daemons = _Daemons.ToArray();

            // Chaque service démarré s'annonce sur le réseau (UDP, ports 1000 à 1099) : la fenêtre
            // de connexion des postes le trouve sans que l'on tape son adresse
            NewAnnouncer Announcer = new NewAnnouncer(_Logs);
            bool Announced = false;
            foreach (RepDaemon Daemon in Daemons)
            {
                Daemon.Start();
                if (Daemon.Online && Interlocked.Increment(ref _NbRunning) == 1)
                    _AllStopped.Reset();
                if (Daemon.Online)
                {
                    Announcer.AddService(Daemon.Licence, Daemon.Config);
                    Announced = true;
                }
            }
            if (Announced)
            {
                try
                {
                    Announcer.Start();
                    _Announcer = Announcer;
                }
                catch (Exception Err)
                {
                    _Logs.AddWarning(Err);
                }
            }

            _AllStopped.WaitOne();
        }

        /// <summary>
        /// Arrête tous les services ; Run rend alors la main
        /// </summary>
        public void Stop()
        {
            NewAnnouncer Announcer = _Announcer;
            _Announcer = null;
            if (Announcer != null)
                Announcer.Stop();
            foreach (RepDaemon Daemon in this)
            {
                try
                {
                    Daemon.Stop();
                }
                catch (Exception Err)
                {
                    Daemon.AddLogError(Err);
                }
            }
        }

        private void Daemon_DaemonStopped(TALDABEXDaemon Daemon)
        {
            if (Interlocked.Decrement(ref _NbRunning) <= 0)
                _AllStopped.Set();
        }

        public IEnumerator<RepDaemon> GetEnumerator()
        {
            lock (_Daemons)
                return new List<RepDaemon>(_Daemons).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
