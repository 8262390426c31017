using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NetworkLayer.Comm;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>063: the replication service, created and started as mono-service does it (alone: its
    /// farm announces on the shared UDP ports).</summary>
    [Collection("Fenêtres")]
    public class RensarenRepServiceTests
    {
        /// <summary>The service of a configuration of its own, started by OnStart as mono-service starts it, once it answers on its
        /// port: Test gets its link and its stop (OnStop, once; done after Test if Test did not)</summary>
        private static void Demarre(Action<TALDABEXClient, Action> Test)
        {
            int Port;
            string Dir = RepDaemonTests.WriteConf(out Port);
            string SavedConfPath = RepDaemon.RepDaemon._ConfPath;
            RepDaemon.RepDaemon._ConfPath = Dir + Path.DirectorySeparatorChar;
            RensarenRepService.MyService Service = new RensarenRepService.MyService();
            MethodInfo OnStart = typeof(RensarenRepService.MyService).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo OnStop = typeof(RensarenRepService.MyService).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);
            bool Arrete = false;
            Action Arreter = () => { if (!Arrete) { Arrete = true; OnStop.Invoke(Service, null); } };
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                OnStart.Invoke(Service, new object[] { new string[0] });
                for (int i = 0; i < 300 && !Client.IsConnected; i++)
                {
                    try { Client.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }
                Test(Client, Arreter);
            }
            finally
            {
                Client.Close();
                Arreter();
                RepDaemon.RepDaemon._ConfPath = SavedConfPath;
            }
        }

        [Fact]
        public void TheServiceStartsTheFarmOfItsConfigurationAndAnswersServerinfos()
        {
            Demarre((Client, Arreter) =>
            {
                Assert.Equal(250, RepDaemonTests.Ask(Client, "serverinfos").iResponse);
                Assert.Equal(506, RepDaemonTests.Ask(Client, "hello 1").iResponse);
            });
        }

        [Fact]
        public void AStopOfTheServiceBeforeItsFarmRunsLeavesTheFarmStopped()
        {
            int Port;
            string Dir = RepDaemonTests.WriteConf(out Port);
            string SavedConfPath = RepDaemon.RepDaemon._ConfPath;
            RepDaemon.RepDaemon._ConfPath = Dir + Path.DirectorySeparatorChar;
            RensarenRepService.MyService Service = new RensarenRepService.MyService();
            MethodInfo OnStop = typeof(RensarenRepService.MyService).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);
            RepDaemon.RepServicesFarm Farm = (RepDaemon.RepServicesFarm)typeof(RensarenRepService.MyService).GetField("_ServicesFarm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Service);
            try
            {
                // The system stops the service as soon as it has started, while its farm waits to be prepared
                typeof(RensarenRepService.MyService).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Service, new object[] { new string[0] });
                OnStop.Invoke(Service, null);
                for (int i = 0; i < 300 && !Farm.Any(); i++)
                    Thread.Sleep(100);
                Assert.True(Farm.Any(), "prepared");
                Thread.Sleep(3000);
                Assert.False(Farm.Single().Online);
            }
            finally
            {
                foreach (RepDaemon.RepDaemon Daemon in Farm)
                    Daemon.Stop();
                RepDaemon.RepDaemon._ConfPath = SavedConfPath;
            }
        }

        [Fact]
        public void AStopOfTheServiceStopsItsFarmOnce()
        {
            // The notices of the service's farm: each stop of the farm writes « Arrêt du service demandé par le système. »
            int Arrets = 0, Arretes = 0;
            logger.LogMsgEventHandler Compte = Entry =>
            {
                if (Entry.PertinentException.Message == "Arrêt du service demandé par le système.") Interlocked.Increment(ref Arrets);
                if (Entry.PertinentException.Message == "Service arrêté") Interlocked.Increment(ref Arretes);
            };
            Demarre((Client, Arreter) =>
            {
                Client.Close();
                logger.RensarenLogs.logs.NewLogNotice += Compte;
                try
                {
                    // The system stops the service: its daemon stops and raises DaemonStopped
                    Arreter();
                    for (int i = 0; i < 100 && Arretes == 0; i++)
                        Thread.Sleep(100);
                    for (int i = 0; i < 20 && Arrets < 2; i++)
                        Thread.Sleep(100);

                    Assert.Equal(1, Arretes);
                    Assert.Equal(1, Arrets);
                }
                finally { logger.RensarenLogs.logs.NewLogNotice -= Compte; }
            });
        }
    }
}
