using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalvaFen.Constantes;
using LienSGBDM;
using NetworkLayer.Comm;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The replication engine: journals written with a job, and the security of a job.</summary>
    public class RepGestionBaseTests
    {
        [Fact]
        public void JournalBecomesLogapplicatifInsertWithOneDetlogPerLine()
        {
            LogWriter Log = new LogWriter("Mise à jour des transferts", TypeLogApplicatif.InvTra);
            Log.Add("Ligne 1 traitée", Typeligne.Information);
            Log.Add("Code inconnu", Typeligne.Erreur);

            Instructions Result = Log.InstructionsWrite("12");

            Assert.Single(Result);
            InstructionInsert Entete = (InstructionInsert)Result[0];
            Assert.Equal("logapplicatif", Entete.Table);
            Assert.Equal("12", Entete.Fields.ValeurChamp("no_magasin"));
            Assert.Equal(((int)TypeLogApplicatif.InvTra).ToString(), Entete.Fields.ValeurChamp("type"));
            Assert.Equal(((int)Typeligne.Erreur).ToString(), Entete.Fields.ValeurChamp("flag"));
            Assert.Equal(2, Entete.Instructions.Count);
            Assert.Equal("Code inconnu", ((InstructionInsert)Entete.Instructions[1]).Fields.ValeurChamp("message"));
        }

        [Fact]
        public void JournalLevelOnlyRises()
        {
            LogWriter Log = new LogWriter();
            Log.Add("attention", Typeligne.Warning);
            Log.Add("information", Typeligne.Information);
            Assert.Equal(Typeligne.Warning, Log.NiveauErreur);

            Log.Add("sans niveau");
            Log.Add("critique", Typeligne.Critique);
            Assert.Equal(Typeligne.Critique, Log.NiveauErreur);
            Assert.Equal(4, Log.LigneWriters.Count);
        }

        [Fact]
        public void KeyAddsAValueItAlreadyHoldsOnlyOnce()
        {
            Cle Cle = new Cle(new string[] { "no_magasin", "no_article", "no_critmod" });
            Cle.Remove("no_magasin");
            Cle.Add("no_critmod");
            Cle.Add("no_article");
            Assert.Equal(new[] { "no_article", "no_critmod" }, Cle.Cast<string>().ToArray());
        }

        [Fact]
        public void JobSecurityIsTheHighestOfItsInstructions()
        {
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(null));

            InstructionInsert Sure = new InstructionInsert("magasin", new Field("libelle", "A"));
            Sure.Security = TALDABEXCrypting.Never;
            InstructionInsert Sensible = new InstructionInsert("profil", new Field("password", "x"));
            Sensible.Security = TALDABEXCrypting.Always;
            Instructions Instrs = new Instructions();
            Instrs.Add(Sure);
            Assert.Equal(TALDABEXCrypting.Never, RepJob.ComputeSecurity(Instrs));

            Instrs.Add(Sensible);
            Assert.Equal(TALDABEXCrypting.Always, RepJob.ComputeSecurity(Instrs));
        }

        [Fact]
        public void MergedReturnsWithTheSameInstructionIdStillAnswerLookups()
        {
            NoReturns Premier = new NoReturns();
            Premier.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 16385 });
            NoReturns Second = new NoReturns();
            Second.ListReturn.Add(new NoReturn { IdIns = 7, NomTable = "article", No_Interne = 32769 });
            Premier.Add(Second);

            Assert.Equal("16385", Premier.ReturnNo_Interne(7u));
            Assert.Equal(2, Premier.ReturnNosReturn(" Article ").Length);
        }

        [Fact]
        public void APostedMailReachesTheSmtpServerWithItsAttachments()
        {
            // An SMTP server on a free port of this machine, keeping what it is sent
            TcpListener Serveur = new TcpListener(IPAddress.Loopback, 0);
            Serveur.Start();
            StringBuilder Recu = new StringBuilder();
            Thread Smtp = new Thread(() =>
            {
                using (TcpClient Client = Serveur.AcceptTcpClient())
                using (System.IO.StreamReader Lu = new System.IO.StreamReader(Client.GetStream()))
                using (System.IO.StreamWriter Ecrit = new System.IO.StreamWriter(Client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    Ecrit.WriteLine("220 test");
                    bool Message = false;
                    for (string Ligne; (Ligne = Lu.ReadLine()) != null && !Ligne.StartsWith("QUIT"); )
                    {
                        Recu.AppendLine(Ligne);
                        if (Message && Ligne != ".") continue;
                        Message = Ligne == "DATA";
                        Ecrit.WriteLine(Message ? "354 go" : "250 ok");
                    }
                    Ecrit.WriteLine("221 bye");
                }
            });
            Smtp.IsBackground = true;
            Smtp.Start();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    Service.Daemon.Config.RemoteConfiguration.SmtpHost = "127.0.0.1";
                    Service.Daemon.Config.RemoteConfiguration.SmtpPort = ((IPEndPoint)Serveur.LocalEndpoint).Port;
                    BehindLicence.Login(Service, "gestion", "demo");
#pragma warning disable 618
                    InstPostMail Mail = new InstPostMail { FromEmail = "magasin@demo.example", ToEmail = "client@demo.example", Subject = "facture", MsgBody = "<p>ci-joint</p>",
                        PiecesJointes = new[] { Convert.ToBase64String(Encoding.UTF8.GetBytes("bonjour")) }, PiecesJointesName = new[] { "facture.txt" } };
#pragma warning restore 618
                    Instructions Instrs = new Instructions();
                    Instrs.Add(Mail);

                    new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Instrs, RepPriorities.Normal, JobTypes.Replication, null);

                    Assert.True(Smtp.Join(30000), "sent");
                    Assert.Contains("RCPT TO:<client@demo.example>", Recu.ToString());
                    Assert.Contains("facture.txt", Recu.ToString());
                }
            }
            finally { Serveur.Stop(); }
        }
    }
}
