using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 007 suppliers and brands: the suppliers list and its record, the brands tab of a supplier
    /// (GestionMarques), behind the login (BaseSetupTests.Connecte).
    /// </summary>
    [Collection("Fenêtres")]
    public class FournisseursTests
    {
        /// <summary>Behind the login, as a profile of this class's own holding every right</summary>
        static void Connecte(Action<BehindLicence.Service> Test)
        {
            BaseSetupTests.Connecte(Test, 14 * 16384L + 1, "fournisseurs");
        }

        static T Champ<T>(Control Fenetre, string Nom) where T : Control
        {
            return Fenetre.Controls.Find(Nom, true).OfType<T>().First();
        }

        static T FicheOuverte<T>() where T : Control
        {
            T Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<T>()).FirstOrDefault()) != null), "record opened");
            return Fiche;
        }

        static string Lire(string Requete, params object[] Valeurs)
        {
            using (Npgsql.NpgsqlConnection Connexion = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren"))
            {
                Connexion.Open();
                using (Npgsql.NpgsqlCommand Cmd = new Npgsql.NpgsqlCommand(Requete, Connexion))
                {
                    for (int i = 0; i < Valeurs.Length; i++) Cmd.Parameters.AddWithValue("p" + i, Valeurs[i]);
                    return Convert.ToString(Cmd.ExecuteScalar());
                }
            }
        }

        static bool Liste(Browse.Browse Lignes, string Texte)
        {
            return Enumerable.Range(0, Lignes.Items.Count).Any(i => Liste(Lignes, i, Texte));
        }

        static bool Liste(Browse.Browse Lignes, int Ligne, string Texte)
        {
            return Lignes.Items[Ligne].data.Any(d => string.Equals(Convert.ToString(d.donnee), Texte, StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void ASupplierCreatedFromItsListIsRefusedWithoutANameThenSavedAndListed()
        {
            string Nom = "fournisseur " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.ParamFournisseurs Fenetre = new BaseSetup.ParamFournisseurs();
                    Fenetre.Show();
                    Browse.Browse Lignes = Champ<Browse.Browse>(Fenetre, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, "filatures du sud")), "demo supplier listed");
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    BaseSetup.ParamFournisseursModif Fiche = FicheOuverte<BaseSetup.ParamFournisseursModif>();
                    Champ<AvTextBox.AvRechFile>(Fiche, "avRechFilePays").ChoixNo = 16384;

                    // No name: refused
                    Fiche.SaveData();
                    FenetresDeTest.Pump(500);
                    Assert.False(Fiche.GetIfRecordValidated());

                    Champ<TextBox>(Fiche, "textBoxNom").Text = "  " + Nom.ToUpper() + " ";
                    Champ<TextBox>(Fiche, "textBoxVille").Text = "Lyon";
                    Champ<NumericUpDown>(Fiche, "numericFranco").Value = 300;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, Nom)), "listed");
                    Fenetre.Close();
                });
                // Stored as the business object writes it: trimmed, lower case
                Assert.Equal(Nom + ";lyon;300.0000;16384", Lire("SELECT nom || ';' || ville || ';' || franco || ';' || no_pays FROM fournisseur WHERE nom = @p0", Nom));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM fournisseur WHERE nom = @p0", Nom);
            }
        }

        [Fact]
        public void TheDemoSupplierModifiedAndSavedOpensAgain()
        {
            string Avant = Lire("SELECT adresse2 || ';' || fax FROM fournisseur WHERE no_fournisseur = 229376");
            try
            {
                Connecte(Service =>
                {
                    FenetresDeTest.EntreeDuMenu(new BaseSetup.PlugInfos(), "&Base de travail|&Entités|&Fournisseurs").Launch();
                    BaseSetup.ParamFournisseurs Fenetre = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<BaseSetup.ParamFournisseurs>().FirstOrDefault()) != null), "list");
                    Browse.Browse Lignes = Champ<Browse.Browse>(Fenetre, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, "filatures du sud")), "demo supplier listed");
                    for (int Fois = 0; Fois < 2; Fois++)
                    {
                        Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).Single(i => Liste(Lignes, i, "filatures du sud"));
                        Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                        BaseSetup.ParamFournisseursModif Fiche = FicheOuverte<BaseSetup.ParamFournisseursModif>();
                        Assert.True(FenetresDeTest.Pump(() => Champ<TextBox>(Fiche, "textBoxNom").Text == "filatures du sud"), "read");
                        Assert.Equal(16384, Champ<AvTextBox.AvRechFile>(Fiche, "avRechFilePays").ChoixNo);
                        Champ<TextBox>(Fiche, "textBoxAdresse2").Text = "zone d'activité " + Fois;
                        Champ<TextBox>(Fiche, "textBoxFax").Text = "049100000" + Fois;
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    }
                    Fenetre.Close();
                });
                Assert.Equal("zone d'activité 1;0491000001;16384", Lire("SELECT adresse2 || ';' || fax || ';' || no_pays FROM fournisseur WHERE no_fournisseur = 229376"));
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE fournisseur SET adresse2 = split_part(@p0, ';', 1), fax = split_part(@p0, ';', 2) WHERE no_fournisseur = 229376", Avant);
            }
        }

        [Fact]
        public void ASupplierContactCreatedFromTheContactsListIsWrittenForTheChosenSupplier()
        {
            string Nom = "contact " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.ParamContactFourn Fenetre = new BaseSetup.ParamContactFourn();
                    Fenetre.Show();
                    Browse.Browse Lignes = Champ<Browse.Browse>(Fenetre, "browse");
                    Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, "martin")), "demo contact listed");
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    BaseSetup.ParamContactFournModif Fiche = FicheOuverte<BaseSetup.ParamContactFournModif>();
                    Champ<TextBox>(Fiche, "textBoxNom").Text = Nom;
                    Champ<TextBox>(Fiche, "textBoxPrenom").Text = "Anne";
                    Champ<AvTextBox.AvRechFile>(Fiche, "avRechFilePays").ChoixNo = 16384;
                    Champ<AvTextBox.AvRechFile>(Fiche, "avRechFileParent").ChoixNo = 229376;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, Nom)), "listed");
                    Fenetre.Close();
                });
                Assert.Equal("anne;229376", Lire("SELECT prenom || ';' || no_fournisseur FROM contactfournisseur WHERE nom = @p0", Nom));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM contactfournisseur WHERE nom = @p0", Nom);
            }
        }

        [Fact]
        public void ASupplierRemovedFromADemoBrandLeavesItsListAtOnce()
        {
            Connecte(Service => FenetresDeTest.Modules(Gestionnaire =>
            {
                Gestionnaire.GetPluginEntry(typeof(BaseSetup.ParamMarques)).Launch();
                BaseSetup.ParamMarques Fenetre = null;
                Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<BaseSetup.ParamMarques>().FirstOrDefault()) != null), "list");
                Browse.Browse Marques = Champ<Browse.Browse>(Fenetre, "browse");
                Assert.True(FenetresDeTest.Pump(() => Liste(Marques, "lin du nord")), "demo brand listed");
                Marques.Selected = Enumerable.Range(0, Marques.Items.Count).Single(i => Liste(Marques, i, "lin du nord"));
                Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                // Its tab « Gestion des fournisseurs » chosen: its supplier, « Retirer »
                BaseSetup.GestionFournisseurs Onglet = null;
                Assert.True(FenetresDeTest.Pump(() => (Onglet = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("vTabFormConteneur", true)).OfType<ObnoTor.FormFlottante.ConteneurTabForm>()
                    .SelectMany(c => c.TabForms.Cast<object>()).OfType<BaseSetup.GestionFournisseurs>().FirstOrDefault()) != null), "tab");
                ((TabControl)Onglet.Parent.Parent).SelectedTab = (TabPage)Onglet.Parent;
                Browse.Browse Fournisseurs = Champ<Browse.Browse>(Onglet, "browse");
                // read twice as the record opens (its data loaded, then its window's Load): a row chosen before the second
                // reading ends is no longer chosen after it, so the user's choice comes once both are over
                Assert.True(FenetresDeTest.Pump(() => Liste(Fournisseurs, "tissages du nord") && !FenetresDeTest.Lit(Fournisseurs)), "supplier listed");
                FenetresDeTest.Pump(300);
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Fournisseurs)), "supplier listed");
                Fournisseurs.Selected = 0;
                Button Retirer = Champ<Button>(Onglet, "vButtonRetirer");
                Assert.True(FenetresDeTest.Pump(() => Retirer.CanSelect), "Retirer");
                Retirer.PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Fournisseurs.Items.Count == 0 && !FenetresDeTest.Lit(Fournisseurs)), "removed");
                Onglet.FindForm().Close();
                Fenetre.Close();
            }, new BaseSetup.PlugInfos()));
        }
    }
}
