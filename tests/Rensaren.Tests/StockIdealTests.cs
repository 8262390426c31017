using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Listes;
using ObnoTor;
using RepGestionSQL;
using NetworkLayer.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>077 StockIdeal: Stock › Stock d'alerte › Saisie manuelle sets the ideal stock of the demo model's articles.</summary>
    [Collection("Fenêtres")]
    public class StockIdealTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;
        private static readonly SqlConnectionsPool Pool = new SqlConnectionsPool { DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };

        private static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive).GetValue(Objet);
        }

        private static int Qsm()
        {
            System.Data.IDbConnection Cnx = Pool.GetConnection(null);
            try
            {
                using (System.Data.IDbCommand Cmd = Cnx.CreateCommand())
                {
                    Cmd.CommandText = "SELECT qsm FROM article WHERE no_article = 327680";
                    return Convert.ToInt32(Cmd.ExecuteScalar());
                }
            }
            finally { Pool.Delock(Cnx); }
        }

        [Fact]
        public void AnIdealStockTypedForTheDemoModelIsSaved()
        {
            const long No = 990077000L;
            // A profile of the test's own that may manage stock alerts (CSTRights.StockIdeal)
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'stockideal', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,241', '', 16384)", "@n", No);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "stockideal", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        Filters.FilterComponent.ReconstructBuildinCategories();
                        LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new TemplateObjet.ProgressTraitment(), LienSGBDM.SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
                        VForm Principale = new VForm();
                        Principale.Menu = new MainMenu();
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();

                        PlugIns.PluginEntry Entree = new StockIdeal.PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(StockIdeal.StockAlerte.SaisieManuelle) && !(e is PlugIns.PluginSelectList));
                        Assert.Equal("&Stock|Stock d'&alerte|Saisie &manuelle", Entree.Name);
                        StockIdeal.StockAlerte.SaisieManuelle Saisie = (StockIdeal.StockAlerte.SaisieManuelle)Entree.CreatePluginObject();
                        Saisie.RunPlug(Entree, null);

                        // The demo model CH100 chosen once the models are listed and the first one's grid is read, as a user
                        // clicks it: its grid lists the demo store with one column per size
                        SelectionUniversel.AvListeRecherCriteres Modeles = Champ<SelectionUniversel.AvListeRecherCriteres>(Saisie, "avListeRecherCriteres1");
                        StockIdeal.BrowseStockIdeal Quantites = Champ<StockIdeal.BrowseStockIdeal>(Saisie, "browseStockIdeal1");
                        Func<bool> Lu = () => !Champ<DesignProgress.Traitment>(Quantites, "_LoadingStockI").Executing;
                        FenetresDeTest.ModelesListes(Modeles);
                        Assert.True(FenetresDeTest.Pump(() => Modeles.Choix != "" && Lu()), "first model");
                        FenetresDeTest.Pump(300);
                        Modeles.SetForceSelection("327680");
                        // (its load's end handed to the window: the thread ends before the grid is built again from what it read)
                        bool Charge = false;
                        Champ<DesignProgress.Traitment>(Quantites, "_LoadingStockI").TraitmentComplete += (DesignProgress.Traitment Source, Exception Error, ref bool Traite) => Charge = true;
                        ListeAvecBouton Grille = Champ<ListeAvecBouton>(Quantites, "browseQte");
                        Func<int> Ligne = () => Enumerable.Range(0, Grille.Items.Count).FirstOrDefault(i => Convert.ToString(Grille.Items[i].data[0].Tag) == "16384" && Convert.ToString(Grille.Items[i].data[1].Tag) == "327680") - (Grille.Items.Count == 0 ? 1 : 0);
                        Func<int[]> Tailles = () => Enumerable.Range(0, Grille.Columns.Count).Where(c => Grille.Columns[c].Tag is GestionBase.ClassWrite.TLibTaille).ToArray();
                        // (the model's load over)
                        Assert.True(FenetresDeTest.Pump(() => Charge && Grille.Items.Count > 0 && Ligne() >= 0 && Tailles().Length == 3), "grille");
                        int Colonne = Tailles().Single(c => ((GestionBase.ClassWrite.TLibTaille)Grille.Columns[c].Tag).No_Interne == "327680");

                        // 7 typed in the first size's cell, then Enregistrer
                        Grille.EditCase(Ligne(), Colonne);
                        Grille.GetControlSaisie().Donnee = 7;
                        Assert.False((bool)typeof(BListView).GetMethod("ValidetedEdit", Prive).Invoke(Grille, new object[] { EventArgsEdit.SensValidation.Suivant }));
                        Assert.Equal(7, Convert.ToInt32(Grille.Items[Ligne()].data[Colonne].donnee));
                        MelnoBex.VButton Enregistrer = Champ<MelnoBex.VButton>(Saisie, "vButtonEnregistrer");
                        // (once no list reading keeps the window's input off)
                        Assert.True(FenetresDeTest.Pump(() => Enregistrer.CanSelect));
                        Enregistrer.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Qsm() == 7 && !Modeles.HasBeenAModification), "qsm");
                        Saisie.Close();
                        Principale.Close();
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; UPDATE article SET qsm = 0 WHERE no_article = 327680", "@n", No);
            }
        }

        [Fact]
        public void AnAlertPassedBySalesIsListedInTheJournalAndSentToTheSubscribedProfile()
        {
            const long No = 990077001L;
            const string Nettoyage = "DELETE FROM imessage WHERE no_imessage IN (SELECT no_imessage FROM imessage_profil WHERE no_profil = @n); DELETE FROM imessage_profil WHERE no_profil = @n; " +
                "DELETE FROM alerte_article WHERE no_alerte IN (SELECT no_alerte FROM alerte WHERE libelle LIKE 'alerte du test%'); DELETE FROM alerte WHERE libelle LIKE 'alerte du test%'; " +
                "DELETE FROM detvte WHERE no_detvte = @n; DELETE FROM ligvte WHERE no_ligvte = @n; DELETE FROM entvte WHERE no_entvte = @n; " +
                "DELETE FROM groupe_profils_composition WHERE no_groupe_profils_composition = @n; DELETE FROM groupe_profils WHERE no_groupe_profils = @n; DELETE FROM profil WHERE no_profil = @n";
            // A profile of the test's own that manages stock alerts, subscribed to the list « Alertes de stock »
            BaseLocale.Executer(Pool, Nettoyage + "; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'alertes', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,241', '', 16384); " +
                "INSERT INTO groupe_profils (no_groupe_profils, groupname, rights) VALUES (@n, 'StockAlerts', '*'); " +
                "INSERT INTO groupe_profils_composition (no_groupe_profils_composition, no_groupe_profils, no_profil, actif) VALUES (@n, @n, @n, true)", "@n", No);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "alertes", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = BehindLicence.Principale();
                        // « Atteindre un % de ventes par rapport au stock », coefficient 0.5, on the demo store's articles
                        PlugIns.PluginEntry Entree = new StockIdeal.PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(StockIdeal.StockAlerte.Alertes));
                        StockIdeal.StockAlerte.Alertes Saisie = (StockIdeal.StockAlerte.Alertes)Entree.CreatePluginObject();
                        Saisie.RunPlug(Entree, null);
                        Champ<MelnoBex.VTextBox>(Saisie, "vTextBoxLibelle").Text = "alerte du test";
                        Assert.Equal("Atteindre un % de ventes par rapport au stock", Champ<ComboBox>(Saisie, "comboBoxType").SelectedItem);
                        Champ<MelnoBex.VNumericUpDown>(Saisie, "vNumericCoefficient").Value = 0.5m;
                        ExtractionWindow.FrontEndFilterComponent Filtre = Champ<ExtractionWindow.FrontEndFilterComponent>(Saisie, "frontEndFilterComponent1");
                        Filtre.ExcludeAll("Magasin");
                        Filtre.Include("Magasin", "16384");
                        Champ<MelnoBex.VButton>(Saisie, "vButtonAjouter").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => BaseLocale.Lire(Pool, "SELECT COUNT(*) FROM alerte WHERE libelle = 'alerte du test'").ToString() == "1"), "alerte");
                        // and « Ne pas atteindre un % de ventes par rapport au stock », on the same articles
                        Champ<MelnoBex.VTextBox>(Saisie, "vTextBoxLibelle").Text = "alerte du test sans ventes";
                        Champ<ComboBox>(Saisie, "comboBoxType").SelectedIndex = 1;
                        Assert.True(FenetresDeTest.Pump(() => Champ<MelnoBex.VButton>(Saisie, "vButtonAjouter").CanSelect), "Ajouter");
                        Champ<MelnoBex.VButton>(Saisie, "vButtonAjouter").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => BaseLocale.Lire(Pool, "SELECT COUNT(*) FROM alerte WHERE libelle = 'alerte du test sans ventes'").ToString() == "1"), "alerte sans ventes");
                        Saisie.Close();
                        Principale.Close();
                    });

                    // Entered yesterday; since then 9 of the 8 CH100 S in stock were sold (as the till's day closes them, maj = 2):
                    // 9 sold > 0.5 x the 17 there were; none of the 7 CH100 M: 0 sold < 0.5 x 7
                    BaseLocale.Executer(Pool, "UPDATE alerte SET date = current_date - 1 WHERE libelle LIKE 'alerte du test%'; " +
                        "INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (@n, 16384, current_date, 1); INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, maj) VALUES (@n, @n, 1, 327680, 2); " +
                        "INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, qt_vte, pv, pvt, date_vte, maj) VALUES (@n, @n, 327680, 327680, 327680, 9, 39.90, 359.10, current_date, 2)", "@n", No);
                    // The service's next tick
                    typeof(RepDaemon.RepDaemon).GetMethod("CronCheck", Prive).Invoke(Service.Daemon, new object[] { null });
                    Func<string, bool> Recu = Corps => Convert.ToInt32(BaseLocale.Lire(Pool, "SELECT COUNT(*) FROM imessage_profil p INNER JOIN imessage m ON m.no_imessage = p.no_imessage " +
                        "WHERE p.no_profil = @n AND p.repertoire = 'INBOX' AND m.sujet = 'Alertes de stock' AND m.corps LIKE @c", "@n", No, "@c", Corps)) > 0;
                    Func<bool> Envoye = () => Recu("%alerte du test'%ch100 de taille S%") && Recu("%alerte du test sans ventes%ch100 de taille M%");
                    for (DateTime Fin = DateTime.Now.AddSeconds(30); !Envoye() && DateTime.Now < Fin; )
                        System.Threading.Thread.Sleep(200);
                    Assert.True(Envoye(), "message");

                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = BehindLicence.Principale();
                        PlugIns.PluginEntry Entree = new StockIdeal.PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(StockIdeal.StockAlerte.JournalAlertes));
                        StockIdeal.StockAlerte.JournalAlertes Journal = (StockIdeal.StockAlerte.JournalAlertes)Entree.CreatePluginObject();
                        Journal.RunPlug(Entree, null);
                        Browse.Browse Liste = Champ<Browse.Browse>(Journal, "browseJournal");
                        Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0 && !FenetresDeTest.Lit(Liste)), "journal");
                        Assert.Contains(Enumerable.Range(0, Liste.Items.Count).Select(i => string.Join("|", new[] { 0, 2, 3, 4 }.Select(c => Convert.ToString(Liste.Items[i].data[c].donnee)))),
                            l => l == "alerte du test|ch100|S|magasin de démonstration");
                        Journal.Close();
                        Principale.Close();
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, Nettoyage, "@n", No);
            }
        }
    }
}
