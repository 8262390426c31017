/*
 * Integration tests start a head office replication service and a store service linked under it. A
 * client logs in to one of them, writes a row through it and then polls the other's base until the
 * row arrives, or checks that it stays away. The rows are written by saving a business object, by
 * sending instructions to the replicator, by running an operation straight on the head office, by
 * a replication-control task or by the connection light's menu. SiegeEtMagasin wraps every test,
 * while Attendre and FenetresDeTest.Pump do the polling. The client's login decides which service
 * a following SendToReplicateur goes through.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DalvaFen.Constantes;
using LienSGBDM;
using RepClient.RepMessaging;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A head office's service (MisaTia/conf/repdconf.xml, database rensaren) and a store's under it
    /// (repdconf-magasin.xml, database rensaren_magasin), started as the README starts them; the client logs in to one
    /// or the other behind the check and writes through it, the other's base is read after.
    /// </summary>
    [Collection("Fenêtres")]
    public class PropagationTests
    {
        /// <summary>
        /// Tests compare with ==, not HasFlag, so a link that works in one direction only does not
        /// count as linked.
        /// </summary>
        internal const RepState.PropagateWay LesDeuxSens = RepState.PropagateWay.Send | RepState.PropagateWay.Receive;

        /// <summary>Both services, the store's once linked to the head office; its line is removed from both bases after.</summary>
        internal static void SiegeEtMagasin(Action<BehindLicence.Service, BehindLicence.Service> Test)
        {
            // The head office starts outside the try, so if it fails to start there is nothing to
            // clean. Magasin stays null until the store has started, which lets the finally skip
            // the store's cleanup.
            BehindLicence.Service Siege = BehindLicence.Start();
            BehindLicence.Service Magasin = null;
            try
            {
                Magasin = BehindLicence.StartMagasin(Siege);
                // A failed assertion here or inside Test throws, and the finally below still
                // disposes both services and deletes the rows.
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == LesDeuxSens, 30), "store linked to its head office");
                Test(Siege, Magasin);
            }
            finally
            {
                // The store is disposed and cleaned first. The head office is disposed last, after
                // its own row 1 has been deleted.
                if (Magasin != null)
                {
                    Magasin.Dispose();
                    BaseLocale.Executer(Magasin.Daemon.SqlPool, "DELETE FROM rep_replicateur WHERE no_rep_replicateur = 1");
                }
                BaseLocale.Executer(Siege.Daemon.SqlPool, "DELETE FROM rep_replicateur WHERE no_rep_replicateur = 1");
                Siege.Dispose();
            }
        }

        /// <summary>
        /// The condition is evaluated before the deadline is checked, so it runs at least once even
        /// with 0 seconds. Polling happens every 200 ms, which gives roughly 150 checks for 30
        /// seconds. An exception from Condition propagates.
        /// </summary>
        internal static bool Attendre(Func<bool> Condition, int Secondes)
        {
            DateTime Fin = DateTime.Now.AddSeconds(Secondes);
            while (!Condition())
            {
                if (DateTime.Now > Fin)
                    return false;
                System.Threading.Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>
        /// Parameters are passed as name/value pairs, for example "n", Nom. The scalar is converted
        /// with Convert.ToInt64, so a COUNT(*) gives a long that can be compared with 1L.
        /// </summary>
        internal static long Compte(BehindLicence.Service Service, string Sql, params object[] Parametres)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, Sql, Parametres));
        }

        [Fact]
        public void ABrandCreatedAtTheStoreReachesTheHeadOfficeAndAPriceSetThereReachesTheStoreButNotAnotherStoresPrice()
        {
            // Eight hex characters of a GUID keep this brand apart from those of earlier runs. The
            // finally deletes it.
            string Nom = "marque " + Guid.NewGuid().ToString("N").Substring(0, 8);
            object Prix = null;
            SiegeEtMagasin((Siege, Magasin) =>
            {
                // The head office's current price is kept so that the finally can write it back
                // into both bases.
                Prix = BaseLocale.Lire(Siege.Daemon.SqlPool, "SELECT pva FROM article WHERE no_article = 8192001");
                try
                {
                    // Logging in to the store makes the brand's save go through the store's
                    // service.
                    BehindLicence.Login(Magasin, "gestion", "demo");
                    norteRo.Metier.BaseSetup.MetierMarque Marque = new norteRo.Metier.BaseSetup.MetierMarque(null);
                    Marque.SetMarqueNom(Nom);
                    Marque.SetMarqueNoPays(16384);
                    Marque.Sauvegarde(new ContexteFrontEnd(new ProgressTraitment()), false);
                    // The count at the store is read at once, but the head office's count is
                    // polled for up to 60 seconds.
                    Assert.Equal(1L, Compte(Magasin, "SELECT COUNT(*) FROM marque WHERE nom = @n", "n", Nom));
                    Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM marque WHERE nom = @n", "n", Nom) == 1, 60), "brand at the head office");

                    // The client's session switches to the head office, so both instruction sets
                    // below go through its service.
                    BehindLicence.Login(Siege, "gestion", "demo");
                    // First a price of the depot's article for the depot alone: the store's service is sent only what concerns its store
                    Instructions PrixDepot = new Instructions();
                    // The last argument of InstructionUpdate is the article number whose row the
                    // price updates.
                    PrixDepot.Add(new InstructionUpdate("article", new Field[] { new Field("pva", 61.5m) }, "83591168"));
                    new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(PrixDepot, RepPriorities.Normal, JobTypes.Replication, new[] { "83574784" });
                    Instructions Prix2 = new Instructions();
                    Prix2.Add(new InstructionUpdate("article", new Field[] { new Field("pva", 71.5m) }, "8192001"));
                    // This update carries null instead of a destination list.
                    new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Prix2, RepPriorities.Normal, JobTypes.Replication, null);
                    // The check below runs only after this later price has reached the store.
                    Assert.True(Attendre(() => Convert.ToDecimal(BaseLocale.Lire(Magasin.Daemon.SqlPool, "SELECT pva FROM article WHERE no_article = 8192001")) == 71.5m, 60), "price at the store");
                    // The head office holds the depot price of 61.5, while the store still has the
                    // 45 that the finally restores.
                    Assert.Equal(new[] { 61.5m, 45m }, new[] { Siege, Magasin }.Select(S => Convert.ToDecimal(BaseLocale.Lire(S.Daemon.SqlPool, "SELECT pva FROM article WHERE no_article = 83591168"))));
                }
                finally
                {
                    // The restore is written directly into each base, not replicated, and it runs
                    // even when an assertion failed.
                    foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                        BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE article SET pva = @p WHERE no_article = 8192001; UPDATE article SET pva = 45 WHERE no_article = 83591168; DELETE FROM marque WHERE nom = @n", "p", Prix, "n", Nom);
                }
            });
        }

        /// <summary>A season written through the client's session, as the client writes its rows (writebase)</summary>
        internal static void Saison(string Libelle)
        {
            // The insert goes through whichever service the client last logged in to, with no
            // destination list.
            Instructions Insert = new Instructions();
            Insert.Add(new InstructionInsert("saison", new Field("libelle", Libelle)));
            new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Insert, RepPriorities.Normal, JobTypes.Replication, null);
        }

        [Fact]
        public void WithTheHeadOfficeStoppedTheStoreStillWritesAndItsOperationsArriveOnceItIsBack()
        {
            // A full GUID keeps the label unique across runs. This test leaves the season rows in
            // place.
            string Libelle = "saison " + Guid.NewGuid().ToString("N");
            SiegeEtMagasin((Siege, Magasin) =>
            {
                // Only the daemon is stopped; the test waits until the store sees no propagation
                // in either direction.
                Siege.Daemon.Stop();
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == RepState.PropagateWay.None, 30), "store alone");

                // With the head office down, the store's login still succeeds and the write goes
                // through it.
                BehindLicence.Login(Magasin, "gestion", "demo");
                Saison(Libelle);
                Assert.Equal(1L, Compte(Magasin, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));
                Assert.Equal(0L, Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));

                // The season arriving within 60 seconds of the restart shows that the store held
                // the operation while it was alone.
                Siege.Daemon.Start();
                Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle) == 1, 60), "season at the head office once it is back");
                // The link must be complete again before SiegeEtMagasin's cleanup runs.
                Assert.True(Attendre(() => Magasin.Daemon.Etat.IsPropagating == LesDeuxSens, 30), "store linked again");
            });
        }

        [Fact]
        public void OperationsHeldByBothServicesAreCleanedFromBothBases()
        {
            string Premiere = "saison " + Guid.NewGuid().ToString("N"), Seconde = "saison " + Guid.NewGuid().ToString("N");
            SiegeEtMagasin((Siege, Magasin) =>
            {
                BehindLicence.Login(Magasin, "gestion", "demo");
                Saison(Premiere);
                // The operation is found by a LIKE on its instruction text, because the unique
                // label appears in it.
                long Operation = Convert.ToInt64(BaseLocale.Lire(Magasin.Daemon.SqlPool, "SELECT op_id FROM operations WHERE instruction LIKE @l", "l", "%" + Premiere + "%"));
                // The head office is expected to hold the same op_id as the store.
                Assert.True(Attendre(() => Compte(Siege, "SELECT COUNT(*) FROM operations WHERE op_id = @o", "o", Operation) == 1, 60), "operation at the head office");
                // The last operation of a service and priority stays: the next one lets the first go
                Saison(Seconde);
                // Each base gets up to 60 seconds of its own to drop the first operation.
                foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                    Assert.True(Attendre(() => Compte(Service, "SELECT COUNT(*) FROM operations WHERE op_id = @o", "o", Operation) == 0, 60), "operation cleaned at " + Service.Daemon);
                // This is read without waiting, after the first operation's cleanup has been seen
                // in both bases.
                Assert.Equal(1L, Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Seconde));
            });
        }

        /// <summary>What the main window's connection light tells of the propagation (its tooltip's last line)</summary>
        static bool Montre(Rensaren.formRensaren Main, string Propagation)
        {
            // Reflection reads the private field DiodeRepLink, so renaming that field breaks this
            // helper.
            Control Voyant = (Control)typeof(Rensaren.formRensaren).GetField("DiodeRepLink", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Main);
            return Main.vToolTip.GetToolTip(Voyant).EndsWith("Propagation des données: " + Propagation);
        }

        /// <summary>The replication-control task's options as the task record's tab saves them, Action chosen in its list</summary>
        static string OptionsDuControle(RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep Action)
        {
            // A new task record's window is shown, and its options tab for the control task is
            // read while the window is still open.
            CronDesigner.CronTabRecord Fiche = new CronDesigner.CronTabRecord();
            using (Form F = Fiche.GetNewRecordWindow())
            {
                F.Show();
                Control Options = (Control)OptionsDesTachesTests.Onglet(Fiche, typeof(RepDaemon.TachesCron.ControleReplication), "");
                // Single throws unless the tab holds exactly one enum combo box.
                MelnoBex.AvComboBoxEnum Liste = Options.Controls.OfType<MelnoBex.AvComboBoxEnum>().Single();
                // The item is matched by its shown text against the enum value's description, as a
                // user would pick it.
                Liste.SelectedItem = Liste.Items.Cast<object>().Single(i => Liste.GetItemText(i) == EnumDescription.ReturnDescription(Action));
                // The options string is saved before the using block disposes the window.
                return ((RepGestionBase.Utilitaire.TacheCron.ICronConfControl)Options).SaveToString();
            }
        }

        [Fact]
        public void TheReplicationControlTaskStopsTheStoresSendingUntilTheTaskThatResumesIt()
        {
            // Plugins are loaded from the test's own directory before the task record window is
            // built.
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            string Libelle = "saison " + Guid.NewGuid().ToString("N");
            // The main window is logged in to the store, so its connection light shows the store's
            // propagation.
            SiegeEtMagasin((Siege, Magasin) => LoginTests.Connecte(Magasin, Main =>
            {
                Assert.True(FenetresDeTest.Pump(() => Montre(Main, "En marche")), "running");

                // Système › Gestion des tâches automatisées: the task among the others, its action chosen in its options, run now
                foreach (RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep Action in new[] { RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUpload, RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.ResumeUpload })
                {
                    // The launch arguments carry the control task's type and the options string
                    // saved by its tab.
                    RepGestionBase.Utilitaire.TacheCron.CronTacheLaunchArgs Tache = new RepGestionBase.Utilitaire.TacheCron.CronTacheLaunchArgs("contrôle", "CronDesigner", typeof(RepDaemon.TachesCron.ControleReplication), RepGestionBase.Utilitaire.TacheCron.CronTabOptions.None, OptionsDuControle(Action));
                    // The task is sent straight to the replicator, and each of the two actions
                    // must be answered with code 250.
                    Assert.Equal(250, (int)SGBDM.Replicateur.Send(new ProgressTraitment(), Tache.GetQuery()).AnswerCode);
                    // The season is written only while sending is paused, so the resume that
                    // follows is what must deliver it.
                    if (Action == RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUpload)
                    {
                        Assert.True(FenetresDeTest.Pump(() => Montre(Main, "Réception des données seulement")), "receiving only");
                        Saison(Libelle);
                        // A fixed 5 seconds of pumping is used here, because an absence cannot be
                        // polled for.
                        FenetresDeTest.Pump(5000);
                        Assert.Equal(0L, Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));
                    }
                }
                Assert.True(FenetresDeTest.Pump(() => Montre(Main, "En marche")), "running again");
                // Pump takes milliseconds, unlike Attendre, so 60000 is one minute.
                Assert.True(FenetresDeTest.Pump(() => Compte(Siege, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle) == 1, 60000), "season sent once resumed");
            }));
        }

        /// <summary>The connection light's menu as a right click opens it (its items named for the service's state): the item Texte clicked</summary>
        static void Menu(Rensaren.formRensaren Main, string Texte)
        {
            Control Voyant = (Control)typeof(Rensaren.formRensaren).GetField("DiodeRepLink", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Main);
            // OnPopup is protected, so it is invoked by reflection so that the menu's items are
            // built for the service's current state, as a right click builds them.
            typeof(ContextMenu).GetMethod("OnPopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Voyant.ContextMenu, new object[] { EventArgs.Empty });
            // Single throws unless exactly one item carries that text.
            MenuItem Item = Voyant.ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == Texte);
            Assert.True(Item.Enabled);
            Item.PerformClick();
        }

        [Fact]
        public void TheConnectionLightsMenuStopsTheReceptionFromTheHeadOfficeUntilItIsResumed()
        {
            string Libelle = "saison " + Guid.NewGuid().ToString("N");
            SiegeEtMagasin((Siege, Magasin) => LoginTests.Connecte(Magasin, Main =>
            {
                Assert.True(FenetresDeTest.Pump(() => Montre(Main, "En marche")), "running");
                Menu(Main, "Arrêter la réception des données depuis le service superviseur");
                Assert.True(FenetresDeTest.Pump(() => Montre(Main, "Envoi des données seulement")), "sending only");

                // A season written at the head office (by a task of its own) stays there
                Operation Ecriture = new Operation();
                Ecriture.Instructions.Add(new InstructionInsert("saison", new Field("libelle", Libelle)));
                // The connection is taken from the head office's pool and handed back in the
                // finally, even when processing throws.
                System.Data.IDbConnection Cnx = Siege.Daemon.SqlPool.GetConnection(null);
                try { Ecriture.TraitementOperation(new ProgressTraitment(), Siege.Daemon.CreateEnvironment(), Cnx); }
                finally { Siege.Daemon.SqlPool.Close(Cnx); }
                // Five seconds of pumping give the stopped reception a chance to show that it lets
                // nothing through.
                FenetresDeTest.Pump(5000);
                Assert.Equal(0L, Compte(Magasin, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle));

                // Resuming goes through the same menu, where the item's text now names the
                // opposite action.
                Menu(Main, "Reprendre la réception des données depuis le service superviseur");
                Assert.True(FenetresDeTest.Pump(() => Montre(Main, "En marche")), "running again");
                Assert.True(FenetresDeTest.Pump(() => Compte(Magasin, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Libelle) == 1, 60000), "season received once resumed");
            }));
        }

        /// <summary>Système › Schéma de la réplication opened from the main window's menu, its list given to Test, closed after</summary>
        static void Schema(Rensaren.formRensaren Main, Action<Listes.BListView> Test)
        {
            // Fenetre stays null until the window is found, so the finally closes only a window
            // that actually opened.
            Form Fenetre = null;
            try
            {
                // The menu entry is found by the window type it opens rather than by its text, and
                // then clicked.
                LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Rensaren.Configuration.VisualRepConf)).PerformClick();
                // The window opens asynchronously, so open forms are polled until it appears.
                Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Rensaren.Configuration.VisualRepConf>().FirstOrDefault()) != null), "window");
                // Find searches child controls recursively for the list named repBrowseMem.
                Test(Fenetre.Controls.Find("repBrowseMem", true).OfType<Listes.BListView>().Single());
            }
            finally
            {
                if (Fenetre != null)
                    Fenetre.Close();
            }
        }

        /// <summary>The row of the service of that name reads that state within the seconds given</summary>
        static bool Lit(Listes.BListView Liste, string Service, string Etat, int Secondes = 30)
        {
            // Column 5 holds the service name and column 4 its state. The seconds are turned into
            // milliseconds for Pump.
            return FenetresDeTest.Pump(() => Liste.Items.Cast<Listes.BListViewItem>().Any(l => Convert.ToString(l.data[5].donnee) == Service && Convert.ToString(l.data[4].donnee) == Etat), Secondes * 1000);
        }

        [Fact]
        public void TheReplicationSchemaShowsTheHeadOfficeAndTheStoreUnderItOnlineWithItsLastSynchroAndFromTheStoreTheHeadOfficeUntilItStops()
        {
            SiegeEtMagasin((Siege, Magasin) =>
            {
                // The head office's row, in both bases, at the port it listens on here (repdconf.xml's 3000 in 2_basedata.sql)
                foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE rep_replicateur SET port = @p WHERE no_rep_replicateur = 0", "@p", Siege.Port);
                // The finally puts port 3000 back into both bases.
                try
                {
                    LoginTests.Connecte(Siege, Main => Schema(Main, Liste =>
                    {
                        // Its row: name, state, its supervisor's name, its last synchronisation a moment ago
                        Listes.BListViewItem Ligne = null;
                        // The store's row is polled for up to 30 seconds until it reads online.
                        Assert.True(FenetresDeTest.Pump(() => (Ligne = Liste.Items.Cast<Listes.BListViewItem>().FirstOrDefault(l => Convert.ToString(l.data[5].donnee) == "magasin" && Convert.ToString(l.data[4].donnee) == "En ligne")) != null, 30000), "store online");
                        // Column 8 holds the supervisor's name.
                        Assert.Equal("maître", Convert.ToString(Ligne.data[8].donnee));
                        // Column 12 holds an object array whose first element is the number of
                        // seconds as an int; any other type makes this cast throw.
                        int Secondes = (int)((object[])Ligne.data[12].donnee)[0];
                        // Zero to sixty seconds counts as a synchronisation a moment ago.
                        Assert.InRange(Secondes, 0, 60);
                        // The head office's own row, without supervisor, online too
                        Assert.True(Lit(Liste, "maître", "En ligne"), "head office online");
                    }));
                    // From the store's client: its supervisor online while it runs, disconnected once it is stopped
                    LoginTests.Connecte(Magasin, Main => Schema(Main, Liste =>
                    {
                        // Seen from the store's client, the head office's row must read online
                        // before the head office is stopped.
                        Assert.True(Lit(Liste, "maître", "En ligne"), "head office online from the store");
                        Siege.Daemon.Stop();
                        // Disconnection gets up to 90 seconds to show. The finally and
                        // SiegeEtMagasin's cleanup still run on the stopped head office.
                        Assert.True(Lit(Liste, "maître", "Déconnecté", 90), "head office disconnected from the store");
                    }));
                }
                finally
                {
                    foreach (BehindLicence.Service Service in new[] { Siege, Magasin })
                        BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE rep_replicateur SET port = 3000 WHERE no_rep_replicateur = 0");
                }
            });
        }
    }
}
