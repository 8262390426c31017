using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IOLicence;
using Listes;
using mellaNia.Common;
using mellaNia.TacheCron;
using PlugIns;
using RepGestionBase.Utilitaire.TacheCron;
using Referencier.Importateur;
using Referencier.Parametrages;
using Referencier.TableRef;
using Referencier.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>The import and EDI export tasks of 057 (« Importations », « Exportation EDI ») with their options controls of 067, and the windows of 067's menu
    /// « Base de travail › Référencier et importation », behind the licence check.</summary>
    [Collection("Fenêtres")]
    public class ReferencierTests
    {
        [Fact]
        public void ImportTaskOptionsListTheImportKindsAndRefuseSalesWithoutSeller()
        {
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport))
            {
                BehindLicence.Login(Service, "gestion", "demo");
                Filters.FilterComponent.ReconstructBuildinCategories();

                CronArgsImportation Saved = new CronArgsImportation();
                Saved.No_Param_Referencier = "8192001";
                Saved.TypeImportations = TImp.Modele | TImp.Vente;
                // the profile's files give neither the season nor the stores of the models: defaults
                Saved.No_Saison = "8192001";
                Saved.ListMagasin.Add("16384");
                Saved.TypeFileImport.Add(new CronArgsImportation.ImportFile { TImp = TImp.Modele, TypeFile = "pricat*.csv" });
                string Refus = null, Xml = null;
                FenetresDeTest.Run(() =>
                {
                    using (Control Options = OuvreOptions(typeof(TacheCronImportation), Saved.ToXml()))
                    {
                        ICronConfControl Conf = (ICronConfControl)Options;
                        AvTextBox.AvRechFile Referencier = (AvTextBox.AvRechFile)Options.Controls.Find("avReferencier", true).Single();
                        AvTextBox.AvRechFile Saison = (AvTextBox.AvRechFile)Options.Controls.Find("avSaison", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => Referencier.Text != "" && Saison.Text != ""));
                        Assert.Equal("Référencier tissages du nord", Referencier.Text);

                        // One row per import kind 057 describes, checked as saved, with its file pattern
                        BListView Types = (BListView)Options.Controls.Find("bType", true).Single();
                        string[] Coches = Types.Items.Cast<BListViewItem>().Where(i => i.data[0].Check == CheckState.Checked).Select(i => (string)i.data[0].donnee).ToArray();
                        Assert.Equal(new[] { "Modèles", "Ventes" }, Coches);
                        Assert.Equal(20, Types.Items.Count);
                        Assert.Equal("pricat*.csv", Types.Items.Cast<BListViewItem>().Single(i => (string)i.data[0].donnee == "Modèles").data[1].donnee);

                        // The sales import needs a seller and a sub-family: refused without them
                        Refus = Conf.SaveToString();
                        foreach (BListViewItem Ligne in Types.Items)
                            if ((string)Ligne.data[0].donnee == "Ventes")
                                Ligne.data[0].Check = CheckState.Unchecked;
                        Xml = Conf.SaveToString();
                    }
                });

                Assert.Equal("", Refus);
                CronArgsImportation Result = CronArgsImportation.LoadFromXML(Xml);
                Assert.Equal(TImp.Modele, Result.TypeImportations);
                Assert.Equal("8192001", Result.No_Param_Referencier);
                Assert.Equal("8192001", Result.No_Saison);
                Assert.Equal(new[] { "16384" }, Result.ListMagasin);
                Assert.Equal("pricat*.csv", Result.TypeFileImport.Single(f => f.TImp == TImp.Modele).TypeFile);
            }
        }

        [Fact]
        public void EdiExportTaskSettingsSaveTheStoreCodesEnteredInTheGrid()
        {
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport))
            {
                BehindLicence.Login(Service, "gestion", "demo");
                Filters.FilterComponent.ReconstructBuildinCategories();

                CronArgsExportEDI Saved = new CronArgsExportEDI();
                Saved.No_Fournisseur = "8192001";
                Saved.TypeExportEdit = mellaNia.ExportationEDI.TypeExportEdit.Invrpt_35;
                Saved.URL.Protocol = "file";
                Saved.URL.Path = Path.GetTempPath();
                Saved.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = "8192001", IdentificationDuFournisseur = "FOUR01" });
                string Refus = null, Xml = null, Relu = null;
                FenetresDeTest.Run(() =>
                {
                    using (Control Options = OuvreOptions(typeof(TacheCronExportEDI), Saved.ToXml()))
                    {
                        ICronConfControl Conf = (ICronConfControl)Options;
                        AvTextBox.AvRechFile Fournisseur = (AvTextBox.AvRechFile)Options.Controls.Find("avFournisseur", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => Fournisseur.Text != ""));
                        BListView Marques = (BListView)Options.Controls.Find("bMarque", true).Single();
                        Assert.Equal("Lin du Nord", Marques.Items[0].data[0].donnee);
                        Assert.Equal(CheckState.Checked, Marques.Items[0].data[0].Check);

                        // No store has correspondences yet: refused
                        Refus = Conf.SaveToString();

                        // The demo store ticked and its codes typed in the grid
                        BListView Magasins = (BListView)Options.Controls.Find("bMagasin", true).Single();
                        int Ligne = Enumerable.Range(0, Magasins.Items.Count).Single(l => ((RefMagasins)Magasins.Items[l].data[6].donnee).Magasin.No_Magasin == "16384");
                        Magasins.Items[Ligne].data[0].Check = CheckState.Checked;
                        typeof(BListView).GetMethod("bPanel_EvCheckBoxChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Magasins, new object[] { Magasins, new EventArgsCheckBox(Magasins.Items[Ligne], Magasins.Columns[0]) });
                        foreach (var Saisie in new[] { new { Colonne = 1, Code = "3012345000010" }, new { Colonne = 2, Code = "API-7" } })
                        {
                            Magasins.EditCase(Ligne, Saisie.Colonne);
                            Assert.True(Magasins.CaseEditActivate);
                            Magasins.ControlSaisies[0].Donnee = Saisie.Code;
                            typeof(BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Magasins, new object[] { EventArgsEdit.SensValidation.Aucun });
                        }
                        Xml = Conf.SaveToString();

                        // Read back: the row shows the saved codes
                        Conf.LoadFromString(Xml);
                        Relu = ((RefMagasins)Magasins.Items[Ligne].data[6].donnee).Magasin.CodeInterne_API + " " + (string)Magasins.Items[Ligne].data[1].donnee + " " + Magasins.Items[Ligne].data[0].Check;
                    }
                });

                Assert.Equal("", Refus);
                CronArgsExportEDI Result = CronArgsExportEDI.LoadFromXML(Xml);
                CronArgsExportEDI.DonneParMagasin Magasin = Result.Magasins.Single();
                Assert.Equal("16384", Magasin.No_Magasin);
                Assert.True(Magasin.Actif);
                Assert.Equal("3012345000010", Magasin.IdentificationDuMagasin);
                Assert.Equal("API-7", Magasin.CodeInterne_API);
                Assert.Equal("FOUR01", Result.Marques.Single().IdentificationDuFournisseur);
                Assert.Equal("8192001", Result.No_Fournisseur);
                Assert.Equal("file", Result.URL.Protocol);
                Assert.Equal("API-7 3012345000010 Checked", Relu);
            }
        }

        [Fact]
        public void EdiExportTaskListsTheBrandsOfTheSupplierChosenAndSavesThoseTicked()
        {
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport))
            {
                BehindLicence.Login(Service, "gestion", "demo");
                Filters.FilterComponent.ReconstructBuildinCategories();

                // A new task, the demo store's codes entered, no supplier chosen yet
                CronArgsExportEDI Neuve = new CronArgsExportEDI();
                Neuve.URL.Protocol = "file";
                Neuve.URL.Path = Path.GetTempPath();
                Neuve.Magasins.Add(new CronArgsExportEDI.DonneParMagasin { Actif = true, No_Magasin = "16384", IdentificationDuMagasin = "3012345000010", CodeInterne_API = "API-7" });
                string Xml = null, Avant = null;
                FenetresDeTest.Run(() =>
                {
                    using (Control Options = OuvreOptions(typeof(TacheCronExportEDI), Neuve.ToXml()))
                    {
                        BListView Marques = (BListView)Options.Controls.Find("bMarque", true).Single();
                        Avant = Marques.Items.Count.ToString();
                        AvTextBox.AvRechFile Fournisseur = (AvTextBox.AvRechFile)Options.Controls.Find("avFournisseur", true).Single();
                        Fournisseur.Choix = "327680";
                        Assert.True(FenetresDeTest.Pump(() => Marques.Items.Count == 1), "brands");
                        Assert.Equal("Demo wear", Marques.Items[0].data[0].formatText(Marques.Columns[0]));
                        Marques.Items[0].data[0].Check = CheckState.Checked;
                        typeof(BListView).GetMethod("bPanel_EvCheckBoxChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Marques, new object[] { Marques, new EventArgsCheckBox(Marques.Items[0], Marques.Columns[0]) });
                        Xml = ((ICronConfControl)Options).SaveToString();
                    }
                });

                Assert.Equal("0", Avant);
                CronArgsExportEDI Result = CronArgsExportEDI.LoadFromXML(Xml);
                Assert.Equal("327680", Result.No_Fournisseur);
                Assert.Equal("327680", Result.Marques.Single(m => m.Actif).No_Marque);
            }
        }

        [Fact]
        public void TheImportProfileRecordShowsItsFieldsColumnsAndOptionsValues()
        {
            DansLeMenu(Service =>
            {
                ListeReferencier Fenetre = Ouvre<ListeReferencier>();
                Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                Liste.GeneListeNonThread();
                Liste.Selected = Enumerable.Range(0, Liste.Items.Count).Single(i => Convert.ToString(Liste.GetChampDeReference(i)) == "13107201");
                Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                ParamReferencier Fiche = null;
                Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamReferencier", true)).OfType<ParamReferencier>().FirstOrDefault()) != null
                    && Champ<Referencier.Objects.BInfoChamp>(Fiche, "bInfoChamp").Items.Count > 0), "record");
                FenetresDeTest.Pump(300);
                ComboBox Types = Champ<ComboBox>(Fiche, "vTypes");
                Types.SelectedIndex = Types.Items.Cast<object>().ToList().FindIndex(t => t.ToString() == "Saisons");
                FenetresDeTest.Pump(300);
                // The demo seasons' profile: the supplier's code in column 1, the program's in column 2, separated by semicolons
                Referencier.Objects.BInfoChamp Champs = Champ<Referencier.Objects.BInfoChamp>(Fiche, "bInfoChamp");
                string[] Colonnes = Champs.Items.Cast<BListViewItem>().Select(l => l.data[0].formatText(Champs.Columns[0]) + "=" + l.data[1].formatText(Champs.Columns[1])).ToArray();
                Assert.Contains(Colonnes, c => c.EndsWith("=1"));
                Assert.Contains(Colonnes, c => c.EndsWith("=2"));
                Referencier.Objects.BInfoParam Options = Champ<Referencier.Objects.BInfoParam>(Fiche, "bInfoParam");
                BListViewItem Separateur = Options.Items.Cast<BListViewItem>().Single(l => ((InfoParam)l.data[2].donnee).OptionImportion == OptionImportion.Separateur);
                Assert.Equal(TemplateObjet.EnumDescription.ReturnDescription(TSeparateur.PointVirgule), Separateur.data[1].formatText(Options.Columns[1]));
                // (another kind shown, its fields and options join the profile's: closed without saving them)
                Fiche.GetWindow().Kill();
                Fenetre.Close();
            });
        }

        [Fact]
        public void ASupplierSeasonMappedFromTheMenuIsSavedAndListed()
        {
            DansLeMenu(Service =>
            {
                SaisieRef Fiche = null;
                try
                {
                    RefSaison Fenetre = Ouvre<RefSaison>();
                    Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                    Liste.EventApresCreation += (s, e) => Fiche = (SaisieRef)e.CtrlModif;
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche != null));
                    Correspondance(Fiche, " E27 ");
                    Fiche.SaveData();
                    // the supplier's code, as the importers look it up (lower case), to the season
                    Assert.True(FenetresDeTest.Pump(() => Lire(Service, "SELECT count(*) FROM ref_saison WHERE code_saison = 'e27' AND no_saison = 8192001 AND no_param_referencier = 8192001") == 1));
                    Liste.GeneListeNonThread();
                    Assert.Contains(Liste.Items.Cast<BListViewItem>(), l => l.data.Any(d => Convert.ToString(d.donnee) == "e27"));
                    Fenetre.Close();
                }
                finally
                {
                    // the record stays open for the next mapping
                    if (Fiche != null && !Fiche.IsDisposed) Fiche.GetWindow().Kill();
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM ref_saison WHERE code_saison = 'e27'");
                }
            });
        }

        [Fact]
        public void AMappingSavedFromItsRecordClosesItWithoutAskingAboutChanges()
        {
            DansLeMenu(Service =>
            {
                SaisieRef Fiche = null;
                string Question = null;
                Timer Reponse = new Timer { Interval = 50 };
                Reponse.Tick += delegate
                {
                    Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (Boite == null) return;
                    Question = Boite.Controls.Cast<Control>().Aggregate(Boite.Text, (t, c) => t + " " + c.Text);
                    Boite.DialogResult = DialogResult.No;
                };
                try
                {
                    RefSaison Fenetre = Ouvre<RefSaison>();
                    Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                    Liste.EventApresCreation += (s, e) => Fiche = Fiche ?? (SaisieRef)e.CtrlModif;
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche != null));
                    Correspondance(Fiche, "E28");
                    Reponse.Start();
                    Fiche.SaveData();
                    // saved, then closed by the save, with nothing left to ask about
                    Assert.True(FenetresDeTest.Pump(() => Fiche.IsDisposed || Question != null), "closed");
                    Assert.Null(Question);
                    Fenetre.Close();
                }
                finally
                {
                    Reponse.Stop();
                    if (Fiche != null && !Fiche.IsDisposed) Fiche.GetWindow().Kill();
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM ref_saison WHERE code_saison = 'e28'");
                }
            });
        }

        [Fact]
        public void ASubFamilyIsChosenForItsMappingInTheSubFamiliesWindowItsQuestionMarkOpens()
        {
            DansLeMenu(Service =>
            {
                SaisieRef Fiche = null;
                try
                {
                    RefRFS Fenetre = Ouvre<RefRFS>();
                    Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                    Liste.EventApresCreation += (s, e) => Fiche = (SaisieRef)e.CtrlModif;
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche != null));
                    // « ? »: the sub-families' tree, « VHC Chemises » chosen, « Sélectionner »
                    AvTextBox.AvRechFile SousFamille = Champ<AvTextBox.AvRechFile>(Fiche, "avRecherche");
                    FenetresDeTest.Clic(Champ<Button>(SousFamille, "vBRecherche"));
                    BaseSetup.ParamRFS Choix = null;
                    Browse.Browse Arbre = null;
                    Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<BaseSetup.ParamRFS>().FirstOrDefault()) != null
                        && (Arbre = Champ<Browse.Browse>(Choix, "browse")).Items.Count > 0 && !FenetresDeTest.Lit(Arbre)));
                    Arbre.Selected = Enumerable.Range(0, Arbre.Items.Count).Single(i => Convert.ToString(Arbre.Items[i].data[0].donnee) == "VHC Chemises");
                    Champ<Button>(Choix, "vButtonSelect").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Choix.IsDisposed && SousFamille.Choix == "16384" && SousFamille.Text != ""));
                    Fenetre.Close();
                }
                finally
                {
                    if (Fiche != null && !Fiche.IsDisposed) Fiche.GetWindow().Kill();
                }
            });
        }

        [Fact]
        public void TheDemoProfileOpenedFromTheListClosedUnchangedAsksNothing()
        {
            DansLeMenu(Service =>
            {
                ListeReferencier Fenetre = Ouvre<ListeReferencier>();
                Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                Liste.GeneListeNonThread();
                Liste.Selected = Enumerable.Range(0, Liste.Items.Count).Single(i => Convert.ToString(Liste.GetChampDeReference(i)) == "8192001");
                Champ<Button>(Fenetre, "vButtonModify").PerformClick();
                ParamReferencier Fiche = null;
                Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamReferencier", true)).OfType<ParamReferencier>().FirstOrDefault()) != null
                    && Champ<AvTextBox.AvRechFile>(Fiche, "avFournisseur").Text != ""), "record");
                FenetresDeTest.Pump(300);
                Assert.False(FermetureTests.FermeEnDemandant(Fiche.FindForm()));
                Fenetre.Close();
            });
        }

        [Fact]
        public void AnImportProfileCreatedFromTheMenuKeepsItsSupplierAndFieldPositions()
        {
            string Xml = null;
            DansLeMenu(Service =>
            {
                ParamReferencier Fiche = null;
                try
                {
                    ListeReferencier Fenetre = Ouvre<ListeReferencier>();
                    Browse.Browse Liste = Champ<Browse.Browse>(Fenetre, "browse");
                    Liste.EventApresCreation += (s, e) => Fiche = (ParamReferencier)e.CtrlModif;
                    Champ<Button>(Fenetre, "vButtonCreate").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fiche != null));
                    Champ<TextBox>(Fiche, "vLibelle").Text = "Référencier essai";
                    AvTextBox.AvRechFile Fournisseur = Champ<AvTextBox.AvRechFile>(Fiche, "avFournisseur");
                    Fournisseur.Choix = "8192001";
                    Assert.True(FenetresDeTest.Pump(() => Fournisseur.Text != ""));
                    // the models' fields are those shown first; the model code read in column 3
                    Referencier.Objects.BInfoChamp Champs = Champ<Referencier.Objects.BInfoChamp>(Fiche, "bInfoChamp");
                    Assert.Contains(Champs.Liste, c => c.TypeChamp == ChampDImportation.LibModele);
                    Champs.Liste.Single(c => c.TypeChamp == ChampDImportation.Code_modele).Colonne = 3;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Lire(Service, "SELECT count(*) FROM param_referencier WHERE libelle = 'Référencier essai' AND no_fournisseur = 8192001") == 1));
                    Xml = (string)BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT donneexml FROM param_referencier WHERE libelle = 'Référencier essai'");
                    Fenetre.Close();
                }
                finally
                {
                    if (Fiche != null && !Fiche.IsDisposed) Fiche.GetWindow().Kill();
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM param_referencier WHERE libelle = 'Référencier essai'");
                }
            });
            Assert.Equal(3, OptionImp.LoadFromXML(Xml)[TImp.Modele][ChampDImportation.Code_modele].Colonne);
        }

        [Fact]
        public void TheImportWindowRunsTheSeasonProfileOnAFileAndMapsItsCodes()
        {
            string Fichier = Path.Combine(Path.GetTempPath(), "saisons-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(Fichier, "S27;hiver 2027\r\n");
            DansLeMenu(Service =>
            {
                try
                {
                    InterfaceImportation Fenetre = Ouvre<InterfaceImportation>();
                    AvTextBox.AvRechFile Referencier = Champ<AvTextBox.AvRechFile>(Fenetre, "avReferencier");
                    Referencier.Choix = "13107201";
                    Assert.True(FenetresDeTest.Pump(() => Referencier.Text != ""));
                    ComboBox Types = Champ<ComboBox>(Fenetre, "vTypes");
                    Types.SelectedIndex = Types.Items.IndexOf("Saisons");
                    Champ<TextBox>(Fenetre, "vFichier").Text = Fichier;
                    Button Importer = Champ<Button>(Fenetre, "vImporter");
                    Importer.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Importer.Enabled && Fenetre.Journal != "", 30000));
                    Assert.True(Fenetre.Journal.Contains("Traitement terminé"), Fenetre.Journal);
                    // the season is created under its label and the supplier's code mapped to it for the profile
                    Assert.Equal(1L, Lire(Service, "SELECT count(*) FROM ref_saison r JOIN saison s ON (s.no_saison = r.no_saison) WHERE r.no_param_referencier = 13107201 AND r.code_saison = 's27' AND s.libelle = 'hiver 2027'"));
                    Fenetre.Close();
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM ref_saison WHERE no_param_referencier = 13107201");
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM saison WHERE libelle = 'hiver 2027'");
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM filecontrol WHERE type = 16384");
                    File.Delete(Fichier);
                }
            });
        }

        [Fact]
        public void ImportationsTaskImportsTheModelsOfAFileAndReportsItsJournal()
        {
            const long No = 6969 * 16384L;
            string Dossier = Path.Combine(Path.GetTempPath(), "importations-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            // Two models in three sizes, of the demo sub-family 111 and the supplier's brand « DW », and a line of a sub-family
            // the base does not know
            File.WriteAllText(Path.Combine(Dossier, "modeles.csv"), "IMP1;chemise lin;111;S;49.90;20;DW;2006900000018\r\nIMP1;chemise lin;111;M;49.90;20;DW;2006900000025\r\n" +
                "IMP2;pantalon toile;111;L;59.90;25;DW;2006900000032\r\nIMP3;veste laine;999;S;89.90;40;DW;2006900000049\r\n");
            // The models' profile: its fields and separator, the sub-family by its code in the base; the brand's code mapped
            OptionImp Profil = new OptionImp();
            ChampDImportation[] Champs = { ChampDImportation.Code_modele, ChampDImportation.LibModele, ChampDImportation.Groupe3, ChampDImportation.Taille,
                ChampDImportation.PV, ChampDImportation.PA, ChampDImportation.Marque, ChampDImportation.Gencod };
            for (int i = 0; i < Champs.Length; i++)
                Profil[TImp.Modele][Champs[i]].Colonne = i + 1;
            Profil[TImp.Modele][OptionImportion.Separateur].Donnee = TSeparateur.PointVirgule;
            Profil[TImp.Modele][OptionImportion.RFSRensaren].Donnee = TBool.True;
            DansLeService(Service =>
            {
                BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO param_referencier (no_param_referencier, no_fournisseur, libelle, donneexml) VALUES (@n, 327680, 'modèles', @x); " +
                    "INSERT INTO ref_marque (no_ref_marque, no_marque, no_param_referencier, code_marque) VALUES (@n, 327680, @n, 'dw')", "@n", No, "@x", Profil.ToXml());
                try
                {
                    CronArgsImportation Args = new CronArgsImportation();
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                    Args.NameFiles = "*.csv";
                    Args.TypeImportations = TImp.Modele;
                    Args.TypeFileImport.Add(new CronArgsImportation.ImportFile { TImp = TImp.Modele, TypeFile = "*.csv" });
                    Args.No_Param_Referencier = No.ToString();
                    Args.No_Saison = "327680";
                    Args.ListMagasin.Add("16384");
                    string Journal;
                    string Rapport = Lance(Service, "ralrifen-Referencier", typeof(TacheCronImportation), Args.ToXml(), out Journal);

                    Assert.False(Rapport.Contains("Exception"), Rapport);
                    // The journal: the unknown sub-family reported, the others imported
                    Assert.Contains("Le code sous-famille (999) n'est pas défini", Journal);
                    Assert.Contains("Traitement terminé", Journal);
                    Assert.Equal(2L, Lire(Service, "SELECT count(*) FROM modele WHERE code_modele IN ('imp1', 'imp2') AND no_marque = 327680 AND no_sous_famille = 327680"));
                    Assert.Equal(0L, Lire(Service, "SELECT count(*) FROM modele WHERE code_modele = 'imp3'"));
                    Assert.Equal(2L, Lire(Service, "SELECT count(*) FROM critmod c JOIN modele m ON (m.no_modele = c.no_modele) WHERE m.code_modele IN ('imp1', 'imp2')"));
                    // Their three sizes at the store, at the file's prices, with their codes
                    Assert.Equal(3L, Lire(Service, "SELECT count(*) FROM article a JOIN critmod c ON (c.no_critmod = a.no_critmod) JOIN modele m ON (m.no_modele = c.no_modele) " +
                        "WHERE m.code_modele IN ('imp1', 'imp2') AND a.no_magasin = 16384 AND a.pva IN (49.90, 59.90)"));
                    Assert.Equal(3L, Lire(Service, "SELECT count(*) FROM code WHERE code IN ('2006900000018', '2006900000025', '2006900000032')"));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM critcode WHERE no_critmod IN (SELECT c.no_critmod FROM critmod c JOIN modele m ON (m.no_modele = c.no_modele) WHERE m.code_modele IN ('imp1', 'imp2')); " +
                        "DELETE FROM code WHERE code IN ('2006900000018', '2006900000025', '2006900000032'); " +
                        "DELETE FROM article WHERE no_critmod IN (SELECT c.no_critmod FROM critmod c JOIN modele m ON (m.no_modele = c.no_modele) WHERE m.code_modele IN ('imp1', 'imp2')); " +
                        "DELETE FROM critmod WHERE no_modele IN (SELECT no_modele FROM modele WHERE code_modele IN ('imp1', 'imp2')); DELETE FROM modele WHERE code_modele IN ('imp1', 'imp2'); " +
                        "DELETE FROM ref_marque WHERE no_ref_marque = @n; DELETE FROM ref_sous_famille WHERE no_param_referencier = @n; DELETE FROM param_referencier WHERE no_param_referencier = @n", "@n", No);
                    Directory.Delete(Dossier, true);
                }
            });
        }

        /// <summary>The critmods the photo import reaches: pull01 marine, the two models CH100 (bleu, blanc)</summary>
        const string CritmodsPhotos = "4915200, 327680, 278528";

        /// <summary>
        /// « Importation de photos » from a folder of pull01-1.jpg, pull01-2.png and CH100-1.jpg (name pattern
        /// « &lt;modele&gt;-* », replacing not asked), run on the service; gives the report and its journal (Journal).
        /// With Remplace, the photos drawn in another colour and replacing asked.
        /// </summary>
        static string ImportePhotos(BehindLicence.Service Service, out string Journal, bool Remplace = false)
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "photos-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            try
            {
                foreach (var Fichier in new[] { new { Nom = "pull01-1.jpg", Format = System.Drawing.Imaging.ImageFormat.Jpeg, Largeur = 60 },
                    new { Nom = "pull01-2.png", Format = System.Drawing.Imaging.ImageFormat.Png, Largeur = 70 }, new { Nom = "CH100-1.jpg", Format = System.Drawing.Imaging.ImageFormat.Jpeg, Largeur = 80 } })
                    using (System.Drawing.Bitmap Image = new System.Drawing.Bitmap(Fichier.Largeur, 40))
                    {
                        using (System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(Image)) G.Clear(Remplace ? System.Drawing.Color.IndianRed : System.Drawing.Color.SteelBlue);
                        Image.Save(Path.Combine(Dossier, Fichier.Nom), Fichier.Format);
                    }
                CronArgsPhotoParDossier Args = new CronArgsPhotoParDossier();
                Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                Args.FormeNom = "<modele>-*";
                Args.Modifier = Remplace;
                return Lance(Service, "ralrifen-Referencier", typeof(TacheCronPhotoParDossier), Args.ToXml(), out Journal);
            }
            finally { Directory.Delete(Dossier, true); }
        }

        /// <summary>The demo criteria given back their photo sequences as 3_demo.sql has them, the imported photos (those replaced too) removed</summary>
        static void RendLesPhotos(BehindLicence.Service Service)
        {
            BaseLocale.Executer(Service.Daemon.SqlPool, "CREATE TEMP TABLE importees AS SELECT no_sequencephoto FROM critmod WHERE no_critmod IN (" + CritmodsPhotos + ") AND no_sequencephoto <> 278528 " +
                "UNION SELECT no_sequencephoto FROM sequencephoto WHERE quarantaine <> 0 AND no_sequencephoto <> 278528 AND no_sequencephoto NOT IN (SELECT no_sequencephoto FROM critmod WHERE no_sequencephoto IS NOT NULL); " +
                "UPDATE critmod SET no_sequencephoto = NULL WHERE no_critmod IN (4915200, 327680); UPDATE critmod SET no_sequencephoto = 278528 WHERE no_critmod = 278528; " +
                "UPDATE sequencephoto SET quarantaine = 0 WHERE no_sequencephoto = 278528; " +
                "CREATE TEMP TABLE photos AS SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto IN (SELECT no_sequencephoto FROM importees); " +
                "DELETE FROM listesequencephoto WHERE no_sequencephoto IN (SELECT no_sequencephoto FROM importees); DELETE FROM photo WHERE no_photo IN (SELECT no_photo FROM photos); " +
                "DELETE FROM sequencephoto WHERE no_sequencephoto IN (SELECT no_sequencephoto FROM importees); DROP TABLE photos; DROP TABLE importees");
        }

        [Fact]
        public void PhotoImportTaskPutsEachFileOnTheModelItsNameGives()
        {
            DansLeService(Service =>
            {
                try
                {
                    string Journal;
                    string Rapport = ImportePhotos(Service, out Journal);

                    Assert.False(Rapport.Contains("Exception"), Rapport);
                    Assert.DoesNotContain("Aucun modèle trouvé", Journal);
                    // pull01, without photo, gets its two in the order of their names; each CH100 its one
                    Assert.Equal("1, 2", BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(ls.index::text, ', ' ORDER BY ls.index) FROM critmod c " +
                        "JOIN listesequencephoto ls ON (ls.no_sequencephoto = c.no_sequencephoto) WHERE c.no_critmod = 4915200"));
                    Assert.Equal(1L, Lire(Service, "SELECT count(*) FROM critmod c JOIN listesequencephoto ls ON (ls.no_sequencephoto = c.no_sequencephoto) WHERE c.no_critmod = 327680 AND ls.index = 1"));
                    Assert.Equal(1L, Lire(Service, "SELECT count(*) FROM critmod c JOIN listesequencephoto ls ON (ls.no_sequencephoto = c.no_sequencephoto) WHERE c.no_critmod = 278528"));
                    // Each photo stored as the bytes its image was saved to (a JPEG ends on its EOI marker), in its sequence's order
                    foreach (var Photo in new[] { new { Critmod = 4915200, Index = 1, Largeur = 60 }, new { Critmod = 4915200, Index = 2, Largeur = 70 }, new { Critmod = 327680, Index = 1, Largeur = 80 } })
                    {
                        byte[] Octets = Convert.FromBase64String((string)BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT p.data FROM critmod c JOIN listesequencephoto ls ON (ls.no_sequencephoto = c.no_sequencephoto) " +
                            "JOIN photo p ON (p.no_photo = ls.no_photo) WHERE c.no_critmod = @c AND ls.index = @i", "@c", Photo.Critmod, "@i", Photo.Index));
                        using (System.Drawing.Image Image = System.Drawing.Image.FromStream(new MemoryStream(Octets)))
                        {
                            Assert.Equal(Photo.Largeur, Image.Width);
                            if (Image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                                Assert.Equal(new byte[] { 0xFF, 0xD9 }, Octets.Skip(Octets.Length - 2).ToArray());
                        }
                    }
                    // Analyses › Editions photos: each model chosen by the « ? » of its field lists its criterion and the photos imported
                    FenetresDeTest.Run(() => EntreesDeMenuTests.SansErreur(() =>
                    {
                        FenetresDeTest.EntreeDuMenu(new FicheStock.PlugInfos(), "&Analyses|Editions &photos").Launch();
                        FicheStock.FichesPhoto.EditionsPhotoMenu Editions = null;
                        Assert.True(FenetresDeTest.Pump(() => (Editions = Application.OpenForms.OfType<FicheStock.FichesPhoto.EditionsPhotoMenu>().FirstOrDefault()) != null));
                        AvTextBox.AvRechFile Modele = Champ<AvTextBox.AvRechFile>(Editions, "vModele");
                        foreach (var Attendu in new[] { new { No_Modele = "4915200", Critere = "marine", Photos = 2 }, new { No_Modele = "327680", Critere = "bleu", Photos = 1 } })
                        {
                            Modele.onClick_vBRecherche();
                            Form Selection = null;
                            Assert.True(FenetresDeTest.Pump(() => (Selection = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SelectForm")) != null), "SelectForm");
                            Browse.Browse Liste = Champ<Browse.Browse>(Selection, "BSelect");
                            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Liste.Items.Count).Any(i => Convert.ToString(Liste.GetChampDeReference(i)) == Attendu.No_Modele)), "models");
                            Liste.Selected = Enumerable.Range(0, Liste.Items.Count).First(i => Convert.ToString(Liste.GetChampDeReference(i)) == Attendu.No_Modele);
                            Champ<Button>(Selection, "vButtonSelect").PerformClick();
                            Control Blocs = Champ<Control>(Champ<FicheStock.Modele.ListePhoto>(Editions, "listePhoto1"), "vFlowLayoutPanel1");
                            FicheStock.Modele.BlockPhoto Bloc = null;
                            Assert.True(FenetresDeTest.Pump(() => (Bloc = Blocs.Controls.OfType<FicheStock.Modele.BlockPhoto>().SingleOrDefault()) != null && Bloc.Libelle.ToLower().Contains(Attendu.Critere)), Attendu.No_Modele);
                            SqlPhotosCollection.Diaporama Diaporama = Champ<SqlPhotosCollection.Diaporama>(Bloc, "diaporama1");
                            Assert.True(FenetresDeTest.Pump(() => Diaporama.Length == Attendu.Photos), Attendu.No_Modele + " : " + Diaporama.Length);
                        }
                        Editions.Close();
                    }));
                }
                finally { RendLesPhotos(Service); }
            });
        }

        [Fact]
        public void ModelPhotosExportWritesEachImportedPhotoAtTheSizeSet()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "photos-modeles-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            DansLeService(Service =>
            {
                try
                {
                    string Journal;
                    ImportePhotos(Service, out Journal);
                    EditionsSpec.Cron.ExportPhotosModeleCronArgs Args = new EditionsSpec.Cron.ExportPhotosModeleCronArgs();
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                    Args.Width = 40;
                    Args.Height = 20;
                    Args.Strict = true;
                    Args.HTMLColor = "#FFFFFF";
                    Args.Filename = "<Modele>-<Ordre>";
                    string Rapport = Lance(Service, "EditionsSpec", typeof(EditionsSpec.Cron.ExportPhotosModele), Args.ToXml(), out Journal);

                    Assert.False(Rapport.Contains("Exception") || Rapport.Contains("erreurs suivantes"), Rapport);
                    // The JPEGs and the PNG of the import, one file each
                    foreach (string Fichier in new[] { "pull01-1.jpg", "pull01-2.jpg", "ch100-1.jpg" })
                    {
                        Assert.True(File.Exists(Path.Combine(Dossier, Fichier)), Rapport + string.Join(", ", Directory.GetFiles(Dossier)));
                        using (System.Drawing.Image Photo = System.Drawing.Image.FromFile(Path.Combine(Dossier, Fichier)))
                            Assert.Equal(new System.Drawing.Size(40, 20), Photo.Size);
                    }
                }
                finally
                {
                    RendLesPhotos(Service);
                    Directory.Delete(Dossier, true);
                }
            });
        }

        [Fact]
        public void PhotoImportRunFiveTimesLeavesItsPhotosOnceAndTheModelPhotosExportNamesEachByItsColour()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "photos-modeles-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            DansLeService(Service =>
            {
                try
                {
                    string Journal;
                    for (int i = 0; i < 5; i++) ImportePhotos(Service, out Journal);
                    // The folder's four photos in use once: a rerun over the unchanged folder replaces none
                    Assert.Equal(4L, Lire(Service, "SELECT count(*) FROM photo WHERE quarantaine = 0 AND no_photo <> 83574784"));
                    // Under the export's own names, « <Modele>-<Niveau2>-<Ordre> »: each CH100 by its colour
                    EditionsSpec.Cron.ExportPhotosModeleCronArgs Args = new EditionsSpec.Cron.ExportPhotosModeleCronArgs();
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                    Args.HTMLColor = "#FFFFFF";
                    string Rapport = Lance(Service, "EditionsSpec", typeof(EditionsSpec.Cron.ExportPhotosModele), Args.ToXml(), out Journal);
                    Assert.Contains(" 4 photos ont été exportées", Rapport);
                    Assert.Equal(new[] { "ch100-blanc-1.jpg", "ch100-bleu-1.jpg", "pull01--1.jpg", "pull01--2.jpg" }, Directory.GetFiles(Dossier).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                }
                finally
                {
                    RendLesPhotos(Service);
                    Directory.Delete(Dossier, true);
                }
            });
        }

        [Fact]
        public void ASecondPhotoImportOfTheUnchangedFolderLeavesEachModelItsSequence()
        {
            DansLeService(Service =>
            {
                try
                {
                    string Journal;
                    // The criteria's sequences, and the photos quarantined
                    string Etat = "SELECT string_agg(no_sequencephoto::text, ',' ORDER BY no_critmod) || ' / ' || (SELECT count(*) FROM photo WHERE quarantaine <> 0) FROM critmod WHERE no_critmod IN (" + CritmodsPhotos + ")";
                    ImportePhotos(Service, out Journal);
                    object Avant = BaseLocale.Lire(Service.Daemon.SqlPool, Etat);
                    ImportePhotos(Service, out Journal);
                    Assert.Equal(Avant, BaseLocale.Lire(Service.Daemon.SqlPool, Etat));
                }
                finally { RendLesPhotos(Service); }
            });
        }

        [Fact]
        public void AfterASecondPhotoImportTheNextPushSendsTheShopTheCurrentPhotosLiveAndTheReplacedOnesDeleted()
        {
            SydaZoTests.AvecBoutique(Site => { }, (Site, Service, NoSite) =>
            {
                try
                {
                    string Journal;
                    for (int i = 0; i < 2; i++) ImportePhotos(Service, out Journal, i == 1);
                    // The photos and sequences of the criteria, and those the second import replaced (quarantined)
                    Func<string, string> Lignes = Sql => Convert.ToString(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(n::text, ',' ORDER BY n) FROM (" + Sql + ") AS l(n)"));
                    string Sequences = "SELECT no_sequencephoto FROM critmod WHERE no_critmod IN (" + CritmodsPhotos + ")";
                    var Attendus = new[] {
                        new { Nom = "photo", Cle = "no_photo", Vivants = Lignes("SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto IN (" + Sequences + ")"),
                            Supprimes = Lignes("SELECT no_photo FROM photo WHERE quarantaine <> 0") },
                        new { Nom = "sequencephoto", Cle = "no_sequencephoto", Vivants = Lignes(Sequences), Supprimes = Lignes("SELECT no_sequencephoto FROM sequencephoto WHERE quarantaine <> 0") } };
                    Assert.True(Attendus.All(a => a.Vivants != "" && a.Supprimes != ""), "photos replaced");

                    // The shop's last record of each: live for those in use, deleted (trash) for the replaced ones
                    Func<string, string, bool, string> Envoyes = (Nom, Cle, Corbeille) => string.Join(",", Site.Records.Where(r => r.Name == Nom && r[Cle] != null).GroupBy(r => r[Cle].InnerText)
                        .Where(g => (g.Last().GetAttribute("trash") == "1") == Corbeille).Select(g => Convert.ToInt64(g.Key)).OrderBy(n => n));
                    Func<string, string, string, bool, bool> Recus = (Nom, Cle, Numeros, Corbeille) => Numeros.Split(',').All(n => Envoyes(Nom, Cle, Corbeille).Split(',').Contains(n));
                    for (int i = 0; i < 240 && !Attendus.All(a => Recus(a.Nom, a.Cle, a.Vivants, false) && Recus(a.Nom, a.Cle, a.Supprimes, true)); i++)
                        System.Threading.Thread.Sleep(500);
                    foreach (var a in Attendus)
                    {
                        Assert.True(Recus(a.Nom, a.Cle, a.Vivants, false), a.Nom + " in use " + a.Vivants + ", sent live " + Envoyes(a.Nom, a.Cle, false));
                        Assert.True(Recus(a.Nom, a.Cle, a.Supprimes, true), a.Nom + " replaced " + a.Supprimes + ", sent deleted " + Envoyes(a.Nom, a.Cle, true));
                    }
                }
                finally { RendLesPhotos(Service); }
            }, Test => DansLeService(Test, IOLicenceOptions.OptionSiteInternet));
        }

        [Fact]
        public void PhotosExportSendsEachImportedPhotoByFtpAtTheSizeSet()
        {
            // An FTP server of Debian's python3-pyftpdlib on a free port of 127.0.0.1, writing to a folder of the test
            System.Net.Sockets.TcpListener Sonde = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            Sonde.Start();
            int Port = ((System.Net.IPEndPoint)Sonde.LocalEndpoint).Port;
            Sonde.Stop();
            string Depot = Path.Combine(Path.GetTempPath(), "photos-ftp-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Depot);
            System.Diagnostics.ProcessStartInfo Info = new System.Diagnostics.ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d \"" + Depot + "\"");
            Info.UseShellExecute = false;
            Info.RedirectStandardError = true;
            using (System.Diagnostics.Process Ftp = System.Diagnostics.Process.Start(Info))
                DansLeService(Service =>
                {
                    try
                    {
                        Ftp.ErrorDataReceived += delegate { };
                        Ftp.BeginErrorReadLine();
                        for (int i = 0; i < 50; i++)
                        {
                            try { new System.Net.Sockets.TcpClient("127.0.0.1", Port).Close(); break; }
                            catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
                        }
                        string Journal;
                        // Run again over its unchanged folder, as a schedule does
                        for (int i = 0; i < 3; i++) ImportePhotos(Service, out Journal);
                        EditionsSpec.Cron.ExportPhotosCronArgs Args = new EditionsSpec.Cron.ExportPhotosCronArgs();
                        Args.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "pftp", Host = "127.0.0.1", Port = (ushort)Port, Path = "/" };
                        Args.Width = 32;
                        Args.Height = 16;
                        Args.Strict = true;
                        Args.HTMLColor = "#FFFFFF";
                        string Rapport = Lance(Service, "DataExport", typeof(EditionsSpec.Cron.ExportPhotos), Args.ToXml(), out Journal);

                        Assert.False(Rapport.Contains("Exception") || Rapport.Contains("erreurs suivantes"), Rapport);
                        // Each photo in use, imported (once) or the demo's one, as a JPEG of the size set
                        string[] Photos = ((string)BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT string_agg(ls.no_photo::text, ',') FROM critmod c JOIN listesequencephoto ls ON (ls.no_sequencephoto = c.no_sequencephoto) " +
                            "WHERE c.no_critmod IN (" + CritmodsPhotos + ")")).Split(',');
                        Assert.Equal(4, Photos.Length);
                        Assert.Equal(Photos.Length + 1, Directory.GetFiles(Depot).Length);
                        foreach (string No in Photos.Concat(new[] { "83574784" }))
                            using (System.Drawing.Image Photo = System.Drawing.Image.FromFile(Path.Combine(Depot, "photo-" + No + ".jpg")))
                            {
                                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, Photo.RawFormat.Guid);
                                Assert.Equal(new System.Drawing.Size(32, 16), Photo.Size);
                            }
                    }
                    finally
                    {
                        RendLesPhotos(Service);
                        Ftp.Kill();
                        Ftp.WaitForExit(5000);
                        Directory.Delete(Depot, true);
                    }
                });
        }

        [Fact]
        public void EdiStockReportGivesEachArticleItsStockSalesAndReceptions()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "edi-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dossier);
            DansLeService(Service =>
            {
                try
                {
                    // Two more receptions at the store, of nothing yet: one within the period, one after the report's day
                    BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO entmvt (no_entmvt, no_collection, no_magasin, no_fournisseur, code_ent, libelle, date_ent, flag_type, qt_liv, date) " +
                        "VALUES (@n, 327680, 16384, 327680, '2', 'réception vide', now() - interval '1 day', 0, 0, current_date - 1), (@a, 327680, 16384, 327680, '3', 'réception à venir', now() + interval '1 day', 0, 0, current_date + 1)",
                        "@n", 6969 * 16384L + 2, "@a", 6969 * 16384L + 3);
                    // INVRPT of the demo supplier for the demo store and its brand « demo wear »
                    CronArgsExportEDI Args = new CronArgsExportEDI();
                    Args.TypeExportEdit = mellaNia.ExportationEDI.TypeExportEdit.Invrpt_35;
                    Args.No_Fournisseur = "327680";
                    Args.IdentificationDeLEmetteur = "3012345000010";
                    Args.IdentificationDuDestinataire = "3098765000010";
                    Args.XJouDebut = 365;
                    Args.URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = Dossier };
                    Args.Magasins.Add(new CronArgsExportEDI.DonneParMagasin { Actif = true, No_Magasin = "16384", IdentificationDuMagasin = "3012345000027", CodeInterne_API = "API-1" });
                    Args.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = "327680", IdentificationDuFournisseur = "FOUR01" });
                    string Journal;
                    string Rapport = Lance(Service, "ralrifen-Referencier", typeof(TacheCronExportEDI), Args.ToXml(), out Journal);

                    Assert.False(Rapport.Contains("Exception") || Rapport.Contains("erreurs suivantes"), Rapport);
                    string[] Fichiers = Directory.GetFiles(Dossier, "INVRPT_*.edi");
                    Assert.True(Fichiers.Length == 1, Rapport + Journal);
                    string[] Segments = File.ReadAllText(Fichiers[0]).Split(new[] { "'" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
                    // The shirt ch100 bleu in S, M and L, by their EAN 13: stock (17), received (48) and sold (153) as the base holds them
                    foreach (var Article in new[] { new { Code = "2103276800003", Stock = 8, Recues = 10, Vendues = 2 }, new { Code = "2103440640008", Stock = 7, Recues = 10, Vendues = 3 },
                        new { Code = "2001474560036", Stock = 5, Recues = 5, Vendues = 0 } })
                    {
                        int Lin = Array.FindIndex(Segments, l => l.StartsWith("LIN+") && l.EndsWith("++" + Article.Code + ":EN"));
                        Assert.True(Lin >= 0, string.Join("'\n", Segments));
                        Assert.Equal(new[] { "QTY+17:" + Article.Stock + ":PCE", "QTY+48:" + Article.Recues + ":PCE", "QTY+153:" + Article.Vendues + ":PCE" }, Segments.Skip(Lin + 2).Take(3).ToArray());
                    }
                    // UNT counts the message's segments, UNH and UNT included
                    int Unh = Array.FindIndex(Segments, l => l.StartsWith("UNH+")), Unt = Array.FindIndex(Segments, l => l.StartsWith("UNT+"));
                    Assert.Equal("UNT+" + (Unt - Unh + 1) + "+", Segments[Unt].Substring(0, Segments[Unt].LastIndexOf('+') + 1));
                }
                finally
                {
                    BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM entmvt WHERE no_entmvt IN (@n, @a)", "@n", 6969 * 16384L + 2, "@a", 6969 * 16384L + 3);
                    Directory.Delete(Dossier, true);
                }
            });
        }

        const long Importateur = 6969 * 16384L + 1;

        /// <summary>
        /// Logged in to the service with a profile of the test's own that imports and exports (the rights of 057's tasks and of 051's photo exports, and the client's menu entries),
        /// the plug-ins of the service found beside it
        /// </summary>
        static void DansLeService(Action<BehindLicence.Service> Test, params IOLicenceOptions[] Autres)
        {
            RepGestionSQL.SqlConnectionsPool Pool = new RepGestionSQL.SqlConnectionsPool();
            Pool.DbURL = NetworkLayer.Utilitaires.VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            BehindLicence.Profil(Pool, Importateur, "importateur", string.Join(",", new[] { CSTRights.Connected, CSTRights.Ref_Importation, CSTRights.Ref_Read, CSTRights.Ref_Write, CSTRights.DataExport, CSTRights.Photo_Read }.Select(d => ((int)d).ToString())));
            PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start(new[] { IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport }.Concat(Autres).ToArray()))
                {
                    // As the service does at start (062/063)
                    Filters.FilterComponent.ReconstructBuildinCategories();
                    _Stream = BehindLicence.Login(Service, "importateur", "demo");
                    Test(Service);
                }
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM imessage_profil WHERE no_profil = @n; DELETE FROM params_magasin_profil WHERE no_profil = @n; DELETE FROM profil WHERE no_profil = @n", "@n", Importateur);
                Pool.CloseConnections();
            }
        }

        static RepClient.RepStream _Stream;

        /// <summary>
        /// Launches the task on the service as the task record's « Enregistrer et tester » does (launchcron), its report sent
        /// to the session's profile; gives the report once written, and the journal it attaches (Journal.html).
        /// </summary>
        internal static string Lance(BehindLicence.Service Service, string Plugin, Type Tache, string Config, out string Journal)
        {
            string Libelle = "tâche " + Guid.NewGuid().ToString("N");
            CronTacheLaunchArgs Launch = new CronTacheLaunchArgs(Libelle, Plugin, Tache, CronTabOptions.SendToProfil, Config);
            Assert.Equal(250, (int)_Stream.Send(new TemplateObjet.ProgressTraitment(), Launch.GetQuery()).AnswerCode);
            object Message = null;
            for (int i = 0; i < 1200 && (Message = BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT no_imessage FROM imessage WHERE sujet LIKE @s", "@s", "%" + Libelle + "%")) == null; i++)
                System.Threading.Thread.Sleep(100);
            Assert.NotNull(Message);
            try
            {
                // The attachment's Base64 blocks, in their order
                System.Collections.Generic.List<byte> Octets = new System.Collections.Generic.List<byte>();
                for (int Ordre = 0; ; Ordre++)
                {
                    object Bloc = BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT d.data FROM piece_jointe_imessage l JOIN piece_jointe_data d ON (d.no_piece_jointe = l.no_piece_jointe) " +
                        "WHERE l.no_imessage = @m AND l.nom = 'Journal.html' AND d.ordre = @o", "@m", Message, "@o", Ordre);
                    if (Bloc == null) break;
                    Octets.AddRange(Convert.FromBase64String((string)Bloc));
                }
                Journal = System.Text.Encoding.Unicode.GetString(Octets.ToArray());
                return (string)BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT corps FROM imessage WHERE no_imessage = @m", "@m", Message);
            }
            finally { BaseLocale.Executer(Service.Daemon.SqlPool, "DELETE FROM imessage WHERE no_imessage = @m", "@m", Message); }
        }

        /// <summary>Logged in, a main window, the windows opened by the entries of 067's menu</summary>
        /// <summary>The task's options control, created as the task designer's options tab creates it
        /// (CronTabRecord, from the "type, assembly" name 057's plug-in gives), in a main window, loaded with Args.</summary>
        static Control OuvreOptions(Type TacheCron, string Args)
        {
            PluginCronTache Tache = new mellaNia.PlugInfos().PluginEntries.Cast<PluginCronTache>().Single(t => t.TacheCronObjectType == TacheCron);
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            Control Options = (Control)typeof(CronDesigner.CronTabRecord).Assembly.CreateInstance(Tache.VisualConfigObjectType.Split(',')[0].Trim());
            Principale.Controls.Add(Options);
            ((ICronConfControl)Options).PostData("49152");
            ((ICronConfControl)Options).LoadFromString(Args);
            return Options;
        }

        static void DansLeMenu(Action<BehindLicence.Service> Test)
        {
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.PluginDataImport, IOLicenceOptions.PluginDataExport))
            {
                BehindLicence.Login(Service, "gestion", "demo");
                // the referencier rights a profile that sets up imports holds, given to this session
                LienSGBDM.SGBDM.Replicateur.CurrentRights[CSTRights.Ref_Importation] = true;
                LienSGBDM.SGBDM.Replicateur.CurrentRights[CSTRights.Ref_Write] = true;
                LienSGBDM.SGBDM.Replicateur.CurrentRights[CSTRights.Ref_Read] = true;
                Filters.FilterComponent.ReconstructBuildinCategories();
                FenetresDeTest.Run(() =>
                {
                    // the client's main window holds the menu the entries' titles are refreshed in
                    ObnoTor.VForm Principale = new ObnoTor.VForm();
                    Principale.Menu = new MainMenu();
                    ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                    Principale.Show();
                    // the client's plug-ins, given the session's licence and rights as its login gives them (formRensaren)
                    PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(Referencier.PluginParametrage).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
                    PluginManager.DefaultManager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                    try { Test(Service); }
                    finally { Principale.Close(); }
                });
            }
        }

        /// <summary>The window of the menu entry that opens T, opened by that entry</summary>
        static T Ouvre<T>() where T : Form
        {
            PluginEntry Entree = PluginManager.DefaultManager.GetPluginEntry(typeof(T));
            Assert.IsType<Referencier.PluginParametrage>(Entree.ParentPlugin);
            Entree.Launch();
            T Fenetre = null;
            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<T>().FirstOrDefault()) != null));
            return Fenetre;
        }

        /// <summary>The season mapping record filled: the demo referencier's code Code for the demo season</summary>
        static void Correspondance(SaisieRef Fiche, string Code)
        {
            AvTextBox.AvRechFile Referencier = Champ<AvTextBox.AvRechFile>(Fiche, "avReferencier"), Saison = Champ<AvTextBox.AvRechFile>(Fiche, "avRecherche");
            Referencier.Choix = "8192001";
            Saison.Choix = "8192001";
            Champ<TextBox>(Fiche, "vCode").Text = Code;
            Assert.True(FenetresDeTest.Pump(() => Referencier.Text != "" && Saison.Text != ""));
        }

        static long Lire(BehindLicence.Service Service, string Sql)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, Sql));
        }

        static T Champ<T>(object Objet, string Nom)
        {
            for (Type t = Objet.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(Objet);
            }
            throw new MissingFieldException(Nom);
        }
    }
}
