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
    /// <summary>026: the bank deposit of the cheques and cards of a till day (Ventes › Remises en banques).</summary>
    [Collection("Fenêtres")]
    public class RemiseBanqueTests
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
                    // As the program's start and its login (formRensaren) do
                    Filters.FilterComponent.ReconstructBuildinCategories();
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new TemplateObjet.ProgressTraitment(), (ISqlConnectionsPool)LienSGBDM.SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
                    FenetresDeTest.Run(() =>
                    {
                        VForm Principale = new VForm();
                        Principale.Menu = new MainMenu();
                        WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        SaisieRemiseBanque Saisie = new SaisieRemiseBanque();
                        Saisie.Show();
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
    }
}
