/*
 * Builds replication-service answers from raw wire lines and checks the codes, texts, data lines
 * and errors the client reads from them. WithService writes a configuration to a new temporary
 * directory on a free loopback port, then prepares the service farm and runs it on its own thread.
 * It waits for the port to accept, runs the test, stops the farm and deletes the directory. Logins
 * through RepStream and the utilities' online checks then meet a service with no licence.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetworkLayer.Comm;
using RepClient;
using RepClient.RepMessaging;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Answers of the replication service as the client reads them off the wire.</summary>
    public class RepClientTests
    {
        /// <summary>
        /// Each line becomes one packet, in order, all parsed with the same capabilities object,
        /// and the packets together form one message.
        /// </summary>
        private static RepMessage Answer(params string[] Lines)
        {
            TALDABEXCapabilities Caps = new TALDABEXCapabilities();
            TALDABEXPacket[] Packets = new TALDABEXPacket[Lines.Length];
            for (int i = 0; i < Lines.Length; i++)
                Packets[i] = TALDABEXPacket.BuildFromNetworkMsg(Caps, Lines[i]);
            return new RepMessage(Packets);
        }

        [Fact]
        public void ProfileListIsTheDataLinesBeforeTheFinalCode()
        {
            // The message's code and text come from the last line, =250. The two =200 lines stay
            // in order as its data, so index 1 holds bob's profile.
            RepMessage Msg = Answer("=200 - <RepProfil><CompleteName>anne</CompleteName></RepProfil>", "=200 - <RepProfil><CompleteName>bob</CompleteName></RepProfil>", "=250 - 2 profil(s)");

            Assert.Equal(RepProtocol.OK, Msg.AnswerCode);
            Assert.Equal(250, (int)Msg.AnswerCode);
            Assert.Equal("2 profil(s)", Msg.StrErr);
            Assert.Equal(2, Msg.StringDatas.Length);
            Assert.Equal("bob", TemplateObjet.SerializableXml<RepProfil>.LoadFromXML(Msg.StringDatas[1]).CompleteName);
        }

        [Fact]
        public void ServiceWithoutLicenceIsRefusedWithTheNotInstalledError()
        {
            RepMessage Msg = Answer("=506 - Le service n'est pas installé : aucune licence valide.");

            Assert.Equal(RepProtocol.NotInstalled, Msg.AnswerCode);
            logger.UEG_Exception Err = Assert.Throws<logger.UEG_Exception>(() => Msg.GetException());
            Assert.Equal(33554491, Err.UError.IdErr);
        }

        [Fact]
        public void BrokenDatabaseAndMaintenanceGiveTheErrorsTheLoginRetriesOn()
        {
            Assert.Equal(33554614, Assert.Throws<logger.UEG_Exception>(() => Answer("=515 - La base de données du service est inaccessible.").GetException()).UError.IdErr);

            // The maintenance answer carries text after its code. The client is expected to put
            // that text's second number, 40, in the exception's Progression data.
            logger.UEG_Exception Maintenance = Assert.Throws<logger.UEG_Exception>(() => Answer("=507 - 3,40").GetException());
            Assert.Equal(33554592, Maintenance.UError.IdErr);
            Assert.Equal(40, Maintenance.Data["Progression"]);
        }

        [Fact]
        public void RefusedLoginKeepsTheCodeAndTheServiceText()
        {
            RepMessage Msg = Answer("=530 - Nom d'utilisateur ou mot de passe incorrect");

            logger.UEG_Exception Err = Assert.Throws<logger.UEG_Exception>(() => Msg.GetException());
            Assert.Equal(33554494, Err.UError.IdErr);
            Assert.Equal("Nom d'utilisateur ou mot de passe incorrect", Msg.StrErr);
        }

        /// <summary>Starts the replication service from a repdconf.xml on 127.0.0.1 (no licence installed), runs Test with its port, stops it.</summary>
        internal static void WithService(Action<int> Test)
        {
            string Dir = Path.Combine(Path.GetTempPath(), "repd-client-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            // ListenPort is a short: a free port below 32768
            int Port = 0;
            // Probing starts at a random port from 20000 to 29999 and climbs by one until a
            // listener can start. The listener is stopped at once, so the port is known to be free
            // only at the moment of the probe.
            for (int Candidate = 20000 + new Random().Next(10000); Port == 0; Candidate++)
            {
                TcpListener Probe = new TcpListener(IPAddress.Loopback, Candidate);
                try { Probe.Start(); Port = Candidate; }
                catch (SocketException) { }
                finally { Probe.Stop(); }
            }

            RepConfigsCollection Conf = new RepConfigsCollection();
            // Index 0 relies on a new collection already holding one service entry. Its licence
            // path is the fresh directory, which holds no licence.
            Conf.RepServices[0].ListenAddress = "127.0.0.1";
            Conf.RepServices[0].ListenPort = (short)Port;
            Conf.RepServices[0].LicencePath = Dir + Path.DirectorySeparatorChar;
            Conf.RepServices[0].TmpPath = Path.Combine(Dir, "tmp");
            Conf.SaveToXmlFile(Path.Combine(Dir, "repdconf.xml"));

            RepDaemon.RepServicesFarm Farm = new RepDaemon.RepServicesFarm(Path.Combine(Dir, "repdconf.xml"), new logger.VLogger());
            Farm.Prepare();
            // Run goes on its own thread so that this thread can probe the port and later call
            // Stop.
            Thread Runner = new Thread(Farm.Run);
            Runner.Start();
            try
            {
                TALDABEXClient Probing = new TALDABEXClient();
                // The loop makes up to 50 attempts, 100 ms apart, about 5 seconds in all. If the
                // port never answers, the loop ends quietly and Test still runs.
                for (int i = 0; i < 50 && !Probing.IsConnected; i++)
                {
                    try { Probing.Open("127.0.0.1", Port); }
                    catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
                }
                Probing.Close();
                Test(Port);
            }
            finally
            {
                // Join waits at most 10 seconds for the runner to end before the directory and its
                // configuration are deleted.
                Farm.Stop();
                Runner.Join(10000);
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void OpeningTheServiceWithoutLicenceGivesTheNotInstalledError()
        {
            WithService(Port =>
            {
                RepStream Stream = new RepStream();
                logger.UEG_Exception Err = Assert.Throws<logger.UEG_Exception>(() => Stream.Open(null, "127.0.0.1", "admin", "admin", new OpenConfig(), Port));
                Assert.Equal(33554491, Err.UError.IdErr);
                Assert.False(Stream.IsConnected);
                Assert.Null(Stream.CurrentUser);
            });
        }

        /// <summary>
        /// A utility with an empty Run. It exists only to reach IsRepOnline and
        /// AssureRepIsNotOnline with a configuration whose ListenPort is the service's port.
        /// </summary>
        private class Utilitaire : TechUtils.Utilitaires.IUtilitaires
        {
            public Utilitaire(int Port)
            {
                Configuration = new RepConfig();
                Configuration.ListenPort = (short)Port;
            }

            public override void Run(TemplateObjet.ProgressTraitment Traitment)
            {
            }
        }

        [Fact]
        public void UtilitiesSeeTheRefusingServiceAsOnline()
        {
            // FreePort keeps the port after WithService has stopped the farm, so the last
            // assertion checks that the same port then reads offline.
            int FreePort = 0;
            WithService(Port =>
            {
                FreePort = Port;
                Utilitaire Util = new Utilitaire(Port);
                Assert.True(Util.IsRepOnline(null));
                // A service that refuses logins for lack of a licence still counts as online, so
                // this check throws.
                Assert.Throws<Exception>(() => Util.AssureRepIsNotOnline(null));
            });
            Assert.False(new Utilitaire(FreePort).IsRepOnline(null));
        }
    }
}
