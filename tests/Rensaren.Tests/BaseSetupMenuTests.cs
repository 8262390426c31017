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
        internal static List<PluginEntry> Menu()
        {
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            PluginManager Manager = new PluginManager();
            Manager.AddPlugin(new BaseSetup.PlugInfos(), true);
            Manager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
            return Manager.GetAllEntries();
        }

        internal static Form Ouvre(PluginEntry Entree)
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
        /// The record T as its list opens it, read whole: each label as high and wide as its text, each button (Valider,
        /// Annuler…) as its own
        /// </summary>
        internal static void Lisible(Control Fiche)
        {
            foreach (Label Libelle in Descendants(Fiche).OfType<Label>().Where(l => l.Text != ""))
                Assert.True(Libelle.Height >= Libelle.Font.Height && Libelle.PreferredWidth <= Libelle.Width, Libelle.Text);
            foreach (Button Bouton in Descendants(Fiche.FindForm()).OfType<Button>().Where(b => b.Text != "" && !(b.Parent is AvTextBox.AvRecherche)))
                Assert.True(Bouton.PreferredSize.Width <= Bouton.Width && Bouton.PreferredSize.Height <= Bouton.Height, Bouton.Text);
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
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                // The record closed, its list reads itself again
                Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed, 20000), "closed");
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, Ligne) >= 0), "listed " + string.Join(" / ", Enumerable.Range(0, Lignes.Items.Count).Select(i => string.Join(";", Enumerable.Range(0, Lignes.Columns.Count).Select(c => Cellule(Lignes.Items[i], c))))));
                string Reference = Convert.ToString(Lignes.GetChampDeReference(Rang(Lignes, Ligne)));

                Lignes.Selected = Rang(Lignes, Ligne);
                ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                T Relue = null;
                Assert.True(FenetresDeTest.Pump(() => (Relue = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(typeof(T).Name, true)).OfType<T>().FirstOrDefault(f => f != Fiche)) != null && Relu(Relue), 20000), "reopened");
                Lisible(Relue);
                Change(Relue);
                Relue.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Relue.GetIfRecordValidated(), 20000), "changed");
                Assert.True(FenetresDeTest.Pump(() => Relue.IsDisposed, 20000), "closed");
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, Changee) >= 0), "listed changed");

                if (Reste != null)
                {
                    Lignes.Selected = Rang(Lignes, Changee);
                    Supprime(Liste, () => Reste(Reference) == 0);
                }
                Liste.Close();
                lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
            }
            finally { RensarenLogs.logs.NewLogError -= Journal; }
        }

        /// <summary>« Supprimer » of the list on its selected row, answered yes, until Fait holds</summary>
        static void Supprime(Form Liste, Func<bool> Fait)
        {
            using (Timer Reponses = new Timer { Interval = 100 })
            {
                Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
                Reponses.Start();
                ((Button)Liste.Controls.Find("vButtonDelete", true).Single()).PerformClick();
                Assert.True(FenetresDeTest.Pump(Fait, 20000), "deleted");
            }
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

        /// <summary>The text a field shows (a choice's, that of its box)</summary>
        static string Texte(Control Fiche, string Nom)
        {
            Control Saisie = Champ<Control>(Fiche, Nom);
            return Saisie is AvTextBox.AvRecherche ? ((AvTextBox.AvRecherche)Saisie).Text : Saisie.Text;
        }

        static void Ecrit(Control Fiche, string Nom, string Valeur) { Champ<Control>(Fiche, Nom).Text = Valeur; }

        [Fact]
        public void AGroupOfTheTwoDemoStoresIsCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service => Fiche<BaseSetup.ParamGroupesMagasinsModif>(typeof(BaseSetup.ParamGroupesMagasins), Fiche =>
                {
                    // Without a store: refused on the stores' list
                    Ecrit(Fiche, "textBoxLibelle", "Magasins de démonstration");
                    Fiche.SaveData();
                    FenetresDeTest.Pump(300);
                    Assert.False(Fiche.GetIfRecordValidated());
                    Assert.Same(Champ<Control>(Fiche, "listMagasins"), typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().Last()));
                    CheckedListBox Magasins = Champ<CheckedListBox>(Fiche, "listMagasins");
                    Magasins.SetItemChecked(Magasins.Items.IndexOf("magasin de démonstration"), true);
                    Magasins.SetItemChecked(Magasins.Items.IndexOf("dépôt de démonstration"), true);
                }, Ligne => Cellule(Ligne, 0) == "magasins de démonstration",
                Fiche => Texte(Fiche, "textBoxLibelle") == "magasins de démonstration" && Champ<CheckedListBox>(Fiche, "listMagasins").CheckedItems.Count == 2,
                Fiche => Ecrit(Fiche, "textBoxLibelle", "Paris et Lyon"),
                Ligne => Cellule(Ligne, 0) == "paris et lyon", EnUsage("groupe_magasins", "no_groupe_magasins")));
                Assert.Equal(2L, Compte("SELECT count(*) FROM magasin_groupe AS l JOIN groupe_magasins AS g ON g.no_groupe_magasins = l.no_groupe_magasins WHERE g.libelle = 'paris et lyon' AND l.no_magasin IN (16384, 83574784)"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM magasin_groupe WHERE no_groupe_magasins IN (SELECT no_groupe_magasins FROM groupe_magasins WHERE libelle IN ('magasins de démonstration', 'paris et lyon'))");
                BaseSetupTests.Sql("DELETE FROM groupe_magasins WHERE libelle IN ('magasins de démonstration', 'paris et lyon')");
            }
        }

        [Fact]
        public void TheStoreGroupRecordOffersTheLiveStoresOnly()
        {
            const long Ferme = 997 * 16384L + 3;
            try
            {
                // A store deleted (put in quarantine) before the login
                BaseSetupTests.Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies, no_societe, quarantaine) VALUES (@p0, 53, 'magasin fermé', 16384, 16384, 16384, 1)", Ferme);
                Connecte(Service =>
                {
                    Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamGroupesMagasins)));
                    ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                    BaseSetup.ParamGroupesMagasinsModif Fiche = Ouverte<BaseSetup.ParamGroupesMagasinsModif>();
                    CheckedListBox Magasins = Champ<CheckedListBox>(Fiche, "listMagasins");
                    Assert.Contains("magasin de démonstration", Magasins.Items.Cast<string>());
                    Assert.DoesNotContain("magasin fermé", Magasins.Items.Cast<string>());
                    Fiche.FindForm().Close();
                    Liste.Close();
                });
            }
            finally { BaseSetupTests.Sql("DELETE FROM magasin WHERE no_magasin = @p0", Ferme); }
        }

        [Fact]
        public void ACompanyAndACommercialSectorOfTheDemoSellerAreCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamSocietesModif>(typeof(BaseSetup.ParamSocietes), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxNom", "Société du Rhône");
                        Ecrit(Fiche, "textBoxVille", "Lyon");
                        Champ<DateTimePicker>(Fiche, "dateExercice").Value = new DateTime(2027, 4, 1);
                    }, Ligne => Cellule(Ligne, 0) == "société du rhône" && Cellule(Ligne, 1) == "lyon" && Cellule(Ligne, 2) == "france",
                    Fiche => Texte(Fiche, "textBoxNom") == "société du rhône" && Champ<DateTimePicker>(Fiche, "dateExercice").Value.Date == new DateTime(2027, 4, 1),
                    Fiche => Ecrit(Fiche, "textBoxSiret", "12345678900011"),
                    Ligne => Cellule(Ligne, 0) == "société du rhône" && Cellule(Ligne, 3) == "12345678900011", EnUsage("societe", "no_societe"));
                    Fiche<BaseSetup.ParamSecteurComModif>(typeof(BaseSetup.ParamSecteurCom), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxLibelle", "Rhône-Alpes");
                        Champ<AvTextBox.AvRechFile>(Fiche, "avVendeur").ChoixNo = 327680;
                    }, Ligne => Cellule(Ligne, 0) == "rhône-alpes" && Cellule(Ligne, 1) == "martin",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "rhône-alpes" && Champ<AvTextBox.AvRechFile>(Fiche, "avVendeur").ChoixNo == 327680,
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "Auvergne-Rhône-Alpes"),
                    Ligne => Cellule(Ligne, 0) == "auvergne-rhône-alpes", EnUsage("secteurcom", "no_secteurcom"));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM societe WHERE nom = 'société du rhône'");
                BaseSetupTests.Sql("DELETE FROM secteurcom WHERE libelle IN ('rhône-alpes', 'auvergne-rhône-alpes')");
            }
        }

        /// <summary>The demo company's « Ordre chèques » changed in its record is saved, and the change's line listed in Système › Journaux du système</summary>
        [Fact]
        public void TheDemoCompanysChequePayeeChangedIsSavedAndItsJournalLineListed()
        {
            long Journaux = Compte("SELECT COALESCE(max(no_logapplicatif), 0) FROM logapplicatif"), Lignes = Compte("SELECT COALESCE(max(no_detlog), 0) FROM detlog");
            try
            {
                Connecte(Service =>
                {
                    List<string> Erreurs = new List<string>();
                    LogMsgEventHandler Journal = delegate(LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                    RensarenLogs.logs.NewLogError += Journal;
                    try
                    {
                        BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                        Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamSocietes)));
                        Browse.Browse Societes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                        Func<Listes.BListViewItem, bool> Demo = l => Cellule(l, 0) == "société de démonstration";
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Societes) && Rang(Societes, Demo) >= 0), "listed");
                        Societes.Selected = Rang(Societes, Demo);
                        ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                        BaseSetup.ParamSocietesModif Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamSocietesModif", true)).OfType<BaseSetup.ParamSocietesModif>().FirstOrDefault()) != null
                            && Texte(Fiche, "textBoxOrdreCheque") == "société de démonstration", 20000), "opened");
                        Ecrit(Fiche, "textBoxOrdreCheque", "sarl démonstration");
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                        Assert.True(FenetresDeTest.Pump(() => Compte("SELECT count(*) FROM societe WHERE no_societe = 16384 AND ordrecheque = 'sarl démonstration'") == 1, 20000), "written");
                        Liste.Close();

                        FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|&Journaux du système").Launch();
                        LogApplicatif.ListeLog Fenetre = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<LogApplicatif.ListeLog>().FirstOrDefault()) != null), "journals");
                        ListView[] Vues = Descendants(Fenetre).OfType<ListView>().OrderBy(v => v.Columns[1].Text != "Titre").ToArray();
                        ListViewItem Automatique = null;
                        Assert.True(FenetresDeTest.Pump(() => (Automatique = Vues[0].Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[1].Text == "Journal automatique")) != null), "journal listed");
                        Automatique.Selected = true;
                        Assert.True(FenetresDeTest.Pump(() => Vues[1].Items.Cast<ListViewItem>().Any(i => i.SubItems[2].Text == "Société «société de démonstration» : ordre des chèques «société de démonstration» remplacé par «sarl démonstration»")), "line listed");
                        Fenetre.Close();
                        lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
                    }
                    finally { RensarenLogs.logs.NewLogError -= Journal; }
                });
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE societe SET ordrecheque = 'société de démonstration' WHERE no_societe = 16384");
                BaseSetupTests.Sql("DELETE FROM detlog WHERE no_detlog > @p0", Lignes);
                BaseSetupTests.Sql("DELETE FROM logapplicatif WHERE no_logapplicatif > @p0", Journaux);
                RepGestionBase.Replication.InstInsToLog.ClearBuffer();
            }
        }

        [Fact]
        public void ABankAndAnAccountAtItAreCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamBanqueModif>(typeof(BaseSetup.ParamBanque), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxNom", "Banque du Rhône");
                        Ecrit(Fiche, "textBoxVille", "Lyon");
                    }, Ligne => Cellule(Ligne, 0) == "banque du rhône" && Cellule(Ligne, 1) == "lyon",
                    Fiche => Texte(Fiche, "textBoxNom") == "banque du rhône" && Champ<AvTextBox.AvRechFile>(Fiche, "avPays").Choix == "16384",
                    Fiche => Ecrit(Fiche, "textBoxCodePostal", "69002"),
                    Ligne => Cellule(Ligne, 0) == "banque du rhône");
                    string Banque = Compte("SELECT no_banque FROM banque WHERE nom = 'banque du rhône' AND code_postal = '69002'").ToString();
                    Fiche<BaseSetup.ParamCompteBanqueModif>(typeof(BaseSetup.ParamCompteBanque), Fiche =>
                    {
                        Champ<AvTextBox.AvRechFile>(Fiche, "avBanque").Choix = Banque;
                        Ecrit(Fiche, "textBoxNom", "Compte de Lyon");
                        Ecrit(Fiche, "textBoxNumero", "00012345678");
                    }, Ligne => Cellule(Ligne, 0) == "compte de lyon" && Cellule(Ligne, 1) == "banque du rhône" && Cellule(Ligne, 2) == "00012345678",
                    Fiche => Texte(Fiche, "textBoxNumero") == "00012345678" && Champ<AvTextBox.AvRechFile>(Fiche, "avBanque").Choix == Banque,
                    Fiche => Ecrit(Fiche, "textBoxCle", "42"),
                    Ligne => Cellule(Ligne, 0) == "compte de lyon", EnUsage("comptebanque", "no_comptebanque"));
                    Assert.Equal(1L, Compte("SELECT count(*) FROM comptebanque WHERE nom = 'compte de lyon' AND clerib = '42'"));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM comptebanque WHERE nom = 'compte de lyon'");
                BaseSetupTests.Sql("DELETE FROM banque WHERE nom = 'banque du rhône'");
            }
        }

        [Fact]
        public void AJournalOfTheDemoStoreIsCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service => Fiche<BaseSetup.ParamJournalModif>(typeof(BaseSetup.ParamJournal), Fiche =>
                {
                    Ecrit(Fiche, "textBoxCode", "VL");
                    Champ<AvTextBox.AvRechFile>(Fiche, "avLieu").ChoixNo = 16384;
                }, Ligne => Cellule(Ligne, 0) == "vl" && Cellule(Ligne, 1) == "magasin de démonstration",
                Fiche => Texte(Fiche, "textBoxCode") == "vl" && Champ<AvTextBox.AvRechFile>(Fiche, "avLieu").Choix == "16384" && Champ<NumericUpDown>(Fiche, "numericCaisse").Value == -1,
                Fiche => Champ<NumericUpDown>(Fiche, "numericCaisse").Value = 2,
                Ligne => Cellule(Ligne, 0) == "vl", EnUsage("cpt_journal", "no_cpt_journal")));
                Assert.Equal(1L, Compte("SELECT count(*) FROM cpt_journal WHERE codejournal = 'vl' AND caisse = 2 AND no_magasin = 16384"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM cpt_journal WHERE codejournal = 'vl'");
            }
        }

        [Fact]
        public void ACollectionAndASeasonAreCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamCollectionsModif>(typeof(BaseSetup.ParamCollections), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxLibelle", "Hiver 2027");
                        Champ<DateTimePicker>(Fiche, "dateDebut").Value = new DateTime(2027, 9, 1);
                    }, Ligne => Cellule(Ligne, 0) == "hiver 2027",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "hiver 2027" && Champ<DateTimePicker>(Fiche, "dateDebut").Value.Date == new DateTime(2027, 9, 1),
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "Hiver 2027-2028"),
                    Ligne => Cellule(Ligne, 0) == "hiver 2027-2028", EnUsage("collection", "no_collection"));
                    Fiche<BaseSetup.ParamSaisonsModif>(typeof(BaseSetup.ParamSaisons), Fiche => Ecrit(Fiche, "textBoxLibelle", "Hiver 2027"),
                    Ligne => Cellule(Ligne, 0) == "hiver 2027",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "hiver 2027",
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "Hiver 2028"),
                    Ligne => Cellule(Ligne, 0) == "hiver 2028", EnUsage("saison", "no_saison"));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM collection WHERE libelle LIKE 'hiver 2027%'");
                BaseSetupTests.Sql("DELETE FROM saison WHERE libelle IN ('hiver 2027', 'hiver 2028')");
            }
        }

        [Fact]
        public void ASizeGridIsCreatedInItsGroupReopenedWithItsSizesAndChanged()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamGroupeTailleModif>(typeof(BaseSetup.ParamGroupeTaille), Fiche => Ecrit(Fiche, "textBoxLibelle", "Tailles lettres XS-XL"),
                    Ligne => Cellule(Ligne, 0) == "tailles lettres xs-xl",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "tailles lettres xs-xl",
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "Lettres XS-XL"),
                    Ligne => Cellule(Ligne, 0) == "lettres xs-xl");
                    long Groupe = Compte("SELECT no_groupe_taille FROM groupe_taille WHERE libelle = 'lettres xs-xl'");
                    string[] Tailles = { "XS", "S", "M", "L", "XL" };
                    Fiche<BaseSetup.ParamGTModif>(typeof(BaseSetup.ParamGT), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxLibelle", "XS S M L XL");
                        Champ<AvTextBox.AvRechFile>(Fiche, "avGroupe").ChoixNo = Groupe;
                        DataGridView Grille = Champ<DataGridView>(Fiche, "gridTailles");
                        for (int i = 0; i < Tailles.Length; i++) Grille.Rows[i].Cells[0].Value = Tailles[i];
                    }, Ligne => Cellule(Ligne, 0) == "xs s m l xl" && Cellule(Ligne, 1) == "lettres xs-xl",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "xs s m l xl" && Champ<AvTextBox.AvRechFile>(Fiche, "avGroupe").ChoixNo == Groupe
                        && Enumerable.Range(0, 6).Select(i => Convert.ToString(Champ<DataGridView>(Fiche, "gridTailles").Rows[i].Cells[0].Value)).SequenceEqual(new[] { "xs", "s", "m", "l", "xl", "" }),
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "XS à XL"),
                    Ligne => Cellule(Ligne, 0) == "xs à xl");
                    Assert.Equal("xs,s,m,l,xl", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(t.libelle, ',' ORDER BY t.ordre) FROM libtaille AS t JOIN grille_taille AS g ON g.no_grille_taille = t.no_grille_taille WHERE g.libelle = 'xs à xl' AND t.quarantaine = 0")));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM libtaille WHERE no_grille_taille IN (SELECT no_grille_taille FROM grille_taille WHERE libelle IN ('xs s m l xl', 'xs à xl'))");
                BaseSetupTests.Sql("DELETE FROM grille_taille WHERE libelle IN ('xs s m l xl', 'xs à xl')");
                BaseSetupTests.Sql("DELETE FROM groupe_taille WHERE libelle IN ('tailles lettres xs-xl', 'lettres xs-xl')");
            }
        }

        [Fact]
        public void AKeywordIsCreatedInTheGroupItsChoiceListsReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamThemesModif>(typeof(BaseSetup.ParamThemes), Fiche =>
                    {
                        // Its group created from the list its choice opens
                        AvTextBox.AvRechFile Groupe = Champ<AvTextBox.AvRechFile>(Fiche, "avGroupe");
                        typeof(AvTextBox.AvRecherche).GetMethod("ProcFromRecherche", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Groupe, null);
                        Form Groupes = null;
                        Assert.True(FenetresDeTest.Pump(() => (Groupes = Application.OpenForms.OfType<BaseSetup.ParamGroupesThemes>().FirstOrDefault()) != null));
                        ((Button)Groupes.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                        BaseSetup.ParamGroupesThemesModif Nouveau = Ouverte<BaseSetup.ParamGroupesThemesModif>();
                        Ecrit(Nouveau, "textBoxLibelle", "Matières");
                        Nouveau.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Nouveau.GetIfRecordValidated(), 20000), "group saved");
                        Groupes.Close();
                        Groupe.ChoixNo = Compte("SELECT no_groupetheme FROM groupetheme WHERE libelle = 'matières'");
                        Ecrit(Fiche, "textBoxLibelle", "Lin");
                    }, Ligne => Cellule(Ligne, 0) == "lin",
                    Fiche => Texte(Fiche, "textBoxLibelle") == "lin" && Texte(Fiche, "textBoxGroupe") == "matières",
                    Fiche => Ecrit(Fiche, "textBoxLibelle", "Lin lavé"),
                    Ligne => Cellule(Ligne, 0) == "lin lavé", EnUsage("theme", "no_theme"));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM theme WHERE libelle IN ('lin', 'lin lavé')");
                BaseSetupTests.Sql("DELETE FROM groupetheme WHERE libelle = 'matières'");
            }
        }

        [Fact]
        public void ACurrencyIsCreatedWithItsParityReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service => Fiche<BaseSetup.ParamMonnaiesModif>(typeof(BaseSetup.ParamMonnaies), Fiche =>
                {
                    Ecrit(Fiche, "textBoxNom", "Franc suisse");
                    Ecrit(Fiche, "textBoxSymbole", "CHF");
                    Ecrit(Fiche, "textBoxCode", "756");
                    Assert.False(Champ<Button>(Fiche, "buttonParites").Enabled);
                }, Ligne => Cellule(Ligne, 0) == "franc suisse" && Cellule(Ligne, 2) == "756",
                Fiche => Texte(Fiche, "textBoxNom") == "franc suisse" && Champ<Button>(Fiche, "buttonParites").Enabled,
                Fiche =>
                {
                    // Its parity, from its own list
                    Champ<Button>(Fiche, "buttonParites").PerformClick();
                    Form Parites = null;
                    Assert.True(FenetresDeTest.Pump(() => (Parites = Application.OpenForms.OfType<BaseSetup.ParamParites>().FirstOrDefault()) != null));
                    Assert.True(FenetresDeTest.Pump(() => ((Button)Parites.Controls.Find("vButtonCreate", true).Single()).Enabled), "Créer");
                    ((Button)Parites.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                    BaseSetup.ParamPariteModif Parite = Ouverte<BaseSetup.ParamPariteModif>();
                    Assert.True(FenetresDeTest.Pump(() => Texte(Parite, "avRechercheMonnaie").ToLower() == "franc suisse"), "currency given " + Texte(Parite, "avRechercheMonnaie"));
                    Champ<NumericUpDown>(Parite, "vNumericUpDownParite").Value = 0.95m;
                    // « Rester en création » whole beside « Valider »
                    CheckBox Rester = (CheckBox)Parite.FindForm().Controls.Find("vCheckBox_AutoGetBack", true).Single();
                    Assert.True(Rester.Left + Rester.PreferredSize.Width <= Parite.FindForm().Controls.Find("vButtonOk", true).Single().Left, "Rester en création " + Rester.PreferredSize);
                    Parite.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Parite.GetIfRecordValidated(), 20000), "parity saved");
                    Browse.Browse Lignes = (Browse.Browse)Parites.Controls.Find("browse", true).Single();
                    Lignes.GeneListe();
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Lignes.Items.Count == 1), "parity listed");
                    Parites.Close();
                    Champ<CheckBox>(Fiche, "checkMultiParite").Checked = true;
                },
                Ligne => Cellule(Ligne, 0) == "franc suisse", EnUsage("monnaies", "no_monnaies")));
                Assert.Equal(1L, Compte("SELECT count(*) FROM parites AS p JOIN monnaies AS m ON m.no_monnaies = p.no_monnaies WHERE m.nom = 'franc suisse' AND p.parite = 0.95 AND m.flag & 1 = 1"));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM parites WHERE no_monnaies IN (SELECT no_monnaies FROM monnaies WHERE nom = 'franc suisse')");
                BaseSetupTests.Sql("DELETE FROM monnaies WHERE nom = 'franc suisse'");
            }
        }

        /// <summary>The row of the reference No</summary>
        static Func<Browse.Browse, int, bool> DeReference(long No)
        {
            return (Lignes, i) => Convert.ToString(Lignes.GetChampDeReference(i)) == No.ToString();
        }

        [Fact]
        public void TheDemoEuroOpenedFromItsListIsValidatedUnchanged()
        {
            Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
            {
                Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamMonnaies)));
                BaseSetup.ParamMonnaiesModif Fiche = Modifie<BaseSetup.ParamMonnaiesModif>(Liste, DeReference(16384));
                Assert.True(FenetresDeTest.Pump(() => Texte(Fiche, "textBoxNom") == "euro"));
                Fiche.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "validated");
                Liste.Close();
            }));
        }

        [Fact]
        public void AParityOfTheDemoFrancOpensWithItsDecimals()
        {
            const long No = 997 * 16384L + 5;
            try
            {
                BaseSetupTests.Sql("INSERT INTO parites (no_parites, no_monnaies, parite, date_validite) VALUES (@p0, 83574784, 1.105, '2026-01-01')", No);
                Connecte(Service =>
                {
                    Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamMonnaies)));
                    BaseSetup.ParamMonnaiesModif Monnaie = Modifie<BaseSetup.ParamMonnaiesModif>(Liste, DeReference(83574784));
                    Assert.True(FenetresDeTest.Pump(() => Champ<Button>(Monnaie, "buttonParites").Enabled));
                    Champ<Button>(Monnaie, "buttonParites").PerformClick();
                    Form Parites = null;
                    Assert.True(FenetresDeTest.Pump(() => (Parites = Application.OpenForms.OfType<BaseSetup.ParamParites>().FirstOrDefault()) != null));
                    NumericUpDown Parite = Champ<NumericUpDown>(Modifie<BaseSetup.ParamPariteModif>(Parites, DeReference(No)), "vNumericUpDownParite");
                    Assert.True(FenetresDeTest.Pump(() => Parite.Value == 1.105m), "read");
                    Assert.Equal(1.105m, decimal.Parse(Parite.Text));
                    Parite.FindForm().Close();
                    Parites.Close();
                    Monnaie.FindForm().Close();
                    Liste.Close();
                });
            }
            finally { BaseSetupTests.Sql("DELETE FROM parites WHERE no_parites = @p0", No); }
        }

        [Fact]
        public void ACountryAndAPostcodeInItAreCreatedReopenedChangedAndDeleted()
        {
            try
            {
                Connecte(Service =>
                {
                    Fiche<BaseSetup.ParamPaysModif>(typeof(BaseSetup.ParamPays), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxPays", "Suisse");
                        Ecrit(Fiche, "textBoxCodeISO", "CH");
                    }, Ligne => Cellule(Ligne, 0) == "suisse" && Cellule(Ligne, 2) == "CH",
                    Fiche => Texte(Fiche, "textBoxPays") == "suisse" && Texte(Fiche, "textBoxCodeISO") == "CH",
                    Fiche => Ecrit(Fiche, "textBoxCodeISO", "CHE"),
                    Ligne => Cellule(Ligne, 0) == "suisse" && Cellule(Ligne, 2) == "CHE");
                    long Suisse = Compte("SELECT no_pays FROM pays WHERE pays = 'suisse'");
                    Fiche<BaseSetup.ParamCPModif>(typeof(BaseSetup.ParamCP), Fiche =>
                    {
                        Ecrit(Fiche, "textBoxCode", "1003");
                        Ecrit(Fiche, "textBoxVille", "Lausanne");
                        Champ<AvTextBox.AvRechFile>(Fiche, "avPays").ChoixNo = Suisse;
                        Assert.True(FenetresDeTest.Pump(() => Texte(Fiche, "avPays").ToLower().StartsWith("suisse")), "country chosen " + Texte(Fiche, "avPays"));
                        // A latitude out of range: refused on its field
                        Ecrit(Fiche, "textBoxLatitude", "95");
                        Fiche.SaveData();
                        FenetresDeTest.Pump(300);
                        Assert.False(Fiche.GetIfRecordValidated());
                        Assert.Same(Champ<Control>(Fiche, "textBoxLatitude"), typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().Last()));
                        Ecrit(Fiche, "textBoxLatitude", "");
                    }, Ligne => Cellule(Ligne, 0) == "1003" && Cellule(Ligne, 1) == "lausanne" && Cellule(Ligne, 2) == "suisse",
                    Fiche => Texte(Fiche, "textBoxVille") == "lausanne" && Champ<AvTextBox.AvRechFile>(Fiche, "avPays").ChoixNo == Suisse && Texte(Fiche, "textBoxLatitude") == "",
                    Fiche => Ecrit(Fiche, "textBoxLieudit", "Ouchy"),
                    Ligne => Cellule(Ligne, 0) == "1003", EnUsage("code_postal", "no_code_postal"));
                    Assert.Equal(1L, Compte("SELECT count(*) FROM code_postal WHERE code_poste = '1003' AND lieudit = 'ouchy' AND lat IS NULL"));
                });
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM code_postal WHERE code_poste = '1003' AND ville = 'lausanne'");
                BaseSetupTests.Sql("DELETE FROM pays WHERE pays = 'suisse'");
            }
        }

        /// <summary>The rates a tax's list shows, as drawn</summary>
        static string[] Taux(BaseSetup.ParamGroupe_TaxeModif Fiche, string Taxe)
        {
            ListBox Liste = ((BaseSetup.avTauxTaxe)Fiche.Controls.Find(Taxe, true).Single()).Controls.OfType<ListBox>().Single();
            return Liste.Items.Cast<object>().Select(Liste.GetItemText).ToArray();
        }

        /// <summary>The group of the list's row that Ligne accepts (the list and a row's index), opened by « Modifier »</summary>
        internal static BaseSetup.ParamGroupe_TaxeModif Modifie(Form Liste, Func<Browse.Browse, int, bool> Ligne)
        {
            return Modifie<BaseSetup.ParamGroupe_TaxeModif>(Liste, Ligne);
        }

        /// <summary>The record T of the list's row that Ligne accepts (the list and a row's index), opened by « Modifier »</summary>
        static T Modifie<T>(Form Liste, Func<Browse.Browse, int, bool> Ligne) where T : Control
        {
            Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Ligne(Lignes, i))));
            Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(i => Ligne(Lignes, i));
            ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
            return Ouverte<T>();
        }

        [Fact]
        public void ATaxGroupCreatedFromTheTaxesEntryWithDatedRatesIsListedAndReopensWithThemAndOneVat()
        {
            string Libelle = "taxe " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string[] Attendus = { string.Format("{0:0.00} % du {1:d}", 20m, new DateTime(2014, 1, 1)), string.Format("{0:0.00} % du {1:d}", 5.5m, DateTime.Today),
                string.Format("{0:0.00} % du {1:d}", 7m, new DateTime(2027, 1, 1)) };
            try
            {
                Connecte(Service =>
                {
                    CreeEtListe<BaseSetup.ParamGroupe_TaxeModif>(typeof(BaseSetup.ParamTaxes), Fiche =>
                    {
                        Fiche.Controls.Find("vTextBoxLibelle", true).Single().Text = Libelle;
                        BaseSetup.avTauxTaxe Tva = (BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single();
                        foreach (var Taux in new[] { new { Du = new DateTime(2027, 1, 1), Valeur = 7m }, new { Du = new DateTime(2014, 1, 1), Valeur = 20m }, new { Du = DateTime.Today, Valeur = 5.5m } })
                        {
                            Tva.Controls.OfType<DateTimePicker>().Single().Value = Taux.Du;
                            Tva.Controls.OfType<NumericUpDown>().Single().Value = Taux.Valeur;
                            Tva.Controls.OfType<Button>().Single(b => b.Text == "Ajouter").PerformClick();
                        }
                        Assert.Equal(Attendus, Taux(Fiche, "avTva"));
                    }, Ligne => Cellule(Ligne, 0) == Libelle && Cellule(Ligne, 1) == "france");

                    // Reopened, then validated unchanged
                    Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamTaxes)));
                    BaseSetup.ParamGroupe_TaxeModif Reouverte = Modifie(Liste, (Lignes, i) => Cellule(Lignes.Items[i], 0) == Libelle);
                    Assert.Equal(Attendus, Taux(Reouverte, "avTva"));
                    Reouverte.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Reouverte.GetIfRecordValidated()), "saved");
                    Liste.Close();
                    RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
                    Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
                    try
                    {
                        Assert.Equal(1L, Convert.ToInt64(BaseLocale.Lire(Pool, "SELECT count(*) FROM taxe AS t JOIN groupe_taxe AS g ON g.no_groupe_taxe = t.no_groupe_taxe WHERE g.libelle = @l", "@l", Libelle)));
                        // Stored as the price calculations read them: a fraction, each rate until the next one (today's 5.5 % ends the 20 %)
                        Assert.Equal(string.Format("0.2000 2014-01-01 {0:yyyy-MM-dd}, 0.0550 {0:yyyy-MM-dd} 2027-01-01, 0.0700 2027-01-01 9999-12-31", DateTime.Today),
                            Convert.ToString(BaseLocale.Lire(Pool, "SELECT string_agg(r.taux || ' ' || r.date_debut || ' ' || r.date_fin, ', ' ORDER BY r.date) FROM tauxtaxe AS r " +
                            "JOIN taxe AS t ON t.no_taxe = r.no_taxe JOIN groupe_taxe AS g ON g.no_groupe_taxe = t.no_groupe_taxe WHERE g.libelle = @l", "@l", Libelle)));
                    }
                    finally { Pool.CloseConnections(); }
                });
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
                BaseSetup.ParamGroupe_TaxeModif Fiche = Modifie(Liste, (Lignes, i) => Convert.ToString(Lignes.GetChampDeReference(i)) == "212992");
                Assert.True(FenetresDeTest.Pump(() => ((BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single()).vCheckBox1.Checked));
                Assert.Equal("Modification d'un groupe de taxe", Fiche.FindForm().Text);
                Assert.Single(Taux(Fiche, "avTva"), t => t.StartsWith(string.Format("{0:0.00} % du ", 20m)));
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
                    // Its labels read whole (« Grille de tailles », « Groupe de taxes »)
                    Assert.All(Texte.Parent.Controls.OfType<MelnoBex.VLabel>(), l => Assert.True(TextRenderer.MeasureText(l.Text, l.Font).Width <= l.Width, l.Text));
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

        /// <summary>The field Nom (vTextBoxCode, vTextBoxLibelle) of a record of the classification tree</summary>
        static TextBox Saisie(Control Fiche, string Nom)
        {
            return (TextBox)typeof(BaseSetup.ParamRFSNiveauModif).GetField(Nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Fiche);
        }

        /// <summary>What a sub-family record proposes to its models: grid, label, season, tax group</summary>
        static BaseSetup.ChoixProposes Proposes(Control Fiche)
        {
            return (BaseSetup.ChoixProposes)typeof(BaseSetup.ParamRFSRFSModif).GetField("Proposes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Fiche);
        }

        /// <summary>A record of the classification tree (rayon, famille, sous-famille) opened by « Modifier » on the row of the reference
        /// Reference, once Lu holds: its labels read whole, each field of its page whole in sight</summary>
        static T Classification<T>(Form Arbre, string Reference, Func<T, bool> Lu) where T : Control
        {
            T Fiche = Modifie<T>(Arbre, (Lignes, i) => Convert.ToString(Lignes.GetChampDeReference(i)) == Reference);
            Assert.True(FenetresDeTest.Pump(() => Lu(Fiche)), Reference + " read: " + Saisie(Fiche, "vTextBoxCode").Text + " " + Saisie(Fiche, "vTextBoxLibelle").Text);
            Lisible(Fiche);
            Assert.All(Descendants(Champ<Control>(Fiche, "vTabPageFiche")).Where(c => c.Visible), c => Assert.True(FenetresDeTest.EnVueEntier(c)
                && (!(c is Label) || c.Height >= TextRenderer.MeasureText(c.Text, c.Font).Height), c.Name + " " + c.Text + " " + c.Bounds));
            return Fiche;
        }

        [Fact]
        public void TheDemoSubFamiliesOpenFilledFromTheTreeAndOneKeepsItsNewLabelAndTaxGroup()
        {
            try
            {
                Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                    Form Arbre = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamRFS)));
                    // The department and the family of the demo, then its shirts
                    Classification<BaseSetup.ParamRFSRayonModif>(Arbre, "R16384", f => Saisie(f, "vTextBoxLibelle").Text == "vêtements").FindForm().Close();
                    Classification<BaseSetup.ParamRFSFamilleModif>(Arbre, "F16384", f => Saisie(f, "vTextBoxLibelle").Text == "hommes").FindForm().Close();
                    BaseSetup.ParamRFSRFSModif Fiche = Classification<BaseSetup.ParamRFSRFSModif>(Arbre, "16384", f => Saisie(f, "vTextBoxCode").Text == "C" && Saisie(f, "vTextBoxLibelle").Text == "chemises");
                    Assert.Equal("Modification d'une sous-famille", Fiche.FindForm().Text);
                    BaseSetup.ChoixProposes Choix = Proposes(Fiche);
                    Assert.Equal(new[] { 0L, 180224, 0, 212992 }, new[] { Choix.avGrille.ChoixNo, Choix.avEtiquette.ChoixNo, Choix.avSaison.ChoixNo, Choix.avGroupeTaxe.ChoixNo });
                    Fiche.FindForm().Close();
                    // The carriers' shipping charges: label and tax group changed, the grid and season it lacks given, « Valider »
                    Fiche = Classification<BaseSetup.ParamRFSRFSModif>(Arbre, "91750400", f => Saisie(f, "vTextBoxCode").Text == "P" && Saisie(f, "vTextBoxLibelle").Text == "frais de port");
                    Saisie(Fiche, "vTextBoxLibelle").Text = "Frais d'envoi";
                    Choix = Proposes(Fiche);
                    Choix.avGroupeTaxe.ChoixNo = Choix.avEtiquette.ChoixNo = 180224;
                    Choix.avGrille.ChoixNo = 91750400;
                    Choix.avSaison.ChoixNo = 327680;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                    Arbre.Close();
                }));
                Assert.Equal(1L, Compte("SELECT count(*) FROM sous_famille WHERE no_sous_famille = 91750400 AND libelle = 'frais d''envoi' AND no_groupe_taxe = 180224"));
            }
            finally
            {
                BaseSetupTests.Sql("UPDATE sous_famille SET code_rfs = 'vhp', code_sous_famille = 'p', libelle = 'frais de port', no_groupe_taxe = NULL, no_etiquette = NULL, no_grille_taille = NULL, no_saison = NULL WHERE no_sous_famille = 91750400");
            }
        }

        [Fact]
        public void AFamilyAndASubFamilyCreatedFromTheTreeAreDeleted()
        {
            try
            {
                Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    BehindLicence.ReglagesDuLogin(new BaseSetup.PlugInfos());
                    Form Arbre = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamRFS)));
                    Browse.Browse Lignes = Champ<Browse.Browse>(Arbre, "browse");
                    Func<string, Func<Listes.BListViewItem, bool>> De = Reference => l => Convert.ToString(l.data[Lignes.Columns.Count].donnee) == Reference;
                    // « Créer » on the row of the reference Parent, the record (its code and label typed, then Remplit) saved: its number
                    Func<string, string, string, string, Action<Control>, string> Cree = (Parent, Code, Libelle, Table, Remplit) =>
                    {
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, De(Parent)) >= 0), "listed " + Parent);
                        Lignes.Selected = Rang(Lignes, De(Parent));
                        Champ<Button>(Arbre, "vButtonCreate").PerformClick();
                        BaseSetup.ParamRFSNiveauModif Fiche = null;
                        Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(Descendants).OfType<BaseSetup.ParamRFSNiveauModif>().FirstOrDefault()) != null), "record");
                        Saisie(Fiche, "vTextBoxCode").Text = Code;
                        Saisie(Fiche, "vTextBoxLibelle").Text = Libelle;
                        Remplit(Fiche);
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved " + Libelle);
                        return Compte("SELECT no_" + Table + " FROM " + Table + " WHERE libelle = @p0", Libelle.ToLower()).ToString();
                    };
                    // « Supprimer » on the row of the reference Ligne (put in quarantine), the tree then read again
                    int Lectures = 0;
                    Lignes.ApresConstructionListe += (s, e) => Lectures++;
                    Action<string, string, string> Supprimee = (Ligne, Table, No) =>
                    {
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Rang(Lignes, De(Ligne)) >= 0), "listed " + Ligne);
                        Lignes.Selected = Rang(Lignes, De(Ligne));
                        int Avant = Lectures;
                        Supprime(Arbre, () => Compte("SELECT quarantaine FROM " + Table + " WHERE no_" + Table + " = @p0", long.Parse(No)) == 1 && Lectures > Avant && !FenetresDeTest.Lit(Lignes));
                    };
                    // A family of the department « vêtements », then a sub-family of its family « hommes »
                    string Famille = Cree("R16384", "Z", "Femmes", "famille", Fiche => { });
                    Supprimee("F" + Famille, "famille", Famille);
                    string SousFamille = Cree("F16384", "P2", "Pantalons", "sous_famille", Fiche =>
                    {
                        BaseSetup.ChoixProposes Choix = Proposes(Fiche);
                        Choix.avGrille.ChoixNo = Choix.avSaison.ChoixNo = 327680;
                        Choix.avEtiquette.ChoixNo = 180224;
                        Choix.avGroupeTaxe.ChoixNo = 212992;
                    });
                    Supprimee(SousFamille, "sous_famille", SousFamille);
                    Arbre.Close();
                }));
            }
            finally
            {
                BaseSetupTests.Sql("DELETE FROM sous_famille WHERE libelle = 'pantalons'");
                BaseSetupTests.Sql("DELETE FROM famille WHERE libelle = 'femmes'");
            }
        }

        /// <summary>The behaviours and type a payment mode's record ticks in its list; Coche (its description) ticked as a click does</summary>
        static string[] Comportements(BaseSetup.ParamModeReglModif Fiche, string Coche = null)
        {
            Listes.BListView Liste = Champ<Listes.BListView>(Fiche, "bListView1");
            Listes.BListViewItem[] Lignes = Liste.Items.Cast<Listes.BListViewItem>().ToArray();
            if (Coche != null)
            {
                Listes.BListViewItem Ligne = Lignes.Single(l => Convert.ToString(l.data[0].donnee) == Coche);
                Ligne.data[0].Check = CheckState.Checked;
                typeof(Listes.BListView).GetMethod("bPanel_EvCheckBoxChange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Liste, new object[] { Liste, new Listes.EventArgsCheckBox(Ligne, Liste.Columns[0]) });
            }
            return Lignes.Where(l => l.data[0].Check == CheckState.Checked).Select(l => Convert.ToString(l.data[0].donnee)).ToArray();
        }

        [Fact]
        public void APaymentModeGivenTheCreditNoteTypeIsStoredWithItAndKeepsItWhenChanged()
        {
            try
            {
                Connecte(Service => Fiche<BaseSetup.ParamModeReglModif>(typeof(BaseSetup.ParamModeRegl), Fiche =>
                {
                    Ecrit(Fiche, "schemaTextBoxAbrev", "AV");
                    Ecrit(Fiche, "schemaTextBoxLibelle", "Avoir magasin");
                    Ecrit(Fiche, "schemaTextBoxCourt", "Avoir");
                    // A card, then a credit note: one type
                    Champ<CheckBox>(Fiche, "vCarte").Checked = true;
                    Assert.Equal(new[] { "Cartes de crédits" }, Comportements(Fiche));
                    Comportements(Fiche, "Unique dans un débit");
                    Assert.Equal(new[] { "Unique dans un débit", "Avoirs" }, Comportements(Fiche, "Avoirs"));
                    Assert.False(Champ<CheckBox>(Fiche, "vCarte").Checked);
                }, Ligne => Cellule(Ligne, 0) == "av",
                Fiche => Texte(Fiche, "schemaTextBoxLibelle").ToLower() == "avoir magasin" && Comportements(Fiche).SequenceEqual(new[] { "Unique dans un débit", "Avoirs" }),
                Fiche => Ecrit(Fiche, "schemaTextBoxLibelle", "Avoir"),
                Ligne => Cellule(Ligne, 0) == "av"));
                Assert.Equal(1L, Compte("SELECT count(*) FROM reglement WHERE type_reg = 'av' AND libelle = 'avoir' AND flag = @p0 AND no_monnaies IS NULL", (int)(DalvaFen.ComportementReglement.Avoir | DalvaFen.ComportementReglement.Unique)));
            }
            finally { BaseSetupTests.Sql("DELETE FROM reglement WHERE type_reg = 'av'"); }
        }

        [Fact]
        public void TheDemoGiftVoucherChangedKeepsItsTypeAndTheDemoModesAreSavedUnchanged()
        {
            string Avant = Convert.ToString(Compte("SELECT sum(flag) FROM reglement"));
            try
            {
                Connecte(Service => EntreesDeMenuTests.SansErreur(() =>
                {
                    Form Liste = Ouvre(Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamModeRegl)));
                    foreach (long No in new[] { 65536L, 1638400, 1654784, 3276800 })
                    {
                        BaseSetup.ParamModeReglModif Fiche = Modifie<BaseSetup.ParamModeReglModif>(Liste, DeReference(No));
                        Assert.True(FenetresDeTest.Pump(() => Texte(Fiche, "schemaTextBoxLibelle") != ""), "read " + No);
                        if (No == 65536)
                        {
                            Assert.Equal(new[] { "Encaissement d'un bon", "Bons cadeaux" }, Comportements(Fiche));
                            Ecrit(Fiche, "schemaTextBoxLibelle", "Bon d'achat");
                        }
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved " + No);
                        Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed, 20000), "closed " + No);
                    }
                    Liste.Close();
                }));
                Assert.Equal(1L, Compte("SELECT count(*) FROM reglement WHERE no_reglement = 65536 AND libelle = 'bon d''achat' AND flag = 5783552"));
                Assert.Equal(Avant, Convert.ToString(Compte("SELECT sum(flag) FROM reglement")));
            }
            finally { BaseSetupTests.Sql("UPDATE reglement SET libelle = 'bon cadeau' WHERE no_reglement = 65536"); }
        }
    }
}
