/*
 * Builds a barcode listing report from one grouped SQL query, laid out in two levels (a root
 * level, then a size level) over eighteen columns. Set the public option fields and Filter before
 * ConstructReport runs. ConstructReport registers the levels and columns, stores the columns in
 * the shared _ColumnsDescriber and returns the query. CreateDefaultFormater passes that same
 * describer and OptionPresentation to ReferencierCBFormater, so the formatter uses the columns
 * created during the build. Each price option either puts an aggregated price expression in the
 * select list or a constant 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet.ParamsControl;
using VReport.Configuration;
using VReport.Constantes;
using VReport;
using RepGestionSQL;
using Filters;
using System.Globalization;

namespace EditionsSpec.EditionsPhotos
{
    public class ReferencierCB : Utils.EasyVReport
    {
        /// <summary>
        /// When false, the select list holds 0 in place of the purchase price; ConstructReport also
        /// sets it to false when the user lacks rights on the PA column.
        /// </summary>
        public bool OptionPA = true;
        public bool OptionPV = true;
        public bool OptionPVSolde = true;
        public EditionsPhotosPresentations OptionPresentation = EditionsPhotosPresentations.UneDeFront;
        public Filters.FilterComponent Filter = null;
        
        /// <summary>
        /// Created once per report object and filled by ConstructReport; the formatter built by
        /// CreateDefaultFormater holds this same instance, so both read the column objects assigned
        /// there.
        /// </summary>
        private EditionsPhotosColumnsDescriber _ColumnsDescriber = new EditionsPhotosColumnsDescriber();

        public ReferencierCB(IParamsValues UserParams)
            : base(UserParams)
        {
            SetName(LoadResources.LoadPack.Translate("Référencier Codes barres"));
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater() {
            // OptionPresentation is an enum passed by value, so a later change to the field does
            // not reach a formatter already created.
            return new ReferencierCBFormater(_ColumnsDescriber, OptionPresentation);
        }

        protected override SQLQuery[] ConstructReport(TemplateObjet.ProgressTraitment BuildTraitment, RepGestionSQL.ISqlConnectionsPool SqlPool, CultureInfo RenderCulture)
        {
            SetName(LoadResources.LoadPack.Translate("Référencier Codes barres"));

            // On retire les propriétés incompatibles.
            Options &= ~ReportOptions.AddColumnsGroupsFooter;
            Options |= ReportOptions.LinearListing;
            Options &= ~ReportOptions.PagesIndexes;

            // The &= ~ form clears only the NoExpandDataSet bit and leaves every other flag as it
            // was before this method ran.
            Options &= ~ReportOptions.NoExpandDataSet;
            
            // Filter text is added for display only when a filter is set; with no filter the query
            // also gets no WHERE clause.
            if (Filter != null)
                this.TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture));

            StringBuilder colDef = new StringBuilder();
            StringBuilder query = new StringBuilder();

            // Incremented after each use, so root gets DataIndex 0 and rframe gets 1, in the order
            // they are added to LevelsDesc.
            int levelCounter = 0;

            // Niveau racine
            VReport.Configuration.LevelParameter root = this.EasyCreateLevel(RenderCulture,
                                                                             "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}",
                                                                             "");
            root.DataIndex = levelCounter++;
            this.LevelsDesc.Add(root);

            // Niveau taille
            VReport.Configuration.LevelParameter rframe = this.EasyCreateLevel(RenderCulture,
                                                                               "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}",
                                                                               "");
            rframe.DataIndex = levelCounter++;
            this.LevelsDesc.Add(rframe);

            // Création des colonnes.
            _ColumnsDescriber.RFS             = this.EasyCreateColumn(RenderCulture, "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{6a587953-0832-40a8-bf1f-cd2d1f952d24}");
            _ColumnsDescriber.Collection      = this.EasyCreateColumn(RenderCulture, "{a28ab520-f3c7-4cfe-9e05-06479a77083e}", "{5916878b-5593-41d1-9cf5-589133281133}", VReportAgregatMode.List);
            _ColumnsDescriber.Marque          = this.EasyCreateColumn(RenderCulture, "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "{d0285783-41e2-48af-b597-f87634facd44}");
            _ColumnsDescriber.Saison          = this.EasyCreateColumn(RenderCulture, "{f0855dea-2e44-484b-a5c3-ac14d38603bd}", "{723d69dd-1ff7-4ec7-a94a-137c2f585647}", VReportAgregatMode.List);
            _ColumnsDescriber.Categorie1      = this.EasyCreateColumn(RenderCulture, "{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", "{9e798faf-48c1-4c51-aa79-facd63a094b7}");
            _ColumnsDescriber.Categorie2      = this.EasyCreateColumn(RenderCulture, "{5c7af48a-3dde-4d10-8252-51a26c4c062a}", "{d8db105a-9127-4644-b9f1-95cb375a98c4}");
            _ColumnsDescriber.Categorie3      = this.EasyCreateColumn(RenderCulture, "{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}", "{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");
            _ColumnsDescriber.Categorie4      = this.EasyCreateColumn(RenderCulture, "{73495368-4b9f-4765-85ef-7f14b39b47e9}", "{c8e55bb2-9de4-4597-bafa-61c377887193}");
            // The first GUID here is the same as the root level's, and the first GUID of Taille is
            // the same as the size level's.
            _ColumnsDescriber.Criteres        = this.EasyCreateColumn(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}", VReportAgregatMode.List);
            _ColumnsDescriber.CodeModele      = this.EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{709f9489-2387-488f-a89c-db3968fb867b}");
            _ColumnsDescriber.LibelleModele   = this.EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{839b52a3-f601-4232-8675-25fe31f89590}");
            _ColumnsDescriber.Themes          = this.EasyCreateColumn(RenderCulture, "{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}", "{bc43cc34-1842-4a8f-a5e9-7c955c48c186}", VReportAgregatMode.List);
            _ColumnsDescriber.Photo           = this.EasyCreateColumn(RenderCulture, "{f1636086-1128-41be-8211-2c614b4ac796}", null);
            _ColumnsDescriber.PA              = this.EasyCreateColumn(RenderCulture, "{1dec8db2-a658-4d51-ab9f-78f51f4cec13}", VReportAgregatMode.Average);
            _ColumnsDescriber.PV              = this.EasyCreateColumn(RenderCulture, "{9b4351b5-cd33-4393-8609-673e84c6427e}", VReportAgregatMode.Average);
            _ColumnsDescriber.PVS             = this.EasyCreateColumn(RenderCulture, "{10ad265d-db62-4938-b0b3-607010c43b9c}", VReportAgregatMode.Average);
            _ColumnsDescriber.Taille          = this.EasyCreateColumn(RenderCulture, "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}", "{66503acd-cca1-41a2-9fef-5db2ecf41a03}", VReportAgregatMode.Invariant);
            // Upper-casing applies only to displayed size text; the SQL groups by the size number
            // a.no_libtaille, not by its text.
            _ColumnsDescriber.Taille.TextTransformation = TextTransformations.Upper;
            _ColumnsDescriber.EAN13           = this.EasyCreateColumn(RenderCulture, "{b58fc05d-5cce-4f40-9fa2-76524aaec39c}", VReportAgregatMode.Invariant);
            // Runs after every column field above is assigned, so all eighteen columns are set
            // before they are added to the report.
            _ColumnsDescriber.AddToReport(this);            
            
            // Tri
            root.SortDescription   = new DataSetSorter(new DataSetSorter.Descriptor[] { new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Ascending) });
            // Rows are sorted by model code at the root level, and by EAN13 ascending within the
            // size level.
            rframe.SortDescription = new DataSetSorter(new DataSetSorter.Descriptor[] { new DataSetSorter.Descriptor(_ColumnsDescriber.EAN13.UID, ReportSortOrder.Ascending) });
                      
            // Construction de la requête
            colDef.Append("c.no_critmod,");
            // The select list has 20 values: these 15, then three prices, the size number and the
            // barcode. That count equals the two levels plus the eighteen columns created above,
            // and adding or removing an entry shifts every later value.
            colDef.Append("a.no_libtaille,");
            colDef.Append("m.no_sous_famille,");
            colDef.Append("c.no_collection,");
            colDef.Append("m.no_marque,");
            colDef.Append("c.no_saison,");
            colDef.Append("m.no_categorie1,");
            colDef.Append("m.no_categorie2,");
            colDef.Append("m.no_categorie3,");
            colDef.Append("m.no_categorie4,");
            // Repeated expressions are valid in both SELECT and GROUP BY, and each occurrence
            // still takes its own position in the result.
            colDef.Append("c.no_critmod,");
            colDef.Append("c.no_modele,");
            colDef.Append("c.no_modele,");
            // Because mt.no_theme is a grouping key, a model linked to several themes gives one
            // row per theme for each size; a model with no theme gives a single row with NULL from
            // the LEFT JOIN.
            colDef.Append("mt.no_theme,");
            colDef.Append("c.no_sequencephoto");

            query.Append("SELECT ");
            query.Append(colDef);
            query.Append(",");

            // This writes the public field, so once rights are missing OptionPA stays false for
            // later builds of the same object.
            if (!HaveRightsFor(_ColumnsDescriber.PA.UID)) OptionPA = false;
            // A disabled price still emits 0, so the values after it keep their positions.
            if (OptionPA) query.Append("MIN(a.pamp),"); else query.Append("0,");
            if (OptionPV) query.Append("MIN(a.pva),"); else query.Append("0,");
            // A sale price counts only when its prix_solde row joins to an existing entsol row;
            // otherwise the CASE yields NULL. MIN ignores NULLs, so a group with no such row gets
            // NULL.
            if (OptionPVSolde) query.Append("MIN(CASE WHEN pe.no_entsol IS NOT NULL THEN ps.pvs ELSE NULL END),"); else query.Append("0,");
            // a.no_libtaille is already a grouping key, so MIN returns that group's own size
            // number.
            query.Append("MIN(a.no_libtaille),");
            // When several codes match one critmod and size pair, MAX keeps the greatest.
            query.Append("MAX(co.code)");
            query.Append(" ");
            query.Append("FROM critmod AS c ");
            // Every join is LEFT, so each critmod row stays in the result even without a model,
            // article, price or code; the missing values come back as NULL.
            query.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            query.Append("LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) ");
            query.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            query.Append("LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");
            query.Append("LEFT JOIN prix_solde AS ps ON (ps.no_article = a.no_article) ");
            query.Append("LEFT JOIN entsol AS pe ON (pe.no_entsol = ps.no_entsol) ");
            query.Append("LEFT JOIN critcode cc ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            query.Append("LEFT JOIN code co ON (co.type = 0 AND co.no_code = cc.no_code) ");
            
            if (Filter != null)
            {
                // FilterQuery receives the query text built so far, which has no WHERE or GROUP BY
                // yet, and SQLFilter is read only after this call.
                Filter.FilterQuery( query.ToString());
                // An empty SQLFilter adds no WHERE; the last JOIN already ends with a space, so
                // WHERE can follow directly.
                if (Filter.SQLFilter != "")
                {
                    query.Append("WHERE ");
                    query.Append(Filter.SQLFilter);
                }
            }

            // GROUP BY reuses colDef, so every non-aggregated select value is a grouping key. For
            // example, one critmod with sizes S and M and two themes gives four rows.
            query.Append(" GROUP BY ");
            query.Append(colDef);
            
            // Returns a single query tagged with the defaut id.
            return new SQLQuery[] { new SQLQuery((int)SQLQueriesIds.defaut, query.ToString()) };
        }
    }
}
