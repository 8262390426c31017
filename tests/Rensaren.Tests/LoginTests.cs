/*
 * Exercises login against a local service started by BehindLicence.Start. Opening a RepStream
 * authenticates a user, takes a licence token of the profile's kind and fills the session's user,
 * rights, token and store. The window tests then show the main window, log in on it and drive
 * Système › Paramétrages through its private controls, reached by reflection. SGBDM.Replicateur,
 * Parametre.CurrentUser, ImpressionDirect.ParamIDirect.OptionIDirect and RensarenLogs.logs are
 * shared by the whole process, so each test saves what it changes and restores it in finally.
 * Being in the "Fenêtres" collection keeps xUnit from running these tests in parallel with the
 * others of that collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using MelnoBex;
using RepClient;
using RepClient.Constantes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The login path behind the licence check: the service's login, the client's session, the main window after it.</summary>
    [Collection("Fenêtres")]
    public class LoginTests
    {
        [Fact]
        public void DemoProfileLogsInAndTheSessionHoldsItsUserRightsTokenAndService()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // Login returns the stream that holds the session, and every assertion below reads
                // from it.
                RepStream Stream = BehindLicence.Login(Service, "gestion", "demo");

                // LinkState is a set of flags; the AND keeps only Authentificated, so other flags
                // set alongside it do not affect the check.
                Assert.NotEqual(0, (int)(Stream.LinkState & RepLinkStatus.Authentificated));
                Assert.Equal("gestion", Stream.CurrentUser.Name);
                Assert.Equal("49152", Stream.CurrentUser.No_Profil);
                Assert.Equal(TokenKind.Gestion, Stream.CurrentUser.ProfilToken);
                // The profile's rights (0,1,2,4,334) AND those the licence gives its kind of token
                Assert.Equal("0,1,2,4,334", Stream.CurrentRights.SaveToString());
                Assert.Equal(TokenKind.Gestion, Stream.CurrentToken.OriginalToken.Kind);
                // The token carries the store of the service the session opened on, so both
                // NoMagasin values must match.
                Assert.Equal(Stream.CurrentService.NoMagasin, Stream.CurrentToken.NoMagasin);
                Assert.Equal("16384", Stream.CurrentService.NoMagasin);
                // The client reads the database the service gave it
                Assert.Equal("rensaren", SGBDM.ListeConnexions.DbURL.Path);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndLeavesNoSession()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A refused login surfaces as a UEG_Exception carrying an error id, not as a
                // return value.
                logger.UEG_Exception Refus = Assert.Throws<logger.UEG_Exception>(() => BehindLicence.Login(Service, "gestion", "pas le bon"));

                Assert.Equal(33554494, Refus.UError.IdErr);
                // After the refusal the shared SGBDM.Replicateur must hold no link state, no user
                // and no connection, so nothing of the failed attempt can pass for a session.
                Assert.Equal(0, (int)SGBDM.Replicateur.LinkState);
                Assert.Null(SGBDM.Replicateur.CurrentUser);
                Assert.False(SGBDM.Replicateur.IsConnected);
            }
        }

        [Fact]
        public void TheOnlyTokenOfAKindServesOneSessionAtATime()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // The first station logs in on the shared SGBDM.Replicateur and keeps the
                // licence's management token until that link is closed below.
                BehindLicence.Login(Service, "gestion", "demo");
                // Poste2 is a second, independent RepStream that stands for another station on the
                // same service port.
                RepStream Poste2 = new RepStream();

                // The licence's one management token is taken: a second management station is refused
                logger.UEG_Exception Refus = Assert.Throws<logger.UEG_Exception>(() => Poste2.Open(null, "127.0.0.1", "gestion", "demo", new OpenConfig(), Service.Port));
                // A token already in use is refused with the same error id as a wrong password in
                // the test above.
                Assert.Equal(33554494, Refus.UError.IdErr);
                // another kind has its own token
                Poste2.Open(null, "127.0.0.1", "caisse", "demo", new OpenConfig(), Service.Port);
                Assert.Equal(TokenKind.Caisse, Poste2.CurrentToken.OriginalToken.Kind);
                // The same stream is closed before it is reopened as a management station.
                Poste2.Close();

                // Once the first station leaves, its token serves the next one
                SGBDM.Replicateur.Close(RepBrokeReason.NotBroken);
                // The open is retried inside the pump, and each refusal thrown meanwhile is
                // swallowed. Success is judged by CurrentUser being set, and Pump is asserted
                // true, so the token must become free within the pump's wait.
                Assert.True(FenetresDeTest.Pump(() =>
                {
                    try { Poste2.Open(null, "127.0.0.1", "gestion", "demo", new OpenConfig(), Service.Port); }
                    catch (logger.UEG_Exception) { }
                    return Poste2.CurrentUser != null;
                }));
                Poste2.Close();
            }
        }

        [Fact]
        public void APortThatIsNoNumberInTheDirectLoginBoxIsShownAsAFailedConnection()
        {
            FenetresDeTest.Run(() => FenetresDeTest.Modules(Gestionnaire =>
            {
                Form Principale = new Form();
                Principale.Show();
                // The start-up's login callback on the shared link stays this test's
                FieldInfo Rappels = typeof(RepStream).GetField("AfterLogin", BindingFlags.Instance | BindingFlags.NonPublic);
                // The private AfterLogin field's value is kept in Avant and written back in
                // finally, so whatever the direct login box stores there on the shared link does
                // not outlive this test.
                object Avant = Rappels.GetValue(SGBDM.Replicateur);
                try
                {
                    ExeDirect.Connexion Connexion = new ExeDirect.Connexion(Principale);
                    bool Echec = false;
                    Connexion.EvEchecConnection += delegate { Echec = true; };
                    string Message = null;
                    // While Connect runs, the boxes it opens are answered by a WinForms timer that
                    // ticks on the UI thread every 100 ms. The timer types a non-numeric port into
                    // each PConnexion box and presses OK, then reads and closes any message box
                    // that follows.
                    using (Timer Saisie = new Timer { Interval = 100 })
                    {
                        Saisie.Tick += (s, e) =>
                        {
                            // OpenForms is copied with ToList first, because clicking OK or
                            // closing a box while enumerating the live collection would change it.
                            foreach (ExeDirect.PConnexion Boite in Application.OpenForms.OfType<ExeDirect.PConnexion>().ToList())
                            {
                                Champ<TextBox>(Boite, "textBoxPort").Text = "port";
                                Champ<Button>(Boite, "buttonOK").PerformClick();
                            }
                            // The message box is found by its type name MessageBoxForm and its
                            // text is read from the private field msgbox_text.
                            foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                            {
                                Message = Champ<string>(Boite, "msgbox_text");
                                Boite.Close();
                            }
                        };
                        Saisie.Start();
                        // The timer stays alive for the whole of Connect and is disposed when the
                        // using block ends.
                        Connexion.Connect();
                    }
                    // Both conditions must hold: the bad port has to be reported through
                    // EvEchecConnection and also shown to the user as a non-empty message.
                    Assert.True(Echec);
                    Assert.False(string.IsNullOrEmpty(Message));
                }
                finally { Rappels.SetValue(SGBDM.Replicateur, Avant); }
            }));
        }

        /// <summary>
        /// Reads a private instance field by name through reflection and casts it to T. A wrong
        /// name makes GetField return null, so the call throws NullReferenceException; a wrong T
        /// throws InvalidCastException. Private fields declared in a base class are not found.
        /// </summary>
        internal static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Objet);
        }

        /// <summary>
        /// Walks a menu tree depth-first, yielding each item before its sub-items, so one LINQ
        /// query over the result sees entries at every level. Each item must be a VBaseMenuItem or
        /// the foreach cast throws.
        /// </summary>
        internal static IEnumerable<VBaseMenuItem> Entrees(Menu.MenuItemCollection Items)
        {
            foreach (VBaseMenuItem Item in Items)
            {
                yield return Item;
                foreach (VBaseMenuItem Sous in Entrees(Item.MenuItems))
                    yield return Sous;
            }
        }

        [Fact]
        public void AfterLoginTheMainWindowShowsTheEntriesTheRightsAllowAndSettingsListTheUsersOnes()
        {
            // The key is this test's own: 999 * 16384 + 33 = 16367649. The row with that key is
            // deleted before the insert, so the insert starts from no such row, and deleted again
            // in finally.
            const long NoParametre = 999 * 16384L + 33;
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A setting of the user's own, at the service's store (default: true)
                BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_magasin_profil WHERE no_params_magasin_profil = @no", "no", NoParametre);
                // The setting is stored for profile 49152 at store 16384, which are the gestion
                // user's profile and the service's store as the first test asserts, so logging in
                // as gestion below reads it.
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) VALUES (@no, 16384, 49152, 'VReport_NoBookFormat', 'False')", "no", NoParametre);
                try
                {
                    Connecte(Service, "gestion", Main =>
                    {
                        // AfterLogin loaded the user's settings
                        Assert.False(Parametre.CurrentUser.Params.GetBool("VReport_NoBookFormat"));

                        // Only entries bound to a plugin are kept; separators, whose Text is "-",
                        // are left out.
                        List<VBaseMenuItem> Items = Entrees(Main.Menu.MenuItems).Where(i => i.PluginEntry != null && i.Text != "-").ToList();
                        // Single also asserts that exactly one menu entry opens WinParams.
                        VBaseMenuItem Parametrages = Items.Single(i => i.PluginEntry.CallEntry == typeof(Parametrage.WinParams));
                        // Connected: the settings; Admin_ChangeProfils: the users; no LogApplicatif_Read: no system logs
                        Assert.True(Parametrages.Visible);
                        Assert.True(Items.Single(i => i.PluginEntry.CallEntry == typeof(BaseSetup.ParamProfils)).Visible);
                        Assert.False(Items.Single(i => i.PluginEntry.CallEntry == typeof(LogApplicatif.ListeLog)).Visible);
                        // For every leaf entry, its visibility must equal what its own
                        // PluginEntry.Control gives for the current licence and rights. Entries
                        // that have sub-menus are not checked by this loop.
                        foreach (VBaseMenuItem Item in Items.Where(i => i.MenuItems.Count == 0))
                            Assert.True(Item.Visible == Item.PluginEntry.Control(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights), Item.Text);

                        // Système › Paramétrages
                        Parametrages.PerformClick();
                        Parametrage.WinParams Fenetre = null;
                        Parametrage.ParamsUsers Liste = null;
                        // The pump waits until the window is among the open forms and its
                        // ParamsUsers has loaded MetierParametre. The assignments inside the
                        // lambda keep both objects for the asserts that follow.
                        Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                            && (Liste = Champ<Parametrage.ParamsUsers>(Fenetre, "ParamsUsers")).MetierParametre != null));
                        Assert.Equal("49152", Liste.MetierParametre.No_Profil);
                        Assert.Equal("16384", Liste.MetierParametre.No_Magasin);
                        // The window edits the user's own settings, so the False inserted above
                        // shows instead of the default true.
                        Assert.False(Liste.MetierParametre.GetBool("VReport_NoBookFormat"));
                        Assert.NotEmpty(Champ<ListView>(Liste, "listViewMainCategory").Items);
                        Fenetre.Close();
                    });
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_magasin_profil WHERE no_params_magasin_profil = @no", "no", NoParametre);
                }
            }
        }

        [Fact]
        public void SettingsSavedInParametragesComeBackIntoTheUsersBehaviourAndTheTicketPortAtTheNextLogin()
        {
            // The profile key is 999 * 16384 + 38, distinct from the 33 and 52 suffixes of the
            // other tests, so the rows deleted by no_profil in finally are this test's alone.
            const long NoProfil = 999 * 16384L + 38;
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // The profile gets every right: each CSTRights value as an int, duplicates removed
                // and joined with commas, the same form as the rights string asserted in the first
                // test.
                BehindLicence.Profil(Service.Daemon.SqlPool, NoProfil, "reglages38", string.Join(",", System.Enum.GetValues(typeof(CSTRights)).Cast<int>().Distinct()));
                FenetresDeTest.Run(() =>
                {
                    // The login replaces the user's comfort settings, settings and direct-print
                    // options for the whole process, so they are saved here and restored in
                    // finally. A fresh OptionIDirect makes the ticket port start out not read from
                    // any settings.
                    TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                    TemplateObjet.ParamsControl.IParamsValues Parametres = Parametre.CurrentUser.Params;
                    ImpressionDirect.ParamIDirect Impression = ImpressionDirect.ParamIDirect.OptionIDirect;
                    ImpressionDirect.ParamIDirect.OptionIDirect = new ImpressionDirect.ParamIDirect();
                    formRensaren Main = new formRensaren();
                    try
                    {
                        Main.Show();
                        BehindLicence.Login(Service, "reglages38", "demo");
                        FenetresDeTest.Pump(500);
                        Assert.False(ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage);

                        // Système › Paramétrages: in « Options générales › Affichage et délais de saisie » a search delay of
                        // 750 ms, in « Gestion des ventes › Ports d'impression » the ticket printer on a parallel port; Valider
                        Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
                        Parametrage.WinParams Fenetre = null;
                        Parametrage.ParamsUsers Liste = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                            && (Liste = Champ<Parametrage.ParamsUsers>(Fenetre, "ParamsUsers")).MetierParametre != null));
                        // Categorie searches the tree by name recursively: each item is returned
                        // if its name matches, otherwise the search goes into its Ordered
                        // children. FirstOrDefault stops at the first non-null result, so the
                        // first match depth-first wins, and null means no category has that name.
                        TemplateObjet.ParamsControl.CategoryTreeItem[] Arbre = Parametre.Params.Set.BuildCategoryTree("default");
                        // The variable is declared null first so that the lambda assigned to it
                        // can call itself through it.
                        System.Func<TemplateObjet.ParamsControl.CategoryTreeItem[], string, TemplateObjet.ParamsControl.CategoryTreeItem> Categorie = null;
                        Categorie = (Items, Nom) => Items.Select(c => c.Category.Name == Nom ? c : Categorie(c.Ordered.ToArray(), Nom)).FirstOrDefault(c => c != null);
                        // « Options de saisie par défaut » (default label empty: it shows the program's country) opens without
                        // an error box, whatever the system's culture
                        Liste.GetControls(Categorie(Arbre, "OptionsGeneralesSaisies"));
                        Liste.GetControls(Categorie(Arbre, "OptionsAffichage"));
                        // The latency control is looked up by its lowercase key only after the
                        // OptionsAffichage page has been built.
                        Champ<Dictionary<string, Parametrage.Controls.CParam>>(Liste, "ObjetsGraphiques")["paramslatencedesaisie"].ParamValue = 750;
                        Control Ports = Liste.GetControls(Categorie(Arbre, "OptionsPorts"));
                        // The port control is found by its Info text among all the nested controls
                        // of the ports page, and its only combo box is then set to LPT.
                        Control Ticket = SetupRensarenTests.Controles(Ports).OfType<Parametrage.Controls.ControlParamPort>().Single(c => c.Info == "Imprimante ticket");
                        SetupRensarenTests.Controles(Ticket).OfType<ComboBox>().Single().SelectedItem = Port.TypeDePort.LPT;
                        // The window edits its own settings object, not the session's one; the
                        // wait after Valider checks that the session's Params has become that very
                        // object.
                        Assert.NotSame(Liste.MetierParametre, Parametre.CurrentUser.Params);
                        Champ<Button>(Fenetre, "vButtonTemplateOk").PerformClick();
                        // saved, the window closed and the saved settings applied to the session (before it ends)
                        Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed && Parametre.CurrentUser.Params == Liste.MetierParametre));
                        FenetresDeTest.Pump(200);

                        // The next login reads them back: the behaviour the lists read, the port the till prints on
                        SGBDM.Replicateur.Close();
                        FenetresDeTest.Pump(500);
                        // OptionIDirect is replaced again, so the LPT port seen after the next
                        // login can only come from the saved settings.
                        ImpressionDirect.ParamIDirect.OptionIDirect = new ImpressionDirect.ParamIDirect();
                        BehindLicence.Login(Service, "reglages38", "demo");
                        Assert.True(FenetresDeTest.Pump(() => ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage));
                        Assert.Equal(750, Parametre.CurrentUser.Params.Comportement.LatenceDeSaisie);
                        // The port chosen was of type LPT; the settings read back give a
                        // TOptionLPT whose PortName is LPT1.
                        Assert.Equal("LPT1", Assert.IsType<Port.TOptionLPT>(ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket).PortName);
                    }
                    finally
                    {
                        // Runs whether or not the test passed. It closes the shared link, kills
                        // the window and restores the saved settings and print options, then
                        // deletes the profile's settings and the profile itself.
                        SGBDM.Replicateur.Close();
                        Main.Kill();
                        Parametre.CurrentUser.ConfortParams = Confort;
                        Parametre.CurrentUser.Params = Parametres;
                        ImpressionDirect.ParamIDirect.OptionIDirect = Impression;
                        BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "n", NoProfil);
                    }
                });
            }
        }

        /// <summary>Système › Paramétrages opened from the main window's menu, once its settings are read.</summary>
        private static Parametrage.WinParams Parametrages(formRensaren Main, out Parametrage.ParamsUsers Liste)
        {
            Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
            Parametrage.WinParams Fenetre = null;
            Parametrage.ParamsUsers Lue = null;
            // One pump waits for both the open window and its loaded list. The list is copied out
            // through Lue because a lambda cannot assign an out parameter.
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                && (Lue = Champ<Parametrage.ParamsUsers>(Fenetre, "ParamsUsers")).MetierParametre != null));
            Liste = Lue;
            return Fenetre;
        }

        /// <summary>The page of a category of settings as the window builds it; its settings' controls by name.</summary>
        private static Dictionary<string, Parametrage.Controls.CParam> Page(Parametrage.ParamsUsers Liste, string Nom)
        {
            System.Func<IEnumerable<TemplateObjet.ParamsControl.CategoryTreeItem>, TemplateObjet.ParamsControl.CategoryTreeItem> Categorie = null;
            // The same recursive search by name as in the test above, taking each item's Ordered
            // children as they come; an unknown name passes null to GetControls.
            Categorie = Items => Items.Select(c => c.Category.Name == Nom ? c : Categorie(c.Ordered)).FirstOrDefault(c => c != null);
            Liste.GetControls(Categorie(Parametre.Params.Set.BuildCategoryTree("default")));
            // The dictionary returned is the list's own, so it grows with every page built: a
            // later call still holds the controls of earlier pages, which the tests rely on.
            return Champ<Dictionary<string, Parametrage.Controls.CParam>>(Liste, "ObjetsGraphiques");
        }

        /// <summary>Ticks the given entries in the list of a setting of several sorted choices (044 CParamSortedMultiList), as a click on each box does.</summary>
        private static void Coche(Parametrage.Controls.CParam Reglage, params string[] Choix)
        {
            // Reaches the setting's inner BListView through two private fields. In each row,
            // column 1 holds the choice's text and column 0 its check box.
            Listes.BListView Lignes = Champ<Listes.BListView>(Champ<AvControl.ControlList>(Reglage, "_CtrlList"), "bListView1");
            List<Listes.BListViewItem> Cochees = Lignes.Items.Cast<Listes.BListViewItem>().Where(l => Choix.Contains((string)l.data[1].donnee)).ToList();
            // Every choice asked for must match a row; a misspelt choice makes the count differ
            // and the test fail.
            Assert.Equal(Choix.Length, Cochees.Count);
            foreach (Listes.BListViewItem Ligne in Cochees)
                Ligne.data[0].Check = CheckState.Checked;
            // After the boxes are ticked, the list's private handler bPanel_EvCheckBoxChange is
            // invoked with the ticked rows and the first column, the same call a click on the
            // boxes leads to, so the setting takes the new ticks.
            typeof(Listes.BListView).GetMethod("bPanel_EvCheckBoxChange", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Lignes, new object[] { Lignes, new Listes.EventArgsCheckBox(Cochees, Lignes.Columns[0]) });
        }

        /// <summary>
        /// The main window shown and a profile of the test's own (every right) logged in on it, as a user starts the program;
        /// the profile, its settings and what the login changes for the process are removed after Test.
        /// </summary>
        internal static void Connecte(BehindLicence.Service Service, System.Action<formRensaren> Test)
        {
            // The key 999 * 16384 + 52 is this helper's own, and the profile gets every right, so
            // every menu entry and settings page is open to the test.
            const long NoProfil = 999 * 16384L + 52;
            BehindLicence.Profil(Service.Daemon.SqlPool, NoProfil, "reglages52", string.Join(",", System.Enum.GetValues(typeof(CSTRights)).Cast<int>().Distinct()));
            // The profile and its settings rows are deleted in finally, whether Test passes or
            // throws.
            try { Connecte(Service, "reglages52", Test); }
            finally { BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "n", NoProfil); }
        }

        /// <summary>The main window shown and the user logged in on it; what the login and exit change for the whole process given back after Test.</summary>
        private static void Connecte(BehindLicence.Service Service, string Utilisateur, System.Action<formRensaren> Test)
        {
            FenetresDeTest.Run(() =>
            {
                // The session's settings are saved before the login replaces them and written back
                // after Test, so later tests start from the same Parametre.CurrentUser.
                TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                TemplateObjet.ParamsControl.IParamsValues Parametres = Parametre.CurrentUser.Params;
                formRensaren Main = new formRensaren();
                try
                {
                    Main.Show();
                    BehindLicence.Login(Service, Utilisateur, "demo");
                    FenetresDeTest.Pump(500);
                    Test(Main);
                }
                finally
                {
                    // The shared link is closed even when Test throws, so the next test's login
                    // starts with no session open.
                    SGBDM.Replicateur.Close();
                    Main.Kill();
                    Parametre.CurrentUser.ConfortParams = Confort;
                    Parametre.CurrentUser.Params = Parametres;
                }
            });
        }

        [Fact]
        public void TheSettingsTheModulesReadShowWithTheirDefaultAndComeBackAtTheNextLoginAndValiderLogsNoErrorOfClients()
        {
            // Their default, then the value saved; the icon pack has no other choice than its default
            Dictionary<string, object[]> Reglages = new Dictionary<string, object[]> {
                { "paramsmajventeauto", new object[] { true, false } }, { "paramsmajnegatif", new object[] { true, false } },
                { "paramsavoirsjour", new object[] { 0, 30 } }, { "intervalleverifalertesstock", new object[] { 1, 5 } },
                { "paramsiconpack", new object[] { TemplateObjet.ParamsControl.TypeParametre.IconPacks.Defaut, TemplateObjet.ParamsControl.TypeParametre.IconPacks.Defaut } },
                { "toolbarsize", new object[] { 32, 48 } }, { "toolbarcompo", new object[] { "", "system|Parametrage.WinParams\n" } }, { "ralvemexcarte", new object[] { "", "6553600" } } };
            List<string> Journal = new List<string>();
            // Journal is only read and written under a lock on itself.
            logger.LogMsgEventHandler Ecrit = Entree => { lock (Journal) Journal.Add(Entree.Message); };
            // The using covers the whole try/finally, so the cleanup in finally runs while the
            // service and its SqlPool are still open.
            using (BehindLicence.Service Service = BehindLicence.Start())
                try
                {
                    Connecte(Service, Main =>
                    {
                        // Each on its page (Options générales, Fichier client, Gestion des ventes › Options de ventes) with its default
                        Parametrage.ParamsUsers Liste;
                        Parametrage.WinParams Fenetre = Parametrages(Main, out Liste);
                        // Page is called for each of the three pages in turn; the dictionary from
                        // the last call then holds the controls of all of them.
                        Page(Liste, "OptionsGenerales");
                        Page(Liste, "Client");
                        Dictionary<string, Parametrage.Controls.CParam> Controles = Page(Liste, "OptionsVente");
                        foreach (KeyValuePair<string, object[]> Reglage in Reglages)
                            Assert.Equal(Reglage.Value[0], Controles[Reglage.Key].ParamValue);
                        // Changed in their controls, once the card type's box has read its choice
                        FenetresDeTest.Pump(1000);
                        // Every setting except toolbarcompo is set directly; that one is a list of
                        // choices and is ticked through Coche, as a user would do it.
                        foreach (KeyValuePair<string, object[]> Reglage in Reglages.Where(r => r.Key != "toolbarcompo"))
                            Controles[Reglage.Key].SetParametre = Reglage.Value[1];
                        Coche(Controles["toolbarcompo"], "system|Parametrage.WinParams");
                        // Equals compares boxed values, so the int 30 matches an int but not a
                        // long. The pump waits until every control shows its new value.
                        Assert.True(FenetresDeTest.Pump(() => Reglages.All(r => Equals(r.Value[1], Controles[r.Key].ParamValue))));

                        // Valider: saved through the service, applied to the session, no module's error logged
                        logger.RensarenLogs.logs.NewLogWarning += Ecrit;
                        Champ<Button>(Fenetre, "vButtonTemplateOk").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed && Parametre.CurrentUser.Params == Liste.MetierParametre));
                        FenetresDeTest.Pump(500);
                        lock (Journal) Assert.Empty(Journal.Where(m => m.Contains("propagation")));

                        // The next login reads them back
                        SGBDM.Replicateur.Close();
                        FenetresDeTest.Pump(500);
                        BehindLicence.Login(Service, "reglages52", "demo");
                        // After the new login the settings must be a new object, not the one the
                        // window saved, and ToolBarSize must read 48, which shows the saved values
                        // have been loaded.
                        Assert.True(FenetresDeTest.Pump(() => Parametre.CurrentUser.Params != Liste.MetierParametre && Parametre.CurrentUser.Params.GetInt32("ToolBarSize") == 48));
                        foreach (KeyValuePair<string, object[]> Reglage in Reglages)
                            Assert.Equal(Reglage.Value[1], Parametre.CurrentUser.Params.GetValue(Reglage.Key));
                    });
                }
                finally
                {
                    // Detaches the handler from the process-wide logger, then deletes from
                    // params_magasin the rows of four of the saved keys.
                    logger.RensarenLogs.logs.NewLogWarning -= Ecrit;
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM params_magasin WHERE params_key IN ('paramsmajventeauto', 'paramsmajnegatif', 'paramsavoirsjour', 'intervalleverifalertesstock')");
                }
        }

        [Fact]
        public void AToolBarOfTwoMenuEntriesChosenInParametragesShowsTheirTwoButtonsOnceValidated()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
                Connecte(Service, Main =>
                {
                    ToolStrip Barre = Champ<ToolStrip>(Main, "toolStripBox");
                    // The new profile's toolbar starts empty, so after Valider exactly the two
                    // ticked entries must appear.
                    Assert.Empty(Barre.Items);
                    // « Composition de la barre d'outils » (Options générales): the till and the sales list, Valider
                    Parametrage.ParamsUsers Liste;
                    Parametrage.WinParams Fenetre = Parametrages(Main, out Liste);
                    // Choices are named as module|type, the same form as
                    // system|Parametrage.WinParams in the test above.
                    Coche(Page(Liste, "OptionsGenerales")["toolbarcompo"], "Ventes|Ventes.AutoVente", "Ventes|Ventes.ListeVentes");
                    Champ<Button>(Fenetre, "vButtonTemplateOk").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed && Barre.Items.Count == 2));
                    // Each button's Tag is the PluginEntry it opens, and the buttons are compared
                    // in the order the choices were given.
                    Assert.Equal(new[] { typeof(Ventes.AutoVente), typeof(Ventes.ListeVentes) }, Barre.Items.Cast<ToolStripItem>().Select(b => ((PlugIns.PluginEntry)b.Tag).CallEntry));
                    // Every button must be visible and carry an image.
                    Assert.All(Barre.Items.Cast<ToolStripItem>(), b => Assert.True(b.Visible && b.Image != null));
                });
        }
    }
}
