/*
 * Tracks, for each replication priority and each NUR, the highest operation sequence number seen.
 * An op_id packs the NUR in its low 14 bits and the sequence number above them. Maps are filled
 * from the operations table, from a saved string, or as the minimum of several maps. They produce
 * SQL conditions either to purge old operations or to select operations a distant map has not
 * reached. Reads and writes on one instance lock its per-priority array.
 */
using System;
using System.Text;
using System.Collections.Generic;
using RepGestionSQL;
using RepGestionBase;

// RepMap is a storage class that stores a map of operations
// (priority, NUR, op_id) for the database. Two map can therefore
// be compared to prepare a replication.
namespace RepGestionBase.Replication.Utilities
{
    public class RepMap
    {
        /// <summary>
        /// Op Id of operation (in Priority P, with NUR)
        /// </summary>
        public ulong this[DalvaFen.Constantes.RepPriorities P, int NUR]
        {
            // A NUR not present reads as 0. A priority index at or beyond NbPrioritiesHandled
            // throws.
            get
            {
                lock (this._P_NUR_IDs)
                {
                    Dictionary<int, ulong> _NURs = _P_NUR_IDs[(int)P];
                    if (!_NURs.ContainsKey(NUR)) return 0;
                    return _NURs[NUR];
                }
            }
            // Values only ever grow: setting 5 over a stored 8 keeps 8, so duplicate sources keep
            // their highest id.
            set
            {
                lock (this._P_NUR_IDs)
                {
                    Dictionary<int, ulong> _NURs = _P_NUR_IDs[(int)P];

                    if (_NURs.ContainsKey(NUR))
                    {
                        if (_NURs[NUR] < value) _NURs[NUR] = value;
                    }
                    else
                        _NURs.Add(NUR, value);
                }
            }
        }

        /// <summary>
        /// This variable stock the OA per mag (index) used
        /// </summary>
        private Dictionary<int, ulong>[] _P_NUR_IDs = null;

        /// <summary>
        /// Constructor initializing the map structure
        /// </summary>
        public RepMap(ReplicationDaemon Daemon)
        {
            // One dictionary per handled priority; the priority value is used directly as the
            // array index.
            _P_NUR_IDs = new Dictionary<int, ulong>[Daemon.NbPrioritiesHandled];

            int i;
            for (i = 0; i < _P_NUR_IDs.Length; i++)
                _P_NUR_IDs[i] = new Dictionary<int, ulong>();
        }

