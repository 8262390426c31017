using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using SetupRensaren;
using SetupRensaren.Components;
using SetupRensaren.Utilitaire;
using SetupRensaren.Utilitaire.DalvaFen;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The installer wizard (075): the steps of the chosen components, walked by SetupElement.</summary>
    [Collection("Fenêtres")]
    public class SetupRensarenTests
    {
        /// <summary>A component with the given wizard steps; it installs nothing.</summary>
        class Composant : TComponent
        {
            static string _Id;
            static SetupElement[] _Etapes;
            Composant() { }
            public static Composant Nouveau(string Id, params SetupElement[] Etapes)
            {
                _Id = Id;
                _Etapes = Etapes;
                return new Composant();
            }
            protected override string GetId() { return _Id; }
            protected override string GetName() { return _Id; }
            protected override string GetDescription() { return ""; }
            protected override string GetFileName() { return ""; }
            protected override string GetIconeLnk() { return _Id; }
            protected override bool GetToInstall() { return true; }
            protected override decimal GetFileSize() { return 0; }
            protected override int GetPriority() { return 0; }
            protected override SetupElement[] GetSetupElements() { return _Etapes; }
            public override void Install(Progress SourceInstall) { }
        }

        [Fact]
        public void WizardWalksTheStepsOfTheChosenEditionThenEndsOnTheSummary()
        {
            FenetresDeTest.Run(() =>
            {
                SetupWindow.Parametres = new ParametresInstallation();
                SetupElement Accueil = new SetupElement();
                SetupElement Sr1 = new SetupElement(), Sr2 = new SetupElement(), Fe1 = new SetupElement();
                TComponentCollection Composants = new TComponentCollection(new TComponent[] {
                    Composant.Nouveau("FE", Fe1), Composant.Nouveau("SR", Sr1, Sr2), Composant.Nouveau("VIDEO") });

                // The edition's order (SR before FE) is the order of the steps; VIDEO is not in it.
                Composants.Install(new TTypeInstall("SR", "FE"));

                Assert.Same(Sr1, Accueil.GetNext());
                Sr1.SetParent(Accueil);
                Assert.Same(Sr2, Sr1.GetNext());

                // Back past the first step of the first component: the element the wizard came from.
                Assert.Same(Sr1, Sr2.GetPrevious(false));
                Assert.Same(Accueil, Sr1.GetPrevious(false));

                Assert.Same(Sr1, Accueil.GetNext());
                Assert.Same(Sr2, Sr1.GetNext());
                Assert.Same(Fe1, Sr2.GetNext());
                Assert.IsType<InstallFinal>(Fe1.GetNext());
            });
        }

        [Fact]
        public void SchemaIsReadWithItsRelationsAndSortedParentsFirst()
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren"))
            {
                Connexion.Open();
                InfoTables Tables = InfoTables.GetShema(Connexion);

                InfoTable Magasin = Tables.ReturnObject("magasin");
                Assert.Equal(TypeTable.Table, Magasin.TypeTable);
                Assert.Contains(Magasin.RelationMontante.Cast<DescriptionRelation>(), r => r.ForeignTable == "societe");
                Assert.Contains(Tables.ReturnObject("societe").RelationDescendante.Cast<DescriptionRelation>(), r => r.ForeignTable == "magasin");

                Tables.Sort();
                Assert.True(Tables.ReturnPos("pays") < Tables.ReturnPos("societe"));
                Assert.True(Tables.ReturnPos("societe") < Tables.ReturnPos("magasin"));
            }
        }

        internal static System.Collections.Generic.IEnumerable<Control> Controles(Control Parent)
        {
            foreach (Control Enfant in Parent.Controls)
            {
                yield return Enfant;
                foreach (Control Petit in Controles(Enfant))
                    yield return Petit;
            }
        }

        [Fact]
        public void SetupOpensOnTheOperationChoiceThenWalksTheStepsOfTheCheckedComponentsToTheSummary()
        {
            FenetresDeTest.Run(() =>
            {
                // As setup.exe starts
                SetupWindow.Parametres = new ParametresInstallation();
                SetupWindow Setup = new SetupWindow(new SetupRensaren.Update());
                Setup.Show();
                try
                {
                    FenetresDeTest.Pump(200);
                    Assert.True(Setup.Visible);
                    Assert.IsType<SetupRensaren.Update>(Setup.CurrentElement);

                    Setup.NextScreen();
                    TypeInstall Type = Assert.IsType<TypeInstall>(Setup.CurrentElement);
                    CheckedListBox Liste = Controles(Type).OfType<CheckedListBox>().Single();
                    // The server edition checks its components, not the test database
                    Assert.Equal(new[] { "POSTGRESQL", "SR", "FE", "PST", "VIDEO" }, Liste.CheckedItems.Cast<TComponent>().Select(c => c.Id).ToArray());
                    Assert.Contains(Liste.Items.Cast<TComponent>(), c => c.Id == "BDDTEST");

                    // Only the replication service and its test database: its steps follow, in the edition's order
                    for (int i = 0; i < Liste.Items.Count; i++)
                        Liste.SetItemChecked(i, new[] { "SR", "BDDTEST" }.Contains(((TComponent)Liste.Items[i]).Id));
                    Setup.NextScreen();
                    Assert.IsType<ConfReplicateur>(Setup.CurrentElement);
                    Assert.Equal(new[] { "SR", "BDDTEST" }, SetupWindow.Parametres.ComponentsToInstall.Select(c => c.Id).ToArray());

                    // The service on port 3000 as supervisor, a new certificate in the machine's name
                    Setup.NextScreen();
                    Assert.IsType<Certificat>(Setup.CurrentElement);
                    Setup.NextScreen();
                    Assert.IsType<CertificatToCreate>(Setup.CurrentElement);
                    Setup.NextScreen();
                    Assert.True(SetupWindow.Parametres.Certificate.HasPrivateKey);
                    Assert.Equal(Environment.MachineName, Utils.GetCertOwnerName(SetupWindow.Parametres.Certificate));
                    Assert.Equal("3000", SetupWindow.Parametres.Port);
                    Assert.Equal("", SetupWindow.Parametres.SuperviseurHost);

                    // The local database server with its administrator: its databases are listed
                    ParamGestionBase Serveur = Assert.IsType<ParamGestionBase>(Setup.CurrentElement);
                    ((RadioButton)Controles(Serveur).Single(c => c.Name == "radioButtonLocal")).Checked = true;
                    Controles(Serveur).Single(c => c.Name == "textBoxIdentifiant").Text = "rensaren";
                    Controles(Serveur).Single(c => c.Name == "textBoxPassword").Text = "rensaren";
                    Controles(Serveur).Single(c => c.Name == "textBoxBDDName").Text = "postgres";
                    Setup.NextScreen();
                    ParamDataBase Bases = Assert.IsType<ParamDataBase>(Setup.CurrentElement);
                    Assert.Contains("rensaren", Bases.Databases);
                    Assert.DoesNotContain("template1", Bases.Databases);
                    Assert.Equal("localhost", SetupWindow.Parametres.SGBDM_HOST);

                    // A new database with accounts to create, then the summary
                    Setup.NextScreen();
                    ParamUserBase Comptes = Assert.IsType<ParamUserBase>(Setup.CurrentElement);
                    ((RadioButton)Controles(Comptes).Single(c => c.Name == "radioButtonRExistNot")).Checked = true;
                    ((RadioButton)Controles(Comptes).Single(c => c.Name == "radioButtonRWExistNot")).Checked = true;
                    Setup.NextScreen();
                    Assert.IsType<InstallFinal>(Setup.CurrentElement);
                    Assert.Equal("", SetupWindow.Parametres.BDD_Name);
                    Assert.Equal("", SetupWindow.Parametres.BDD_UserRW);
                }
                finally
                {
                    Setup.Close();
                }
            });
        }

        [Fact]
        public void WizardStaysOnTheServicePageAfterAnInvalidPortAndGoesOnOnceItIsCorrected()
        {
            FenetresDeTest.Run(() =>
            {
                SetupWindow.Parametres = new ParametresInstallation();
                ConfReplicateur Page = new ConfReplicateur();
                SetupWindow Setup = new SetupWindow(Page);
                Setup.Show();
                // The page's message « Saisie invalide », answered OK
                string Message = null;
                Timer Reponse = new Timer();
                Reponse.Interval = 50;
                Reponse.Tick += delegate
                {
                    Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (Boite == null) return;
                    Message = Boite.Text;
                    Boite.DialogResult = DialogResult.OK;
                };
                Reponse.Start();
                try
                {
                    TextBox Port = (TextBox)typeof(ConfReplicateur).GetField("textBoxPort", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Page);
                    Port.Text = "abc";
                    Setup.NextScreen();
                    Assert.Equal("Saisie invalide", Message);
                    Assert.True(Setup.Visible);
                    Assert.Same(Page, Setup.CurrentElement);

                    Port.Text = "3001";
                    Setup.NextScreen();
                    Assert.IsType<InstallFinal>(Setup.CurrentElement);
                    Assert.Equal("3001", SetupWindow.Parametres.Port);
                }
                finally
                {
                    Reponse.Stop();
                    Setup.Close();
                }
            });
        }

        [Fact]
        public void PostgreSqlPageStaysOnItselfAfterAPortThatIsNotANumber()
        {
            FenetresDeTest.Run(() =>
            {
                SetupWindow.Parametres = new ParametresInstallation();
                ParamDirBase Page = new ParamDirBase();
                SetupWindow Setup = new SetupWindow(Page);
                Setup.Show();
                // The page's message, answered OK
                string Message = null;
                Timer Reponse = new Timer { Interval = 50 };
                Reponse.Tick += delegate { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) { Message = Boite.Text; Boite.DialogResult = DialogResult.OK; } };
                Reponse.Start();
                try
                {
                    Controles(Page).Single(c => c.Name == "textBoxPgPort").Text = "abc";
                    Setup.NextScreen();
                    Assert.Equal("Saisie invalide", Message);
                    Assert.Same(Page, Setup.CurrentElement);
                }
                finally
                {
                    Reponse.Stop();
                    Setup.Close();
                }
            });
        }

        private const string Serveur = "Host=127.0.0.1;Port=5432;Username=rensaren;Password=rensaren;Pooling=false;Database=";

        private static object Valeur(string Base, string Sql)
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection(Serveur + Base))
            {
                Connexion.Open();
                using (NpgsqlCommand Cmd = new NpgsqlCommand(Sql, Connexion))
                    return Cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void DatabaseStepDeploysTheSchemaWithItsAccountsIntoAnExistingEmptyDatabase()
        {
            string Base = "h30_setup_" + Path.GetRandomFileName().Replace(".", "");
            string InstallPath = Path.Combine(Path.GetTempPath(), Base);
            Valeur("postgres", "CREATE DATABASE " + Base);
            try
            {
                FenetresDeTest.Run(() =>
                {
                    // What the pages leave: a local server reached with its administrator, an existing
                    // database, accounts to create, the administrator of the deployed base
                    SetupWindow.Parametres = new ParametresInstallation();
                    SetupWindow.Parametres.InstallPath = InstallPath;
                    SetupWindow.Parametres.SGBDM_HOST = "localhost";
                    SetupWindow.Parametres.SGBDM_PORT = 5432;
                    SetupWindow.Parametres.BDD_ROOT_Login = "rensaren";
                    SetupWindow.Parametres.BDD_ROOT_Pass = "rensaren";
                    SetupWindow.Parametres.BDD_Name = Base;
                    SetupWindow.Parametres.Login = "gerant";
                    SetupWindow.Parametres.Passwd = "secret";
                    new TComponentCollection(new TComponent[] { new Replicateur() }).Install(new TTypeInstall("SR"));

                    SetupWindow Setup = new SetupWindow(new InstallFinal());
                    Setup.Show();
                    try
                    {
                        FenetresDeTest.Pump(200);
                        Setup.NextScreen();
                        Assert.IsType<Progress>(Setup.CurrentElement);
                        // No certificate: the component stops after the database step, before the
                        // service's folders and Windows registration
                        Assert.True(FenetresDeTest.Pump(() => !(Setup.CurrentElement is Progress), 50000));
                    }
                    finally
                    {
                        Setup.Close();
                    }
                });

                string RW = SetupWindow.Parametres.BDD_UserRW, RO = SetupWindow.Parametres.BDD_UserRO;
                Assert.NotEqual("", RW);
                Assert.NotEqual(RW, RO);
                // The read-write account owns the base and the tables it deployed; the read-only one reads them
                Assert.Equal(RW, Valeur("postgres", "SELECT pg_get_userbyid(datdba) FROM pg_database WHERE datname = '" + Base + "'"));
                Assert.Equal(RW, Valeur(Base, "SELECT tableowner FROM pg_tables WHERE tablename = 'magasin'"));
                Assert.Equal(true, Valeur(Base, "SELECT has_table_privilege('" + RO + "', 'profil', 'SELECT')"));
                Assert.Equal(false, Valeur(Base, "SELECT has_table_privilege('" + RO + "', 'profil', 'INSERT')"));
                // Base data with the setup's administrator on the default profile, no demo data
                Assert.Equal("gerant", Valeur(Base, "SELECT utilisateur FROM profil WHERE no_profil = 16384"));
                Assert.Equal(0L, Valeur(Base, "SELECT count(*) FROM magasin"));
            }
            finally
            {
                Valeur("postgres", "DROP DATABASE IF EXISTS " + Base + " WITH (FORCE)");
                foreach (string Compte in new[] { SetupWindow.Parametres.BDD_UserRW, SetupWindow.Parametres.BDD_UserRO })
                    if (Compte != "")
                        Valeur("postgres", "DROP ROLE IF EXISTS " + Compte);
                if (Directory.Exists(InstallPath))
                    Directory.Delete(InstallPath, true);
            }
        }
    }
}
