using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetworkLayer.Comm;
using RepClient;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The replication service started from its repdconf.xml, as MisaTia starts it (alone: its
    /// announcer answers on the shared UDP ports 1000-1099).</summary>
    [Collection("Fenêtres")]
    public class RepDaemonTests
    {
        internal static TALDABEXPacket Ask(TALDABEXClient Client, string Query)
        {
            Client.SendMsg(TALDABEXPacket.BuildQuery(Query));
            TALDABEXPacket Answer;
            do
                Answer = Client.WaitNewMsg(5000);
            while (Answer.iResponse == 200);
            return Answer;
        }

        /// <summary>A folder holding a repdconf.xml for one service on a free local port, without a licence.</summary>
        internal static string WriteConf(out int Port)
        {
            string Dir = Path.Combine(Path.GetTempPath(), "repd-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            // ListenPort is a short: a free port below 32768
            Port = 0;
            for (int Candidate = 20000 + new System.Random().Next(10000); Port == 0; Candidate++)
            {
                TcpListener Probe = new TcpListener(IPAddress.Loopback, Candidate);
                try { Probe.Start(); Port = Candidate; }
                catch (SocketException) { }
                finally { Probe.Stop(); }
            }

            RepConfigsCollection Conf = new RepConfigsCollection();
            Conf.RepServices[0].ListenAddress = "127.0.0.1";
            Conf.RepServices[0].ListenPort = (short)Port;
            Conf.RepServices[0].LicencePath = Dir + Path.DirectorySeparatorChar;
            Conf.RepServices[0].TmpPath = Path.Combine(Dir, "tmp");
            Conf.SaveToXmlFile(Path.Combine(Dir, "repdconf.xml"));
            return Dir;
        }

        /// <summary>Starts the farm of a repdconf.xml of its own on a free port of 127.0.0.1 (no licence).</summary>
        private static RepDaemon.RepServicesFarm StartFarm(out int Port, out string Dir, out Thread Runner)
        {
            Dir = WriteConf(out Port);
            RepDaemon.RepServicesFarm Farm = new RepDaemon.RepServicesFarm(Path.Combine(Dir, "repdconf.xml"), new logger.VLogger());
            Farm.Prepare();
            Runner = new Thread(Farm.Run);
            Runner.Start();
            return Farm;
        }

        [Fact]
        public void TheLoginWindowsAnnouncerFindsTheServiceTheFarmStarted()
        {
            int Port;
            string Dir;
            Thread Runner;
            RepDaemon.RepServicesFarm Farm = StartFarm(out Port, out Dir, out Runner);
            NewAnnouncer Terminal = new NewAnnouncer(new logger.VLogger());
            try
            {
                ManualResetEvent Found = new ManualResetEvent(false);
                Terminal.ServiceDiscovered += delegate (NewAnnouncer Source, Announce Service)
                {
                    if (Service.Port == Port && Service.ServiceIPs == "127.0.0.1")
                        Found.Set();
                };
                // The login window opens once the service is up (the farm announces it when it listens)
                TALDABEXClient Probing = new TALDABEXClient();
                for (int i = 0; i < 50 && !Probing.IsConnected; i++)
                {
                    try { Probing.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }
                Probing.Close();
                Thread.Sleep(300);

                Terminal.Start();
                Terminal.Call();
                Assert.True(Found.WaitOne(5000));
            }
            finally
            {
                Terminal.Stop();
                Farm.Stop();
                Runner.Join(10000);
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void WithoutLicenceEveryCommandButServerinfosAndPingIsRefused()
        {
            int Port;
            string Dir;
            Thread Runner;
            RepDaemon.RepServicesFarm Farm = StartFarm(out Port, out Dir, out Runner);
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                for (int i = 0; i < 50 && !Client.IsConnected; i++)
                {
                    try { Client.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }

                Assert.Equal(506, Ask(Client, "hello 1").iResponse);
                Assert.Equal(506, Ask(Client, "profiles").iResponse);
                Assert.Equal(506, Ask(Client, "login admin x").iResponse);
                // A scheduled task launched on demand (011 "Run" button) is refused the same way
                Assert.Equal(506, Ask(Client, "LAUNCHCRON 1").iResponse);
                // And every command of a logged in terminal (writes, transactions, bar code updates,
                // files, queries, notices, attachments, restore, queued work), or of upgradedb
                foreach (string Command in new[] { "WRITEBASE <RepJob />", "TRANSACTION", "COMMIT transct-1", "ROLLBACK transct-1",
                    "TRAITMENT MAJRECBAR 1 OFF", "FILE CREATE 10", "LIVEQUERY <LiveQuery />", "querycache entplan, detplan",
                    "CTRLREP GETREPSSTATUS", "INTERCEPT ON IPSNOTICE", "CTRLCOPY PJ COPY 1 1", "restore restore-x", "localresync check",
                    "queuework RepGestionBase.Utilitaire.RepEMail <RepEMail />" })
                    Assert.Equal(506, Ask(Client, Command).iResponse);
                Assert.Equal(250, Ask(Client, "ping").iResponse);
            }
            finally
            {
                Client.Close();
                Farm.Stop();
                Runner.Join(10000);
                Directory.Delete(Dir, true);
            }
            Assert.False(Runner.IsAlive);
        }
    }
}
