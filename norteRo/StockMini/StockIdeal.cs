/*
 * Builds, for each requested no_critmod, an ordered list of store codes for restocking priority,
 * and holds the value types around it: stock lines keyed by no_critmod and size, per-store
 * performance figures, supply sources and ranked suppliers. CalculPrioReapro.Calcul runs one SQL
 * query for per-store sales, deliveries, orders and transfers of the requested models. A second
 * query loads brand-wide figures, kept in instance fields across calls until ClearBrandsStats
 * empties them. Stores are ranked by their share of the model's deliveries, then by brand
 * percentage, and returned as codes joined by dots. InfosCritmod keeps per-store figures across
 * calls, with each store's entry replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data;
using System.Xml.XPath;

using RepMetier;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace norteRo.StockMini
{
  /// <summary>
  /// Identifies a stock line by its no_critmod and its size-label number; as a struct used as a
  /// key, it compares by both string fields.
  /// </summary>
  public struct ArticleKey
  {
    public string NoCritmod;
    public string NoLibTaille;

    public ArticleKey(string NoCrit, string NoTaille)
    {
      NoCritmod = NoCrit;
      NoLibTaille = NoTaille;
    }

    public override string ToString()
    {
      return string.Format("Crit {0} | Taille {1}", NoCritmod,  NoLibTaille);
    }
  }

  /// <summary>
  /// Stock et Stock ideal d'un article
  /// </summary>
  public class StockArticle
  {
    public readonly ArticleKey Key;
    public int Stock = 0;
    public int StockIdeal = 0;

    //Ajout v2.9.13
    public decimal PA = 0;
    public decimal PAHC = 0;
    public decimal PV = 0;
    public decimal Taxe1 = 0;
    public decimal Taxe2 = 0;
    public string NoMarque;

    /// <summary>
    /// Backing field for the read-only NoArticle; stays empty unless the two-argument constructor
    /// supplies it.
    /// </summary>
    string _NoArticle = "";
    public string NoArticle { get { return _NoArticle; } }

    public int StockIdealOrigin = 0;
    public int QteVendue = 0;
    public string No_Article_Depot = "";
    public string No_Magasin = "";

    public int QteNeeded = 0; //Qte nécessaire
    public int QteDispo = 0; //Qte dispo acutellement
    public int OrdrePrio = -1;
    public int QteAlreadyOrdered = 0; //Qte déjà annoncée dans des commandes et / ou des transferts
    public int QteReserve= 0; //Qte déjà réservé dans des commandes et / ou des transferts

    public StockArticle(ArticleKey ArtKey)
    {
      Key = ArtKey;
    }

    public StockArticle(ArticleKey ArtKey, string NoArt)
    {
      Key = ArtKey;
      _NoArticle = NoArt;
    }
  }

  /// <summary>
  /// Calcul des ratios de répartition pour les magasins d'une conso+chalandise
  /// </summary>
  public class CalculPrioReapro
  {
    /// <summary>
    /// One candidate store for a model, ranked by CompareTo. indVentes is its share of the model's
    /// deliveries and indVentesMarque its brand percentage. ventes tells whether the model-level
    /// share was set.
    /// </summary>
    private class PrioMag : IComparable<PrioMag>
    {
      public decimal indVentes = 0;
      public decimal indVentesMarque = 0;
      public string code_mag = "";
      public bool ventes = false;

      public PrioMag(string code_mag, decimal indVentes, bool ventes, decimal indVentesMarque)
      {
        this.code_mag = code_mag;
        this.indVentes = indVentes;
        this.ventes = ventes;
        this.indVentesMarque = indVentesMarque;
      }

      /// <summary>
      /// Stores with ventes set come before those without. Among those with ventes, a higher
      /// indVentes comes first, and ties go to the higher indVentesMarque. Without ventes, only
      /// indVentesMarque counts, descending. Because Autre is compared against this, the order is
      /// descending. Example: A(true, 0.4) sorts before B(true, 0.25), and C(false, 0, 12.5) sorts
      /// after both.
      /// </summary>
      public int CompareTo(PrioMag Autre)
      {
        if ((!Autre.ventes) && ventes)
        {
          return -1;
        }
        else if ((Autre.ventes) && (!ventes))
        {
          return 1;
        }
        else
        {
          if (ventes)
          {
            int res = Autre.indVentes.CompareTo(indVentes);
            if (res != 0) return res;
            else return Autre.indVentesMarque.CompareTo(indVentesMarque);
          }
          else
          {
            return Autre.indVentesMarque.CompareTo(indVentesMarque);
          }
        }
      }
    }

    /// <summary>
    /// Indicateurs de performances pour un article sur un magasin
    /// </summary>
    public Dictionary<string, Dictionary<string, InfoPerfMag>> InfosCritmod = new Dictionary<string, Dictionary<string, InfoPerfMag>>();

    /// <summary>
    /// Reads the stored code_reappro of each requested no_critmod into a dictionary. Models with no
    /// prioreappro row are absent from the result, and UserParams is not used. Two rows for one
    /// no_critmod would make Add throw.
    /// </summary>
    public Dictionary<string, string> GetCodesReappro(ISqlConnectionsPool Connexion, ProgressTraitment traitment, IEnumerable<string> nos_critmod, IParamsValues UserParams)
    {
      Dictionary<string, string> res = new Dictionary<string, string>();

      string sql = string.Format("SELECT no_critmod, code_reappro FROM prioreappro WHERE no_critmod IN ({0})", StringSQL.GenerationIN(nos_critmod));

      SQLDirectReader sqlR = new SQLDirectReader(Connexion, sql);
      sqlR.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
      {
        while (SqlDataResult.DataReader.Read())
        {
          res.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));
        }
      };
      sqlR.Execute(traitment);

      return res;
    }

    /// <summary>
    /// Vider les stats de ventes/livraisons par marque pour les recalculer
    /// </summary>
    public void ClearBrandsStats()
    {
      // Replacing both caches makes the next Calcul reload brand figures for every brand it meets.
      // Without this call, brand totals from earlier calls are reused even when the start dates
      // differ.
      _totalLivreMarque = new Dictionary<string, int>();
      _ventesMarque = new Dictionary<string, Dictionary<string, int>>();
    }

    /// <summary>
    /// Brand caches keyed by no_marque: sales per store code, and total net deliveries. Calcul
    /// fills them only for brands missing from _ventesMarque.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> _ventesMarque = new Dictionary<string, Dictionary<string, int>>();
    private Dictionary<string, int> _totalLivreMarque = new Dictionary<string, int>();

    /// <summary>
    /// Calcul
    /// </summary>
    public Dictionary<string, string> Calcul(ISqlConnectionsPool Connexion, ProgressTraitment traitment, IEnumerable<string> nos_critmod, IParamsValues UserParams,  DateTime DateDebutVentes,  DateTime DateDebutMvt)
    {
      // res maps each no_critmod of nos_critmod to dot-separated store codes in priority order.
      // The local dictionaries collect, per no_critmod, the brand, the store list, the total
      // deliveries and the sales per store. sourceBySource and UserParams are not used.
      Dictionary<string, string> res = new Dictionary<string, string>();

      Dictionary<string, List<ArticleSource>> sourceBySource = new Dictionary<string, List<ArticleSource>>();

      Dictionary<string, Dictionary<string, int>> ventes = new Dictionary<string, Dictionary<string, int>>();
      Dictionary<string, int> totalLivre = new Dictionary<string, int>();
      Dictionary<string, string> marqueCritmod = new Dictionary<string, string>();

      Dictionary<string, List<string>> magasinCritmod = new Dictionary<string, List<string>>();

      List<string> marques = new List<string>();

      // The first query returns one row per no_critmod and store. Correlated subqueries give sales
      // from DateDebutVentes, and deliveries, open order quantity and two transfer sums from
      // DateDebutMvt. Grouped columns give brand, average prices, summed stock and store name.
      StringBuilder sqlWhere = new StringBuilder();
      
      //Ajout v2.9.14
      sqlWhere.Append("SELECT ");
      //ventes
      sqlWhere.Append("(SELECT COALESCE(SUM(dv.qt_vte), 0) ");
      sqlWhere.Append("FROM detvte dv ");
      sqlWhere.Append("LEFT JOIN article AS a ON(a.no_article = dv.no_article)");
      // Sales count only detvte rows with maj = 2 and no quarantine, for articles belonging to the
      // row's store.
      sqlWhere.AppendFormat("WHERE dv.no_critmod = c.no_critmod AND dv.maj = 2 AND dv.date_vte >= '{0}' AND dv.quarantaine = 0 AND a.no_magasin = mag.no_magasin), ", 
        StringSQL.FormatSQLDate(DateDebutVentes));

      sqlWhere.Append("c.no_critmod, mag.code_magasin, ");
      //livraisons
      sqlWhere.Append("(SELECT COALESCE(SUM(dm.qt_liv), 0) ");
      sqlWhere.Append("FROM detmvt dm ");
      sqlWhere.Append("LEFT JOIN ligmvt lm ON (lm.no_ligmvt = dm.no_ligmvt) ");
      sqlWhere.Append("LEFT JOIN entmvt em ON (em.no_entmvt = lm.no_entmvt) ");
      sqlWhere.AppendFormat("WHERE em.date_ent >= '{0}' AND dm.flag_type <= {1} AND em.quarantaine = 0 AND lm.no_critmod = c.no_critmod AND em.no_magasin = mag.no_magasin), ", 
        StringSQL.FormatSQLDate(DateDebutMvt), 255);

      sqlWhere.Append("mod.no_marque, AVG(a.pa), SUM(a.stock), AVG(a.pva), mag.nom, ");
      //commandes
      sqlWhere.Append("(SELECT COALESCE(SUM(dc.qt_cde - dc.qt_liv - dc.qt_ann), 0) ");
      sqlWhere.Append("FROM detcde dc ");
      sqlWhere.Append("LEFT JOIN ligcde lc ON (lc.no_ligcde = dc.no_ligcde) ");
      sqlWhere.Append("LEFT JOIN entcde ec ON (lc.no_entcde = ec.no_entcde) ");
      sqlWhere.AppendFormat("WHERE ec.date_ent >= '{0}' AND lc.no_critmod = c.no_critmod AND ec.quarantaine = 0 AND ec.no_magasin = mag.no_magasin), ", StringSQL.FormatSQLDate(DateDebutMvt));
      //transferts sortants
      sqlWhere.Append("(SELECT COALESCE(SUM(tra.qt_t), 0) ");
      // Transfers are first summed per store pair and no_critmod in a derived table, limited to
      // the requested models; the outer sum keeps pairs whose no_magasinc is this store.
      sqlWhere.Append("FROM (SELECT COALESCE(SUM(dt.qt_t), 0) AS qt_t, lt.no_magasind, lt.no_magasinc, lt.no_critmod ");
      sqlWhere.Append("FROM dettra dt ");
      sqlWhere.Append("LEFT JOIN ligtra lt ON (dt.no_ligtra = lt.no_ligtra) ");
      sqlWhere.AppendFormat("WHERE lt.date_tra >= '{0}' AND lt.no_critmod IN ({1}) ", StringSQL.FormatSQLDate(DateDebutMvt), StringSQL.GenerationIN(nos_critmod));
      sqlWhere.Append("GROUP BY lt.no_magasind, lt.no_magasinc, lt.no_critmod ");
      sqlWhere.Append(") AS tra ");
      sqlWhere.Append("WHERE tra.no_magasinc = mag.no_magasin AND tra.no_critmod = c.no_critmod), ");
      //transferts entrants
      sqlWhere.Append("(SELECT COALESCE(SUM(tra.qt_t), 0) ");
      sqlWhere.Append("FROM (SELECT COALESCE(SUM(dt.qt_t), 0) AS qt_t, lt.no_magasind, lt.no_magasinc, lt.no_critmod ");
      sqlWhere.Append("FROM dettra dt ");
      sqlWhere.Append("LEFT JOIN ligtra lt ON (dt.no_ligtra = lt.no_ligtra) ");
      sqlWhere.Append("LEFT JOIN enttra et ON (lt.no_enttra = et.no_enttra) ");
      sqlWhere.AppendFormat("WHERE lt.date_tra >= '{0}' AND lt.no_critmod IN ({1}) AND et.quarantaine = 0 ", 
        StringSQL.FormatSQLDate(DateDebutMvt), StringSQL.GenerationIN(nos_critmod));
      sqlWhere.Append("GROUP BY lt.no_magasind, lt.no_magasinc, lt.no_critmod ");
      sqlWhere.Append(") AS tra ");
      sqlWhere.Append("WHERE tra.no_magasind = mag.no_magasin AND tra.no_critmod = c.no_critmod) ");

      sqlWhere.Append("FROM critmod c ");
      sqlWhere.Append("LEFT JOIN article a ON (c.no_critmod = a.no_critmod) ");
      sqlWhere.Append("LEFT JOIN modele mod ON (mod.no_modele = c.no_modele) ");
      sqlWhere.Append("LEFT JOIN magasin mag ON (a.no_magasin = mag.no_magasin) ");
      // Rows are limited to requested models and to articles, models and stores not in quarantine;
      // these WHERE conditions make the LEFT JOINs keep only matched rows.
      sqlWhere.AppendFormat("WHERE c.no_critmod IN ({0}) AND a.quarantaine = 0 AND mod.quarantaine = 0 AND mag.quarantaine = 0 ", StringSQL.GenerationIN(nos_critmod));
      sqlWhere.Append("GROUP BY c.no_critmod, mag.code_magasin, mod.no_marque, mag.nom, mag.no_magasin ");

      SQLDirectReader sqlR = new SQLDirectReader(Connexion, sqlWhere.ToString());
      sqlR.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
      {
        while (SqlDataResult.DataReader.Read())
        {
          try
          {
            InfoPerfMag info = new InfoPerfMag();

            // Column order follows the SELECT: 0 sales, 1 no_critmod, 2 store code, 3 deliveries,
            // 4 brand, 5 PA, 6 stock, 7 PV, 8 store name, 9 open orders, 10 transfers on
            // no_magasinc, 11 transfers on no_magasind.
            int vtes = SqlDataResult.DataReader.GetInt32(0);
            string codecritmod = SqlDataResult.DataReader.GetString(1);
            string code_mag = SqlDataResult.DataReader.GetString(2);

            if (code_mag == null)
              continue;

            int livres = SqlDataResult.DataReader.GetInt32(3); 
            string no_marque = SqlDataResult.DataReader.GetString(4);

            info.PA = SqlDataResult.DataReader.GetDecimal(5);
            info.Stock = SqlDataResult.DataReader.GetInt32(6);
            info.PV = SqlDataResult.DataReader.GetDecimal(7);
            info.Magasin = SqlDataResult.DataReader.GetString(8);

            info.Commandes = SqlDataResult.DataReader.GetInt32(9);
            int transferts_sortant = SqlDataResult.DataReader.GetInt32(10);
            int transferts_entrants = SqlDataResult.DataReader.GetInt32(11);
            
            // Net deliveries for the store: column 3 plus column 10 minus column 11. Example: 20
            // delivered, 5 and 3 gives 22.
            info.Livres = livres + transferts_sortant - transferts_entrants;
            
            
            info.Ventes = vtes;
            info.IndVte = 0;

            if (!marques.Contains(no_marque))
              marques.Add(no_marque);

            if (!marqueCritmod.ContainsKey(codecritmod))
              marqueCritmod.Add(codecritmod, no_marque);

            if (!magasinCritmod.ContainsKey(codecritmod))
            {
              List<string> listemag = new List<string>();
              listemag.Add(code_mag);
              magasinCritmod.Add(codecritmod, listemag);
            }
            else
              magasinCritmod[codecritmod].Add(code_mag);

            // The model total adds raw deliveries from column 3 only, not the net Livres figure.
            // It becomes the denominator of each store's sales share below.
            if (totalLivre.ContainsKey(codecritmod))
              totalLivre[codecritmod] += livres;
            else
              totalLivre.Add(codecritmod, livres);

            if (ventes.ContainsKey(codecritmod))
            {
              if (ventes[codecritmod] == null)
                ventes[codecritmod] = new Dictionary<string, int>();
              // Any exception inside the try, such as this Add meeting a store already listed for
              // the model, ends work on that row only. The steps already done for the row stay in
              // place.
              ventes[codecritmod].Add(code_mag, vtes);
            }
            else
            {
              Dictionary<string, int> dic = new Dictionary<string, int>();
              dic.Add(code_mag, vtes);
              ventes.Add(codecritmod, dic);
            }

            // InfosCritmod lives across calls, so an existing entry for this store is replaced
            // rather than merged with the new figures.
            if (InfosCritmod.ContainsKey(codecritmod))
            {
              if (InfosCritmod[codecritmod] == null)
                InfosCritmod[codecritmod] = new Dictionary<string, InfoPerfMag>();

              if (InfosCritmod[codecritmod].ContainsKey(code_mag))
                InfosCritmod[codecritmod][code_mag] = info;
              else
                InfosCritmod[codecritmod].Add(code_mag, info);
            }
            else
            {
              Dictionary<string, InfoPerfMag> dic = new Dictionary<string, InfoPerfMag>();
              dic.Add(code_mag, info);
              InfosCritmod.Add(codecritmod, dic);
            }
          }
          catch (Exception)
          {
          }
        }
      };
      sqlR.Execute(traitment);

      // Only brands not yet cached are queried; brands already loaded keep their earlier totals.
      List<string> marques_to_load = new List<string>();
      foreach (string no_m in marques)
      {
        if (!_ventesMarque.ContainsKey(no_m))
          marques_to_load.Add(no_m);
      }

      if (marques_to_load.Count > 0)
      {
        // The brand query crosses every non-quarantined store with each brand to load, through the
        // LEFT JOIN on an IN condition. This gives one row per store and brand, with brand-wide
        // sales, deliveries and both transfer sums.
        StringBuilder sqls = new StringBuilder("SELECT ");
        //ventes
        sqls.Append("(");
        sqls.Append("SELECT COALESCE(SUM(d.qt_vte), 0) ");
        sqls.Append("FROM detvte AS d ");
        sqls.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
        sqls.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
        sqls.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
        sqls.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        sqls.AppendFormat("WHERE d.date_vte >= '{0}' AND d.quarantaine = 0 AND m.no_marque = mar.no_marque AND e.no_magasin = mag.no_magasin), ", StringSQL.FormatSQLDate(DateDebutVentes));

        sqls.Append("mar.no_marque, mag.code_magasin, ");
        //livraisons
        sqls.Append("(");
        sqls.Append("SELECT COALESCE(SUM(d.qt_liv), 0) ");
        sqls.Append("FROM detmvt AS d ");
        sqls.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
        sqls.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
        sqls.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
        sqls.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        sqls.AppendFormat("WHERE c.quarantaine = 0 AND m.quarantaine = 0 AND e.date_ent >= '{0}' AND e.quarantaine = 0 AND d.flag_type <= {1} AND m.no_marque = mar.no_marque AND e.no_magasin = mag.no_magasin), ", 
          StringSQL.FormatSQLDate(DateDebutMvt), 255);
        //transferts entrants
        sqls.Append("(");
        sqls.Append("SELECT COALESCE(SUM(d.qt_t), 0) ");
        sqls.Append("FROM dettra AS d ");
        sqls.Append("LEFT JOIN ligtra AS l ON(d.no_ligtra = l.no_ligtra) ");
        sqls.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
        sqls.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        sqls.AppendFormat("WHERE l.date_tra >= '{0}' AND m.quarantaine = 0 AND c.quarantaine = 0 AND m.no_marque = mar.no_marque AND l.no_magasinc = mag.no_magasin), ", StringSQL.FormatSQLDate(DateDebutMvt));
        //transferts sortants
        sqls.Append("(");
        sqls.Append("SELECT COALESCE(SUM(d.qt_t), 0) ");
        sqls.Append("FROM dettra AS d ");
        sqls.Append("LEFT JOIN ligtra AS l ON(d.no_ligtra = l.no_ligtra) ");
        sqls.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
        sqls.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
        sqls.AppendFormat("WHERE l.date_tra >= '{0}' AND m.quarantaine = 0 AND c.quarantaine = 0 AND m.no_marque = mar.no_marque AND l.no_magasind = mag.no_magasin) ", StringSQL.FormatSQLDate(DateDebutMvt));

        sqls.Append("FROM magasin AS mag ");
        sqls.AppendFormat("LEFT JOIN marque AS mar ON(mar.no_marque IN({0})) ", StringSQL.GenerationIN(marques_to_load));
        sqls.Append("WHERE mag.quarantaine = 0");

        SQLDirectReader sqlm = new SQLDirectReader(Connexion, sqls.ToString());
        sqlm.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          while (SqlDataResult.DataReader.Read())
          {
            int vtes = SqlDataResult.DataReader.GetInt32(0);
            string no_marque = SqlDataResult.DataReader.GetString(1);
            string code_mag = SqlDataResult.DataReader.GetString(2);

            if (code_mag == null)
              continue;

            int livres = SqlDataResult.DataReader.GetInt32(3);
            int transferts_entrants = SqlDataResult.DataReader.GetInt32(4);
            int transferts_sortants = SqlDataResult.DataReader.GetInt32(5);


            // Transfers matched on no_magasinc are added and those on no_magasind subtracted, as
            // in the first query. Example: 100 delivered, 10 and 4 gives 106.
            int total_livre = livres + transferts_entrants - transferts_sortants;


            // Summed over all store rows, this gives one brand-wide delivery total per brand.
            if (_totalLivreMarque.ContainsKey(no_marque))
              _totalLivreMarque[no_marque] += total_livre;
            else
              _totalLivreMarque.Add(no_marque, total_livre);

            if (_ventesMarque.ContainsKey(no_marque))
            {
              if (_ventesMarque[no_marque] == null)
              {
                _ventesMarque[no_marque] = new Dictionary<string, int>();
              }

              _ventesMarque[no_marque].Add(code_mag, vtes);
            }
            else
            {
              Dictionary<string, int> dic = new Dictionary<string, int>();
              dic.Add(code_mag, vtes);
              _ventesMarque.Add(no_marque, dic);
            }
          }
        };
        sqlm.Execute(traitment);
      }

      //calcul du pourcentage des ventes d'un magasin par rapport au total des ventes sur le réseau
      foreach (string s in nos_critmod)
      {
        StringBuilder sb = new StringBuilder();

        Dictionary<string, PrioMag> tmp_pourcent_mags = new Dictionary<string, PrioMag>();
        Dictionary<string, bool> tmp_mag_in = new Dictionary<string, bool>();

        if (ventes.ContainsKey(s))
        {
          // totalLivre has an entry for every model present in ventes, because the same row fills
          // totalLivre before ventes.
          int vtes_art_total = totalLivre[s];

          if (vtes_art_total > 0)
          {
            foreach (KeyValuePair<string, int> v in ventes[s])
            {
              // Share of the model's deliveries sold by this store. Example: 30 sold against 120
              // delivered over all stores gives 0.25. The decimal cast avoids integer division.
              decimal indVentes = v.Value / (decimal)vtes_art_total;

              InfosCritmod[s][v.Key].IndVte = indVentes;

              // Only stores with positive net deliveries become candidates; the others still get
              // IndVte but stay out of the ranking.
              if (InfosCritmod[s][v.Key].Livres > 0)
              {
                tmp_pourcent_mags.Add(v.Key, new PrioMag(v.Key, indVentes , true, 0));
                tmp_mag_in.Add(v.Key, true);
              }
            }
          }
        }

        // Ajout v2.9.12 - Prise en compte prempriorité selon ventes article sur les magasins
        string marque = "";
        if (marqueCritmod.ContainsKey(s))
          marque = marqueCritmod[s];

        // Brand figures apply only when the brand has cached sales and its brand-wide delivery
        // total is positive.
        if (_ventesMarque.ContainsKey(marque))
        {
          int total_livre = _totalLivreMarque[marque];

          if (magasinCritmod.ContainsKey(s) && (total_livre > 0))
          {
            foreach (string magsCritmod in magasinCritmod[s])
            {
              if (_ventesMarque[marque].ContainsKey(magsCritmod))
              {
                int ventes_de_marque = _ventesMarque[marque][magsCritmod];
                // Brand sales as a percentage of brand-wide deliveries. Example: 50 sold against
                // 400 delivered gives 400/100 = 4, then 50/4 = 12.5.
                decimal indVentes = ventes_de_marque / (total_livre / (decimal)100);

                InfosCritmod[s][magsCritmod].PourcentMarque = indVentes;

                // A store already ranked by model sales keeps ventes true and takes the brand
                // percentage as a tie-breaker. A new store enters with ventes false and a zero
                // model share, again only if its net deliveries are positive.
                if (!tmp_mag_in.ContainsKey(magsCritmod))
                {
                  if (InfosCritmod[s][magsCritmod].Livres > 0)
                  {
                    tmp_pourcent_mags.Add(magsCritmod, new PrioMag(magsCritmod, 0, false, indVentes));
                    tmp_mag_in.Add(magsCritmod, true);
                  }
                }
                else tmp_pourcent_mags[magsCritmod].indVentesMarque = indVentes;
              }
            }
          }
        }

        List<PrioMag> ls_pourcents = new List<PrioMag>(tmp_pourcent_mags.Values);          
        // Sort uses PrioMag.CompareTo, so stores with a model-level share come first.
        ls_pourcents.Sort();

        foreach (PrioMag pm in ls_pourcents)
        {
          // Dots separate codes, giving for example 12.7.3 for three stores; a model with no
          // candidates maps to an empty string.
          if (sb.ToString() != "")
            sb.Append(".");

          sb.Append(pm.code_mag);
        }

        res.Add(s, sb.ToString());
      }

      return res;
    }
  }

  /// <summary>
  /// Indicateurs de performances d'un article sur un magasin
  /// </summary>
  public class InfoPerfMag
  {
    /// <summary>
    /// Calcul sets IndVte to the store's share of model deliveries and PourcentMarque to its brand
    /// percentage. Livres is net of both transfer sums.
    /// </summary>
    public decimal IndVte = 0;
    public decimal PA = 0;
    public decimal PV = 0;
    public int Stock = 0;
    public int Ventes = 0;
    public string Magasin = "";
    public int Livres = 0;
    public decimal PourcentMarque = 0;
    public int Commandes = 0;
  }

  /// <summary>
  /// Résumé des données d'une source d'approvisionnement pour le comput du stock ideal (en cours de dev)
  /// </summary>
  public class ArticleSource
  {
    public string No_article = "";
    public int Stock = 0;
    public int Stock_Mini = 0;
    public string No_Critmod = "";
    public int Nb_Vte = 0;
    public string No_Mag = "";
    public string No_LibTaille = "";
    public string LibTaille = "";
    public int OrdreTaille = 0;
    public int Code_Mag = -1;
    public string Nom_Mag = "";
    public string No_Art_Depot = "";
    public bool IsDepot = false;
    public string Ville_Mag = "";
    public string Nom_Soc = "";
  }

  /// <summary>
  /// Only the number, priority and active flag are kept by XML and binary serialisation; name,
  /// No_PrioFourn and the original values are excluded.
  /// </summary>
  public class Fournisseur
  {
    public string No_Fournisseur;

    [NonSerialized]
    [XmlIgnore]
    public string Nom;

    [NonSerialized]
    [XmlIgnore]
    public string No_PrioFourn;

    public int Priorite;

    /// <summary>
    /// Priorite_Orig and Actif_Orig keep the constructor values, so callers can compare them with
    /// the editable Priorite and Actif. The parameterless constructor leaves them at 0 and false.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public readonly int Priorite_Orig;

    public bool Actif;
    [NonSerialized]
    [XmlIgnore]
    public readonly bool Actif_Orig;

    public Fournisseur()
    {

    }
    public Fournisseur(string no_fournisseur, string nom, string no_prio_fourn, int priorite, bool Actif)
    {
      No_Fournisseur = no_fournisseur;
      Nom = nom;
      No_PrioFourn = no_prio_fourn;
      Priorite = priorite;
      Priorite_Orig = priorite;
      Actif_Orig = Actif;
      this.Actif = Actif;
    }

    /// <summary>
    /// Priority 0 (no rank yet) falls after real priorities; equal priority falls through to a
    /// case-insensitive name order.
    /// </summary>
    public static int SortByPriorite(Fournisseur x, Fournisseur y)
    {
      if (x.Priorite != y.Priorite)
      {
        // Examples: 2 against 5 gives -1, 0 against 3 gives 1, and 3 against 0 gives -1.
        if ((x.Priorite < y.Priorite || y.Priorite == 0) && x.Priorite != 0) return -1;
        return 1;
      }

      // Names compare ignoring case, so the same name in different case ranks as equal.
      if (String.Compare(x.Nom, y.Nom, true) < 0) return -1;
      else if (String.Compare(x.Nom, y.Nom, true) > 0) return 1;
      else return 0;
    }
  }
}
