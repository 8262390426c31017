/*
 * Marks rows as quarantined instead of deleting them. It reuses the table, condition and
 * internal-number fields of the delete-with-condition instruction. Only the generated SQL changes:
 * an UPDATE that writes the chosen quarantine type into the Quarantaine column. The
 * ErrSiPasDeTupleTrouve constructors set Erreur after the normal setup.
 */
using System;
using logger;
using LoadResources;
using RepGestionSQL;
using DalvaFen;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    public class InstQuanrantaineWithCondition : InstructionDeleteWithCondition
    {
        [DefaultValue(TypeQuarantaine.Quarantaine)]
        [XmlAttribute("TQuarantaine")]
        public TypeQuarantaine Quarantaine
        {
            get { return _Quarantaine; }
            set { _Quarantaine = value; }
        }
        protected TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

        public InstQuanrantaineWithCondition() : base() { }
        public InstQuanrantaineWithCondition(string table, string condition, TypeQuarantaine Quarantaine) : base(table, condition)
        {
            _Quarantaine = Quarantaine;
        }
        public InstQuanrantaineWithCondition(string table, string condition, TypeQuarantaine Quarantaine, Field[] no_internes) : base(table, condition, no_internes)
        {
            _Quarantaine = Quarantaine;
        }
        public InstQuanrantaineWithCondition(bool ErrSiPasDeTupleTrouve) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstQuanrantaineWithCondition(string table, string condition, TypeQuarantaine Quarantaine, bool ErrSiPasDeTupleTrouve)
            : this(table, condition, Quarantaine)
        {
            Erreur = ErrSiPasDeTupleTrouve;
        }
        public InstQuanrantaineWithCondition(string table, string condition, TypeQuarantaine Quarantaine, Field[] no_internes, bool ErrSiPasDeTupleTrouve)
            : this(table, condition, Quarantaine, no_internes)
        {
            Erreur = ErrSiPasDeTupleTrouve;
        }

        /// <summary>
        /// The placeholders are filled as follows: {0} is the quarantine enum as an integer, {1} is
        /// the table, and {2} is the condition. The condition's own placeholders are filled from
        /// _IMappedNo after single quotes are doubled. Example: the condition "no_x = '{0}'" with
        /// the mapped value O'B gives "no_x = 'O''B'".
        /// </summary>
        protected internal override string _SqlQuery()
        {
            return string.Format("UPDATE {1} SET Quarantaine = {0} WHERE {2}", (int)Quarantaine, _Table, string.Format(_Condition, Array.ConvertAll(_IMappedNo, s => s == null ? null : s.Replace("'", "''"))));
        }

    }
}
