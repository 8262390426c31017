using System.Net;
using System.Net.Sockets;
using NetworkLayer.Comm;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The TALDABEX service as a client meets it: a slot per connection, answers to commands.</summary>
    public class NetworkLayerTests
    {
        private static short FreePort()
        {
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            return (short)Port;
        }

        private static TALDABEXDaemon StartDaemon(short Port)
        {
            TALDABEXDaemon Daemon = new TALDABEXDaemon(new logger.VLogger(), new IVNWQuery[0]);
            Daemon.DaemonStarting += delegate (TALDABEXDaemon d, ref bool Cancel, out IPAddress[] Ips, out short ListenPort)
            {
                Ips = new IPAddress[] { IPAddress.Loopback };
                ListenPort = Port;
            };
            return Daemon;
        }

        [Fact]
        public void UnknownCommandIsAnsweredAndTheLinkStaysOpen()
        {
            short Port = FreePort();
            TALDABEXDaemon Daemon = StartDaemon(Port);
            bool Stopped = false;
            Daemon.DaemonStopped += delegate (TALDABEXDaemon d) { Stopped = true; };
            Daemon.Start();
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                Client.Open("127.0.0.1", (ushort)Port);
                Client.SendMsg(TALDABEXPacket.BuildQuery("frobnicate", "1"));
                TALDABEXPacket Answer = Client.WaitNewMsg(5000);
                Assert.Equal(TALDABEXTypePacket.Response, Answer.Type);
                Assert.Equal(TALDABEXDaemon.CodeUnknowedCmd, Answer.iResponse);

                Client.SendMsg(TALDABEXPacket.BuildQuery("frobnicate", "2"));
                Assert.Equal(TALDABEXDaemon.CodeUnknowedCmd, Client.WaitNewMsg(5000).iResponse);
            }
            finally
            {
                Client.Close();
                Daemon.Stop();
            }
            Assert.True(Stopped);
            Assert.Null(Daemon.GetListener(1));
        }
    
        [Fact]
        public void TooManyBadMessagesCloseTheLink()
        {
            short Port = FreePort();
            TALDABEXDaemon Daemon = StartDaemon(Port);
            Daemon.MaxBadMessageNb = 2;
            Daemon.Start();
            TALDABEXClient Client = new TALDABEXClient();
            try
            {
                Client.Open("127.0.0.1", (ushort)Port);
                for (int i = 0; i < 2; i++)
                {
                    Client.SendMsg(TALDABEXPacket.BuildQuery("frobnicate"));
                    Assert.Equal(TALDABEXDaemon.CodeUnknowedCmd, Client.WaitNewMsg(5000).iResponse);
                }
                Client.SendMsg(TALDABEXPacket.BuildQuery("frobnicate"));
                Assert.Equal(TALDABEXDaemon.CodeTooBadMsgNumber, Client.WaitNewMsg(5000).iResponse);
                Assert.Throws<System.IO.IOException>(() => Client.WaitNewMsg(5000));
            }
            finally
            {
                Client.Close();
                Daemon.Stop();
            }
        }
    }
}
