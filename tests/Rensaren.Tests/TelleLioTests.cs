using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using Npgsql;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>005: the barcode window of a model criterion (Gencods), opened as the model list opens it.</summary>
    [Collection("Fenêtres")]
    public class TelleLioTests
    {
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";
        const long No = 997 * 16384L + 1;

        static void Sql(string Requete, params object[] Valeurs)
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

        static void Nettoie()
        {
            Sql("DELETE FROM critcode WHERE no_code = @p0", No);
            Sql("DELETE FROM code WHERE no_code = @p0", No);
            Sql("DELETE FROM critmod WHERE no_critmod = @p0", No);
            Sql("DELETE FROM modele WHERE no_modele = @p0", No);
            Sql("DELETE FROM libtaille WHERE no_libtaille IN (@p0, @p1)", No, No + 1);
            Sql("DELETE FROM grille_taille WHERE no_grille_taille = @p0", No);
        }

        static int Stock(Listes.BListViewItem Ligne, Listes.BColumnHeader Colonne) => (int)((object[])Ligne.data[Colonne.Index].donnee)[0];

        [Fact]
        public void TheModelListShowsEachDemoModelsStoresAndSizes()
        {
            BaseSetupTests.Connecte(Service =>
            {
                // 009's model prices of the demo points card (its type's Modèles button): the list of 005 AvModele
                Clients.Carte.SaisieModeleCarte Fenetre = new Clients.Carte.SaisieModeleCarte { No_Ent = "245760" };
                Fenetre.Show();
                TelleLio.AvModele Modele = (TelleLio.AvModele)Fenetre.Controls.Find("avModele", true).Single();
                System.Func<string, Browse.Browse> Liste = Nom => (Browse.Browse)typeof(TelleLio.AvModele).GetField(Nom, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Modele);
                Browse.Browse Modeles = Liste("browseModele"), Infos = Liste("browseInfo");
                System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
                logger.LogMsgEventHandler Journal = Entree => { lock (Erreurs) Erreurs.Add(Entree.Message + " / " + Entree.ExMessage); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                try
                {
                    Modeles.GeneListe();
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0 && !FenetresDeTest.Lit(Modeles)), "models");
                    for (int i = 0; i < Modeles.Items.Count; i++)
                    {
                        // Each model shows its store and, under it, its stock, orders and sales by size of its grid
                        Modeles.Selected = i;
                        FenetresDeTest.Pump(300);
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Infos) && Infos.Items.Count > 1), "sizes of " + Modeles.GetChampDeReference(i));
                        FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Modele.browseSaisie));
                        Fenetre.Refresh();
                        // A column per size position, those the grid lacks hidden; the total's stocks by size read
                        Listes.BColumnHeader[] Tailles = Infos.Columns.Cast<Listes.BColumnHeader>().Skip(2).ToArray();
                        Assert.Equal(20, Tailles.Length);
                        Assert.All(Tailles.Where(c => c.Text == ""), c => Assert.Equal(0, c.Width));
                        Assert.Equal("Stocks", Infos.Items[1].data[0].donnee);
                        Assert.All(Tailles, c => Assert.Equal(Stock(Infos.Items[1], c) == 0 ? "" : Stock(Infos.Items[1], c).ToString("n0"), Infos.Items[1].data[c.Index].formatText(c)));
                    }
                    lock (Erreurs) Assert.True(Erreurs.Count == 0, string.Join(" | ", Erreurs));
                }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                Fenetre.Close();
            });
        }

        [Fact]
        public void BarcodeWindowShowsTheModelCriterionAndItsSizes()
        {
            Nettoie();
            Sql("INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (@p0, 'Grille test')", No);
            Sql("INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (@p0, @p1, 'S', 1), (@p2, @p1, 'M', 2)", No, No, No + 1);
            Sql("INSERT INTO modele (no_modele, no_grille_taille, libelle) VALUES (@p0, @p0, 'Chemise')", No);
            Sql("INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (@p0, @p0, 'Bleue')", No);
            Sql("INSERT INTO code (no_code, code) VALUES (@p0, '3700000000017')", No);
            Sql("INSERT INTO critcode (no_code, no_libtaille, no_critmod) VALUES (@p0, @p0, @p0)", No);
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try
            {
                FenetresDeTest.Run(() =>
                {
                    ObnoTor.VForm Principale = new ObnoTor.VForm();
                    ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                    Principale.Show();
                    // Gencods is internal to the assembly: created as LieurFiche creates it, model set before showing.
                    System.Type TypeFenetre = typeof(TelleLio.Gencod.AvGencods).Assembly.GetType("TelleLio.Gencod.Gencods");
                    Form Fenetre = (Form)System.Activator.CreateInstance(TypeFenetre);
                    TypeFenetre.GetProperty("No_CritMod").SetValue(Fenetre, No.ToString());
                    Fenetre.Show();
                    Control Titre = Fenetre.Controls.Find("vLabel1", true).Single();
                    TelleLio.Gencod.AvGencods Saisie = (TelleLio.Gencod.AvGencods)Fenetre.Controls.Find("avGencods1", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Saisie.PageGencod.Count > 0));
                    Assert.Equal("Chemise Bleue", Titre.Text);
                    // The existing code fills the first page; a second, empty page takes new codes.
                    Assert.Equal(2, Saisie.PageGencod.Count);
                    Assert.Equal(new[] { "3700000000017", "" }, Saisie.PageGencod[0].Select(g => g.Gencod));
                    Assert.Equal(new[] { "S", "M" }, Saisie.PageGencod[1].Select(g => g.LibTaille));
                    Fenetre.Close();
                });
            }
            finally
            {
                Nettoie();
            }
        }
    }
}
