/*
 * Deletes rows from a table with a condition written as a format string, whose placeholders are
 * filled at write time with key values mapped through _ReturnRNoInterne. After its own delete it
 * writes each nested instruction with the same arguments, then adds its NoReturn.
 */
using System;
using TemplateObjet;


namespace RepGestionBase.Replication
{
    [Serializable]
    public class InstructionDeleteWithCondition : InstructionDelete
    {
        /// <summary>
        /// Placeholders {0}, {1}… take the mapped values of INumbers in order, e.g. no_article =
        /// '{0}' with one field.
        /// </summary>
        public string Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }
        public Field[] INumbers
        {
            get { return _INumbers; }
            set { _INumbers = value; }
        }

        protected string _Condition = "";
        protected Field[] _INumbers = new Field[0];
        [NonSerialized, System.Xml.Serialization.XmlIgnore]
        protected string[] _IMappedNo = new string[0];

        public InstructionDeleteWithCondition() { }
        public InstructionDeleteWithCondition(string table, string condition)
            : base(table, "")
        {
            _Condition = condition;
        }
        public InstructionDeleteWithCondition(string table, string condition, Field[] no_internes)
            : base(table, "")
        {
            _Condition = condition;
            _INumbers = no_internes;
        }
        public InstructionDeleteWithCondition(bool ErrSiPasDeTupleTrouve) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstructionDeleteWithCondition(string table, string condition, bool ErrSiPasDeTupleTrouve) : this(table, condition) { Erreur = ErrSiPasDeTupleTrouve; }
        public InstructionDeleteWithCondition(string table, string condition, Field[] no_internes, bool ErrSiPasDeTupleTrouve) : this(table, condition, no_internes) { Erreur = ErrSiPasDeTupleTrouve; }

        /// <summary>
        /// Equal when AutoObject.StaticCompareTo returns 0.
        /// </summary>
        public override bool CompareTo(Instruction Instr)
        {
            return AutoObject.StaticCompareTo(this, Instr) == 0;
        }

        override protected internal string _SqlQuery()
        {
            // A placeholder index beyond the mapped values makes string.Format throw a
            // FormatException; unused values are ignored.
            string _sqlQuery = string.Format("DELETE FROM {0} WHERE {1}", _Table, string.Format(_Condition, _IMappedNo));
            return _sqlQuery;
        }
        override protected internal void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _ErreurSiPasDeModif = false;
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, _Table);
            int i = 0;
            _IMappedNo = new string[_INumbers.Length];
            foreach (Field Champ in _INumbers)
            {
                // Drops the first three characters of the field name, e.g. rn_no_article gives
                // no_article; a shorter name throws.
                string ChampSansRN = Champ.Champ.Substring(3);

                _IMappedNo[i] = _ReturnRNoInterne(Champ.Champ, Champ.Value, ChampSansRN);
                // The mapped value replaces the field's value, so INumbers holds mapped numbers
                // afterwards.
                Champ.Value = _IMappedNo[i];
                i++;
            }

            _Execute();
            TypeInstruction = DalvaFen.TypeInstruction.Delete;
            if (Instructions.Count > 0)
            {
                foreach (Instruction Instru in Instructions)
                {
                    Instru._WriteSql(Operation, Version, NoReturns);
                }
            }

            NoReturns.Add(NoReturn);
        }
    }
}
