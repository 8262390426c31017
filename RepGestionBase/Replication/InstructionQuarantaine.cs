/*
 * Quarantines a single row, identified by its internal number, instead of deleting it. _WriteSql
 * first maps the incoming number to the local one, then runs an UPDATE that sets quarantine to the
 * chosen type. If no row matches, it logs rather than fails. It then writes any child instructions
 * and finally records an acknowledgement in NoReturns.
 */
using System;
using System.Data;
using logger;
using LoadResources;
using DalvaFen;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    public class InstructionQuarantaine : InstructionDelete
    {
        [DefaultValue(TypeQuarantaine.Quarantaine)]
        [XmlAttribute("TQuarantaine")]
        public TypeQuarantaine Quarantaine
        {
            get { return _Quarantaine; }
            set { _Quarantaine = value; }
        }
        protected TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

        public InstructionQuarantaine() : base() { }
        public InstructionQuarantaine(string table, string Numero, TypeQuarantaine Quarantaine) : base(table, Numero)
        {
            _Quarantaine = Quarantaine;
        }

        protected internal override string _SqlQuery()
        {
            // Single quotes are doubled because the number is placed inside a quoted SQL literal.
            // A null number formats as an empty literal.
            string Numero = _Numero == null ? null : _Numero.Replace("'", "''");
            return string.Format("UPDATE {1} SET quarantaine = {0} WHERE {2} = '{3}'", (int)_Quarantaine, _Table, _ChampInterne, Numero);
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string Requete = "";
            try
            {
                _InitEnvironement(Operation);
                NoReturn NoReturn = new NoReturn(this, _Table);
                using (IDbCommand Commande = _Operation._SqlConnection.CreateCommand())
                {
                    // The number is translated before the query is built, because _SqlQuery reads
                    // _Numero directly.
                    _Numero = _ReturnRNoInterne(_ChampInterne, _Numero, Table);
                    Requete = _SqlQuery();
                    Commande.CommandText = Requete;
                    // Zero affected rows is only logged, so quarantining a missing row does not
                    // abort the operation.
                    if (Commande.ExecuteNonQuery() == 0)
                    {
                        _LogInfos(LoadPack.StringFormat("Numéro {1} n'existe pas dans la table {0}. La quarantaine est ignorée", new object[] { _Table, _Numero }));
                    }
                }
                // This is set before the child instructions run, so they are written after this
                // instruction has been marked as replicated.
                TypeInstruction = TypeInstruction.Replicateur;
                if (this.Instructions.Count != 0)
                {
                    foreach (Instruction i1 in this.Instructions)
                    {
                        i1._WriteSql(Operation, Version, NoReturns);
                    }
                }
                NoReturns.Add(NoReturn);
            }
            catch (Exception ex)
            {
                // Any failure, including one in a child instruction, is wrapped together with the
                // query text. That text is still empty if the error happened before the query was
                // built.
                throw new UEG_Exception(ex, 0, new object[] { Requete });
            }
        }
    }
}
