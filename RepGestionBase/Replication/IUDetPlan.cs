/*
 * Writes a detplan row as an insert-or-update. The fields whose names start with "no_" form the
 * key, and a count of rows matching that key decides between the inherited insert and a
 * conditional update. The trace entry is added to NoReturns in both cases.
 */
using System;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    public class IUDetPlan : InstructionInsert
    {
        public IUDetPlan() { }
        public IUDetPlan(Field[] fields) : base("detplan", fields) { }
        public IUDetPlan(Fields fields) : base("detplan", fields) { }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            #region La trace
            _InitEnvironement(Operation);
            NoReturn n = new NoReturn(this, Table);
            #endregion

            string strwhere = "";
            foreach (Field f in this.Fields)
            {
                // The key fields are chosen case-insensitively, and their values have single
                // quotes doubled before being placed between quotes.
                if (f.Champ.ToLower().StartsWith("no_"))
                {
                    strwhere += String.Format(" AND {0} = '{1}'", f.Champ, f.Value == null ? "" : f.Value.Replace("'", "''"));
                }
            }
            if (strwhere.Length > 0)
            {
                // Removes the leading " AND ". For example, no_a='1' and no_b='2' give "no_a = '1'
                // AND no_b = '2'". With no key field, nothing is inserted or updated.
                strwhere = strwhere.Substring(5);
                System.Data.IDbCommand cmd = this._Operation._SqlConnection.CreateCommand();
                cmd.CommandText = "SELECT COUNT(*) FROM detplan WHERE " + strwhere;
                if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                {
                    base._WriteSql(Operation, Version, NoReturns);
                }
                else
                {
                    Fields fields = new Fields();
                    strwhere = "";
                    int i = 0;
                    foreach (Field f in this.Fields)
                    {
                        if (f.Champ.ToLower().StartsWith("no_"))
                        {
                            // Builds the same key clause, but with numbered placeholders {0}, {1}…
                            // in field order. The key fields are passed alongside in that same
                            // order, so placeholder i matches the i-th key field.
                            strwhere += String.Format(" AND {0} = '{1}'", f.Champ, "{" + i + "}");
                            i++;
                            fields.Add(f);
                        }
                    }
                    strwhere = strwhere.Substring(5);
                    // Every field, the key fields included, is passed as a value to update.
                    InstructionUpdateWithCondition Null = new InstructionUpdateWithCondition(this._Table, this.Fields.ToArray(), strwhere, fields.ToArray());
                    Null._WriteSql(Operation, Version, NoReturns);
                }
            }
            NoReturns.Add(n);
        }
    }
}
