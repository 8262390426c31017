/*
 * After the base class writes the link row, the sale line's unreserved detail quantities are
 * matched against the still-open quantities of a customer order, the matching reservation updates
 * are applied in both tables, and the order's state is set from what stays open. Matching pairs
 * details by their no_critmod and no_libtaille values, filling each open order detail from the
 * sale details in turn. Updates are queued while a reader is open on the shared command and run
 * only after it closes. Messages go to a LogWriter created on first use.
 */
using logger;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    using TypeInstruction = DalvaFen.TypeInstruction;

    /// <summary>
    /// Links an order header (no_si_entcdecli) to a sale line (no_ligvte) and, when written,
    /// reserves quantities between them.
    /// </summary>
    public class InstMajCdeCli : InstInsLien, Utilitaire.InstLog
    {
        #region Logger

        /// <summary>
        /// Kept out of both binary and XML serialization, so a deserialized instance starts with no
        /// writer and the log helpers create one when needed.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        Utilitaire.LogWriter _LogWriter = null;

        /// <summary>
        /// Propriété d'accés aux entrées dans le log
        /// </summary>
        [XmlIgnore]
        public Utilitaire.LogWriter LogWriter
        {
            get { return _LogWriter; }
            set
            {
                _LogWriter = value;
            }
        }
        #endregion

        public InstMajCdeCli()
        { }

        public InstMajCdeCli(string No_Interne, string No_LigVte)
            : base("ligvtecdecli", new Field[] { new Field("no_si_entcdecli", No_Interne), new Field("no_ligvte", No_LigVte) })
        {
        }


        /// <summary>
        /// Each log helper creates the writer lazily, so messages are kept even when no writer was
        /// assigned through the property.
        /// </summary>
        private void _LogWarning(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new Utilitaire.LogWriter();
            _LogWriter.Add(msg, Utilitaire.Typeligne.Warning);
        }

        private void _LogErreur(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new Utilitaire.LogWriter();
            _LogWriter.Add(msg, Utilitaire.Typeligne.Erreur);
        }

        private void _LogInformation(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new Utilitaire.LogWriter();
            _LogWriter.Add(msg, Utilitaire.Typeligne.Information);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. l'a becomes
        /// l''a; null stays null, which string.Format renders as empty.
        /// </summary>
        private static string _EchapperSql(string valeur)
        {
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            base._WriteSql(Operation, Version, NoReturns);

            // Runs after the base write and before the key fields are read below, so the reads see
            // whatever values this call leaves.
            _ChangeNumeroKey();

            string no_ligvte = Fields.ValeurChamp("no_ligvte");
            string no_interne = Fields.ValeurChamp("no_si_entcdecli");

            List<_detvte> LstDetVte = new List<_detvte>();
            // Selects sale details with an article that are not fully reserved; the first column
            // is what remains to reserve, e.g. qt_vte 10 and qteres 3 give 7.
            string Sql = string.Format("SELECT d.qt_vte - d.qteres, d.no_detvte, d.no_critmod, a.no_libtaille FROM detvte AS d LEFT JOIN article AS a ON(d.no_article = a.no_article) WHERE d.no_article IS NOT null AND d.no_ligvte = '{0}' AND qt_vte > 0 AND d.qteres < d.qt_vte", _EchapperSql(no_ligvte));

            var Cmd = _Operation._SqlConnection.CreateCommand();
            Cmd.CommandText = Sql;
            IDataReader rdr = Cmd.ExecuteReader();

            try
            {
                while (rdr.Read())
                {
                    _detvte dct = new _detvte();
                    dct.Qte = rdr.GetInt32(0);
                    dct.No_Detvte = rdr.GetString(1);
                    dct.No_CritMod = rdr.GetString(2);
                    dct.No_LibTaille = rdr.GetString(3);
                    LstDetVte.Add(dct);
                }
            }
            catch (Exception E)
            {
                // Any read or conversion failure is rethrown with the query text attached.
                throw new FENBEZO_Exception(E, Erreurs.Err16777284, Sql);
            }
            finally
            {
                rdr.Close();
            }
            // The order is only queried when at least one sale detail still has quantity to
            // reserve.
            if (LstDetVte.Count > 0)
            {
                // Open quantity per order detail is ordered minus shipped minus cancelled; orders
                // flagged quarantaine are skipped entirely.
                Sql = string.Format("SELECT d.qte_cde-d.qte_exp-d.qte_annul, d.no_si_detcdecli, l.no_critmod, a.no_libtaille FROM si_detcdecli AS d LEFT JOIN si_ligcdecli AS l ON(d.no_si_ligcdecli = l.no_si_ligcdecli) LEFT JOIN article AS a ON(d.no_article = a.no_article) LEFT JOIN si_entcdecli AS e ON(l.no_si_entcdecli = e.no_si_entcdecli) WHERE l.no_si_entcdecli = '{0}' AND d.qte_cde-d.qte_exp-d.qte_annul > 0 AND e.quarantaine = 0", _EchapperSql(no_interne));
                List<string> RequetesSql = new List<string>();

                Cmd.CommandText = Sql;
                rdr = Cmd.ExecuteReader();
                try
                {
                    while (rdr.Read())
                    {
                        int qte = rdr.GetInt32(0);
                        string CritMod = rdr.GetString(2);
                        string LibTaille = rdr.GetString(3);
                        // Greedy matching: with an open order detail of 5 and matching sale
                        // details of 3 then 4, the first takes 3, the second 2, and 2 stays on the
                        // second sale detail for later order rows.
                        foreach (_detvte dct in LstDetVte)
                        {
                            if (qte > 0 && dct.Qte > 0 && dct.No_CritMod == CritMod && dct.No_LibTaille == LibTaille)
                            {
                                //on peut reserver
                                int q = qte;
                                if (q > dct.Qte)
                                    q = dct.Qte;

                                // Both updates use the same q so the reserved sale quantity and
                                // the order's shipped quantity move together; they are queued
                                // because the command still has an open reader.
                                RequetesSql.Add(String.Format("UPDATE detvte SET qteres = qteres + {0} WHERE no_detvte = '{1}'", q, _EchapperSql(dct.No_Detvte)));
                                RequetesSql.Add(String.Format("UPDATE si_detcdecli SET qte_exp = qte_exp + {0} WHERE no_si_detcdecli = '{1}'", q, _EchapperSql(rdr.GetString(1))));
                                dct.Qte -= q;
                                qte -= q;
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    throw new FENBEZO_Exception(E, Erreurs.Err16777284, Sql);
                }
                finally
                {
                    rdr.Close();
                }
                if (RequetesSql.Count > 0)
                {
                    foreach (string SqlInst in RequetesSql)
                    {
                        Cmd.CommandText = SqlInst;
                        // An update touching no row means the target detail was not found, and the
                        // whole write fails.
                        if (Cmd.ExecuteNonQuery() < 1)
                        {
                            throw new FENBEZO_Exception(Erreurs.Err16777285, SqlInst);
                        }
                    }

                    // Re-sums what is still open on the order after the updates; COALESCE yields 0
                    // when no detail remains open.
                    string SQlSommeQteRes = string.Format("SELECT COALESCE(SUM(d.qte_cde-d.qte_exp-d.qte_annul), 0) FROM si_detcdecli AS d LEFT JOIN si_ligcdecli AS l ON(d.no_si_ligcdecli = l.no_si_ligcdecli) WHERE l.no_si_entcdecli = '{0}' AND d.qte_cde-d.qte_exp-d.qte_annul > 0 ", _EchapperSql(no_interne));

                    Cmd.CommandText = SQlSommeQteRes;
                    try
                    {
                        string LogMsg = "";
                        string cmdexecute = "UPDATE si_entcdecli SET etat = {1} WHERE no_si_entcdecli = '{0}'";
                        // Nothing left open sets the order to AttenteEnvoi, anything left sets
                        // MiseEnAttente, with a matching log line.
                        if (System.Convert.ToInt64(Cmd.ExecuteScalar()) <= 0)
                        {
                            cmdexecute = string.Format(cmdexecute, _EchapperSql(no_interne), (int)DalvaFen.CdeClientState.AttenteEnvoi);
                            LogMsg = string.Format("Validation complète de la réservation {0}", DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, no_interne));
                        }
                        else
                        {
                            cmdexecute = string.Format(cmdexecute, _EchapperSql(no_interne), (int)DalvaFen.CdeClientState.MiseEnAttente);
                            LogMsg = string.Format("Validation partiel de la réservation {0}", DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, no_interne));
                        }
                        Cmd.CommandText = cmdexecute;
                        if (Cmd.ExecuteNonQuery() < 1)
                        {
                            throw new FENBEZO_Exception(Erreurs.Err16777285, cmdexecute);
                        }

                        _LogInformation(LogMsg);
                    }
                    catch (Exception E)
                    {
                        // Failures anywhere in this block, including the state update, are
                        // reported with the sum query text.
                        throw new FENBEZO_Exception(E, Erreurs.Err16777284, SQlSommeQteRes);
                    }
                }
            }
            // Reached only when no exception was thrown, whether or not any reservation was made.
            TypeInstruction = TypeInstruction.Replicateur;
        }

        /// <summary>
        /// Working copy of one sale detail; Qte is decremented as it is matched so one detail is
        /// not reserved twice across order rows.
        /// </summary>
        private class _detvte
        {
            public string No_Detvte = string.Empty;
            public int Qte = 0;
            public string No_CritMod = string.Empty;
            public string No_LibTaille = string.Empty;
        }
    }
}
