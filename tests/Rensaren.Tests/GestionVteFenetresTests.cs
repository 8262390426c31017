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
    /// of the cheques and cards of a till day (Ventes › Remises en banques), the vouchers list (Ventes › Bons), the
    /// customer reservations (Ventes › Réservations/Devis/Commandes Clients).</summary>
    [Collection("Fenêtres")]
    public class GestionVteFenetresTests
    {
        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        private static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive).GetValue(Objet);
        }

        /// <summary>The value of the field or property Nom of Objet, public or not.</summary>
        private static object V(object Objet, string Nom)
        {
            const BindingFlags Tous = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo F = Objet.GetType().GetField(Nom, Tous);
            return F != null ? F.GetValue(Objet) : Objet.GetType().GetProperty(Nom, Tous).GetValue(Objet);
        }

        /// <summary>The first control of type T inside Parent.</summary>
        private static T Dans<T>(Control Parent) where T : Control
        {
            foreach (Control Enfant in Parent.Controls)
            {
                T Trouve = Enfant as T ?? Dans<T>(Enfant);
                if (Trouve != null) return Trouve;
            }
            return null;
        }

        /// <summary>The first row of Sql.</summary>
        private static object[] Ligne(SqlConnectionsPool Pool, string Sql, string Nom, object Valeur)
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

        /// <summary>What the program's start and its login (formRensaren) set up before a menu entry opens a window.</summary>
        private static VForm Demarre()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new TemplateObjet.ProgressTraitment(), (ISqlConnectionsPool)LienSGBDM.SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
            VForm Principale = new VForm();
            Principale.Menu = new MainMenu();
            WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            return Principale;
        }

        /// <summary>Opens the window of GestionVte's menu entry Nom as the entry's Launch does once the licence and rights pass.</summary>
        private static T Ouvre<T>(string Nom) where T : VForm
        {
            PlugIns.PluginEntry Entree = new GestionVte.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(T));
            Assert.Equal(Nom, Entree.Name);
            T Fenetre = (T)Entree.CreatePluginObject();
            Fenetre.RunPlug(Entree, null);
            return Fenetre;
        }

        [Fact]
        public void TheTickedPaymentsOfTheDemoDayGoIntoANewDepositOnTheDemoAccount()
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            string Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "gestion", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = Demarre();
                        SaisieRemiseBanque Saisie = Ouvre<SaisieRemiseBanque>("&Ventes|&Remises en banques|&Remises en banques");
                        Champ<CheckBox>(Saisie, "vCheckAuto").Checked = false;
                        Champ<AvDate>(Saisie, "avDatedebut").Date = new DateTime(2026, 12, 2);
                        Champ<AvDate>(Saisie, "avDateFin").Date = new DateTime(2026, 12, 2);
                        Champ<AvControl.AvMultiMag>(Saisie, "avMultiMag1").LoadListMags(new List<string> { "16384" });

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
                        ParamRemiseBanqueModif Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().Select(f => Dans<ParamRemiseBanqueModif>(f)).FirstOrDefault(c => c != null)) != null));
                        Champ<AvTextBox.AvRechFile>(Fiche, "avCompte").FixeValeur("3276800", "compte courant");
                        Champ<MelnoBex.VTextBox>(Fiche, "vCode").Text = Code;
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()));
                        Saisie.Kill();
                        Principale.Close();
                    });
                }
                // The deposit is on the demo account and holds the cheque and the card
                object[] Remise = Ligne(Pool, "SELECT er.no_comptebanque, (SELECT string_agg(rb.no_modreg || ':' || rb.montant::numeric(15,2), ',' ORDER BY rb.no_modreg) FROM remisebanque AS rb WHERE rb.no_entremisebanque = er.no_entremisebanque) FROM entremisebanque AS er WHERE er.code_remise = @c", "@c", Code);
                Assert.Equal(3276800L, Convert.ToInt64(Remise[0]));
                Assert.Equal("3276800:50.00,3293184:30.00", Remise[1]);
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM remisebanque WHERE no_modreg IN (3276800, 3293184); DELETE FROM entremisebanque WHERE code_remise = @c", "@c", Code);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void AVoucherOfTheListIsRenamedInItsRecord()
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // A profile of the test's own that may change vouchers (CSTRights.Bons_Write)
            const long No = 990082000L;
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'bons', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,88,89', '', 16384)", "@n", No);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "bons", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = Demarre();
                        GestionVte.Bons.ListeBon Liste = Ouvre<GestionVte.Bons.ListeBon>("&Ventes|&Bons");
                        Browse.Browse Bons = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                        Assert.True(FenetresDeTest.Pump(() => Bons.Items.Count > 0));
                        Bons.Selected = Enumerable.Range(0, Bons.Items.Count).Single(i => Convert.ToString(Bons.GetChampDeReference(i)) == "3276800");

                        // Modifier opens the voucher's record, read from the base
                        Champ<Button>(Liste, "vButtonModify").PerformClick();
                        TemplateRecord.RecordObjectControl Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().Select(f => Dans<TemplateRecord.RecordObjectControl>(f)).FirstOrDefault(c => c != null && c.GetType().Name == "ModifBons")) != null));
                        Control Libelle = (Control)V(Fiche, "vlibelle");
                        Assert.True(FenetresDeTest.Pump(() => Libelle.Text == "Avoir de démonstration"));
                        Assert.Equal(20m, ((NumericUpDown)V(Fiche, "vMontant")).Value);
                        Libelle.Text = "avoir renommé";
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()));
                        Liste.Close();
                        Principale.Close();
                    });
                }
                // Saved as the record's label (in lower case), the voucher keeps its type, amount and validity
                object[] Bon = Ligne(Pool, "SELECT libelle, type_bon, montant, date_validite FROM bon WHERE no_bon = @n", "@n", 3276800L);
                Assert.Equal("avoir renommé", Bon[0]);
                Assert.Equal(1, Convert.ToInt32(Bon[1]));
                Assert.Equal(20m, Convert.ToDecimal(Bon[2]));
                Assert.Equal(new DateTime(2027, 6, 30), Convert.ToDateTime(Bon[3]));
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; UPDATE bon SET libelle = 'avoir de démonstration', no_membre = NULL WHERE no_bon = 3276800", "@n", No);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void ANewReservationIsListedAndMayBeChangedOrCancelledButNotDeleted()
        {
            SqlConnectionsPool Pool = new SqlConnectionsPool();
            Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            // A profile of the test's own that may change reservations (CSTRights.Params_WriteReservation)
            const long No = 990082016L;
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'reservations', 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,288,289', '', 16384)", "@n", No);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "reservations", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = Demarre();
                        PlugIns.PluginEntry Entree = new GestionVteBis.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(GestionVteBis.Reservation.ListeReservation));
                        Assert.Equal("&Ventes|&Réservations/Devis/Commandes Clients", Entree.Name);
                        VForm Liste = (VForm)Entree.CreatePluginObject();
                        Liste.RunPlug(Entree, null);
                        Browse.Browse Reservations = (Browse.Browse)Liste.Controls.Find("browse", true)[0];
                        Assert.True(FenetresDeTest.Pump(() => Reservations.Items.Count > 0));
                        Reservations.Selected = Enumerable.Range(0, Reservations.Items.Count).Single(i => Convert.ToString(Reservations.GetChampDeReference(i)) == "3276800");
                        Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Liste, "vButtonModify").Enabled));
                        Assert.True(Champ<Button>(Liste, "vAnnule").Enabled);
                        Assert.False(Champ<Button>(Liste, "vButtonDelete").Enabled);
                        Liste.Close();
                        Principale.Close();
                    });
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n", "@n", No);
                Pool.CloseConnections();
            }
        }
    }
}
