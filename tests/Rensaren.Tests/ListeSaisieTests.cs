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

        private static long Livre(BehindLicence.Service Service, long Article)
        {
            return Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT COALESCE(SUM(qt_liv), 0) FROM detmvt WHERE no_article = @a", "a", Article));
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
                        ObnoTor.VForm Principale = new ObnoTor.VForm();
                        Principale.Menu = new MainMenu();
                        ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        PlugIns.PluginEntry Entree = new SaisieCodeBarres.PluginInfos().PluginEntries.Single(e => e.CallEntry == typeof(ListeSaisieRecept));
                        ListeSaisie Liste = (ListeSaisie)Entree.CreatePluginObject();
                        Liste.RunPlug(Entree, null);
                        Assert.True(FenetresDeTest.Pump(() => Enumerable.Range(0, Liste.browseRec.Items.Count).Any(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch)));

                        Liste.browseRec.Selected = Enumerable.Range(0, Liste.browseRec.Items.Count).First(i => Convert.ToInt64(Liste.browseRec.GetChampDeReference(i)) == Batch);
                        ((Button)Liste.Controls.Find("vButtonMajRec", true)[0]).PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Livre(Service, ArticleM) != AvantM && Livre(Service, ArticleL) != AvantL, 20000));
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            Ouverte.Close();
                    });
                    Assert.Equal(AvantM + 3, Livre(Service, ArticleM));
                    Assert.Equal(AvantL + 2, Livre(Service, ArticleL));
                    Assert.Equal(2L, Convert.ToInt64(BaseLocale.Lire(Service.Daemon.SqlPool, "SELECT maj FROM entrecbar WHERE no_entrecbar = @n", "n", Batch)));
                }
                finally
                {
                    // The demo batch back as it ships: not updated, and its stock entry removed
                    BaseLocale.Executer(Service.Daemon.SqlPool,
                        "DELETE FROM entmvt WHERE no_entmvt IN (SELECT l.no_entmvt FROM ligmvt l JOIN detmvt d ON d.no_ligmvt = l.no_ligmvt WHERE d.no_article IN (@m, @l)); " +
                        "DELETE FROM ligmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM detmvt WHERE no_article IN (@m, @l)); " +
                        "DELETE FROM detmvt WHERE no_article IN (@m, @l); " +
                        "UPDATE reccode SET qte_m = 0, maj = 0 WHERE no_entrecbar = @n; UPDATE entrecbar SET maj = 0 WHERE no_entrecbar = @n",
                        "m", ArticleM, "l", ArticleL, "n", Batch);
                }
            }
        }
    }
}
