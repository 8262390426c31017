/*
 * Builds the SQL select queries for a report. For each field of each computed column, it picks
 * candidate starting tables and builds one query per candidate by joining every computed level,
 * detail, grouping level and column detail. It keeps the attempt with the fewest missing values.
 * Candidate starting tables come from BaseTableFinder, which groups needed tables into chains that
 * can be left-joined from a head table. When a needed table cannot be joined, AddToJoin walks the
 * tables reachable upward from the join's base table, ranked by TablesAvecPoids, looking for an
 * equivalent column through _FieldsCompatibility. Debug nodes are entered with AddInner and left
 * through Section in finally blocks, so every descent must be paired with one Section.
 */
using System;
using System.Collections.Generic;
using System.Text;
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
        #region Inner classes for tables finders
        /// <summary>
        /// Ranks a table reached from a base table by fewer hops through nullable keys, then
        /// membership in the original join, then fewer total hops, then table name. For example, A
        /// (0 nullable hops, in join, 2 hops) sorts before B (0 nullable hops, not in join, 1 hop),
        /// because join membership is compared before the total hop count.
        /// </summary>
        private class TablesAvecPoids : IComparer<TablesAvecPoids>
        {
            public InfoTable Table = null;
            /// <summary>
            /// True when the join the search started from already holds this table.
            /// </summary>
            public bool IsInOriginalJoin = false;
            /// <summary>
            /// Number of hops along relations where at least one key column is nullable.
            /// </summary>
            public int NbSautsWithNull = 0;
            /// <summary>
            /// Total number of relation hops from the starting table.
            /// </summary>
            public int NbSauts = 0;

            public int Compare(TablesAvecPoids x, TablesAvecPoids y)
            {
                if (x.NbSautsWithNull < y.NbSautsWithNull)
                    return -1;
                else if (x.NbSautsWithNull > y.NbSautsWithNull)
                    return 1;
                else if (x.IsInOriginalJoin && !y.IsInOriginalJoin)
                    return -1;
                else if (!x.IsInOriginalJoin && y.IsInOriginalJoin)
                    return 1;
                else if (x.NbSauts < y.NbSauts)
                    return -1;
                else if (x.NbSauts > y.NbSauts)
                    return 1;

                // With equal weights, the table name decides, so the sort order does not depend on
                // dictionary order.
                return x.Table.Table.CompareTo(y.Table.Table);
            }

            /// <summary>
            /// A negative result means this instance ranks before Other. _CreateTablesList uses
            /// this to decide whether a weight recorded earlier for the same table stands.
            /// </summary>
            public int Compare(TablesAvecPoids Other)
            {
                return Compare(this, Other);
            }
        }

        /// <summary>
        /// Gathers the tables needed by fields into MiniJoinFinder groups. Each group has a head
        /// table from which GetShortestLeftJoins finds a path to the other members, and these heads
        /// become candidate starting tables.
        /// </summary>
        private class BaseTableFinder
        {
            #region Inner class for simple single table engine
            private class MiniJoinFinder
            {
                /// <summary>
                /// Table names are lowercased and trimmed, and the head table is kept at index 0.
                /// </summary>
                List<string> _Tables = new List<string>();

                /// <summary>
                /// Returns true when the table is already held or has been placed. On false, the
                /// list is left unchanged.
                /// </summary>
                private bool _Add(InfoTables Schema, string Table)
                {
                    string _Table = Table.ToLower().Trim();
                    if (_Tables.Contains(_Table))
                        return true;

                    // An empty finder takes the first table as its head. Otherwise the table is
                    // appended only when a non-empty left-join path leads from the head to it.
                    if (_Tables.Count == 0 || Schema.GetShortestLeftJoins(_Tables[0], _Table) != "")
                    {
                        _Tables.Add(_Table);
                        return true;
                    }
                    else
                    {
                        // Otherwise it becomes the new head if it can reach the current head (and
                        // so every table held); if not, this finder rejects it.
                        if (Schema.GetShortestLeftJoins(_Table, _Tables[0]) != "")
                        {
                            _Tables.Insert(0, _Table);
                            return true;
                        }

                        return false;
                    }
                }

                /// <summary>
                /// With MaximizeTrip, the tables returned by GetMaximizedTrip are offered first and
                /// their results are ignored. Only the outcome for Table itself is returned.
                /// </summary>
                public bool Add(InfoTables Schema, string Table, bool MaximizeTrip)
                {
                    if (MaximizeTrip)
                        foreach (string s in QueriesJoin.GetMaximizedTrip(new string[] { Table }))
                            _Add(Schema, s);

                    return _Add(Schema, Table);
                }

                public string GetBaseTable()
                {
                    return (_Tables.Count > 0)
                        ? _Tables[0]
                        : null;
                }
            }
            #endregion

            private List<MiniJoinFinder> _Finders = new List<MiniJoinFinder>();

            /// <summary>
            /// Each needed table is offered to every finder; |= does not short-circuit, so every
            /// finder able to take it does. If none accepts it, a new finder starts with that table
            /// as its head. Example: with finders [clients] and [x], a table reachable from clients
            /// joins the first finder, and a table linked to neither starts a third finder.
            /// </summary>
            public void Add(InfoTables Schema, bool MaximizeTrip, EMSQLField Field)
            {
                if (Field == null)
                    return;

                foreach (string t in Field.NeededTables)
                {
                    bool ok = false;
                    foreach (MiniJoinFinder finder in _Finders)
                        ok |= finder.Add(Schema, t, MaximizeTrip);

                    if (!ok)
                    {
                        MiniJoinFinder finder = new MiniJoinFinder();
                        finder.Add(Schema, t, MaximizeTrip);
                        _Finders.Add(finder);
                    }
                }
            }

            /// <summary>
            /// Only elements flagged Compute contribute, each through all SqlFields of its template
            /// element.
            /// </summary>
            public void Add(InfoTables Schema, bool MaximizeTrip, params EMEditionElement[] Elts)
            {
                foreach (EMEditionElement level in Elts)
                    if (level.Compute)
                        foreach (EMSQLField f in level.GetTemplateElement().SqlFields)
                            Add(Schema, MaximizeTrip, f);
            }

            /// <summary>
            /// Heads are collected in finder order. Several finders can share a head, so duplicates
            /// are dropped.
            /// </summary>
            public string[] GetBasesTables()
            {
                List<string> liste = new List<string>();
                foreach (MiniJoinFinder finder in _Finders)
                {
                    string t = finder.GetBaseTable();
                    if (!liste.Contains(t))
                        liste.Add(t);
                }

                return liste.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// Walks depth-first up RelationMontante from BaseTable and records the best weight found
        /// for each table. Recursion continues only when a table is new or its weight improves. A
        /// revisit through a cycle has at least as many hops, so it never ranks better, and the
        /// walk stops there.
        /// </summary>
        private void _CreateTablesList(QueriesJoin Join, string BaseTable, int NbSautWithNull, int NbSaut, Dictionary<string, TablesAvecPoids> TablesListToAppend)
        {
            InfoTable t = _Report.DbLinker.BaseSchema.ReturnObject(BaseTable);
            TablesAvecPoids poids = new TablesAvecPoids();
            poids.Table = t;
            poids.IsInOriginalJoin = Join.HaveTable(poids.Table.Table);
            poids.NbSauts = NbSaut;
            poids.NbSautsWithNull = NbSautWithNull;

            if (TablesListToAppend.ContainsKey(BaseTable))
            {
                TablesAvecPoids old = TablesListToAppend[BaseTable];
                // An existing entry that ranks before or equal to the new one is kept. Its upward
                // tables were already explored with weights that are no worse.
                if (old.Compare(poids) <= 0)
                    return;
            }

            if (TablesListToAppend.ContainsKey(BaseTable))
                TablesListToAppend[BaseTable] = poids;
            else
                TablesListToAppend.Add(BaseTable, poids);

            // Appel récursif pour ajouter les tables de façon montante
            foreach (DescriptionRelation relation in t.RelationMontante)
            {
                // The nullable-hop count rises by one at most per relation, as soon as any key
                // column (indexed into t.Champs) lacks NotNull. Example: a base at 0/0 reached
                // through a relation with one nullable key column gives the parent 1 nullable hop
                // and 1 total hop.
                int _NbSauts = NbSautWithNull;
                foreach (int i in relation.Index)
                    if (!t.Champs[i].NotNull)
                    {
                        _NbSauts++;
                        break;
                    }

                _CreateTablesList(Join, relation.ForeignTable, _NbSauts, NbSaut + 1, TablesListToAppend);
            }
        }

        /// <summary>
        /// Returns every table reachable upward from BaseTable, best ranked first.
        /// </summary>
        private InfoTable[] CreateTablesList(QueriesJoin Join, string BaseTable)
        {
            Dictionary<string, TablesAvecPoids> _Liste = new Dictionary<string,TablesAvecPoids>();
            _CreateTablesList(Join, BaseTable, 0, 0, _Liste);

            List<TablesAvecPoids> Liste = new List<TablesAvecPoids>();
            foreach (TablesAvecPoids p in _Liste.Values)
                Liste.Add(p);

            // The default instance serves only as the comparer. Its own fields are not used.
            Liste.Sort(new TablesAvecPoids());

            // Keeps the first, best-ranked occurrence of each InfoTable, even when the same object
            // was reached under more than one key.
            List<InfoTable> ListeTmp = new List<InfoTable>();
            foreach (TablesAvecPoids tap in Liste)
                if (!ListeTmp.Contains(tap.Table))
                    ListeTmp.Add(tap.Table);

            return ListeTmp.ToArray();
        }

        /// <summary>
        /// Résout le champ SQL d'une brique avec les alias de table corrigés, et ses éventuelles sous-requêtes
        /// </summary>
        private	string	ResolveSqlField(EMSQLField Field, QueriesJoin Join)
        {
            // Every needed table name in the SQL text is swapped for its alias in Join.
            string Champ = Field.SQLField;

            string[] NeededTables = Field.NeededTables;
            foreach (string Alias in NeededTables)
                Champ = EMSQLField.ReplaceTable(Champ, Alias, Join.GetAlias(Alias));

            // When a subselect exists, it replaces the field text entirely. It is wrapped in
            // parentheses and given the same alias substitution, so the subquery text is what gets
            // returned.
            if(Field.SQLSubSelect != "")
            {
                Champ = "(" + Field.SQLSubSelect + ")";
                NeededTables = Field.NeededTables;
                foreach (string Alias in NeededTables)
                    Champ = EMSQLField.ReplaceTable(Champ, Alias, Join.GetAlias(Alias));
            }
            return Champ;
        }

        /// <summary>
        /// The debug log is optional here, unlike in AddToJoin, where it is used without a null
        /// check.
        /// </summary>
        private void AddSqlField(QueryPlanDebugger debugLog, EMSQLField Field, MRSQLSelectQuery Query, QueriesJoin Join)
        {
            string Champ = ResolveSqlField(Field, Join);
            if (debugLog != null)
                if (Field.SQLSubSelect != "")
                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible par la sous-requête : {0}", Champ)));
                else
                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible dans «{0}» !", Champ)));

            Query.AddSelectField(Champ);
        }

        /// <summary>
        /// Essaye de s'ajouter dans la jointure pour la table
        /// Si non possible il passe à la table possible suivante (par ordre préférentiel)
        /// Si toujours aucune possibilité de jointure, une colonne '¤' est ajoutée et comptée comme manquante
        /// </summary>
        private int AddToJoin(QueryPlanDebugger debugLog, EMEditionElement Element, MRSQLSelectQuery Query, QueriesJoin Join)
        {
            int nb = 0;
            foreach (EMSQLField Field in Element.GetTemplateElement().SqlFields)
            {
                bool ok = true;
                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("La brique nécessite les informations suivantes : {0}", Field.SQLField)));
                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tables à ajouter : {0}", StringSQL.GenerationIN(Field.NeededTables))));
                // On va essayer de s'ajouter simplement (table dont le champ SQL a besoin)
                foreach (string table in Field.NeededTables)
                    ok &= Join.SimpleAddStep(debugLog, table);

                // Si on a pas pu se ajouter (table dont nécessite la brique)
                if (!ok)
                {
                    // Descends one debug level here. The outer finally climbs back out of it.
                    debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information non trouvée, recherche information équivalente...")));
                    try
                    {
                        CompatibilityGroups.ResolvedField[] compat = null;
                        bool OkLastTime = false;
                        string table = "";
                        bool RealResolving = false;

                        // Called without a debug log before the candidate tables are listed from
                        // Join.BaseTable.
                        Join.MaximizeTrip(null);

                        // On parcours la fiche des tables dont la brique à besoin (et uniquement cela)
                        InfoTable[] TablesJointurables = CreateTablesList(Join, Join.BaseTable);
                        List<string> NomsTablesJointurables = new List<string>();
                        foreach (InfoTable tableJointurable in TablesJointurables)
                            NomsTablesJointurables.Add(tableJointurable.Table);
                        debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tables jointurables pour cette requête (dans l'ordre préférentiel) : {0}", StringSQL.GenerationIN(NomsTablesJointurables))));

                        debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Recherche dans la liste explicite...")));
                        try
                        {
                            // Runs twice at most. The first pass searches the explicit
                            // compatibility lists. If nothing is found, a second pass runs with
                            // RealResolving set, and the loop then ends whatever the outcome.
                            while (true)
                            {
                                // On parcours notre liste des informations compatiblev avec le schéma courant
                                foreach (InfoTable tableJointurable in TablesJointurables)
                                {
                                    // On parcours les tables de la brique
                                    table = _FieldsCompatibility.ResolveCompatibility(_Report.DbLinker.BaseSchema, Field.SQLField, tableJointurable.Table, out OkLastTime, out compat, RealResolving);
                                    // OkLastTime reports that an equivalent was found in this
                                    // table. The returned string is that equivalent column
                                    // expression.
                                    if (OkLastTime == true)
                                    {
                                        debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information équivalente dans «{0}» !", table)));
                                        // If the table holding the equivalent cannot be joined,
                                        // the search moves on to the next ranked table.
                                        if (Join.SimpleAddStep(debugLog, tableJointurable.Table))
                                        {
                                            // Si la table porteuse de l'information est déjà dans la requête on ajoute seulement la colonne
                                            string champ = table;

                                            // On remplace les nom de tables par les alias correspondant...
                                            foreach (string field in Field.NeededTables)
                                                try
                                                {
                                                    // Any exception from alias lookup or replacement for
                                                    // a needed table is swallowed, and champ stays
                                                    // unchanged for that table.
                                                    champ = EMSQLField.ReplaceTable(champ, field, Join.GetAlias(field));
                                                }
                                                catch
                                                {
                                                }

                                            champ = EMSQLField.ReplaceTable(champ, tableJointurable.Table, Join.GetAlias(tableJointurable.Table));
                                            debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Information disponible dans «{0}» !", champ)));

                                            if (Field.SQLSubSelect != "")
                                            {
                                                // The subselect is rewritten by textual replacement
                                                // of the original SQLField with the equivalent
                                                // column.
                                                champ = "(" + Field.SQLSubSelect.Replace(Field.SQLField, champ) + ")";
                                                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Translation en sous-requête : {0}", champ)));
                                            }

                                            Query.AddSelectField(champ);
                                            ok = true;
                                            // Leaves the foreach. With ok set, the while loop
                                            // exits through its else branch.
                                            break;
                                        }
                                    }
                                }

                                if (RealResolving)
                                    break;

                                if (!ok)
                                {
                                    // The new node is added to the parent of the explicit-list
                                    // node, so the single Section in the finally below still
                                    // returns to the same level.
                                    debugLog = debugLog.Section.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Recherche avec le schéma de la base...")));
                                    RealResolving = true;
                                }
                                else
                                    break;
                            }
                        }
                        finally
                        {
                            debugLog = debugLog.Section;
                        }
                    }
                    finally
                    {
                        debugLog = debugLog.Section;
                    }
                }
                else
                {
                    // On l'ajoute à la requête
                    AddSqlField(debugLog, Field, Query, Join);
                }

                // Si on a pas pu s'ajouter alors on marque la colonne comme manquante
                if (!ok)
                {
                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Aucun moyen d'obtenir l'information avec cette requête !")));
                    // The quoted literal fills the column's slot so later positions stay aligned.
                    string valeurManquante = "'¤'";
                    Query.AddSelectField(valeurManquante);

                    nb++;
                }
            }

            return nb;
        }

        /// <summary>
        /// Tries each candidate starting table and returns the best viable query for this
        /// Column/Field pair, or null when no attempt yields the field.
        /// </summary>
        private MRSQLSelectQuery ComputeField(QueryPlanDebugger debugLog, EMEditionColumn Column, EMSQLField Field)
        {
            debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Calcul info à obtenir: {0}", Field.SQLField)));
            if (Field.SQLSubSelect != "")
                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Sous-requête à passer: {0}", Field.SQLSubSelect)));

            try
            {
                int essai = 1;
                List<MRSQLSelectQuery> QueriesList = new List<MRSQLSelectQuery>();

                List<string> Tables = new List<string>();

                // Si c'est un champ qui a une portée particulière, alors on force la table de départ
                if (Field.NeededTables.Length != 0 && (Column.Agregate == VReport.Constantes.VReportAgregatMode.YearMonthDay || Column.Agregate == VReport.Constantes.VReportAgregatMode.Year || Column.Agregate == VReport.Constantes.VReportAgregatMode.YearMonth || Column.Agregate == VReport.Constantes.VReportAgregatMode.Hour))
                {
                    BaseTableFinder bases = new BaseTableFinder();
                    bases.Add(_Report.DbLinker.BaseSchema, false, Field);
                    Tables.AddRange(bases.GetBasesTables());
                }
                else
                {
                    // On crée d'abord la liste de tables de départ possible
                    BaseTableFinder TailleBases = new BaseTableFinder();
                    BaseTableFinder EffectifsBases = new BaseTableFinder();

                    TailleBases.Add(_Report.DbLinker.BaseSchema, true, _Report._Params.Levels.ToArray());
                    EffectifsBases.Add(_Report.DbLinker.BaseSchema, false, _Report._Params.Levels.ToArray());

                    TailleBases.Add(_Report.DbLinker.BaseSchema, true, _Report._Params.Details.ToArray());
                    EffectifsBases.Add(_Report.DbLinker.BaseSchema, false, _Report._Params.Details.ToArray());

                    if (_GrTailleSurvey != null)
                    {
                        TailleBases.Add(_Report.DbLinker.BaseSchema, true, _GrTailleSurvey);
                        EffectifsBases.Add(_Report.DbLinker.BaseSchema, false, _GrTailleSurvey);
                    }

                    TailleBases.Add(_Report.DbLinker.BaseSchema, true, Field);
                    EffectifsBases.Add(_Report.DbLinker.BaseSchema, false, Field);

                    // The heads from the maximized search are tried first. Both lists are appended
                    // as they are.
                    Tables.AddRange(TailleBases.GetBasesTables());
                    Tables.AddRange(EffectifsBases.GetBasesTables());
                }

                foreach (string table in Tables)
                {
                    debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Tentative: {0}, table de départ: {1}", essai++, table)));
                    try
                    {
                        #region Initialize single attempt query
                        // Each attempt builds a fresh query and join rooted at the candidate
                        // table. Join condition events are forwarded through TriggerRowEvent.
                        MRSQLSelectQuery query = new MRSQLSelectQuery();
                        QueriesJoin join = new QueriesJoin(_Report.DbLinker, debugLog, table);
                        join.JoinConditionEvent += TriggerRowEvent;
                        // nb counts misses from levels, details, the grouping level and column
                        // details. The target field itself is not counted in it.
                        int nb = 0;
                        #endregion

                        #region Add levels and details fields to query template
                        foreach (EMEditionLevel level in _Report._Params.Levels)
                            if (level.Compute)
                            {
                                debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du niveau de totalisation «{0}»...", level.ToString())));
                                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", level.TemplateElement.UID)));

                                nb += AddToJoin(debugLog, level, query, join);
                                debugLog = debugLog.Section;
                            }

                        foreach (EMEditionDetail detail in _Report._Params.Details)
                            if (detail.Compute)
                            {
                                debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du niveau de détail «{0}»...", detail.ToString())));
                                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", detail.TemplateElement.UID)));

                                nb += AddToJoin(debugLog, detail, query, join);
                                debugLog = debugLog.Section;
                            }

                        if (_GrTailleSurvey != null)
                        {
                            debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de la rupture «{0}»...", _GrTailleSurvey.ToString())));
                            nb += AddToJoin(debugLog, _GrTailleSurvey, query, join);
                            debugLog = debugLog.Section;
                        }
                        #endregion

                        #region Compute remaining tables and self column
                        // nbTables counts successful adds of the target Column/Field pair.
                        int nbTables = 0;
                        foreach (EMEditionColumn col in _Report._Params.Columns)
                            if (col.Compute)
                            {
                                if (col.ColumnsDetail != null)
                                    if (col.ColumnsDetail.Compute)
                                    {
                                        debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout du détail «{1}» de la colonne «{0}»...", col.ToString(), col.ColumnsDetail.ToString())));
                                        debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("GUID Brique : {0}", col.ColumnsDetail.TemplateElement.UID)));
                                        nb += AddToJoin(debugLog, col.ColumnsDetail, query, join);
                                        debugLog = debugLog.Section;
                                    }

                                // Every other field of every computed column is selected as
                                // "null". Every query therefore shares one column layout, which
                                // Work relies on when it merges queries by position.
                                foreach (EMSQLField field in col.TemplateElement.SqlFields)
                                    if (col == Column && field == Field)
                                    {
                                        bool ok = true;
                                        foreach (string t in field.NeededTables)
                                            ok &= join.SimpleAddStep(debugLog, t);

                                        if (ok)
                                        {
                                            nbTables++;
                                            AddSqlField(debugLog, field, query, join);
                                        }
                                        else
                                            query.AddSelectField("null");
                                    }
                                    else
                                        query.AddSelectField("null");
                            }
                        #endregion

                        #region Add query if contains meaningfull information
                        // An attempt is kept only when the target field itself was obtained.
                        if (nbTables > 0)
                        {
                            // The join is maximized with logging before its FROM text is read.
                            join.MaximizeTrip(debugLog);
                            query.Miss = nb;
                            query.FromClause = join.Query;
                            debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête proposée (pénalité : {1}) : {0}", query.Query, nb)));
                            QueriesList.Add(query);

                            // An attempt with zero misses ends the search over further starting
                            // tables.
                            if (nb == 0)
                            {
                                debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête parfaite!")));
                                break;
                            }
                        }
                        else
                            debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête non viable : aucune information apportée")));
                        #endregion
                    }
                    finally
                    {
                        debugLog = debugLog.Section;
                    }
                }


                // The first query in RootMissSorter order is the one returned.
                QueriesList.Sort(MRSQLSelectQuery.RootMissSorter);
                if (QueriesList.Count == 0)
                {
                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Aucune requête viable pour trouver l'information -> abandon !")));
                    return null;
                }
                else
                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête retenue : {0}", QueriesList[0].Query)));

                return QueriesList[0];
            }
            finally
            {
                debugLog = debugLog.Section;
            }
        }

        /// <summary>
        /// Produces one query per field of the column that could be computed. Each query is tagged
        /// with the column's Relevance, which Work uses for merging and for the filter tables.
        /// </summary>
        private MRSQLSelectQuery[] ComputeColumn(QueryPlanDebugger debugLog, EMEditionColumn Column)
        {
            List<MRSQLSelectQuery> QueriesList = new List<MRSQLSelectQuery>();

            debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Calcul requête(s) pour la donnée: {0}", Column.TemplateElement.Name)));
            debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("UUID: {0}", Column.UID_Element)));
            try
            {
                foreach (EMSQLField Field in Column.TemplateElement.SqlFields)
                {
                    MRSQLSelectQuery query = ComputeField(debugLog, Column, Field);
                    if (query != null)
                    {
                        query.Relevance = Column.Relevance;
                        QueriesList.Add(query);
                    }
                }
            }
            finally
            {
                debugLog = debugLog.Section;
            }

            return QueriesList.ToArray();
        }

        /// <summary>
        /// Must run before ApplyFilters, which does nothing while _Queries is null.
        /// </summary>
        public void Work()
        {
            QueryPlanDebugger debugLog = (_Debugger != null)
                ? _Debugger
                : new QueryPlanDebugger("");

            #region Change reference survey-OnSize to temporary size (when needed)
            // The first computed column detail whose template UID equals SurveyGrTailleDecOn
            // creates the SurveyGrTaille level once. ComputeField then joins that level into every
            // attempt and uses it when choosing starting tables.
            foreach (EMEditionColumn col in _Report._Params.Columns)
                if (col.Compute)
                    if (col.ColumnsDetail != null)
                        if (col.ColumnsDetail.Compute)
                            if (col.ColumnsDetail.TemplateElement.UID == SurveyGrTailleDecOn)
                                if (_GrTailleSurvey == null)
                                {
                                    _GrTailleSurvey = new EMEditionLevel(SurveyGrTaille);
                                    _GrTailleSurvey.Initialize(_Report.ElementsCollection, null);
                                    break;
                                }
            #endregion

            List<MRSQLSelectQuery> QueriesList = new List<MRSQLSelectQuery>();
            debugLog = debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Génération des requêtes...")));
            try
            {
                foreach (EMEditionColumn col in _Report._Params.Columns)
                    if (col.Compute)
                        QueriesList.AddRange(ComputeColumn(debugLog, col));


                // On supprime les doublons de requêtes générées, mais on complète les champs SQL en «null»
                int i = 0;
                // Merges queries that share FROM, Relevance and GROUP BY. Slots where s has "null"
                // are filled from q, then q is removed. Example: s [a, null] and q [null, b]
                // become s [a, b], and q is dropped. This relies on every query having the same
                // column count.
                while (i < QueriesList.Count)
                {
                    MRSQLSelectQuery s = QueriesList[i++];
                    List<MRSQLSelectQuery> Suppressions = new List<MRSQLSelectQuery>();

                    foreach (MRSQLSelectQuery q in QueriesList)
                        if (q != s && q.FromClause == s.FromClause && q.Relevance == s.Relevance && q.GroupByClause == s.GroupByClause)
                        {
                            string[] a1 = q.GetSelectFieldsCopy();
                            string[] a2 = s.GetSelectFieldsCopy();

                            for (int j = 0; j < a1.Length; j++)
                                if (a2[j] == "null" && a1[j] != "null")
                                    s.ReplaceSelectField(j, a1[j]);

                            Suppressions.Add(q);
                        }

                    foreach (MRSQLSelectQuery q in Suppressions)
                        QueriesList.Remove(q);
                }

                // On tri la liste des requêtes à produire
                QueriesList.Sort(MRSQLSelectQuery.PrimarySorter);
                _Queries = QueriesList.ToArray();
                // Both fields refer to the same array at this point.
                _FilteredQueries = _Queries;

                // _FilterQuery becomes "FROM " followed by each distinct table of the Primary
                // queries and ", ". For example, tables ventes and clients give "FROM ventes,
                // clients, ".
                Dictionary<string, bool> Tables = new Dictionary<string, bool>();
                StringBuilder Columns = new StringBuilder();
                foreach (MRSQLSelectQuery query in QueriesList)
                {
                    // "(-)" marks any relevance not listed below.
                    string comment = "(-)";
                    switch (query.Relevance)
                    {
                        case VReport.Constantes.DataRelevance.Primary:
                            comment = "(P)";
                            break;
                        case VReport.Constantes.DataRelevance.PropertiesOnLevel:
                            comment = "(n)";
                            break;
                        case VReport.Constantes.DataRelevance.PropertiesOnTotal:
                            comment = "(t)";
                            break;
                    }

                    debugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Requête retenue {0}: {1}", comment, query.Query)));

                    // Only Primary queries contribute tables to the filter query.
                    if (query.Relevance == VReport.Constantes.DataRelevance.Primary)
                        foreach (Filters.Extractor.TableFromQuery tFQ in Filters.FilterComponent.ExtractTablesFromQuery("FROM " + query.FromClause))
                        {
                            if (!Tables.ContainsKey(tFQ.Table))
                            {
                                Tables.Add(tFQ.Table, true);
                                Columns.Append(tFQ.Table);
                                Columns.Append(", ");
                            }
                        }
                }

                _FilterQuery = "FROM " + Columns.ToString();
            }
            finally
            {
                debugLog = debugLog.Section;
            }
        }
    }
}
