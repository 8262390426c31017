using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NetworkLayer.Utilitaires;
using norroZo.IMail;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Internal messages (058 norroZo.IMail.MetierMsg, read by 032 IMailer, sent by 056 orders and
    /// 053 stock alerts) on the local database (build/createdb.sh): a message as the replicator
    /// stores it is read from a receipt box; sending hands its rows to the replicator.
    /// </summary>
    [Collection("Fenêtres")]
    public class IMailTests : IDisposable
    {
        /// <summary>The front-end context: reads through the pool, keeps what is sent to the replicator.</summary>
        class Contexte : ContexteMetier
        {
            public readonly List<Instructions> Envois = new List<Instructions>();
            public Contexte(ISqlConnectionsPool Pool) : base(new ProgressTraitment(), Pool, Parametre.CurrentUser.Params, null, "", 0, null, "") { }
            public override NoReturns SendToReplicateur(RepJob Job) { throw new NotSupportedException(); }
            public override NoReturns SendToReplicateur(Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins) { Envois.Add(Instructions); return null; }
            public override void EnqueueWork(DalvaFen.RepQueuedWork Work) { throw new NotSupportedException(); }
            public override void Transaction() { }
            public override NoReturns Commit() { throw new NotSupportedException(); }
            public override void RollBack() { }
            public override void AddLogWarning(string Msg) { }
            public override void AddLogWarning(Exception Exception) { }
            public override void AddLogDebug(string Msg) { }
            public override void AddLogCritical(Exception Exception) { }
            public override void AddLogError(Exception Exception) { }
        }

        const long No = 990000100L;
        const string Nettoyage = "DELETE FROM piece_jointe_imessage WHERE no_imessage = @n + 11; DELETE FROM piece_jointe_data WHERE no_piece_jointe = @n + 31; " +
            "DELETE FROM piece_jointe WHERE no_piece_jointe = @n + 31; DELETE FROM imessage_profil WHERE no_imessage = @n + 11; DELETE FROM imessage WHERE no_imessage = @n + 11; " +
            "DELETE FROM groupe_profils_composition WHERE no_groupe_profils = @n + 61; DELETE FROM groupe_profils WHERE no_groupe_profils = @n + 61; DELETE FROM profil WHERE no_profil IN (@n + 1, @n + 2);";
        readonly SqlConnectionsPool _Pool = new SqlConnectionsPool();
        readonly Contexte _Contexte;

        public IMailTests()
        {
            _Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            _Contexte = new Contexte(_Pool);
            Executer(Nettoyage +
                "INSERT INTO profil (no_profil, utilisateur) VALUES (@n + 1, 'martine'), (@n + 2, 'paul');" +
                "INSERT INTO imessage (no_imessage, expediteur, sujet, corps, destinataires, date_envoi) VALUES (@n + 11, 'Boutique en ligne', 'Commande affectée', '<p>Bonjour,</p>', 'martine ; paul', '2026-12-01 09:30:00');" +
                "INSERT INTO imessage_profil (no_imessage_profil, no_imessage, no_profil, repertoire, lu) VALUES (@n + 21, @n + 11, @n + 1, 'INBOX', 0), (@n + 22, @n + 11, @n + 2, 'TRASH', 1);" +
                "INSERT INTO piece_jointe (no_piece_jointe, nom, taille, total_block) VALUES (@n + 31, 'bon.pdf', 6, 2);" +
                "INSERT INTO piece_jointe_data (no_piece_jointe_data, no_piece_jointe, ordre, data) VALUES (@n + 42, @n + 31, 1, 'ZGVm'), (@n + 41, @n + 31, 0, 'YWJj');" +
                "INSERT INTO piece_jointe_imessage (no_piece_jointe_imessage, no_imessage, no_piece_jointe, nom) VALUES (@n + 51, @n + 11, @n + 31, 'Bon de préparation.pdf');" +
                "INSERT INTO groupe_profils (no_groupe_profils, groupname, rights) VALUES (@n + 61, 'stockalerts', '*');" +
                "INSERT INTO groupe_profils_composition (no_groupe_profils_composition, no_groupe_profils, no_profil, actif) VALUES (@n + 71, @n + 61, @n + 1, true), (@n + 72, @n + 61, @n + 2, false);");
        }

        public void Dispose()
        {
            Executer(Nettoyage);
            _Pool.CloseConnections();
        }

        void Executer(string Sql)
        {
            BaseLocale.Executer(_Pool, Sql, "@n", No);
        }

        /// <summary>An attachment of the list (032 ListePJ) dragged with the mouse, over the list again, then let go: the drag ends without error</summary>
        [Fact]
        public void AnAttachmentDraggedOverItsOwnListIsDroppedWithoutError()
        {
            FenetresDeTest.Run(() =>
            {
                Form Fenetre = new Form();
                IMailer.ListePJ Liste = new IMailer.ListePJ { Dock = DockStyle.Fill };
                Fenetre.Controls.Add(Liste);
                Fenetre.Show();
                Liste.AddPieceJointe(MetierMsgAttachement.CreateFromBytes(new byte[] { 1, 2, 3 }, "piece.txt"));
                ListView Pieces = Liste.Controls.OfType<ListView>().Single();
                FenetresDeTest.Pump(500);
                System.Drawing.Rectangle Zone = Pieces.Items[0].Bounds;
                System.Drawing.Point Piece = Pieces.PointToScreen(new System.Drawing.Point(Zone.X + Zone.Width / 2, Zone.Y + Zone.Height / 2));
                using (System.Diagnostics.Process Souris = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove " + Piece.X + " " + Piece.Y +
                    " mousedown 1 sleep 0.3 mousemove_relative 30 30 sleep 0.3 mousemove_relative 40 0 sleep 0.3 mousemove_relative 20 0 sleep 0.5 mouseup 1") { UseShellExecute = false }))
                    Assert.True(FenetresDeTest.Pump(() => Souris.HasExited, 15000) && Souris.ExitCode == 0, "xdotool");
                FenetresDeTest.Pump(1000);
                Fenetre.Close();
            });
        }

        [Fact]
        public void MessageIsReadFromTheReceiptBoxAndMarkedReadOnce()
        {
            MetierMsg Msg = new MetierMsg();
            Msg.Load(_Contexte, (No + 21).ToString());

            Assert.Equal("Commande affectée", Msg.Subject);
            Assert.Equal("Boutique en ligne", Msg.SenderName);
            Assert.Equal("<p>Bonjour,</p>", Msg.HTMLMessageBody);
            Assert.Equal(new[] { "martine", "paul" }, Msg.GetDestinataires());
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc), Msg.DateSent.ToUniversalTime());
            Assert.Equal("INBOX", Msg.GetCurrentDirectory((No + 1).ToString()));
            Assert.Equal("TRASH", Msg.GetCurrentDirectory((No + 2).ToString()));

            Assert.True(Msg.HavePJ);
            MetierMsgAttachement Pj = Assert.Single(Msg.Attachments);
            Assert.Equal("Bon de préparation.pdf", Pj.Name);
            string Fichier = Path.GetTempFileName();
            try
            {
                MetierMsg.DownloadAttachment(_Contexte, Pj, Fichier);
                Assert.Equal("abcdef", File.ReadAllText(Fichier));
            }
            finally
            {
                File.Delete(Fichier);
            }

            Assert.True(Msg.MarkReaded(_Contexte));
            Assert.False(Msg.MarkReaded(_Contexte));
            InstructionUpdate Lu = (InstructionUpdate)Assert.Single(Assert.Single(_Contexte.Envois));
            Assert.Equal("imessage_profil", Lu.Table);
            Assert.Equal("1", Lu.Fields.ValeurChamp("lu"));
        }

        [Fact]
        public void SendingPutsTheMessageInEachRecipientsInboxWithItsAttachmentInBlocks()
        {
            MetierMsg Msg = new MetierMsg("Boutique en ligne", "Commande affectée");
            Msg.AddDestinataireNos(new string[] { (No + 1).ToString(), (No + 2).ToString() });
            Msg.AddAttachment(new MetierMsgAttachement[] { MetierMsgAttachement.CreateFromBytes(Encoding.ASCII.GetBytes("abc"), "bon.pdf") });
            Msg.AppendLine("Bonjour,");

            Msg.Send(_Contexte);

            Instructions Envoi = Assert.Single(_Contexte.Envois);
            InstructionInsert Pj = (InstructionInsert)Envoi[0], Message = (InstructionInsert)Envoi[1];
            Assert.Equal("piece_jointe", Pj.Table);
            Assert.Equal("1", Pj.Fields.ValeurChamp("total_block"));
            Assert.Equal("YWJj", ((InstructionInsert)Assert.Single(Pj.Instructions)).Fields.ValeurChamp("data"));

            Assert.Equal("imessage", Message.Table);
            Assert.Equal("martine ; paul", Message.Fields.ValeurChamp("destinataires"));
            Assert.Equal("Bonjour,<br/>", Message.Fields.ValeurChamp("corps"));
            Assert.Equal(3, Message.Instructions.Count);
            Assert.Equal((No + 2).ToString(), ((InstructionInsert)Message.Instructions[1]).Fields.ValeurChamp("no_profil"));
            Assert.Equal("INBOX", ((InstructionInsert)Message.Instructions[1]).Fields.ValeurChamp("repertoire"));
            Assert.Equal("piece_jointe_imessage", Message.Instructions[2].Table);
            Assert.Contains(Message.Instructions[2].IdInsttruction, Pj.Liens);
        }

        [Fact]
        public void AMessageWrittenInMyMessagingIsListedAtItsTimeWithItsSenderInTheSentBoxAndTheReceiversBox()
        {
            string Sujet = "sujet " + Guid.NewGuid().ToString("N").Substring(0, 8);
            BindingFlags Prive = BindingFlags.NonPublic | BindingFlags.Instance;
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|&Ma messagerie").Launch();
                    IMailer.MsgReceiptBox Boite = null;
                    Assert.True(FenetresDeTest.Pump(() => (Boite = Application.OpenForms.OfType<IMailer.MsgReceiptBox>().FirstOrDefault()) != null), "box");
                    Boite.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Nouveau message").PerformClick();
                    IMailer.IMailCompose Redaction = null;
                    Assert.True(FenetresDeTest.Pump(() => (Redaction = Application.OpenForms.OfType<IMailer.IMailCompose>().FirstOrDefault()) != null), "compose");
                    Control A = (Control)typeof(IMailer.IMailCompose).GetField("_A", Prive).GetValue(Redaction);
                    ((Control)typeof(IMailer.IMailCompose).GetField("_Sujet", Prive).GetValue(Redaction)).Text = Sujet;
                    ToolStripItem Envoyer = Redaction.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Envoyer");

                    // An unknown recipient is told on the « A : » field, nothing sent
                    A.Text = "inconnu";
                    Envoyer.PerformClick();
                    ObnoTor.VCtrlHotSpot Bulle = null;
                    Assert.True(FenetresDeTest.Pump(() => (Bulle = Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().LastOrDefault()) != null), "told");
                    Assert.Same(A, typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", Prive).GetValue(Bulle));
                    Assert.False(Redaction.IsDisposed);

                    A.Text = "paul";
                    DateTime Avant = DateTime.Now.AddSeconds(-1);
                    Envoyer.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Redaction.IsDisposed), "sent");
                    Assert.True(FenetresDeTest.Pump(() => Lire("SELECT string_agg(b.no_profil || ' ' || b.repertoire, ', ' ORDER BY b.repertoire) FROM imessage_profil b JOIN imessage m ON m.no_imessage = b.no_imessage WHERE m.sujet = @s", Sujet)
                        == (No + 2) + " INBOX, " + BaseSetupTests.NoProfil + " SENT"), "stored");

                    // The sender's « Eléments envoyés » lists it at its time; the reader draws its sender and date
                    ListBox Boites = Boite.Controls.OfType<ListBox>().Single();
                    ListView Messages = Boite.Controls.OfType<ListView>().Single();
                    Boite.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Actualiser").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Boites.Items.Contains("Eléments envoyés")), "sent box");
                    Boites.SelectedItem = "Eléments envoyés";
                    ListViewItem Ligne = null;
                    Assert.True(FenetresDeTest.Pump(() => (Ligne = Messages.Items.Cast<ListViewItem>().FirstOrDefault(l => l.SubItems[1].Text == Sujet)) != null), "listed");
                    DateTime Listee = DateTime.Parse(Ligne.SubItems[2].Text);
                    Assert.InRange(Listee, Avant.Date.AddHours(Avant.Hour).AddMinutes(Avant.Minute), DateTime.Now);
                    Ligne.Selected = true;
                    IMailer.CtrlIMailReader Lecteur = Boite.Controls.OfType<IMailer.CtrlIMailReader>().Single();
                    Label De = (Label)Lecteur.Controls.Find("vLabelExp", true).Single(), Date = (Label)Lecteur.Controls.Find("vLabelDateMsg", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => De.Text == "gestionnaire"), "sender: " + De.Text);
                    Assert.Contains(Listee.ToShortTimeString(), Date.Text);
                    Assert.True(De.Height >= De.PreferredHeight && Date.Height >= Date.PreferredHeight, "labels high enough to be drawn");
                    Boite.Close();
                });
            }
            finally
            {
                BaseLocale.Executer(_Pool, "DELETE FROM imessage_profil WHERE no_imessage IN (SELECT no_imessage FROM imessage WHERE sujet = @s); DELETE FROM imessage WHERE sujet = @s", "@s", Sujet);
            }
        }

        /// <summary>Ma messagerie: an unread message clicked is read and stays selected, so that « Déplacer » moves it to the box typed</summary>
        [Fact]
        public void AnUnreadMessageClickedInMyMessagingIsMovedToTheBoxTyped()
        {
            List<string> Erreurs = new List<string>();
            logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
            logger.RensarenLogs.logs.NewLogError += Journal;
            try
            {
            BaseSetupTests.Connecte(Service =>
            {
                Executer("INSERT INTO imessage_profil (no_imessage_profil, no_imessage, no_profil, repertoire, lu) VALUES (@n + 23, @n + 11, " + BaseSetupTests.NoProfil + ", 'INBOX', 0)");
                FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|&Ma messagerie").Launch();
                IMailer.MsgReceiptBox Boite = null;
                Assert.True(FenetresDeTest.Pump(() => (Boite = Application.OpenForms.OfType<IMailer.MsgReceiptBox>().FirstOrDefault()) != null), "box");
                ListView Messages = Boite.Controls.OfType<ListView>().Single();
                ListViewItem Ligne = null;
                Assert.True(FenetresDeTest.Pump(() => (Ligne = Messages.Items.Cast<ListViewItem>().FirstOrDefault(l => l.SubItems[1].Text == "Commande affectée")) != null && Ligne.Font.Bold), "listed unread");
                Ligne.Selected = true;
                // Read: the list is read again, the message no longer in bold, still the one selected
                Assert.True(FenetresDeTest.Pump(() => Lire("SELECT lu FROM imessage_profil WHERE no_imessage_profil = @s::int8", (No + 23).ToString()) == "1"
                    && Messages.Items.Cast<ListViewItem>().Any(l => l.SubItems[1].Text == "Commande affectée" && !l.Font.Bold)), "read");
                FenetresDeTest.Pump(300);
                Assert.Equal(new[] { (No + 23).ToString() }, Messages.SelectedItems.Cast<ListViewItem>().Select(l => (string)l.Tag));

                Boite.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Déplacer").PerformClick();
                IMailer.MoveMsgTo Deplacement = null;
                Assert.True(FenetresDeTest.Pump(() => (Deplacement = Application.OpenForms.OfType<IMailer.MoveMsgTo>().FirstOrDefault()) != null), "move window");
                Deplacement.Controls.Find("vTextBox1", true).Single().Text = "Corbeille";
                ((Button)Deplacement.Controls.Find("vButtonTemplateOK", true).Single()).PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Lire("SELECT repertoire FROM imessage_profil WHERE no_imessage_profil = @s::int8", (No + 23).ToString()) == "TRASH"), "moved");
                Assert.True(FenetresDeTest.Pump(() => Deplacement.IsDisposed && !Messages.Items.Cast<ListViewItem>().Any(l => l.SubItems[1].Text == "Commande affectée")), "gone from the box");
                Boite.Close();
            });
            }
            finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
            lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
        }

        string Lire(string Sql, string Sujet)
        {
            return Convert.ToString(BaseLocale.Lire(_Pool, Sql, "@s", Sujet));
        }

        [Fact]
        public void MovingToTheBoxTypedInTheMoveWindowUpdatesEachMessageOfTheBox()
        {
            using (IMailer.MoveMsgTo Fenetre = new IMailer.MoveMsgTo(new string[0]))
            {
                Assert.Equal("TRASH", Fenetre.TranslateBox(" corbeille "));
                Assert.Equal("Clients 2026", Fenetre.TranslateBox("Clients 2026 "));
                MetierMsg.MultiMove(_Contexte, "INBOX", Fenetre.TranslateBox("Boîte de réception"), new string[] { (No + 21).ToString() });
                MetierMsg.MultiMove(_Contexte, "INBOX", Fenetre.TranslateBox("Corbeille"), new string[] { (No + 21).ToString(), (No + 22).ToString() });
            }

            InstructionUpdate Deplace = (InstructionUpdate)Assert.Single(_Contexte.Envois)[1];
            Assert.Equal("imessage_profil", Deplace.Table);
            Assert.Equal("TRASH", Deplace.Fields.ValeurChamp("repertoire"));
        }

        [Fact]
        public void SystemMessageGoesOnlyToTheActiveMembersOfItsDiffusionList()
        {
            MetierMsg Msg = new MetierMsg("Rensaren", "Alertes de stock");
            Msg.SystemSend(_Contexte, TypeInfoSyst.StockAlerts);

            InstructionInsert Message = (InstructionInsert)Assert.Single(Assert.Single(_Contexte.Envois));
            Assert.Equal("martine", Message.Fields.ValeurChamp("destinataires"));
            Assert.Equal((No + 1).ToString(), ((InstructionInsert)Assert.Single(Message.Instructions)).Fields.ValeurChamp("no_profil"));
        }
    }
}
