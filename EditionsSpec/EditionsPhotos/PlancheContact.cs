/*
 * Builds a photo contact-sheet report from one grouped SQL query over critmod rows, joined to
 * their model, articles, themes and markdown prices. ConstructReport sets report options, declares
 * one level and sixteen columns, and then assembles a SELECT whose grouping expressions also serve
 * as the GROUP BY list. The three price columns depend on the public option fields. The markdown
 * price is either tied to one promotion header or picked by date through nested CASE expressions
 * from two recursive helpers. The option fields are read only when the query or the formatter is
 * built, so they must be set beforehand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using EditionsSpec.Utils;
using Filters;
using LoadResources;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using System.Text;


namespace EditionsSpec.EditionsPhotos
{
    public class PlancheContact : EasyVReport
    {
        public PlancheContact(IParamsValues userParams)
            : base(userParams)
        {
            SetName(LoadPack.Translate("Planche contact"));
        }
        /// <summary>
        /// ConstructReport also sets OptionPA to false when the user lacks rights on the PA column,
        /// and the field keeps that value afterwards.
        /// </summary>
        public bool OptionPA = true;
        public bool OptionPV = true;
        public bool OptionPVSolde = true;

        /// <summary>
        /// The lowercased enum name is appended to "a.pv" to name the sale-price column, so ByPays
        /// reads a.pvbypays.
        /// </summary>
        public Tarification Tarification = Tarification.ByPays;
        /// <summary>
        /// Used only when it is not null, empty or "0" and parses as a long; otherwise the markdown
        /// price is chosen by SpecificPromoDate.
        /// </summary>
        public string SpecificPromoNo = null;
        /// <summary>
        /// Selects the ps.pvsN column in the promotion case only; values outside 1 to 6 fall back
        /// to 1.
        /// </summary>
        public int SpecificPromoDemarque = 1;
        public DateTime SpecificPromoDate = DateTime.Now;

        public EditionsPhotosRegroupement OptionRegroupement = EditionsPhotosRegroupement.Auto;
        public EditionsPhotosPresentations OptionPresentation = EditionsPhotosPresentations.UneDeFront;
        public int NbPointsParPixel = 3;

        public FilterComponent Filter = null;

        public override VReportFormater CreateDefaultFormater()
        {
            // The formatter gets the same describer instance that ConstructReport fills with
            // columns.
            return new PlancheContactFormater(_ColumnsDescriber, OptionPresentation) { NbPointsParPixel = NbPointsParPixel };
        }

        /// <summary>
        /// Returns a FROM fragment naming critmod with the aliases m, a, lt and s, without join
        /// conditions.
        /// </summary>
        public static string GetQueryForFilter()
        {
            StringBuilder filteWherer = new StringBuilder();
            filteWherer.Append(@"FROM critmod AS c ");
            filteWherer.Append(@"LEFT JOIN modele AS m ");
            filteWherer.Append(@"LEFT JOIN article AS a ");
            filteWherer.Append(@"LEFT JOIN libtaille AS lt ");
            filteWherer.Append(@"LEFT JOIN entsol AS s ");
            return filteWherer.ToString();
        }

        /// <summary>
        /// Returns an SQL expression for the start date of markdown demarque. When that date is
        /// NULL, it steps by sens until it reaches a non-null date, stopping at sm.date1 below 2 or
        /// sm.date_fin above 6. sens must be nonzero for the recursion to end. For example, (3,-1)
        /// gives CASE WHEN sm.date3 IS NULL THEN (CASE WHEN sm.date2 IS NULL THEN sm.date1 ELSE
        /// sm.date2 END) ELSE sm.date3 END.
        /// </summary>
        private string _DateForDemarque(int demarque, int sens)
        {
            if (demarque < 2) return @"sm.date1";
            else if (demarque > 6) return @"sm.date_fin";
            else return String.Format(@"(CASE WHEN (sm.date{0} IS NULL) THEN {1} ELSE sm.date{0} END)", demarque, _DateForDemarque(demarque + sens, sens));
        }

        /// <summary>
        /// Chains one CASE per markdown from demarque up to 6, innermost null. Each tests whether
        /// the date lies in [start of N, start of N+1) and returns ps.pvsN, so the first period
        /// containing the date wins. If sm.date3 is NULL, periods 2 and 3 get identical ranges and
        /// the earlier branch answers with pvs2.
        /// </summary>
        private string _SoldeDatePrix(int demarque, DateTime date)
        {
            if (demarque > 6) return @"null";
            else
            {
                return String.Format(@"(CASE WHEN ('{0}'::DATE >= {2} AND '{0}'::DATE < {3}) THEN ps.pvs{1} ELSE ",
                                StringSQL.FormatSQLDate(date),
                                demarque,
                                _DateForDemarque(demarque, -1),
                                _DateForDemarque(demarque + 1, 1))
                        + _SoldeDatePrix(demarque + 1, date)
                    + " END)";
            }
        }
        /// <summary>
        /// Returns a single query (index 0). The column order set up here must match the SELECT
        /// list built below.
        /// </summary>
        protected override SQLQuery[] ConstructReport(ProgressTraitment buildTraitment, ISqlConnectionsPool sqlPool, CultureInfo renderCulture)
        {
            SetName(LoadPack.Translate("Planche contact"));

            // Clears IgnoreMOA, PrintAsShop and SpecialStatsCollection and sets
            // CategroiesFournisseurOnly, whatever the caller had set.
            Options &= ~ReportOptions.IgnoreMOA;
            Options |= ReportOptions.CategroiesFournisseurOnly;
            Options &= ~ReportOptions.PrintAsShop;
            Options &= ~ReportOptions.SpecialStatsCollection;

            // Filter descriptions are shown in the report header text independently of the WHERE
            // clause added later.
            if (Filter != null) TextualShowedFilters.AddRange(Filter.GetTextualFilters(buildTraitment, renderCulture));

            StringBuilder regroupement = new StringBuilder();
            StringBuilder query = new StringBuilder();

            int iDataIndex = 0;

            //
            // Déscription des niveaux
            //

            LevelParameter level0 = EasyCreateLevel(renderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "");
            // The level reads data index 0, the first expression of the SELECT.
            level0.DataIndex = iDataIndex++;

            //
            // Déscription des colonnes
            //

            LevelsDesc.Add(level0);

            _ColumnsDescriber.RFS = EasyCreateColumn(renderCulture, @"{c89dca8f-b44e-46be-ac46-c83b59352965}", @"{6a587953-0832-40a8-bf1f-cd2d1f952d24}");
            _ColumnsDescriber.Collection = EasyCreateColumn(renderCulture, @"{a28ab520-f3c7-4cfe-9e05-06479a77083e}", @"{5916878b-5593-41d1-9cf5-589133281133}", VReportAgregatMode.List);
            _ColumnsDescriber.Marque = EasyCreateColumn(renderCulture, @"{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", @"{d0285783-41e2-48af-b597-f87634facd44}");
            _ColumnsDescriber.Saison = EasyCreateColumn(renderCulture, @"{f0855dea-2e44-484b-a5c3-ac14d38603bd}", @"{723d69dd-1ff7-4ec7-a94a-137c2f585647}", VReportAgregatMode.List);
            _ColumnsDescriber.Categorie1 = EasyCreateColumn(renderCulture, @"{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", @"{9e798faf-48c1-4c51-aa79-facd63a094b7}");
            _ColumnsDescriber.Categorie2 = EasyCreateColumn(renderCulture, @"{5c7af48a-3dde-4d10-8252-51a26c4c062a}", @"{d8db105a-9127-4644-b9f1-95cb375a98c4}");
            _ColumnsDescriber.Categorie3 = EasyCreateColumn(renderCulture, @"{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}", @"{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");
            _ColumnsDescriber.Categorie4 = EasyCreateColumn(renderCulture, @"{73495368-4b9f-4765-85ef-7f14b39b47e9}", @"{c8e55bb2-9de4-4597-bafa-61c377887193}");
            _ColumnsDescriber.Criteres = EasyCreateColumn(renderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}", VReportAgregatMode.List);
            _ColumnsDescriber.CodeModele = EasyCreateColumn(renderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", @"{709f9489-2387-488f-a89c-db3968fb867b}");
            _ColumnsDescriber.LibelleModele = EasyCreateColumn(renderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", @"{839b52a3-f601-4232-8675-25fe31f89590}");
            _ColumnsDescriber.Themes = EasyCreateColumn(renderCulture, @"{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}", @"{bc43cc34-1842-4a8f-a5e9-7c955c48c186}", VReportAgregatMode.List);
            _ColumnsDescriber.Photo = EasyCreateColumn(renderCulture, @"{f1636086-1128-41be-8211-2c614b4ac796}", null);
            _ColumnsDescriber.PA = EasyCreateColumn(renderCulture, @"{1dec8db2-a658-4d51-ab9f-78f51f4cec13}", VReportAgregatMode.Average);
            _ColumnsDescriber.PV = EasyCreateColumn(renderCulture, @"{9b4351b5-cd33-4393-8609-673e84c6427e}", VReportAgregatMode.Average);
            _ColumnsDescriber.PVS = EasyCreateColumn(renderCulture, @"{10ad265d-db62-4938-b0b3-607010c43b9c}", VReportAgregatMode.Average);
            _ColumnsDescriber.AddToReport(this);

            // Rows inside the level are ordered by model code ascending.
            level0.SortDescription = new DataSetSorter(new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Ascending));

            // Only this first selected value changes with the option. c.no_critmod, c.no_modele,
            // c.no_sequencephoto and mt.no_theme are grouped in every case, so SQL still returns
            // one row per critmod, photo sequence and theme.
            switch (OptionRegroupement)
            {
                case EditionsPhotosRegroupement.Auto:
                    regroupement.Append(@"ADDSTR(c.no_modele,'-', c.no_sequencephoto),");
                    break;
                case EditionsPhotosRegroupement.Critere:
                    regroupement.Append(@"c.no_critmod,");
                    break;
                case EditionsPhotosRegroupement.Modele:
                    regroupement.Append(@"c.no_modele,");
                    break;
                // Any value other than the three handled ones stops the report build.
                default:
                    throw new NotSupportedException();
            }

            // These thirteen expressions are followed by the three price expressions, giving
            // sixteen values after the leading key, in the order the sixteen columns were created.
            // c.no_modele appears twice, in the positions of CodeModele and LibelleModele.
            regroupement.Append("m.no_sous_famille,");
            regroupement.Append("c.no_collection,");
            regroupement.Append("m.no_marque,");
            regroupement.Append("c.no_saison,");
            regroupement.Append("m.no_categorie1,");
            regroupement.Append("m.no_categorie2,");
            regroupement.Append("m.no_categorie3,");
            regroupement.Append("m.no_categorie4,");
            regroupement.Append("c.no_critmod,");
            regroupement.Append("c.no_modele,");
            regroupement.Append("c.no_modele,");
            regroupement.Append("mt.no_theme,");
            regroupement.Append("c.no_sequencephoto");

            query.Append("SELECT ");
            query.Append(regroupement);

            // A user without rights on PA never gets the purchase price, even if OptionPA was
            // requested.
            if(!HaveRightsFor(_ColumnsDescriber.PA.UID)) OptionPA = false;

            // Each disabled price still emits a literal 0, so the column count and positions stay
            // fixed.
            if (OptionPA) query.Append(",MIN(a.pamp)"); else query.Append(",0");
            // A zero in the tariff-specific price falls back to a.pva before MIN is taken over the
            // group.
            if (OptionPV) query.AppendFormat(",MIN(CASE WHEN {0} = 0 THEN a.pva ELSE {0} END)", "a.pv"+ Tarification.ToString().ToLower()); else query.Append(",0");
            if (OptionPVSolde)
            {
                int demarque = SpecificPromoDemarque;
                // Clamping to 1..6 keeps the generated column name within ps.pvs1 to ps.pvs6.
                if (demarque < 1 || demarque > 6) demarque = 1;
                query.Append(",MIN(");

                long promoNo;
                // The parsed number, not the raw string, goes into the SQL, formatted with the
                // invariant culture.
                if (SpecificPromoNo != null && SpecificPromoNo != "" && SpecificPromoNo != "0" && long.TryParse(SpecificPromoNo, NumberStyles.Integer, CultureInfo.InvariantCulture, out promoNo))
                {
                    query.AppendFormat(CultureInfo.InvariantCulture, @"CASE WHEN (pe.no_soldeentete = {0}) THEN ps.pvs{1} ELSE null END", promoNo, demarque);
                }
                else
                {
                    // The date chain always starts at markdown 1, regardless of
                    // SpecificPromoDemarque.
                    query.Append(_SoldeDatePrix(1, SpecificPromoDate));
                }
                query.Append(")");
            }

            else query.Append(",0");

            query.Append(" ");

            query.Append("FROM critmod AS c ");
            query.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            query.Append("LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) ");
            query.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            query.Append("LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");
            // Quarantined price, shop and header rows are excluded in the ON clauses, so the LEFT
            // JOINs keep critmod rows and yield null prices for them instead.
            query.Append("LEFT JOIN soldeprix AS ps ON (ps.no_article = a.no_article AND ps.quarantaine = 0) ");
            query.Append("LEFT JOIN soldemagasin AS sm ON (sm.no_soldemagasin = ps.no_soldemagasin AND sm.quarantaine = 0) ");
            query.Append("LEFT JOIN soldeentete AS pe ON (pe.no_soldeentete = sm.no_soldeentete AND pe.quarantaine = 0) ");

            if (Filter != null)
            {
                // FilterQuery receives the query built so far and must run before SQLFilter is
                // read; an empty SQLFilter adds no WHERE.
                Filter.FilterQuery(query.ToString());

                if (Filter.SQLFilter != "")
                {
                    query.Append(" WHERE ");
                    query.Append(Filter.SQLFilter);
                }
            }

            // The same builder is appended again, so the GROUP BY matches the selected grouping
            // expressions exactly.
            query.Append(" GROUP BY ");
            query.Append(regroupement);

            return new[] { new SQLQuery(0, query.ToString()) };
        }

        /// <summary>
        /// Created with the report and filled by ConstructReport; CreateDefaultFormater hands it to
        /// the formatter.
        /// </summary>
        private EditionsPhotosColumnsDescriber _ColumnsDescriber = new EditionsPhotosColumnsDescriber();
    }
}
