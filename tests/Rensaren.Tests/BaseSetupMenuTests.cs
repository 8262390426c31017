using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using logger;
using ObnoTor;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 007's plug-in as the program loads it, behind the login: the menu "Base de travail" and the
    /// windows its entries open.
    /// </summary>
    [Collection("Fenêtres")]
    public class BaseSetupMenuTests
    {
        /// <summary>Behind the login, with a profile of this class's own holding every right</summary>
        static void Connecte(Action<BehindLicence.Service> Test)
        {
            BaseSetupTests.Connecte(Test, 13 * 16384L + 1, "basedetravail");
        }

        /// <summary>The plug-in registered and given the session's licence and rights, as formRensaren does after the login</summary>
        static List<PluginEntry> Menu()
        {
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            PluginManager Manager = new PluginManager();
            Manager.AddPlugin(new BaseSetup.PlugInfos(), true);
            Manager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
            return Manager.GetAllEntries();
        }

        static Form Ouvre(PluginEntry Entree)
        {
            Entree.Launch();
            Form Fenetre = null;
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == Entree.CallEntry)) != null), Entree.Name);
            return Fenetre;
        }

        [Fact]
        public void EveryEntryOfTheMenuOpensItsWindowAndReadsItsList()
        {
            Connecte(Service =>
            {
                VFormPluginEntry[] Entrees = Menu().OfType<VFormPluginEntry>().ToArray();
                Assert.Equal(39, Entrees.Length);
                Assert.All(Entrees, e => Assert.StartsWith("&Base de travail|", e.Name));
                List<string> Erreurs = new List<string>();
                LogMsgEventHandler Journal = delegate(LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                RensarenLogs.logs.NewLogError += Journal;
                try
                {
                    foreach (VFormPluginEntry Entree in Entrees)
                    {
                        Form Fenetre = Ouvre(Entree);
                        // Its list read again, on this thread: a query the database refuses is logged
                        foreach (Browse.Browse Liste in Fenetre.Controls.Find("browse", true).OfType<Browse.Browse>())
                        {
                            Liste.GeneListeNonThread();
                            // Créer is offered only where a record form stands behind it
                            if (Fenetre is Templates.ManagingWindow)
                                Assert.True(((Button)Fenetre.Controls.Find("vButtonCreate", true).Single()).Enabled == (Liste.TypeFormSaisie != "" && typeof(BaseSetup.PlugInfos).Assembly.GetType(Liste.TypeFormSaisie.Split(',')[0].Trim()) != null), Entree.Name);
                        }
                        FenetresDeTest.Pump(50);
                        Fenetre.Close();
                        lock (Erreurs) Assert.True(Erreurs.Count == 0, Entree.Name + " : " + string.Join(" | ", Erreurs));
                    }
                }
                finally { RensarenLogs.logs.NewLogError -= Journal; }
            });
        }

        /// <summary>
        /// From the window the menu entry of ListeType opens: Créer, the record T it opens filled by
        /// Remplit and saved, then the list read again shows a row Ligne accepts
        /// </summary>
        static void CreeEtListe<T>(Type ListeType, Action<T> Remplit, Func<Listes.BListViewItem, bool> Ligne) where T : TemplateRecord.RecordMetier
        {
            Form Liste = Ouvre(Menu().Single(e => e.CallEntry == ListeType));
            Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
            ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
            T Fiche = Ouverte<T>();
            Remplit(Fiche);
            Fiche.SaveData();
            Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
            Lignes.GeneListe();
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Ligne(Lignes.Items[i]))), "listed");
            Liste.Close();
        }

        /// <summary>The record T the list opened, once loaded</summary>
        static T Ouverte<T>() where T : Control
        {
            T Fiche = null;
            Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(typeof(T).Name, true)).OfType<T>().FirstOrDefault()) != null));
            FenetresDeTest.Pump(200);
            return Fiche;
        }

        static string Cellule(Listes.BListViewItem Ligne, int Colonne)
        {
            return Convert.ToString(Ligne.data[Colonne].donnee);
        }

        /// <summary>
        /// The record T as its list opens it, read whole: each label as high as its text, Valider and Annuler as wide
        /// as theirs, each field in sight
        /// </summary>
        static void Lisible(Control Fiche)
        {
            foreach (Label Libelle in Descendants(Fiche).OfType<Label>())
                Assert.True(Libelle.Text == "" || Libelle.Height >= Libelle.Font.Height, Libelle.Text + " " + Libelle.Height + " < " + Libelle.Font.Height);
            foreach (Button Bouton in Descendants(Fiche.FindForm()).OfType<Button>().Where(b => b.Name == "vButtonOk" || b.Name == "vButtonCancel"))
                Assert.True(Bouton.PreferredSize.Width <= Bouton.Width, Bouton.Text);
        }

        static IEnumerable<Control> Descendants(Control Parent)
        {
            foreach (Control Enfant in Parent.Controls)
            {
                yield return Enfant;
                foreach (Control Petit in Descendants(Enfant)) yield return Petit;
            }
        }

        static T Champ<T>(Control Fiche, string Nom) where T : Control
        {
            return (T)Fiche.Controls.Find(Nom, true).Single();
        }

        static int Rang(Browse.Browse Lignes, Func<Listes.BListViewItem, bool> Ligne)
        {
            return Enumerable.Range(0, Lignes.Items.Count).Where(i => Ligne(Lignes.Items[i])).DefaultIfEmpty(-1).First();
        }

        /// <summary>
        /// A record of the list the menu entry of ListeType opens, as a user keeps it: « Créer », the record T filled
        /// by Remplit and saved, its row (Ligne) listed; « Modifier » on that row, the record reopened until Relu holds,
        /// changed by Change and saved, its row then Changee; where the list offers it, « Supprimer » answered yes takes
        /// the row out of the list's table (Reste: the count of its rows left in use). No error is logged on the way.
        /// </summary>
        static void Fiche<T>(Type ListeType, Action<T> Remplit, Func<Listes.BListViewItem, bool> Ligne, Func<T, bool> Relu, Action<T> Change,
            Func<Listes.BListViewItem, bool> Changee, Func<string, long> Reste = null) where T : TemplateRecord.RecordMetier
        {
            List<string> Erreurs = new List<string>();
            LogMsgEventHandler Journal = delegate(LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
            RensarenLogs.logs.NewLogError += Journal;
            try
            {
                // The user's settings as at the login (the default country, currency…)
                BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                Form Liste = Ouvre(Menu().Single(e => e.CallEntry == ListeType));
                Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                T Fiche = Ouverte<T>();
                Lisible(Fiche);
                Remplit(Fiche);
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved " + string.Join(" | ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text + ":" + (f is ObnoTor.VCtrlHotSpot ? ((Control)typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f)).Name : ""))) + string.Join(" | ", Erreurs));
                Lignes.GeneListe();
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, Ligne) >= 0), "listed");
                string Reference = Convert.ToString(Lignes.GetChampDeReference(Rang(Lignes, Ligne)));

                Lignes.Selected = Rang(Lignes, Ligne);
                ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                T Relue = null;
                Assert.True(FenetresDeTest.Pump(() => (Relue = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(typeof(T).Name, true)).OfType<T>().FirstOrDefault(f => f != Fiche)) != null && Relu(Relue), 20000), "reopened");
                Lisible(Relue);
                Change(Relue);
                Relue.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Relue.GetIfRecordValidated(), 20000), "changed");
                Lignes.GeneListe();
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, Changee) >= 0), "listed changed");

                if (Reste != null)
                {
                    Lignes.Selected = Rang(Lignes, Changee);
                    using (Timer Reponses = new Timer { Interval = 100 })
                    {
                        Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
                        Reponses.Start();
                        ((Button)Liste.Controls.Find("vButtonDelete", true).Single()).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Reste(Reference) == 0, 20000), "deleted");
                    }
                }
                Liste.Close();
                lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
            }
            finally { RensarenLogs.logs.NewLogError -= Journal; }
        }

        static long Compte(string Requete, params object[] Valeurs)
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try
            {
                object[] Parametres = new object[Valeurs.Length * 2];
                for (int i = 0; i < Valeurs.Length; i++) { Parametres[2 * i] = "@p" + i; Parametres[2 * i + 1] = Valeurs[i]; }
                return Convert.ToInt64(BaseLocale.Lire(Pool, Requete, Parametres));
            }
            finally { Pool.CloseConnections(); }
        }

        /// <summary>The rows of Table under the key Reference still in use (out of quarantine)</summary>
        static Func<string, long> EnUsage(string Table, string Cle)
        {
            return Reference => Compte("SELECT count(*) FROM " + Table + " WHERE " + Cle + " = @p0 AND quarantaine = 0", long.Parse(Reference));
        }

        [Fact]
        public void AStoreWithoutCurrencyIsRefusedOnItsFieldAndWithItsCompanyCurrencyAndCountryIsKeptAndOfferedToTheStoreChoices()
        {
            try
            {
                Connecte(Service =>
                {
                    // A licence of four stores: the demo has two
                    ((Dictionary<IOLicence.IOLicenceOptions, string>)typeof(IOLicence.IOLicence).GetField("_Options", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .GetValue(Service.Daemon.Licence))[IOLicence.IOLicenceOptions.NbMagasins] = "4";
                    Fiche<BaseSetup.ParamMagasinsModif>(typeof(BaseSetup.ParamMagasins), Fiche =>
                    {
                        // The next code proposed; the store's currency left out: refused on its field
                        Assert.Equal(52m, Champ<NumericUpDown>(Fiche, "numericCode").Value);
                        Champ<Control>(Fiche, "textBoxNom").Text = "Magasin de Lyon";
                        Champ<AvTextBox.AvRechFile>(Fiche, "avSociete").ChoixNo = 16384;
                        Champ<AvTextBox.AvRechFile>(Fiche, "avMonnaie").ChoixNo = 0;
                        Fiche.SaveData();
                        FenetresDeTest.Pump(300);
                        Assert.False(Fiche.GetIfRecordValidated());
                        ObnoTor.VCtrlHotSpot Bulle = Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().Single();
                        Assert.Same(Champ<Control>(Fiche, "avMonnaie"), typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Bulle));
                        Champ<AvTextBox.AvRechFile>(Fiche, "avMonnaie").ChoixNo = 16384;
                        Champ<Control>(Fiche, "textBoxVille").Text = "Lyon";
                    }, Ligne => Cellule(Ligne, 1) == "magasin de lyon" && Cellule(Ligne, 3) == "france" && Cellule(Ligne, 4) == "euro" && Cellule(Ligne, 5) == "société de démonstration",
                    Fiche => Champ<Control>(Fiche, "textBoxNom").Text == "magasin de lyon" && Champ<AvTextBox.AvRechFile>(Fiche, "avMonnaie").Choix == "16384"
                        && Champ<AvTextBox.AvRechFile>(Fiche, "avPays").Choix == "16384" && Champ<AvTextBox.AvRechFile>(Fiche, "avSociete").Choix == "16384",
                    Fiche => Champ<Control>(Fiche, "textBoxCodePostal").Text = "69002",
                    Ligne => Cellule(Ligne, 1) == "magasin de lyon" && Cellule(Ligne, 2) == "lyon");
                    Assert.Equal(1L, Compte("SELECT count(*) FROM magasin WHERE nom = 'magasin de lyon' AND code_postal = '69002' AND no_monnaies = 16384 AND no_pays = 16384 AND no_societe = 16384"));

                    // The store choices of the till and of the filters, read again as at a login
                    SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
                    Assert.Contains(SGBDM.Magasins.Cast<InfosReaders.InfosMagasin>(), m => m.Libelle == "magasin de lyon");
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM params_magasin WHERE no_magasin IN (SELECT no_magasin FROM magasin WHERE nom = 'magasin de lyon')");
                BaseSetupTests.Sql("DELETE FROM magasin WHERE nom = 'magasin de lyon'");
            }
        }

        [Fact]
        public void ASellerOfTheDemoStoreIsCreatedReopenedChangedAndDeletedFromItsList()
        {
            try
            {
                Connecte(Service => Fiche<BaseSetup.ParamVendeursModif>(typeof(BaseSetup.ParamVendeurs), Fiche =>
                {
                    Champ<NumericUpDown>(Fiche, "numericCode").Value = 7;
                    Champ<Control>(Fiche, "textBoxNom").Text = "Durand";
                    Champ<AvTextBox.AvRechFile>(Fiche, "avMagasin").ChoixNo = 16384;
                }, Ligne => Cellule(Ligne, 0) == "7" && Cellule(Ligne, 1) == "durand" && Cellule(Ligne, 3) == "magasin de démonstration",
                Fiche => Champ<Control>(Fiche, "textBoxNom").Text == "durand" && Champ<NumericUpDown>(Fiche, "numericCode").Value == 7
                    && Champ<AvTextBox.AvRechFile>(Fiche, "avMagasin").Choix == "16384" && Champ<AvTextBox.AvRechFile>(Fiche, "avPays").Choix == "16384",
                Fiche => Champ<Control>(Fiche, "textBoxPrenom").Text = "Paul",
                Ligne => Cellule(Ligne, 0) == "7" && Cellule(Ligne, 2) == "paul", EnUsage("vendeur", "no_vendeur")));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM vendeur WHERE code_vendeur = 7 AND nom = 'durand'");
            }
        }

        [Fact]
        public void ATaxGroupCreatedFromTheTaxesEntryIsSavedForTheStoresCountryAndListed()
        {
            string Libelle = "taxe " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service => CreeEtListe<BaseSetup.ParamGroupe_TaxeModif>(typeof(BaseSetup.ParamTaxes), Fiche =>
                {
                    Fiche.Controls.Find("vTextBoxLibelle", true).Single().Text = Libelle;
                    BaseSetup.avTauxTaxe Tva = (BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single();
                    Tva.Controls.OfType<DateTimePicker>().Single().Value = new DateTime(2014, 1, 1);
                    Tva.Controls.OfType<NumericUpDown>().Single().Value = 20m;
                    Tva.Controls.OfType<Button>().Single(b => b.Text == "Ajouter").PerformClick();
                }, Ligne => Cellule(Ligne, 0) == Libelle && Cellule(Ligne, 1) == "france"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM tauxtaxe WHERE no_taxe IN (SELECT t.no_taxe FROM taxe AS t JOIN groupe_taxe AS g ON g.no_groupe_taxe = t.no_groupe_taxe WHERE g.libelle = @p0)", Libelle);
                BaseSetupTests.Sql("DELETE FROM taxe WHERE no_groupe_taxe IN (SELECT no_groupe_taxe FROM groupe_taxe WHERE libelle = @p0)", Libelle);
                BaseSetupTests.Sql("DELETE FROM groupe_taxe WHERE libelle = @p0", Libelle);
            }
        }

        [Fact]
        public void TheDemoVatGroupOpenedFromTheTaxesListShowsItsCountrysVat()
        {
            Connecte(Service =>
            {
                Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamTaxes)));
                Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Convert.ToString(Lignes.GetChampDeReference(i)) == "212992")));
                Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).Single(i => Convert.ToString(Lignes.GetChampDeReference(i)) == "212992");
                ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                BaseSetup.ParamGroupe_TaxeModif Fiche = Ouverte<BaseSetup.ParamGroupe_TaxeModif>();
                Assert.True(FenetresDeTest.Pump(() => ((BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single()).vCheckBox1.Checked));
                Assert.Equal("Modification d'un groupe de taxe", Fiche.FindForm().Text);
                Assert.False(((BaseSetup.avTauxTaxe)Fiche.Controls.Find("avFederale", true).Single()).vCheckBox1.Checked);
                Fiche.FindForm().Close();
                Liste.Close();
            });
        }

        [Fact]
        public void ACategoryCreatedWithOnlyASeasonIsSavedWithItsOtherProposalsEmptyAndListed()
        {
            string Libelle = "categorie " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service => CreeEtListe<BaseSetup.ParamCategorie1Modif>(typeof(BaseSetup.ParamCategorie1), Fiche =>
                {
                    Control Texte = Fiche.Controls.Find("vTextBoxLibelle", true).Single();
                    Texte.Text = Libelle;
                    // The demo season "été 2026"; grid, label and tax group left empty
                    Texte.Parent.Controls.OfType<AvTextBox.AvRechFile>().Single(c => c.TableToUse == AvTextBox.AvRechFile.table.Saison).ChoixNo = 327680;
                }, Ligne => Cellule(Ligne, 0) == Libelle && Cellule(Ligne, 2) == "été 2026"));
                RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
                Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                try
                {
                    Assert.Equal(1L, Convert.ToInt64(BaseLocale.Lire(Pool, "SELECT count(*) FROM categorie1 WHERE libelle = @l AND no_saison = 327680 AND no_grille_taille IS NULL " +
                        "AND no_etiquette IS NULL AND no_groupe_taxe IS NULL", "@l", Libelle)));
                }
                finally { Pool.CloseConnections(); }
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM categorie1 WHERE libelle = @p0", Libelle);
            }
        }

        [Fact]
        public void ALevelValueWithoutALabelIsRefusedAndWithOneIsSavedAndListed()
        {
            string Libelle = "niveau " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                Connecte(Service => CreeEtListe<BaseSetup.ParamNiveau2Modif>(typeof(BaseSetup.ParamNiveau2), Fiche =>
                {
                    Fiche.SaveData();
                    FenetresDeTest.Pump(300);
                    Assert.False(Fiche.GetIfRecordValidated());
                    Fiche.Controls.Find("vTextBoxLibelle", true).Single().Text = Libelle;
                }, Ligne => Cellule(Ligne, 0) == Libelle));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM niveau2 WHERE libelle = @p0", Libelle);
            }
        }
    }
}
