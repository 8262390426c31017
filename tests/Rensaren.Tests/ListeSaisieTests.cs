using System;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using SaisieCodeBarres;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 073: the barcode batch list (menu Stock › Livraisons &amp; Ajustements › Saisie par code barres) applies
    /// the demo reception batch to stock: its update button sends TRAITMENT MAJRECBAR to the service.
    /// </summary>
    [Collection("Fenêtres")]
    public class ListeSaisieTests
    {
        const long Batch = 4915200, ArticleM = 4915200, ArticleL = 4915201;

        /// <summary>The reception batches' list, opened by its menu entry under the main window (on the test's thread).</summary>
        private static ListeSaisie OuvreLesReceptions()
        {
            return OuvreLaListe(typeof(ListeSaisieRecept));
        }

        /// <summary>The batches' list of the menu entry that opens Classe, opened by it under the main window (on the test's thread).</summary>
        private static ListeSaisie OuvreLaListe(Type Classe)
        {
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            Principale.Menu = new MainMenu();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            PlugIns.PluginEntry Entree = new SaisieCodeBarres.PluginInfos().PluginEntries.Single(e => e.CallEntry == Classe);
            ListeSaisie Liste = (ListeSaisie)Entree.CreatePluginObject();
            Liste.RunPlug(Entree, null);
            return Liste;
        }

        /// <summary>
        /// The batch No in the list Lots of the batches' list Classe (listed by the window's own first reading, from its constructor), updated
        /// by the tab's button MiseAJour until Fait holds, and no other window opened instead (such as the update's error with its SQL); the
        /// windows then closed.
        /// </summary>
        private static void MetAJour(Type Classe, string Lots, string MiseAJour, long No, Func<bool> Fait)
        {
            FenetresDeTest.Run(() =>
            {
                Form[] Avant = Application.OpenForms.Cast<Form>().ToArray();
                ListeSaisie Liste = OuvreLaListe(Classe);
                Form[] Ouvertes = Application.OpenForms.Cast<Form>().ToArray();
                Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find(Lots, true)[0];
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Convert.ToInt64(Lignes.GetChampDeReference(i)) == No)), "batch");
                Button Bouton = (Button)Liste.Controls.Find(MiseAJour, true)[0];
                Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Lignes) && FenetresDeTest.EnVue(Bouton)), "in sight");
                Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(i => Convert.ToInt64(Lignes.GetChampDeReference(i)) == No);
                Bouton.PerformClick();
                Func<string> Autres = () => string.Join(", ", Application.OpenForms.Cast<Form>().Except(Ouvertes).Select(f => f.GetType().Name + " " + f.Text));
                Assert.True(FenetresDeTest.Pump(() => Fait() || Autres() != "", 20000), "update");
                Assert.True(Autres() == "", Autres());
                foreach (Form Ouverte in Application.OpenForms.Cast<Form>().Except(Avant).ToArray())
                    Ouverte.Close();
            });
        }

        private static long Livre(BehindLicence.Service Service, long Article)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COALESCE(SUM(qt_liv), 0) FROM detmvt WHERE no_article = @a", "a", Article));
        }

        /// <summary>
        /// The stock movements a test wrote for two articles taken back, their sizes first (the stock goes back with them); the
        /// demo's reception of the shirt stays.
        /// </summary>
        private static void RetireLesMouvements(BehindLicence.Service Service, long Article1, long Article2)
        {
            BaseLocale.Executer(Service.Daemon.SqlPool,
                "CREATE TEMP TABLE mvt AS SELECT DISTINCT l.no_entmvt FROM ligmvt l JOIN detmvt d ON d.no_ligmvt = l.no_ligmvt WHERE d.no_article IN (@a, @b) AND l.no_entmvt <> 327680; " +
                "DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt)); " +
                "DELETE FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); DROP TABLE mvt",
                "a", Article1, "b", Article2);
        }

        [Fact]
        public void UpdatingTheDemoReceptionBatchMovesTheStockOfItsTwoBarcodes()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                long AvantM = Livre(Service, ArticleM), AvantL = Livre(Service, ArticleL);
                try
                {
                    BehindLicence.Login(Service, "receptionnaire", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        ListeSaisie Liste = OuvreLesReceptions();
                        Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Liste.browseRec.Items.Count).Any(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch)));

                        Button MiseAJour = (Button)Liste.Controls.Find("vButtonMajRec", true)[0];
                        Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Liste.browseRec) && FenetresDeTest.EnVue(MiseAJour)));
                        Liste.browseRec.Selected = Enumerable.Range(0, Liste.browseRec.Items.Count).First(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch);
                        MiseAJour.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Livre(Service, ArticleM) != AvantM && Livre(Service, ArticleL) != AvantL, 20000));
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                    Assert.Equal(AvantM + 3, Livre(Service, ArticleM));
                    Assert.Equal(AvantL + 2, Livre(Service, ArticleL));
                    Assert.Equal(2L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT maj FROM entrecbar WHERE no_entrecbar = @n", "n", Batch)));
                    // Its voucher holds its quantity, its line its value (5 at 20), and the pull, never received, its first and last reception on the batch's day
                    Assert.Equal("5 100.00 2025-03-11 2025-03-11", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT e.qt_liv || ' ' || round(l.pa, 2) || ' ' || c.premiere_date_liv::date || ' ' || c.derniere_date_liv::date " +
                        "FROM ligmvt AS l JOIN entmvt AS e ON e.no_entmvt = l.no_entmvt JOIN critmod AS c ON c.no_critmod = l.no_critmod WHERE l.no_critmod = 4915200")));
                    // which the receptions' list of the slips' chooser (its « ? ») shows
                    FenetresDeTest.Run(() =>
                    {
                        BehindLicence.Principale();
                        Form Hote = new Form();
                        AvControl.AvBonsSelect Bons = new AvControl.AvBonsSelect { NoCollection = "4915200", TypeBon = DalvaFen.TypeBon.Mouvement };
                        Hote.Controls.Add(Bons);
                        Hote.Show();
                        ((Button)Bons.Controls.Find("vButton1", true).Single()).PerformClick();
                        Browse.Browse Liste = EntreesDeMenuTests.Tous(EntreesDeMenuTests.Trouve<ObnoTor.VForm>(null, "ListeREC")).OfType<Browse.Browse>().Single();
                        Listes.BColumnHeader Quantite = Liste.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "Quantité");
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Liste) && Liste.Items.Count == 1), "receptions");
                        Assert.Equal("5.00", Liste.Items[0].data[Quantite.Index].formatText(Quantite).Trim());
                    });
                }
                finally
                {
                    // The demo batch back as it ships: not updated, and its stock entry removed
                    RetireLesMouvements(Service, ArticleM, ArticleL);
                    BaseLocale.Executer(Service.Daemon.SqlPool, "UPDATE reccode SET qte_m = 0, maj = 0 WHERE no_entrecbar = @n; UPDATE entrecbar SET maj = 0 WHERE no_entrecbar = @n; " +
                        "UPDATE critmod SET premiere_date_liv = NULL, derniere_date_liv = NULL WHERE no_critmod = 4915200", "n", Batch);
                }
            }
        }
        [Fact]
        public void WithATicketPortSetTheBatchListSelectsAndReloadsItsRowsAndOffersToPrintTheSelectedOne()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Port.TOptionPort Avant = ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket;
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    // A ticket printer on a parallel port, as Paramétrages › Imprimante ticket sets it
                    ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket = new Port.TOptionLPT();
                    BehindLicence.Login(Service, "receptionnaire", "demo");
                    FenetresDeTest.Run(() =>
                    {
                        EntreesDeMenuTests.SansErreur(() =>
                        {
                            ListeSaisie Liste = OuvreLesReceptions();
                            Button Imprimer = (Button)Liste.Controls.Find("vButtonImpression", true)[0];
                            for (int Fois = 0; Fois < 2; Fois++)
                            {
                                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Liste.browseRec.Items.Count).Any(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch) && !FenetresDeTest.Lit(Liste.browseRec)));
                                Liste.browseRec.Selected = Enumerable.Range(0, Liste.browseRec.Items.Count).First(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch);
                                Liste.browseRec.AnnounceNewSelection();
                                Assert.True(FenetresDeTest.Pump(() => Imprimer.Enabled));
                                // then read again, on the same row
                                Liste.browseRec.GeneListe();
                                FenetresDeTest.Pump(300);
                            }
                        });
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                }
                finally
                {
                    ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket = Avant;
                }
            }
        }

        private static TemplateRecord.RecordObjectControl Entete_(Control Champ)
        {
            while (Champ != null && !(Champ is TemplateRecord.RecordObjectControl))
                Champ = Champ.Parent;
            return (TemplateRecord.RecordObjectControl)Champ;
        }

        private static T Champ<T>(Control Parent, string Nom) where T : Control
        {
            return (T)Parent.Controls.Find(Nom, true)[0];
        }

        /// <summary>Stock of a demo article.</summary>
        private static long Stock(BehindLicence.Service Service, long Article)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT stock FROM article WHERE no_article = @a", "a", Article));
        }

        /// <summary>
        /// The list Lots' create button (or what Ouvre clicks): its header, labelled Libelle, filled by Remplit and saved, opens the barcode entry T.
        /// </summary>
        private static T NouvelleSaisie<T>(Browse.Browse Lots, string Libelle, Action<Control> Remplit, Action Ouvre = null) where T : Form
        {
            (Ouvre ?? (() => Lots.AppelCreation(Lots)))();
            TemplateRecord.RecordObjectControl Entete = null;
            Assert.True(FenetresDeTest.Pump(() => (Entete = Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(f => f.Controls.Find("schemaTextBoxLib", true)).Select(Entete_).FirstOrDefault(c => c != null)) != null));
            Champ<Control>(Entete, "schemaTextBoxLib").Text = Libelle;
            Remplit(Entete);
            Entete.SaveData();
            T Saisie = null;
            Assert.True(FenetresDeTest.Pump(() => (Saisie = Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed)) != null), typeof(T).Name);
            return Saisie;
        }

        /// <summary>Texte typed in the field key by key (SendKeys' keys), as a user types it over the value it shows (selected).</summary>
        private static void Tape(UpDownBase Champ, string Texte)
        {
            ClaviersTactilesTests.Active(Champ.FindForm());
            Champ.Focus();
            Champ.Select(0, Champ.Text.Length);
            SendKeys.SendWait(Texte);
            Assert.True(FenetresDeTest.Pump(() => Champ.Text == Texte.Replace("{ENTER}", "")), Champ.Text);
        }

        /// <summary>The entry's fields: its code, its number boxes (quantity first), its Ajouter.</summary>
        private static Tuple<Control, NumericUpDown[], Button> Saisies(Form Saisie)
        {
            FlowLayoutPanel Panneau = Saisie.Controls.OfType<FlowLayoutPanel>().Single();
            return Tuple.Create((Control)Panneau.Controls.OfType<LectureCodeBarres.ControlCode>().Single(), Panneau.Controls.OfType<NumericUpDown>().ToArray(),
                Panneau.Controls.OfType<Button>().First());
        }

        /// <summary>A line scanned in the barcode entry: its code, its values typed in its number boxes, « Ajouter »; once written.</summary>
        private static void Scanne(Form Saisie, string Code, params string[] Valeurs)
        {
            Tuple<Control, NumericUpDown[], Button> Champs = Saisies(Saisie);
            Champs.Item1.Text = Code;
            for (int i = 0; i < Valeurs.Length; i++)
                Tape(Champs.Item2[i], Valeurs[i]);
            Champs.Item3.PerformClick();
            Assert.True(FenetresDeTest.Pump(() => Champs.Item1.Text == "" && Champs.Item3.Enabled && Saisie.Enabled, 20000), "written");
        }

        /// <summary>
        /// Test run behind the check by the demo's « receptionnaire » on a reception batch of its own, the label it is given; then the stock
        /// movements of Article1 and Article2 the test wrote, its batch, and what Remise (SQL) puts back, taken back.
        /// </summary>
        private static void Receptionne(long Article1, long Article2, Action<BehindLicence.Service, string> Test, string Remise = "")
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            string Libelle = "réception " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                try
                {
                    BehindLicence.Login(Service, "receptionnaire", "demo");
                    Test(Service, Libelle);
                }
                finally
                {
                    RetireLesMouvements(Service, Article1, Article2);
                    BaseLocale.Executer(Service.Daemon.SqlPool, Remise + "DELETE FROM lienrecbar WHERE no_entrecbar IN (SELECT no_entrecbar FROM entrecbar WHERE libelle = @l); " +
                        "DELETE FROM reccode WHERE no_entrecbar IN (SELECT no_entrecbar FROM entrecbar WHERE libelle = @l); DELETE FROM entrecbar WHERE libelle = @l", "l", Libelle);
                }
            }
        }

        /// <summary>
        /// Test behind the login of a profile of the test's own with every right (Nom, number No); then Nettoyage, and the profile deleted.
        /// </summary>
        private static void ToutesSaisies(long No, string Nom, Action<BehindLicence.Service> Test, Action<BehindLicence.Service> Nettoyage)
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Profil(Service.Daemon.SqlPool, No, Nom, string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
                try
                {
                    BehindLicence.Login(Service, Nom, "demo");
                    Test(Service);
                }
                finally
                {
                    Nettoyage(Service);
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM profil WHERE no_profil = @n", "n", No);
                }
            }
        }

        [Fact]
        public void AWrongLineScannedInAReceptionAReturnAndAnInventoryIsRemovedBeforeTheUpdate()
        {
            string Libelle = "saisie " + Guid.NewGuid().ToString("N").Substring(0, 8);
            ToutesSaisies(990061006L, "saisies", Service =>
            {
                Func<string, string> Lues = Table => Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, string.Format("SELECT string_agg(t.code || ' ' || t.qte_d, ', ' ORDER BY t.no_{0}code) " +
                    "FROM {0}code AS t JOIN ent{0}bar AS e ON e.no_ent{0}bar = t.no_ent{0}bar WHERE e.libelle = @l AND t.quarantaine = 0", Table), "l", Libelle));
                FenetresDeTest.Run(() =>
                {
                    // Stock › Saisie par codes barres; its questions answered: a removal confirmed, « MAJ ? » at an entry's close refused
                    ListeSaisie Liste = OuvreLaListe(typeof(ListeSaisieAll));
                    Timer Reponses = new Timer { Interval = 100 };
                    Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = Boite.Text == "MAJ ?" ? DialogResult.No : DialogResult.Yes; };
                    Reponses.Start();
                    Action<Control, string, string> Choisit = (Entete, Nom, Choix) =>
                    {
                        AvTextBox.AvRechFile Champ_ = Champ<AvTextBox.AvRechFile>(Entete, Nom);
                        Champ_.Choix = Choix;
                        Assert.True(FenetresDeTest.Pump(() => Champ_.Text != ""), Nom);
                    };
                    Action<Control> Magasin = Entete => Choisit(Entete, "AvRechFileMagasin", "16384");
                    foreach (Tuple<Form, string> Saisie in new Func<Tuple<Form, string>>[] {
                        () => Tuple.Create((Form)NouvelleSaisie<SaisieCodeBarres.Receptions.SaisieReception>(Liste.browseRec, Libelle, Entete => { Magasin(Entete); Choisit(Entete, "AvRechFileCollection", "327680"); Champ<MelnoBex.AvComboBoxEnum>(Entete, "vComboBoxTypeRec").SelectedItem = DalvaFen.OpRec.Reception; }), "rec"),
                        () => Tuple.Create((Form)NouvelleSaisie<SaisieCodeBarres.Retours.SaisieRetour>(Liste.browseRet, Libelle, Magasin), "mvt"),
                        () => Tuple.Create((Form)NouvelleSaisie<SaisieCodeBarres.Inventaire.SaisieInventaire>(Liste.browseInv, Libelle, Magasin), "inv") }.Select(f => f()))
                    {
                        // the shirt's S and M, their quantities typed (the first one's confirmed by Enter), and the t-shirt by mistake; the t-shirt's line
                        // selected, « Supprimer »
                        Scanne(Saisie.Item1, "2001474560012", "1{ENTER}");
                        Scanne(Saisie.Item1, "2001474560029", "3");
                        Scanne(Saisie.Item1, "2001802240012", "2");
                        Browse.Browse Lignes = Saisie.Item1.Controls.OfType<Browse.Browse>().Single();
                        Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 3 && !FenetresDeTest.Lit(Lignes)), "lines");
                        Lignes.Selected = Enumerable.Range(0, 3).Single(i => Convert.ToString(Lignes.Items[i].data[0].donnee) == "2001802240012");
                        Lignes.AnnounceNewSelection();
                        Button Supprimer = Saisie.Item1.Controls.OfType<Button>().Single(b => b.Text == "&Supprimer");
                        Assert.True(FenetresDeTest.Pump(() => Supprimer.Enabled && FenetresDeTest.EnVueEntier(Supprimer)), "Supprimer");
                        FenetresDeTest.Clic(Supprimer);
                        Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 2 && !FenetresDeTest.Lit(Lignes)), "removed");
                        Assert.Equal("2001474560012 1, 2001474560029 3", Lues(Saisie.Item2));
                        Saisie.Item1.Close();
                        Assert.True(FenetresDeTest.Pump(() => Saisie.Item1.IsDisposed && !Application.OpenForms.Cast<Form>().Any(f => f.Modal)), "closed");
                    }
                });
            }, Service =>
            {
                foreach (string Table in new[] { "rec", "mvt", "inv" })
                    BaseLocale.Executer(Service.Daemon.SqlPool, string.Format("DELETE FROM {0}code WHERE no_ent{0}bar IN (SELECT no_ent{0}bar FROM ent{0}bar WHERE libelle = @l); DELETE FROM ent{0}bar WHERE libelle = @l", Table), "l", Libelle);
            });
        }

        [Fact]
        public void ATransferTypedByItsKeysIsWrittenAsTypedAndAsksForItsUpdateAtItsClose()
        {
            string Libelle = "transfert " + Guid.NewGuid().ToString("N").Substring(0, 8);
            ToutesSaisies(990061007L, "transferts", Service =>
            {
                FenetresDeTest.Run(() =>
                {
                    // Stock › Transferts › Saisie par code barres, « Créer »: its header, then its entry; « MAJ ? » at its close refused
                    ListeSaisie Liste = OuvreLaListe(typeof(ListeSaisieTrf));
                    int Demandes = 0;
                    Timer Reponses = new Timer { Interval = 100 };
                    Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) { Demandes += Boite.Text == "MAJ ?" ? 1 : 0; Boite.DialogResult = DialogResult.No; } };
                    Reponses.Start();
                    SaisieCodeBarres.Transfert.SaisieTransfert Saisie = NouvelleSaisie<SaisieCodeBarres.Transfert.SaisieTransfert>(Liste.browseTra, Libelle, Entete => { });
                    foreach (Tuple<string, string> Magasin in new[] { Tuple.Create("avRechFileMagEme", "16384"), Tuple.Create("avRechFileMagRec", "83574784") })
                    {
                        AvTextBox.AvRechFile Champ_ = Champ<AvTextBox.AvRechFile>(Saisie, Magasin.Item1);
                        Champ_.Choix = Magasin.Item2;
                        Assert.True(FenetresDeTest.Pump(() => Champ_.Text != ""), Magasin.Item1);
                    }
                    // « Qté. auto. » unticked; the shirt's S, 1 typed and confirmed by Enter, then its M, 3 typed: each line written as its quantity box is left
                    Champ<CheckBox>(Saisie, "vCheckBoxQteAuto").Checked = false;
                    Control Code = Champ<Control>(Saisie, "controlCodeBarres");
                    Browse.Browse Lues = Champ<Browse.Browse>(Saisie, "browseCb");
                    Func<string> Lignes = () => Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(t.code || ' ' || t.qte_d, ', ' ORDER BY t.no_tracode) " +
                        "FROM tracode AS t JOIN enttrabar AS e ON e.no_enttrabar = t.no_enttrabar WHERE e.libelle = @l AND t.quarantaine = 0", "l", Libelle));
                    foreach (Tuple<string, string> Ligne in new[] { Tuple.Create("2001474560012", "1{ENTER}"), Tuple.Create("2001474560029", "3") })
                    {
                        Code.Text = Ligne.Item1;
                        Tape(Champ<UpDownBase>(Saisie, "schemaNumSaisieQte"), Ligne.Item2);
                        Code.Focus();
                        Assert.True(FenetresDeTest.Pump(() => Lignes().Contains(Ligne.Item1) && Lues.Items.Count == Lignes().Split(',').Length && !FenetresDeTest.Lit(Lues), 20000), "written");
                    }
                    Assert.Equal("2001474560012 1, 2001474560029 3", Lignes());
                    // Closed by « Fermer », then twice more reopened from the list (its row selected, « Modifier »), at each close its « MAJ ? »
                    long No_ = Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT no_enttrabar FROM enttrabar WHERE libelle = @l", "l", Libelle));
                    for (int Fois = 1; Fois <= 3; Fois++)
                    {
                        if (Fois > 1)
                            Saisie = NouvelleSaisie<SaisieCodeBarres.Transfert.SaisieTransfert>(Liste.browseTra, Libelle, Entete => { }, () =>
                            {
                                Assert.True(FenetresDeTest.Pump(() => Liste.Enabled && !FenetresDeTest.Lit(Liste.browseTra) && Enumerable.Range(0, Liste.browseTra.Items.Count).Any(i => Convert.ToInt64(Liste.browseTra.GetChampDeReference(i)) == No_)), "listed");
                                Liste.browseTra.Selected = Enumerable.Range(0, Liste.browseTra.Items.Count).First(i => Convert.ToInt64(Liste.browseTra.GetChampDeReference(i)) == No_);
                                Liste.browseTra.AnnounceNewSelection();
                                Button Modifier = Champ<Button>(Liste, "vButtonModifierTra");
                                Assert.True(FenetresDeTest.Pump(() => Modifier.Enabled), "Modifier");
                                Modifier.PerformClick();
                            });
                        Button Fermer = Champ<Button>(Saisie, "vButtonFermer");
                        Assert.True(FenetresDeTest.Pump(() => Fermer.Enabled && Saisie.Enabled && Saisie.CanFocus), "Fermer");
                        Fermer.PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Demandes == Fois && Saisie.IsDisposed), "MAJ ? " + Fois);
                    }
                });
            }, Service => BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM tracode WHERE no_enttrabar IN (SELECT no_enttrabar FROM enttrabar WHERE libelle = @l); DELETE FROM enttrabar WHERE libelle = @l", "l", Libelle));
        }

        [Fact]
        public void ADownloadedTransferHeaderSavedUnchangedClosesWithoutItsEntryAndNoLongerMarkedInUse()
        {
            const long No = 990061008L;
            ToutesSaisies(No, "telecharge", Service =>
            {
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO enttrabar (no_enttrabar, no_collection, libelle, date, coef_pa, flag) VALUES (@n, 327680, 'transfert du test', current_date, 1, @f)",
                    "n", No, "f", (int)DalvaFen.OpTra.Transfert);
                Func<int> Maj = () => Convert.ToInt32(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT maj FROM enttrabar WHERE no_enttrabar = @n", "n", No));
                FenetresDeTest.Run(() => EntreesDeMenuTests.SansErreur(() =>
                {
                    // The batch a handheld's download wrote, opened as ReceptionDonnee opens it: its header alone (marked in use), « Valider » as it is
                    ObnoTor.VForm Principale = BehindLicence.Principale();
                    SaisieCodeBarres.Transfert.EnteteTra Entete = new SaisieCodeBarres.Transfert.EnteteTra();
                    ObnoTor.VForm Fenetre = Entete.CreateRecordWindow(Principale);
                    Fenetre.Owner = Principale;
                    Entete.OpenSaisie = false;
                    Entete.LoadData(No.ToString(), false);
                    Button Valider = Champ<Button>(Fenetre, "vButtonOk");
                    Assert.True(FenetresDeTest.Pump(() => Valider.CanSelect && Champ<Control>(Entete, "schemaTextBoxLib").Text != "" && Maj() == -1), "loaded");
                    Valider.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed || Application.OpenForms.OfType<SaisieCodeBarres.Transfert.SaisieTransfert>().Any(), 20000), "saved");
                    Assert.Empty(Application.OpenForms.OfType<SaisieCodeBarres.Transfert.SaisieTransfert>());
                    Assert.True(Entete.GetIfRecordValidated());
                    Assert.True(FenetresDeTest.Pump(() => Maj() == 0), "maj " + Maj());
                }));
            }, Service => BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM enttrabar WHERE no_enttrabar = @n", "n", No));
        }

        [Fact]
        public void ATransferHeaderWhoseUpdateFailedIsSentAgainWhenSavedAgain()
        {
            const long No = 990061009L;
            Func<BehindLicence.Service, string, object> Lit = (Service, Sql) => BaseLocale.Lire(Service.Daemon.SqlPool, Sql, "n", No);
            ToutesSaisies(No, "reessai", Service =>
            {
                Lit(Service, "INSERT INTO collection (no_collection, libelle) VALUES (@n, 'collection du test'); INSERT INTO enttrabar (no_enttrabar, no_collection, libelle, date, coef_pa, flag) VALUES (@n, 327680, 'transfert du test', current_date, 1, 0)");
                FenetresDeTest.Run(() =>
                {
                    SaisieCodeBarres.Transfert.EnteteTra Entete = new SaisieCodeBarres.Transfert.EnteteTra();
                    ObnoTor.VForm Fenetre = Entete.CreateRecordWindow(BehindLicence.Principale());
                    Entete.LoadData(No.ToString(), false);
                    Button Valider = Champ<Button>(Fenetre, "vButtonOk");
                    Assert.True(FenetresDeTest.Pump(() => Valider.CanSelect && Champ<Control>(Entete, "schemaTextBoxLib").Text != ""), "loaded");
                    // The header given the test's collection, which another user deletes before « Valider »: its update fails
                    AvTextBox.AvRechFile Collection = Champ<AvTextBox.AvRechFile>(Entete, "AvRechFileCollection");
                    Collection.Choix = No.ToString();
                    Assert.True(FenetresDeTest.Pump(() => Collection.Text == "Collection du test" && Valider.CanSelect), Collection.Text);
                    Lit(Service, "DELETE FROM collection WHERE no_collection = @n");
                    int Refus = 0;
                    logger.LogMsgEventHandler Compte = delegate { Refus++; };
                    logger.RensarenLogs.logs.NewLogError += Compte;
                    Valider.PerformClick();
                    bool Refuse = FenetresDeTest.Pump(() => Refus > 0 && Valider.CanSelect);
                    logger.RensarenLogs.logs.NewLogError -= Compte;
                    Assert.True(Refuse, "refused");
                    // The collection back, « Valider » again: the same edits are sent again, and the header takes them
                    Lit(Service, "INSERT INTO collection (no_collection, libelle) VALUES (@n, 'collection du test')");
                    Valider.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Lit(Service, "SELECT no_collection FROM enttrabar WHERE no_enttrabar = @n")) == No, 20000), "saved");
                });
            }, Service => Lit(Service, "DELETE FROM enttrabar WHERE no_enttrabar = @n; DELETE FROM collection WHERE no_collection = @n"));
        }

        /// <summary>The reception batches' list's create button: its header, labelled Libelle, filled by Remplit, and its barcode entry; « MAJ ? » at the entry's close answered yes (and the update's report), however the test ends.</summary>
        private static SaisieCodeBarres.Receptions.SaisieReception NouvelleReception(string Libelle, Action<Control> Remplit)
        {
            ListeSaisie Liste = OuvreLesReceptions();
            Timer Reponses = new Timer { Interval = 100 };
            Reponses.Tick += (s, e) => { foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) Boite.DialogResult = DialogResult.Yes; };
            Reponses.Start();
            return NouvelleSaisie<SaisieCodeBarres.Receptions.SaisieReception>(Liste.browseRec, Libelle, Remplit);
        }

        [Fact]
        public void AReceptionOfTheDemoShirtCreatedFromTheListAndClosedRaisesTheStockOfItsSizes()
        {
            const long ChemiseS = 327680, ChemiseM = 344064, TShirtS = 180224;
            Receptionne(ChemiseS, TShirtS, (Service, Libelle) =>
            {
                long AvantS = Stock(Service, ChemiseS), AvantM = Stock(Service, ChemiseM);
                FenetresDeTest.Run(() =>
                {
                    // The list's create button: the header, then its barcode entry
                    SaisieCodeBarres.Receptions.SaisieReception Saisie = NouvelleReception(Libelle, Entete =>
                    {
                        // The store chosen in the stores list its « ? » opens (a click: the button takes no focus)
                        AvTextBox.AvRechFile Magasin = Champ<AvTextBox.AvRechFile>(Entete, "AvRechFileMagasin");
                        Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Magasin.vBRecherche)));
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Magasin.vBRecherche, new object[] { EventArgs.Empty });
                        BaseSetup.ParamMagasins Magasins = null;
                        Assert.True(FenetresDeTest.Pump(() => (Magasins = Application.OpenForms.OfType<BaseSetup.ParamMagasins>().FirstOrDefault()) != null));
                        Browse.Browse ListeMagasins = (Browse.Browse)Magasins.Controls.Find("browse", true)[0];
                        Assert.True(FenetresDeTest.Pump(() => ListeMagasins.Items.Count > 1 && !FenetresDeTest.Lit(ListeMagasins)));
                        ListeMagasins.Selected = Enumerable.Range(0, ListeMagasins.Items.Count).Single(i => Convert.ToInt64(ListeMagasins.GetChampDeReference(i)) == 16384);
                        ((Button)Magasins.Controls.Find("vButtonSelect", true)[0]).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Magasin.Choix == "16384" && Magasin.Text != ""));
                        Champ<AvTextBox.AvRechFile>(Entete, "AvRechFileCollection").Choix = "327680";
                        Champ<MelnoBex.AvComboBoxEnum>(Entete, "vComboBoxTypeRec").SelectedItem = DalvaFen.OpRec.Reception;
                    });

                    // The shirt CH100's S, M and L, and the t-shirt TS300's S scanned, their quantity, P.A. and P.V. typed (one key or more)
                    Scanne(Saisie, "2001474560012", "2", "6.25", "48.50");
                    Scanne(Saisie, "2001474560029", "12", "9", "9");
                    Scanne(Saisie, "2001474560036", "4", "12.50", "45");
                    Scanne(Saisie, "2001802240012", "3", "5", "15");
                    Assert.Equal("2001474560012 2 6.25 48.50, 2001474560029 12 9.00 9.00, 2001474560036 4 12.50 45.00, 2001802240012 3 5.00 15.00", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT string_agg(r.code || ' ' || r.qte_d || ' ' || round(r.pa, 2) || ' ' || round(r.pv, 2), ', ' ORDER BY r.no_reccode) FROM reccode r JOIN entrecbar e ON e.no_entrecbar = r.no_entrecbar WHERE e.libelle = @l AND r.quarantaine = 0", "l", Libelle)));

                    // Closed, « MAJ ? » answered yes (and the update's report): the batch becomes a stock movement
                    Saisie.Close();
                    Assert.True(FenetresDeTest.Pump(() => Stock(Service, ChemiseS) == AvantS + 2 && Stock(Service, ChemiseM) == AvantM + 12, 30000));
                    // Received today: the shirt's last reception date (its first stays), the t-shirt's first and last, never received before
                    string Jour = DateTime.Today.ToString("yyyy-MM-dd");
                    Assert.Equal(Jour + " " + Jour + ", 2026-03-02 " + Jour, Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool,
                        "SELECT string_agg(premiere_date_liv::date || ' ' || derniere_date_liv::date, ', ' ORDER BY no_critmod) FROM critmod WHERE no_critmod IN (180224, 327680)")));
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
            }, "UPDATE article SET pa = 12, pa_hc = 12, pamp = 12, pva = 39.90 WHERE no_critmod = 327680 AND no_magasin = 16384; UPDATE article SET pa = 5, pa_hc = 5, pamp = 5, pva = 15 WHERE no_critmod = 180224; " +
                "UPDATE critmod SET premiere_date_liv = '2026-03-02', derniere_date_liv = '2026-04-15' WHERE no_critmod = 327680; UPDATE critmod SET premiere_date_liv = NULL, derniere_date_liv = NULL WHERE no_critmod = 180224; ");
        }

        [Fact]
        public void AReceptionOfTheDemoOrderChosenInTheOrdersPickerReceivesPartOfIt()
        {
            const long ChemiseM = 344064, Commande = 327680;
            Receptionne(ChemiseM, ChemiseM, (Service, Libelle) =>
            {
                long AvantM = Stock(Service, ChemiseM);
                FenetresDeTest.Run(() =>
                {
                    // A header « Réception de commande » into the orders' stores, « Ajouter » an order: the picker names the demo order 0-000001
                    SaisieCodeBarres.Receptions.SaisieReception Saisie = NouvelleReception(Libelle, Entete =>
                    {
                        Champ<MelnoBex.AvComboBoxEnum>(Entete, "vComboBoxTypeRec").SelectedItem = DalvaFen.OpRec.Commande;
                        Champ<CheckBox>(Entete, "vCheckBox1").Checked = true;
                        Champ<AvTextBox.AvRechFile>(Entete, "AvRechFileCollection").Choix = "327680";
                        FenetresDeTest.Clic(Champ<Button>(Entete, "buttonAddCde"));
                        Mouvements.ReceptionSurCommande.SelectionCde Choix = null;
                        Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<Mouvements.ReceptionSurCommande.SelectionCde>().FirstOrDefault()) != null), "picker");
                        Browse.Browse Commandes = Choix.Controls.OfType<Browse.Browse>().Single();
                        Func<int> Demo = () => Enumerable.Range(0, Commandes.Items.Count).Where(i => Convert.ToInt64(Commandes.GetChampDeReference(i)) == Commande).DefaultIfEmpty(-1).First();
                        Assert.True(FenetresDeTest.Pump(() => Demo() >= 0 && !FenetresDeTest.Lit(Commandes)), "rows " + Commandes.Items.Count);
                        Assert.Equal("0-000001", Commandes.Items[Demo()].data[0].formatText(Commandes.Columns[0]));
                        Commandes.Selected = Demo();
                        FenetresDeTest.Clic(Choix.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "&Valider"));
                        Assert.True(FenetresDeTest.Pump(() => Champ<Browse.Browse>(Entete, "browseCdeLiees").Items.Count == 1), "linked");
                    });
                    // 2 of its 6 CH100 M scanned and updated: the stock takes them
                    Scanne(Saisie, "2001474560029", "2");
                    Saisie.Close();
                    Assert.True(FenetresDeTest.Pump(() => Stock(Service, ChemiseM) == AvantM + 2, 30000), "update");
                    foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                        Ouverte.Close();
                });
                // The order keeps 4 M to receive (its 4 L untouched): its line, the article's order count, its header's quantities and amounts
                Assert.Equal("2 4 | 2 8 24.0000 120.0000", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT (SELECT d.qt_liv || ' ' || a.cde FROM detcde d JOIN article a ON a.no_article = d.no_article WHERE d.no_article = @a) " +
                    "|| ' | ' || e.qt_liv || ' ' || e.qt_cde - e.qt_liv - e.qt_ann || ' ' || e.patheo_liv || ' ' || e.pa FROM entcde e WHERE e.no_entcde = @c", "a", ChemiseM, "c", Commande)));
            }, "UPDATE detcde SET qt_liv = 0, qt_ann = 0 WHERE no_ligcde = 327680; UPDATE ligcde SET qtreel_liv = 0 WHERE no_ligcde = 327680; ");
        }

        [Fact]
        public void UpdatingAnIntersiteTransferBatchMovesItsShirtsFromTheStoreToTheDepot()
        {
            const long No = 990061004L, ChemiseS = 327680, ChemiseSDepot = 376832;
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                long AvantS = Stock(Service, ChemiseS), AvantDepot = Stock(Service, ChemiseSDepot);
                // A profile of the test's own with every right, and its barcode transfer batch « Intersite » as the entry writes it:
                // 2 CH100 S scanned from the demo store to the depot
                BehindLicence.Profil(Service.Daemon.SqlPool, No, "transferts", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO enttrabar (no_enttrabar, no_collection, libelle, date, coef_pa, flag) VALUES (@n, 327680, 'transfert du test', current_date, 1, @f); " +
                    "INSERT INTO tracode (no_tracode, no_enttrabar, no_magasind, no_magasinc, code, qte_d) VALUES (@n, @n, 16384, 83574784, '2001474560012', 2)", "n", No, "f", (int)DalvaFen.OpTra.Intersite);
                try
                {
                    BehindLicence.Login(Service, "transferts", "demo");
                    MetAJour(typeof(ListeSaisieTrf), "browseTra", "vButtonMajTra", No, () => Stock(Service, ChemiseSDepot) != AvantDepot);
                    Assert.Equal(AvantS - 2, Stock(Service, ChemiseS));
                    Assert.Equal(AvantDepot + 2, Stock(Service, ChemiseSDepot));
                    // With the VAT of the shirt's model in France, sent and received
                    Assert.Equal("1.2000 1.2000", Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(d.taxed1 || ' ' || d.taxec1, ', ') FROM dettra AS d " +
                        "JOIN ligtra AS l ON l.no_ligtra = d.no_ligtra JOIN enttra AS e ON e.no_enttra = l.no_enttra WHERE e.libelle = 'transfert du test'")));
                }
                finally
                {
                    // The transfer written (under the batch's label) taken back, its sizes first (the stock goes back with them), then the batch and the profile
                    BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE tra AS SELECT no_enttra FROM enttra WHERE libelle = 'transfert du test'; " +
                        "DELETE FROM dettra WHERE no_ligtra IN (SELECT no_ligtra FROM ligtra WHERE no_enttra IN (SELECT no_enttra FROM tra)); DELETE FROM ligtra WHERE no_enttra IN (SELECT no_enttra FROM tra); " +
                        "DELETE FROM lientrabar WHERE no_enttrabar = @n; DELETE FROM enttra WHERE no_enttra IN (SELECT no_enttra FROM tra); DROP TABLE tra; " +
                        "DELETE FROM tracode WHERE no_enttrabar = @n; DELETE FROM enttrabar WHERE no_enttrabar = @n; DELETE FROM profil WHERE no_profil = @n", "n", No);
                }
            }
        }

        [Fact]
        public void UpdatingAPriceChangeBatchOfTheDemoTShirtWritesItsNewPriceWithItsVat()
        {
            const long No = 990061005L;
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.ListeConnexions.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // A profile of the test's own with every right, and its price change batch as the entry writes it: TS300 S at 12 in the demo store
                BehindLicence.Profil(Service.Daemon.SqlPool, No, "prix", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO entprixbar (no_entprixbar, no_collection, no_magasin, libelle, date) VALUES (@n, 327680, 16384, 'prix du test', current_date); " +
                    "INSERT INTO prixcode (no_prixcode, no_entprixbar, code, pv) VALUES (@n, @n, '2001802240012', 12)", "n", No);
                Func<object> Ecrit = () => BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT d.pv || ' ' || d.taxe1 FROM detmvt AS d JOIN ligmvt AS l ON l.no_ligmvt = d.no_ligmvt " +
                    "JOIN entmvt AS e ON e.no_entmvt = l.no_entmvt WHERE e.libelle = 'prix du test' AND d.no_article = 180224");
                try
                {
                    BehindLicence.Login(Service, "prix", "demo");
                    // Stock › Livraisons & Ajustements › Saisie des changements de prix par code barres, « Mise à jour »: its voucher holds the
                    // new price and the VAT of the t-shirt's tax group « taux normal » in France
                    MetAJour(typeof(ListeSaisieChangement), "browsePrix", "vButtonMajChgPrix", No, () => Ecrit() != null);
                    Assert.Equal("12.0000 1.2000", Convert.ToString(Ecrit()));
                }
                finally
                {
                    // The voucher written (under the batch's label) taken back, the t-shirt's price back to 15, then the batch and the profile
                    BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE mvt AS SELECT no_entmvt FROM entmvt WHERE libelle = 'prix du test'; " +
                        "DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt)); DELETE FROM ligmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); " +
                        "DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM mvt); DROP TABLE mvt; UPDATE article SET pva = 15 WHERE no_critmod = 180224; " +
                        "DELETE FROM prixcode WHERE no_entprixbar = @n; DELETE FROM entprixbar WHERE no_entprixbar = @n; DELETE FROM profil WHERE no_profil = @n", "n", No);
                }
            }
        }
    }
}
