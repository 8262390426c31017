/*
 * Finds articles whose store stock has fallen below an alert threshold and turns their shortfall
 * into inter-store transfers and then supplier orders. ComputeReappro runs the steps in a fixed
 * order. It flags a shared depot, loads the short articles into _ArtsNeedingReappro, then ranks
 * receiving stores into _ArtRPrioritaires and shipping stores into _ArtEPrioritaires. It then
 * subtracts quantities still pending on earlier transfers, generates transfers, and orders what
 * remains. Each step reads and changes the same StockArticle objects held in the shared
 * dictionaries, so QteNeeded and QteDispo carry over from one step to the next. Every transfer or
 * order header written raises an event with its code and collection label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using DalvaFen;
using RepGestionSQL;
using RepGestionBase;
using GestionBase;
using GestionBase.ClassWrite;

using RepGestionBase.Replication;

using Filters;
using LoadResources;

namespace norteRo.StockMini
{
    /// <summary>
    /// Holds the state of one replenishment run in instance dictionaries that ComputeReappro fills
    /// and consumes step by step; a caller builds it with an environment, sets Arguments,
    /// subscribes to the events, calls ComputeReappro, then reads Transferts and Commandes.
    /// </summary>
    public class ManageReappro
    {

        /// <summary>
        /// Chooses which documents ComputeReappro may produce: Tra skips the order step, Cde skips
        /// the transfer step, and Both allows transfers first and orders for whatever is still
        /// missing.
        /// </summary>
        public enum MethReappro
        {
            Tra = 0,
            Cde = 1,
            Both = 2
        }

        /// <summary>
        /// Sets how the safety stock is added on top of the mini: Aucun adds nothing, Fixe adds
        /// StockSecuValue units, Pourcentage adds StockSecuValue percent of the mini rounded up,
        /// e.g. mini 10 at 25 gives ceil(2.5) = 3.
        /// </summary>
        public enum StockSecu
        {
            Aucun = 0,
            Fixe = 1,
            Pourcentage = 2
        }

        /// <summary>
        /// Batch size for the line inserts in GenerateTransferts and GenerateCommandes: once this
        /// many instructions are queued they are sent as one Operation, so a smaller value means
        /// more round trips.
        /// </summary>
        private const int _LignesBlocInstructions = 10;

        /// <summary>
        /// Carries the code and collection label of an order header, read back from entcde right
        /// after it has been inserted.
        /// </summary>
        public class CreateCdeEventArgs
        {
            public string CodeCommande = "";
            public string Collection = "";

            public CreateCdeEventArgs(string CodeCommande, string Collection)
            {
                this.CodeCommande = CodeCommande;
                this.Collection = Collection;
            }
        }

        /// <summary>
        /// Carries the code and collection label of a transfer header, read back from enttra right
        /// after it has been inserted.
        /// </summary>
        public class CreateTransfertEventArgs
        {
            public string CodeTransfert = "";
            public string Collection = "";

            public CreateTransfertEventArgs(string CodeTransfert, string Collection)
            {
                this.CodeTransfert = CodeTransfert;
                this.Collection = Collection;
            }
        }

        /// <summary>
        /// Raised once per inserted order header, but only when someone subscribed and the
        /// read-back query returned a row.
        /// </summary>
        public delegate void CreateCdeEventHandler(ManageReappro Source, CreateCdeEventArgs Args);
        public event CreateCdeEventHandler CreateCde;

        /// <summary>
        /// Raised once for the single transfer header written by GenerateTransferts, under the same
        /// conditions as CreateCde.
        /// </summary>
        public delegate void CreateTransfertEventHandler(ManageReappro Source, CreateTransfertEventArgs Args);
        public event CreateTransfertEventHandler CreateTransfert;

        private string NomReappro = LoadPack.Translate("Réappro.\nsur stocks d'alerte");
        /// <summary>
        /// Settings that drive both the SQL filters and the quantity formulas; they are read
        /// throughout ComputeReappro, so replacing them mid-run mixes two configurations.
        /// </summary>
        private ReapproArgs _Args = new ReapproArgs();
        public ReapproArgs Arguments
        {
            set { _Args = value; }
            get { return _Args; }
        }        

        /// <summary>
        /// Supplies UserParams, the Daemon pool used by the filter and the priority calculation,
        /// and the context passed to every Operation.
        /// </summary>
        private RepEnvironment _Environment = null;

        public bool ReapproNeeded
        {
            // False until LoadArticles has stored at least one article with a positive QteNeeded;
            // it reflects only the loading step, not whether any document was later written.
            get { return _ArtsNeedingReappro.Count > 0; }
        }

        /// <summary>
        /// [ArticleKey : (No_Magasin : Article)]
        /// </summary>
        private Dictionary<ArticleKey, Dictionary<string, StockArticle>> _ArtsNeedingReappro = new Dictionary<ArticleKey, Dictionary<string, StockArticle>>();
        /// <summary>
        /// Set of article numbers whose QteNeeded is positive (the bool is always false); it is
        /// rebuilt by goGetArticles_DatasTraitment and only feeds the IN list in
        /// CheckExistingTransferts, so it stays null until articles have been loaded.
        /// </summary>
        private Dictionary<string, bool> _NoArtsNeedingReappro;

        /// <summary>
        /// Every article sharing a critmod with a short article, in every store, keyed by
        /// critmod/size and then store number; these are the candidate shippers from which
        /// _ArtEPrioritaires is picked.
        /// </summary>
        private Dictionary<ArticleKey, Dictionary<string, StockArticle>> _ArtsSupplyingReappro = new Dictionary<ArticleKey, Dictionary<string, StockArticle>>();

        /// <summary>
        /// [NoArt : Article]
        /// </summary>
        private Dictionary<string, StockArticle> _Articles = new Dictionary<string, StockArticle>();

        /// <summary>
        /// Receiving articles that made it into a priority order, keyed like _ArtsNeedingReappro;
        /// the same StockArticle objects are shared, so changes made here show in both
        /// dictionaries. _ArtEPrioritaires below does the same for shipping articles taken from
        /// _ArtsSupplyingReappro.
        /// </summary>
        private Dictionary<ArticleKey, Dictionary<string, StockArticle>> _ArtRPrioritaires = new Dictionary<ArticleKey, Dictionary<string, StockArticle>>();
        private Dictionary<ArticleKey, Dictionary<string, StockArticle>> _ArtEPrioritaires = new Dictionary<ArticleKey, Dictionary<string, StockArticle>>();
        /// <summary>
        /// Distinct critmods of the short articles, collected in PrepareArtToReappro; they bound
        /// the candidate query and the priority calculation.
        /// </summary>
        private List<string> _No_Critmods = new List<string>();
        /// <summary>
        /// Brand number to supplier numbers; GenerateCommandes always orders from the first
        /// supplier in the list, so ComputeReappro shrinks multi-supplier lists to the preferred
        /// one first.
        /// </summary>
        private Dictionary<string, List<string>> _MarqFourns = new Dictionary<string, List<string>>();

        /// <summary>
        /// Open quantities of earlier transfers, summed per receiving article number
        /// (_ArtsAlreadyOrdered) and per shipping article number (_ArtsAlreadySupplying) by
        /// readerExistingCdes_DatasTraitment.
        /// </summary>
        private Dictionary<string, int> _ArtsAlreadyOrdered = new Dictionary<string, int>();
        private Dictionary<string, int> _ArtsAlreadySupplying = new Dictionary<string, int>();

        /// <summary>
        /// Set to true once GenerateTransferts has written a header, and exposed through
        /// Transferts.
        /// </summary>
        private bool _Transferts = false;

        /// <summary>
        /// Set to true after each order header and its lines have been sent, and exposed through
        /// Commandes.
        /// </summary>
        private bool _Commandes = false;

        public bool Transferts
        {
            get
            {
                return _Transferts;
            }
        }

        public bool Commandes
        {
            get
            {
                return _Commandes;
            }
        }

        /// <summary>
        /// Store numbers skipped when the code-based ranking is built; CheckDepots adds at most
        /// one, a depot shared by the stores.
        /// </summary>
        private List<string> _MagasinsExcluPrio = new List<string>();

        public object Tag = null;

        /// <summary>
        /// Keeps the environment only; nothing is loaded until ComputeReappro runs.
        /// </summary>
        public ManageReappro(RepEnvironment Environment)
        {
            _Environment = Environment;
        }

        public static string GetBaseQuery(IParamsValues UserParams)
        {
            StringBuilder query = new StringBuilder();
            // Builds the SELECT and joins shared by all article queries, with no WHERE, so each
            // caller appends its own filter; taxe1 and taxe2 come out as 1 plus the rate, e.g. a
            // 0.2 rate gives 1.2, and as 1 when no valid rate row exists.
            query.Append("SELECT a.no_article AS a_no_article, a.no_libtaille AS a_no_libtaille, a.no_critmod AS a_no_critmod, ");
            query.Append("a.no_magasin AS a_no_magasin, a.stock AS a_stock, a.cde AS a_cde, a.qsm AS a_mini, mod.no_marque AS marq_no_marque, ");
            query.Append("a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pva AS p_pv, COALESCE(tt1.taux,0)+1 AS taxe1, COALESCE(tt2.taux,0)+1 AS taxe2, ");
            query.Append("l.libelle AS l_libelle, l.ordre AS l_ordre, l.no_grille_taille AS l_no_grilletaille, ");
            query.Append("a2.no_article AS art_depot ");

            // Liste des critmods associés
            query.Append("FROM article AS a LEFT JOIN critmod AS c ON (a.no_critmod = c.no_critmod) ");

            // Jointure pour les articles suivants les dépôts associés
            query.Append("LEFT JOIN magasin AS mag ON (a.no_magasin = mag.no_magasin) ");
            // a2 is the article with the same critmod and size in the store whose number equals
            // this store's code_depot; art_depot is null when the store has no such depot article.
            query.Append("LEFT JOIN article AS a2 ON (a.no_critmod = a2.no_critmod AND a.no_libtaille = a2.no_libtaille AND a2.no_magasin = mag.code_depot) ");

            // Jointure pour le modèle
            query.Append("LEFT JOIN modele AS mod ON (mod.no_modele = c.no_modele) ");

            // Jointure pour les tailles
            query.Append("LEFT JOIN libtaille AS l ON (a.no_libtaille = l.no_libtaille) ");

            // Jointure pour le groupe de taxes sur les articles et le magasin d'origine
            query.Append("LEFT JOIN taxe AS tax1 ON (mod.no_groupe_taxe = tax1.no_groupe_taxe AND mag.no_pays = tax1.no_pays AND tax1.ordre = 1) ");
            // Two taxes are looked up per model tax group and store country, the one of order 1
            // and the one of order 10, each through its own rate join.
            query.Append("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = tax1.no_taxe AND ");
            // Only a rate whose date range covers today and whose quarantaine is '0' is matched;
            // {1} is today's date and {0} the literal 0.
            query.AppendFormat("tt1.date_debut <= '{1}' AND tt1.date_fin >= '{1}' AND tt1.no_taxe = tax1.no_taxe AND tt1.quarantaine = '{0}') ", 0, StringSQL.FormatSQLDate(DateTime.Now));
          
            query.Append("LEFT JOIN taxe AS tax2 ON (mod.no_groupe_taxe = tax2.no_groupe_taxe AND mag.no_pays = tax2.no_pays AND tax2.ordre = 10) ");
            query.Append("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = tax2.no_taxe AND ");
            query.AppendFormat("tt2.date_debut <= '{1}' AND tt2.date_fin >= '{1}' AND tt2.no_taxe = tax2.no_taxe AND tt2.quarantaine = '{0}') ", 0, StringSQL.FormatSQLDate(DateTime.Now));

            return query.ToString();
        }

        public string GetQuery(string condition)
        {
            StringBuilder query = new StringBuilder();
            query.Append(GetBaseQuery(_Environment.UserParams));

            // ForcedStockMini above zero replaces the column a.qsm with a constant in the
            // threshold, so every article is compared with the same mini.
            string forcedStockMini = "a.qsm";
            if (_Args.ForcedStockMini > 0) forcedStockMini = _Args.ForcedStockMini.ToString();
            // Filtre sur les articles échus
            query.Append("WHERE ");
            // Keeps rows whose stock is below mini plus safety stock: with mini 10, Fixe 2 gives
            // stock < 12; Pourcentage 25 gives stock < ceil(10 + 10*25/100.0) = 13.
            switch (_Args.StockSecuType)
            {
                case StockSecu.Aucun:
                    query.AppendFormat("a.stock < {0} ", forcedStockMini);
                    break;
                case StockSecu.Fixe:
                    query.AppendFormat("(a.stock < {0} + {1} )", forcedStockMini, _Args.StockSecuValue);
                    break;
                case StockSecu.Pourcentage:
                    query.AppendFormat("(a.stock < ceil({0} + {0} * {1} / 100.0)) ", forcedStockMini, _Args.StockSecuValue);
                    break;
            }
            // Without ForceStockMiniWhen0 an article with qsm 0 is never selected; with it,
            // ForceStockMiniInfA above zero keeps only articles whose qsm is below that bound.
            if (!this._Args.ForceStockMiniWhen0)
            {
                query.Append("AND a.qsm > 0 ");
            }
            if (this._Args.ForceStockMiniWhen0 && _Args.ForceStockMiniInfA > 0)
            {
                query.AppendFormat("AND a.qsm < {0} ", _Args.ForceStockMiniInfA);
            }
            // The extra condition, here the user filter's SQL, is ANDed on only when it is not
            // empty.
            if (condition != "")
            {
                query.Append("AND ");
                query.Append(condition);
            }

            return query.ToString();
        }

        /// <summary>
        /// Adds the depot to _MagasinsExcluPrio only when at least two stores give a usable
        /// code_depot (not null, "", or "0") and all such codes read are equal: "", "D1", "D1"
        /// excludes D1, while "D1", "D2" or a single "D1" excludes nothing.
        /// </summary>
        private void CheckDepots(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool)
        {
            SQLDirectReader _lireMags = new SQLDirectReader(SqlPool, "SELECT code_depot FROM magasin");
            string excludedDepot = "";
            bool done = false;
            _lireMags.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    string code = SqlDataResult.DataReader.GetString(0);
                    if (code != null && code != "0" && code != "")
                    {
                        done = false;
                        if (excludedDepot == "") excludedDepot = code;
                        else
                        {
                            // On the first different code the loop stops with done still false, so
                            // nothing is excluded.
                            if (excludedDepot != code) break;
                            else done = true;
                        }
                    }
                }
            };
            _lireMags.Execute(LoadingTraitment);
            if (done && excludedDepot != "")_MagasinsExcluPrio.Add(excludedDepot);
        }

        private void LoadArticles(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool,
            string Condition)
        {
            SQLDirectReader q = new SQLDirectReader(SqlPool, GetQuery(Condition));
            // The candidate query can scan the whole article table, hence the long timeout of
            // 30*60*1000.
            q.QueryTimeOut = 30 * 60 * 1000;
            q.DatasTraitment += goGetArticles_DatasTraitment;
            q.Execute(LoadingTraitment);
        }

        private void goGetArticles_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Each call rebuilds the short-article maps from scratch, so a second load drops the
            // first one's results.
            _ArtsNeedingReappro.Clear();
            _NoArtsNeedingReappro = new Dictionary<string, bool>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                ArticleKey Key = new ArticleKey(
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_critmod")),
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_libtaille")));
                StockArticle Article = new StockArticle(Key,
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article")));
                Article.Stock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock"));
                Article.StockIdeal = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_mini"));
                // Any ForcedStockMini of zero or more replaces the stored mini for the quantity
                // formulas, and StockIdealOrigin keeps that value.
                if (_Args.ForcedStockMini >= 0) Article.StockIdeal = _Args.ForcedStockMini; // replace by forced
                Article.StockIdealOrigin = Article.StockIdeal;
                // A zero or negative a_cde leaves QteAlreadyOrdered as it was, so only positive
                // quantities on order reduce the need.
                if (SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_cde")) > 0)
                    Article.QteAlreadyOrdered = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_cde"));
                Article.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                Article.PAHC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa_hc"));
                Article.PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pv"));
                Article.Taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                Article.Taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));
                Article.NoMarque = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));
                Article.No_Article_Depot = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("art_depot"));
                Article.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_magasin"));
                // A store that is its own depot gets no depot article, which makes the depot pass
                // in GenerateTransferts skip it.
                if (Article.No_Article_Depot == Article.NoArticle) Article.No_Article_Depot = null;
                switch (_Args.StockSecuType)
                {
                    case StockSecu.Aucun:
                        Article.QteReserve = 0;
                        break;
                    case StockSecu.Fixe:
                        Article.QteReserve = _Args.StockSecuValue;
                        break;
                    case StockSecu.Pourcentage:
                        // Reserve as a rounded-up percent of the mini: mini 10 at 25 gives
                        // ceil(2.5) = 3; the 100d divisor keeps the division in floating point.
                        Article.QteReserve = Convert.ToInt32(Math.Ceiling((Article.StockIdeal) * _Args.StockSecuValue / 100d));
                        break;
                }
                // Example: stock 2, mini 10, Fixe 3, cde 4 gives QteNeeded 10+3-2-4 = 7 and
                // QteDispo 2-13 = -11; the SQL filter ignored cde, so rows already covered by
                // orders drop out here.
                Article.QteNeeded = Article.StockIdeal + Article.QteReserve - Article.Stock - Article.QteAlreadyOrdered;
                // Quantité disponible pour les magasins prioritaires.
                Article.QteDispo = Article.Stock - (Article.StockIdeal + Article.QteReserve);
                // Uniquement les articles dont le stock est inférieur au stock idéal
                if (Article.QteNeeded > 0)
                {
                    AddNewArticle(Article);
                    // _Articles keeps the first object seen per number, so GenerateTransferts can
                    // find a depot article by number and change it in place.
                    if (!_Articles.ContainsKey(Article.NoArticle)) _Articles.Add(Article.NoArticle, Article);
                    if (!_NoArtsNeedingReappro.ContainsKey(Article.NoArticle)) _NoArtsNeedingReappro.Add(Article.NoArticle, false);                    
                }
            }
        }

        public string GetQueryArtReappro(bool Condition)
        {
            StringBuilder query = new StringBuilder();
            query.Append(GetBaseQuery(_Environment.UserParams));
            // Takes every article of the collected critmods in every store, which is what lets any
            // store act as a shipper.
            query.AppendFormat("WHERE a.no_critmod IN ({0}) ", StringSQL.GenerationIN(_No_Critmods));
            // The only call shown passes false, so candidates are not filtered on stock; their
            // QteDispo decides later whether they can give anything.
            if (Condition)
            {
                query.Append("AND ");
                switch (_Args.StockSecuType)
                {
                    case StockSecu.Aucun:
                        query.Append("a.stock > a.qsm ");
                        break;
                    case StockSecu.Fixe:
                        query.AppendFormat("(a.stock > a.qsm + {0}) ", _Args.StockSecuValue);
                        break;
                    case StockSecu.Pourcentage:
                        query.AppendFormat("(a.stock > a.qsm * {0}) ", _Args.StockSecuValue / 100);
                        break;
                }
            }
            return query.ToString();
        }

        private void LoadArticlesReappro(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool)
        {
            // Must run after _No_Critmods is filled; it then loads the brand-to-supplier links
            // used by the order step.
            SQLDirectReader _lireArts = new SQLDirectReader(SqlPool, GetQueryArtReappro(false));
            _lireArts.DatasTraitment += goGetArtReappro_DatasTraitment;
            _lireArts.Execute(LoadingTraitment);

            // The DISTINCT removes repeated brand/supplier pairs, and each brand's list keeps the
            // order the rows arrive in.
            string queryFourns = "SELECT DISTINCT lfm.no_marque AS lfm_nomarq, lfm.no_fournisseur AS lfm_nofourn FROM lienfourmarque AS lfm LEFT JOIN marque AS m ON (m.no_marque = lfm.no_marque)";
            SQLDirectReader _lireFourns = new SQLDirectReader(SqlPool, queryFourns);
            _lireFourns.DatasTraitment += goGetFourns_DatasTraitment;
            _lireFourns.Execute(LoadingTraitment);
        }
        
        private void goGetArtReappro_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Rebuilt from scratch on each call, like the short-article maps.
            _ArtsSupplyingReappro.Clear();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                ArticleKey Key = new ArticleKey(
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_critmod")),
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_libtaille")));
                StockArticle Article = new StockArticle(Key,
                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article")));
                Article.Stock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock"));
                // The candidate mini follows the same forcing rule as the short articles, so both
                // sides use the same threshold.
                int originalMini = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_mini"));                                                
                if (_Args.ForcedStockMini >= 0) originalMini = _Args.ForcedStockMini;                
                Article.StockIdeal = originalMini;
                Article.StockIdealOrigin = Article.StockIdeal;
                Article.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                Article.PAHC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa_hc"));
                Article.PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pv"));
                Article.Taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                Article.Taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));
                Article.NoMarque = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));
                Article.No_Article_Depot = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("art_depot"));
                Article.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_magasin"));

                switch (_Args.StockSecuType)
                {
                    case StockSecu.Aucun:
                        Article.QteReserve = 0;
                        break;
                    case StockSecu.Fixe:
                        Article.QteReserve = _Args.StockSecuValue;
                        break;
                    case StockSecu.Pourcentage:
                        Article.QteReserve = Convert.ToInt32(Math.Ceiling((Article.StockIdeal) * _Args.StockSecuValue / 100d));
                        break;
                }
                // QteAlreadyOrdered is not read from a_cde here, so QteDispo is what matters for a
                // shipper: stock 15, mini 10, Fixe 2 gives 15 - 12 = 3 units it can give.
                Article.QteNeeded = Article.StockIdeal + Article.QteReserve - Article.Stock - Article.QteAlreadyOrdered;
                // Quantité disponible pour les magasins prioritaires.
                Article.QteDispo = Article.Stock - (Article.StockIdeal + Article.QteReserve);

                // A second row for the same key and store replaces the first, keeping one shipper
                // object per store.
                if (_ArtsSupplyingReappro.ContainsKey(Key))
                {
                    if (_ArtsSupplyingReappro[Key].ContainsKey(Article.No_Magasin))
                        _ArtsSupplyingReappro[Key][Article.No_Magasin] = Article;
                    else _ArtsSupplyingReappro[Key].Add(Article.No_Magasin, Article);
                }
                else
                {
                    Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                    d.Add(Article.No_Magasin, Article);
                    _ArtsSupplyingReappro.Add(Key, d);
                }

                // When a short article was loaded first, its object stays in _Articles and this
                // new copy is only kept in _ArtsSupplyingReappro.
                if (!_Articles.ContainsKey(Article.NoArticle)) _Articles.Add(Article.NoArticle, Article);
            }
        }

        private void goGetFourns_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Rebuilt on each call; a brand linked to several suppliers gets every distinct
            // supplier in its list.
            _MarqFourns.Clear();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string lfm_nomarq = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_nomarq"));
                string lfm_nofourn = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_nofourn"));
                if (!_MarqFourns.ContainsKey(lfm_nomarq)) _MarqFourns.Add(lfm_nomarq, new List<string>());
                _MarqFourns[lfm_nomarq].Add(lfm_nofourn);
            }
        }

        /// <summary>
        /// Ajout d'un article dans la liste des articles à réapprovisionner
        /// pour le Réappro. sur stocks d'alerte.
        /// </summary>
        /// <param name="Art">Article à ajouter</param>
        internal void AddNewArticle(StockArticle Art)
        {
            // An empty critmod or size number throws before anything is stored; a second article
            // for the same key and store replaces the first, so each inner dictionary holds one
            // article per store.
            if (Art.Key.NoCritmod == "") throw new ArgumentException(LoadPack.Translate("Le numéro de Critmod ne peut pas être nul !"), "Art.Key.NoCritmod");
            if (Art.Key.NoLibTaille == "") throw new ArgumentException(LoadPack.Translate("Le numéro de LibTaille ne peut pas être nul !"), "Art.Key.NoLibTaille");
            if (_ArtsNeedingReappro.ContainsKey(Art.Key))
            {
                // _ArtsNeedingReappro.ContainsKey(A) [vrai]
                if (_ArtsNeedingReappro[Art.Key].ContainsKey(Art.No_Magasin))
                    _ArtsNeedingReappro[Art.Key][Art.No_Magasin] = Art; // #(A[No_Magasin]) = 1
                else _ArtsNeedingReappro[Art.Key].Add(Art.No_Magasin, Art);
            }
            else
            {
                // _ArtsNeedingReappro.ContainsKey(A) [faux]
                Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                d.Add(Art.No_Magasin, Art);
                _ArtsNeedingReappro.Add(Art.Key, d);
            }
        }

        /// <summary>
        /// Fonction qui se charge de lancer la génération des documents de réapprovisionnement.
        /// </summary>
        public void ComputeReappro(ProgressTraitment ComputeTraitment, ISqlConnectionsPool SqlPool)
        {
            // Declares five progress steps in the order they run: loading, preparation, analysis
            // of existing transfers, transfer generation and order generation.
            ProgressStats Stats = ComputeTraitment.Stats;
            Stats.ClearSteps();
            Stats.AddStep(new ProgressStep()); // Etape 1 : Chargement des articles à mettre en réapprovisionnement
            Stats.AddStep(new ProgressStep()); // Etape 2 : Prépation
            Stats.AddStep(new ProgressStep()); // Etape 3 : Analyse des documents de transferts existants
            Stats.AddStep(new ProgressStep()); // Etape 4 : Génération des documents de transferts
            Stats.AddStep(new ProgressStep()); // Etape 5 : Génération des documents de commandes
            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade++;

            // Formule de filtre complexe
            UserFilterComponent filter = new UserFilterComponent(_Environment.Daemon.SqlPool, _Environment.UserParams, "");
            // The filter component gets the base query and the saved XML filter; its SQLFilter is
            // then passed to LoadArticles as the extra WHERE condition.
            filter.FilterQuery(GetBaseQuery(_Environment.UserParams));
            filter.XMLFilter = _Args.XMLFilter;
            
            // Has to run before PrepareArtToReappro, which reads _MagasinsExcluPrio while ranking
            // stores.
            CheckDepots(ComputeTraitment, SqlPool);

            // Chargement des données
            LoadArticles(ComputeTraitment, SqlPool, filter.SQLFilter);
            // With nothing short the run ends here, leaving Transferts and Commandes false and no
            // document written.
            if (_ArtsNeedingReappro.Count == 0)
            {
                return; // Pas d'article à mettre en réappro.
            }
            
            // Préparation des données
            Stats.ChangeToStep(1, 3);
            Stats.CurrentNbMade++;
            // Fills _No_Critmods, the candidate shippers and both priority maps that every later
            // step depends on.
            PrepareArtToReappro(ComputeTraitment, SqlPool); // AutoPrio ou SavedPrio requiert la transaction

            // The next call cuts needs and shipper stock by earlier open transfers, and receivers
            // already covered are removed from _ArtRPrioritaires.
            Stats.ChangeToStep(2, 3);                        
            // Analyse des transferts existants afin de supprimer les qté nécessaires déjà commandées
            CheckExistingTransferts(ComputeTraitment, SqlPool); // Needs the transaction as some articles are removed from the array

            // Génération des transferts
            Stats.ChangeToStep(3, 3);
            // Transfers need both a ranked receiver and a ranked shipper; the pooled connection is
            // released in finally even when generation throws.
            if (_Args.MethodeReappro != MethReappro.Cde && (_ArtRPrioritaires.Count > 0 && _ArtEPrioritaires.Count > 0))
            {
                IDbConnection connection = SqlPool.GetConnection(ComputeTraitment);
                try
                {
                    GenerateTransferts(ComputeTraitment, connection, Stats);
                }
                finally
                {
                    SqlPool.Delock(connection);
                }
            }

            Stats.ChangeToStep(4, 3);

            // Orders are only considered while at least one ranked receiver still has a positive
            // QteNeeded after the transfers.
            bool stop = true;
            foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> a in this._ArtRPrioritaires)
            {
                foreach (KeyValuePair<string, StockArticle> ma in a.Value)
                {
                    if (ma.Value.QteNeeded > 0)
                    {
                        stop = false;
                        break;
                    }
                }
                if (!stop)
                {
                    break;
                }
            }

            if (!stop && _Args.MethodeReappro != MethReappro.Tra)
            {
                // For each brand with several suppliers, only the highest-priority one is kept if
                // it is active: brand M with F1 and F2 where F2 ranks higher and is active becomes
                // [F2]; if F2 is inactive, M keeps its full list and the first entry is used.
                Dictionary<string, string> toKeep = new Dictionary<string, string>(); // clef NoMarque valeur des NoFourn
                foreach (KeyValuePair<string, List<string>> entryF in _MarqFourns)
                {
                    if (entryF.Value.Count > 1)
                    {
                        Fournisseur fourn = _Args.PrioritesFournisseur.GetHighestPrio(entryF.Value);
                        if (fourn.Actif)
                            toKeep.Add(entryF.Key, fourn.No_Fournisseur);
                    }
                }

                // The lists are replaced after the scan because a dictionary cannot be changed
                // while it is being enumerated.
                foreach (KeyValuePair<string, string> entryK in toKeep)
                {
                    List<string> fournsToUse = new List<string>();
                    fournsToUse.Add(entryK.Value);
                    _MarqFourns[entryK.Key] = fournsToUse;
                }

                // Génération des commandes pour le fabricant (toutes les quantités restantes)
                IDbConnection connection = SqlPool.GetConnection(ComputeTraitment);
                try
                {
                    GenerateCommandes(ComputeTraitment, connection, Stats);
                }
                finally
                {
                    SqlPool.Delock(connection);
                }
            }
        }

        /// <summary>
        /// Chargement des données nécessaires pour les réapprovisionnement, 
        /// calcul des priorités éventuelles (AutoPrio), s'il y a lieu via le
        /// module de calcul de celle-ci.
        /// </summary>
        /// <param name="LoadingTraitment"></param>
        /// <param name="SqlPool"></param>
        private void PrepareArtToReappro(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool)
        {
            // Association Code_Magasin := No_Magasin,
            // qui sera utilisée plus tard
            Dictionary<string, string> codeMagZone = new Dictionary<string, string>();

            // Receivers are sorted by their R priority, so ordrePrio counts 1, 2, 3... in that
            // order; codeMagZone maps each receiver's code to its store number for the code-based
            // ranking below.
            _Args.PrioritesMagasin.MagasinsR.Sort(Magasin.SortByPrioriteR);

            // Cleared here because the loop below refills it from the short articles.
            _No_Critmods.Clear();
            int ordrePrio = 0;


            foreach (Magasin m in _Args.PrioritesMagasin.MagasinsR)
            {
                ordrePrio++;
                if (!codeMagZone.ContainsKey(m.Code_Magasin)) codeMagZone.Add(m.Code_Magasin, m.No_Magasin);
                // With SavedPrio an inactive receiver is skipped entirely; for the other types the
                // loop only collects critmods and sets no rank.
                if (!m.ActifR && _Args.TypePriorite == (int)TypePrio.SavedPrio)
                {
                    // C'est pour l'ajout possible à la volée nécessitant un nouveau calcul des priorités
                }
                else
                {
                    // The critmod list is collected inside the store loop, so it stays empty when
                    // no receiver store passes the test above.
                    foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> a in _ArtsNeedingReappro)
                    {
                        if (!_No_Critmods.Contains(a.Key.NoCritmod))
                            _No_Critmods.Add(a.Key.NoCritmod); // Pour les requêtes suivantes

                        // SavedPrio ranks each short article by its store's position in the sorted
                        // receiver list; an article already placed in _ArtRPrioritaires keeps its
                        // entry.
                        if (_Args.TypePriorite == (int)TypePrio.SavedPrio)
                        {
                            // On liste les priorités enregistrées comportant des magasins réceptionnaires
                            foreach (KeyValuePair<string, StockArticle> ma in a.Value)
                            {
                                if (ma.Value.No_Magasin == m.No_Magasin)
                                {
                                    ma.Value.OrdrePrio = ordrePrio;

                                    if (_ArtRPrioritaires.ContainsKey(ma.Value.Key))
                                    {
                                        if (!_ArtRPrioritaires[ma.Value.Key].ContainsKey(ma.Value.No_Magasin))
                                            _ArtRPrioritaires[ma.Value.Key].Add(ma.Value.No_Magasin, ma.Value);
                                    }
                                    else
                                    {
                                        Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                                        d.Add(ma.Value.No_Magasin, ma.Value);
                                        _ArtRPrioritaires.Add(ma.Value.Key, d);
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // Run here because it needs the complete _No_Critmods list built just above.
            LoadArticlesReappro(LoadingTraitment, SqlPool); // Liste de tous les articles possibles à ramener dans les magasins prio

            // Gestion des priorités en interne ou externe
            Dictionary<string, string> codes = null;
            // AutoPrio and SavedPrio return a code string per critmod. ForcedPrio ranks suppliers
            // directly and gives every critmod its active receivers, in their order, as its code.
            switch ((TypePrio)_Args.TypePriorite)
            {
                case TypePrio.AutoPrio:

                    // AutoPrio hands the critmods and the sale and movement reference dates to the
                    // priority module, which returns one code string per critmod.
                    CalculPrioReapro calcul = new CalculPrioReapro();
                    codes = calcul.Calcul(_Environment.Daemon.SqlPool, LoadingTraitment, _No_Critmods, _Environment.UserParams, _Args.DateRefVte, _Args.DateRefMvt);
                    break;
                case TypePrio.ForcedPrio:

                    // ForcedPrio ranks active shippers in E-priority order and continues from
                    // ordrePrio, which is now the number of receivers, counting down once per
                    // matching article: with 3 receivers, the first two shipping articles get 3
                    // and 2.
                    _Args.PrioritesMagasin.MagasinsE.Sort(Magasin.SortByPrioriteE);
                    foreach (Magasin m in _Args.PrioritesMagasin.MagasinsE)
                    {
                        if (!m.ActifE) continue;
                        foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> a in _ArtsSupplyingReappro)
                        {
                            foreach (KeyValuePair<string, StockArticle> ma in a.Value)
                            {
                                if (m.No_Magasin == ma.Key)
                                {
                                    ma.Value.OrdrePrio = ordrePrio--;

                                    if (_ArtEPrioritaires.ContainsKey(ma.Value.Key))
                                    {
                                        if (!_ArtEPrioritaires[ma.Value.Key].ContainsKey(ma.Value.No_Magasin))
                                            _ArtEPrioritaires[ma.Value.Key].Add(ma.Value.No_Magasin, ma.Value);
                                    }
                                    else
                                    {
                                        Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                                        d.Add(ma.Value.No_Magasin, ma.Value);
                                        _ArtEPrioritaires.Add(ma.Value.Key, d);
                                    }
                                }
                            }
                        }
                    }

                    // Every critmod then gets the same code, the active receivers' codes joined by
                    // dots, e.g. "0601.0622".
                    List<string> codesR = new List<string>();
                    foreach (Magasin m in _Args.PrioritesMagasin.MagasinsR)
                        if (m.ActifR) codesR.Add(m.Code_Magasin);
                    codes = new Dictionary<string, string>();
                    foreach (string noCritmod in _No_Critmods)
                        codes.Add(noCritmod, string.Join(".", codesR.ToArray()));
                    break;
                case TypePrio.SavedPrio:

                    // Il faut la trans.
                    CalculPrioReapro calculSav = new CalculPrioReapro();
                    // SavedPrio only loads the codes here. The code-based ranking below then ranks
                    // its suppliers.
                    codes = calculSav.GetCodesReappro(_Environment.Daemon.SqlPool, LoadingTraitment, _No_Critmods, _Environment.UserParams);
                    break;
                default:
                    // Any other priority type stops the run with an exception before anything is
                    // written.
                    throw new NotImplementedException("Type de priorité non définie !");
            }

            // Gestion des articles pouvant fournir les marchandises manquantes
            // Seuls ceux appartenant aux magasins prio expéditeurs pour le cas
            // AutoPrio et SavedPrio

            if (codes != null)
            {
                foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> a in _ArtsSupplyingReappro)
                {
                    // A critmod without a code gets no code-based rank, so its articles only keep
                    // what the branches above gave them.
                    if (!codes.ContainsKey(a.Key.NoCritmod)) continue;
                    string code = codes[a.Key.NoCritmod];
                    // code contient les magasins récepteurs de priorité r + e
                    if (code != null && code != "")
                    {

                        #region Régles appliquées sur l'ordre de remplissage R 

                        // Only codes of stores in the receiver list are kept; unknown codes are
                        // dropped before the ranks are counted.
                        List<string> lCodesMags = new List<string>();
                        string[] splitCodes = code.Split('.');
                        foreach (string cod in splitCodes)
                        {
                            if (codeMagZone.ContainsKey(cod))
                                lCodesMags.Add(cod);
                        }

                        // i follows each store's position in the filtered code list and is raised
                        // before the skip checks, so an excluded store still uses up a rank: with
                        // A.B.C and B excluded, A gets 1 and C gets 3.
                        int i = 0;

                        foreach (string codMag in lCodesMags)
                        {
                            string nomag = codeMagZone[codMag];
                            i++;

                            // The shared depot found by CheckDepots is never ranked as a receiver
                            // or a shipper.
                            if (_MagasinsExcluPrio.Contains(nomag))
                                continue;

                            // A store with no short article for this key is passed over, but its
                            // position is still counted.
                            if (!_ArtsNeedingReappro.ContainsKey(a.Key))
                                continue;

                            if (_ArtsNeedingReappro[a.Key].ContainsKey(nomag))
                            {
                                StockArticle art = _ArtsNeedingReappro[a.Key][nomag];
                                art.OrdrePrio = i;

                                if (_ArtRPrioritaires.ContainsKey(art.Key))
                                {
                                    if (!_ArtRPrioritaires[art.Key].ContainsKey(art.No_Magasin))
                                        _ArtRPrioritaires[art.Key].Add(art.No_Magasin, art);
                                }
                                else
                                {
                                    Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                                    d.Add(art.No_Magasin, art);
                                    _ArtRPrioritaires.Add(art.Key, d);
                                }
                            }
                        }
                        #endregion


                        #region Règles appliquées pour les magasins expéditeurs

                        // Il faut envoyer dans l'autre sens (du moins souvent au dessus au moins prioritaire au plus bas)
                        lCodesMags.Reverse();
                        // The list has been reversed and i is one past the last position, so
                        // counting down gives each shipper the same rank as its receiver position:
                        // for "0601.0622", 0622 is inserted first with rank 2, then 0601 with rank
                        // 1.
                        i++;

                        foreach (string codMag in lCodesMags)
                        {
                            string nomag = codeMagZone[codMag];

                            // i goes down before the skip checks, so excluded or missing stores
                            // still use up their rank.
                            i--;

                            if (_MagasinsExcluPrio.Contains(nomag))
                                continue;

                            if (!_ArtsSupplyingReappro.ContainsKey(a.Key))
                                continue;

                            if (_ArtsSupplyingReappro[a.Key].ContainsKey(nomag))
                            {
                                StockArticle art = _ArtsSupplyingReappro[a.Key][nomag];
                                art.OrdrePrio = i;

                                if (_ArtEPrioritaires.ContainsKey(art.Key))
                                {
                                    if (!_ArtEPrioritaires[art.Key].ContainsKey(art.No_Magasin))
                                        _ArtEPrioritaires[art.Key].Add(art.No_Magasin, art);
                                }
                                else
                                {
                                    Dictionary<string, StockArticle> d = new Dictionary<string, StockArticle>();
                                    d.Add(art.No_Magasin, art);
                                    _ArtEPrioritaires.Add(art.Key, d);
                                }
                            }
                        }
                        #endregion

                    }
                }
            }
        }

        private void CheckExistingTransferts(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool)
        {
            OpTypeGenerationTra flag2 = OpTypeGenerationTra.ReapproSAAlertes;
            // Open transfers are those of the transfer operation with an incoming, internal or
            // parcel type.
            int[] flag = new int[]{
                StringSQL.ComputeFlagTra(OpTra.Transfert, TypeTra.Entrant),
                StringSQL.ComputeFlagTra(OpTra.Transfert, TypeTra.Interne),
                StringSQL.ComputeFlagTra(OpTra.Transfert, TypeTra.ParPaquet)};

            StringBuilder query = new StringBuilder();
            // The open quantity of a detail line is qt_d minus qt_t minus qt_a, summed per
            // receiving and shipping article pair.
            query.Append("SELECT d.no_articlec AS d_no_articlec, d.no_articled AS d_no_articled, (SUM(d.qt_d) - SUM(d.qt_t) - SUM(d.qt_a)) AS qte ");
            query.Append("FROM dettra AS d LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) ");
            query.Append("LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) ");
            // Only headers not yet updated (or with maj 1) that were created by this alert
            // replenishment count, which is the flag2 value GenerateTransferts writes.
            query.AppendFormat("WHERE (e.maj = {0} OR e.maj = {1}) AND flag2 = {2} ", (int)OpMaj.NonMisAJour, 1, (int)flag2);
            query.AppendFormat("AND e.flag IN ({0}) ", StringSQL.GenerationIN(flag));
            // Limited to transfers toward the currently short articles; this relies on
            // _NoArtsNeedingReappro, filled by the loading step.
            query.AppendFormat("AND d.no_articlec IN ({0}) ", StringSQL.GenerationIN(_NoArtsNeedingReappro.Keys));
            query.Append("GROUP BY d.no_articlec, d.no_articled");
        
            SQLDirectReader _lireCdes = new SQLDirectReader(SqlPool, query.ToString());
            _lireCdes.DatasTraitment += readerExistingCdes_DatasTraitment;
            _lireCdes.Execute(LoadingTraitment);

            // Changes the shared StockArticle objects in place, so GenerateTransferts works from
            // the reduced needs and stock.
            foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> a in _ArtRPrioritaires)
            {
                if (!_Environment.UserParams.Comportement.DTFromReapproOnly)
                    flag2 = OpTypeGenerationTra.Aucun;
                // The loop walks a copy so receivers whose need is now covered can be removed from
                // the real dictionary during it.
                Dictionary<string, StockArticle> copyReceptors = new Dictionary<string, StockArticle>(_ArtRPrioritaires[a.Key]);
                foreach (KeyValuePair<string, StockArticle> m in copyReceptors)
                {
                    if (_ArtsAlreadyOrdered.ContainsKey(m.Value.NoArticle))
                    {
                        // Example: need 5 with 3 pending gives 2; with 6 pending it falls to -1
                        // and the receiver is removed.
                        m.Value.QteNeeded -= _ArtsAlreadyOrdered[m.Value.NoArticle];
                        if (m.Value.QteNeeded <= 0)
                        {
                            _ArtRPrioritaires[m.Value.Key].Remove(m.Key);
                        }
                    }
                }

                Dictionary<string, StockArticle> copySuppliers;
                // Keys with receivers but no ranked shipper get an empty copy and no shipper
                // adjustment.
                if (_ArtEPrioritaires.ContainsKey(a.Key)) copySuppliers = new Dictionary<string, StockArticle>(_ArtEPrioritaires[a.Key]);
                else copySuppliers = new Dictionary<string, StockArticle>();
                foreach (KeyValuePair<string, StockArticle> m in copySuppliers)
                {
                    if (_ArtsAlreadySupplying.ContainsKey(m.Value.NoArticle))
                    {
                        // A shipper with stock 8 and QteDispo 3 that already has 2 units leaving
                        // drops to stock 6 and QteDispo 1.
                        m.Value.QteDispo -= _ArtsAlreadySupplying[m.Value.NoArticle];
                        m.Value.Stock -= _ArtsAlreadySupplying[m.Value.NoArticle];
                    }
                }
            }
        }        

        private void readerExistingCdes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                string noArticleC = "", noArticleD = "";
                int qte = 0;

                noArticleD = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("d_no_articled"));
                noArticleC = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("d_no_articlec"));
                qte = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("qte"));
                // Negative open sums are ignored, so returns never increase a need.
                if (qte < 0) continue;

                // The same article can appear on several rows, so quantities are added up both per
                // receiving and per shipping article.
                if (!_ArtsAlreadyOrdered.ContainsKey(noArticleC)) _ArtsAlreadyOrdered.Add(noArticleC, qte);
                else _ArtsAlreadyOrdered[noArticleC] += qte;

                if (!_ArtsAlreadySupplying.ContainsKey(noArticleD)) _ArtsAlreadySupplying.Add(noArticleD, qte);
                else _ArtsAlreadySupplying[noArticleD] += qte;
            }
        }

        /// <summary>
        /// Key for one transfer line, covering one critmod between one shipping and one receiving
        /// store; as a struct it compares by its three strings, so details with the same triple
        /// land on the same line.
        /// </summary>
        private struct CritMagsIndex
        {
            public string No_Critmod;
            public string No_MagE;
            public string No_MagR;

            public CritMagsIndex(string crit, string magE, string magR)
            {
                No_Critmod = crit;
                No_MagE = magE;
                No_MagR = magR;
            }
        }

        private class _lTransfert
        {
            /// <summary>
            /// Transfer lines grouped by critmod and store pair; Add creates the line the first
            /// time an index is seen.
            /// </summary>
            public Dictionary<CritMagsIndex, _lLigneTransfert> Lignes = new Dictionary<CritMagsIndex, _lLigneTransfert>();

            public void Add(CritMagsIndex Index, _lDetailTransfert Detail)
            {
                if (Lignes.ContainsKey(Index))
                {
                    Lignes[Index].Add(Detail);
                }
                else
                {
                    _lLigneTransfert l = new _lLigneTransfert();
                    l.Add(Detail);
                    Lignes.Add(Index, l);
                }
            }
        }

        private class _lLigneTransfert
        {
            /// <summary>
            /// Details of one line keyed by shipping article number; a repeated shipping article is
            /// merged into the existing detail.
            /// </summary>
            public Dictionary<string, _lDetailTransfert> Tailles = new Dictionary<string, _lDetailTransfert>();

            public void Add(_lDetailTransfert DetailToAdd)
            {
                // Merging goes through _lDetailTransfert.Add, which throws if the receiving
                // article differs.
                if (Tailles.ContainsKey(DetailToAdd.No_ArtE)) Tailles[DetailToAdd.No_ArtE].Add(DetailToAdd);
                else Tailles.Add(DetailToAdd.No_ArtE, DetailToAdd);
            }
        }

        private class _lDetailTransfert
        {
            public string No_ArtE;
            public string No_ArtR;
            public string No_Taille;
            public int Qte_D;
            public int Qte_M;
            public decimal PAD, PAC, PaModif;
            public decimal PVD, PVC;
            public decimal TaxeD1, TaxeD2, TaxeC1, TaxeC2;

            public _lDetailTransfert(string No_ArtE, string No_ArtR, int Qte_D, int Qte_M)
            {
                this.No_ArtE = No_ArtE;
                this.No_ArtR = No_ArtR;
                this.Qte_D = Qte_D;
                this.Qte_M = Qte_M;
            }

            public void Add(_lDetailTransfert OtherDetail)
            {
                // Only details with the same shipping and receiving articles may be merged; then
                // both quantities are summed.
                if (No_ArtE != OtherDetail.No_ArtE || No_ArtR != OtherDetail.No_ArtR) throw new ArgumentException("void Add(_lDetailTransfert OtherDetail)");
                Qte_D += OtherDetail.Qte_D;
                Qte_M += OtherDetail.Qte_M;
            }
        }        

        /// <summary>
        /// Fonction privée qui se charge de la génération des transferts pour le réapprovisionnement automatique
        /// </summary>
        private void GenerateTransferts(ProgressTraitment LoadingTraitment,
            IDbConnection SqlConnection, ProgressStats Stats)
        {
            // Per article key, the final store-pair transfers after consolidation; nothing is
            // written to the database until every key has been processed.
            Dictionary<ArticleKey, Dictionary<CoupleMags, Transfert>> artTransfs = new Dictionary<ArticleKey, Dictionary<CoupleMags, Transfert>>();

            // Génération du transfert articles par articles
            foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> ssa in _ArtsNeedingReappro)
            {

                // Built anew for each key; the passes below add one unit at a time to it, and it
                // is rebuilt during consolidation.
                Dictionary<CoupleMags, Transfert> transfs = new Dictionary<CoupleMags, Transfert>();
                // A key is only worked on when it has both ranked receivers and ranked shippers.
                if (!_ArtRPrioritaires.ContainsKey(ssa.Key) || !_ArtEPrioritaires.ContainsKey(ssa.Key)) continue;

                bool continueTransfer = true;
                // Depot pass: each round gives one unit from the depot to every receiver still
                // short, and rounds repeat while any unit moved; depot stock 2 with A short 2 and
                // B short 1 gives A 1 and B 1, then stops with A still short.
                while (continueTransfer) // To stop when no more transfer needed.
                {
                    continueTransfer = false;
                    // Repart pour un tour pour chaque article de la black-list
                    foreach (KeyValuePair<string, StockArticle> ss in _ArtRPrioritaires[ssa.Key])
                    {
                        //Exemple avec chaussure 100/00/36

                        //No_Magasin = 7000 ,  Code_Magasin = 0601
                        //No_Magasin = 9000 ,  Code_Magasin = 0622

                        // s : NoMag	NoArt		Stock	Stock Ideal 	Commandé	No_Article_Dépot
                        // sse[7000] = 0601	1		0		0				0			1
                        // sse[9000] = 0622	2		1		1				0			0

                        // Dictionnaire transf 

                        // transf[( 0601 , 0622 )]-->( Art_Exp = 0601-1 , Art_Dest = 0622-2 , Qte = 1 )   
                        if (ss.Value.QteNeeded <= 0) continue;
                        else if (ss.Value.No_Article_Depot != null && _Articles.ContainsKey(ss.Value.No_Article_Depot))
                        {
                            // The depot article comes from _Articles, not from the shipper
                            // ranking, so an unranked depot can still give, and its Stock is
                            // lowered directly.
                            StockArticle Depot = _Articles[ss.Value.No_Article_Depot];
                            if (Depot.Stock > 0)
                            {
                                continueTransfer = true;
                                Transfert t = new Transfert();
                                t.Art_Dest = ss.Value;
                                t.Art_Exp = Depot;
                                t.Qte = 1;
                                ss.Value.QteNeeded -= t.Qte;
                                ss.Value.QteDispo += t.Qte;
                                Depot.QteDispo -= t.Qte;
                                Depot.QteNeeded += t.Qte;
                                Depot.Stock -= t.Qte;
                                // The transfer is recorded under the depot/receiver store pair;
                                // the depot's QteNeeded rises by what it gives.
                                CoupleMags cm = new CoupleMags(Depot.No_Magasin, ss.Value.No_Magasin);
                                if (transfs.ContainsKey(cm)) transfs[cm].Qte += t.Qte;
                                else transfs.Add(cm, t);
                            }
                        }
                    }
                }

                // Il a ensuite fallu repérer les articles non compris dans la whitelist ou la blacklist
                // on va se servir de s2 composé des articles de s

                //Exemple avec chaussure 100/00/36
                // Ici s (qui a été l'un des paramètres de départ commençait en cours de parcours avec s4)
                // car le 0601 est passé dans le sens inverse.

                //No_Magasin = 7000 ,  Code_Magasin = 0601
                //No_Magasin = 9000 ,  Code_Magasin = 0622

                // NoMag	NoArt		Stock	Stock Ideal 	Commandé
                // s[7000] = 0601	1		0		0				0		
                // s[9000] = 0622	2		0		1				1  	

                // Dictionnaire transf
                // transf[( 0601 , 0622 )]-->( Art_Exp = 0601-1 , Art_Dest = 0622-2 , Qte = 1 )   

                // Reproduit ensuite la même chose avec le magasin réceptioniste de priorité suivante 
                foreach (KeyValuePair<string, StockArticle> ss in _ArtRPrioritaires[ssa.Key])
                {
                    // Second pass: receivers whose need is covered once the reserve is left aside
                    // are skipped; the rest take one unit at a time in turn from each shipper, and
                    // each do loop ends after a full round with no eligible shipper.
                    if (ss.Value.QteNeeded <= 0 || (ss.Value.QteNeeded - ss.Value.QteReserve) <= 0) continue;
                    bool finished = false;
                    do
                    {
                        continueTransfer = false;
                        foreach (KeyValuePair<string, StockArticle> s5 in _ArtEPrioritaires[ssa.Key])
                        {
                            // First only shippers above mini plus reserve give, and never to their
                            // own store; with need 5 and reserve 2, units move until the need
                            // reaches 2, so 3 units.
                            if (s5.Value.QteDispo > 0 && ss.Value.No_Magasin != s5.Value.No_Magasin)
                            {
                                continueTransfer = true;
                                CoupleMags cm = new CoupleMags(s5.Value.No_Magasin, ss.Value.No_Magasin);
                                Transfert t = new Transfert();
                                if (!transfs.ContainsKey(cm))
                                {
                                    t.Art_Dest = ss.Value;
                                    t.Art_Exp = s5.Value;
                                    t.Qte = 1;
                                    transfs.Add(cm, t);
                                }
                                else transfs[cm].Qte += 1;
                                // Only QteNeeded and QteDispo move here; shipper Stock is left
                                // unchanged, unlike in the depot pass.
                                UpdateStockArticle(s5.Value, ss.Value, 1);
                                if (ss.Value.QteNeeded - ss.Value.QteReserve <= 0)
                                {
                                    finished = true;
                                    continueTransfer = false;
                                    break;
                                }
                            }
                        }
                    }
                    while (continueTransfer);

                    // If that did not cover the need, shippers may dip into their reserve: stock
                    // 11, mini 10, reserve 2 gives QteDispo -1 but QteDispo + QteReserve = 1, so
                    // one more unit.
                    if (!finished)
                    {
                        do
                        {
                            continueTransfer = false;
                            foreach (KeyValuePair<string, StockArticle> s5 in _ArtEPrioritaires[ssa.Key])
                            {
                                // QteDispo + QteReserve is stock minus mini, so here a shipper
                                // gives down to its mini but not below.
                                if ((s5.Value.QteDispo + s5.Value.QteReserve) > 0 && ss.Value.No_Magasin != s5.Value.No_Magasin)
                                {
                                    continueTransfer = true;
                                    CoupleMags cm = new CoupleMags(s5.Value.No_Magasin, ss.Value.No_Magasin);

                                    Transfert t = new Transfert();
                                    if (!transfs.ContainsKey(cm))
                                    {
                                        t.Art_Dest = ss.Value;
                                        t.Art_Exp = s5.Value;
                                        t.Qte = 1;
                                        transfs.Add(cm, t);
                                    }
                                    else transfs[cm].Qte += 1;
                                    UpdateStockArticle(s5.Value, ss.Value, 1);
                                    if (ss.Value.QteNeeded - ss.Value.QteReserve <= 0)
                                    {
                                        finished = true;
                                        continueTransfer = false;
                                        break;
                                    }
                                }
                            }
                        }
                        while (continueTransfer);
                    }
                }
                // Car 0622 est indiqué dans les deux ArtsSupplyingReappro et ArtRPrioritaires ! TEST de la priorité

                // Un raisonnement plus drastique : Tout transférer
                if (_Args.StockSecuType != StockSecu.Aucun)
                    foreach (KeyValuePair<string, StockArticle> ss in _ArtRPrioritaires[ssa.Key])
                    {
                        // Third pass, run only with a safety stock: receivers now aim at their
                        // full need including reserve, first from shippers above mini plus
                        // reserve, then from shippers above mini.
                        bool finished = false;
                        if (ss.Value.QteNeeded > 0)
                        {
                            do
                            {
                                continueTransfer = false;
                                foreach (KeyValuePair<string, StockArticle> s5 in _ArtEPrioritaires[ssa.Key])
                                {
                                    if (s5.Value.QteDispo > 0 && ss.Value.No_Magasin != s5.Value.No_Magasin)
                                    {
                                        continueTransfer = true;
                                        CoupleMags cm = new CoupleMags(s5.Value.No_Magasin, ss.Value.No_Magasin);
                                        Transfert t = new Transfert();
                                        if (!transfs.ContainsKey(cm))
                                        {
                                            t.Art_Dest = ss.Value;
                                            t.Art_Exp = s5.Value;
                                            t.Qte = 1;
                                            transfs.Add(cm, t);
                                        }
                                        else transfs[cm].Qte += 1;
                                        UpdateStockArticle(s5.Value, ss.Value, 1);
                                        if (ss.Value.QteNeeded <= 0)
                                        {
                                            finished = true;
                                            continueTransfer = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            while (continueTransfer);
                            if (!finished)
                            {
                                do
                                {
                                    continueTransfer = false;
                                    foreach (KeyValuePair<string, StockArticle> s5 in _ArtEPrioritaires[ssa.Key])
                                    {
                                        // In the reserve step, enumeration stops at the first
                                        // shipper whose rank is not above the receiver's, so only
                                        // shippers met before it can give below their reserve.
                                        if (s5.Value.OrdrePrio <= ss.Value.OrdrePrio)
                                            break;
                                        if ((s5.Value.QteDispo + s5.Value.QteReserve) > 0 && ss.Value.No_Magasin != s5.Value.No_Magasin)
                                        {
                                            continueTransfer = true;
                                            CoupleMags cm = new CoupleMags(s5.Value.No_Magasin, ss.Value.No_Magasin);

                                            Transfert t = new Transfert();
                                            if (!transfs.ContainsKey(cm))
                                            {
                                                t.Art_Dest = ss.Value;
                                                t.Art_Exp = s5.Value;
                                                t.Qte = 1;
                                                transfs.Add(cm, t);
                                            }
                                            else transfs[cm].Qte += 1;
                                            UpdateStockArticle(s5.Value, ss.Value, 1);
                                            if (ss.Value.QteNeeded <= 0)
                                            {
                                                continueTransfer = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                while (continueTransfer);
                            }
                        }
                    }

                // Optimisation du transfert car il y avait des doublons d'articles lissés sur plusieurs magasins destination
                // depuis le meme magasin expéditeur
                Dictionary<string, QteMag> mE = new Dictionary<string, QteMag>();
                Dictionary<string, QteMag> mR = new Dictionary<string, QteMag>();

                // Consolidation: units are totalled per shipping store (mE) and per receiving
                // store (mR), the pair list is cleared, and shippers are matched to receivers
                // again; E1→R1 2, E2→R1 1, E1→R2 1 gives E1 3, E2 1, R1 3, R2 1.
                foreach (KeyValuePair<CoupleMags, Transfert> s4 in transfs)
                {
                    if (mE.ContainsKey(s4.Key.NoMagE)) mE[s4.Key.NoMagE].Qte += s4.Value.Qte;
                    else
                    {
                        mE.Add(s4.Key.NoMagE, new QteMag(s4.Key.NoMagE, s4.Value.Qte));
                    }
                    if (mR.ContainsKey(s4.Key.NoMagR)) mR[s4.Key.NoMagR].Qte += s4.Value.Qte;
                    else mR.Add(s4.Key.NoMagR, new QteMag(s4.Key.NoMagR, s4.Value.Qte));
                }
                transfs.Clear();

                List<QteMag> listE = new List<QteMag>(mE.Values);
                List<QteMag> listR = new List<QteMag>(mR.Values);
                // QteMag sorts in descending order, so the largest shippers and receivers are
                // matched first.
                listE.Sort();
                listR.Sort();

                foreach (QteMag qmr in listR)
                {
                    int QteR = qmr.Qte;
                    // Every receiver in mR came from _ArtRPrioritaires for this key, so this
                    // lookup finds it.
                    StockArticle ArtR = _ArtRPrioritaires[ssa.Key][qmr.No_Mag];
                    bool ok = false;
                    bool exists = false;

                    // D'abord on regarde s'il n'y a pas un magasin prio E possédant le stock exact
                    foreach (KeyValuePair<string, StockArticle> s5 in _ArtEPrioritaires[ssa.Key])
                    {
                        if (!mE.ContainsKey(s5.Value.No_Magasin)) continue;
                        // exists becomes true as soon as any ranked shipper has units in mE, even
                        // if no exact match is found.
                        exists = true;
                        QteMag qme = mE[s5.Value.No_Magasin];
                        // A ranked shipper whose remaining total equals the receiver's exactly
                        // sends everything in one transfer; its shipping article comes from the
                        // candidate map by key and store.
                        if (qme.Qte == QteR)
                        {
                            Transfert t = new Transfert();
                            t.Qte = QteR;
                            t.Art_Dest = ArtR;
                            t.Art_Exp = _ArtsSupplyingReappro[new ArticleKey(ArtR.Key.NoCritmod, ArtR.Key.NoLibTaille)][qme.No_Mag];
                            qme.Qte -= t.Qte;
                            transfs.Add(new CoupleMags(qme.No_Mag, ArtR.No_Magasin), t);
                            ok = true;
                            break;
                        }
                    }

                    // Only when no ranked shipper is in mE, e.g. when only the depot gave: first
                    // an exact match over all shippers, then a greedy split.
                    if (!exists && !ok)
                    {
                        foreach (QteMag qme in listE)
                        {
                            if (qme.Qte == QteR)
                            {
                                Transfert t = new Transfert();
                                t.Qte = QteR;
                                t.Art_Dest = ArtR;
                                t.Art_Exp = _ArtsSupplyingReappro[new ArticleKey(ArtR.Key.NoCritmod, ArtR.Key.NoLibTaille)][qme.No_Mag];
                                qme.Qte -= t.Qte;
                                transfs.Add(new CoupleMags(qme.No_Mag, ArtR.No_Magasin), t);
                                ok = true;
                                break;
                            }
                        }

                        // Greedy split in descending order: need 3 with E1 2 and E2 2 takes 2 from
                        // E1 and 1 from E2; shippers already emptied can yield zero-quantity
                        // entries.
                        if (!ok)
                            foreach (QteMag qme in listE)
                            {
                                Transfert t = new Transfert();
                                t.Art_Dest = ArtR;
                                t.Art_Exp = _ArtsSupplyingReappro[new ArticleKey(ArtR.Key.NoCritmod, ArtR.Key.NoLibTaille)][qme.No_Mag];
                                if (QteR >= qme.Qte)
                                    t.Qte = qme.Qte;
                                else t.Qte = QteR;
                                transfs.Add(new CoupleMags(qme.No_Mag, ArtR.No_Magasin), t);
                                qme.Qte -= t.Qte;
                                QteR -= t.Qte;
                                if (QteR == 0)
                                {
                                    ok = true;
                                    break;
                                }
                            }
                    }

                    // If still not served, the need is split greedily over shippers that are in
                    // the ranking for this key.
                    if (!ok) // car non servi dans la forme prioritaire ci-dessus
                    {
                        foreach (QteMag qme in listE)
                        {
                            if (_ArtEPrioritaires.ContainsKey(ssa.Key) && _ArtEPrioritaires[ssa.Key].ContainsKey(qme.No_Mag))
                            {
                                StockArticle ArtE = _ArtEPrioritaires[ssa.Key][qme.No_Mag];
                                Transfert t = new Transfert();
                                t.Art_Dest = ArtR;
                                t.Art_Exp = ArtE;
                                if (QteR >= qme.Qte)
                                    t.Qte = qme.Qte;
                                else t.Qte = QteR;
                                qme.Qte -= t.Qte;
                                transfs.Add(new CoupleMags(qme.No_Mag, ArtR.No_Magasin), t);
                                QteR -= t.Qte;
                                if (QteR == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Each key is added once, since the outer loop visits each key of
                // _ArtsNeedingReappro once.
                artTransfs.Add(ssa.Key, transfs);
            }


            #region Enregistrement des transferts générées

            // All details are grouped into lines by critmod and store pair before anything is
            // inserted, so every size of a model going between two stores ends up on one line.
            _lTransfert trans = new _lTransfert();

            foreach (KeyValuePair<ArticleKey, Dictionary<CoupleMags, Transfert>> entryART in artTransfs)
            {
                foreach (KeyValuePair<CoupleMags, Transfert> entrytrans in entryART.Value)
                {
                    // Created on every pass but only stored when its index is new; otherwise the
                    // detail joins the existing line.
                    _lLigneTransfert ligneTransfert = new _lLigneTransfert();

                    StockArticle s = entrytrans.Value.Art_Exp;
                    StockArticle r = entrytrans.Value.Art_Dest;

                    //articles dans la même famille
                    //s[7000] = 0601	1		0		0				0		
                    //s[9000] = 0622	2		0		1				1  		

                    //artsNeedingReappro[9000] = 0622	2		0		1				1  		
                    //artsSupReappro[7000] = 0601	1		0		0				0		

                    //No_Article_Depot = 1 (0601 possède la qté en stock demandée par 0622)

                    // Dictionnaire des transferts = 
                    // transf[( 0601 , 0622 )]-->( Art_Exp = 0601-1 , Art_Dest = 0622-2 , Qte = 1 )   

                    if (entrytrans.Value.Qte > 0)
                    {
                        // Entries left at zero by the greedy splits are dropped by the quantity
                        // check above.
                        _lDetailTransfert detailTransfert = new _lDetailTransfert(s.NoArticle, r.NoArticle, entrytrans.Value.Qte, 0);
                        detailTransfert.No_Taille = entryART.Key.NoLibTaille;

                        // Shipper-side price and tax values fill the D fields, receiver-side
                        // values the C fields.
                        detailTransfert.PAD = s.PA;
                        detailTransfert.PAC = r.PA;
                        detailTransfert.PaModif = detailTransfert.PAD; // pour fabricant
                        detailTransfert.PVD = s.PV;
                        detailTransfert.PVC = r.PV;
                        detailTransfert.TaxeD1 = s.Taxe1;
                        detailTransfert.TaxeD2 = s.Taxe2;
                        detailTransfert.TaxeC1 = r.Taxe1;
                        detailTransfert.TaxeC2 = r.Taxe2;

                        // The store pair comes from the articles themselves, so a depot transfer
                        // is grouped under the depot's store number.
                        CritMagsIndex cri = new CritMagsIndex(entryART.Key.NoCritmod, entrytrans.Value.Art_Exp.No_Magasin,
                            entrytrans.Value.Art_Dest.No_Magasin);
                        if (!trans.Lignes.ContainsKey(cri))
                        {
                            ligneTransfert.Add(detailTransfert);
                            trans.Lignes.Add(cri, ligneTransfert);
                        }
                        else trans.Lignes[cri].Add(detailTransfert);
                    }
                }
            }

            //Enregistrement du transfert.
            if (trans.Lignes.Count == 0) return;
            // From here on exactly one header holds every generated line.
            _Transferts = true;

            // The transfer step's progress total is the number of lines to write.
            Stats.ChangeToStep(3, trans.Lignes.Count);

            string TableReplication = "enttra";
            // flag is built from ModeTransfert as an internal transfer, and flag2 marks it as
            // alert replenishment so CheckExistingTransferts finds its open lines on a later run.
            Field[] mfsEn3 =  {
                                new Field("no_collection", _Environment.UserParams.Comportement.CollectionDefaut),
                                new Field("date_ent", DateTime.Now),
                                new Field("libelle", string.Format("Transferts pour réappro. du {0}", DateTime.Now)),
                                new Field("coef_pa", 1),
                                new Field("maj", Convert.ToInt32(OpMaj.NonMisAJour)),
                                new Field("flag", StringSQL.ComputeFlagTra((OpTra)_Args.ModeTransfert, TypeTra.Interne ) ),
                                new Field("flag2", (int)OpTypeGenerationTra.ReapproSAAlertes)};

            InstructionInsert InstInsertEnt = new InstructionInsert(
                TableReplication,
                mfsEn3,
                new AutoCode("code_ent", "no_collection", ""));

            Operation op = new Operation();
            op.Instructions.Add(InstInsertEnt);
            // The header is inserted alone first because its internal number has to be set on
            // every line.
            NoReturns retNo = op.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);

            string noEntTrans = retNo.ReturnNo_Interne("enttra");

            // Only when someone subscribed is the header's code read back; a quote in the number
            // is doubled and a null number becomes an empty string.
            if (CreateTransfert != null)
            {
                // Lire le code
                SQLDirectReader _read = new SQLDirectReader(SqlConnection,
                    "SELECT t.code_ent, c.libelle FROM enttra AS t LEFT JOIN collection AS c ON (c.no_collection = t.no_collection) WHERE t.no_enttra = '"
                    + (noEntTrans ?? "").Replace("'", "''") + "'");
                _read.DatasTraitment += readInfosEntTrans_DatasTraitment;
                _read.Execute(LoadingTraitment);
                // ContextReturnData stays null when the read-back finds no row, and then no event
                // is raised.
                if (_read.ContextReturnData != null)
                    CreateTransfert(this, new CreateTransfertEventArgs(((string[])_read.ContextReturnData)[0], ((string[])_read.ContextReturnData)[1]));
            }

            Instructions insts = new Instructions();

            foreach (KeyValuePair<CritMagsIndex, _lLigneTransfert> kvpLTr in trans.Lignes)
            {
                Field FieldMaj = new Field("maj", (int)OpMaj.NonMisAJour);
                // ModeTransfert 0 writes lines as already processed with qt_t equal to qt_d, so
                // they leave no open quantity for CheckExistingTransferts; other modes leave qt_t
                // at 0.
                if (_Args.ModeTransfert == 0) FieldMaj = new Field("maj", (int)OpMaj.TraiteCorrectement);
                Field[] fieldsLine = {
                            new Field("no_magasind", kvpLTr.Key.No_MagE),
                            new Field("no_magasinc", kvpLTr.Key.No_MagR),
                            new Field("no_critmod", kvpLTr.Key.No_Critmod),
                            new Field("no_enttra", noEntTrans),
                            new Field("date_tra", StringSQL.FormatSQLDateTime(DateTime.Now)),
							FieldMaj
                                     };
                // Each line carries its detail inserts as child instructions, so one line and its
                // sizes are sent together.
                InstructionInsert InstInsertLigTra = new InstructionInsert(
                    "ligtra",
                    fieldsLine,
                    new AutoCode("code_ligne", "no_enttra", ""));

                Stats.CurrentNbMade++;

                // On dénombre les articles pour chaque critmod-critmod correspondant à un transfert de l'article de l'expéditeur
                // vers le magasin destinataire
                foreach (_lDetailTransfert detail in kvpLTr.Value.Tailles.Values) // Détail du transfert
                {
                    Fields FieldsDetTra = new Fields();
                    FieldsDetTra.Add(new Field("no_articled", detail.No_ArtE));
                    FieldsDetTra.Add(new Field("no_articlec", detail.No_ArtR));
                    if (_Args.ModeTransfert == 0) // Direct
                    {
                        FieldsDetTra.Add(new Field("qt_t", detail.Qte_D));
                    }
                    else FieldsDetTra.Add(new Field("qt_t", 0));
                    FieldsDetTra.Add(new Field("qt_d", detail.Qte_D));
                    FieldsDetTra.Add(new Field("pad", detail.PAD));
                    FieldsDetTra.Add(new Field("pvd", detail.PVD));
                    FieldsDetTra.Add(new Field("pac", detail.PAC));
                    FieldsDetTra.Add(new Field("pvc", detail.PVC));
                    FieldsDetTra.Add(new Field("taxed1", detail.TaxeD1));
                    FieldsDetTra.Add(new Field("taxed2", detail.TaxeD2));
                    FieldsDetTra.Add(new Field("taxec1", detail.TaxeC1));
                    FieldsDetTra.Add(new Field("taxec2", detail.TaxeC2));

                    InstructionInsert InstInsertDetTra = new InstructionInsert(
                        "dettra",
                        FieldsDetTra);

                    // One dettra row per shipping article; merged sizes already hold their summed
                    // quantity.
                    InstInsertLigTra.Instructions.Add(InstInsertDetTra);
                }

                insts.Add(InstInsertLigTra);

                // Every ten queued lines are sent and the queue restarts; the remainder goes out
                // after the loop.
                if (insts.Count >= _LignesBlocInstructions)
                {
                    Operation opIn = new Operation();
                    opIn.Instructions.Add(insts);
                    opIn.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);
                    insts = new Instructions();
                }
            }
            if (insts.Count > 0)
            {
                Operation opIn = new Operation();
                opIn.Instructions.Add(insts);
                opIn.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);
            }

            #endregion
        }

        /// <summary>
        /// One proposed move of Qte units of one article from the store of Art_Exp to the store of
        /// Art_Dest.
        /// </summary>
        private class Transfert
        {
            public StockArticle Art_Exp;
            public StockArticle Art_Dest;
            public int Qte;
        }

        /// <summary>
        /// The shipping and receiving store numbers used to index transfers within one article key.
        /// </summary>
        private class CoupleMags
        {
            public string NoMagE = "";
            public string NoMagR = "";

            public CoupleMags(string NoMagE, string NoMagR)
            {
                this.NoMagE = NoMagE;
                this.NoMagR = NoMagR;
            }
        }

        /// <summary>
        /// Store number and running quantity used while consolidating; it is also lowered as units
        /// are matched.
        /// </summary>
        private class QteMag : IComparable<QteMag>
        {
            public int CompareTo(QteMag x)
            {
                // Arguments are swapped, so List.Sort orders by descending quantity: [1, 3, 2]
                // becomes [3, 2, 1].
                return x.Qte.CompareTo(this.Qte);
            }

            public string No_Mag = "";
            public int Qte = 0;
            public QteMag(string nomag, int qte)
            {
                No_Mag = nomag;
                Qte = qte;
            }
        }

        /// <summary>
        /// Fonction privée qui se charge de la génération des commandes pour le réapprovisionnement automatique
        /// </summary>
        private void GenerateCommandes(ProgressTraitment LoadingTraitment,
            IDbConnection SqlConnection, ProgressStats Stats)
        {
            TEntCdes entCdes = new TEntCdes(); //Collection d'entcdes

            // One order header per receiving store and first supplier of the article's brand;
            // covered articles are skipped.
            foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> kvp in _ArtRPrioritaires)
            {
                foreach (KeyValuePair<string, StockArticle> kvpm in kvp.Value)
                {
                    if (kvpm.Value.QteNeeded <= 0) continue; // On ne prend pas en compte les articles ayant suffisamment de marchandises.
                    TEntCde cdeFabr = null;
                    foreach (TEntCde entCde in entCdes)
                    {
                        // A linear search over headers already planned; the brand's supplier list
                        // must have an entry, and its first one is taken.
                        if (entCde.No_Magasin == kvpm.Value.No_Magasin && entCde.No_Fournisseur == _MarqFourns[kvpm.Value.NoMarque][0])
                        {
                            cdeFabr = entCde;
                            break;
                        }
                    }

                    if (cdeFabr == null)
                    {
                        cdeFabr = new TEntCde();
                        cdeFabr.No_Fournisseur = _MarqFourns[kvpm.Value.NoMarque][0];
                        cdeFabr.No_Magasin = kvpm.Value.No_Magasin;
                        entCdes.Add(cdeFabr);
                    }
                }
            }

            // The order step's progress total is the number of headers planned.
            Stats.ChangeToStep(4, entCdes.Count);

            foreach (TEntCde entCde in entCdes)
            {
                string tableRepEntCde = "entcde";
                // Headers are inserted not yet updated and switched to processed later, in the
                // same batch as their first lines.
                Field[] mfsEn =  { new Field("no_collection", _Environment.UserParams.Comportement.CollectionDefaut),
                                     new Field("no_fournisseur", entCde.No_Fournisseur),
                                     new Field("no_magasin", entCde.No_Magasin),
                                     new Field("date_ent", DateTime.Now),
                                     new Field("libelle", string.Format("Commandes pour réappro. du {0}", DateTime.Now)),
                                     new Field("coef_pa", 1),
									 new Field("maj", Convert.ToInt32(OpMaj.NonMisAJour)),
                                     new Field("flag_type", ((int)TypeCde.TypeStandard).ToString() )};

                InstructionInsert InstInsertEntCde = new InstructionInsert(
                    tableRepEntCde,
                    mfsEn,
                    new AutoCode("code_ent", "no_collection", ""),
                    new AutoMulti("entmulti"));

                Stats.CurrentNbMade++;

                Operation op = new Operation();
                op.Instructions.Add(InstInsertEntCde);
                // Inserted alone so the internal number can be stored on the header and put on its
                // lines.
                NoReturns ret = op.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);
                entCde.SetNoInterne(ret.ReturnNo_Interne("entcde"));
                if (CreateCde != null)
                {
                    // Lire le code
                    SQLDirectReader _read = new SQLDirectReader(SqlConnection,
                        "SELECT t.code_ent, c.libelle FROM entcde AS t LEFT JOIN collection AS c ON (c.no_collection = t.no_collection) WHERE t.no_entcde = '"
                        + (entCde.No_Interne ?? "").Replace("'", "''") + "'");
                    // The same read-back handler as for transfers fills ContextReturnData with the
                    // order's code and collection label.
                    _read.DatasTraitment += readInfosEntTrans_DatasTraitment;
                    _read.Execute(LoadingTraitment);
                    if (_read.ContextReturnData != null)
                        CreateCde(this, new CreateCdeEventArgs(((string[])_read.ContextReturnData)[0], ((string[])_read.ContextReturnData)[1]));
                }

                // One ligcde insert per critmod inside this order; every article of that critmod
                // becomes a detcde child of it.
                Dictionary<string, InstructionInsert> entCdesParCritmod = new Dictionary<string, InstructionInsert>();

                foreach (KeyValuePair<ArticleKey, Dictionary<string, StockArticle>> kvp in _ArtRPrioritaires)
                {
                    foreach (KeyValuePair<string, StockArticle> kvpm in kvp.Value)
                    {
                        // Only short articles of this header's store whose brand's first supplier
                        // is this header's supplier go onto it.
                        if (kvpm.Value.QteNeeded <= 0 || kvpm.Value.No_Magasin != entCde.No_Magasin ||
                            _MarqFourns[kvpm.Value.NoMarque][0] != entCde.No_Fournisseur)
                            continue; // On ne prend pas en compte les articles ayant suffisamment de marchandises et qui ne
                        // correspondent pas à la commande de l'entCde actuelle : Même magasin et même fournisseur
                        InstructionInsert InstInsertLigCde = null;
                        if (entCdesParCritmod.ContainsKey(kvpm.Value.Key.NoCritmod)) InstInsertLigCde = entCdesParCritmod[kvpm.Value.Key.NoCritmod];
                        else
                        {
                            string tableRepLigCde = "ligcde";
                            // The delivery date keeps only the date part of DatePrevLivraison.
                            Field[] mfsLignCde = { new Field("no_entcde", entCde.No_Interne),
                                                     new Field("no_critmod", kvpm.Value.Key.NoCritmod),
                                                     new Field("date_liv", _Args.DatePrevLivraison.Date)
                                                 };

                            InstInsertLigCde = new InstructionInsert(
                                tableRepLigCde,
                                mfsLignCde,
                                new AutoCode("code_ligne", "no_entcde", ""),
                                new AutoMulti("ligmulti"));

                            entCdesParCritmod.Add(kvpm.Value.Key.NoCritmod, InstInsertLigCde);
                        }

                        string tableRepDetCde = "detcde";
                        // The ordered quantity is the need left after transfers; both pa and pa_hc
                        // take PAHC.
                        Field[] mfsDpNomlCde = { new Field("no_article", kvpm.Value.NoArticle),
                                                   new Field("qt_cde", kvpm.Value.QteNeeded),
                                                   new Field("pa", kvpm.Value.PAHC),
                                                   new Field("pa_hc", kvpm.Value.PAHC),
                                                   new Field("pv", kvpm.Value.PV),
                                                   new Field("taxe1", kvpm.Value.Taxe1),
                                                   new Field("taxe2", kvpm.Value.Taxe2) };
                        InstructionInsert InstInsertDetCde = new InstructionInsert(
                            tableRepDetCde,
                            mfsDpNomlCde);
                        InstInsertLigCde.Instructions.Add(InstInsertDetCde);
                    }
                }

                Instructions insts = new Instructions();
                // The header update to processed is queued first, so it counts toward the first
                // batch of ten and goes out with the first lines.
                insts.Add(new InstUpdateNoInterne("entcde", new Field("maj", (int)OpMaj.TraiteCorrectement), entCde.No_Interne));
                foreach (KeyValuePair<string, InstructionInsert> kvpCritmodlC in entCdesParCritmod)
                {
                    insts.Add(kvpCritmodlC.Value);
                    if (insts.Count >= _LignesBlocInstructions)
                    {
                        Operation opIn = new Operation();
                        opIn.Instructions.Add(insts);
                        opIn.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);
                        insts = new Instructions();
                    }
                }
                if (insts.Count > 0)
                {
                    Operation opIn = new Operation();
                    opIn.Instructions.Add(insts);
                    opIn.TraitementOperation(LoadingTraitment, _Environment, SqlConnection);
                }                

                // Set after each header's lines have been sent, so it is true as soon as one order
                // is complete.
                _Commandes = true;
            }
        }

        /// <summary>
        /// One unit moved from ArticleE to ArticleR: a receiver needing 3 with QteDispo -3 ends at
        /// 2 and -2, while the shipper's QteDispo drops by 1 and its QteNeeded rises by 1; Stock is
        /// not touched.
        /// </summary>
        private void UpdateStockArticle(StockArticle ArticleE, StockArticle ArticleR, int qte)
        {
            ArticleR.QteDispo += qte;
            ArticleR.QteNeeded -= qte;
            ArticleE.QteDispo -= qte;
            ArticleE.QteNeeded += qte;
        }

        private void readInfosEntTrans_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Reset first so a read with no row leaves null, which callers check before raising an
            // event.
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // If several rows came back, the values of the last one are kept.
                Reader.ContextReturnData = new string[] { SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1) };
            }
        }
    }
}
