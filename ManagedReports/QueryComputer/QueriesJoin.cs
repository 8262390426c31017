/*
 * Builds the FROM part of a SQL query one table at a time. The first table added becomes the base
 * table with alias t1. Each later table is reached along the path Schema.GetShortestPath returns
 * from a start table, and every table on that path not yet present is appended as a LEFT JOIN with
 * the next alias (t2, t3, …). Join conditions come from the previous table's relation descriptions
 * unless a JoinConditionEvent handler supplies one. Emphasis and MaximizeTrip extend the join with
 * related tables, and every step can be traced into an optional QueryPlanDebugger tree, where null
 * means no logging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionSQL;
using LoadResources;
using logger;

namespace ManagedReports.QueryComputer
{
    internal class QueriesJoin : IEnumerable
    {
        public InfoTables Schema = null;
        /// <summary>
        /// Keyed by the table name as the schema gives it, so HaveTable and the indexer compare
        /// case-sensitively, while _Alias uses lowercase keys; both dictionaries are filled only in
        /// AliasTable.
        /// </summary>
        private Dictionary<string, InfoTable> _Dico = new Dictionary<string, InfoTable>();
        private Dictionary<string, string> _Alias = new Dictionary<string, string>();
        private string _FirstTable = "";
        /// <summary>
        /// Accumulated text, "base AS t1" followed by LEFT JOIN clauses in the order the tables
        /// were added.
        /// </summary>
        private string _QueryJoin = "";

        /// <summary>
        /// Condition starts empty; a non-empty value left by the handlers replaces the generated
        /// column equalities for that table pair. With several handlers attached, each one sees the
        /// value left by the previous one.
        /// </summary>
        public delegate void AlterCervoJoinConditionEventHandler(QueriesJoin QueryJoiner, string Table1, string Table2, string Alias1, string Alias2, ref string Condition);
        public event AlterCervoJoinConditionEventHandler JoinConditionEvent;

        /// <summary>
        /// Companion table groups, filled once in the static constructor; a table may sit in
        /// several groups, as article does in the first and eighth.
        /// </summary>
        private static readonly string[][] _MaximizeGroups;

        /// <summary>
        /// Only the schema is set here; the query stays empty until the first SimpleAddStep fixes
        /// the base table.
        /// </summary>
        public QueriesJoin(ISqlConnectionsPool DbLinker)
        {
            Schema = DbLinker.BaseSchema;
        }

        public QueriesJoin(ISqlConnectionsPool DbLinker, QueryPlanDebugger DebugLog, string StartTable)
            : this(DbLinker)
        {
            SimpleAddStep(DebugLog, StartTable);
        }

        public override string ToString()
        {
            return _QueryJoin;
        }

        public string GetAlias(string Table)
        {
            // Aliases are stored under lowercase names, so this lookup ignores case, unlike
            // HaveTable.
            string TableMinuscule = Table.ToLower();
            if (!_Alias.ContainsKey(TableMinuscule))
                throw new KeyNotFoundException(LoadPack.StringFormat("Impossible de trouver l'alias de la table «{0}» pour la requête !", Table));

            return _Alias[Table.ToLower()];
        }

        public string Query
        {
            get
            {
                return _QueryJoin;
            }
        }

        public string BaseTable
        {
            get
            {
                return _FirstTable;
            }
        }

        /// <summary>
        /// Holds information about tables that are in current join query : object that have implemented IEnumerable interface are awared about inner objects
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _Dico.Values.GetEnumerator();
        }

        public bool this[string Key]
        {
            get
            {
                return _Dico.ContainsKey(Key);
            }
        }

        public bool HaveTable(string TableName)
        {
            return _Dico.ContainsKey(TableName);
        }

        /// <summary>
        /// The table is registered before the alias is numbered from the new count, so the first
        /// table gets t1 and the third gets t3. Adding the same name twice throws ArgumentException
        /// from Dictionary.Add, which is why callers test HaveTable first.
        /// </summary>
        private string AliasTable(InfoTable Table)
        {
            _Dico.Add(Table.Table, Table);
            string alias = "t" + _Dico.Count;
            _Alias.Add(Table.Table.ToLower(), alias);
            return alias;
        }

        /// <summary>
        /// T1 is the previous table on the path and T2 the one being joined; both must already have
        /// aliases or the lookups below throw.
        /// </summary>
        private string JoinCondition(InfoTable T1, InfoTable T2)
        {
            string str = "";
            string As1 = _Alias[T1.Table.ToLower()].ToString();
            string As2 = _Alias[T2.Table.ToLower()].ToString();

            int i;
            bool IsMontante;
            string s;

            // Only the first relation of T1 whose ForeignTable equals T2's name is used, because
            // IsMontante is always true by the time it is tested. If no relation matches, the
            // result is empty.
            foreach (DescriptionRelation dr in T1.RelationMontante)
            {
                if (dr.ForeignTable == T2.Table)
                {
                    IsMontante = true;

                    s = "";
                    if (JoinConditionEvent != null)
                    {
                        JoinConditionEvent(this, T1.Table, T2.Table, As1, As2, ref s);
                        if (s != "") s = "AND " + s;
                    }
                    if (s == "")
                    {
                        // Pairs T1's column at Index[i] with T2's column at ForeignIndex[i]; for
                        // two pairs this gives "AND t1.a = t2.x AND t1.b = t2.y".
                        for (i = 0; i < dr.Index.Length; i++)
                            s += "AND " + As1 + "." + T1.Champs[dr.Index[i]].Nom + " = " + As2 + "." + T2.Champs[dr.ForeignIndex[i]].Nom;
                    }

                    str += s;
                    if (IsMontante)
                        break;
                }
            }
            // Drops the leading "AND " (four characters) that every condition part carries.
            if (str.Length > 0) return str.Substring(4); else return str;
        }

        /// <summary>
        /// Scans the inputs in order and, within each, the groups in order, returning at the first
        /// group that contains an input. For example, ("ligvte","x") gives ligvte, x, detvte,
        /// entvte. Duplicates are not removed, so ("detvte","entvte") gives detvte, entvte, ligvte,
        /// entvte.
        /// </summary>
        public static string[] GetMaximizedTrip(params string[] Tables)
        {
            List<string> _list = new List<string>();
            _list.AddRange(Tables);

            foreach (string t in Tables)
            {
                foreach (string[] group in _MaximizeGroups)
                {
                    bool existence = false;
                    foreach (string T in group)
                        if (t == T)
                        {
                            existence = true;
                            break;
                        }
                    if (existence)
                    {
                        foreach (string T in group)
                            if (t != T)
                                _list.Add(T);
                        return _list.ToArray();
                    }
                }
            }
            return _list.ToArray();
        }

        public void MaximizeTrip(QueryPlanDebugger DebugLog)
        {
            if (DebugLog != null)
                DebugLog = DebugLog.AddInner(new QueryPlanDebugger(LoadPack.Translate("Recherche extension de jointure appropriée...")));

            // The keys are copied into an array because SimpleAddStep adds to _Dico inside the
            // loop, and enumerating the live key collection while it changes would throw
            // InvalidOperationException. Only tables present at the start are scanned.
            Dictionary<string, InfoTable>.KeyCollection K = _Dico.Keys;
            string[] t = new string[K.Count];
            _Dico.Keys.CopyTo(t, 0);
            foreach (string Key in t)
            {
                // Unlike GetMaximizedTrip, every group containing the table is applied, so article
                // brings in the members of both its groups.
                foreach (string[] group in _MaximizeGroups)
                {
                    bool existence = false;
                    foreach (string T in group)
                        if (Key == T)
                        {
                            existence = true;
                            break;
                        }

                    if (existence)
                    {
                        QueryPlanDebugger Inner = null;
                        if (DebugLog != null)
                            Inner = new QueryPlanDebugger(LoadPack.StringFormat("Table «{0}» présente, extension de la jointure...", Key));

                        // Each missing companion is joined from the base table; a false result
                        // from a missing path is ignored.
                        foreach (string T in group)
                            if ((Key != T) && (!HaveTable(T)))
                                SimpleAddStep(Inner, T);

                        // The debug node is attached only when something was logged inside it.
                        if (Inner != null && Inner.HaveInners)
                            DebugLog.AddInner(Inner);
                    }
                }
            }

        }

        /// <summary>
        /// StartTable must already be in the query, or the InfoTable overload fails when it looks
        /// it up.
        /// </summary>
        public bool SimpleAddStep(QueryPlanDebugger DebugLog, string Step, string StartTable)
        {
            InfoTable Step2 = Schema.ReturnObject(Step);
            if (Step2 == null)
            {
                throw new UEG_Exception(0x200008D, Step);
            }
            return SimpleAddStep(DebugLog, Step2, StartTable);
        }

        /// <summary>
        /// Add a step using it's name. It can be something like «entvte».
        /// If it's the first call (or the first step) the table name will become the base table.
        /// On other calls, it will make a left join between the base table and the new one.
        /// If there is no path between them, returns false.
        /// </summary>
        /// <param name="Step">Name of the table to add in the JOIN query</param>
        public bool SimpleAddStep(QueryPlanDebugger DebugLog, string Step)
        {
            InfoTable Step2 = Schema.ReturnObject(Step);
            if (Step2 == null)
            {
                throw new UEG_Exception(0x200008D, Step);
            }
            // An empty _FirstTable means nothing has been added yet, so this table starts the FROM
            // text without any join.
            if (_FirstTable == "")
            {
                if (DebugLog != null)
                    DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Choix de la table de départ fixé à «{0}»", Step)));
                _FirstTable = Step2.Table;
                _QueryJoin = _FirstTable + " AS " + AliasTable(Step2);
                // Emphasis runs after the alias is assigned so that its steps can start from this
                // table.
                Emphasis(DebugLog, _FirstTable);
                return true;
            }
            else if (this[Step2.Table]) return true;
            // Later tables are always reached from the base table, not from the most recently
            // added one.
            return SimpleAddStep(DebugLog, Step2, _FirstTable);
        }

        /// <summary>
        /// For detvte, entvte is joined from detvte first. Joining entvte calls Emphasis again,
        /// which adds magasin from entvte, so the second call finds magasin already present and
        /// returns true. The magasin step relies on entvte already being in the query. Any other
        /// name adds nothing.
        /// </summary>
        public void Emphasis(QueryPlanDebugger DebugLog, string Table)
        {
            QueryPlanDebugger Inner;
            if (DebugLog != null)
                Inner = new QueryPlanDebugger(LoadPack.StringFormat("Table «{0}» détectée, influence des décisions...", Table));
            else
                Inner = null;

            switch (Table)
            {
                case "detvte":
                    SimpleAddStep(Inner, "entvte", "detvte");
                    SimpleAddStep(Inner, "magasin", "entvte");
                    break;

                case "ligvte":
                    SimpleAddStep(Inner, "entvte", "ligvte");
                    SimpleAddStep(Inner, "magasin", "entvte");
                    break;

                case "entvte":
                    SimpleAddStep(Inner, "magasin", "entvte");
                    break;
            }

            // Inner is non-null whenever DebugLog is, so the HaveInners call only runs when a node
            // exists.
            if (DebugLog != null && Inner.HaveInners)
                DebugLog.AddInner(Inner);
        }

        /// <summary>
        /// Returns true also when the table is already present, and false only when the schema
        /// gives no path. Any other exception is rethrown wrapped with both table names.
        /// </summary>
        public bool SimpleAddStep(QueryPlanDebugger DebugLog, InfoTable Step, string StartTable)
        {
            try
            {
                if (DebugLog != null)
                    DebugLog = DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de jointures vers la table «{0}» depuis la table «{1}»", Step.Table, StartTable)));

                if (HaveTable(Step.Table))
                {
                    if (DebugLog != null)
                        DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Non nécessaire, car déjà présente dans la requête !")));

                    return true;
                }

                // Nous allons juste récupérer le chemin montant entre la première table et celle à jointer
                InfoTable[] PathList = Schema.GetShortestPath(StartTable, Step.Table);
                if (PathList == null)
                {
                    if (DebugLog != null)
                        DebugLog.AddInner(new QueryPlanDebugger(LoadPack.Translate("Ajout annulé : il n'y a aucun chemin ascendant !")));

                    return false;
                }

                if (DebugLog != null)
                    DebugLog = DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Jointure générique choisie : {0}", Schema.GetShortestLeftJoins(StartTable, Step.Table))));

                // StartTable must be a key of _Dico; otherwise the KeyNotFoundException is caught
                // and wrapped below.
                InfoTable Table1 = _Dico[StartTable];
                // Pour chaque Table de la liste retournée : l'ajouter dans un QUERYJOIN
                foreach (InfoTable Table2 in PathList)
                {
                    // Tables on the path that are already in the query are skipped but still
                    // become Table1, so the next join condition is computed from them.
                    if (!_Dico.ContainsKey(Table2.Table))
                    {
                        // Création du lien entre les deux tables si celle ci n'es pas déjà enregistrée
                        string As = AliasTable(Table2);
                        string Query = " LEFT JOIN " + Table2.Table + " AS " + As + " ON (" + JoinCondition(Table1, Table2) + ")";

                        _QueryJoin += Query;

                        if (DebugLog != null)
                            DebugLog = DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Ajout de la jointure : {0}", Query)));

                        // Emphasis may append further joins right after this one, before the rest
                        // of the path is processed.
                        Emphasis(DebugLog, Table2.Table);

                        if (DebugLog != null)
                            DebugLog = DebugLog.Section;
                    }
                    Table1 = Table2;
                }

                if (DebugLog != null)
                {
                    DebugLog = DebugLog.Section;
                    DebugLog.AddInner(new QueryPlanDebugger(LoadPack.StringFormat("Les tables de la requête sont désormais : {0}", _QueryJoin)));
                }

                return true;
            }
            catch (Exception Ex)
            {
                throw new Exception(LoadPack.StringFormat("Erreur à l'ajout de la table «{0}» au parcours depuis la table «{1}»", Step.Table, StartTable), Ex);
            }
        }

        /// <summary>
        /// Ten groups; a query holding one member of a group can be extended with the others.
        /// </summary>
        static QueriesJoin()
        {
            string[][] data = new string[10][];
                data[0] = new string[] { "article", "critmod", "modele", "marque" };
                data[1] = new string[] { "detvte", "ligvte", "entvte" };
                data[2] = new string[] { "detmvt", "ligmvt", "entmvt" };
                data[3] = new string[] { "detcde", "ligcde", "entcde" };
                data[4] = new string[] { "dettra", "ligtra", "enttra" };
                data[5] = new string[] { "soldeprix", "soldemagasin", "soldeentete" };
                data[6] = new string[] { "membre", "_view_u_adresses_facturation" };
                data[7] = new string[] { "invarticle", "invent", "article", "critmod", "modele", "marque" };
                data[8] = new string[] { "_view_d_dettra", "enttra" };
                data[9] = new string[] { "_view_d_dettra_d", "enttra" };
            _MaximizeGroups = data;
        }
    }
}
