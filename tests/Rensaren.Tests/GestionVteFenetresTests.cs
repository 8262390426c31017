using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GestionVte.RemiseBanque;
using Listes;
using ObnoTor;
using RepGestionSQL;
using NetworkLayer.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>026 GestionVte's and 027 GestionVteBis's windows on the demo rows, behind the login: the bank deposit
    /// of the cheques and cards of a till day (Ventes › Remises en banques) and the deposits' list, the vouchers list (Ventes › Bons), the
    /// customer reservations (Ventes › Réservations/Devis/Commandes Clients).</summary>
    [Collection("Fenêtres")]
    public class GestionVteFenetresTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        internal static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive).GetValue(Objet);
        }

        /// <summary>The value of the field or property Nom of Objet, public or not.</summary>
        internal static object V(object Objet, string Nom)
        {
            const BindingFlags Tous = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo F = Objet.GetType().GetField(Nom, Tous);
            return F != null ? F.GetValue(Objet) : Objet.GetType().GetProperty(Nom, Tous).GetValue(Objet);
        }

        /// <summary>The first control of type T inside Parent (of the class named Nom, if given).</summary>
        private static T Dans<T>(Control Parent, string Nom = null) where T : Control
        {
            foreach (Control Enfant in Parent.Controls)
            {
                T Trouve = Enfant as T != null && (Nom == null || Enfant.GetType().Name == Nom) ? (T)Enfant : Dans<T>(Enfant, Nom);
                if (Trouve != null) return Trouve;
            }
            return null;
        }

        /// <summary>The first row of Sql.</summary>
        internal static object[] Ligne(string Sql, string Nom, object Valeur)
        {
            System.Data.IDbConnection Cnx = Pool.GetConnection(null);
            try
            {
                using (System.Data.IDbCommand Cmd = Cnx.CreateCommand())
                {
                    Cmd.CommandText = Sql;
                    System.Data.IDbDataParameter P = Cmd.CreateParameter();
                    P.ParameterName = Nom;
                    P.Value = Valeur;
                    Cmd.Parameters.Add(P);
                    using (System.Data.IDataReader Lu = Cmd.ExecuteReader())
                    {
                        Assert.True(Lu.Read());
                        object[] Valeurs = new object[Lu.FieldCount];
                        Lu.GetValues(Valeurs);
                        return Valeurs;
                    }
                }
            }
            finally { Pool.Delock(Cnx); }
        }

        private static readonly SqlConnectionsPool Pool = new SqlConnectionsPool { DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };

        /// <summary>
        /// Logs User, a profile of the test's own (number No) holding Rights, in to a service started behind the
        /// licence check and runs Test on the UI thread once the program's start and its
        /// login (formRensaren) have set up what a menu entry needs; Nettoyage (SQL run afterwards, @n = No) undoes
        /// what the test wrote.
        /// </summary>
        internal static void Fenetres(string User, string Rights, long No, string Nettoyage, Action Test, int TimeOutMs = 60000)
        {
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, @u, 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @d, '', 16384)", "@n", No, "@u", User, "@d", Rights);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, User, "demo");
                    FenetresDeTest.Run(() =>
                    {
                        Filters.FilterComponent.ReconstructBuildinCategories();
                        LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new TemplateObjet.ProgressTraitment(), LienSGBDM.SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
                        VForm Principale = new VForm();
                        Principale.Menu = new MainMenu();
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        Test();
                        Principale.Close();
                    }, TimeOutMs);
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; " + Nettoyage, "@n", No);
            }
        }

        /// <summary>Opens the window of the menu entry Nom of Plugin as the entry's Launch does once the licence and rights pass.</summary>
        internal static T Ouvre<T>(PlugIns.Plugin Plugin, string Nom) where T : VForm
        {
            PlugIns.PluginEntry Entree = Plugin.PluginEntries.Single(e => e.CallEntry == typeof(T) && e.Name == Nom);
            T Fenetre = (T)Entree.CreatePluginObject();
            Fenetre.RunPlug(Entree, null);
            return Fenetre;
        }

        /// <summary>The row of List whose reference is No, selected once listed (a list read again may first show another selection's rows).</summary>
        internal static void Selectionne(Browse.Browse List, string No)
        {
            Func<int> Ligne = () => Enumerable.Range(0, List.Items.Count).Where(i => Convert.ToString(List.GetChampDeReference(i)) == No).DefaultIfEmpty(-1).First();
            Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0), "listed: " + No);
            List.Selected = Ligne();
        }

        /// <summary>The line of List whose reference matches, ticked as a click on its box does.</summary>
        internal static void Coche(BListView List, Func<object, bool> Reference)
        {
            BListViewItem Ligne = List.Items.Cast<BListViewItem>().Single(l => Reference(((Listes.ListeAvecBouton)List).GetChampDeReference(l)));
            Ligne.data[0].Check = CheckState.Checked;
            typeof(BListView).GetMethod("bPanel_EvCheckBoxChange", Prive).Invoke(List, new object[] { List, new EventArgsCheckBox(new List<BListViewItem> { Ligne }, List.Columns[0]) });
        }

        /// <summary>The window form holding the record control named Nom, once open.</summary>
        internal static TemplateRecord.RecordObjectControl Fiche(string Nom)
        {
            TemplateRecord.RecordObjectControl Trouvee = null;
            Assert.True(FenetresDeTest.Pump(() => (Trouvee = Application.OpenForms.Cast<Form>().Select(f => Dans<TemplateRecord.RecordObjectControl>(f))
                .FirstOrDefault(c => c != null && c.GetType().Name == Nom)) != null));
            return Trouvee;
        }

        [Fact]
        public void TheTickedPaymentsOfTheDemoDayGoIntoANewDepositOnTheDemoAccount()
        {
            string Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile of the test's own that may make deposits (CSTRights.RemiseBanque_Write)
            Fenetres("remises", "0,1,2,266,267", 990082032L, "DELETE FROM remisebanque WHERE no_modreg IN (3276800, 3293184); DELETE FROM entremisebanque WHERE code_remise = '" + Code + "'", () =>
            {
                SaisieRemiseBanque Saisie = Ouvre<SaisieRemiseBanque>(new GestionVte.PluginParametrage(), "&Ventes|&Remises en banques|&Remises en banques");
                Champ<CheckBox>(Saisie, "vCheckAuto").Checked = false;
                Champ<AvDate>(Saisie, "avDatedebut").Date = new DateTime(2026, 12, 2);
                Champ<AvDate>(Saisie, "avDateFin").Date = new DateTime(2026, 12, 2);
                // The store ticked once the list read on opening shows the stores
                AvControl.AvMultiMag Magasins = Champ<AvControl.AvMultiMag>(Saisie, "avMultiMag1");
                Assert.True(FenetresDeTest.Pump(() => (bool)V(Magasins, "_LecteurUneFois") && !FenetresDeTest.Lit((Listes.ListeAvecBouton)V(Magasins, "browseMag"))));
                Magasins.LoadListMags(new List<string> { "16384" });
                BListView Liste = Champ<BListView>(Saisie, "browse1");
                Func<List<object>> Lignes = () => ((System.Collections.IEnumerable)V(Liste, "Liste") ?? new object[0]).Cast<object>().ToList();

                // Appliquer lists the day's cheques and cards not yet deposited, none ticked yet
                Champ<Button>(Saisie, "vAppliquer").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => V(Liste, "Liste") != null && Liste.Items.Count == Lignes().Count));
                object Cheque = Lignes().Single(d => (string)V(d, "No_ModReg") == "3276800");
                object Carte = Lignes().Single(d => (string)V(d, "No_ModReg") == "3293184");
                Assert.Equal("Cheque", V(Cheque, "Type").ToString());
                Assert.Equal(50m, V(Cheque, "Montant"));
                Assert.Equal("Carte", V(Carte, "Type").ToString());
                Assert.Equal(2, Lignes().Count);
                Assert.True((bool)V(Cheque, "NotEdit") && (bool)V(Carte, "NotEdit"));

                // Every box ticked, as a click on each does
                List<BListViewItem> Cochees = new List<BListViewItem>();
                foreach (BListViewItem Ligne in Liste.Items)
                {
                    Ligne.data[0].Check = CheckState.Checked;
                    Cochees.Add(Ligne);
                }
                typeof(BListView).GetMethod("bPanel_EvCheckBoxChange", Prive).Invoke(Liste, new object[] { Liste, new EventArgsCheckBox(Cochees, Liste.Columns[0]) });
                Assert.True((bool)V(Liste, "Modif"));

                // OK saves the ticked lines and opens the new deposit with them
                Champ<Button>(Saisie, "vOk").PerformClick();
                TemplateRecord.RecordObjectControl Remise = Fiche("ParamRemiseBanqueModif");
                Champ<AvTextBox.AvRechFile>(Remise, "avCompte").FixeValeur("3276800", "compte courant");
                Champ<MelnoBex.VTextBox>(Remise, "vCode").Text = Code;
                Remise.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Remise.GetIfRecordValidated()));
                Saisie.Kill();

                // The deposit is on the demo account and holds the cheque and the card
                object[] Lue = Ligne("SELECT er.no_comptebanque, (SELECT string_agg(rb.no_modreg || ':' || rb.montant::numeric(15,2), ',' ORDER BY rb.no_modreg) FROM remisebanque AS rb WHERE rb.no_entremisebanque = er.no_entremisebanque) FROM entremisebanque AS er WHERE er.code_remise = @c", "@c", Code);
                Assert.Equal(3276800L, Convert.ToInt64(Lue[0]));
                Assert.Equal("3276800:50.00,3293184:30.00", Lue[1]);
            });
        }

        [Fact]
        public void TheDemoTillDaysChequeIsListedFromTheStoreTickedOnOpeningAndDepositedAtItsAmount()
        {
            string Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A profile of the test's own that may make deposits (CSTRights.RemiseBanque_Write)
            Fenetres("remises", "0,1,2,266,267", 990082128L, "DELETE FROM remisebanque WHERE no_modreg IN (83591168, 83607552); DELETE FROM entremisebanque WHERE code_remise = '" + Code + "'", () =>
            {
                SaisieRemiseBanque Saisie = Ouvre<SaisieRemiseBanque>(new GestionVte.PluginParametrage(), "&Ventes|&Remises en banques|&Remises en banques");
                Champ<CheckBox>(Saisie, "vCheckAuto").Checked = false;
                // The demo till day of 11 March 2025 (its payments' remittance date that day, at the sale's hour)
                Champ<AvDate>(Saisie, "avDatedebut").Date = new DateTime(2025, 3, 11);
                Champ<AvDate>(Saisie, "avDateFin").Date = new DateTime(2025, 3, 12);
                // The stores are listed on opening: the demo store ticked in the list, as a click on its box does
                AvControl.AvMultiMag Magasins = Champ<AvControl.AvMultiMag>(Saisie, "avMultiMag1");
                BListView ListeMagasins = (BListView)V(Magasins, "browseMag");
                Assert.True(FenetresDeTest.Pump(() => (bool)V(Magasins, "_LecteurUneFois") && ListeMagasins.Items.Count > 0), "the stores listed on opening");
                Coche(ListeMagasins, r => Convert.ToString(r) == "16384");
                Assert.Equal(new List<string> { "16384" }, Magasins.GetListMags());

                // Appliquer lists the day's cheque (100) and card (70) at their amounts
                BListView Liste = Champ<BListView>(Saisie, "browse1");
                Func<List<object>> Lignes = () => ((System.Collections.IEnumerable)V(Liste, "Liste") ?? new object[0]).Cast<object>().ToList();
                Champ<Button>(Saisie, "vAppliquer").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => V(Liste, "Liste") != null && Liste.Items.Count == Lignes().Count && Lignes().Count > 0), "the day's payments listed");
                object Cheque = Lignes().Single(d => (string)V(d, "No_ModReg") == "83591168");
                Assert.Equal(100m, V(Cheque, "Montant"));
                Assert.Equal(70m, V(Lignes().Single(d => (string)V(d, "No_ModReg") == "83607552"), "Montant"));

                // The cheque ticked, then OK: the new deposit holds it at 100
                Coche(Liste, d => V(d, "No_ModReg").Equals("83591168"));
                Champ<Button>(Saisie, "vOk").PerformClick();
                TemplateRecord.RecordObjectControl Remise = Fiche("ParamRemiseBanqueModif");
                Champ<AvTextBox.AvRechFile>(Remise, "avCompte").FixeValeur("3276800", "compte courant");
                Champ<MelnoBex.VTextBox>(Remise, "vCode").Text = Code;
                Remise.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Remise.GetIfRecordValidated()));
                Saisie.Kill();
                Assert.Equal("83591168:100.00", Ligne("SELECT string_agg(rb.no_modreg || ':' || rb.montant::numeric(15,2), ',') FROM remisebanque AS rb JOIN entremisebanque AS er ON er.no_entremisebanque = rb.no_entremisebanque WHERE er.code_remise = @c", "@c", Code)[0]);
            });
        }

        [Fact]
        public void ADepositDeletedFromItsListOffersItsChequeAgainAndASavedDepositKeepsItsHour()
        {
            // A deposit of the test's own, at 09:30, holding the demo day's cheque of 2 December 2026
            const string SansRemise = "DELETE FROM remisebanque WHERE no_remisebanque = 990082144; DELETE FROM entremisebanque WHERE no_entremisebanque = 990082144";
            BaseLocale.Executer(Pool, SansRemise + "; INSERT INTO entremisebanque (no_entremisebanque, no_comptebanque, date, code_remise, libelle) VALUES (990082144, 3276800, '2026-12-04 09:30:00', 'r-test', 'remise du test'); " +
                "INSERT INTO remisebanque (no_remisebanque, no_entremisebanque, no_modreg, montant, notedit) VALUES (990082144, 990082144, 3276800, 50, true)");
            // A profile of the test's own that may change the deposits' list (CSTRights.Params_WriteListRemiseBanque)
            Fenetres("remises", "0,1,2,274,275", 990082160L, SansRemise, () =>
            {
                ParamRemiseBanque Remises = Ouvre<ParamRemiseBanque>(new GestionVte.PluginParametrage(), "&Ventes|&Remises en banques|Liste des remises en ban&ques");
                // « Fermer » within the window
                Button Fermer = Champ<Button>(Remises, "vButtonClose");
                Assert.True(FenetresDeTest.Pump(() => Fermer.Right <= Remises.ClientSize.Width && Fermer.Bottom <= Remises.ClientSize.Height));
                Browse.Browse Liste = Champ<Browse.Browse>(Remises, "browse");

                // Saved again from its record, it keeps its hour
                Selectionne(Liste, "990082144");
                Champ<Button>(Remises, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Remise = Fiche("ParamRemiseBanqueModif");
                Assert.True(FenetresDeTest.Pump(() => Champ<MelnoBex.VTextBox>(Remise, "vCode").Text == "r-test"));
                Champ<MelnoBex.VTextBox>(Remise, "vLibelle").Text = "remise du test relue";
                Remise.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Convert.ToString(Ligne("SELECT libelle FROM entremisebanque WHERE no_entremisebanque = 990082144", "@n", 0)[0]) == "remise du test relue"));
                Assert.Equal(new DateTime(2026, 12, 4, 9, 30, 0), Convert.ToDateTime(Ligne("SELECT date FROM entremisebanque WHERE no_entremisebanque = 990082144", "@n", 0)[0]));
                Remise.FindForm().Close();

                // « Supprimer », answered yes: the deposit leaves the list, its cheque is no longer in a deposit
                Selectionne(Liste, "990082144");
                Timer Oui = new Timer { Interval = 200 };
                Oui.Tick += delegate
                {
                    foreach (Form Demande in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        Demande.DialogResult = DialogResult.Yes;
                };
                Oui.Start();
                Champ<Button>(Remises, "vButtonDelete").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Ligne("SELECT no_entremisebanque IS NULL FROM remisebanque WHERE no_remisebanque = 990082144", "@n", 0)[0].Equals(true)), "the cheque released");
                Oui.Stop();
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Liste) && !Enumerable.Range(0, Liste.Items.Count).Any(i => Convert.ToString(Liste.GetChampDeReference(i)) == "990082144")), "the deposit gone from the list");
                Remises.Close();
            });
        }

        [Fact]
        public void ThePrepaidCardsListShowsEachCardsNumberAndValueForConsultationOnly()
        {
            // A card of the test's own: its number in its code row, 25 left on it
            const string SansCarte = "DELETE FROM cp_carte WHERE no_cp_carte = 990082176; DELETE FROM code WHERE no_code = 990082176";
            BaseLocale.Executer(Pool, SansCarte + "; INSERT INTO code (no_code, code, type) VALUES (990082176, '0780099008217', 0); " +
                "INSERT INTO cp_carte (no_cp_carte, no_code, valeur, date_validite, vendue) VALUES (990082176, 990082176, 25, '2027-12-31', true)");
            // A profile of the test's own that may read and set the prepaid cards (CSTRights.Params_ReadCartePaie, Params_WriteCartePaie)
            Fenetres("cartesprepayees", "0,1,2,281,282", 990082192L, SansCarte, () =>
            {
                GestionVteBis.Cartepaiement.ListCarteInterne Cartes = Ouvre<GestionVteBis.Cartepaiement.ListCarteInterne>(new GestionVteBis.PluginParametrage(), "&Ventes|&Cartes pre-payées|&Liste des cartes pre-payées");
                Browse.Browse Liste = Champ<Browse.Browse>(Cartes, "browse");
                Selectionne(Liste, "990082176");
                Assert.Equal("0780099008217", Convert.ToString(Liste.Items[Liste.Selected].data[0].donnee));
                Assert.Equal(25m, Convert.ToDecimal(Liste.Items[Liste.Selected].data[1].donnee));
                // No record changes a card: only « Fermer » is offered, within the window
                Assert.All(new[] { "vButtonCreate", "vButtonModify", "vButtonDelete" }, b => Assert.False(Champ<Button>(Cartes, b).Enabled, b));
                Button Fermer = Champ<Button>(Cartes, "vButtonClose");
                Assert.True(Fermer.Enabled && Fermer.Right <= Cartes.ClientSize.Width);
                Cartes.Close();
            });
        }

        [Fact]
        public void TheDepositsListOpensTheDemoDepositWithItsAccountAndCode()
        {
            // A profile of the test's own that may change the deposits' list (CSTRights.Params_WriteListRemiseBanque)
            Fenetres("remises", "0,1,2,274,275", 990082048L, "", () =>
            {
                ParamRemiseBanque Remises = Ouvre<ParamRemiseBanque>(new GestionVte.PluginParametrage(), "&Ventes|&Remises en banques|Liste des remises en ban&ques");
                Selectionne(Champ<Browse.Browse>(Remises, "browse"), "3276800");
                Champ<Button>(Remises, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Remise = Fiche("ParamRemiseBanqueModif");
                Assert.True(FenetresDeTest.Pump(() => Champ<MelnoBex.VTextBox>(Remise, "vCode").Text == "r-demo"));
                Assert.Equal("3276800", Champ<AvTextBox.AvRechFile>(Remise, "avCompte").Choix);
                Assert.Equal(new DateTime(2026, 12, 3), Champ<AvDate>(Remise, "avDate").Date.Date);
                Remises.Close();
            });
        }

        [Fact]
        public void AVoucherOfTheListIsRenamedInItsRecord()
        {
            // A profile of the test's own that may change vouchers (CSTRights.Bons_Write)
            Fenetres("bons", "0,1,2,88,89", 990082000L, "UPDATE bon SET libelle = 'avoir de démonstration', no_membre = NULL WHERE no_bon = 3276800", () =>
            {
                GestionVte.Bons.ListeBon Liste = Ouvre<GestionVte.Bons.ListeBon>(new GestionVte.PluginParametrage(), "&Ventes|&Bons");
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "3276800");
                // A voucher is issued by a till, its record only changes one: no « Créer »; « Fermer » whole in the window
                Assert.False(Champ<Button>(Liste, "vButtonCreate").Visible);
                Assert.DoesNotContain(Champ<Browse.Browse>(Liste, "browse").ContextMenu.MenuItems.Cast<MenuItem>(), m => m.Text.Replace("&", "") == "Créer");
                Button Fermer = Champ<Button>(Liste, "vButtonClose");
                Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Fermer) && Liste.ClientRectangle.Contains(Fermer.Bounds)), "Fermer");

                // Modifier opens the voucher's record, read from the base
                Champ<Button>(Liste, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Bon = Fiche("ModifBons");
                Control Libelle = (Control)V(Bon, "vlibelle");
                Assert.True(FenetresDeTest.Pump(() => Libelle.Text == "Avoir de démonstration"));
                Assert.Equal(20m, ((NumericUpDown)V(Bon, "vMontant")).Value);
                Libelle.Text = "avoir renommé";
                Bon.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Bon.GetIfRecordValidated()));
                Liste.Close();

                // Saved as the record's label (in lower case), the voucher keeps its type, amount and validity
                object[] Lu = Ligne("SELECT libelle, type_bon, montant, date_validite FROM bon WHERE no_bon = @n", "@n", 3276800L);
                Assert.Equal("avoir renommé", Lu[0]);
                Assert.Equal(1, Convert.ToInt32(Lu[1]));
                Assert.Equal(20m, Convert.ToDecimal(Lu[2]));
                Assert.Equal(new DateTime(2027, 6, 30), Convert.ToDateTime(Lu[3]));
            });
        }

        [Fact]
        public void ANewReservationIsListedAndMayBeChangedOrCancelledButNotDeleted()
        {
            // A profile of the test's own that may change reservations (CSTRights.Params_WriteReservation)
            // (its line planned for the 20th of December)
            BaseLocale.Executer(Pool, "UPDATE si_detcdecli SET date_pre = '2026-12-20' WHERE no_si_detcdecli = 3276800");
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "UPDATE si_entcdecli SET texte = '' WHERE no_si_entcdecli = 3276800; UPDATE si_detcdecli SET date_pre = NULL WHERE no_si_detcdecli = 3276800", () =>
            {
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "3276800");
                Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonModify").Enabled));
                Assert.True(Champ<Button>(Liste, "vAnnule").Enabled);
                Assert.False(Champ<Button>(Liste, "vButtonDelete").Enabled);
                // « Modifier » opens it on its customer; its text changed, it is saved
                Champ<Button>(Liste, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Fiche = GestionVteFenetresTests.Fiche("ModifReservation");
                Assert.True(FenetresDeTest.Pump(() => Champ<AvTextBox.AvRechFile>(Fiche, "avClient").Text != ""), "opened");
                Assert.Equal("83574784", Champ<AvTextBox.AvRechFile>(Fiche, "avClient").Choix);
                // Its line CH100 S as drawn: 1 at 39.90, and its date
                Listes.BListView Articles = Champ<Listes.BListView>(Fiche, "browseLignes");
                Assert.True(FenetresDeTest.Pump(() => Articles.Items.Count == 1), "line");
                // The grid within the record, its columns and scroll bar in reach
                Assert.True(Fiche.ClientRectangle.Contains(Articles.Bounds), "the grid inside: " + Articles.Bounds);
                Func<string, string> Texte = Nom => { Listes.BColumnHeader c = Articles.Columns.Cast<Listes.BColumnHeader>().Single(x => x.Text == Nom); return Articles.Items[0].data[c.Index].formatText(c); };
                Assert.Equal(new[] { "1", Listes.BListView.ReturnMonetaire(39.90m), Listes.BListView.ReturnMonetaire(39.90m), Listes.BListView.ReturnDate(new DateTime(2026, 12, 20)) },
                    new[] { "Quantité", "P.V.U.", "P.V.T.", "Date prévue" }.Select(Texte));
                Champ<Control>(Fiche, "vTexte").Text = "à retirer samedi";
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                Assert.Equal("à retirer samedi", Convert.ToString(Ligne("SELECT texte FROM si_entcdecli WHERE no_si_entcdecli = @n", "@n", 3276800L)[0]));
                Liste.Close();
            });
        }

        [Fact]
        public void AReservationCreatedFromItsListWithAnArticleIsListedAndReopenedWithItsValues()
        {
            string Texte = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Cdes = "(SELECT no_si_entcdecli FROM si_entcdecli WHERE texte = '" + Texte + "')";
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "DELETE FROM si_detcdecli WHERE no_si_ligcdecli IN (SELECT no_si_ligcdecli FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "); " +
                "DELETE FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "; CREATE TEMP TABLE adr AS SELECT no_si_entcde_adr_liv FROM si_entcdecli WHERE texte = '" + Texte + "'; " +
                "DELETE FROM si_entcdecli WHERE texte = '" + Texte + "'; DELETE FROM si_entcde_adr_liv WHERE no_si_entcde_adr_liv IN (SELECT no_si_entcde_adr_liv FROM adr); DROP TABLE adr", () =>
            {
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Champ<Button>(Liste, "vButtonCreate").PerformClick();
                TemplateRecord.RecordObjectControl Nouvelle = Fiche("ModifReservation");
                Assert.True(FenetresDeTest.Pump(() => Champ<AvTextBox.AvRechFile>(Nouvelle, "avMagasin").Text != ""), "the session's store");
                // Without a customer: refused with the record's message on it
                Nouvelle.SaveData();
                FenetresDeTest.Pump(500);
                Assert.False(Nouvelle.GetIfRecordValidated());
                VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().Last();
                Assert.Same(Champ<AvTextBox.AvRechFile>(Nouvelle, "avClient"), typeof(VCtrlHotSpot).GetField("FormControl", Prive).GetValue(Bulle));
                Assert.Equal(new logger.UEG_Error(150994945).Cause, (string)typeof(VCtrlHotSpot).GetField("_Description", Prive).GetValue(Bulle));
                // The demo customer claire bernard, a quote, a text, and two of the shirt CH100 in S by its code
                AvTextBox.AvRechFile Client = Champ<AvTextBox.AvRechFile>(Nouvelle, "avClient");
                Client.Choix = "14745601";
                Assert.True(FenetresDeTest.Pump(() => Client.Text != ""));
                Champ<ComboBox>(Nouvelle, "vComboType").SelectedIndex = 2;
                Champ<Control>(Nouvelle, "vTexte").Text = Texte;
                Champ<NumericUpDown>(Nouvelle, "vQte").Value = 2;
                Champ<LectureCodeBarres.ControlCode>(Nouvelle, "controlCode").RechercheParCode("2001474560012");
                Listes.BListView Articles = Champ<Listes.BListView>(Nouvelle, "browseLignes");
                Assert.True(FenetresDeTest.Pump(() => Articles.Items.Count == 1), "article");
                Nouvelle.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Nouvelle.GetIfRecordValidated(), 20000), "saved");
                object[] Ecrit = Ligne("SELECT e.no_si_entcdecli, e.typecommande, e.no_membre, e.no_magasin, d.qte_cde, d.pvuttc FROM si_entcdecli AS e JOIN si_ligcdecli AS l ON (l.no_si_entcdecli = e.no_si_entcdecli) " +
                    "JOIN si_detcdecli AS d ON (d.no_si_ligcdecli = l.no_si_ligcdecli) WHERE e.texte = @t", "@t", Texte);
                Assert.Equal(new object[] { 3, 14745601L, 16384L, 2, 39.90m }, new object[] { Convert.ToInt32(Ecrit[1]), Convert.ToInt64(Ecrit[2]), Convert.ToInt64(Ecrit[3]), Convert.ToInt32(Ecrit[4]), Convert.ToDecimal(Ecrit[5]) });
                // Read back by the list, then « Modifier » opens it with those values
                Browse.Browse Reservations = Champ<Browse.Browse>(Liste, "browse");
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Reservations.Items.Count).Any(i => Convert.ToString(Reservations.GetChampDeReference(i)) == Convert.ToString(Ecrit[0]))), "listed");
                Selectionne(Reservations, Convert.ToString(Ecrit[0]));
                // « Edition » prints its line's rate, its sub-family's VAT in France, and its tax (79.80, of which 13.30 VAT)
                string Edite = Edition(Liste);
                Assert.True(System.Text.RegularExpressions.Regex.IsMatch(Edite, @"\s20[.,]00 %\s") && System.Text.RegularExpressions.Regex.IsMatch(Edite, @"T\.V\.A\.\s+13[.,]30\s"), Edite);
                Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonModify").Enabled));
                Champ<Button>(Liste, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Relue = Fiche("ModifReservation");
                Articles = Champ<Listes.BListView>(Relue, "browseLignes");
                Assert.True(FenetresDeTest.Pump(() => Articles.Items.Count == 1 && Champ<AvTextBox.AvRechFile>(Relue, "avClient").Text != ""), "reopened");
                Assert.Equal("14745601", Champ<AvTextBox.AvRechFile>(Relue, "avClient").Choix);
                Assert.Equal(Texte, Champ<Control>(Relue, "vTexte").Text);
                Assert.Equal(2, Champ<ComboBox>(Relue, "vComboType").SelectedIndex);
                Assert.Equal(2, Convert.ToInt32(Articles.Items[0].data[6].donnee));
                Relue.FindForm().Close();
                Liste.Close();
            });
        }

        [Fact]
        public void AReservationOfThreeLinesHasOneLoweredInItsCellAndOneRemovedBySupprThenIsReopenedPrintedAndReservedAsLeft()
        {
            string Texte = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Cdes = "(SELECT no_si_entcdecli FROM si_entcdecli WHERE texte = '" + Texte + "')";
            // The reserved quantities (article.qrev) of the demo shirt CH100 M, polo PO200 S and t-shirt TS300 S in the demo store
            Func<string> Reserves = () => Convert.ToString(Ligne("SELECT string_agg(qrev::text, ',' ORDER BY no_article) FROM article WHERE no_article IN (344064, 16384001, 180224) AND no_magasin = @m", "@m", 16384L)[0]);
            int[] Avant = Reserves().Split(',').Select(int.Parse).ToArray();
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "DELETE FROM si_detcdecli WHERE no_si_ligcdecli IN (SELECT no_si_ligcdecli FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "); " +
                "DELETE FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "; CREATE TEMP TABLE adr AS SELECT no_si_entcde_adr_liv FROM si_entcdecli WHERE texte = '" + Texte + "'; " +
                "DELETE FROM si_entcdecli WHERE texte = '" + Texte + "'; DELETE FROM si_entcde_adr_liv WHERE no_si_entcde_adr_liv IN (SELECT no_si_entcde_adr_liv FROM adr); DROP TABLE adr", () =>
            {
                // A reservation of claire bernard: 3 CH100 M, 1 PO200 S, 2 TS300 S, added by their codes
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Champ<Button>(Liste, "vButtonCreate").PerformClick();
                TemplateRecord.RecordObjectControl Fiche = GestionVteFenetresTests.Fiche("ModifReservation");
                Champ<AvTextBox.AvRechFile>(Fiche, "avClient").Choix = "14745601";
                Champ<Control>(Fiche, "vTexte").Text = Texte;
                Listes.BListView Articles = Champ<Listes.BListView>(Fiche, "browseLignes");
                foreach (var Article in new[] { new { Code = "2001474560029", Qte = 3 }, new { Code = "2163840010016", Qte = 1 }, new { Code = "2001802240012", Qte = 2 } })
                {
                    int Lignes = Articles.Items.Count;
                    Champ<NumericUpDown>(Fiche, "vQte").Value = Article.Qte;
                    Champ<LectureCodeBarres.ControlCode>(Fiche, "controlCode").RechercheParCode(Article.Code);
                    Assert.True(FenetresDeTest.Pump(() => Articles.Items.Count == Lignes + 1), Article.Code);
                }
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                Assert.Equal(string.Join(",", Avant[0] + 2, Avant[1] + 3, Avant[2] + 1), Reserves());
                string No = Convert.ToString(Ligne("SELECT no_si_entcdecli FROM si_entcdecli WHERE texte = @t", "@t", Texte)[0]);
                // « Modifier »: its three lines
                Func<TemplateRecord.RecordObjectControl> Rouvre = () =>
                {
                    Selectionne(Champ<Browse.Browse>(Liste, "browse"), No);
                    Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonModify").Enabled));
                    Champ<Button>(Liste, "vButtonModify").PerformClick();
                    return GestionVteFenetresTests.Fiche("ModifReservation");
                };
                Func<Listes.BListView, string> Quantites = Grille => string.Join(" ", Grille.Items.Cast<BListViewItem>().Select(l => l.data[0].donnee + ":" + l.data[6].donnee).OrderBy(q => q));
                Fiche = Rouvre();
                Articles = Champ<Listes.BListView>(Fiche, "browseLignes");
                Assert.True(FenetresDeTest.Pump(() => Articles.Items.Count == 3), "reopened");
                EntreesDeMenuTests.SansErreur(() =>
                {
                    // CH100 M lowered to 1 in its Quantité cell
                    Func<string, int> Rang = Modele => Articles.Items.Cast<BListViewItem>().ToList().FindIndex(l => Equals(l.data[0].donnee, Modele));
                    TypeCarteTests.Saisit(Articles, Rang("ch100"), 6, 1);
                    Assert.True(FenetresDeTest.Pump(() => Quantites(Articles) == "ch100:1 po200:1 ts300:2"), Quantites(Articles));
                    // PO200 removed by « Suppr » on its line
                    Articles.Selected = Rang("po200");
                    ClaviersTactilesTests.Active(Fiche.FindForm());
                    Articles.Focus();
                    Assert.True(FenetresDeTest.Pump(() => Articles.Focused), "focus");
                    // (the key of the X server, to the window under the mouse: the list's)
                    System.Drawing.Point Centre = Articles.PointToScreen(new System.Drawing.Point(Articles.Width / 2, Articles.Height / 2));
                    using (System.Diagnostics.Process Touche = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove " + Centre.X + " " + Centre.Y + " key Delete") { UseShellExecute = false }))
                        Assert.True(FenetresDeTest.Pump(() => Touche.HasExited));
                    Assert.True(FenetresDeTest.Pump(() => Quantites(Articles) == "ch100:1 ts300:2"), Quantites(Articles));
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved again");
                });
                // Reopened as left, its print and the reserved stock following
                Assert.Equal(string.Join(",", Avant[0] + 2, Avant[1] + 1, Avant[2]), Reserves());
                Fiche = Rouvre();
                Articles = Champ<Listes.BListView>(Fiche, "browseLignes");
                Assert.True(FenetresDeTest.Pump(() => Quantites(Articles) == "ch100:1 ts300:2"), Quantites(Articles));
                Fiche.FindForm().Close();
                // (the removed line printed at its price, without quantity nor amount: 1 CH100 M and 2 TS300 S, 69.90; prices with or without tax, as the user's settings say)
                string Edite = Edition(Liste);
                Assert.True(System.Text.RegularExpressions.Regex.IsMatch(Edite, @"2001474560029\s.*\s1\s+\d+[.,]\d\d\s*\n") && System.Text.RegularExpressions.Regex.IsMatch(Edite, @"2163840010016\s+20[.,]00\s*\S\s+\d+[.,]\d\d\s*\n")
                    && System.Text.RegularExpressions.Regex.IsMatch(Edite, @"Total T\.T\.C\.\s+69[.,]90\s"), Edite);
                Liste.Close();
            });
        }

        /// <summary>
        /// Does Faire answering « Oui » to each question it asks; gives back the questions' texts and the errors logged
        /// (which the client shows in error windows).
        /// </summary>
        internal static List<string> EnRepondantOui(Action Faire)
        {
            List<string> Vus = new List<string>();
            logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Vus) Vus.Add("erreur : " + Entry.Message + " " + Entry.ExMessage); };
            Timer Guet = new Timer { Interval = 100 };
            Guet.Tick += (s, e) =>
            {
                foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    lock (Vus) Vus.Add(Convert.ToString(Boite.GetType().GetField("msgbox_text", Prive).GetValue(Boite)));
                    Boite.DialogResult = DialogResult.Yes;
                }
            };
            logger.RensarenLogs.logs.NewLogError += Journal;
            Guet.Start();
            try { Faire(); }
            finally { Guet.Dispose(); logger.RensarenLogs.logs.NewLogError -= Journal; }
            return Vus;
        }

        /// <summary>The customer orders in progress (article.qrev) of the demo shirt CH100 S in the demo store.</summary>
        static int EnCours() { return Convert.ToInt32(Ligne("SELECT qrev FROM article WHERE no_article = @a", "@a", 327680L)[0]); }

        [Fact]
        public void AQuoteReopenedAsAnOrderBecomesAnOrderThatReservesItsArticles()
        {
            string Texte = "q" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Cdes = "(SELECT no_si_entcdecli FROM si_entcdecli WHERE texte = '" + Texte + "')";
            // A quote of claire bernard for two CH100 S
            BaseLocale.Executer(Pool, "INSERT INTO si_entcde_adr_liv (no_si_entcde_adr_liv, no_adresses) VALUES (990088001, 3276800); " +
                "INSERT INTO si_entcdecli (no_si_entcdecli, no_magasin, no_membre, no_adresses, no_si_entcde_adr_liv, date_cde, etat, typecommande, texte) VALUES " +
                "(990088001, 16384, 14745601, 3276800, 990088001, now(), 0, 3, @t); INSERT INTO si_ligcdecli (no_si_ligcdecli, no_si_entcdecli, no_critmod) VALUES (990088001, 990088001, 327680); " +
                "INSERT INTO si_detcdecli (no_si_detcdecli, no_si_ligcdecli, no_article, qte_cde, pvuttc, pvuttc_normal, taxe1, taxe2) VALUES (990088001, 990088001, 327680, 2, 39.90, 39.90, 1.2, 1)", "@t", Texte);
            int Avant = EnCours();
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "DELETE FROM si_detcdecli WHERE no_si_ligcdecli IN (SELECT no_si_ligcdecli FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "); " +
                "DELETE FROM si_ligcdecli WHERE no_si_entcdecli IN " + Cdes + "; CREATE TEMP TABLE adr AS SELECT no_si_entcde_adr_liv FROM si_entcdecli WHERE texte = '" + Texte + "'; " +
                "DELETE FROM si_entcdecli WHERE texte = '" + Texte + "'; DELETE FROM si_entcde_adr_liv WHERE no_si_entcde_adr_liv IN (SELECT no_si_entcde_adr_liv FROM adr); DROP TABLE adr", () =>
            {
                Assert.Equal(Avant, EnCours());
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "990088001");
                Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonModify").Enabled));
                Champ<Button>(Liste, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Fiche = GestionVteFenetresTests.Fiche("ModifReservation");
                Assert.True(FenetresDeTest.Pump(() => Champ<Listes.BListView>(Fiche, "browseLignes").Items.Count == 1 && Champ<AvTextBox.AvRechFile>(Fiche, "avClient").Text != ""), "opened");
                // Its type set to « Commande », « Valider »
                Assert.Equal(2, Champ<ComboBox>(Fiche, "vComboType").SelectedIndex);
                Champ<ComboBox>(Fiche, "vComboType").SelectedIndex = 1;
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                // An order of its customer, text and article, which reserves them
                object[] Commande = Ligne("SELECT e.no_membre, d.qte_cde, d.no_article FROM si_entcdecli AS e JOIN si_ligcdecli AS l ON (l.no_si_entcdecli = e.no_si_entcdecli) " +
                    "JOIN si_detcdecli AS d ON (d.no_si_ligcdecli = l.no_si_ligcdecli) WHERE e.texte = @t AND e.typecommande = 2", "@t", Texte);
                Assert.Equal(new object[] { 14745601L, 2, 327680L }, new object[] { Convert.ToInt64(Commande[0]), Convert.ToInt32(Commande[1]), Convert.ToInt64(Commande[2]) });
                Assert.Equal(Avant + 2, EnCours());
                Liste.Close();
            });
        }

        /// <summary>The text of what the list's « Edition » prints for its selected reservation, with the user's settings as the login reads
        /// them (the editions' fonts) and the fonts the program's start installs: nothing but the preview (and Mono's notice that no printer is here)</summary>
        static string Edition(VForm Liste)
        {
            BehindLicence.ReglagesDuLogin(new VReport.ParametresPlugin());
            VReport.Renderer.PolicesDejaVu.Installe();
            string Erreur = null;
            byte[] Pdf = null;
            List<string> Vus = EnRepondantOui(() => Pdf = FenetresDeTest.PdfDeLApercu(() => Champ<Button>(Liste, "vEdition").PerformClick(), out Erreur));
            Vus.Remove("No printers are installed.");
            Assert.True(Pdf != null && Erreur == "" && Vus.Count == 0, Erreur + string.Join(" | ", Vus));
            return FenetresDeTest.TexteDuPdf(Pdf);
        }

        [Fact]
        public void TheListsEditionPrintsTheSelectedReservationWithItsArticle()
        {
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "", () =>
            {
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "3276800");
                string Texte = Edition(Liste);
                // The shirt CH100 S at 39.90, 20 % tax included (in the user's number format, prices with or without tax), no amount negative
                Assert.True(Texte.Contains("CH100 chemise oxford") && System.Text.RegularExpressions.Regex.IsMatch(Texte, @"\s20[.,]0") && System.Text.RegularExpressions.Regex.IsMatch(Texte, @"\s39[.,]90\s")
                    && !System.Text.RegularExpressions.Regex.IsMatch(Texte, @"-\d"), Texte);
                Liste.Close();
            });
        }

        [Fact]
        public void AReservationCancelledFromTheListIsCancelledAndNoLongerReservesItsArticle()
        {
            int Avant = EnCours();
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "UPDATE si_detcdecli SET qte_annul = 0 WHERE no_si_detcdecli = 3276800; UPDATE si_entcdecli SET etat = 0 WHERE no_si_entcdecli = 3276800", () =>
            {
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "3276800");
                Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vAnnule").Enabled));
                // « Annulations », confirmed
                List<string> Vus = EnRepondantOui(() =>
                {
                    Champ<Button>(Liste, "vAnnule").PerformClick();
                    FenetresDeTest.Pump(() => Convert.ToInt32(Ligne("SELECT etat FROM si_entcdecli WHERE no_si_entcdecli = @n", "@n", 3276800L)[0]) != 0, 10000);
                    FenetresDeTest.Pump(500);
                });
                Assert.True(Vus.SequenceEqual(new[] { "Souhaitez-vous réellement annuler les réservations, les devis et les commandes clients sélectionnés ?" }), string.Join(" | ", Vus));
                Assert.Equal((int)DalvaFen.CdeClientState.Annulee, Convert.ToInt32(Ligne("SELECT etat FROM si_entcdecli WHERE no_si_entcdecli = @n", "@n", 3276800L)[0]));
                Assert.Equal(Avant - 1, EnCours());
                Liste.Close();
            });
        }

        [Fact]
        public void ACancelledReservationIsNotOpenedByTheListsModifyMenu()
        {
            // The demo reservation, cancelled
            BaseLocale.Executer(Pool, "UPDATE si_entcdecli SET etat = 50 WHERE no_si_entcdecli = 3276800");
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "UPDATE si_entcdecli SET etat = 0 WHERE no_si_entcdecli = 3276800", () =>
            {
                VForm Liste = Ouvre<GestionVteBis.Reservation.ListeReservation>(new GestionVteBis.PluginParametrage(), "&Ventes|&Réservations/Devis/Commandes Clients");
                Browse.Browse Reservations = Champ<Browse.Browse>(Liste, "browse");
                Selectionne(Reservations, "3276800");
                Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonDelete").Enabled && !Champ<Button>(Liste, "vButtonModify").Enabled));
                // « Modifier » of the list's menu: no record opens
                Reservations.menuItemModifier.PerformClick();
                FenetresDeTest.Pump(1000);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => Dans<TemplateRecord.RecordObjectControl>(f) != null);
                Liste.Close();
            });
        }

        [Fact]
        public void TheListOpenedToChooseGivesBackTheChosenReservation()
        {
            Fenetres("reservations", "0,1,2,288,289", 990082016L, "", () =>
            {
                // Opened without a store by a search box that waits for a choice (AvRecherche: OnSelect, then ShowOwned)
                GestionVteBis.Reservation.ListeReservation Liste = new GestionVteBis.Reservation.ListeReservation();
                object Choisie = null;
                Liste.OnSelect += (s, e) => Choisie = e.ChampDeSelection;
                Liste.ShowOwned(WindowsManager.Manager.MainWindow);
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "3276800");
                Champ<Button>(Liste, "vButtonSelect").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Liste.IsDisposed), "closed");
                Assert.Equal("3276800", Convert.ToString(Choisie));
            });
        }

        /// <summary>The prepaid card kind Libelle (cards of the demo shirt CH100's sizes, codes beginning with Prefixe, valid in
        /// the demo store) made in Ventes › Cartes pré-payées › Paramètrage through its record; returns its number.</summary>
        internal static string SorteDeCarte(string Libelle, string Prefixe, bool Refus = false)
        {
            VForm Liste = Ouvre<GestionVteBis.Cartepaiement.TCartePaiement>(new GestionVteBis.PluginParametrage(), "&Ventes|&Cartes pre-payées|Paramètrage des &cartes pre-payées");
            Champ<Button>(Liste, "vButtonCreate").PerformClick();
            TemplateRecord.RecordObjectControl Nouvelle = Fiche("ModifTCartePaiement");
            if (Refus)
            {
                // Without a label: refused with the record's message on it
                Nouvelle.SaveData();
                FenetresDeTest.Pump(500);
                Assert.False(Nouvelle.GetIfRecordValidated());
                VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().Last();
                Assert.Same(Champ<Control>(Nouvelle, "vTextBoxLibelle"), typeof(VCtrlHotSpot).GetField("FormControl", Prive).GetValue(Bulle));
                Assert.Equal(new logger.UEG_Error(150994945).Cause, (string)typeof(VCtrlHotSpot).GetField("_Description", Prive).GetValue(Bulle));
            }
            Champ<Control>(Nouvelle, "vTextBoxLibelle").Text = Libelle;
            AvTextBox.AvCritmod Modele = Champ<AvTextBox.AvCritmod>(Nouvelle, "avCritmod");
            Modele.Choix = "327680";
            Assert.True(FenetresDeTest.Pump(() => Modele.Text != ""), "model");
            Champ<Control>(Nouvelle, "vTextBoxPrefixe").Text = Prefixe;
            Champ<Control>(Nouvelle, "vTextBoxTexte").Text = "merci " + Libelle;
            Champ<AvControl.AvMultiMag>(Nouvelle, "avMultiMagasin").LoadListMags(new List<string> { "16384" });
            Nouvelle.SaveData();
            Assert.True(FenetresDeTest.Pump(() => Nouvelle.GetIfRecordValidated()), "saved");
            string No = Convert.ToString(Ligne("SELECT no_cp_param FROM cp_param WHERE libelle = @l", "@l", Libelle)[0]);
            Browse.Browse Sortes = Champ<Browse.Browse>(Liste, "browse");
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Sortes.Items.Count).Any(i => Convert.ToString(Sortes.GetChampDeReference(i)) == No)), "listed");
            if (Refus)
            {
                // « Modifier » opens it with its values, its store and its options
                Selectionne(Sortes, No);
                Champ<Button>(Liste, "vButtonModify").PerformClick();
                TemplateRecord.RecordObjectControl Relue = Fiche("ModifTCartePaiement");
                Assert.True(FenetresDeTest.Pump(() => Champ<Control>(Relue, "vTextBoxLibelle").Text == Libelle && Champ<AvTextBox.AvCritmod>(Relue, "avCritmod").Text != ""), "reopened");
                Assert.Equal("327680", Champ<AvTextBox.AvCritmod>(Relue, "avCritmod").Choix);
                Assert.Equal(Prefixe, Champ<Control>(Relue, "vTextBoxPrefixe").Text);
                Assert.Equal("merci " + Libelle, Champ<Control>(Relue, "vTextBoxTexte").Text);
                Assert.Equal(new[] { "16384" }, Champ<AvControl.AvMultiMag>(Relue, "avMultiMagasin").GetListMags());
                Relue.FindForm().Close();
            }
            Liste.Close();
            return No;
        }

        internal const string SansSorteDeCarte = "DELETE FROM cp_magasin WHERE no_cp_param IN (SELECT no_cp_param FROM cp_param WHERE libelle LIKE 'carte test %'); " +
            "DELETE FROM cp_param WHERE libelle LIKE 'carte test %'";

        [Fact]
        public void APrepaidCardKindIsCreatedFromItsListAndReopenedWithItsValues()
        {
            // A profile of the test's own that may set the prepaid cards (CSTRights.Params_WriteCartePaie)
            Fenetres("cartesprepayees", "0,1,2,281,282", 990082080L, SansSorteDeCarte, () =>
                SorteDeCarte("carte test " + Guid.NewGuid().ToString("N").Substring(0, 6), "77", true));
        }

        [Fact]
        public void AMarkdownPlanEnteredFromItsMenuEntrySavesItsPricesAndReadsThemBack()
        {
            string Libelle = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string Plans = "(SELECT no_soldeentete FROM soldeentete WHERE libelle = '" + Libelle + "')";
            // A profile of the test's own that may change the markdown plans (CSTRights.Solde_Write)
            Fenetres("soldes", "0,1,2,155,156", 990082064L, "DELETE FROM soldeprix WHERE no_soldemagasin IN (SELECT no_soldemagasin FROM soldemagasin WHERE no_soldeentete IN " + Plans + "); " +
                "DELETE FROM soldemagasin WHERE no_soldeentete IN " + Plans + "; DELETE FROM soldeentete WHERE libelle = '" + Libelle + "'", () =>
            {
                GestionVte.Solde.ListeSolde Liste = Ouvre<GestionVte.Solde.ListeSolde>(new GestionVte.PluginParametrage(), "&Ventes|S&oldes");
                // (opened after other windows, as a user does: Mono opens each new window further right; as a new user, no layout of theirs
                // kept, the plan's kept as it closes and read as it opens again)
                FenetresDeTest.FenetresOuvertesAvant();
                TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("nouveau-" + Guid.NewGuid().ToString("N"));
                // The plan opened by the list's button Bouton: its labels, fields and « Fermer » whole in sight, the window inside the screen (the
                // list leaves the block its width), its dates chosen by a click on their « ? », in the month they show (other days than the plan's on « Modifier »)
                Func<string, GestionVte.Solde.PlanSolde> Ouvert = Bouton =>
                {
                    Champ<Button>(Liste, Bouton).PerformClick();
                    GestionVte.Solde.PlanSolde Ouverte = null;
                    Assert.True(FenetresDeTest.Pump(() => (Ouverte = Application.OpenForms.OfType<GestionVte.Solde.PlanSolde>().FirstOrDefault()) != null && Ouverte.Metier != null));
                    if (Bouton == "vButtonModify")
                    {
                        // (it opens at its bulk entry: its options reached by a click on their step, on its left)
                        Control Etape = null;
                        Assert.True(FenetresDeTest.Pump(() => (Etape = SetupRensarenTests.Controles(Ouverte).FirstOrDefault(c => c.Text == "&Options" && FenetresDeTest.EnVueEntier(c))) != null), "the options' step");
                        FenetresDeTest.Clic(Etape);
                    }
                    Control Options = null;
                    Assert.True(FenetresDeTest.Pump(() => (Options = Dans<Control>(Ouverte, "BEnteteSolde")) != null && Options.Visible && new[] { "vLabel1", "vLabel2", "vLabel3", "avDate1", "avDate2", "vPromo", "vMagasin", "vInternet" }
                        .Select(n => Champ<Control>(Options, n)).Concat(new[] { Champ<Control>(Champ<TemplateRecord.Block.BlockSaisies>(Ouverte, "BlockSaisies"), "vAnnuler") })
                        .All(FenetresDeTest.EnVueEntier)), "the options in sight: " + Ouverte.Bounds + ", " + Options?.ClientSize);
                    ObnoTor.AvDate Debut = Champ<ObnoTor.AvDate>(Options, "avDate1"), Terme = Champ<ObnoTor.AvDate>(Options, "avDate2");
                    // (a new plan starts next month; reopened, it shows and keeps its own dates: its end not pushed to its start)
                    DateTime[] Lues = Bouton == "vButtonModify" ? Ligne("SELECT date_debut, date_fin FROM soldeentete WHERE libelle = @l", "@l", Libelle).Cast<DateTime>().ToArray() : null;
                    norteRo.Metier.Mouvement.MetierSolde Solde = (norteRo.Metier.Mouvement.MetierSolde)Ouverte.Metier;
                    if (Lues != null) Assert.Equal(Lues.Concat(Lues), new[] { Debut.Date, Terme.Date, Solde.GetEnteteSoldeDateDebut(), Solde.GetEnteteSoldeDateFin() });
                    else Debut.Date = Debut.Date.AddMonths(1);
                    DateTime Mois = new DateTime(Debut.Date.Year, Debut.Date.Month, 1);
                    int Jour = Bouton == "vButtonModify" ? 1 : 0;
                    ObnoTorTests.JourClique(Terme, Mois.AddDays(27 - Jour));
                    ObnoTorTests.JourClique(Debut, Mois.AddDays(Jour));
                    Assert.Equal(new[] { Mois.AddDays(Jour), Mois.AddDays(27 - Jour) }, new[] { Debut.Date, Terme.Date });
                    return Ouverte;
                };
                // « Fermer » closes it, by a click once a save has ended (its input blocked till then): the models' photo window is not over it
                Action<GestionVte.Solde.PlanSolde> Ferme = Ouverte =>
                {
                    Control Fermer = Champ<Control>(Champ<TemplateRecord.Block.BlockSaisies>(Ouverte, "BlockSaisies"), "vAnnuler");
                    Assert.True(FenetresDeTest.Pump(() => Fermer.Enabled), "saved");
                    FenetresDeTest.Clic(Fermer);
                    Assert.True(FenetresDeTest.Pump(() => Ouverte.IsDisposed), "closed");
                };
                GestionVte.Solde.PlanSolde Plan = Ouvert("vButtonCreate");
                TemplateRecord.Block.BlockSaisies Blocs = Champ<TemplateRecord.Block.BlockSaisies>(Plan, "BlockSaisies");

                // Options: the plan's name and the demo store, one markdown from the 1st to the 31st of January
                Control Entete = Dans<Control>(Blocs, "BEnteteSolde");
                Champ<Control>(Entete, "vLibelle").Text = Libelle;
                object Magasins = V(Entete, "browseMagasin");
                norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin Magasin = ((List<norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin>)V(Magasins, "Liste"))
                    .Single(m => Convert.ToInt64(m.InfoMagasin.SoldeMagasin["no_magasin"]) == 16384L);
                Magasin.SelectMagain = true;
                Magasin.Date1 = new DateTime(2027, 1, 1);
                Magasin.DateFin = new DateTime(2027, 1, 31);
                // « Dates identiques » unticked, the store grid draws each store's dates, « Date de fin » included
                ((CheckBox)Champ<Control>(Entete, "vDateIndentique")).Checked = false;
                BListView GrilleMagasins = (BListView)Magasins;
                BColumnHeader Fin = GrilleMagasins.Columns.Cast<BColumnHeader>().Single(c => c.Text == "Date de fin");
                Assert.True(FenetresDeTest.Pump(() => !Fin.NonVisible && GrilleMagasins.Items.Count > 0 && GrilleMagasins.Items.Cast<BListViewItem>().All(l => l.data[Fin.Index].formatText(Fin)
                    == BListView.ReturnDate(l.data[Fin.Index].donnee) && l.data[Fin.Index].donnee is DateTime && l.data[Fin.Index].formatText(Fin) != "")), "the stores' end date drawn");
                Blocs.OnSuivant();
                // The bulk entry: its « Enregistrer » and its filters' « Tout cocher », « Tout décocher » in sight
                Control[] Boutons = SetupRensarenTests.Controles(Blocs).Where(c => c.Name == "vEng" || c is Button && c.Text.StartsWith("Tout ")).ToArray();
                Assert.True(FenetresDeTest.Pump(() => Boutons.Length == 3 && Boutons.All(FenetresDeTest.EnVueEntier)), "in sight: " + string.Join(", ", Boutons.Where(FenetresDeTest.EnVueEntier).Select(b => b.Text)));

                // Entry model by model (the bulk entry's option): the demo model's criterion, 30 % off
                Blocs.ForcePanneaux((TemplateRecord.Block.BlockParametre.ParametreIBlock)V(Plan, "_Mass"), (TemplateRecord.Block.BlockParametre.ParametreIBlock)V(Plan, "_Prix"));
                GestionVte.Solde.BlockListeSolde Modeles = (GestionVte.Solde.BlockListeSolde)((TemplateRecord.Block.BlockParametre.ParametreIBlock)V(Plan, "_Prix")).BlockListe.Block;
                // It lists the models, every demo model drawn without an error window
                List<string> Erreurs = new List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                try { Assert.True(FenetresDeTest.Pump(() => Modeles.Visible && Modeles.browseListe.Items.Count > 0 && !FenetresDeTest.Lit(Modeles.browseListe)), "models"); }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
                Champ<RadioButton>(Modeles, "vRadioCritMod").Checked = true;
                Selectionne(Modeles.browseListe, "16384001");
                GestionVte.Solde.BrowseSaisiePrix Grille = Dans<GestionVte.Solde.BrowseSaisiePrix>(Blocs, null);
                // The grid shows the selected criterion's price group: its two sizes at 50
                Assert.True(FenetresDeTest.Pump(() => Grille.Liste != null && Grille.Liste.Count == 1 && Grille.Liste[0].Pv == 50m));
                Grille.Liste[0].P1 = 0.3m;
                Blocs.OnEnregistrement();
                Assert.True(FenetresDeTest.Pump(() => Ligne("SELECT COUNT(*) FROM soldeprix AS sp JOIN soldemagasin AS sm ON sm.no_soldemagasin = sp.no_soldemagasin " +
                    "JOIN soldeentete AS se ON se.no_soldeentete = sm.no_soldeentete WHERE se.libelle = @l", "@l", Libelle)[0].Equals(2L)));
                // « Fermer » closes it; opened again by « Créer » and by « Modifier » on the plan, as it opened first
                Ferme(Plan);
                Ferme(Ouvert("vButtonCreate"));
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), Convert.ToString(Ligne("SELECT no_soldeentete FROM soldeentete WHERE libelle = @l", "@l", Libelle)[0]));
                Ferme(Ouvert("vButtonModify"));
                Parametre.CurrentUser.ConfortParams = Confort;
                Liste.Close();

                // Saved for the store and the model's two articles, the plan reads back its prices
                object[] Lu = Ligne("SELECT se.no_soldeentete, se.ndemarque, sm.no_magasin, MIN(sp.p1), MAX(sp.pvs1) FROM soldeentete AS se JOIN soldemagasin AS sm ON sm.no_soldeentete = se.no_soldeentete " +
                    "JOIN soldeprix AS sp ON sp.no_soldemagasin = sm.no_soldemagasin WHERE se.libelle = @l GROUP BY 1, 2, 3", "@l", Libelle);
                Assert.Equal(1, Convert.ToInt32(Lu[1]));
                Assert.Equal(16384L, Convert.ToInt64(Lu[2]));
                Assert.Equal(0.3m, Convert.ToDecimal(Lu[3]));
                norteRo.Metier.Mouvement.MetierSolde Relu = norteRo.Metier.Mouvement.MetierSolde.LoadFromSoldeEntete(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), Convert.ToString(Lu[0]));
                Relu.LoadCritMod(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), 16384001L);
                norteRo.Metier.Mouvement.MetierSolde.SoldePrix Prix = Relu.GetPrix(true).Single();
                Assert.Equal(0.3m, Prix.P1);
                Assert.Equal(Convert.ToDecimal(Lu[4]), Prix.Pvs1);
                Assert.True(Prix.Pvs1 > 0m && Prix.Pvs1 < 50m);
            });
        }

        [Fact]
        public void AMarkdownPlansLabelsPrintItsArticlesOnly()
        {
            // Two running markdown plans of the test's own in the demo store: sac01 (stock 5) in the first, veste-lin (stock 7) in the second
            BaseSetupTests.Sql("INSERT INTO soldeentete (no_soldeentete, libelle) VALUES (1933341, 'plan test 1'), (1933342, 'plan test 2');" +
                "INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin, date1, date_fin) SELECT n, n, 16384, now() - interval '5 days', now() + interval '5 days' FROM (VALUES (1933341), (1933342)) AS v (n);" +
                "INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, p1, pvs1) VALUES (1933341, 1933341, 91750400, 0.5, 15), (1933342, 1933342, 8192001, 0.5, 44.5)");
            // A profile of the test's own that may print labels (CSTRights.AllowEtiquette)
            Fenetres("soldes", "0,1,2,155,156,159", 990082336L, "DELETE FROM soldeprix WHERE no_soldeprix IN (1933341, 1933342); " +
                "DELETE FROM soldemagasin WHERE no_soldemagasin IN (1933341, 1933342); DELETE FROM soldeentete WHERE no_soldeentete IN (1933341, 1933342)", () =>
            {
                BehindLicence.ReglagesDuLogin(new VReport.ParametresPlugin());
                VReport.Renderer.PolicesDejaVu.Installe();
                GestionVte.Solde.ListeSolde Liste = Ouvre<GestionVte.Solde.ListeSolde>(new GestionVte.PluginParametrage(), "&Ventes|S&oldes");
                // The first plan chosen, its « Etiquettes » on the label model « standard », previewed
                Selectionne(Champ<Browse.Browse>(Liste, "browse"), "1933341");
                Button Etiquettes = Champ<Button>(Liste, "vButtonEtq");
                Assert.True(FenetresDeTest.Pump(() => Etiquettes.Enabled && FenetresDeTest.EnVueEntier(Etiquettes)));
                FenetresDeTest.Clic(Etiquettes);
                GestionVte.Solde.EtiquettesSolde Edition = null;
                Assert.True(FenetresDeTest.Pump(() => (Edition = Application.OpenForms.OfType<GestionVte.Solde.EtiquettesSolde>().FirstOrDefault()) != null));
                AvTextBox.AvRechFile Modele = Champ<AvTextBox.AvRechFile>(Edition, "vModele");
                Modele.Choix = "180224";
                Assert.True(FenetresDeTest.Pump(() => Modele.Text == "Standard"));
                List<string> Erreurs = new List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                string Erreur;
                byte[] Pdf;
                try { Pdf = FenetresDeTest.PdfDeLApercu(() => Champ<Button>(Edition, "vApercu").PerformClick(), out Erreur); }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                lock (Erreurs) Erreur += string.Join(" | ", Erreurs);
                Assert.True(Pdf != null && Erreur == "", Erreur);
                // Its article's labels alone, as many as its stock
                string Texte = FenetresDeTest.TexteDuPdf(Pdf);
                Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(Texte, "sac01").Count);
                Assert.DoesNotContain("veste", Texte);
                Edition.Close();
                Liste.Close();
            });
        }

        [Fact]
        public void TownCreationCreatesTheTownsOfItsRangeThatTheGeocoderKnowsWithTheirCoordinatesAndEnds()
        {
            // Base de travail › Zones › Création des villes asks the geocoder of the settings (the demo's: the stand-in) for each
            // Belgian postcode from 9000 to 9999, 150 ms apart
            Fenetres("villes", "0,1,2,55", 990082224L, "DELETE FROM code_postal WHERE no_pays = 327680", () =>
            {
                GestionVteBis.PluginParametrage Module = new GestionVteBis.PluginParametrage();
                BehindLicence.ReglagesDuLogin(Module);
                System.Diagnostics.Process Geocodeur = FenetresDeTest.Geocodeur();
                try
                {
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        FenetresDeTest.EntreeDuMenu(Module, "&Base de travail|&Zones|Création des &villes").Launch();
                        Form Villes = null;
                        Assert.True(FenetresDeTest.Pump(() => (Villes = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Création des villes")) != null), "window");
                        Assert.True(FenetresDeTest.Pump(() => EntreesDeMenuTests.Lue(Villes), 240000), "ended");
                    });
                    // The towns of the stand-in's list in that range, in Belgium, named as the window names them, with their coordinates
                    Assert.Equal("9000 gent 51.054300 3.717400, 9050 gentbrugge 51.038600 3.758800, 9050 ledeberg 51.038000 3.734000, 9100 sint niklaas 51.165600 4.143700, " +
                        "9300 aalst 50.937800 4.040100, 9700 oudenaarde 50.845300 3.604700", Ligne("SELECT string_agg(code_poste || ' ' || ville || ' ' || lat || ' ' || lng, ', ' " +
                        "ORDER BY code_poste, ville) FROM code_postal WHERE no_pays = @p", "@p", 327680L)[0]);
                }
                finally { Geocodeur.Kill(); Geocodeur.Dispose(); }
            }, 300000);
        }
    }
}
