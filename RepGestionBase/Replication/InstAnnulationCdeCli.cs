/*
 * Cancels what is still open on a customer order header. For every detail line where ordered minus
 * shipped minus cancelled is positive, it adds that remainder to the cancelled quantity. It then
 * sets the header state to partially sent if any of those lines had shipped quantity, or to
 * cancelled otherwise. With no open lines, only an Internet-type order is set to cancelled. Every
 * statement must change at least one row, or the whole call fails. On a TLR daemon, a replicated
 * run with MAJUpdate set queues a copy of itself as a cascading update; the cascade interface lets
 * callers turn this off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using DalvaFen;
using RepGestionSQL;
using logger;
using RepGestionBase.Replication.Utilities;
using TemplateObjet;
using RepGestionBase;
using System.Data;


namespace RepGestionBase.Replication
{
    public class InstAnnulationCdeCli : InstructionIU, IInstructionCascade
    {
        /// <summary>
        /// Order header number; the constructor also stores it as the no_si_entcdecli field used by
        /// the queries.
        /// </summary>
        private string _No_Ligne;
       
        /// <summary>
        /// No Interne de l'inst
        /// </summary>
        [XmlAttribute("No_Ligne")]
        public string No_Ligne
        {
            get { return _No_Ligne; }
            set { _No_Ligne = value; }
        }

        /// <summary>
        /// When false, no cascading update is queued; StopCascade clears it.
        /// </summary>
        public bool MAJUpdate = true;

        public InstAnnulationCdeCli()
        {

        }

        public InstAnnulationCdeCli(string No_Ligne)
        {
            this._No_Ligne = No_Ligne;
            this._Table = "si_entcdecli";
            this._Fields.Add(new Field("no_si_entcdecli", No_Ligne));
        }


        /// <summary>
        /// All SQL is built inside _WriteSql, so this entry point only throws.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string sql = "";
            IDbCommand command = null;
            
            try
            {
                _InitEnvironement(Operation);

                NoReturn n = new NoReturn(this, this.Table);

                // Runs before the field value is read for the query parameter.
                _ChangeNumeroKey();

                // One command serves both the select and every update. The :no_si_entcdecli
                // parameter added below stays attached to it, so the header updates that name it
                // bind the same number.
                command = this._Operation._SqlConnection.CreateCommand();
                bool livraison = false;
                List<string> SQLList = new List<string>();

                // Each returned row gives the remainder, the detail number and the shipped
                // quantity. Example: ordered 10, shipped 3, cancelled 2 gives a remainder of 5.
                // The update then raises cancelled to 7, and the shipped 3 marks a partial
                // delivery.
                sql = "SELECT d.qte_cde-d.qte_exp-d.qte_annul, d.no_si_detcdecli, d.qte_exp FROM si_detcdecli AS d LEFT JOIN si_ligcdecli AS l ON(d.no_si_ligcdecli = l.no_si_ligcdecli) LEFT JOIN article AS a ON(d.no_article = a.no_article) LEFT JOIN "
                    + "si_entcdecli"
                    + " AS e ON(l.no_si_entcdecli = e.no_si_entcdecli) WHERE l.no_si_entcdecli = :no_si_entcdecli AND d.qte_cde-d.qte_exp-d.qte_annul > 0 ";
                command.CommandText = sql;
                IDbDataParameter noEntCdeCli = command.CreateParameter();
                noEntCdeCli.ParameterName = "no_si_entcdecli";
                // The header number is bound as a 64-bit integer; a value Convert.ToInt64 cannot
                // read throws, and the outer catch wraps it.
                noEntCdeCli.Value = Convert.ToInt64(Fields.ValeurChamp("no_si_entcdecli"));
                command.Parameters.Add(noEntCdeCli);
                IDataReader dr = command.ExecuteReader();
                try
                {
                    while (dr.Read())
                    {
                        // The remainder and detail number are written into the statement text, not
                        // bound as parameters.
                        SQLList.Add(string.Format("UPDATE si_detcdecli SET qte_annul = qte_annul + {0} " +
                        "WHERE no_si_detcdecli = {1}", dr.GetInt32(0), dr.GetValue(1)));

                        if (dr.GetInt32(2) != 0)
                            livraison = true;
                    }
                }
                finally
                {
                    // The reader is closed before the same command is reused for the updates.
                    if (dr != null)
                        dr.Close();
                    dr = null;
                }

                if (SQLList.Count > 0)
                {
                    if (livraison == true)
                        SQLList.Add(string.Format("UPDATE si_entcdecli SET etat = {0} WHERE no_si_entcdecli = :no_si_entcdecli", (int)CdeClientState.PartiellementEnvoyee));
                    else
                        SQLList.Add(string.Format("UPDATE si_entcdecli SET etat = {0} WHERE no_si_entcdecli = :no_si_entcdecli", (int)CdeClientState.Annulee));
                }
                else
                {
                    // With no open lines, only an Internet order matches; any other order updates
                    // zero rows, and the loop below throws.
                    SQLList.Add(string.Format("UPDATE si_entcdecli SET etat = {0} WHERE no_si_entcdecli = :no_si_entcdecli AND  typecommande = {1}", (int)CdeClientState.Annulee, (int)TypeCdeClient.CdeInternet));
                }

                foreach (string rows in SQLList)
                {
                    command.CommandText = rows;
                    // A statement that changes no row raises an error carrying its text; the outer
                    // catch then wraps it again with the select text held in sql.
                    if (command.ExecuteNonQuery() < 1)
                        throw new UEG_Exception(16777285, rows);
                }

                // The cascading copy is built from the order number only, so it starts as a new
                // request with MAJUpdate true.
                if (this.TypeInstruction == TypeInstruction.Replicateur && this._Operation._Environment.Daemon.IsTLR && this.MAJUpdate)
                {
                    InstAnnulationCdeCli inst = new InstAnnulationCdeCli(this._No_Ligne);
                    this.AddUpdate(inst);
                }
                
                // Marked as replicated after all updates succeed, so the same instance later takes
                // the replicated path.
                this.TypeInstruction = TypeInstruction.Replicateur;
                
                NoReturns.Add(n);
            }
            catch (Exception e)
            {
                throw new UEG_Exception(e, 16777296, sql);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        #region IInstructionCascade Membres

        /// <summary>
        /// Cascade control used through IInstructionCascade: StopCascade and DoCascade both act on
        /// MAJUpdate.
        /// </summary>
        public void StopCascade()
        {
            this.MAJUpdate = false;
        }

        public bool DoCascade()
        {
            return this.MAJUpdate;
        }

        public void SetReplicateurInstruction()
        {
            this.TypeInstruction = TypeInstruction.Replicateur;
        }

        public Instruction GetInstruction()
        {
            return this;
        }

        #endregion
    }
}
