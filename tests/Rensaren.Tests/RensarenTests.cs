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

        /// <summary>An SMTP server on Serveur, started: it takes one session and keeps in Recu (locked) the lines it is sent</summary>
        internal static System.Threading.Thread ServeurSmtp(System.Net.Sockets.TcpListener Serveur, System.Text.StringBuilder Recu)
        {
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
            return Smtp;
        }

        [Fact]
        public void TheErrorWindowsReportReachesTheSmtpServerItsSettingsName()
        {
            // An SMTP server at the host and port the program's settings name (SmtpHost, SmtpPort), keeping what it is sent
            System.Configuration.KeyValueConfigurationCollection Reglages = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            System.Net.Sockets.TcpListener Serveur = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Parse(Reglages["SmtpHost"].Value), int.Parse(Reglages["SmtpPort"].Value));
            Serveur.Start();
            System.Text.StringBuilder Recu = new System.Text.StringBuilder();
            System.Threading.Thread Smtp = ServeurSmtp(Serveur, Recu);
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

        /// <summary>The windows of 061's Système list, with a profile holding every right: the window its entry opens</summary>
        private static void Systeme(Action<BehindLicence.Service> Test)
        {
            BaseSetupTests.Connecte(Service => EntreesDeMenuTests.SansErreur(() => Test(Service)), 45 * 16384L + 8, "systeme45");
        }

        [Fact]
        public void TheTokenPlannerGivesTheServiceATokenItsLoginThenFinds()
        {
            Systeme(Service =>
            {
                // The depot's service holds the till token: a till logging in to this service finds none
                string Jeton = "test-" + Service.Port + "-" + (int)IOLicence.TokenKind.Caisse;
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO rep_replicateur (no_rep_replicateur, url, port, no_magasin, no_replicateur_maitre, repconf) " +
                    "VALUES (83574784, '127.0.0.2', 3000, 83574784, 0, '<RepRemoteConfig />'); UPDATE rep_token SET no_rep_replicateur = 83574784 WHERE uid = @u", "@u", Jeton);
                try
                {
                    RepClient.RepStream Caisse = new RepClient.RepStream();
                    Assert.Throws<UEG_Exception>(() => Caisse.Open(null, "127.0.0.1", "caisse", "demo", new RepClient.OpenConfig(), Service.Port));
                    // Système › Planificateur de déploiement de jetons, « Distribution par jeton »: the till token given to this service
                    Form Planificateur = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(Parametrage.Replication.TokenPlanner));
                    Listes.ListeAvecBouton Jetons = EntreesDeMenuTests.Trouve<Listes.ListeAvecBouton>(Planificateur, "listeParJetons");
                    Assert.True(FenetresDeTest.Pump(() => Jetons.Items.Count > 0 && !FenetresDeTest.Lit(Jetons)), "tokens");
                    int Ligne = Enumerable.Range(0, Jetons.Items.Count).Single(i => Convert.ToString(Jetons.Items[i].data[1].donnee) == Jeton);
                    Listes.BColumnHeader Service_ = Jetons.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "Affecté au service");
                    Assert.Equal("127.0.0.2:3000", Jetons.Items[Ligne].data[Service_.Index].formatText(Service_));
                    // (its cell, as a user clicks it in the list)
                    Jetons.Focus();
                    Jetons.EditCase(Ligne, Service_.Index);
                    ComboBox Services = ((AvTextBox.AvRControlComboBox)Jetons.GetControlSaisie()).AvComboBox;
                    FenetresDeTest.Pump(300);
                    Assert.True(Services.Visible, "combo box");
                    Services.SelectedItem = Services.Items.Cast<AvComboBoxEnum.ComboBoxFormatter>().Single(s => s.Libelle == "127.0.0.1:3000");
                    Assert.False((bool)typeof(Listes.BListView).GetMethod("ValidetedEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Jetons, new object[] { Listes.EventArgsEdit.SensValidation.Aucun }));
                    Assert.Equal("127.0.0.1:3000", Jetons.Items[Ligne].data[Service_.Index].formatText(Service_));
                    EntreesDeMenuTests.Trouve<Button>(Planificateur, "vButtonTemplate1").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Planificateur.IsDisposed), "saved");
                    // The till's login now takes it
                    Caisse.Open(null, "127.0.0.1", "caisse", "demo", new RepClient.OpenConfig(), Service.Port);
                    Assert.Equal(Jeton, Caisse.CurrentToken.OriginalToken.Uid);
                    Caisse.Close();
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE rep_token SET no_rep_replicateur = 0 WHERE no_rep_replicateur = 83574784; DELETE FROM rep_replicateur WHERE no_rep_replicateur = 83574784");
                }
            });
        }

        [Fact]
        public void TheBaseStructureListsTheSchemasTables()
        {
            Systeme(Service =>
            {
                // Système › Structure de la base: under « Base », a branch a table of the connection's schema
                Form Structure = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(FormBaseInfo));
                Listes.BListView Arbre = EntreesDeMenuTests.Trouve<Listes.BListView>(Structure, "bListView1");
                Listes.BListViewItem Base = Arbre.Items.Cast<Listes.BListViewItem>().First();
                Assert.Equal("Base", Base.data[0].donnee);
                string[] Tables = Arbre.Items.Cast<Listes.BListViewItem>().Where(l => l.NiveauAbs == Base.NiveauAbs + 1).Select(l => Convert.ToString(l.data[0].donnee)).ToArray();
                Assert.Equal(SGBDM.ListeConnexions.BaseSchema.Cast<DalvaFen.InfoTable>().Select(t => t.Table).OrderBy(t => t), Tables.OrderBy(t => t));
                Assert.Contains("entvte", Tables);
                Structure.Close();
            });
        }

        [Fact]
        public void AThemeExportedToAFileAndImportedBackGivesTheSameColours()
        {
            Systeme(Service =>
            {
                // The charts' colours among the theme's settings, declared as the program's start declares each plug-in's
                new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
                norroZo.Parametre.MetierParametre Reglages = norroZo.Parametre.MetierParametre.LoadFromAllMagasinProfil(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()),
                    SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set, SGBDM.Replicateur.CurrentService.NoMagasin, SGBDM.Replicateur.CurrentUser.No_Profil);
                Parametre.CurrentUser.Params = Reglages;
                string Fichier = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".xml");
                object Couleur = Reglages.GetValue("color0");
                try
                {
                    // Système › Exportation du thème graphique: Valider, the file named in the box that asks for it, Save
                    Form Export = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(Parametrage.ExportTheme));
                    Timer Guet = new Timer { Interval = 200 };
                    Guet.Tick += delegate
                    {
                        Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Text == "Sauver le thème sous...");
                        if (Boite == null) return;
                        Guet.Stop();
                        Boite.Controls.OfType<ComboBox>().Single(c => !(c.Items.Count > 0) && c.GetType() == typeof(ComboBox)).Text = Fichier;
                        Boite.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    };
                    Guet.Start();
                    EntreesDeMenuTests.Trouve<Button>(Export, "vButtonTemplateOK").PerformClick();
                    Guet.Stop();
                    Assert.True(FenetresDeTest.Pump(() => Export.IsDisposed), "exported");
                    Assert.Contains("key=\"color0\"", System.IO.File.ReadAllText(Fichier));
                    // Another colour chosen since
                    Reglages.SetValue("color0", System.Drawing.Color.Gold);
                    // Système › Importation du thème graphique: the file typed in, Valider, kept for the session
                    Form Import = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(Parametrage.ImportTheme));
                    EntreesDeMenuTests.Trouve<TextBox>(EntreesDeMenuTests.Trouve<AvTextBox.AvFichier>(Import, "avFichier1")).Text = Fichier;
                    EntreesDeMenuTests.Trouve<Button>(Import, "vButtonTemplateOK").PerformClick();
                    Form Accepte = null;
                    Assert.True(FenetresDeTest.Pump(() => (Accepte = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ThemeAccept")) != null), "ThemeAccept");
                    EntreesDeMenuTests.Trouve<Button>(Accepte, "vButton3").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Accepte.IsDisposed && Import.IsDisposed), "imported");
                    Assert.Equal(Couleur, Parametre.CurrentUser.Params.GetValue("color0"));
                }
                finally
                {
                    System.IO.File.Delete(Fichier);
                }
            });
        }

        [Fact]
        public void TheServiceInformationNamesTheServiceTheClientIsConnectedTo()
        {
            Systeme(Service =>
            {
                // Système › Informations sur le service de réplication browses the page of the session's service, which names
                // it and lists its user (Mono's browser has no engine: it draws no page and keeps no address, so the page is read
                // here at the address the window gives it)
                Form Informations = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(WhoisBox));
                Uri Adresse = new Uri("http://" + SGBDM.Replicateur.Host + ":" + SGBDM.Replicateur.Port + "/");
                Assert.Equal("http://127.0.0.1:" + Service.Port + "/", Adresse.ToString());
                string Page = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(Adresse);
                Assert.Contains("<h1>" + Service.Daemon + "</h1>", Page);
                Assert.Contains("<td>systeme45</td>", Page);
                Informations.Close();
            });
        }

        [Fact]
        public void TheVideoDocumentationOpensOnItsEmptyListWithinTheScreen()
        {
            Systeme(Service =>
            {
                // Système › Documentation vidéos: no video catalogue, an empty list; the window and its Fermer on the screen
                Form Documentation = EntreesDeMenuTests.Ouvre(new MasterPlugin(), typeof(DocsVideo.Windoc));
                Assert.Equal(0, EntreesDeMenuTests.Trouve<TreeView>(Documentation, "vTreeView1").Nodes.Count);
                Assert.True(Documentation.Width <= Screen.PrimaryScreen.WorkingArea.Width && Documentation.Height <= Screen.PrimaryScreen.WorkingArea.Height, Documentation.Size.ToString());
                Assert.True(FenetresDeTest.EnVue(EntreesDeMenuTests.Trouve<Button>(Documentation, "vButtonTemplate1")));
                Documentation.Close();
            });
        }
    }
}
