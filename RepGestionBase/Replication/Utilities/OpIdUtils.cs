/*
 * Operation identifiers are packed into a ulong: the low 14 bits hold the part read by NUR, and
 * the bits above hold the part read by ID. The helpers split, compare and format these values.
 * They also check whether an operation is known, either from the operations table or from the
 * daemon's map of old operations, and list the op_id values selected from that table.
 */
using DalvaFen;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using TemplateObjet;

namespace RepGestionBase.Replication.Utilities
{
    public static class OpIdUtils
    {
        /// <summary>
        /// Example: OpId 81923 is (5 &lt;&lt; 14) | 3, so NUR gives 3, ID gives 5, and Format gives
        /// "3/5".
        /// </summary>
        public static int NUR(ulong OpId) { return (int)(OpId & 0x3FFF); }
        public static ulong ID(ulong OpId) { return OpId >> 14; }
        /// <summary>
        /// Only the bits above the low 14 are compared, so identifiers that differ only in their
        /// NUR part compare as equal.
        /// </summary>
        public static int Compare(ulong OpId1, ulong OpId2)
        {
            ulong I1 = OpId1 >> 14;
            ulong I2 = OpId2 >> 14;
            if (I1 > I2) return 1;
            else if (I1 < I2) return -1;
            return 0;
        }

        public static string Format(ulong OpId)
        {
            // Zero is shown as the translated "n/a" text rather than "0/0".
            if (OpId != 0)
                return string.Format("{0}/{1}", OpId & 0x3fff, OpId >> 14);
            else
                return LoadResources.LoadPack.Translate("n/a");
        }

        public static bool InBaseExists(TemplateObjet.ProgressTraitment CheckTraitment, ReplicationDaemon parentDaemon, System.Data.IDbConnection SqlConnection, DalvaFen.Constantes.RepPriorities Priority, ulong OpId)
        {
            OperationFlag FlagOp;
            return OpIdUtils.InBaseExists(CheckTraitment, parentDaemon, SqlConnection, Priority, OpId, out FlagOp);
        }

        /// <summary>
        /// If a matching row exists, the method returns true, with FlagOp set to the sum of the
        /// rows' flags cast to OperationFlag, or OpNull when the sum is NULL. Otherwise FlagOp is
        /// OpNull, and the operation still counts as existing when its ID part is below the value
        /// stored in LocalOldOpsReplicationMap for this priority and its NUR.
        /// </summary>
        public static bool InBaseExists(TemplateObjet.ProgressTraitment CheckTraitment, ReplicationDaemon parentDaemon, System.Data.IDbConnection SqlConnection, DalvaFen.Constantes.RepPriorities Priority, ulong OpId, out OperationFlag FlagOp)
        {
            int nbOp = 0;
            OperationFlag flag = OperationFlag.OpNull;

            // The OpId is written with the invariant culture, so the number in the SQL text does
            // not depend on regional settings.
            SQLDirectReader reader = new SQLDirectReader(SqlConnection, "SELECT COUNT(*), SUM(flag) FROM operations WHERE op_id = " + Convert.ToString(OpId, CultureInfo.InvariantCulture));
            reader.DatasTraitment += (Reader, SqlDataResult) =>
            {
                while (SqlDataResult.DataReader.Read())
                {
                    nbOp = SqlDataResult.DataReader.GetInt32(0);
                    if (!SqlDataResult.DataReader.IsDBNull(1))
                        flag = (OperationFlag)SqlDataResult.DataReader.GetInt32(1);
                }
            };
            reader.Execute(CheckTraitment);
            if (nbOp > 0)
            {
                FlagOp = flag;
                return true;
            }
            else
            {
                FlagOp = OperationFlag.OpNull;
                RepMap map = parentDaemon.LocalOldOpsReplicationMap;
                if ((OpId >> 14) < map[Priority, (int)(OpId & 0x3fff)]) { return true; }
                else return false;
            }
        }

        /// <summary>
        /// Condition is appended as given after WHERE, and an empty string selects every row. A
        /// non-null SqlLink is used directly; when it is null, the reader uses SqlPool instead.
        /// Each value goes through Convert.ToUInt64, so any integer type the provider returns is
        /// accepted.
        /// </summary>
        public static ulong[] GetFromBase(TemplateObjet.ProgressTraitment Traitment, RepGestionSQL.ISqlConnectionsPool SqlPool, System.Data.IDbConnection SqlLink, string Condition)
        {
            StringBuilder sbCommand = new StringBuilder();
            sbCommand.Append("SELECT op_id FROM operations");
            if (Condition != "")
            {
                sbCommand.Append(" WHERE ");
                sbCommand.Append(Condition);
            }
            List<ulong> operations = new List<ulong>();
            SQLDirectReader reader;
            if (SqlLink == null)
                reader = new SQLDirectReader(SqlPool, sbCommand.ToString());
            else
                reader = new SQLDirectReader(SqlLink, sbCommand.ToString());
            reader.DatasTraitment += (Reader, SqlDataResult) =>
            {
                while (SqlDataResult.DataReader.Read())
                {
                    // Runs the reader's cancellation check on each row, before that row's value is
                    // added.
                    Reader.CancelCheck();
                    operations.Add(Convert.ToUInt64(SqlDataResult.DataReader.GetValue(0)));
                }
            };

            reader.Execute(Traitment);
            return operations.ToArray();
        }
    }
}
