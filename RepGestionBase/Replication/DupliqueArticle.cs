/*
 * Generates missing article rows for one model, identified by the no_critmod field. When the
 * instruction is still a request and the user settings ask for all articles or all prices, it
 * first reads the model's pm flag. It then queries each store and size pair that has no article
 * row for the model and queues one InstArticle child per pair. Pairs with no size are skipped.
 * Every queued child is written with the same Operation and NoReturns. The instruction then
 * switches itself to Replicateur, so a later call on the same object skips generation and remaps
 * keys instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using System.Data;
using RepGestionBase.Replication.Utilities;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Table "article", keyed by a single no_critmod field that _WriteSql reads back.
    /// </summary>
    public class DupliqueArticle : InstInsToUpdate
    {
        public DupliqueArticle()
        {

        }
        
        /// <summary>
        /// The no_critmod value given here is the only field, and it becomes the parameter of every
        /// query below.
        /// </summary>
        public DupliqueArticle(string No_CritMod)
            : base("article",
            new Field("no_critmod", No_CritMod))
        {

        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            // The NoReturn is created before the children run but is added only at the end, so the
            // children's returns land in NoReturns ahead of this one.
            NoReturn n = new NoReturn(this, this._Table);

            // Only an already replicated instruction remaps its key numbers; the generation branch
            // below runs only for Requete.
            if (this.TypeInstruction == TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey();
            }

            string sql = "";
            IDbCommand command = null;
            bool pm = false;

            string noCritMod = this._Fields.ValeurChamp("no_critmod");

	        // Generation happens only while the instruction is a request; the type switch at the
	        // end makes any further call on this object skip it.
	        if (this.TypeInstruction == TypeInstruction.Requete)
	        {
                if (Operation._Environment.UserParams.Comportement.GenerationAllArticle || Operation._Environment.UserParams.Comportement.GenerationAllPrix)
                {
                    // pm is read whichever flag is set, but only the GenerationAllPrix branch uses
                    // it.
                    sql = "SELECT pm FROM critmod WHERE no_critmod = :no_critmod";

                    command = _Operation._SqlConnection.CreateCommand();

                    command.CommandText = sql;
                    AddParameter(command, "no_critmod", noCritMod);

                    // A NULL pm column becomes false, which picks the
                    // one-size-per-store query below.
                    object pmValue = command.ExecuteScalar();
                    command.Dispose();
                    pm = pmValue != DBNull.Value && Convert.ToBoolean(pmValue);

                    // Each entry is one store and size pair that has no article for this model.
                    List<_Article> talist = new List<_Article>();

                    if (Operation._Environment.UserParams.Comportement.GenerationAllArticle)
                    {
                        // Every store is paired with every size already used by this model, then
                        // left-joined to article; keeping only rows with no article gives the
                        // missing pairs. For example, sizes S and M exist only in store 1, so
                        // store 2 yields (2,S) and (2,M). If the model has no articles at all, the
                        // size join is empty and each store yields one row with a null size.
                        sql = "SELECT m.no_magasin, lt.no_libtaille, a.no_article FROM magasin AS m LEFT JOIN libtaille AS lt ON(lt.no_libtaille IN(SELECT DISTINCT a1.no_libtaille FROM article AS a1 WHERE a1.no_critmod = :no_critmod)) LEFT JOIN article AS a ON(a.no_magasin = m.no_magasin AND a.no_critmod = :no_critmod  and lt.no_libtaille = a.no_libtaille) WHERE a.no_article IS NULL";

                        command = _Operation._SqlConnection.CreateCommand();

                        command.CommandText = sql;
                        AddParameter(command, "no_critmod", noCritMod);

                        IDataReader dr = null;
                        try
                        {
                            dr = command.ExecuteReader();
                            _Article ta;
                            while (dr.Read())
                            {
                                ta = new _Article();
                                ta.No_Magasin = dr.GetString(0);
                                // A null size comes from a model with no sizes; such rows are
                                // skipped when children are built.
                                ta.No_Libtaille = dr.IsDBNull(1) ? null : dr.GetString(1);
                                talist.Add(ta);
                            }
                        }
                        finally
                        {
                            // The finally block closes the reader and disposes the command even
                            // when reading throws.
                            if (dr != null)
                                dr.Close();
                            dr = null;
                            command.Dispose();
                        }
                    }
                    else if (Operation._Environment.UserParams.Comportement.GenerationAllPrix)
                    {
                        // Without pm, rows are grouped by store (a.no_article is always null
                        // here), so each store keeps only its smallest missing no_libtaille. For
                        // example, store 2 missing S and M gives one row for store 2.
                        if (pm == false)
                        {
                            sql = "SELECT m.no_magasin, MIN(lt.no_libtaille) FROM magasin AS m LEFT JOIN libtaille AS lt ON(lt.no_libtaille IN(SELECT DISTINCT a1.no_libtaille FROM article AS a1 WHERE a1.no_critmod = :no_critmod)) LEFT JOIN article AS a ON(a.no_magasin = m.no_magasin AND a.no_critmod = :no_critmod and lt.no_libtaille = a.no_libtaille) WHERE a.no_article IS NULL GROUP BY m.no_magasin, a.no_article, m.code_magasin";
                        }
                        else
                        {
                            // With pm, every missing size in every store is kept, the same as the
                            // all-articles query.
                            sql = "SELECT m.no_magasin, lt.no_libtaille, a.no_article FROM magasin AS m LEFT JOIN libtaille AS lt ON(lt.no_libtaille IN(SELECT DISTINCT a1.no_libtaille FROM article AS a1 WHERE a1.no_critmod = :no_critmod)) LEFT JOIN article AS a ON(a.no_magasin = m.no_magasin AND a.no_critmod = :no_critmod and lt.no_libtaille = a.no_libtaille) WHERE a.no_article IS NULL";
                        }

                        command = _Operation._SqlConnection.CreateCommand();

                        command.CommandText = sql;
                        AddParameter(command, "no_critmod", noCritMod);

                        IDataReader dr = null;
                        try
                        {
                            dr = command.ExecuteReader();
                            _Article ta;
                            while (dr.Read())
                            {
                                ta = new _Article();
                                ta.No_Magasin = dr.GetString(0);
                                ta.No_Libtaille = dr.IsDBNull(1) ? null : dr.GetString(1);
                                talist.Add(ta);
                            }
                        }
                        finally
                        {
                            if (dr != null)
                                dr.Close();
                            dr = null;
                            command.Dispose();
                        }
                    }

                    foreach (_Article ta in talist)
                    {
                        // Stores without any size for the model produce no child.
                        if (ta.No_Libtaille == null || ta.No_Libtaille == "")
                        {
                            continue;
                        }

                        // Each child is queued in Instructions and is written by the loop below
                        // during this same call.
                        InstArticle ia = new InstArticle(noCritMod, ta.No_Magasin, ta.No_Libtaille);
                        ia.GenerationArticle = false;

                        this.Instructions.Add(ia);
                    }

                    
                }
            }

            // Children are written in list order, and their returns go into the same NoReturns
            // collection.
            if (this.Instructions.Count != 0)
            {
                foreach (Instruction instr in this.Instructions)
                {
                    instr._WriteSql(Operation, Version, NoReturns);
                }
            }

            this.TypeInstruction = TypeInstruction.Replicateur;
            NoReturns.Add(n);
        }

        /// <summary>
        /// A null value is sent as DBNull; any other value is passed through unchanged, here the
        /// no_critmod string.
        /// </summary>
        private static void AddParameter(IDbCommand Command, string Name, object Value)
        {
            IDbDataParameter p = Command.CreateParameter();
            p.ParameterName = Name;
            p.Value = Value ?? DBNull.Value;
            Command.Parameters.Add(p);
        }

        /// <summary>
        /// Holds one result row: the store number and the size number, which can be null.
        /// </summary>
        private class _Article
        {
            public string No_Magasin = ""; ///< Point de vente de l'article
            public string No_Libtaille = "";
        }

    }
}
