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

        /// <summary>The rates a tax's list shows, as drawn</summary>
        static string[] Taux(BaseSetup.ParamGroupe_TaxeModif Fiche, string Taxe)
        {
            ListBox Liste = ((BaseSetup.avTauxTaxe)Fiche.Controls.Find(Taxe, true).Single()).Controls.OfType<ListBox>().Single();
            return Liste.Items.Cast<object>().Select(Liste.GetItemText).ToArray();
        }

        /// <summary>The group of the list's row that Ligne accepts (the list and a row's index), opened by « Modifier »</summary>
        static BaseSetup.ParamGroupe_TaxeModif Modifie(Form Liste, Func<Browse.Browse, int, bool> Ligne)
        {
            Browse.Browse Lignes = (Browse.Browse)Liste.Controls.Find("browse", true).Single();
            Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Lignes.Items.Count).Any(i => Ligne(Lignes, i))));
            Lignes.Selected = Enumerable.Range(0, Lignes.Items.Count).First(i => Ligne(Lignes, i));
            ((Button)Liste.Controls.Find("vButtonModify", true).Single()).PerformClick();
            return Ouverte<BaseSetup.ParamGroupe_TaxeModif>();
        }

        [Fact]
        public void ATaxGroupCreatedFromTheTaxesEntryWithTwoRatesIsListedAndReopensWithThemAndOneVat()
        {
            string Libelle = "taxe " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string[] Attendus = { string.Format("{0:0.00} % du {1:d}", 5.5m, DateTime.Today), string.Format("{0:0.00} % du {1:d}", 7m, new DateTime(2027, 1, 1)) };
            try
            {
                Connecte(Service =>
                {
                    CreeEtListe<BaseSetup.ParamGroupe_TaxeModif>(typeof(BaseSetup.ParamTaxes), Fiche =>
                    {
                        Fiche.Controls.Find("vTextBoxLibelle", true).Single().Text = Libelle;
                        BaseSetup.avTauxTaxe Tva = (BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single();
                        foreach (var Taux in new[] { new { Du = new DateTime(2027, 1, 1), Valeur = 7m }, new { Du = DateTime.Today, Valeur = 5.5m } })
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
                        Assert.Equal(2L, Convert.ToInt64(BaseLocale.Lire(Pool, "SELECT count(*) FROM tauxtaxe AS r JOIN taxe AS t ON t.no_taxe = r.no_taxe JOIN groupe_taxe AS g ON g.no_groupe_taxe = t.no_groupe_taxe WHERE g.libelle = @l", "@l", Libelle)));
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