        /// <summary>
        /// Print the map in a string
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb;
            int i;
            lock (this._P_NUR_IDs)
            {
                sb = new StringBuilder();
                for (i = 0; i < _P_NUR_IDs.Length; i++)
                {
                    if (sb.Length > 0) sb.Append("| ");
                    
                    // Each priority is shown as the upper-cased first two letters of its enum
                    // description, followed by NUR/id pairs; a description shorter than two
                    // characters throws.
                    sb.Append(TemplateObjet.EnumDescription.ReturnDescription((DalvaFen.Constantes.RepPriorities)i).Substring(0, 2).ToUpper());
                    sb.Append(" : ");
                    foreach (KeyValuePair<int, ulong> p in _P_NUR_IDs[i])
                    {
                        sb.Append(p.Key);
                        sb.Append('/');
                        sb.Append(p.Value);
                        sb.Append(' ');
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns a string containing all the (priority, NUR, op_id) map.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder sb;
            int i;
            ulong v;
            lock (this._P_NUR_IDs)
            {
                sb = new StringBuilder();
                for (i = 0; i < _P_NUR_IDs.Length; i++)
                {
                    if (sb.Length > 0) sb.Append('|');

                    sb.Append(i);
                    sb.Append(' ');
                    foreach (KeyValuePair<int, ulong> p in _P_NUR_IDs[i])
                    {
                        // Packs the id back into an op_id: id 100 and NUR 3 give 100 × 16384 + 3 =
                        // 1638403. A segment reads "0 1638403 ", and segments are joined by '|'.
                        v = (p.Value << 14) + (ulong)p.Key;                        
                        sb.Append(v);
                        sb.Append(' ');
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Create the map with the minimum OpId of every NUR
        /// based on all maps pass in parameters.
        /// </summary>
        public static RepMap MinimumOf(ReplicationDaemon Daemon, params RepMap[] Maps)
        {
            return MinimumOf(Daemon, (IEnumerable<RepMap>)Maps);
        }

        public static RepMap MinimumOf(ReplicationDaemon Daemon, IEnumerable<RepMap> Maps)
        {
            RepMap newMap = new RepMap(Daemon);

            // The first pass collects every NUR present in any non-null map, whatever its
            // priority.
            Dictionary<int, int> _NURs = new Dictionary<int, int>();
            int i_NUR_2;
            foreach(RepMap m in Maps)
            {
                RepMap m_2 = m;
                if (m_2 != null)
                {
                    foreach (Dictionary<int, ulong> _Nurs_2 in m_2._P_NUR_IDs)
                    {
                        foreach (int i_AddNur in _Nurs_2.Keys)
                        {
                            i_NUR_2 = i_AddNur;
                            if (!_NURs.ContainsKey(i_NUR_2))
                            {
                                _NURs.Add(i_NUR_2, 0);
                            }
                        }
                    }
                }
            }

            int i_NUR;
            Array EnumMat = Enum.GetValues(typeof(DalvaFen.Constantes.RepPriorities));
            foreach (int i_AddNur in _NURs.Keys)
            {
                i_NUR = i_AddNur;

                
                foreach (DalvaFen.Constantes.RepPriorities p in EnumMat)
                {
                    // Absent NURs read 0, so a NUR missing from one map pulls the minimum to 0.
                    // Example: map A holds 50 for NUR 3 and map B lacks NUR 3, so the result is 0.
                    ulong minOpId = System.UInt64.MaxValue;

                    foreach (RepMap m in Maps)
                    {
                        RepMap m_3 = m;
                        if (m_3 != null)
                        {
                            ulong curOpId = m_3[p, i_NUR];
                            if (curOpId < minOpId)
                                minOpId = curOpId;
                        }
                    }

                    // newMap is fresh, so the keep-highest setter stores the minimum as is.
                    newMap[p, i_NUR] = minOpId;
                }
            }

            return newMap;
        }

        /// <summary>
        /// Generates an SQL condition selecting the unflagged operations
        /// whose id is lower than the one stored in this map for their
        /// priority and NUR (mag).
        /// </summary>
        public string GetCleanQuery()
        {
            StringBuilder sb = new StringBuilder();
            bool btrue = true;

            // Only unflagged operations qualify; each priority adds one OR branch.
            sb.Append("flag = 0 AND ( ");

            foreach (DalvaFen.Constantes.RepPriorities p in Enum.GetValues(typeof(DalvaFen.Constantes.RepPriorities)))
            {
                if (btrue)
                {
                    btrue = false;
                }
                else
                {
                    sb.Append(" OR ");
                }

                sb.Append("(");
                sb.Append("priority = ");
                sb.Append((int)p);
                sb.Append(" AND (");                

                bool bStartNUR = true;
                // A priority with no NURs gets an always-false condition, so nothing of it is selected.
                foreach (KeyValuePair<int, ulong> NUR in this._P_NUR_IDs[(int)p])
                {
                    if (bStartNUR)
                    {
                        bStartNUR = false;
                    }
                    else
                        sb.Append(" OR ");

                    // Example: priority 1 holding 100 for NUR 3 gives "((op_id & 16383) = 3 AND
                    // (op_id >> 14) < 100)". The comparison is strict, so the operation with id
                    // 100 itself is kept.
                    sb.AppendFormat("((op_id & {0}) = {2} AND (op_id >> {1}) < {3})",
                        0x3FFF, 14,
                        NUR.Key, NUR.Value);
                }

                if (bStartNUR)
                    sb.Append("1 = 0");

                sb.Append("))");
                
            }

            sb.Append(" )");
            

            return sb.ToString();
        }

        /// <summary>
        /// Create a map from a string.
        /// </summary>
        public static RepMap CreateFromString(ReplicationDaemon Daemon, string Txt)
        {
            RepMap newMap = new RepMap(Daemon);

            int curPriority;
            // Reads the SaveToString format. In each '|' segment, the first token is the priority
            // and the later tokens are packed ids split by OpIdUtils. Empty segments and tokens
            // are skipped, and a segment with only a priority adds nothing.
            foreach (string line in Txt.Split('|'))
            {
                if (line != "")
                {
                    curPriority = -1;
                    foreach (string tok in line.Split(' '))
                    {
                        if (tok != "")
                        {
                            if (curPriority < 0)
                            {
                                curPriority = Convert.ToInt32(tok);
                            }
                            else
                            {
                                ulong opId = Convert.ToUInt64(tok);
                                newMap[(DalvaFen.Constantes.RepPriorities)curPriority, OpIdUtils.NUR(opId)] = OpIdUtils.ID(opId);
                            }
                        }
                    }
                }
            }

            return newMap;
        }

        /// <summary>
        /// Returns the highest opid for the NUR.
        /// </summary>
        public ulong GetMaxIDForNUR(int NUR)
        {
            // Checks every priority and returns 0 when the NUR appears in none.
            ulong maxOpId = 0;
            lock (this._P_NUR_IDs)
            {
                foreach (Dictionary<int, ulong> _NURs in _P_NUR_IDs)
                {
                    if (_NURs.ContainsKey(NUR))
                    {
                        ulong curOpid = _NURs[NUR];
                        if (curOpid > maxOpId)
                            maxOpId = curOpid;
                    }
                }
                return maxOpId;
            }
        }

        /// <summary>
        /// Creates a Map from the operations in the Database.
        /// </summary>
        public static RepMap BuildFromBase(
            TemplateObjet.ProgressTraitment LoadTraitment,
            ReplicationDaemon Daemon,
            System.Data.IDbConnection SqlConnection
            )
        {
            RepMap newMap = new RepMap(Daemon);

            StringBuilder select = new StringBuilder();

            // Groups by priority and NUR (the low 14 bits). Every op_id in a group shares those
            // bits, so shifting the maximum op_id gives the highest id.
            select.AppendFormat("SELECT priority, (op_id & {0}), MAX(op_id) >> {1} FROM operations GROUP BY priority, (op_id & {0})",
                0x3FFF, 14);

            SQLDirectReader dr;
            // A null connection means the daemon's connection pool is used.
            if (SqlConnection == null) // use the connection pool of the daemon
                dr = new SQLDirectReader(Daemon.SqlPool, select.ToString());
            else
                dr = new SQLDirectReader(SqlConnection, select.ToString());

            // The handler is attached before Execute and stores each priority, NUR and id row into
            // newMap.
            dr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                DalvaFen.Constantes.RepPriorities curPriority;
                int curMag;
                ulong curMaxOpId;

                while (SqlDataResult.DataReader.Read())
                {
                    curPriority = (DalvaFen.Constantes.RepPriorities)SqlDataResult.DataReader.GetInt32(0);
                    curMag = SqlDataResult.DataReader.GetInt32(1);
                    curMaxOpId = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(2));

                    newMap[curPriority, curMag] = curMaxOpId;

                }
            };

            dr.Execute(LoadTraitment);

            return newMap;
        }

        public static RepMap BuildMinMapFromBase(
            TemplateObjet.ProgressTraitment LoadTraitment,
            ReplicationDaemon Daemon,
            System.Data.IDbConnection SqlConnection
            )
        {
            RepMap newMap = new RepMap(Daemon);

            StringBuilder select = new StringBuilder();

            // Gives the lowest id per priority and NUR. Each pair appears once, so the
            // keep-highest setter stores it unchanged.
            select.AppendFormat("SELECT priority, (op_id & {0}), MIN(op_id >> {1}) FROM operations GROUP BY priority, (op_id & {0})",
                0x3FFF, 14);

            SQLDirectReader dr;
            if (SqlConnection == null) // use the connection pool of the daemon
                dr = new SQLDirectReader(Daemon.SqlPool, select.ToString());
            else
                dr = new SQLDirectReader(SqlConnection, select.ToString());

            dr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                DalvaFen.Constantes.RepPriorities curPriority;
                int curMag;
                ulong curMinOpId;

                while (SqlDataResult.DataReader.Read())
                {
                    curPriority = (DalvaFen.Constantes.RepPriorities)SqlDataResult.DataReader.GetInt32(0);
                    curMag = SqlDataResult.DataReader.GetInt32(1);
                    curMinOpId = Convert.ToUInt64(SqlDataResult.DataReader.GetValue(2));

                    newMap[curPriority, curMag] = curMinOpId;
                }
            };

            dr.Execute(LoadTraitment);

            return newMap;
        }

        
        /// <summary>
        /// Indicate whether the operation with the specified Priority and OpId exists in
        /// this map or not.
        /// </summary>
        public bool Exists(DalvaFen.Constantes.RepPriorities Priority, ulong OpId)
        {
            // Example: op_id 1638403 splits into NUR 3 and id 100; it exists when this map holds
            // 100 or more for that priority and NUR. For an unknown NUR, only id 0 counts.
            int NUR = (int)(OpId & 0x3FFF);
            ulong ID = OpId >> 14;

            ulong mapID = this[Priority, NUR];
            if (ID <= mapID)
                return true;

            return false;
        }

        /// <summary>
        /// Generate a part of the WHERE clause for an SQL query which will select
        /// the operations in this map not yet applied in another map.
        /// 
        /// Return true if there is some operation to select.
        /// </summary>
        public bool GenerateWhereConditionForPriority(RepMap DistantMap, StringBuilder ConditionOut, DalvaFen.Constantes.RepPriorities Priority)
        {
            bool bAtLeastOne = false;

            bool firstNUR;
            ulong distantOpId;

            lock (this._P_NUR_IDs)
            {
                firstNUR = true;

                foreach (KeyValuePair<int, ulong> NUR in this._P_NUR_IDs[(int)Priority])
                {
                    distantOpId = DistantMap[Priority, NUR.Key];

                    // Only NURs where this map is ahead of the distant one add a condition.
                    if (NUR.Value > distantOpId)
                    {
                        if (firstNUR)
                        {
                            firstNUR = false;

                            ConditionOut.Append("((");
                        }
                        else
                            ConditionOut.Append("OR (");

                        ConditionOut.Append("(op_id & ");
                        ConditionOut.Append((0x3FFF));
                        ConditionOut.Append(") = ");
                        ConditionOut.Append(NUR.Key);
                        ConditionOut.Append(" AND op_id >= ");
                        // The bound is (distant id + 1) shifted left 14: a distant id of 40 gives
                        // op_id >= 41 × 16384 = 671744. There is no upper bound. The output reads
                        // like "(((op_id & 16383) = 3 AND op_id >= 671744) OR (...) )".
                        ConditionOut.Append((distantOpId + 1) << 14);
                        ConditionOut.Append(") ");
                        bAtLeastOne = true;
                    }
                }
            }

            // Nothing is appended when no NUR is ahead, so the caller must check the returned flag
            // before using the text.
            if (bAtLeastOne)
                ConditionOut.Append(")");

            return bAtLeastOne;
        }
    }
}
