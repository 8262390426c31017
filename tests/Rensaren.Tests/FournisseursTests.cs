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

        /// <summary>
        /// The record of supplier No, with the tab that the module's entry adds to its vTabFormConteneur,
        /// placed as VForm.ConstructPluginsAddons places it
        /// </summary>
        static BaseSetup.ParamFournisseursModif FicheFournisseur(ObnoTor.FormFlottante.TabForm Onglet, long No)
        {
            BaseSetup.ParamFournisseursModif Fiche = new BaseSetup.ParamFournisseursModif();
            Form Fenetre = Fiche.CreateRecordWindow(null);
            Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Fiche, "vTabFormConteneur").TabForms.Add(Onglet);
            Onglet.OnPluginInserted(Fenetre);
            Fiche.LoadData(No.ToString());
            return Fiche;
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
        public void ABrandAddedInTheBrandsTabOfASupplierIsLinkedWhenTheSupplierIsSaved()
        {
            // The demo supplier 14 << 14 sells the brand 14 << 14, not yet 14 << 14 + 1
            const long Fournisseur = 229376, Marque = 229377;
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.GestionMarques Marques = new BaseSetup.GestionMarques();
                    // Once the brands list is closed, a column header of its list may paint detached
                    // (Listes.BenColumnHeader.List is null, as SaisiePlanTests notes): kept from ending the message loop
                    string Erreurs = "";
                    System.Threading.ThreadExceptionEventHandler Garde = (o, ex) => { if (!ex.Exception.StackTrace.Contains("BenColumnHeader")) Erreurs += ex.Exception; };
                    Application.ThreadException += Garde;
                    try
                    {
                        BaseSetup.ParamFournisseursModif Fiche = FicheFournisseur(Marques, Fournisseur);
                        Browse.Browse Lignes = Champ<Browse.Browse>(Marques, "browse");
                        Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, "sud couture") && Lignes.Items.Count == 1), "the supplier's brand");

                        // The brand chosen in the brands list its search button opens (AvRechFile's BaseModifier)
                        AvTextBox.AvRechFile Recherche = Champ<AvTextBox.AvRechFile>(Marques, "avRechFile");
                        Recherche.onClick_vBRecherche();
                        BaseSetup.ParamMarques Choix = null;
                        Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<BaseSetup.ParamMarques>().FirstOrDefault()) != null), "brands list opened");
                        Browse.Browse Proposees = Champ<Browse.Browse>(Choix, "browse");
                        Assert.True(FenetresDeTest.Pump(() => Liste(Proposees, "atelier du sud")), "brands listed");
                        Proposees.Selected = Enumerable.Range(0, Proposees.Items.Count).Single(i => Liste(Proposees, i, "atelier du sud"));
                        Champ<Button>(Choix, "vButtonSelect").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Recherche.ChoixNo == Marque), "brand chosen");
                        Button Ajouter = Champ<Button>(Marques, "vButtonAjouter");
                        // The record takes the input back once the list is closed
                        Assert.True(FenetresDeTest.Pump(() => Ajouter.CanSelect), "add enabled");
                        Ajouter.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Liste(Lignes, "atelier du sud") && Lignes.Items.Count == 2), "brand added");
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    }
                    finally { Application.ThreadException -= Garde; }
                    Assert.Equal("", Erreurs);
                });
                Assert.Equal("229376,229377", Lire("SELECT string_agg(no_marque::text, ',' ORDER BY no_marque) FROM lienfourmarque WHERE no_fournisseur = @p0", Fournisseur));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM lienfourmarque WHERE no_fournisseur = @p0 AND no_marque = @p1", Fournisseur, Marque);
            }
        }

        [Fact]
        public void AContactCreatedInTheContactsTabOfASupplierIsWrittenWithTheSupplier()
        {
            const long Fournisseur = 229376;
            string Nom = "contact " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.GestionContacts Contacts = new BaseSetup.GestionContacts();
                    BaseSetup.ParamFournisseursModif Fiche = FicheFournisseur(Contacts, Fournisseur);
                    Listes.ListeAvecBouton Lignes = Champ<Listes.ListeAvecBouton>(Contacts, "bContact");
                    Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 1 && Convert.ToString(Lignes.Items[0].data[0].donnee) == "martin"), "the supplier's contact");

                    // Created from the tab, the contact is a row of the supplier's business object
                    Button Creer = Champ<Button>(Contacts, "vButtonCreer");
                    Assert.True(FenetresDeTest.Pump(() => Creer.CanSelect), "create enabled");
                    Creer.PerformClick();
                    BaseSetup.ParamContactFournModif Contact = FicheOuverte<BaseSetup.ParamContactFournModif>();
                    Champ<TextBox>(Contact, "textBoxNom").Text = Nom;
                    Champ<AvTextBox.AvRechFile>(Contact, "avRechFilePays").ChoixNo = 16384;
                    Contact.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 2), "contact listed in the tab");
                    // Nothing written before the supplier is saved
                    Assert.Equal("0", Lire("SELECT count(*) FROM contactfournisseur WHERE nom = @p0", Nom));

                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                });
                Assert.Equal("229376", Lire("SELECT no_fournisseur FROM contactfournisseur WHERE nom = @p0", Nom));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM contactfournisseur WHERE nom = @p0", Nom);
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
    }
}
