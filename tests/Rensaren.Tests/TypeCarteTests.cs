using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Clients.Carte;
using GestionBase.Carte;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using ObnoTor;
using RepGestionSQL;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>009 Clients › Fidélisation › Type des cartes: the list of card types and its record ParamTypeCarteModif, behind the login.</summary>
    [Collection("Fenêtres")]
    public class TypeCarteTests
    {
        /// <summary>The list of the menu entry, opened as its Launch does.</summary>
        private static Templates.ManagingWindow Liste(Clients.PlugInfos Module)
        {
            PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(ParamTypeCarte));
            Assert.Equal("&Clients|F&idélisation|&Type des cartes", Entree.Name);
            Templates.ManagingWindow Fenetre = (Templates.ManagingWindow)Entree.CreatePluginObject();
            Fenetre.RunPlug(Entree, null);
            return Fenetre;
        }

        /// <summary>The record the list opened, once shown (its kind chosen from its options).</summary>
        private static ParamTypeCarteModif Fiche()
        {
            ParamTypeCarteModif Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamTypeCarteModif", true)).OfType<ParamTypeCarteModif>().FirstOrDefault()) != null), "record window");
            Assert.True(FenetresDeTest.Pump(() => ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Fiche, "avTypeCarte").SelectedItem != null), "shown");
            return Fiche;
        }

        private static int Ligne(Browse.Browse Lignes, string Reference)
        {
            int Index = -1;
            FenetresDeTest.Pump(() => (Index = Enumerable.Range(0, Lignes.Items.Count).FirstOrDefault(i => Convert.ToString(Lignes.GetChampDeReference(i)) == Reference) + 1) > 0 && Convert.ToString(Lignes.GetChampDeReference(Index - 1)) == Reference);
            return Index - 1;
        }

        /// <summary>The message of the balloon last shown on the control (its title).</summary>
        private static string Bulle(Control Controle)
        {
            FieldInfo Champ = typeof(VCtrlHotSpot).GetField("FormControl", BindingFlags.NonPublic | BindingFlags.Instance);
            VCtrlHotSpot Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().LastOrDefault(b => Champ.GetValue(b) == Controle);
            return Bulle == null ? null : (string)typeof(VCtrlHotSpot).GetField("_Title", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bulle);
        }

        /// <summary>A new card type's record, opened by « Créer » of the list (Fenetre), named Nom, of the kind Type</summary>
        private static ParamTypeCarteModif Nouveau(Clients.PlugInfos Module, string Nom, TypeCarte Type, out Templates.ManagingWindow Fenetre)
        {
            Fenetre = Liste(Module);
            ClientsTests.Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
            ParamTypeCarteModif Carte = Fiche();
            ClientsTests.Champ<Control>(Carte, "vLibelle").Text = Nom;
            ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avTypeCarte").SelectedItem = Type;
            return Carte;
        }

        /// <summary>The record of a new customer, opened by « Créer » of Clients › Fiche clients (Fiches)</summary>
        private static Clients.ClientsModif NouvelleFiche(Clients.PlugInfos Module, out Clients.ListeClients Fiches)
        {
            PlugIns.PluginEntry Entree = Module.PluginEntries.OfType<VFormPluginEntry>().Single(e => e.CallEntry == typeof(Clients.ListeClients));
            Fiches = (Clients.ListeClients)Entree.CreatePluginObject();
            Fiches.RunPlug(Entree, null);
            return ClientsTests.Creer(Fiches, Module);
        }

        /// <summary>The customer Client saved from a new record where the card type No (named Nom, its options T) is chosen</summary>
        private static void NouveauClient<T>(Clients.PlugInfos Module, string No, string Nom, string Client) where T : TOptionCarte
        {
            Clients.ListeClients Fiches;
            Clients.ClientsModif Nouveau = NouvelleFiche(Module, out Fiches);
            AvTextBox.AvRechFile Type = ClientsTests.Champ<AvTextBox.AvRechFile>(Nouveau, "avRechFileCarte");
            Type.Choix = No;
            // (the type's options read, as the record reads them once a type is chosen)
            FieldInfo Options = typeof(Clients.ClientsModif).GetField("_OptionCarteSelect", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(FenetresDeTest.Pump(() => Type.Text.ToLower() == Nom && Options.GetValue(Nouveau) is T), "card type");
            ClientsTests.Champ<Control>(Nouveau, "vTextBoxNom").Text = Client;
            Nouveau.SaveData();
            Assert.True(FenetresDeTest.Pump(() => Nouveau.GetIfRecordValidated()), "customer saved");
            Fiches.Close();
        }

        /// <summary>Valeur typed in the cell (Ligne, Colonne) of a list, as a click on it opens its entry, and validated</summary>
        internal static void Saisit(Listes.BListView Liste, int Ligne, int Colonne, object Valeur)
        {
            Liste.EditCase(Ligne, Colonne);
            Assert.True(Liste.CaseEditActivate, Liste.Name + ": the cell in entry");
            Liste.GetControlSaisie().Donnee = Valeur;
            // ValidetedEdit answers true when the entry is refused
            Assert.False((bool)typeof(Listes.BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Liste, new object[] { Listes.EventArgsEdit.SensValidation.Aucun }));
        }

        [Fact]
        public void TheDemoCardTypesCloseWithoutAskingUntilSomethingIsTyped()
        {
            ClientsTests.FicheClient((Principale, Module) =>
            {
                Templates.ManagingWindow Fenetre = Liste(Module);
                Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Fenetre, "browse");
                Func<string, ParamTypeCarteModif> Ouvre = Reference =>
                {
                    Lignes.Selected = Ligne(Lignes, Reference);
                    ClientsTests.Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                    ParamTypeCarteModif Carte = Fiche();
                    FenetresDeTest.Pump(1000);
                    return Carte;
                };
                // Their options, stores and gift selectors as stored: the points card's tiers, the loyalty card's
                // tier lists as its record writes them (one null tier each)
                foreach (string Reference in new[] { "245760", "6553600" })
                    Assert.False(FermetureTests.FermeEnDemandant(Ouvre(Reference).FindForm()), Reference + " asked with nothing typed");
                ParamTypeCarteModif Renommee = Ouvre("245760");
                ClientsTests.Champ<Control>(Renommee, "vLibelle").Text = "carte renommée";
                Assert.True(FermetureTests.FermeEnDemandant(Renommee.FindForm()), "did not ask once renamed");
                Fenetre.Close();
            });
        }

        [Fact]
        public void TheListOpensTheDemoPointsCardTypeWithItsTiersAndItsStore()
        {
            ClientsTests.FicheClient((Principale, Module) =>
            {
                Templates.ManagingWindow Fenetre = Liste(Module);
                Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Fenetre, "browse");
                int Index = Ligne(Lignes, "245760");
                Assert.True(Index >= 0, "listed");
                Lignes.Selected = Index;
                ClientsTests.Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                ParamTypeCarteModif Carte = Fiche();

                Assert.Equal("carte à points", ClientsTests.Champ<Control>(Carte, "vLibelle").Text.ToLower());
                Assert.Equal(TypeCarte.Point, ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avTypeCarte").SelectedItem);
                Assert.Equal(Declancheur.TicketSimple, ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avPointDeclancheur").SelectedItem);
                // The kinds and the validity as their lists draw them: by their labels
                MelnoBex.AvComboBoxEnum Types = ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avTypeCarte");
                Assert.Equal(new[] { "Carte de fidélité", "Carte à points", "Carte de remise", "Sans avantage" }, Types.Items.Cast<object>().Select(Types.GetItemText));
                MelnoBex.AvComboBoxEnum Validite = ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avValidite");
                Assert.Equal(GestionBase.Carte.Validite.RelativeCreation, Validite.SelectedItem);
                Assert.Equal("Relative à la création", Validite.GetItemText(Validite.SelectedItem));
                Assert.Equal(new[] { "vCommun", "vFiltre", "vmMagasin", "vPoint" }, ClientsTests.Champ<MelnoBex.VTabControl>(Carte, "vTabTypeCarte").TabPages.Cast<TabPage>().Select(p => p.Name).OrderBy(n => n));
                // The message the till prints on each receipt of the card (033 TicketEpson: MessageFin) named so
                Assert.Equal("Message imprimé sur le ticket", ClientsTests.Champ<Control>(Carte, "vLabel4").Text);
                Listes.BListView Paliers = ClientsTests.Champ<Listes.BListView>(Carte, "ListePointSeuil");
                Assert.Equal("1:5:10 2:10:25", string.Join(" ", Enumerable.Range(0, Paliers.Items.Count).Select(i => string.Join(":", Enumerable.Range(0, 3).Select(c => Convert.ToDecimal(Paliers.Items[i].data[c].donnee).ToString("0"))))));
                // valid at the demo store and the depot
                AvControl.AvMultiMag Magasins = ClientsTests.Champ<AvControl.AvMultiMag>(Carte, "avMultiMagasin");
                Assert.True(FenetresDeTest.Pump(() => Magasins.GetListMags().Count > 0), "stores");
                Assert.Equal(new[] { "16384", "83574784" }, Magasins.GetListMags().OrderBy(m => m));
                // Its Modèles button opens the model prices of the type
                ClientsTests.Champ<Button>(Carte, "vSModele").PerformClick();
                SaisieModeleCarte Modeles = null;
                Assert.True(FenetresDeTest.Pump(() => (Modeles = Application.OpenForms.OfType<SaisieModeleCarte>().FirstOrDefault()) != null), "models window");
                Assert.Equal("245760", Modeles.No_Ent);
                Modeles.Kill();
                Carte.FindForm().Close();
                Fenetre.Close();
            });
        }

        [Fact]
        public void ANewCardTypeWithoutAdvantageIsSavedWithItsOptionsThenDeletedFromTheListAndThePickers()
        {
            string Nom = "simple" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                ClientsTests.FicheClient((Principale, Module) =>
                {
                    // Its kind left as the new record gives it (« Sans avantage »): the options of that kind are written, as a new customer's card reads them
                    Templates.ManagingWindow Fenetre = Liste(Module);
                    ClientsTests.Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    ParamTypeCarteModif Carte = Fiche();
                    Assert.Equal(TypeCarte.Aucun, ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avTypeCarte").SelectedItem);
                    ClientsTests.Champ<Control>(Carte, "vLibelle").Text = Nom;
                    Carte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Carte.GetIfRecordValidated()), "saved");
                    Assert.Equal(TypeCarte.Aucun, SerialiseurOption.LoadFromXML(ClientsTests.Lire("SELECT paramobject FROM typecarte WHERE libelle = @n", Nom)).OptionCarte.ActionCarte);
                    string No = ClientsTests.Lire("SELECT no_typecarte FROM typecarte WHERE libelle = @n", Nom);
                    // The customer record's card type picker finds it by its name
                    Func<string> Trouve = () =>
                    {
                        Clients.ListeClients Fiches;
                        AvTextBox.AvRechFile Type = ClientsTests.Champ<AvTextBox.AvRechFile>(NouvelleFiche(Module, out Fiches), "avRechFileCarte");
                        Type.Text = Nom;
                        FenetresDeTest.Pump(() => Type.Choix != "6553600", 5000);
                        string Choix = Type.Choix;
                        ((VForm)Type.FindForm()).Kill();
                        Fiches.Close();
                        return Choix;
                    };
                    Assert.Equal(No, Trouve());
                    // « Supprimer », answered yes: it leaves the list and the picker
                    Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Fenetre, "browse");
                    Lignes.Selected = Ligne(Lignes, No);
                    EntreesDeMenuTests.SansErreur(() =>
                    {
                        using (Timer Oui = new Timer { Interval = 100 })
                        {
                            Oui.Tick += delegate { foreach (Form Demande in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Demande.DialogResult = DialogResult.Yes; };
                            Oui.Start();
                            ClientsTests.Champ<Button>(Fenetre, "vButtonDelete").PerformClick();
                            Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && !Enumerable.Range(0, Lignes.Items.Count).Any(i => Convert.ToString(Lignes.GetChampDeReference(i)) == No)), "gone from the list");
                        }
                    });
                    Assert.Equal("", Trouve());
                    Fenetre.Close();
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM cartemagasin WHERE no_typecarte IN (SELECT no_typecarte FROM typecarte WHERE libelle = @p0); DELETE FROM typecarte WHERE libelle = @p0", Nom);
            }
        }

        [Fact]
        public void ANewLoyaltyCardTypeIsRefusedWithoutNameOrWithNullTiersThenSavedWithTheTiersTypedInTheirCellsItsMessageAndStoresListedAndReopened()
        {
            string Nom = "fidelite" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                ClientsTests.FicheClient((Principale, Module) =>
                {
                    Templates.ManagingWindow Fenetre = Liste(Module);
                    Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Fenetre, "browse");
                    ClientsTests.Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    ParamTypeCarteModif Carte = Fiche();

                    // No name: refused with the code's message on the name
                    Carte.SaveData();
                    FenetresDeTest.Pump(300);
                    Assert.False(Carte.GetIfRecordValidated());
                    Assert.Equal("S'il vous plaît, indiquez un nom.", Bulle(ClientsTests.Champ<Control>(Carte, "vLibelle")));

                    // A loyalty card triggered by each visit, two tiers, printing a message: its tab shows, the tiers list gets two rows of zeros
                    ClientsTests.Champ<Control>(Carte, "vLibelle").Text = Nom;
                    ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avTypeCarte").SelectedItem = TypeCarte.Fidelite;
                    Assert.Equal(new[] { "vCommun", "vFidelite", "vFiltre", "vmMagasin" }, ClientsTests.Champ<MelnoBex.VTabControl>(Carte, "vTabTypeCarte").TabPages.Cast<TabPage>().Select(p => p.Name).OrderBy(n => n));
                    ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avFideliteDeclancheur").SelectedItem = Declancheur.TicketSimple;
                    ClientsTests.Champ<MelnoBex.VNumericUpDown>(Carte, "vFidelitePaliers").Value = 2;
                    ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avFideliteAvantage").SelectedItem = Avantage.TypeMessage;
                    ClientsTests.Champ<Control>(Carte, "vMessageTicket").Text = "Un cadeau vous attend";
                    Listes.BListView Paliers = ClientsTests.Champ<Listes.BListView>(Carte, "ListeFideliteSeuil");
                    Assert.Equal(2, Paliers.Items.Count);

                    // Null tiers: refused with the code's message on the tiers
                    Carte.SaveData();
                    FenetresDeTest.Pump(300);
                    Assert.False(Carte.GetIfRecordValidated());
                    Assert.Equal("S'il vous plaît, indiquez une valeur d'un palier unique et non nulle.", Bulle(Paliers));

                    // Tiers of 5 and 10 visits typed in their cells: saved, then listed
                    Saisit(Paliers, 0, 1, 5m);
                    Saisit(Paliers, 1, 1, 10m);
                    Carte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Carte.GetIfRecordValidated()), "saved");
                    string No = ClientsTests.Lire("SELECT no_typecarte FROM typecarte WHERE libelle = @n", Nom);
                    Lignes.GeneListe();
                    Assert.True(Ligne(Lignes, No) >= 0, "listed");
                    SerialiseurOption Options = SerialiseurOption.LoadFromXML(ClientsTests.Lire("SELECT paramobject FROM typecarte WHERE libelle = @n", Nom));
                    TFidelite Fidelite = Assert.IsType<TFidelite>(Options.OptionCarte);
                    Assert.Equal(Declancheur.TicketSimple, Fidelite.Declancheur);
                    Assert.Equal(new[] { 5m, 10m }, Fidelite.Paliers);
                    Assert.Equal(Avantage.TypeMessage, Fidelite.Avantage);
                    Assert.Equal("Un cadeau vous attend", Fidelite.MessageTicket);
                    // valid in every store, the new type's stores being all selected: the demo store and the depot, where the demo points card is valid
                    Assert.Equal("16384,83574784", ClientsTests.Lire("SELECT string_agg(no_magasin::text, ',' ORDER BY no_magasin) FROM cartemagasin WHERE no_typecarte = " +
                        "(SELECT no_typecarte FROM typecarte WHERE libelle = @n) AND no_magasin IN (16384, 83574784)", Nom));
                    // « Modifier » shows them again
                    Lignes.Selected = Ligne(Lignes, No);
                    ClientsTests.Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Carte.IsDisposed), "closed once saved");
                    ParamTypeCarteModif Relue = Fiche();
                    Listes.BListView Relus = ClientsTests.Champ<Listes.BListView>(Relue, "ListeFideliteSeuil");
                    Assert.True(FenetresDeTest.Pump(() => string.Join(" ", Relus.Items.Cast<Listes.BListViewItem>().Select(l => Convert.ToDecimal(l.data[1].donnee).ToString("0"))) == "5 10"), "its tiers");
                    Relue.FindForm().Close();
                    Fenetre.Close();
                });
            }
            finally
            {
                SqlConnectionsPool Pool = new SqlConnectionsPool();
                Pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                BaseLocale.Executer(Pool, "DELETE FROM cartemagasin WHERE no_typecarte IN (SELECT no_typecarte FROM typecarte WHERE libelle = @n); " +
                    "DELETE FROM selecteur WHERE no_typecarte IN (SELECT no_typecarte FROM typecarte WHERE libelle = @n); DELETE FROM typecarte WHERE libelle = @n", "@n", Nom);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void TheDemoLoyaltyTypeDrawsItsTiersAndIsSetToGenerateGiftVouchers()
        {
            string Options = ClientsTests.Lire("SELECT paramobject FROM typecarte WHERE no_typecarte = @n", 6553600L);
            try
            {
                ClientsTests.FicheClient((Principale, Module) =>
                {
                    Templates.ManagingWindow Fenetre = Liste(Module);
                    Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Fenetre, "browse");
                    Lignes.Selected = Ligne(Lignes, "6553600");
                    ClientsTests.Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                    ParamTypeCarteModif Carte = Fiche();
                    FenetresDeTest.Pump(1000);
                    // Its tab « Fidélité » draws its tier: 10 visits
                    Listes.BListView Paliers = ClientsTests.Champ<Listes.BListView>(Carte, "ListeFideliteSeuil");
                    Listes.BColumnHeader Seuil = Paliers.Columns.Cast<Listes.BColumnHeader>().ElementAt(1);
                    Assert.Equal("Nombre de passages", Seuil.Text);
                    Assert.True(Paliers.Enabled);
                    Assert.Equal("10", Paliers.Items.Cast<Listes.BListViewItem>().Single().data[1].formatText(Seuil));
                    // « Générer les bons des cadeaux », « Valider »: saved
                    ClientsTests.Champ<CheckBox>(Carte, "vCheckCadeuxSup").Checked = true;
                    Carte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Carte.GetIfRecordValidated()), "saved " + string.Join(" | ", Application.OpenForms.OfType<VCtrlHotSpot>().Select(b => b.Text)));
                    Assert.True(SerialiseurOption.LoadFromXML(ClientsTests.Lire("SELECT paramobject FROM typecarte WHERE no_typecarte = @n", 6553600L)).OptionCarte.GenerationBon);
                    Fenetre.Close();
                });
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE typecarte SET paramobject = @p0 WHERE no_typecarte = 6553600", Options);
            }
        }

        [Fact]
        public void ADiscountCardTypeMadeInItsRecordGivesANewCustomersCardItsRateAndItsDays()
        {
            string Nom = "remise" + Guid.NewGuid().ToString("N").Substring(0, 8), Client = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                ClientsTests.FicheClient((Principale, Module) =>
                {
                    // A « Carte de remise » at 10 %: each validity kind shows its field, its days or its date
                    Templates.ManagingWindow Fenetre;
                    ParamTypeCarteModif Carte = Nouveau(Module, Nom, TypeCarte.Remise, out Fenetre);
                    ClientsTests.Champ<MelnoBex.VNumericUpDown>(Carte, "vNumericRemise").Value = 10;
                    MelnoBex.AvComboBoxEnum Validite = ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avValidite");
                    Control Jours = ClientsTests.Champ<Control>(Carte, "vNumericNbj"), Date = ClientsTests.Champ<Control>(Carte, "vScriptDate");
                    foreach (Validite Regle in Validite.Items.Cast<Validite>())
                    {
                        Validite.SelectedItem = Regle;
                        Assert.True(Regle == GestionBase.Carte.Validite.Fix ? Date.Visible && !Jours.Visible : Jours.Visible && !Date.Visible, Validite.GetItemText(Regle));
                    }
                    // « Relative à la création », 30 days
                    Validite.SelectedItem = GestionBase.Carte.Validite.RelativeCreation;
                    ClientsTests.Champ<MelnoBex.VNumericUpDown>(Carte, "vNumericNbj").Value = 30;
                    Carte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Carte.GetIfRecordValidated()), "saved");
                    string No = ClientsTests.Lire("SELECT no_typecarte FROM typecarte WHERE libelle = @n", Nom);
                    Fenetre.Close();

                    // Clients › Fiche clients › « Créer », that card type chosen: the customer's card has the type's rate and is valid 30 days
                    NouveauClient<TRemise>(Module, No, Nom, Client);
                    Assert.Equal(No + ";10.00;30", ClientsTests.Lire("SELECT c.no_typecarte || ';' || round(c.p_rem, 2) || ';' || (c.date_validite::date - CURRENT_DATE) FROM membre AS m " +
                        "JOIN carte AS c ON c.no_membre = m.no_membre WHERE lower(m.nom) = lower(@n)", Client));
                }, Client);
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM cartemagasin WHERE no_typecarte IN (SELECT no_typecarte FROM typecarte WHERE libelle = @p0); DELETE FROM typecarte WHERE libelle = @p0", Nom);
            }
        }

        [Fact]
        public void APointsCardTypeWithItsTiersTypedInTheirCellsGivesANewCustomersCardItsCreationPoints()
        {
            string Nom = "points" + Guid.NewGuid().ToString("N").Substring(0, 8), Client = "client" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                ClientsTests.FicheClient((Principale, Module) =>
                {
                    // A « Carte à points »: one tier of 5 visits giving 10 points, typed in its cells; 5 « Points à la création »
                    Templates.ManagingWindow Fenetre;
                    ParamTypeCarteModif Carte = Nouveau(Module, Nom, TypeCarte.Point, out Fenetre);
                    ClientsTests.Champ<MelnoBex.AvComboBoxEnum>(Carte, "avPointDeclancheur").SelectedItem = Declancheur.TicketSimple;
                    ClientsTests.Champ<MelnoBex.VNumericUpDown>(Carte, "vPointPaliers").Value = 1;
                    Listes.BListView Paliers = ClientsTests.Champ<Listes.BListView>(Carte, "ListePointSeuil");
                    Saisit(Paliers, 0, 1, 5m);
                    Saisit(Paliers, 0, 2, 10m);
                    ClientsTests.Champ<MelnoBex.VNumericUpDown>(Carte, "vNCreationCarte").Value = 5;
                    Carte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Carte.GetIfRecordValidated()), "saved " + string.Join(" | ", Application.OpenForms.OfType<VCtrlHotSpot>().Select(b => b.Text)));
                    string No = ClientsTests.Lire("SELECT no_typecarte FROM typecarte WHERE libelle = @n", Nom);
                    TPoint Options = Assert.IsType<TPoint>(SerialiseurOption.LoadFromXML(ClientsTests.Lire("SELECT paramobject FROM typecarte WHERE libelle = @n", Nom)).OptionCarte);
                    Assert.Equal("5:10", string.Join(" ", Options.Paliers.Select(p => string.Join(":", p.Select(v => v.ToString("0"))))));
                    Fenetre.Close();
                    // A new customer given that type: his card starts with its 5 points
                    NouveauClient<TPoint>(Module, No, Nom, Client);
                    Assert.Equal(No + ";5", ClientsTests.Lire("SELECT c.no_typecarte || ';' || c.n_point FROM membre AS m JOIN carte AS c ON c.no_membre = m.no_membre WHERE lower(m.nom) = lower(@n)", Client));
                }, Client);
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM cartemagasin WHERE no_typecarte IN (SELECT no_typecarte FROM typecarte WHERE libelle = @p0); DELETE FROM typecarte WHERE libelle = @p0", Nom);
            }
        }
    }
}
