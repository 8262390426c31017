using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 007 BaseSetup, the master data windows as their menu entries open them, behind the login
    /// (a profile the test gives every right).
    /// </summary>
    [Collection("Fenêtres")]
    public class BaseSetupTests
    {
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";
        internal const long NoProfil = 998 * 16384L + 8;

        internal static void Sql(string Requete, params object[] Valeurs)
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
            {
                Connexion.Open();
                using (NpgsqlCommand Cmd = new NpgsqlCommand(Requete, Connexion))
                {
                    for (int i = 0; i < Valeurs.Length; i++) Cmd.Parameters.AddWithValue("p" + i, Valeurs[i]);
                    Cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs the test logged in as "gestionnaire" (password "secret"), a profile holding every right; another
        /// class of tests gives its own profile number and user name, a longer time limit for a long test, and the licence options it needs
        /// </summary>
        internal static void Connecte(Action<BehindLicence.Service> Test, long NoProfil = NoProfil, string Utilisateur = "gestionnaire", int TimeOutMs = 60000, params IOLicence.IOLicenceOptions[] Options)
        {
            string Droits = string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct());
            Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            Sql("INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) " +
                "VALUES (@p0, @p2, 'secret', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @p1, '', 16384)", NoProfil, Droits, Utilisateur);
            // As the program's start does
            Filters.FilterComponent.ReconstructBuildinCategories();
            VReport.Renderer.PolicesDejaVu.Installe();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start(Options))
                {
                    RepClient.RepStream Session = BehindLicence.Login(Service, Utilisateur, "secret");
                    // The user's settings, as formRensaren.LoadParams reads them after the login
                    TemplateObjet.ParamsControl.IParamsValues Avant = Parametre.CurrentUser.Params;
                    Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.LoadFromAllMagasinProfil(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), Session.CurrentLicence, Parametre.Params.Set, Session.CurrentService.NoMagasin, Session.CurrentUser.No_Profil);
                    try
                    {
                    FenetresDeTest.Run(() =>
                    {
                        ObnoTor.VForm Principale = new ObnoTor.VForm();
                        ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        try { Test(Service); }
                        finally { Principale.Close(); }
                    }, TimeOutMs);
                    }
                    finally { Parametre.CurrentUser.Params = Avant; }
                }
            }
            finally
            {
                Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            }
        }

        [Fact]
        public void ClassificationTreeOpensTheRecordOfTheSelectedDepartment()
        {
            Connecte(Service =>
            {
                BaseSetup.ParamRFS Fenetre = new BaseSetup.ParamRFS();
                Fenetre.Show();
                Browse.Browse Arbre = (Browse.Browse)Fenetre.Controls.Find("browse", true).Single();
                Assert.True(FenetresDeTest.Pump(() => Arbre.Items.Count > 0));
                int Rayon = Enumerable.Range(0, Arbre.Items.Count).Single(i => Convert.ToString(Arbre.GetChampDeReference(i)) == "R16384");
                Arbre.Selected = Rayon;
                ((Button)Fenetre.Controls.Find("vButtonModify", true).Single()).PerformClick();

                BaseSetup.ParamRFSRayonModif Fiche = null;
                // The record's fields, in its group on the first page of its vContainer
                Func<System.Collections.Generic.IEnumerable<TextBox>> Textes = () => Fiche.Controls.Find("vTabPageFiche", true).SelectMany(p => p.Controls.OfType<Control>()).SelectMany(c => c.Controls.OfType<TextBox>());
                Assert.True(FenetresDeTest.Pump(() =>
                {
                    Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamRFSRayonModif", true)).OfType<BaseSetup.ParamRFSRayonModif>().FirstOrDefault();
                    return Fiche != null && Textes().Any(t => t.Text == "vêtements");
                }));
                Assert.Contains(Textes(), t => t.Text == "V");
                Fiche.FindForm().Close();
                Fenetre.Close();
            });
        }

        /// <summary>
        /// A customer label format created from the labels list, its designer opened on its record with
        /// the given last customer as example and one field added under the given name
        /// </summary>
        static void ConceptionEtiquetteClient(long No, string Champ, Action<BaseSetup.ParamEtiquettesModif, BaseSetup.Etiquettes.EtiquetteDesigner> Suite)
        {
            Sql("DELETE FROM membre WHERE no_membre = @p0", No);
            Sql("INSERT INTO membre (no_membre, nom, prenom) VALUES (@p0, 'dupont', 'jean')", No);
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.ParamEtiquettes Liste = new BaseSetup.ParamEtiquettes();
                    Liste.Show();
                    Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.EnVue(Liste.Controls.Find("browse", true)[0])));
                    // "Nouvelle étiquette client" of the list's create menu
                    Liste.GetType().GetMethod("vMenuItemEtqClient_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Liste, new object[] { Liste, EventArgs.Empty });
                    BaseSetup.ParamEtiquettesModif Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamEtiquettesModif", true)).OfType<BaseSetup.ParamEtiquettesModif>().FirstOrDefault()) != null));
                    ((Button)Fiche.Controls.Find("buttonEtq1", true).Single()).PerformClick();
                    BaseSetup.Etiquettes.EtiquetteDesigner Designer = null;
                    Assert.True(FenetresDeTest.Pump(() => (Designer = Application.OpenForms.OfType<BaseSetup.Etiquettes.EtiquetteDesigner>().FirstOrDefault()) != null));

                    // The example of the test preview is the last customer
                    BaseSetup.Etiquettes.TestSelectors.ITestSelector Essai = Designer.Controls.OfType<BaseSetup.Etiquettes.TestSelectors.Client>().Single();
                    Assert.True(FenetresDeTest.Pump(() => Essai.No_Test == No.ToString()));

                    // A field added and named, once the example is read (the window is busy until then)
                    Button Ajouter = Designer.Controls.OfType<Button>().Single(b => b.Text == "Ajouter un champ");
                    Assert.True(FenetresDeTest.Pump(() => Ajouter.CanSelect));
                    Ajouter.PerformClick();
                    Designer.Controls.OfType<TextBox>().Single().Text = Champ;
                    Suite(Fiche, Designer);
                    Fiche.FindForm().Close();
                    Liste.Close();
                });
            }
            finally
            {
                Sql("DELETE FROM membre WHERE no_membre = @p0", No);
            }
        }

        [Fact]
        public void CustomerLabelFormatIsDesignedOnItsRecordWithTheLastCustomerAsExample()
        {
            ConceptionEtiquetteClient((1L << 50) + 9, "Adresse", (Fiche, Designer) =>
            {
                Designer.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                VReport.Etiquette.EtiquetteField[] Champs = ((norteRo.Metier.BaseSetup.MetierEtiquettes)Fiche.Metier).GetEtiquettes().Normal.Fields;
                Assert.Equal("Adresse", Champs.Single().Name);
            });
        }

        [Fact]
        public void CustomerLabelTestPreviewShowsTheSheetOfTheExample()
        {
            // The reports' settings (fonts), declared as the client's start declares them
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            ConceptionEtiquetteClient((1L << 50) + 600, "Nom", (Fiche, Designer) =>
            {
                // Its data: the customer element of the library
                Designer.Controls.OfType<ComboBox>().Single().Text = "{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}";

                string Autres;
                byte[] Pdf = FenetresDeTest.PdfDeLApercu(() => Designer.Controls.OfType<Button>().Single(b => b.Text == "Aperçu d'essai").PerformClick(), out Autres);
                Assert.True(Pdf != null, Autres);
                Assert.Equal(1, PdfSharp.Pdf.IO.PdfReader.Open(new System.IO.MemoryStream(Pdf), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
                Designer.Close();
            });
        }

        [Fact]
        public void NewTaxGroupStartsWithTheCountrysVatAndTakesDatedRates()
        {
            Connecte(Service =>
            {
                // As the taxes list opens a new group for the chosen country
                BaseSetup.ParamGroupe_TaxeModif Fiche = new BaseSetup.ParamGroupe_TaxeModif();
                Form Fenetre = Fiche.CreateRecordWindow(null);
                Fiche.SetBrowseContext("16384");
                Fiche.LoadData("", false);
                Fenetre.Show();
                FenetresDeTest.Pump(200);
                BaseSetup.avTauxTaxe Tva = (BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single();
                Assert.True(Tva.vCheckBox1.Checked);

                Tva.Controls.OfType<DateTimePicker>().Single().Value = new DateTime(2014, 1, 1);
                Tva.Controls.OfType<NumericUpDown>().Single().Value = 20m;
                Tva.Controls.OfType<Button>().Single(b => b.Text == "Ajouter").PerformClick();

                norteRo.Metier.BaseSetup.MetierGroupeTaxe Groupe = (norteRo.Metier.BaseSetup.MetierGroupeTaxe)Fiche.Metier;
                norteRo.Metier.BaseSetup.MetierGroupeTaxe.Taxe Taxe = Groupe.GetTaxes("16384").Single();
                Assert.Equal(DalvaFen.TypeTaxe.TVA, Taxe.TypeTaxe);
                norteRo.Metier.BaseSetup.MetierGroupeTaxe.TauxTaxe Taux = Groupe.GetTauxTaxe(Taxe.MagicRef).Single();
                Assert.Equal(new DateTime(2014, 1, 1), Taux.Date);
                Assert.Equal(0.2m, Taux.Taux);
                Assert.Single(Tva.Controls.OfType<ListBox>().Single().Items);
                Fenetre.Close();
            });
        }

        [Fact]
        public void PreparedPrintsWindowListsThePrintsTheServicePrepared()
        {
            // 011: the window of the prints that scheduled tasks prepared on the service
            Connecte(Service =>
            {
                CronDesigner.PreparationImpression.PrepasImpression Fenetre = new CronDesigner.PreparationImpression.PrepasImpression();
                Fenetre.Show();
                Browse.Browse Liste = (Browse.Browse)Fenetre.Controls.Find("listeAvecBouton1", true).Single();
                Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count > 0));
                Assert.Contains(Enumerable.Range(0, Liste.Items.Count), i => Convert.ToString(Liste.GetChampDeReference(i)) == "16384");
                Fenetre.Close();
            });
        }

        [Fact]
        public void LabelFormatsFileNotSignedByThePublisherIsNotImported()
        {
            // A formats file as the list's export writes it: no publisher signature
            string Fichier = System.IO.Path.GetTempFileName();
            IOLicence.Distribution.DistributionFile<VReport.Etiquette.EtiquettesExportFormat> Export = new IOLicence.Distribution.DistributionFile<VReport.Etiquette.EtiquettesExportFormat>();
            VReport.Etiquette.EtiquetteExportFormat Format = new VReport.Etiquette.EtiquetteExportFormat();
            Format.Libelle = "importée";
            Format.Format = new VReport.Etiquette.Etiquettes();
            Export.Data.Liste.Add(Format);
            Export.Save(Fichier);
            try
            {
                Connecte(Service =>
                {
                    BaseSetup.ParamEtiquettes Liste = new BaseSetup.ParamEtiquettes();
                    DesignProgress.Traitment Import = new DesignProgress.Traitment();
                    Import.ContextData = Fichier;
                    Exception Erreur = Assert.ThrowsAny<Exception>(() => Liste.GetType().GetMethod("importEtiq_TraitmentProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(Liste, new object[] { Import, new TemplateObjet.ProgressStats() }));
                    Assert.IsType<IOLicence.Distribution.SignatureException>(Erreur.InnerException);
                    Liste.Close();
                });
            }
            finally
            {
                System.IO.File.Delete(Fichier);
                Sql("DELETE FROM etiquette WHERE libelle = 'importée'");
            }
        }

        [Fact]
        public void AUserCreatedInARightsGroupShowsThatGroupOnReopening()
        {
            const long Groupe = 998 * 16384L + 20;
            string Nom = "groupe" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Sql("DELETE FROM groupe_profils WHERE no_groupe_profils = @p0; INSERT INTO groupe_profils (no_groupe_profils, groupname, rights) VALUES (@p0, 'vendeurs h8', '0,1')", Groupe);
            try
            {
                Connecte(Service =>
                {
                    // The plug-ins loaded as formRensaren does at its start and after the login (007's adds the record's tabs)
                    PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.exe", false, null, true, new string[0]);
                    PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
                    PlugIns.PluginManager.DefaultManager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                    PlugIns.PluginManager.DefaultManager.GetAllEntries().Single(e => e.CallEntry == typeof(BaseSetup.ParamProfils)).Launch();
                    BaseSetup.ParamProfils Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<BaseSetup.ParamProfils>().FirstOrDefault()) != null), "list");
                    Browse.Browse Profils = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    // The record's tab « Groupes », its list read, the group's row
                    Func<Listes.ListeAvecBouton> Groupes = () => Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("browseGroups", true)).OfType<Listes.ListeAvecBouton>().FirstOrDefault();
                    Func<Listes.ListeAvecBouton, Listes.BListViewItem> Ligne = l => l.Items.Cast<Listes.BListViewItem>().FirstOrDefault(i => Convert.ToInt64(l.GetChampDeReference(i)) == Groupe);

                    ((Button)Liste.Controls.Find("vButtonCreate", true).Single()).PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Groupes() != null && Ligne(Groupes()) != null && !FenetresDeTest.Lit(Groupes())), "groups listed ");
                    Control Fiche = Groupes();
                    while (!(Fiche is BaseSetup.ParamProfilsModif)) Fiche = Fiche.Parent;
                    ((TextBox)typeof(BaseSetup.ParamProfilsModif).GetField("textBoxNom", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Fiche)).Text = Nom;
                    // Ticked as a click on its box does
                    Groupes().AddRemoveMultiCheck(Ligne(Groupes()));
                    Groupes().OnEvMultiSelectCheckChange();
                    ((BaseSetup.ParamProfilsModif)Fiche).SaveData();
                    Assert.True(FenetresDeTest.Pump(() => ((BaseSetup.ParamProfilsModif)Fiche).GetIfRecordValidated()), "saved");
                    Assert.True(FenetresDeTest.Pump(() => Groupes() == null));

                    // Reopened with « Modifier »: the group ticked
                    Profils.GeneListe();
                    Func<int> Utilisateur = () => Enumerable.Range(0, Profils.Items.Count).Where(i => Convert.ToString(Profils.Items[i].data[0].donnee) == Nom).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Utilisateur() >= 0), "user listed");
                    Profils.Selected = Utilisateur();
                    ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Groupes() != null && Ligne(Groupes()) != null && !FenetresDeTest.Lit(Groupes()) && Groupes().GetSelectedNoInterne(true).Contains(Groupe.ToString())), "group ticked on reopening");
                    Groupes().FindForm().Close();
                    Liste.Close();
                });
            }
            finally
            {
                Sql("DELETE FROM groupe_profils_composition WHERE no_groupe_profils = @p0", Groupe);
                Sql("DELETE FROM profil WHERE utilisateur = @p0", Nom);
                Sql("DELETE FROM groupe_profils WHERE no_groupe_profils = @p0", Groupe);
            }
        }

        [Fact]
        public void TheUsersRecordListsEachRightWithItsStateAndSavesATickedOne()
        {
            const long Sujet = 998 * 16384L + 9;
            // A user who may consult the stock sheet (Params_ReadFicheStock), not the grids of levels (Params_ReadGrilleNiveau)
            Sql("DELETE FROM profil WHERE no_profil = @p0; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) " +
                "VALUES (@p0, 'droitsprofil', 'demo', 2, 1, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,210', '', 16384)", Sujet);
            try
            {
                Connecte(Service =>
                {
                    FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|Gestion des &utilisateurs").Launch();
                    BaseSetup.ParamProfils Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<BaseSetup.ParamProfils>().FirstOrDefault()) != null), "list");
                    Browse.Browse Profils = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
                    Func<int> Ligne = () => Enumerable.Range(0, Profils.Items.Count).Where(i => Convert.ToInt64(Profils.GetChampDeReference(i)) == Sujet).DefaultIfEmpty(-1).First();
                    Assert.True(FenetresDeTest.Pump(() => Ligne() >= 0), "profile listed");
                    Profils.Selected = Ligne();
                    ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();

                    // Each right a row: its title, its right, its state in the profile
                    BaseSetup.ParamProfilsModif Fiche = null;
                    Listes.ListeAvecBouton Droits = null;
                    Func<string, Listes.BListViewItem> Droit = Titre => Droits.Items.Cast<Listes.BListViewItem>().FirstOrDefault(l => Equals(l.data[0].donnee, Titre));
                    // Its category opened, as a click on its node does
                    Func<bool> Ouverte = () => { Listes.BListViewItem Categorie = Droit("Consultation des données"); if (Categorie != null && Categorie.Niveau < 0) Categorie.OpenTree(); return Categorie != null; };
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("bListViewRights", true)).Select(c => c.Parent).OfType<LanveTo.UserRightsControl>().Select(c => c.FindForm()).SelectMany(f => f.Controls.OfType<Control>()).OfType<BaseSetup.ParamProfilsModif>().FirstOrDefault()) != null
                        && (Droits = Fiche.Controls.Find("bListViewRights", true).OfType<Listes.ListeAvecBouton>().FirstOrDefault()) != null && Ouverte() && Droit("Consultation de la fiche stock") != null), "rights listed");
                    Assert.Equal(IOLicence.CSTRights.Params_ReadFicheStock, Droit("Consultation de la fiche stock").data[1].donnee);
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Droits) && Ouverte() && Droit("Consultation de la fiche stock").data[0].Check == CheckState.Checked), "profile's right ticked");
                    Assert.Equal(CheckState.Unchecked, Droit("Consultation des gilles de niveaux").data[0].Check);

                    // Ticked as a click on its box does while the tree is read again (as the window's opening reads it), then saved with the profile
                    Droits.GeneListe();
                    Assert.True(FenetresDeTest.Pump(() => FenetresDeTest.Lit(Droits)), "read again");
                    Droit("Consultation des gilles de niveaux").ForceCheckTree = CheckState.Checked;
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Droits) && Ouverte() && Droit("Consultation des gilles de niveaux").data[0].Check == CheckState.Checked), "still ticked once read");
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    string[] Enregistres = null;
                    Assert.True(FenetresDeTest.Pump(() =>
                    {
                        using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
                        {
                            Connexion.Open();
                            Enregistres = Convert.ToString(new NpgsqlCommand("SELECT rights FROM profil WHERE no_profil = " + Sujet, Connexion).ExecuteScalar()).Split(',');
                        }
                        return Enregistres.Contains("208");
                    }), "ticked right saved " + string.Join(",", Enregistres));
                    Assert.Contains("210", Enregistres);
                    Liste.Close();
                });
            }
            finally
            {
                Sql("DELETE FROM profil WHERE no_profil = @p0", Sujet);
            }
        }

        [Fact]
        public void APasswordIsChangedTwiceInOneSession()
        {
            Connecte(Service =>
            {
                System.Collections.Generic.List<string> Refus = new System.Collections.Generic.List<string>();
                Timer Guet = new Timer { Interval = 100 };
                Guet.Tick += (s, e) =>
                {
                    foreach (Form Boite in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Refus.Add(Convert.ToString(Boite.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Boite)));
                        Boite.Close();
                    }
                };
                Guet.Start();
                PlugIns.PluginEntry Entree = FenetresDeTest.EntreeDuMenu(new Rensaren.MasterPlugin(), "S&ystème|&Changer mon mot de passe");
                // The current password, then the new one twice, « OK »: the window closes
                foreach (string[] Change in new[] { new[] { "secret", "premier" }, new[] { "premier", "second" } })
                {
                    Entree.Launch();
                    BaseSetup.Profils.ChangePassword Fenetre = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<BaseSetup.Profils.ChangePassword>().FirstOrDefault()) != null), "window");
                    TextBox[] Zones = Fenetre.Controls.OfType<TextBox>().ToArray();
                    Zones[0].Text = Change[0];
                    Zones[1].Text = Zones[2].Text = Change[1];
                    Fenetre.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.IsDisposed || Refus.Count > 0), Change[1]);
                    Assert.True(Refus.Count == 0, Change[1] + ": " + string.Join(" | ", Refus));
                }
                Guet.Dispose();
                using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
                using (System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create())
                {
                    Connexion.Open();
                    Assert.Equal("_" + string.Concat(Md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("second")).Select(b => b.ToString("x2"))),
                        new NpgsqlCommand("SELECT password FROM profil WHERE no_profil = " + NoProfil, Connexion).ExecuteScalar());
                }
            });
        }
    }
}
