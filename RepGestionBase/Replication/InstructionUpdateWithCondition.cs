/*
 * Updates the rows chosen by a condition string whose placeholders are filled with internal
 * numbers translated to local values. When no condition is given, _WriteSql supplies a default one
 * on the internal-number field. It then maps every INumbers field, keeps the mapped values in
 * _IMappedNo for _SqlQuery, and executes. For replicated instructions it may queue a follow-up
 * update. Child instructions run next, and the acknowledgement is added last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using logger;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class InstructionUpdateWithCondition:InstructionUpdate
    {
        public string Condition { get { return _Condition; } set { _Condition = value; } }
        public Field[] INumbers { get { return _INumbers; } set { _INumbers = value; } }

        protected string _Condition = "";
        protected Field[] _INumbers = new Field[] { };
        /// <summary>
        /// Filled again by _WriteSql on every run, which is why it is not serialized. _SqlQuery
        /// uses it as the format arguments for the condition.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        protected string[] _IMappedNo = new string[] { };

        public InstructionUpdateWithCondition() : base() { }
        public InstructionUpdateWithCondition(string table, Field[] modifs) : base(table, modifs,"") { }
        public InstructionUpdateWithCondition(string table, Field[] modifs, string condition) : base(table, modifs,"") { _Condition = condition; }
        public InstructionUpdateWithCondition(string table, Field[] modifs, string condition, params Field[] No_Internes) : base(table, modifs,"") 
        { 
            _Condition = condition;
            _INumbers = No_Internes;
        }

        public InstructionUpdateWithCondition(bool ErrSiPasDeTupleTrouve) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstructionUpdateWithCondition(string table, Field[] modifs, bool ErrSiPasDeTupleTrouve) : this(table, modifs) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstructionUpdateWithCondition(string table, Field[] modifs, string condition, bool ErrSiPasDeTupleTrouve) : this(table, modifs, condition) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstructionUpdateWithCondition(string table, Field[] modifs, string condition, Field[] No_Internes, bool ErrSiPasDeTupleTrouve) : this(table, modifs, condition, No_Internes) { Erreur = ErrSiPasDeTupleTrouve; }

        public override bool CompareTo(Instruction Instr)
        {
            return AutoObject.StaticCompareTo(this, Instr)==0;
        }

        /// <summary>
        /// Produces "UPDATE t SET a = v1, b = v2 WHERE cond", trimming the trailing ", " after the
        /// loop. At least one field is expected; with none, the trim cuts into " SET ". Values come
        /// from Field.SafeValue, and the condition arguments have their single quotes doubled.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            StringBuilder sSql = new StringBuilder();
            sSql.Append("UPDATE ");
            sSql.Append(_Table);
            sSql.Append(" SET ");

            foreach (Field f in _Fields)
            {
                sSql.Append(f.Champ);
                sSql.Append(" = ");
                sSql.Append(f.SafeValue(_Operation._Environment,_Operation._SqlConnection,false));
                sSql.Append(", ");
            }
            sSql = sSql.Remove(sSql.Length - 2, 2);
            sSql.AppendFormat(" WHERE ");
            sSql.AppendFormat(_Condition, Array.ConvertAll(_IMappedNo, s => s == null ? null : s.Replace("'", "''")));

            return sSql.ToString();
        }

        /// <summary>
        /// Effectue lécriture de la chaine de caractère qui représente l'opération
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            // With no condition, the row is found by its internal-number field: "champ = '{0}'",
            // with that field's value from _Fields as the single argument.
            if (_Condition == "")
            {
                _Condition = ChampInterne() + " = " +"'{0}'";
                _INumbers = new Field[] { new Field(ChampInterne(),_Fields.ValeurChamp(ChampInterne())) };
            }
            NoReturn NoReturn = new NoReturn(this, _Table);
            _ChangeNumeroKey();
            int i = 0;
            _IMappedNo = new string[_INumbers.Length];
            foreach (Field f in _INumbers)
            {
                // The mapping table is the field name without its first three characters; for
                // example, "no_client" gives "client". A name shorter than three characters
                // throws.
                string c = f.Champ.Substring(3);
                _IMappedNo[i] = _ReturnRNoInterne(f.Champ, f.Value, c);
                // The mapped value is written back so that the field, and any follow-up
                // instruction built from _INumbers, carries the local value.
                f.Value = _IMappedNo[i];
                i++;
            }
            // This must run after the mapping loop, because _SqlQuery formats the condition from
            // _IMappedNo.
            _Execute();
            // This is tested before TypeInstruction is overwritten below, so the branch sees the
            // type the instruction had on entry.
            if (TypeInstruction == DalvaFen.TypeInstruction.Replicateur)
            {
                if (_Operation._Environment.Daemon.IsTLR && MAJUpdate)
                {
                    // Copies only the plain fields other than the internal-number field, leaving
                    // out UField entries. If no field remains, no follow-up update is queued.
                    Fields nFields = new Fields();
                    foreach (Field f in _Fields)
                    {
                        if (f as UField != null)
                        { /*rien à faire, ce champ est dans values */}
                        else if (f.Champ != _ChampInterne)
                            nFields.Add(f);
                    }
                    if (nFields.Count > 0)
                    {
                        InstructionUpdateWithCondition tempInstr = new InstructionUpdateWithCondition(_Table, nFields.ToArray(), _Condition, _INumbers, Erreur);
                        tempInstr.DNRAM = DNRAM;
                        AddUpdate(tempInstr);
                    }
                }
            }
            // The instruction is marked as replicated before its child instructions are written.
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
            if (this.Instructions.Count != 0)
            {
                foreach (Instruction i1 in this.Instructions)
                {
                    i1._WriteSql(Operation, Version, NoReturns);
                }
            }
            NoReturns.Add(NoReturn);

        }
    }
}
