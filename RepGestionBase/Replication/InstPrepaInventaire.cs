/*
 * Prepares inventory lines in invarticle for one inventory and a set of article jobs. Each job is
 * first updated, matched by its no_invarticle when known, or otherwise by inventory and article.
 * The update sets both stock quantities to QS and the PAMP, and clears qsi when asked. When no row
 * changed, a new row is inserted, taking a freshly computed internal number if the job had none. A
 * replicated run first translates the inventory, article and line numbers, and any child
 * instructions run after all jobs.
 */
using System;
using System.Xml.Serialization;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;
using System.Data;
using logger;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// @brief Instruction qui prépare un inventaire
    /// créé les articles si ils n'existe pas et insert la quantité
    /// pour compter les articles
    /// </summary>
    public class InstPrepaInventaire : InstructionInsert
    {
        public string NoMagasin = "";
        public string NoInvent = "";
        /// <summary>
        /// When true, the update also resets qsi to 0; an inserted row always starts with qsi 0.
        /// </summary>
        public bool ClearQSI = true;

        /// <summary>
        /// One job per article line; the default empty array makes _WriteSql touch no rows.
        /// </summary>
        public InstPrepaJob[] Arts = new InstPrepaJob[0];

        public InstPrepaInventaire()
        {
            // The table name set here is the one the NoReturn is built with.
            Table = "invarticle";
        }

        public InstPrepaInventaire(string NoInvent, string NoMagasin, bool Clear)
            : this()
        {
            this.NoInvent = NoInvent;
            this.NoMagasin = NoMagasin;
            this.ClearQSI = Clear;
        }

        /// <summary>
        /// Per-article payload; the mapping interface lets TraitementMasseMappage read and replace
        /// NA or NIA by field name.
        /// </summary>
        public class InstPrepaJob : IMasseMappableObject
        {
            public string NIA = ""; ///< No_InvArticle
            public string NA = ""; ///< No_article
            public int QS = 0; ///< Quantité Stock
            public decimal PAMP = 0; ///< PAMP

            #region IMasseMappableObject Membres

            /// <summary>
            /// Any name other than "NA" selects NIA, and ChangeNo follows the same rule.
            /// </summary>
            public string GetNo(string Champ)
            {
                if (Champ == "NA") return this.NA;
                else
                    return this.NIA;
            }

            public void ChangeNo(string Champ, string NewNo)
            {
                if (Champ == "NA")
                    this.NA = NewNo;
                else
                    this.NIA = NewNo;
            }

            #endregion
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string sql = "";

            try
            {
                _InitEnvironement(Operation);

                NoReturn n = new NoReturn(this, this._Table);

                // Only replicated data carries numbers that need translating to local ones.
                if (this.TypeInstruction == TypeInstruction.Replicateur)
                {
                    // Translation des numéros interne
                    NoInvent = _ReturnRNoInterne("no_invent", NoInvent, "invent");

                    // Article numbers are mapped through the article table, then line numbers
                    // through invarticle, both in place on the jobs.
                    this.TraitementMasseMappage(@"article", @"NA", Arts);
                    this.TraitementMasseMappage(@"invarticle", @"NIA", Arts);

                    
                }

                foreach (InstPrepaJob job in Arts)
                {
                    string where;
                    if (job.NIA == "" || job.NIA == null)
                    {
                        where = "no_invent = :no_invent AND no_article = :no_article";
                    }
                    else
                    {
                        where = "no_invarticle = :no_invarticle";
                    }


                    IDbCommand cmd = _Operation._SqlConnection.CreateCommand();

                    // QS is written into the text as an integer and PAMP as a quoted string from
                    // FormatSQLDecimal; only the numbers are bound as parameters.
                    if (this.ClearQSI == true)
                        cmd.CommandText = string.Format("UPDATE invarticle SET no_invent = :no_invent, no_article = :no_article, " +
                        "qsr = {0}, qsb = {0}, pamp = '{1}', qsi = 0 WHERE " + where, job.QS,
                        StringSQL.FormatSQLDecimal(job.PAMP));
                    else
                        cmd.CommandText = string.Format("UPDATE invarticle SET no_invent = :no_invent, no_article = :no_article, " +
                        "qsr = {0}, qsb = {0}, pamp = '{1}' WHERE  " + where, job.QS,
                        StringSQL.FormatSQLDecimal(job.PAMP));

                    AddParameter(cmd, "no_invent", NoInvent);
                    AddParameter(cmd, "no_article", job.NA);
                    // no_invarticle is bound even when the where clause does not use it; an empty
                    // NIA becomes DBNull.
                    AddParameter(cmd, "no_invarticle", job.NIA);

                    int affected = cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    // Zero rows changed means the line does not exist yet, so it is inserted.
                    if (affected == 0)
                    {
                        if (job.NIA == "" || job.NIA == null)
                        {
                            // The new number is stored on the job and on the NoReturn, so with
                            // several new lines the NoReturn keeps the last one.
                            n.No_Interne = CalNoInterne();
                            job.NIA = n.No_Interne.ToString();

                            this._ForceNoInterne(job.NIA);
                        }

                        cmd = _Operation._SqlConnection.CreateCommand();
                        // The insert writes the same QS and PAMP as the update, with qsi 0 and
                        // decote '0'.
                        cmd.CommandText = string.Format("INSERT INTO invarticle (no_invarticle, no_article, no_invent, qsr, qsb, qsi, pamp, decote) VALUES (:no_invarticle,:no_article,:no_invent,{0},{0},0,'{1}','0')", 
                            job.QS, StringSQL.FormatSQLDecimal(job.PAMP));
                        AddParameter(cmd, "no_invarticle", job.NIA);
                        AddParameter(cmd, "no_article", job.NA);
                        AddParameter(cmd, "no_invent", NoInvent);
                        cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                }

                // Switched to Replicateur before the children run.
                this.TypeInstruction = TypeInstruction.Replicateur;

                if (this.Instructions.Count != 0)
                {
                    foreach (Instruction instr in this.Instructions)
                    {
                        instr._WriteSql(Operation, Version, NoReturns);
                    }
                }

                NoReturns.Add(n);
            }
            catch (System.Exception e)
            {
                // Any failure is wrapped with code 0 and the sql text.
                throw new UEG_Exception(e, 0, sql);
            }
        }

        /// <summary>
        /// Every parameter goes through here, so NoInvent, NA and NIA must be empty or hold integer
        /// text; other text makes Convert.ToInt64 throw, and the outer catch wraps that error.
        /// </summary>
        private static void AddParameter(IDbCommand Command, string Name, object Value)
        {
            IDbDataParameter p = Command.CreateParameter();
            p.ParameterName = Name;
            // Les numéros (int8) partent en nombres : une chaîne ne se compare pas à un bigint ; un numéro vide est null.
            p.Value = string.IsNullOrEmpty(Convert.ToString(Value)) ? DBNull.Value : Convert.ToInt64(Value);
            Command.Parameters.Add(p);
        }
    }
}
