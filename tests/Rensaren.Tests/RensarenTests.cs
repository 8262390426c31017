using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelnoBex;
using ObnoTor;
using Rensaren.Utilitaires;
using LienSGBDM;
using logger;
using Xunit;

namespace Rensaren.Tests
{
    [Collection("Fenêtres")]
    public class RensarenTests
    {
        private static void Deroule(VMMenuItem Menu)
        {
            typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Menu, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ActiveWindowsMenuListsTheMainWindowAndTheOpenWindows()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = new VForm();
                Main.Text = "Rensaren";
                Main.Menu = new VMainMenu();
                WindowsManager.Manager.SetMainWindow(Main);
                Main.Show();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));

                // "Système › Fenêtres actives" as MasterPlugin builds it.
                VMMenuItem Menu = new VMMenuItem();
                FenetreActive.EvCreationMenuItem(Menu, EventArgs.Empty);
                Main.Text = "Rensaren - caisse 1";
                Deroule(Menu);

                // First entry: the main window, with its current title; then the open window.
                Assert.Same(Main, Menu.MenuItems[0].Tag);
                Assert.Equal("Rensaren - caisse 1", Menu.MenuItems[0].Text);
                MenuItem Entree = Menu.MenuItems.Cast<MenuItem>().First(m => m.Tag == Fenetre);
                Assert.Equal("Client", Entree.Text);

                // A second popup rebuilds the list instead of adding to it.
                int Nombre = Menu.MenuItems.Count;
                Deroule(Menu);
                Assert.Equal(Nombre, Menu.MenuItems.Count);

                // Choosing the entry of a minimised window brings it back.
                Fenetre.WindowState = FormWindowState.Minimized;
                Entree.PerformClick();
                Assert.Equal(FormWindowState.Normal, Fenetre.WindowState);

