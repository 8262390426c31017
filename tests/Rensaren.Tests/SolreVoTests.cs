using System.Data;
using logger;
using NetworkLayer.Utilitaires;
using RepGestionSQL;
using solreVo;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// End-of-season cleanup (048 solreVo) against the local database of build/createdb.sh, whose
    /// collection table is empty.
    /// </summary>
    public class SolreVoTests
    {
        [Fact]
        public void CleanupOfArticlesIsRefusedWhenNoLaterCollectionHasStarted()
        {
            SqlConnectionsPool pool = new SqlConnectionsPool();
            pool.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            try
            {
                IDbConnection cnx = pool.GetConnection(null);
                try
                {
                    CronArgsTFS args = new CronArgsTFS();
                    args.TraitementArticle = true;
                    args.ListeDesCollection.Add("16384");

                    // The collections are checked before anything is written or replicated: with no
                    // collection starting after the chosen ones, the season cannot be closed.
                    UEG_Exception refus = Assert.Throws<UEG_Exception>(() => new Clean(args).Traitement(null, null, cnx));
                    // The refusal comes from the check itself, not from a failing query.
                    Assert.NotEqual(0x0100000F, refus.UError.IdErr);
                }
                finally
                {
                    pool.Close(cnx);
                }
            }
            finally
            {
                pool.CloseConnections();
            }
        }

        [Fact]
        public void EachCollectionsLogLineListsOnlyItsOwnCodes()
        {
            RepGestionBase.Utilitaire.LogWriter Journal = new RepGestionBase.Utilitaire.LogWriter();
            PlagesParCollection Plages = new PlagesParCollection(Journal, "Collection {0} : ");
            Plages.AddCode("1", 16385);
            Plages.AddCode("2", 16386);
            Plages.Finish();

            DalvaFen.Utilitaires.PlagesText Seul = new DalvaFen.Utilitaires.PlagesText();
            Seul.AddCode(16386);
            Assert.Equal(LoadResources.LoadPack.StringFormat("Collection {0} : ", "2") + Seul.Plage, Journal.LigneWriters[1].Donnees);
        }
    }
}
