/*
 * Constructs a QueryPlan and applies a filter component to the queries produced by Work. Each
 * query's SQL is passed to the filter component, then its FiltersClause is set or combined with
 * the filter. When publishing, textual filter descriptions are also gathered, keeping the first
 * one per category.
 */
using DalvaFen;
using RepGestionSQL;
using LoadResources;
using ManagedReports.Elements;
using ManagedReports.Params;
using VReport;

namespace ManagedReports.QueryComputer
{
    public partial class QueryPlan
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public QueryPlan(ManagedReport Report)
            : this(Report, null)
        {
        }

        public QueryPlan(ManagedReport Report, QueryPlanDebugger DebugLog)
        {
            _Report = Report;
            _Debugger = DebugLog;
        }


        /// <summary>
        /// Applique les filtres
        /// </summary>
        public void ApplyFilters(TemplateObjet.ProgressTraitment Traitment, Filters.FilterComponent Filters, bool Addon, bool PublishFilters)
        {
            // Does nothing before Work has produced queries.
            if (_Queries == null)
                return;

            // Without publishing, descriptions gathered earlier are kept as they are.
            if (PublishFilters)
                _TextualFilters.Clear();

            bool HaveQuarantines = false;
            QueryPlanDebugger interraction = null;
            if (_Debugger != null)
                interraction = _Debugger.AddInner(new QueryPlanDebugger(LoadPack.Translate("Requêtes générées avec filtres")));

            foreach (RepGestionSQL.SQLSelectQuery query in _Queries)
            {
                Filters.FilterQuery(query.Query);
                // Becomes true when any query leaves the quarantine state at anything other than
                // Yes.
                HaveQuarantines |= Filters.IncludeQuarantineDatas != global::Filters.Extractor.Filters.QuarantineState.Yes;

                // In Addon mode with an existing clause, both clauses are parenthesized and joined
                // with AND, so "a=1" and "b=2" give "(a=1) AND (b=2)". Otherwise the filter
                // replaces the clause.
                if (Filters.SQLFilter != "")
                    if (!Addon || query.FiltersClause == "")
                        query.FiltersClause = Filters.SQLFilter;
                    else
                        query.FiltersClause = "(" + query.FiltersClause + ") AND (" + Filters.SQLFilter + ")";

                if (PublishFilters)
                {
                    foreach (FilterShowData filter in Filters.GetTextualFilters(Traitment, _Report.RenderCulture))
                        if (!_TextualFilters.ContainsKey(filter.Category))
                            _TextualFilters.Add(filter.Category, filter);
                }

                if (interraction != null)
                    interraction.AddInner(new QueryPlanDebugger(query.Query));
            }

            // Assigned only after every query has been processed.
            _HaveQuarantines = HaveQuarantines;
        }
    }
}
