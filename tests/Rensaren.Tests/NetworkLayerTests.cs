/*
 * Tests the TALDABEX daemon and client over loopback, and the POP3 mail client against a scripted
 * server thread. FreePort and StartDaemon give each daemon its own loopback port through the
 * DaemonStarting event. The daemon tests send unknown commands and read the response codes. The
 * POP3 test checks the decoded mail and the exact commands the client sent.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires.MailClients;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The TALDABEX service as a client meets it: a slot per connection, answers to commands.</summary>
    public class NetworkLayerTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick a free port. The probe is stopped so the daemon
        /// can bind it.
        /// </summary>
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
            // The handler supplies the listen addresses and port through its out parameters,
            // leaving Cancel as it is so the start goes ahead.
            Daemon.DaemonStarting += delegate (TALDABEXDaemon d, ref bool Cancel, out IPAddress[] Ips, out short ListenPort)
            {
                Ips = new IPAddress[] { IPAddress.Loopback };
                ListenPort = Port;
            };
            return Daemon;
        }

        /// <summary>
        /// An unknown command gets a Response packet carrying CodeUnknowedCmd. A second query on
        /// the same link gets the same answer, showing the link survived the first.
        /// </summary>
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
            // Stop raises DaemonStopped, and afterwards GetListener(1) returns null, so no
            // connection slot is kept.
            Assert.True(Stopped);
            Assert.Null(Daemon.GetListener(1));
        }
    
        [Fact]
        public void TooManyBadMessagesCloseTheLink()
        {
            short Port = FreePort();
            TALDABEXDaemon Daemon = StartDaemon(Port);
            // With a limit of 2, the first two unknown commands are answered normally and the
            // third one goes over the limit.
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
                // The daemon answers 504 and closes at once: the client drops a queued answer once its
                // link is gone, so either the 504 comes first or the closed link is seen straight away.
                try { Assert.Equal(TALDABEXDaemon.CodeTooBadMsgNumber, Client.WaitNewMsg(5000).iResponse); }
                catch (System.IO.IOException) { }
                // Whichever order the answer and the close arrive in, the next wait finds the link
                // gone and throws IOException.
                Assert.Throws<System.IO.IOException>(() => Client.WaitNewMsg(5000));
            }
            finally
            {
                Client.Close();
                Daemon.Stop();
            }
        }

        /// <summary>
        /// The server thread accepts one client, greets it and records every line. It answers LIST
        /// with one message of 120 bytes, RETR 1 with a quoted-printable body, and anything else
        /// with +OK.
        /// </summary>
        [Fact]
        public void Pop3ClientListsReadsAQuotedPrintableMailAndDeletesIt()
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            List<string> Commandes = new List<string>();
            Thread Serveur = new Thread(() =>
            {
                using (TcpClient Client = Listener.AcceptTcpClient())
                {
                    StreamReader In = new StreamReader(Client.GetStream());
                    // POP3 lines end in CRLF, and AutoFlush sends each reply at once, so the
                    // client never waits on buffered output.
                    StreamWriter Out = new StreamWriter(Client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                    Out.WriteLine("+OK POP3 ready");
                    string Ligne;
                    while ((Ligne = In.ReadLine()) != null)
                    {
                        Commandes.Add(Ligne);
                        if (Ligne == "LIST")
                            Out.Write("+OK 1 messages\r\n1 120\r\n.\r\n");
                        else if (Ligne == "RETR 1")
                            Out.Write("+OK\r\nSubject: Commande 42\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\nCaf=C3=A9 cr=\r\n=C3=A8me\r\n=C3=A0 demain\r\n.\r\n");
                        else
                            Out.WriteLine("+OK");
                        // Breaking after the QUIT reply ends the thread, which the Join below
                        // relies on.
                        if (Ligne == "QUIT") break;
                    }
                }
            });
            Serveur.Start();
            try
            {
                TemplateObjet.ProgressTraitment Traitment = new TemplateObjet.ProgressTraitment();
                Pop3MailClient Client = new Pop3MailClient();
                Client.Connect(Traitment, "127.0.0.1", (ushort)((IPEndPoint)Listener.LocalEndpoint).Port, "caisse", "secret");

                Mail[] Mails = Client.ListMails(Traitment);
                Assert.Single(Mails);
                Assert.Equal(120, Mails[0].Size);

                Client.RetrieveMail(Traitment, Mails[0]);
                Assert.True(Mails[0].Retrieved);
                Assert.Equal("Commande 42", Mails[0].GetHeaderValue("Subject", ""));
                // In quoted-printable, "=" at a line end is a soft break, so "cr=" and "=C3=A8me"
                // join into "crème". Each =XX pair is a UTF-8 byte, so =C3=A9 gives "é".
                Assert.Equal("Café crème\r\nà demain", Mails[0].MessageBody);

                Client.Delete(Traitment, Mails[0]);
                Client.Disconnect(Traitment);
                // A successful Join means the server saw QUIT, so the recorded command list is
                // complete before it is read.
                Assert.True(Serveur.Join(5000));
                // Connect sends USER and PASS, and Disconnect sends QUIT. Delete sends DELE with
                // the message's number from LIST.
                Assert.Equal(new[] { "USER caisse", "PASS secret", "LIST", "RETR 1", "DELE 1", "QUIT" }, Commandes);
            }
            finally
            {
                // Stopping the listener in finally releases the port even when an assertion fails.
                Listener.Stop();
            }
        }
    }
}
