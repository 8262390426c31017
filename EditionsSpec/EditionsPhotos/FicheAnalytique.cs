/*
 * Builds the analytic sheet report. ConstructReport declares one grouping level and the report
 * columns in a shared describer, then returns three SQL queries. The first query gives one
 * aggregated row per grouping key, with descriptive fields and prices. The second gives
 * per-article quantity rows with the same key and the same column count, but with nulls in the
 * descriptive slots; the third lists size labels by size grid. EasyReadDatas reads the size-label
 * rows into the GrTailles map and hands any other result to the base reader, and GetFilters turns
 * the optional Filter into the WHERE clause used by the first two queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VReport;
using VReport.Constantes;
using VReport.Configuration;
using VReport.Formaters;
using RepGestionSQL;
using TemplateObjet;
using VReport.ReportDatas;
using EditionsSpec.Utils;
using TemplateObjet.ParamsControl;
using System.Globalization;
using NetworkLayer;
using LoadResources;

namespace EditionsSpec.EditionsPhotos
{
    public class FicheAnalytique : EasyVReport
    {
        /// <summary>
        /// When true, the main query selects the lowest purchase price per group; ConstructReport
        /// forces it to false when the user lacks rights on the PA column.
        /// </summary>
        public bool OptionPA = true;
        public bool OptionPV = true;
        /// <summary>
        /// When true, the main query computes a sale balance price for the current day; otherwise a
        /// constant 0 fills that slot.
        /// </summary>
        public bool OptionPVSolde = true;
        /// <summary>
        /// Chooses the grouping key that ConstructReport puts first in both data queries; a value
        /// outside Auto, Critere and Modele makes ConstructReport throw NotSupportedException.
        /// </summary>
        public EditionsPhotosRegroupement OptionRegroupement = EditionsPhotosRegroupement.Auto;
        public EditionsPhotosPresentations OptionPresentation
          = EditionsPhotosPresentations.UneDeFront;
        /// <summary>
        /// Null means no filtering at all: GetFilters then returns only " WHERE true ".
        /// </summary>
        public Filters.FilterComponent Filter = null;

        /// <summary>
        /// Single describer instance shared by ConstructReport, which fills its columns, and the
        /// formatter built by CreateDefaultFormater.
        /// </summary>
        FicheAnalytiqueColumnsDescriber _ColumnsDescriber = new FicheAnalytiqueColumnsDescriber();

        /// <summary>
        /// Size grid id mapped to (size order to size label), rebuilt from query 2 by EasyReadDatas
        /// and null until that result has been read.
        /// </summary>
        Dictionary<string, Dictionary<int, string>> _GrTailles = null;
        public Dictionary<string, Dictionary<int, string>> GrTailles
        {
            get { return _GrTailles; }
        }

        public FicheAnalytique(IParamsValues UserParams)
          : base(UserParams)
        {
            SetName(LoadPack.Translate("Fiche analytique"));
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            // The formatter receives the same describer that ConstructReport fills with column
            // parameters, plus the presentation chosen at that moment.
            return new FicheAnalytiqueFormater(_ColumnsDescriber, this.OptionPresentation);
        }

        /// <summary>
        /// Returns a complete WHERE clause for the given query text, which is passed to the filter
        /// so it can produce conditions for that query.
        /// </summary>
        string GetFilters(string Query)
        {
            StringBuilder query = new StringBuilder();

            // Starting with an always-true condition lets every later condition be appended with "
            // AND ", and leaves the clause valid when there is no filter.
            query.Append(" WHERE true ");

            if (Filter != null)
            {
                // Subquery without its own WHERE; one is appended below only when the filter
                // yields conditions for it.
                string MarqueQuery = "SELECT DISTINCT mt2.no_modele FROM thememodele AS mt2";

                // SQLFilter is read right after each FilterQuery call, so each read reflects the
                // query passed just before; swapping these calls would attach conditions to the
                // wrong query.
                Filter.FilterQuery(MarqueQuery);

                if (Filter.SQLFilter != "")
                {
                    // Theme conditions are applied through an IN subquery on thememodele, so a
                    // model that has several themes does not produce duplicate rows.
                    query.Append(" AND m.no_modele IN (");
                    query.Append(MarqueQuery);
                    query.Append(" WHERE ");
                    query.Append(Filter.SQLFilter);
                    query.Append(")");
                }

                // Second pass: conditions the filter derives for the caller's own query text are
                // added directly, after the model subquery condition.
                Filter.FilterQuery(Query);

                if (Filter.SQLFilter != "")
                {
                    query.Append(" AND ");
                    query.Append(Filter.SQLFilter);
                }
            }

            return query.ToString();
        }

        protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment,
                                                          ISqlConnectionsPool SqlPool,
                                                          System.Globalization.CultureInfo RenderCulture)
        {
            List<SQLQuery> tl = new List<SQLQuery>();
            // The name is set again here, so each build uses the translation current at that time.
            SetName(LoadPack.Translate("Fiche analytique"));

            // On retire le mode div orange d'impression
            Options &= ~ReportOptions.ConserveAspect;
            // Pour organiser dans le rapport rep les datasets dans l'ordre
            Options |= ReportOptions.Paged_NoNot;
            // On retire le gras du tableau italique dans le cas d'un export Excel
            Options &= ~ReportOptions.ShrinkGrayCells;
            Options &= ~ReportOptions.ScriptDrivenWithWarning;

            if (Filter != null)
                TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture));
                        
            //Calcul qty
            StringBuilder Query = new StringBuilder();

            // Running data index; the single level gets index 0.
            int DataIdx = 0;

            VReport.Configuration.LevelParameter pLevel
              = EasyCreateLevel(RenderCulture,
                                "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}",
                                "");
            // The level reads the first selected value of each row, which is the grouping key
            // chosen in the switch below.
            pLevel.DataIndex = DataIdx++;
            LevelsDesc.Add(pLevel);

            // The column parameters are created in the same order as the values in the select list
            // built below, from the subfamily field to the photo sequence, then the prices, the
            // grid and the quantities.
            _ColumnsDescriber.RFS 
              = EasyCreateColumn(RenderCulture,
                                        "{c89dca8f-b44e-46be-ac46-c83b59352965}",
                                        "{6a587953-0832-40a8-bf1f-cd2d1f952d24}");

            _ColumnsDescriber.Collection
              = EasyCreateColumn(RenderCulture,
                                        "{a28ab520-f3c7-4cfe-9e05-06479a77083e}",
                                        "{5916878b-5593-41d1-9cf5-589133281133}",
                                        VReportAgregatMode.Invariant);

            _ColumnsDescriber.Marque
              = EasyCreateColumn(RenderCulture,
                                        "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}",
                                        "{d0285783-41e2-48af-b597-f87634facd44}");

            _ColumnsDescriber.Saison
              = EasyCreateColumn(RenderCulture,
                                        "{f0855dea-2e44-484b-a5c3-ac14d38603bd}",
                                        "{723d69dd-1ff7-4ec7-a94a-137c2f585647}",
                                        VReportAgregatMode.Invariant);

            _ColumnsDescriber.Categorie1
              = EasyCreateColumn(RenderCulture,
                                        "{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}",
                                        "{9e798faf-48c1-4c51-aa79-facd63a094b7}");

            _ColumnsDescriber.Categorie2
              = EasyCreateColumn(RenderCulture,
                                        "{5c7af48a-3dde-4d10-8252-51a26c4c062a}",
                                        "{d8db105a-9127-4644-b9f1-95cb375a98c4}");

            _ColumnsDescriber.Categorie3
              = EasyCreateColumn(RenderCulture,
                                        "{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}",
                                        "{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");

            _ColumnsDescriber.Categorie4
              = EasyCreateColumn(RenderCulture,
                                        "{73495368-4b9f-4765-85ef-7f14b39b47e9}",
                                        "{c8e55bb2-9de4-4597-bafa-61c377887193}");

            _ColumnsDescriber.Criteres
              = EasyCreateColumn(RenderCulture,
                                        "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}",
                                        "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}",
                                        VReportAgregatMode.Invariant);

            _ColumnsDescriber.CodeModele
              = EasyCreateColumn(RenderCulture,
                                        "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}",
                                        "{709f9489-2387-488f-a89c-db3968fb867b}");

            _ColumnsDescriber.LibelleModele
              = EasyCreateColumn(RenderCulture,
                                        "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}",
                                        "{839b52a3-f601-4232-8675-25fe31f89590}");

            _ColumnsDescriber.Themes
              = EasyCreateColumn(RenderCulture,
                                        "{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}",
                                        "{bc43cc34-1842-4a8f-a5e9-7c955c48c186}",
                                        VReportAgregatMode.Invariant);

            _ColumnsDescriber.Photo
              = EasyCreateColumn(RenderCulture,
                                        "{f1636086-1128-41be-8211-2c614b4ac796}",
                                        null);

            _ColumnsDescriber.PA
              = EasyCreateColumn(RenderCulture,
                                        "{1dec8db2-a658-4d51-ab9f-78f51f4cec13}",
                                        VReportAgregatMode.Maximum);

            _ColumnsDescriber.PV
              = EasyCreateColumn(RenderCulture,
                                        "{9b4351b5-cd33-4393-8609-673e84c6427e}",
                                        VReportAgregatMode.Maximum);

            _ColumnsDescriber.PVS
              = EasyCreateColumn(RenderCulture,
                                        "{10ad265d-db62-4938-b0b3-607010c43b9c}",
                                        VReportAgregatMode.Maximum);

            // Built by hand rather than through EasyCreateColumn: a hidden text column with
            // invariant aggregation that holds m.no_grille_taille from the main query.
            _ColumnsDescriber.GrTaille = new VReport.Configuration.ColumnParameter();
            _ColumnsDescriber.GrTaille.CreateNoFormulaColumns(ElementFieldType.Texte, VReportAgregatMode.Invariant);
            _ColumnsDescriber.GrTaille.Visible = false;

            _ColumnsDescriber.Stocks
              = EasyCreateColumn(RenderCulture,
                                        "{6eb10b31-33ff-4c25-9c69-212e3a27f92d}",
                                        VReportAgregatMode.Sum);

            // All four quantity columns get detail elements created from the same identifier.
            _ColumnsDescriber.Stocks.DetailsElement = 
                EasyCreateDetail(RenderCulture,
                                        "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}",
                                        "");

            _ColumnsDescriber.Commandes
              = EasyCreateColumn(RenderCulture,
                                        "{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}",
                                        VReportAgregatMode.Sum);

            _ColumnsDescriber.Commandes.DetailsElement =
                EasyCreateDetail(RenderCulture,
                                        "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}",
                                        "");

            _ColumnsDescriber.Livraisons
              = EasyCreateColumn(RenderCulture,
                                        "{69adc480-c907-4ae9-8823-fbb0133f0595}",
                                        VReportAgregatMode.Sum);

            _ColumnsDescriber.Livraisons.DetailsElement =
                EasyCreateDetail(RenderCulture,
                                        "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}",
                                        "");

            _ColumnsDescriber.Ventes
              = EasyCreateColumn(RenderCulture,
                                        "{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}",
                                        VReportAgregatMode.Sum);

            _ColumnsDescriber.Ventes.DetailsElement =
                EasyCreateDetail(RenderCulture,
                                        "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}",
                                        "");

            // Registers the columns only after every field of the describer has been assigned.
            _ColumnsDescriber.AddToReport(this);

            // Rows of the level are sorted ascending by the model code column.
            pLevel.SortDescription
              = new DataSetSorter(new DataSetSorter.Descriptor[]{
                      new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID,
                                                   ReportSortOrder.Ascending)
                                                   });

            // Query holds the shared SELECT prefix and one null per descriptive or price slot, so
            // the quantity query built from it lines up column for column with the main query.
            Query.Append("SELECT ");
            switch (OptionRegroupement)
            {
                case EditionsPhotosRegroupement.Auto :
                    // Auto groups by model and photo sequence, combined with a '-' separator
                    // through ADDSTR.
                    Query.Append("ADDSTR(c.no_modele,'-', c.no_sequencephoto),");
                    break;

                case EditionsPhotosRegroupement.Critere :
                    Query.Append("c.no_critmod,");
                    break;

                case EditionsPhotosRegroupement.Modele :
                    Query.Append("c.no_modele,");
                    break;

                default :
                  throw new NotSupportedException();
            }

            // DataFields is the main aggregated query; it starts from the same "SELECT key," text
            // as Query.
            StringBuilder DataFields = new StringBuilder();

            DataFields.Append(Query.ToString());

            DataFields.Append("m.no_sous_famille,");
            Query.Append("null,");

            DataFields.Append("c.no_collection,");
            Query.Append("null,");

            DataFields.Append("m.no_marque,");
            Query.Append("null,");

            DataFields.Append("c.no_saison,");
            Query.Append("null,");

            DataFields.Append("m.no_categorie1,");
            Query.Append("null,");

            DataFields.Append("m.no_categorie2,");
            Query.Append("null,");

            DataFields.Append("m.no_categorie3,");
            Query.Append("null,");

            DataFields.Append("m.no_categorie4,");
            Query.Append("null,");

            DataFields.Append("c.no_critmod,");
            Query.Append("null,");

            DataFields.Append("c.no_modele,");
            Query.Append("null,");


            // The model number is selected a second time, matching the two model columns created
            // above.
            DataFields.Append("c.no_modele,");
            Query.Append("null,");

            DataFields.Append("mt.no_theme,");
            Query.Append("null,");

            DataFields.Append("c.no_sequencephoto");
            Query.Append("null,");

            // Dropping the 7 characters of "SELECT " leaves the key and the descriptive fields,
            // from the grouping key to c.no_sequencephoto, which become the GROUP BY list.
            string DataFields2 = DataFields.ToString().Substring(7);

            // The comma is appended only after the GROUP BY list was copied, so that list does not
            // end with a comma.
            DataFields.Append(",");
            //RFS : N/A
            
            if (!HaveRightsFor(_ColumnsDescriber.PA.UID))
                OptionPA = false;

            // COALESCE turns a group without any matching article price into 0 instead of null.
            if(this.OptionPA)
              DataFields.Append("COALESCE(MIN(a.pamp), 0),");
            else
              DataFields.Append("0,");
            Query.Append("null,");

            if(this.OptionPV)
              DataFields.Append("COALESCE(MIN(a.pva), 0),");
            else
              DataFields.Append("0,");
            Query.Append("null,");

            if (this.OptionPVSolde)
                DataFields.AppendFormat("MAX(returnsolde(a.no_article, '{0}' :: date, true, true , true, true, '')),", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            else
                DataFields.Append("0,");
            Query.Append("null,");

            // The size grid id is selected ungrouped, which is why it is added to the GROUP BY
            // list below.
            DataFields.Append("m.no_grille_taille, ");
            Query.Append("null, ");

            // Eight nulls for the four quantity columns and their size-order slots, which only the
            // second query fills. The count brings both queries to 26 values: the key, 13
            // descriptive fields, 3 prices, the grid id and these 8.
            DataFields.Append("null, " +
                              "null, " +
                              "null, " +
                              "null, " +
                              "null, " +
                              "null, " +
                              "null, " +
                              "null ");

            // The thememodele join yields one row per theme of a model, and mt.no_theme is part of
            // the grouping.
            DataFields.Append("FROM " +
                              "critmod AS c " +
                              "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                              "LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) " +
                              "LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) " +
                              "LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");

            // The filter is computed on the query text before the balance joins are added, so the
            // filter only sees the critmod, modele, article, libtaille and thememodele tables.
            string RestrictedModList = GetFilters(DataFields.ToString());

            DataFields.Append("LEFT JOIN soldeprix AS ps ON (ps.no_article = a.no_article AND ps.quarantaine = 0) " +
                              "LEFT JOIN soldemagasin AS sm ON (sm.no_soldemagasin = a.no_soldemagasin AND sm.quarantaine = 0) " +
                              "LEFT JOIN soldeentete AS pe ON (pe.no_soldeentete = sm.no_soldeentete AND pe.quarantaine = 0) ");
            
            // The WHERE clause is inserted after the balance joins and before GROUP BY.
            DataFields.Append(RestrictedModList);

            DataFields.Append(" GROUP BY ");
            DataFields.Append(DataFields2);

            DataFields.Append(", m.no_grille_taille");

            // Main query, given id 0.
            tl.Add(new SQLQuery(0, DataFields.ToString()));

            // The builder is replaced rather than cleared so the text of query 0 already added
            // stays intact.
            DataFields = new StringBuilder();
            DataFields.Append(Query.ToString());
            // Each quantity is paired with its size order (lt.ordre) in the slots left null by the
            // main query. There is no GROUP BY here, so each joined article row comes back
            // separately.
            DataFields.Append("lt.ordre, a.stock, " +
                              "lt.ordre, a.cde, " +
                              "lt.ordre, a.qlv, " +
                              "lt.ordre, a.qvt " +
                              "FROM " +
                              "critmod AS c " +
                              "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
                              "LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) " +
                              "LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");

            // This text has no thememodele join, so the filter's direct conditions are derived for
            // this query; theme conditions still go through the model subquery built by
            // GetFilters.
            DataFields.Append(GetFilters(DataFields.ToString()));

            tl.Add(new SQLQuery(1, DataFields.ToString()));

            // Size labels for every grid, unfiltered; the id 2 passed here is the value that
            // EasyReadDatas checks.
            tl.Add(new SQLQuery(2, "SELECT gt.no_grille_taille, lt.ordre, lt.libelle "
                + "FROM libtaille AS lt "
                + "LEFT JOIN grille_taille AS gt ON (gt.no_grille_taille = lt.no_grille_taille)"));

            return tl.ToArray();
        }
        
        protected override void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
        {
            // Only the size-label result is read here; results of the two data queries go to the
            // base reader.
            if (SqlDataResult.Query.UID == 2)
            {
                // A fresh map is built on each read, so labels from an earlier build are
                // discarded.
                _GrTailles = new Dictionary<string, Dictionary<int, string>>();

                while (SqlDataResult.DataReader.Read())
                {
                    // The three columns are read in the order of query 2: grid id, size order,
                    // label.
                    string grt = SqlDataResult.DataReader.GetString(0);
                    int col = SqlDataResult.DataReader.GetInt32(1);
                    string lib = SqlDataResult.DataReader.GetString(2);

                    if (!_GrTailles.ContainsKey(grt))
                        _GrTailles.Add(grt, new Dictionary<int, string>());

                    Dictionary<int, string> liste = _GrTailles[grt];

                    // A repeated size order within one grid keeps the last label read. For
                    // example, rows (A,1,S), (A,2,M) and (A,1,XS) give A mapped to {1: XS, 2: M}.
                    if (!liste.ContainsKey(col))
                        liste.Add(col, lib);
                    else
                        liste[col] = lib;
                }
            }
            else base.EasyReadDatas(Reader, DataSet, SqlDataResult);
        }
    }
}
