using System.IO;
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
        [Fact]
        public void TheServiceStartsTheFarmOfItsConfigurationAndAnswersServerinfos()
        {
            int Port;
            string Dir = RepDaemonTests.WriteConf(out Port);
            string SavedConfPath = RepDaemon.RepDaemon._ConfPath;
            RepDaemon.RepDaemon._ConfPath = Dir + Path.DirectorySeparatorChar;
            RensarenRepService.MyService Service = new RensarenRepService.MyService();
            MethodInfo OnStart = typeof(RensarenRepService.MyService).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo OnStop = typeof(RensarenRepService.MyService).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                OnStart.Invoke(Service, new object[] { new string[0] });
                for (int i = 0; i < 300 && !Client.IsConnected; i++)
                {
                    try { Client.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }
                Assert.Equal(250, RepDaemonTests.Ask(Client, "serverinfos").iResponse);
                Assert.Equal(506, RepDaemonTests.Ask(Client, "hello 1").iResponse);
            }
            finally
            {
                Client.Close();
                OnStop.Invoke(Service, null);
                RepDaemon.RepDaemon._ConfPath = SavedConfPath;
            }
        }

        [Fact]
        public void AStopOfTheServiceStopsItsFarmOnce()
        {
            int Port;
            string Dir = RepDaemonTests.WriteConf(out Port);
            string SavedConfPath = RepDaemon.RepDaemon._ConfPath;
            RepDaemon.RepDaemon._ConfPath = Dir + Path.DirectorySeparatorChar;
            RensarenRepService.MyService Service = new RensarenRepService.MyService();
            MethodInfo OnStart = typeof(RensarenRepService.MyService).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo OnStop = typeof(RensarenRepService.MyService).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);
            // The notices of the service's farm: each stop of the farm writes « Arrêt du service demandé par le système. »
            int Arrets = 0, Arretes = 0;
            logger.LogMsgEventHandler Compte = Entry =>
            {
                if (Entry.PertinentException.Message == "Arrêt du service demandé par le système.") Interlocked.Increment(ref Arrets);
                if (Entry.PertinentException.Message == "Service arrêté") Interlocked.Increment(ref Arretes);
            };
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                OnStart.Invoke(Service, new object[] { new string[0] });
                for (int i = 0; i < 300 && !Client.IsConnected; i++)
                {
                    try { Client.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }
                Client.Close();
                logger.RensarenLogs.logs.NewLogNotice += Compte;

                // The system stops the service: its daemon stops and raises DaemonStopped
                OnStop.Invoke(Service, null);
                for (int i = 0; i < 100 && Arretes == 0; i++)
                    Thread.Sleep(100);
                for (int i = 0; i < 20 && Arrets < 2; i++)
                    Thread.Sleep(100);

                Assert.Equal(1, Arretes);
                Assert.Equal(1, Arrets);
            }
            finally
            {
                logger.RensarenLogs.logs.NewLogNotice -= Compte;
                RepDaemon.RepDaemon._ConfPath = SavedConfPath;
            }
        }
    }
}
