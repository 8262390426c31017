using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using Listes;
using ObnoTor;
using ObnoTor.FormFlottante;
using PlugIns;
using RepGestionSQL;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 005's linkers (LieurFiche, LieurMouvements) on the demo model CH100, behind the login: the items of
    /// their menus as the lists that carry them build them (009's model prices, 020's stock sheet tabs).
    /// </summary>
    [Collection("Fenêtres")]
    public class LieurTests
    {
        private const BindingFlags Tous = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private static readonly SqlConnectionsPool Pool = new SqlConnectionsPool { DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };
        private const long No = 990042000L;

        private static T Champ<T>(object Objet, string Nom)
        {
            for (Type T0 = Objet.GetType(); T0 != null; T0 = T0.BaseType)
            {
                FieldInfo F = T0.GetField(Nom, Tous);
                if (F != null) return (T)F.GetValue(Objet);
            }
            throw new ArgumentException(Nom);
        }

        /// <summary>
        /// Logged in with a profile of the test's own (stock sheet, stock alerts, markdown plans, transfers), the
        /// plug-ins loaded and given the session's rights as formRensaren does, under a main window.
        /// </summary>
        private static void Connecte(string Nettoyage, Action Test)
        {
            BehindLicence.Profil(Pool, No, "lieur", "0,1,2,155,156,210,241");
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "lieur", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = BehindLicence.Principale();
                        PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
                        PluginManager.DefaultManager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
                        try { Test(); }
                        finally
                        {
                            // The last opened first: an owner stays disabled while its owned window is open; those of this thread
                            // only (another test's window, of a thread that ended, is no longer driven)
                            foreach (Form Ouverte in Application.OpenForms.Cast<Form>().Reverse().Where(f => !f.InvokeRequired).ToArray())
                                if (Ouverte is VForm) ((VForm)Ouverte).Kill(); else Ouverte.Close();
                        }
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; " + Nettoyage, "@n", No);
            }
        }

        /// <summary>The item of the list's context menu, once the menu opened (its Popup) on the selected row.</summary>
        private static MenuItem Item(BListView Liste, string Texte)
        {
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Liste.MBrowse, new object[] { EventArgs.Empty });
            return Liste.MBrowse.MenuItems.Cast<MenuItem>().Single(m => m.Text == Texte);
        }

        /// <summary>The list of models of 009's model prices (005 AvModele and its LieurFiche), the demo model selected.</summary>
        private static Browse.Browse Modeles()
        {
            Clients.Carte.SaisieModeleCarte Fenetre = new Clients.Carte.SaisieModeleCarte { No_Ent = "245760" };
            Fenetre.Show();
            Browse.Browse Liste = Champ<Browse.Browse>(Champ<TelleLio.AvModele>(Fenetre, "avModele"), "browseModele");
            Liste.GeneListe();
            GestionVteFenetresTests.Selectionne(Liste, "327680");
            return Liste;
        }

        /// <summary>The stock sheet of Analyses › Fiche Stock on the demo model, the tab named shown once read.</summary>
        private static TabForm Onglet(string Nom)
        {
            PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new FicheStock.PlugInfos(), "&Analyses|&Fiche Stock");
            Entree.Launch();
            FicheStock.FSMere Fiche = Application.OpenForms.OfType<FicheStock.FSMere>().Single();
            ConteneurTabForm Conteneur = Champ<ConteneurTabForm>(Fiche, FicheStock.FSMere.Tab1ControlName);
            TabForm Tab = Conteneur.TabForms.Cast<TabForm>().Single(t => t.GetType().Name == Nom);
            Conteneur.SelectedIndex = Conteneur.TabForms.IndexOf(Tab);
            Fiche.CurrentMagasin.Checked = true;
            Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1");
            GestionVteFenetresTests.Selectionne(Modeles, "327680");
            Modeles.AnnounceNewSelection();
            return Tab;
        }

        private static T Controle<T>(Form Fenetre, string Nom) where T : Control
        {
            return (T)Fenetre.Controls.Find(Nom, true).Single();
        }

        private static T Ouverte<T>() where T : Form
        {
            T Fenetre = null;
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<T>().FirstOrDefault()) != null), typeof(T).Name);
            return Fenetre;
        }

        private static void Choisit(ComboBox Liste, string NoMagasin)
        {
            Liste.SelectedItem = Liste.Items.Cast<InfosReaders.InfosMagasin>().Single(m => m.NoMagasin == NoMagasin);
        }

        [Fact]
        public void AManualTransferOfTheDemoModelToTheDepotIsWrittenThenClosed()
        {
            string Libelle = "lieur " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Lignes = "(SELECT no_ligtra FROM ligtra WHERE no_enttra IN (SELECT no_enttra FROM enttra WHERE libelle = '" + Libelle + "'))";
            Func<long, int> StockS = Magasin => Convert.ToInt32(BaseLocale.Lire(Pool, "SELECT COALESCE(SUM(a.stock), 0) FROM article AS a JOIN libtaille AS lt ON lt.no_libtaille = a.no_libtaille " +
                "WHERE a.no_critmod = 327680 AND a.no_magasin = @m AND lt.libelle = 'S'", "@m", Magasin));
            int Avant = StockS(16384);
            // (the depot's articles of the model are the demo's, 3_demo.sql)
            Connecte("DELETE FROM dettra WHERE no_ligtra IN " + Lignes + "; DELETE FROM ligtra WHERE no_ligtra IN " + Lignes + "; DELETE FROM enttra WHERE libelle = '" + Libelle + "';", () =>
            {
                Browse.Browse Liste = Modeles();
                Item(Liste, "Transférer ce modèle").PerformClick();
                Mouvements.EnteteTransfert Entete = Ouverte<Mouvements.EnteteTransfert>();
                Choisit(Controle<ComboBox>(Entete, "vMagasinE"), "16384");
                Choisit(Controle<ComboBox>(Entete, "vMagasinR"), "83574784");
                Controle<TextBox>(Entete, "vLibelle").Text = Libelle;
                Controle<Button>(Entete, "vValider").PerformClick();
                Assert.True(Item(Liste, "Clôturer le transfert en cours").Enabled);

                // The next click enters the transfer: 2 S from the demo store to the depot
                Item(Liste, "Transférer ce modèle").PerformClick();
                Mouvements.SaisieMagAMag Saisie = Ouverte<Mouvements.SaisieMagAMag>();
                Assert.Equal(new[] { "qteS", "qteM", "qteL" }, Controle<TableLayoutPanel>(Saisie, "vTailles").Controls.OfType<NumericUpDown>().Select(n => n.Name));
                Controle<NumericUpDown>(Saisie, "qteS").Value = 2;
                Controle<Button>(Saisie, "vValider").PerformClick();
                // (with the VAT of its model in France, sent and received)
                Assert.Equal("16384>83574784:S:2:0:1.2000:1.2000", Convert.ToString(BaseLocale.Lire(Pool, "SELECT string_agg(l.no_magasind || '>' || l.no_magasinc || ':' || lt.libelle || ':' || d.qt_t || ':' || e.maj || ':' || d.taxed1 || ':' || d.taxec1, ',') " +
                    "FROM enttra AS e JOIN ligtra AS l ON l.no_enttra = e.no_enttra JOIN dettra AS d ON d.no_ligtra = l.no_ligtra JOIN article AS a ON a.no_article = d.no_articlec " +
                    "JOIN libtaille AS lt ON lt.no_libtaille = a.no_libtaille WHERE e.libelle = @l AND l.no_critmod = 327680 AND a.no_magasin = 83574784", "@l", Libelle)));
                // The written sizes move both stores' stock
                Assert.Equal(new[] { Avant - 2, 2 }, new[] { StockS(16384), StockS(83574784) });

                Item(Liste, "Clôturer le transfert en cours").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt32(BaseLocale.Lire(Pool, "SELECT maj FROM enttra WHERE libelle = @l", "@l", Libelle)) == 3), "closed");
                Assert.True(FenetresDeTest.Pump(() => !Item(Liste, "Clôturer le transfert en cours").Enabled), "menu");
            });
            // The test's rows deleted, the demo store has its stock back
            Assert.Equal(Avant, StockS(16384));
        }

        [Fact]
        public void CancelOnTheTransferHeaderLeavesTheMenuAsItWas()
        {
            Connecte("", () =>
            {
                Browse.Browse Liste = Modeles();
                Item(Liste, "Transférer ce modèle");
                string[] Avant = Liste.MBrowse.MenuItems.Cast<MenuItem>().Select(m => m.Text + m.Enabled).ToArray();
                Item(Liste, "Transférer ce modèle").PerformClick();
                Mouvements.EnteteTransfert Entete = Ouverte<Mouvements.EnteteTransfert>();
                // One click, one header: the list carries one linker, its item one handler
                FenetresDeTest.Pump(300);
                Assert.Single(Application.OpenForms.OfType<Mouvements.EnteteTransfert>());
                Controle<Button>(Entete, "vAnnuler").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Entete.IsDisposed || !Entete.Visible));
                Item(Liste, "Transférer ce modèle");
                Assert.Equal(Avant, Liste.MBrowse.MenuItems.Cast<MenuItem>().Select(m => m.Text + m.Enabled).ToArray());
                Assert.Null(Champ<TelleLio.Lieur.LieurFiche>(Controle<TelleLio.AvModele>(Liste.FindForm(), "avModele"), "_GenericLieurFiche").TransfertEnCours);
            });
        }

        [Fact]
        public void SeeThisReceptionShowsTheDemoReceptionLineAndItsSizes()
        {
            Connecte("", () =>
            {
                TabForm Receptions = Onglet("Reception");
                Browse.Browse Lignes = Champ<Browse.Browse>(Receptions, "browse2");
                GestionVteFenetresTests.Selectionne(Lignes, "327680");
                Item(Lignes, "Voir cette reception").PerformClick();
                Mouvements.LignesReception Fenetre = null;
                Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<Mouvements.LignesReception>().FirstOrDefault()) != null), "window");
                Browse.Browse Ligne = Champ<Browse.Browse>(Fenetre, "browseLigne");
                Assert.True(FenetresDeTest.Pump(() => Ligne.Items.Count == 1 && Ligne.Columns.Cast<BColumnHeader>().Count(c => c.Tag != null) == 3), "line");
                FenetresDeTest.Pump(200);
                Assert.Equal("réception chemises", Convert.ToString(Ligne.Items[0].data[1].donnee));
                Assert.Equal(new[] { "S:10", "M:10", "L:5" }, Ligne.Columns.Cast<BColumnHeader>().Where(c => c.Tag != null)
                    .Select(c => c.Text + ":" + Convert.ToDecimal(Ligne.Items[0].data[c.Index].donnee).ToString("0")));
                // The line's total, as its Total column shows it: the three sizes' quantities
                BColumnHeader Total = Ligne.Columns.Cast<BColumnHeader>().Single(c => c.Text == "Total");
                Assert.Equal("25", Ligne.Items[0].data[Total.Index].formatText(Total));
            });
        }

        [Fact]
        public void TheStockAlertsItemOpensTheEntryOnTheModel()
        {
            Connecte("", () =>
            {
                Item(Modeles(), "Saisie des stocks d'alerte du modèle").PerformClick();
                StockIdeal.StockAlerte.SaisieManuelle Saisie = null;
                Assert.True(FenetresDeTest.Pump(() => (Saisie = Application.OpenForms.OfType<StockIdeal.StockAlerte.SaisieManuelle>().FirstOrDefault()) != null), "window");
                Assert.Equal("327680", Champ<SelectionUniversel.AvListeRecherCriteres>(Saisie, "avListeRecherCriteres1").Choix);
            });
        }

        // The tab's list reads aggregates (bool_or), which 008 Browse keeps out of its GROUP BY (42803)
        [Fact]
        public void ModifyOnAMarkdownPriceOpensItsPlan()
        {
            // A markdown plan of the demo model's S at the demo store
            const string Nettoyage = "DELETE FROM soldeprix WHERE no_soldeprix = 990042000; DELETE FROM soldemagasin WHERE no_soldemagasin = 990042000; DELETE FROM soldeentete WHERE no_soldeentete = 990042000;";
            BaseLocale.Executer(Pool, Nettoyage + "INSERT INTO soldeentete (no_soldeentete, libelle, ndemarque) VALUES (990042000, 'soldes du lieur', 1);" +
                "INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin, date1, date_fin) VALUES (990042000, 990042000, 16384, '2027-01-01', '2027-01-31');" +
                "INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, p1, pvs1) VALUES (990042000, 990042000, 327680, 0.3, 27.93);");
            Connecte(Nettoyage, () =>
            {
                TabForm Soldes = Onglet("PrixSolde");
                Browse.Browse Plans = Champ<Browse.Browse>(Soldes, "browse2");
                GestionVteFenetresTests.Selectionne(Plans, "990042000");
                Button Modifier = Champ<Button>(Soldes, "vModification");
                Assert.True(FenetresDeTest.Pump(() => Modifier.Enabled), "Modifier");
                Modifier.PerformClick();
                GestionVte.Solde.PlanSolde Plan = null;
                Assert.True(FenetresDeTest.Pump(() => (Plan = Application.OpenForms.OfType<GestionVte.Solde.PlanSolde>().FirstOrDefault()) != null && Plan.Metier != null), "plan");
                Assert.Equal("soldes du lieur", ((norteRo.Metier.Mouvement.MetierSolde)Plan.Metier).GetSoldeEnteteLibelle());
            });
        }
    }
}
