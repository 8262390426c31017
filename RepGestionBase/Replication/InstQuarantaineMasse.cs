/*
 * Sets the quarantine column of many records at once, selecting them by internal number from a
 * list, then writes the child instructions and queues a NoReturn.
 */
using System;
using System.Collections.Generic;
using logger;
using System.Data;
using DalvaFen;

namespace RepGestionBase.Replication
{
    public class InstQuarantaineMasse : InstructionDelete
    {
        #region Variable

        #region Quarantaine

        /// <summary>
        /// Value written to the Quarantaine column; XmlSerializer omits the attribute when it
        /// equals the default.
        /// </summary>
        protected DalvaFen.TypeQuarantaine _Quarantaine = DalvaFen.TypeQuarantaine.Quarantaine;
        /// <summary>
        /// Type de suppression
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("TQuarantaine"), System.ComponentModel.DefaultValue(DalvaFen.TypeQuarantaine.Quarantaine)]
        public DalvaFen.TypeQuarantaine Quarantaine
        {
            get { return _Quarantaine; }
            set { _Quarantaine = value; }
        }

        #endregion

        protected List<string> _ListNo = new List<string>();
        public List<string> ListNo
        {
            get { return _ListNo; }
            set { _ListNo = value; }
        }

        #endregion

        #region Constructeur

        public InstQuarantaineMasse()
            : base()
        {
        }

        /// <summary>
        /// The base receives an empty number because the records are identified by the list
        /// instead.
        /// </summary>
        public InstQuarantaineMasse(string table, List<string> Numeros, DalvaFen.TypeQuarantaine Quarantaine)
            : base(table, "")
        {
            _Quarantaine = Quarantaine;
            _ListNo = Numeros;
        }

        public InstQuarantaineMasse(string table, List<string> Numeros)
            : this(table, Numeros, DalvaFen.TypeQuarantaine.Quarantaine)
        {
        }

        #endregion

        protected internal override string _SqlQuery()
        {                
            // The list is passed through TraitementMasseMappage and turned into an IN list by
            // GenerationIN, and the integer value of the enum is written.
            return string.Format("UPDATE {1} SET Quarantaine = {0} WHERE {2} IN({3})", (int)_Quarantaine, _Table, _ChampInterne, DalvaFen.StringSQL.GenerationIN(TraitementMasseMappage(_ListNo)));
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
             string txtSql = "";

            try
            {

                _InitEnvironement(Operation);
                NoReturn ret = new NoReturn(this, _Table);
                using (IDbCommand cmd = _Operation._SqlConnection.CreateCommand())
                {
                    txtSql = _SqlQuery();
                    cmd.CommandText = txtSql;
                    // Zero affected rows is only logged, not treated as an error.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        _LogInfos(LoadResources.LoadPack.StringFormat("Aucun numéro trouver dans la liste de la table {0}", _Table, _Numero));
                    }
                }
                


                // Marked as replicator before the child instructions are written, each with the
                // same operation and NoReturns.
                TypeInstruction = TypeInstruction.Replicateur;

                if (Instructions.Count != 0)
                {
                    foreach (Instruction i in Instructions)
                    {
                        i._WriteSql(Operation, Version,NoReturns);
                    }
                }
                NoReturns.Add(ret);
            }
            catch (Exception e)
            {
                // Any failure is wrapped with the SQL text, which is still empty if the failure
                // came before the query was built.
                throw new UEG_Exception(e, 0, txtSql);
            }

        }
    }
}
