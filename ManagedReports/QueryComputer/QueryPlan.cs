/*
 * Holds the QueryPlan state shared by its partial files: the report, the debug logger, the queries
 * built by Work, and the filter results set by ApplyFilters. Join condition events from each
 * QueriesJoin are re-raised here with the plan as sender.
 */
using System.Collections.Generic;
using DalvaFen;
using ManagedReports.Params;
using LoadResources;


namespace ManagedReports.QueryComputer
{
    public partial class QueryPlan
    {
        #region Private members
        private ManagedReport _Report = null;
        /// <summary>
        /// Groups of column names passed to CompatibilityGroups. AddToJoin queries them through
        /// ResolveCompatibility to find an equivalent column in another joinable table.
        /// </summary>
        private readonly CompatibilityGroups _FieldsCompatibility = new CompatibilityGroups(new [] {
                new string[] {"compterpassage.date", "entvte.date_vte", "detvte.date_vte", "entcde.date_ent", "entmvt.date_ent", "enttra.date_ent", "achats.date_vte", "historique.date"},
                new string[] {"compterpassage.heure", "detvte.heure"},
                null,
            });
        private string _FilterQuery = "";
        private bool _HaveQuarantines = false;

        private readonly QueryPlanDebugger _Debugger = null;
        private RepGestionSQL.SQLSelectQuery[] _Queries = null;
        private RepGestionSQL.SQLSelectQuery[] _FilteredQueries = null;
        private Dictionary<string, VReport.FilterShowData> _TextualFilters = new Dictionary<string, VReport.FilterShowData>();

        /// <summary>
        /// Created by Work when needed. ComputeField then joins it into every attempt.
        /// </summary>
        private EMEditionLevel _GrTailleSurvey = null;
        #endregion

        #region Public members
        public int StartIndexForComparativeData = -1;
        public int StartIndexColumns = -1;

        /// <summary>
        /// Work compares column-detail template UIDs against SurveyGrTailleDecOn and builds the
        /// level from SurveyGrTaille.
        /// </summary>
        public const string SurveyGrTailleDecOn = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
        public const string SurveyGrTaille = "{91ea9c59-b680-4d8d-8fa1-953ab63f7ee5}";

        /// <summary>
        /// When no textual filter was gathered, a single NoFilter entry for the render culture is
        /// returned.
        /// </summary>
        public IEnumerable<VReport.FilterShowData> TextualFilters { get { return (_TextualFilters.Count > 0) ? _TextualFilters.Values : new [] { VReport.FilterShowData.NoFilter(_Report.RenderCulture) }; } }
        public bool HaveQuarantines { get { return _HaveQuarantines; } }
        #endregion

        #region Events
        /// <summary>
        /// Condition is passed by reference, so subscribers can rewrite the join condition that
        /// QueriesJoin uses.
        /// </summary>
        private void TriggerRowEvent(QueriesJoin QueryJoiner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition) { if (JoinConditionEvent != null) JoinConditionEvent(this, Table1, Table2, Alias1, Alias2, ref Condition); }
        public event AlterCervoJoinConditionEventHandler JoinConditionEvent = null;
        public delegate void AlterCervoJoinConditionEventHandler(QueryPlan QueryPlanner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition);
        #endregion
        #region External access
        public RepGestionSQL.SQLSelectQuery[] Queries { get { return _Queries; } }
        public RepGestionSQL.SQLSelectQuery[] FilteredQueries { get { return _FilteredQueries; } }
        public string FilterQuery { get { return _FilterQuery; } }
        #endregion
    }
}
