/*
 * Builds a SELECT that returns the no_<table> key of each row in a table whose quarantaine column
 * is 0, optionally narrowed by a field filter or an extra WHERE clause. InstructionsWrite runs
 * that query through SQLDirectReader. It packs the returned keys into InstQuarantaineMasse
 * instructions of at most 20 keys each and returns them as a single Instructions set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using DalvaFen;
using TemplateObjet;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace solreVo
{
    public class InstructionsTable
    {
        /// <summary>
        /// InstructionsWrite reads the current value when it runs, so a query changed here after
        /// construction is the one executed.
        /// </summary>
        public string Query { get { return _Query; } set { _Query = value; } }
        private string _Query = string.Empty;
        /// <summary>
        /// Kept in its original case for InstQuarantaineMasse, while the SQL text uses the
        /// lowercased name.
        /// </summary>
        private string _Table = string.Empty;

        private InstructionsTable(string Table)
        {
            _Table = Table;
        }

        public InstructionsTable(string Table, string Champ, string No)
            : this(Table)
        {
            // Doubling quotes keeps the value inside the literal, so "O'Neil" becomes 'O''Neil'. A
            // null No formats as empty text, which gives "= ''".
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} = '{2}' AND quarantaine = 0", Table.ToLower(), Champ.ToLower(), No == null ? null : No.Replace("'", "''"));
        }

        public InstructionsTable(string Table, string Champ, DateTime Date)
            : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} < '{2}' AND quarantaine = 0", Table.ToLower(), Champ.ToLower(), StringSQL.FormatSQLDate(Date));
        }

        public InstructionsTable(string Table, string Champ, List<string> Nos)
            : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} IN({2}) AND quarantaine = 0", Table.ToLower(), Champ.ToLower(), StringSQL.GenerationIN(Nos));
        }

        public InstructionsTable(string Table, string Champ, List<string> Nos, string AddWhere) 
            : this(Table)
        {
            // The whole AddWhere text is lowercased, including any quoted values inside it, so
            // "code = 'AB'" becomes "code = 'ab'".
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE {1} IN({2}) AND quarantaine = 0 AND {3}", Table.ToLower(), Champ.ToLower(), StringSQL.GenerationIN(Nos), AddWhere.ToLower());
        }

        public InstructionsTable(string Table, string AddWhere)
            : this(Table)
        {
            _Query = string.Format("SELECT no_{0} FROM {0} WHERE quarantaine = 0 AND {1}", Table.ToLower(), AddWhere.ToLower());
        }

        /// <summary>
        /// The query is used exactly as given, with no quarantaine filter added. Its first column
        /// must still be readable as a string, because InstructionsWrite reads it with
        /// GetString(0).
        /// </summary>
        public static InstructionsTable CreateForQuery(string Table, string Query)
        {
            return new InstructionsTable(Table) { _Query = Query };
        }

        public Instructions InstructionsWrite(ProgressTraitment Traitment, IDbConnection SqlConnection)
        {
            SQLDirectReader SqlReader = new SQLDirectReader(SqlConnection, _Query);
            SqlReader.QueryTimeOut = 172800000;
            SqlReader.DatasTraitment += (Reader, SqlDataResult) =>
                {
                    Instructions Inst = new Instructions();
                    List<string> Liste = new List<string>();
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Checked on every row, so a cancel request stops a long read between
                        // rows.
                        Reader.CancelCheck();
                        Liste.Add(SqlDataResult.DataReader.GetString(0));
                        // Example: 45 keys give batches of 20, 20 and then 5 from the remainder
                        // block below.
                        if (Liste.Count >= 20)
                        {
                            InstQuarantaineMasse Quarantaine = new InstQuarantaineMasse(_Table, Liste);
                            Inst.Add(Quarantaine);
                            // A new list is needed rather than Clear, because the previous list
                            // now belongs to the InstQuarantaineMasse just added.
                            Liste = new List<string>();
                        }
                    }

                    if (Liste.Count > 0)
                    {
                        InstQuarantaineMasse Quarantaine = new InstQuarantaineMasse(_Table, Liste);
                        Inst.Add(Quarantaine);
                    }

                    // The handler cannot return a value, so the result is handed back through the
                    // reader context and cast back after Execute.
                    Reader.ContextReturnData = Inst;
                };
            SqlReader.Execute(Traitment);

            return (Instructions)SqlReader.ContextReturnData;
        }
    }
}
