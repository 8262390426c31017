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
    }
}
