/*
 * Builds the SQL used to push article stock and prices, one row per model variant (no_critmod) and
 * size (no_libtaille). Query type 0 lists changed articles by revision. Types 1 and 2 both build
 * one detail query that sums stock per store group, adds open reservations and picks a price. The
 * constructor's maps name the columns that query returns.
 */
using System;
using LoadResources;
using System.Text;
using RepGestionSQL ;
using TemplateObjet;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherArticle : ipsPusher
	{
		public override string ComputeGetDataQuery(ipsSite Config, int TypeQuery)
		{
			System.Text.StringBuilder QueryString = new StringBuilder();

			// Type 0 returns only the revision and the article number; the alias appended next
			// must match the literal art alias written in FROM.
			if (TypeQuery == 0)
			{
				QueryString.Append("SELECT art.t_ipsrev, art.no_article FROM article AS art WHERE ");
				QueryString.Append(TableAlias);
				// {0} is the revision lower bound and {2} the row limit; both stay as placeholders
				// in the returned string, and {1} is unused in this form.
				QueryString.Append(".t_ipsrev > {0} ORDER BY t_ipsrev ASC LIMIT {2}");
			}
			else
			{
				// The first selected column has no alias; it is true only when the price
				// expression below is not NULL.
				QueryString.Append("SELECT ");
				QueryString.Append("CASE WHEN MIN(pti.pva) = 0 THEN MIN(pti.pva) ELSE MIN(pt.pva) END IS NOT NULL");
				QueryString.Append(", art.no_critmod, art.no_libtaille, ");
				QueryString.Append("SUM(CASE WHEN art.no_magasin IN (");
				// NoMagasinsStockImm and NoMagasinsStockDiff are spliced in as raw text, so each
				// must be a non-empty comma-separated list of store numbers; the same lists also
				// filter the reservation subquery.
				QueryString.Append(Config.NoMagasinsStockImm);
				QueryString.Append(") THEN art.stock ELSE 0 END) AS stock_imm, ");
				QueryString.Append("SUM(CASE WHEN art.no_magasin IN (");
				QueryString.Append(Config.NoMagasinsStockDiff);
				QueryString.Append(") THEN art.stock ELSE 0 END) AS stock_diff, ");
				// A zero price at Config.NoMagasin wins; otherwise the lowest related price is
				// used. Example: pti minimum 0 gives 0; pti minimum 12.5 or NULL with pt minimum
				// 9.9 gives 9.9; both NULL gives NULL.
				QueryString.Append("CASE WHEN MIN(pti.pva) = 0 THEN MIN(pti.pva) ELSE MIN(pt.pva) END AS pvuttc, ");
				// Variants with no open order get 0 instead of NULL.
				QueryString.Append("COALESCE(SUM(resa.qte), 0) AS stock_resa ");
				// AppendFormat substitutes Config.NoMagasin for {0} now; every later {0} and {1}
				// is added with plain Append and survives for a later formatting step.
				QueryString.AppendFormat("FROM article AS art LEFT JOIN article AS pti ON (pti.no_critmod = art.no_critmod AND pti.no_libtaille = art.no_libtaille AND pti.no_magasin = {0}) ", Config.NoMagasin);
                QueryString.Append(" LEFT JOIN si_critmod AS sic ON (sic.no_critmod = art.no_critmod AND sic.no_si_site = {1})");
				QueryString.Append(" LEFT JOIN critmod AS c ON (c.no_critmod = art.no_critmod)");
				QueryString.Append(" LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)");
                QueryString.Append(" LEFT JOIN ");
                // Open quantity is ordered minus shipped minus cancelled, e.g. 10 - 3 - 2 = 5. An
                // order whose cancellation date is after today still counts.
                QueryString.Append("(SELECT no_article, SUM(qte_cde - qte_exp - qte_annul) AS qte FROM si_detcdecli" +
                    " LEFT JOIN si_ligcdecli USING (no_si_ligcdecli)" +
                    " LEFT JOIN si_entcdecli AS le USING (no_si_entcdecli) " +
                    // on ne considère que les commandes des deux magasins de stocks du site
                    "WHERE (le.no_magasin IN (" + Config.NoMagasinsStockImm + ") OR le.no_magasin IN (" + Config.NoMagasinsStockDiff + ")) " +
                    // on récupère les résas locales, les résas des sites comm web, les commandes locales clients
					"AND (le.typecommande IN (1, 2) OR (le.typecommande = 0 AND le.no_si_site <> " + Config.NoSiSite + ")) " +
                    // pas les commandes abandonnées
                    "AND le.etat <> 40 AND (le.date_annulation IS NULL OR le.date_annulation > CURRENT_DATE) GROUP BY no_article)");
				QueryString.Append(" AS resa ON (resa.no_article = art.no_article) ");
				// pt holds, per variant and size, the lowest non-quarantined price among the
				// articles related to the {0} list, across the price stores in NoMagasinsPV.
				QueryString.Append("LEFT JOIN (SELECT art_prix.no_critmod, art_prix.no_libtaille, MIN(art_prix.pva) AS pva FROM article AS art_prix ");
				QueryString.Append("WHERE art_prix.quarantaine = 0 AND art_prix.no_article IN (SELECT ArticlesConnexes(ARRAY[{0}] :: BIGINT[])) AND art_prix.no_magasin IN (");
				QueryString.Append(Config.NoMagasinsPV);
				QueryString.Append(") GROUP BY art_prix.no_critmod, art_prix.no_libtaille) AS pt ON (pt.no_critmod = art.no_critmod AND pt.no_libtaille = art.no_libtaille) ");
				// Because NULL fails the tests on m, c and sic, rows without a matching modele,
				// critmod or published si_critmod row are dropped, so these left joins act as
				// inner joins.
				QueryString.Append("WHERE art.quarantaine = 0 AND art.no_article IN (SELECT ArticlesConnexes(ARRAY[{0}] :: BIGINT[])) ");
				QueryString.Append("AND m.quarantaine = 0 AND c.quarantaine = 0 AND sic.published > 0 ");
                // Per-store article rows collapse to one row per variant and size, which is why
                // the stock columns are sums.
                QueryString.Append("GROUP BY art.no_critmod, art.no_libtaille ");
			}

			// The type is checked only after the text is built: values outside 0 to 2 throw
			// ArgumentException, and types 1 and 2 yield identical SQL.
			switch (TypeQuery)
			{
				case 0:
				case 1:
				case 2: break;
				default: throw new ArgumentException();
			}

			return QueryString.ToString();
		}

		/// <summary>
		/// Returns 2, matching the pair no_critmod and no_libtaille that keys detail rows and heads
		/// the map list.
		/// </summary>
		protected override int GetPKNb()
		{
			return 2;
		}

		public ipsPusherArticle()
			: base("article", "article", "art", 500, LoadPack.PseudoTranslate("Articles"))
		{
            PerformKeepOnly = false;
			// Maps follow the detail query's named columns in select order; pv_normal is given
			// pvuttc as its source column.
			_Maps = new ipsPusherMap[] {
				ipsPusherMap.Create(	"art.no_critmod"),
				ipsPusherMap.Create(	"art.no_libtaille"),
				ipsPusherMap.Create(	"stock_imm"),
				ipsPusherMap.Create(	"stock_diff"),
				ipsPusherMap.Create(	"pv_normal", new string[] {"pvuttc"}),
				ipsPusherMap.Create(	"stock_resa") };
		}
	}
}