                Fenetre.Close();
                FenetresDeTest.Pump(200);
                Main.Kill();
            });
        }

        [Fact]
        public void LoginToAServiceWithoutLicenceEndsOnTheNotInstalledErrorAndStaysLoggedOut()
        {
            RepClientTests.WithService(Port =>
            {
                FenetresDeTest.Run(() =>
                {
                    List<LogEntry> Erreurs = new List<LogEntry>();
                    LogMsgEventHandler Journal = delegate(LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry); };
                    RensarenLogs.logs.NewLogError += Journal;
                    VForm Main = new VForm();
                    try
                    {
                        WindowsManager.Manager.SetMainWindow(Main);
                        Main.Show();
                        // The login the main window runs for a given host (auto-connect, host= user= pass= after an update).
                        ConnectionUtilisateur.Connect(Main, "127.0.0.1", Port, "admin", "admin");
                        Assert.True(FenetresDeTest.Pump(() => { lock (Erreurs) return Erreurs.Count > 0; }, 30000));

                        UEG_Exception Refus = Assert.IsType<UEG_Exception>(Erreurs[0].PertinentException);
                        Assert.Equal(33554491, Refus.UError.IdErr);
                        Assert.Equal(0, (int)SGBDM.Replicateur.LinkState & 4);
                        Assert.Null(SGBDM.Replicateur.CurrentUser);
                    }
                    finally
                    {
                        RensarenLogs.logs.NewLogError -= Journal;
                        Main.Kill();
                    }
                });
            });
        }
        [Fact]
        public void LoginWindowListsTheProfilesOfTheWorkstationsUsualServiceAtStart()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                FenetresDeTest.Run(() =>
                {
                    // The workstation's settings as the program loads them at start: its usual service
                    new Rensaren.Configuration.ParametresPoste().SetParamsList(Parametre.Params.Set);
                    norroZo.Parametre.MetierParametre Poste = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set,
                        new norroZo.Parametre.MetierParametre.ParamLocationParam(new TemplateObjet.ParamsControl.ParamLocation[] { TemplateObjet.ParamsControl.ParamLocation.IniFile }), "", "");
                    Poste.SetValue("ParamsRepLinkHost", "127.0.0.1");
                    Poste.SetValue("ParamsRepLinkPort", Service.Port);
                    Parametre.CurrentUser.Params = Poste;
                    VForm Main = new VForm();
                    try
                    {
                        WindowsManager.Manager.SetMainWindow(Main);
                        Main.Show();
                        using (ConnectionUtilisateur Fenetre = new ConnectionUtilisateur(Main))
                        {
                            Fenetre.Show();
                            ListView Profils = (ListView)Fenetre.Controls.Find("vListView1", true).Single();
                            Assert.True(FenetresDeTest.Pump(() => Profils.Items.Count > 0, 30000));
                            string[] Noms = Profils.Items.Cast<ListViewItem>().Select(i => i.Text.ToLower()).ToArray();
                            Assert.Contains("gestion", Noms);
                            Assert.Contains("caisse", Noms);
                            // The service box shows its selected service, its text in the theme's input colour on its background
                            ComboBox Services = (ComboBox)Fenetre.Controls.Find("vRepList", true).Single();
                            Assert.Equal(Services.SelectedItem.ToString(), Services.Text);
                            Assert.NotEqual(Services.BackColor.ToArgb(), Services.ForeColor.ToArgb());
                        }
                    }
                    finally
                    {
                        Parametre.CurrentUser.Params = new Parametre.DefaultParamsValues();
                        Main.Kill();
                    }
                });
            }
        }

        /// <summary>Runs what is posted to it on the thread of a window</summary>
        class ContexteDeFenetre : System.Threading.SynchronizationContext
        {
            readonly Control Fenetre;
            public ContexteDeFenetre(Control Fenetre) { this.Fenetre = Fenetre; }
            public override void Post(System.Threading.SendOrPostCallback d, object state) { Fenetre.BeginInvoke(d, state); }
        }

        [Fact]
        public void TheErrorWindowsReportReachesTheSmtpServerItsSettingsName()
        {
            // An SMTP server at the host and port the program's settings name (SmtpHost, SmtpPort), keeping what it is sent
            System.Configuration.KeyValueConfigurationCollection Reglages = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            System.Net.Sockets.TcpListener Serveur = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse(Reglages["SmtpHost"].Value), int.Parse(Reglages["SmtpPort"].Value));
            Serveur.Start();
            System.Text.StringBuilder Recu = new System.Text.StringBuilder();
            System.Threading.Thread Smtp = new System.Threading.Thread(() =>
            {
                using (System.Net.Sockets.TcpClient Client = Serveur.AcceptTcpClient())
                using (System.IO.StreamReader Lu = new System.IO.StreamReader(Client.GetStream()))
                using (System.IO.StreamWriter Ecrit = new System.IO.StreamWriter(Client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    Ecrit.WriteLine("220 test");
                    bool Message = false;
                    for (string Ligne; (Ligne = Lu.ReadLine()) != null && !Ligne.StartsWith("QUIT"); )
                    {
                        lock (Recu) Recu.AppendLine(Ligne);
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
                BaseSetupTests.Connecte(Service =>
                {
                    // The error window as the program opens it for an error logged, its « Envoyer l'erreur à votre distributeur... »
                    // chosen; the message box that ends the sending answered
                    string Fin = null;
                    using (Timer Reponse = new Timer { Interval = 100 })
                    using (Rensaren.ErrorWindow Fenetre = new Rensaren.ErrorWindow { Entry = new LogEntry(new Exception("stock insuffisant"), DateTime.Now, "test", LogType.Error) })
                    {
                        Reponse.Tick += delegate { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) { Fin = Boite.Text; Boite.Close(); } };
                        Reponse.Start();
                        Fenetre.Show();
                        // (its sending ends on this thread, the program's one: Mono's own context posts to the first window thread of
                        // the process, an earlier test's, gone)
                        System.Threading.SynchronizationContext.SetSynchronizationContext(new ContexteDeFenetre(Fenetre));
                        ((MenuItem)typeof(Rensaren.ErrorWindow).GetField("vMenuItemErrSend", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Fenetre)).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Fin != null, 30000), "sent");
                        Assert.Equal("Envoi terminé !", Fin);
                    }
                });
                lock (Recu)
                {
                    Assert.Contains("RCPT TO:<support@vendor.example>", Recu.ToString());
                    // (the report of a problem, identified by its licence)
                    Assert.Matches(@"Subject: .*PBM", Recu.ToString());
                }
            }
            finally { Serveur.Stop(); }
        }
    }
}