using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LienSGBDM;
using logger;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Menu entries of several parts as the program builds them, behind the login, with a profile holding every
    /// right: the windows open on the demo data with no error logged (lost resources, null values, SQL).
    /// </summary>
    [Collection("Fenêtres")]
    public class EntreesDeMenuTests
    {
        internal static void Connecte(Action Test)
        {
            BaseSetupTests.Connecte(Service => Test(), 45 * 16384L + 7, "menus45");
        }

        /// <summary>The module registered and given the session's licence and rights, as formRensaren does after the login; its entry opening Fenetre</summary>
        static PluginEntry Entree(Plugin Module, Type Fenetre)
        {
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            PluginManager Manager = new PluginManager();
            Manager.AddPlugin(Module, true);
            Manager.Attrib(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
            return Manager.GetAllEntries().Single(e => e.CallEntry == Fenetre && !(e is PluginSelectList) && !(e is PluginWindowsAddon));
        }

        /// <summary>The window the menu entry opens</summary>
        internal static Form Ouvre(Plugin Module, Type Fenetre)
        {
            Entree(Module, Fenetre).Launch();
            Form Ouverte = null;
            Assert.True(FenetresDeTest.Pump(() => (Ouverte = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == Fenetre)) != null), Fenetre.Name);
            FenetresDeTest.Pump(300);
            // (its readings over, as a user sees it before acting: closed during one, a window cancels it)
            FenetresDeTest.Pump(() => Lue(Ouverte));
            return Ouverte;
        }

        /// <summary>No list of Fenetre reading and its input no longer blocked by a processing</summary>
        internal static bool Lue(Form Fenetre)
        {
            return (!(Fenetre is ObnoTor.ThemeForm) || (int)typeof(ObnoTor.ThemeForm).GetField("_NbTraitements", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fenetre) == 0)
                && !Tous(Fenetre).OfType<Listes.ListeAvecBouton>().Any(FenetresDeTest.Lit);
        }

        /// <summary>Faire logs no error</summary>
        internal static void SansErreur(Action Faire, string Quoi = "")
        {
            List<string> Liste = Erreurs(Faire);
            Assert.True(Liste.Count == 0, Quoi + " " + string.Join(" | ", Liste));
        }

        /// <summary>The errors logged while Faire runs</summary>
        static List<string> Erreurs(Action Faire)
        {
            List<string> Liste = new List<string>();
            LogMsgEventHandler Journal = delegate(LogEntry Entry) { lock (Liste) Liste.Add(Entry.Message + " / " + Entry.ExMessage); };
            RensarenLogs.logs.NewLogError += Journal;
            RensarenLogs.logs.NewLogCritical += Journal;
            try { Faire(); FenetresDeTest.Pump(300); }
            finally { RensarenLogs.logs.NewLogError -= Journal; RensarenLogs.logs.NewLogCritical -= Journal; }
            return Liste;
        }

        internal static T Trouve<T>(Control Parent, string Nom = null) where T : Control
        {
            T Controle = null;
            Assert.True(FenetresDeTest.Pump(() => (Controle = Application.OpenForms.Cast<Control>().Concat(new[] { Parent }).Where(f => f != null)
                .SelectMany(f => new[] { f }.Concat(Nom == null ? Tous(f) : f.Controls.Find(Nom, true))).OfType<T>().FirstOrDefault(c => Nom == null || c.Name == Nom)) != null), typeof(T).Name);
            return Controle;
        }

        internal static IEnumerable<Control> Tous(Control Parent)
        {
            foreach (Control Enfant in Parent.Controls)
            {
                yield return Enfant;
                foreach (Control Descendant in Tous(Enfant)) yield return Descendant;
            }
        }

        /// <summary>The list's rows, once read</summary>
        static Browse.Browse Lignes(Control Fenetre, string Nom)
        {
            Browse.Browse Liste = Trouve<Browse.Browse>(Fenetre, Nom);
            Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0), Nom);
            return Liste;
        }

        /// <summary>Modifier on the row of reference Reference: the record T it opens</summary>
        static T Modifie<T>(Form Liste, object Reference) where T : Control
        {
            Browse.Browse Lignes = EntreesDeMenuTests.Lignes(Liste, "browse");
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Convert.ToString(Lignes.GetChampDeReference(i)) == Convert.ToString(Reference))), "row");
            Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(i => Convert.ToString(Lignes.GetChampDeReference(i)) == Convert.ToString(Reference));
            ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
            T Fiche = Trouve<T>(null, typeof(T).Name);
            FenetresDeTest.Pump(300);
            return Fiche;
        }

        [Fact]
        public void EditionsPhotosModelQuestionMarkOpensAListOfTheModels()
        {
            Connecte(() => SansErreur(() =>
            {
                // Analyses › Editions photos: the « ? » of its model field opens the selection of the models
                Form Editions = Ouvre(new FicheStock.PlugInfos(), typeof(FicheStock.FichesPhoto.EditionsPhotoMenu));
                AvTextBox.AvRechFile Modele = Trouve<AvTextBox.AvRechFile>(Editions, "vModele");
                // (its button's click, as the button, which takes no focus, calls it)
                Modele.onClick_vBRecherche();
                Form Selection = null;
                Assert.True(FenetresDeTest.Pump(() => (Selection = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SelectForm")) != null), "SelectForm");
                Browse.Browse Liste = Tous(Selection).OfType<Browse.Browse>().Single();
                Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0), "models");
                // a box a user reads its list in
                Assert.True(Selection.Width >= 400 && Selection.Height >= 300, Selection.Size.ToString());
                Assert.True(Liste.Width > 300 && Liste.Height > 200, Liste.Size.ToString());
                Selection.Close();
                Editions.Close();
            }));
        }

        [Fact]
        public void WindowsWhoseResourcesCameBackOpenWithThem()
        {
            Connecte(() => SansErreur(() =>
            {
                // Analyses › Editions photos: 020's photo list, its buttons' images
                Ouvre(new FicheStock.PlugInfos(), typeof(FicheStock.FichesPhoto.EditionsPhotoMenu)).Close();
                // Comptabilité › Comptes de comptabilité › Modifier: the record's department tree (003 AvRfsListe) lists the demo ones
                Form Comptes = Ouvre(new BaseSetup.PlugInfos(), typeof(BaseSetup.ParamCompta));
                BaseSetup.ParamComptaModif Fiche = Modifie<BaseSetup.ParamComptaModif>(Comptes, Lignes(Comptes, "browse").GetChampDeReference(0));
                Browse.Browse Rayons = Trouve<AvControl.AvRfsListe>(Fiche).Controls.OfType<Browse.Browse>().Single();
                Rayons.GeneListeNonThread();
                Assert.True(Rayons.Items.Count > 0);
                Fiche.FindForm().Close();
                Comptes.Close();
                // The order and movement lookups of the vouchers' selector (003 ListeCDE, ListeREC), and their lists
                Form Hote = new Form();
                AvControl.AvBonsSelect Bons = new AvControl.AvBonsSelect();
                Bons.NoCollection = "327680";
                Hote.Controls.Add(Bons);
                Hote.Show();
                foreach (DalvaFen.TypeBon Type in new[] { DalvaFen.TypeBon.Commande, DalvaFen.TypeBon.Mouvement })
                {
                    Bons.TypeBon = Type;
                    ((Button)Bons.Controls.Find("vButton1", true).Single()).PerformClick();
                    Form Recherche = Trouve<ObnoTor.VForm>(null, Type == DalvaFen.TypeBon.Commande ? "ListeCDE" : "ListeREC");
                    foreach (Browse.Browse Liste in Tous(Recherche).OfType<Browse.Browse>()) Liste.GeneListeNonThread();
                    Recherche.Close();
                }
                Hote.Close();
                // The windows their callers open, with their explanation lines (the stores' certificates chooser built
                // only: it reads its list from the licences' site)
                new Parametrage.Replication.StoreCertificatesChooser().Dispose();
                // (« C.A. par rayon… » built only: its Load reads the till's choice that its menu entry gives, as
                // VentesCaisseTests opens it; shown bare, its Load failed and the window stayed in Application.OpenForms)
                new Ventes.Statistiques.AnalyseRFS().Dispose();
                foreach (Form Fenetre in new Form[] { new DocsVideo.Windoc(), new Inventaires.PreparationDemarree(), Interne("Inventaires.SaisieDecote"),
                    new Parametrage.ExportTheme(), Interne("Parametrage.ThemeAccept") })
                    SansErreur(() =>
                    {
                        Fenetre.Show();
                        FenetresDeTest.Pump(500);
                        Fenetre.Close();
                    }, Fenetre.GetType().Name);
                // The bar code entries of price changes and transfers, built as their headers do
                new SaisieCodeBarres.ChangementPrix.SaisieChgPrix(new SaisieCodeBarres.ChangementPrix.DatasChg()).Dispose();
                new SaisieCodeBarres.Transfert.SaisieTransfert(new SaisieCodeBarres.Transfert.DatasTra()).Dispose();
            }));
        }

        /// <summary>An internal window of the core, as its caller builds it</summary>
        static Form Interne(string Type)
        {
            return (Form)Activator.CreateInstance(typeof(Parametrage.ExportTheme).Assembly.GetType(Type), true);
        }

        [Fact]
        public void TheCustomersAccountTabFormatsAnAccountWithoutPayment()
        {
            ClientsTests.FicheClient((Principale, Module) =>
            {
                // Clients › Fiche clients: claire bernard (14745601), whose account holds no payment
                PluginEntry Fiche = Module.PluginEntries.OfType<ObnoTor.VFormPluginEntry>().Single(e => e.CallEntry == typeof(Clients.ListeClients));
                Clients.ListeClients Liste = (Clients.ListeClients)Fiche.CreatePluginObject();
                Liste.RunPlug(Fiche, null);
                Browse.Browse Membres = ClientsTests.Champ<Browse.Browse>(Liste, "browse1");
                ObnoTor.FormFlottante.ConteneurTabForm Onglets = ClientsTests.Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
                Clients.ListeComptesAchats Comptes = Onglets.TabForms.OfType<Clients.ListeComptesAchats>().Single();
                Onglets.SelectedTab = Comptes.TabPageInsert;
                Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Membres.Items.Count).Any(i => Convert.ToString(Membres.GetChampDeReference(i)) == "14745601")), "listed");
                Membres.Selected = -1;
                Membres.Selected = Enumerable.Range(0, Membres.Items.Count).First(i => Convert.ToString(Membres.GetChampDeReference(i)) == "14745601");
                Browse.Browse LignesComptes = ClientsTests.Champ<Browse.Browse>(Comptes, "browseComptes");
                Assert.True(FenetresDeTest.Pump(() => LignesComptes.Items.Count == 1), "account");
                // Every cell as the list paints it: the payment's type, label and flag, all null, give an empty text
                List<string> Textes = new List<string>();
                SansErreur(() => Textes.AddRange(LignesComptes.Columns.Cast<Listes.BColumnHeader>().Select(c => LignesComptes.Items[0].data[c.Index].formatText(c))));
                Listes.BColumnHeader Paiement = LignesComptes.Columns.Cast<Listes.BColumnHeader>().Single(c => c.procStyle != null && c.procStyle.Method.Name == "PReglement");
                Assert.Equal("", Textes[Paiement.Index]);
                Liste.Close();
            });
        }

        /// <summary>Clients › Edition des factures (Edition) filtered on the sales' « Date de vente » from Du to Au</summary>
        internal static void DatesDeVente(Form Edition, DateTime Du, DateTime Au)
        {
            ListBox Categories = Tous(Edition).OfType<ListBox>().Single(l => !(l is CheckedListBox));
            Categories.SelectedItem = Categories.Items.Cast<object>().Single(c => c.ToString() == "Date de vente");
            Tous(Edition).OfType<ComboBox>().Single().SelectedItem = "Intervalle personnalisé";
            DateTimePicker[] Jours = Tous(Edition).OfType<DateTimePicker>().ToArray();
            Jours[0].Value = Du;
            Jours[1].Value = Au;
        }

        [Fact]
        public void EditionEntriesPrintTheirEditionForTheDemoCustomers()
        {
            Connecte(() =>
            {
                // The editions' settings declared, as the program's start does for every plug-in
                new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
                foreach (Type Fenetre in new[] { typeof(Clients.EditionFactures), typeof(Clients.EditionBalanceClients) })
                {
                    Form Edition = Ouvre(new Clients.PlugInfos(), Fenetre);
                    Assert.NotNull(Edition.Controls.Find("vButtonImprimer", true).SingleOrDefault());
                    // The invoices of the demo till day alone
                    if (Fenetre == typeof(Clients.EditionFactures)) DatesDeVente(Edition, new DateTime(2026, 12, 1), new DateTime(2026, 12, 1));
                    // The edition its Imprimer hands to the preview, with the window's options, built and rendered by its own
                    // renderer (Mono's preview needs a printer, the machine has none)
                    string Texte = null;
                    SansErreur(() =>
                    {
                        VReport.VReport Rapport = (VReport.VReport)Fenetre.GetMethod("Edition", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Edition, null);
                        TemplateObjet.ProgressTraitment Traitment = new TemplateObjet.ProgressTraitment();
                        Rapport.OnCreateTraitment(Traitment);
                        string Pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
                        new VReport.Renderer.PDF((VReport.Formaters.IPrintableFormater)Rapport.Build(SGBDM.ListeConnexions, Traitment, LoadResources.LoadPack.CurrentCulture)).Render(Traitment, Parametre.CurrentUser.Params, Pdf);
                        ProcessStartInfo Info = new ProcessStartInfo("pdftotext", "-layout \"" + Pdf + "\" -");
                        Info.UseShellExecute = false;
                        Info.RedirectStandardOutput = true;
                        using (Process P = Process.Start(Info)) { Texte = P.StandardOutput.ReadToEnd(); P.WaitForExit(); }
                        File.Delete(Pdf);
                    }, Fenetre.Name);
                    // The invoices of the two sales of that day; the balance of the demo customers (Jean Dupont's 100,00 less 40,00)
                    if (Fenetre == typeof(Clients.EditionFactures)) Assert.Equal(new[] { "011226-001-01-1-000001", "011226-001-01-1-000002" },
                        System.Text.RegularExpressions.Regex.Matches(Texte, @"Facture n° (\S+)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToArray());
                    else Assert.Matches(@"DUPONT Jean\s+60[,.]00", Texte);
                    Edition.Close();
                }
            });
        }
            [Fact]
        public void EntriesReadingColumnsTheCodeTakesAsNeverNullOpenOnTheDemoData()
        {
            Connecte(() => SansErreur(() =>
            {
                // Système › Schéma de la réplication: the replicators' marks and last synchro
                Ouvre(new Rensaren.MasterPlugin(), typeof(Rensaren.Configuration.VisualRepConf)).Close();
                // Stock › Stock d'alerte › Réapprovisionnement: stores the profile has not ranked yet, listed once its stores
                // and suppliers are read (the suppliers' reading waited for the one connection it held)
                Form Reappro = Ouvre(new StockIdeal.PluginInfos(), typeof(StockIdeal.StockAlerte.SaisieReappro));
                Assert.True(Lue(Reappro), "read");
                Listes.ListeAvecBouton Emetteurs = Trouve<Listes.ListeAvecBouton>(Reappro, "listeAvecBoutonPrioMagsE");
                Assert.Equal(2, Emetteurs.Items.Count);
                // The options and « Enregistrer » whole in sight, neither over the other; the priorities forced, the depot ranked first
                // as an emitter, orders ticked, saved by « Enregistrer »
                Button Enregistrer = Reappro.Controls.OfType<Button>().Single();
                Assert.True(FenetresDeTest.EnVueEntier(Trouve<StockIdeal.Reappro>(Reappro)) && FenetresDeTest.EnVueEntier(Enregistrer), "in sight: " + Reappro.Bounds);
                Assert.Empty(FenetresDeTest.Chevauchements(Reappro));
                try
                {
                    // (the arrow's and the box's clicks, as they call them: the arrow takes no focus)
                    Action<string> Clic = Nom => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Trouve<Control>(Reappro, Nom), new object[] { EventArgs.Empty });
                    Trouve<RadioButton>(Reappro, "vRadioButtonForcePrioMag").PerformClick();
                    Emetteurs.Selected = 1;
                    Clic("vButtonPrioMagE_Up");
                    Clic("vCheckBoxCommandes");
                    Enregistrer.PerformClick();
                    Func<string> Priorites = () => Convert.ToString(BaseLocale.Lire(SGBDM.ListeConnexions, "SELECT string_agg(no_magasin || ':' || prioemetteur, ',' ORDER BY prioemetteur, no_magasin) FROM priomagasin WHERE no_profil = @p", "@p", 45 * 16384L + 7));
                    Assert.True(FenetresDeTest.Pump(() => Priorites() == "83574784:1,16384:2"), "saved");
                    // The demo store ranked first again and saved a second time: one row a store, which the window reopened shows
                    Assert.True(FenetresDeTest.Pump(() => Lue(Reappro)), "read");
                    Emetteurs.Selected = 1;
                    Clic("vButtonPrioMagE_Up");
                    Enregistrer.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Priorites() == "16384:1,83574784:2"), Priorites());
                    Reappro.Close();
                    Reappro = Ouvre(new StockIdeal.PluginInfos(), typeof(StockIdeal.StockAlerte.SaisieReappro));
                    Assert.Equal("16384", Trouve<StockIdeal.BrowseMag>(Reappro, "listeAvecBoutonPrioMagsE").GetChampDeReference(0).No_Magasin);
                }
                finally { BaseLocale.Executer(SGBDM.ListeConnexions, "DELETE FROM priomagasin WHERE no_profil = @p", "@p", 45 * 16384L + 7); }
                Reappro.Close();
                // Base de travail › Marques › Modifier: a demo brand and its country
                Form Marques = Ouvre(new BaseSetup.PlugInfos(), typeof(BaseSetup.ParamMarques));
                BaseSetup.ParamMarquesModif Fiche = Modifie<BaseSetup.ParamMarquesModif>(Marques, 8192001);
                Assert.Equal(16384L, Convert.ToInt64(Trouve<AvTextBox.AvRechFile>(Fiche, "avRechFilePays").ChoixNo));
                Fiche.FindForm().Close();
                Marques.Close();
            }));
        }

        [Fact]
        public void SalesGeolocationCountsTheDemoSalesPerTownOfTheirPostcode()
        {
            Connecte(() => SansErreur(() =>
            {
                // Analyses › Géolocalisation des ventes: the map page it writes once Google Maps answers is there (here Maps is
                // out of reach or the browser has no engine: no map)
                Form Geo = Ouvre(new GestionVteBis.PluginParametrage(), typeof(GestionVteBis.GeoVentes.GeoVentes));
                Assert.NotNull(typeof(GestionVteBis.GeoVentes.GeoVentes).Assembly.GetManifestResourceStream("GestionVteBis.Resources.GeoVentes.html"));
                GraphStat.Statistique Graphique = Trouve<GraphStat.Statistique>(Geo, "statistiques");
                // opened grouped « Aucun regroupement », by town: the demo sale's two lines, in Paris and in Lyon (closed during
                // a reading, the window cancels it)
                Assert.Equal("Aucun regroupement", Trouve<ComboBox>(Geo, "vComboBoxRegroup").Text);
                Assert.True(FenetresDeTest.Pump(() => Graphique.Stat.Series.Count == 1 && Graphique.Stat.Series[0].Count == 2), "sales per town");
                Assert.Equal(new[] { "Lyon 1", "Paris 1" }, Graphique.Stat.Series[0].Select(d => d.Legende + " " + d.Valeur).OrderBy(t => t));
                // its Graphique tab: the chart's list, a column a town
                Trouve<TabControl>(Geo, "vTabControl1").SelectedIndex = 1;
                Listes.BListView Liste = Tous(Graphique).OfType<Listes.BListView>().Single();
                Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count == 1), "list");
                Assert.Equal(new[] { "Lyon", "Paris" }, Liste.Columns.Cast<Listes.BColumnHeader>().Skip(2).Select(c => c.Text).OrderBy(t => t));
                Geo.Close();
            }));
        }

        [Fact]
        public void EntriesWhoseSqlPostgreSqlRefusedReadTheirLists()
        {
            Connecte(() => SansErreur(() =>
            {
                // Ventes › Soldes: the plans and their stores (array_accum, an aggregate), read again on this thread
                Form Soldes = Ouvre(new GestionVte.PluginParametrage(), typeof(GestionVte.Solde.ListeSolde));
                Browse.Browse Plans = Trouve<Browse.Browse>(Soldes, "browse");
                // (once its own reading, on its thread, is over: both run the list's one reading)
                Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Plans)), "plans");
                Plans.GeneListeNonThread();
                Soldes.Close();
                // Stock › Stock d'alerte › Saisie manuelle: the demo model without size grid
                Form Saisie = Ouvre(new StockIdeal.PluginInfos(), typeof(StockIdeal.StockAlerte.SaisieManuelle));
                SelectionUniversel.AvListeRecherCriteres Modeles = Trouve<SelectionUniversel.AvListeRecherCriteres>(Saisie, "avListeRecherCriteres1");
                FenetresDeTest.ModelesListes(Modeles);
                Modeles.SetForceSelection("4915200");
                StockIdeal.BrowseStockIdeal Quantites = Trouve<StockIdeal.BrowseStockIdeal>(Saisie, "browseStockIdeal1");
                DesignProgress.Traitment Lecture = (DesignProgress.Traitment)typeof(StockIdeal.BrowseStockIdeal).GetField("_LoadingStockI", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Quantites);
                FenetresDeTest.Pump(300);
                Assert.True(FenetresDeTest.Pump(() => !Lecture.Executing), "read");
                Saisie.Close();
                // Référencier et importation › Paramétrage des référenciers › Modifier: the demo referencer
                Form Referenciers = Ouvre(new Referencier.PluginParametrage(), typeof(Referencier.Parametrages.ListeReferencier));
                Referencier.Parametrages.ParamReferencier Fiche = Modifie<Referencier.Parametrages.ParamReferencier>(Referenciers, 8192001);
                Assert.Equal("Référencier Tissages du Nord", Trouve<Control>(Fiche, "vLibelle").Text);
                // (closed without the question its options' display raises)
                ((ObnoTor.VForm)Fiche.FindForm()).ForceClose = true;
                Fiche.FindForm().Close();
                Referenciers.Close();
            }));
        }
    }
}
