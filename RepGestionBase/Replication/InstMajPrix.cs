/*
 * Two price instructions on the pamonnaies table. They act on all articles of one model criterion
 * and store in one currency, and each builds and runs its own SQL inside _WriteSql. InstMajPrix_M
 * overwrites the purchase price, and also the HC price when that price is non-zero. InstMajPAMP_M
 * folds a purchase into the weighted average cost: it reads the current average and total stock,
 * recomputes the average, and writes it with pampok reset to false. After a successful write each
 * instruction marks itself as replicated and records its NoReturn, and any failure is wrapped with
 * the last SQL text built.
 */
using System;
using System.Data;
using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction de détection des changement des prix de mes article
    /// </summary>
    public class InstMajPrix_M : InstructionIU
    {
        #region Contructeur

        public InstMajPrix_M()
            : base()
        { }

        /// <summary>
        /// The field order differs from the parameter order. _WriteSql reads the fields by name, so
        /// the order does not matter there.
        /// </summary>
        public InstMajPrix_M(string No_CritMod, string No_Magasin, decimal Pa_HC, decimal PA, string No_Monnaies)
            : base("pamonnaies", new Field[] 
                { 
                    new Field("no_critmod", No_CritMod),
                    new Field("no_magasin", No_Magasin),
                    new Field("pa", PA),
                    new Field("no_monnaies", No_Monnaies),
                    new Field("pa_hc", Pa_HC),
                })
        { }

        #endregion

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string sql = "";
            try
            {
                _InitEnvironement(Operation);
                NoReturn ret = new NoReturn(this, Table);
                _ChangeNumeroKey();

                // Each text value has its apostrophes doubled before it is placed between quotes.
                // The amounts are parsed back from their field text.
                string no_critmod = SqlTexte.Echappe(_Fields.ValeurChamp("no_critmod"));
                string no_magasin = SqlTexte.Echappe(_Fields.ValeurChamp("no_magasin"));
                string no_monnaies = SqlTexte.Echappe(_Fields.ValeurChamp("no_monnaies"));
                decimal PA_HC = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa_hc"));
                decimal PA = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa"));

                IDbCommand cmd = _Operation._SqlConnection.CreateCommand();

                string fieldPAHC = "";
                // A zero HC price leaves pa_hc untouched rather than writing zero.
                if (PA_HC != 0)
                {
                    fieldPAHC = string.Format(" , pa_hc = {0}", StringSQL.FormatSQLDecimal(PA_HC));
                }
                // One statement updates the given currency's row for every article matching the
                // criterion and store.
                sql = string.Format("UPDATE pamonnaies SET pa = {2}{3} WHERE no_article IN(SELECT no_article FROM article WHERE no_critmod = '{0}' AND no_magasin = '{1}') AND no_monnaies = '{4}'"
                , no_critmod, no_magasin, StringSQL.FormatSQLDecimal(PA), fieldPAHC, no_monnaies);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                TypeInstruction = TypeInstruction.Replicateur;

                NoReturns.Add(ret);
            }
            catch (Exception e)
            {
                // A failure before the SQL is built is reported with an empty string.
                throw new UEG_Exception(e, 0x0100004C, sql);
            }
        }

    }

    /// <summary>
    /// Instruction de détection des changement des PAMP de mes article
    /// </summary>
    public class InstMajPAMP_M : InstructionIU
    {
        #region Contructeur

        public InstMajPAMP_M()
            : base()
        { }

       
        public InstMajPAMP_M(string No_CritMod, string No_Magasin, string No_Monnaies, decimal PA, int Qte)
            : base("pamonnaies", new Field[] 
                { 
                    new Field("no_critmod", No_CritMod),
                    new Field("no_magasin", No_Magasin),
                    new Field("no_monnaies", No_Monnaies),
                    new Field("pa", PA),
                    new Field("qte", Qte),
                })
        { }

        /// <summary>
        /// Variant that restricts both the average computation and the update to one size label.
        /// </summary>
        public InstMajPAMP_M(string No_CritMod, string No_Magasin, string No_Monnaies, string No_LibTaille, decimal PA, int Qte)
            : base("pamonnaies", new Field[] 
                { 
                    new Field("no_critmod", No_CritMod),
                    new Field("no_magasin", No_Magasin),
                    new Field("no_monnaies", No_Monnaies),
                    new Field("no_libtaille", No_LibTaille),
                    new Field("pa", PA),
                    new Field("qte", Qte),
                })
        { }
     
        #endregion

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string sql = "";
            try
            {
                _InitEnvironement(Operation);
                NoReturn ret = new NoReturn(this, Table);
                _ChangeNumeroKey();

                string no_critmod = SqlTexte.Echappe(_Fields.ValeurChamp("no_critmod"));
                string no_magasin = SqlTexte.Echappe(_Fields.ValeurChamp("no_magasin"));
                string no_monnaies = SqlTexte.Echappe(_Fields.ValeurChamp("no_monnaies"));
                string no_libtaille = SqlTexte.Echappe(_Fields.ValeurChamp("no_libtaille"));
                decimal PA = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa"));
                int QteAchete = Convert.ToInt32(_Fields.ValeurChamp("qte"));

                // A zero quantity changes nothing, but the instruction is still marked as
                // replicated and its NoReturn is still recorded.
                if (QteAchete != 0)
                {

                    string fieldNoLibTaille = "";
                    string fieldNoLibTaille_Pampok = "";
                    // With a size label, the rows are restricted to that size and pamp is read
                    // directly. Without one, rows with pampok set count as 0 in the maximum.
                    if (no_libtaille != null && no_libtaille != "")
                    {
                        fieldNoLibTaille_Pampok = string.Format(" AND a.no_libtaille = '{0}'", no_libtaille);
                        fieldNoLibTaille = "pa.pamp";
                    }
                    else
                        fieldNoLibTaille = "case when pa.pampok THEN 0 ELSE pa.pamp END";

                    IDbCommand cmd = _Operation._SqlConnection.CreateCommand();

                    sql = string.Format("SELECT MAX({3}), SUM(stock) FROM pamonnaies AS pa LEFT JOIN article AS a ON(pa.no_article = a.no_article) WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}' AND pa.no_monnaies = '{4}'{2}",
           no_critmod, no_magasin, fieldNoLibTaille_Pampok, fieldNoLibTaille, no_monnaies);

                    cmd.CommandText = sql;

                    IDataReader dc = null;
                    decimal PAMP = 0;
                    int StockTotal = 0;
                    try
                    {
                        dc = cmd.ExecuteReader();
                        // When no row is read, the method returns early, so neither the type
                        // change nor the NoReturn below happens.
                        if (dc.Read() == false)
                            return;
                        PAMP = dc.GetDecimal(0);
                        StockTotal = dc.GetInt32(1);
                    }
                    finally { if(dc!=null) dc.Close(); dc = null; }

                    if (StockTotal != 0)
                    {
                        // A zero maximum, for instance when every row has pampok set, triggers a
                        // second read of the plain maximum pamp.
                        if (PAMP == 0)
                        {
                            cmd = _Operation._SqlConnection.CreateCommand();

                            sql = string.Format("SELECT MAX(pa.pamp) FROM pamonnaies AS pa LEFT JOIN article AS a ON(pa.no_article = a.no_article) WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}' AND pa.no_monnaies = '{3}'{2}",
           no_critmod, no_magasin, fieldNoLibTaille_Pampok, no_monnaies);

                            cmd.CommandText = sql;
                            dc = null;
                            try
                            {
                                dc = cmd.ExecuteReader();
                                if (dc.Read() == false)
                                    return;
                                PAMP = dc.GetDecimal(0);
                            }
                            finally { if (dc != null) dc.Close(); dc = null; }
                        }

                        // StockTotal is treated as already including the purchased quantity.
                        // Example: PAMP 10, stock 20, quantity 5, PA 16 gives (10*15 + 16*5)/20 =
                        // 11.5.
                        PAMP = ((PAMP * (StockTotal - QteAchete)) + (PA * QteAchete)) / StockTotal;

                        sql = string.Format("UPDATE pamonnaies SET pamp = {3}, pampok = 'false' WHERE no_article IN(SELECT no_article FROM article WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}) AND no_monnaies = '{4}'"
     , no_critmod, no_magasin, fieldNoLibTaille_Pampok, StringSQL.FormatSQLDecimal(PAMP), no_monnaies);
                    }
                    else
                    {
                        // With no stock, the purchase price itself becomes the average.
                        sql = string.Format("UPDATE pamonnaies SET pamp = {3}, pampok = 'false'WHERE no_article IN(SELECT no_article FROM article WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}) AND no_monnaies = '{4}'"
                         , no_critmod, no_magasin, fieldNoLibTaille_Pampok, StringSQL.FormatSQLDecimal(PA), no_monnaies);
                    }

                    // Reuses the last command created, whichever of the two reads created it.
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();

                }
                TypeInstruction = TypeInstruction.Replicateur;

                NoReturns.Add(ret);
            }
            catch (Exception e)
            {
                // Errors here carry code 0x0100004B and the last SQL text built, which may be one
                // of the reads.
                throw new UEG_Exception(e, 0x0100004B, sql);
            }
        }

    }



}
