/*
 * Builds and runs an UPDATE whose WHERE clause is a caller-supplied format string, filled in with
 * remapped internal numbers. _WriteSql first resolves magic fields against the operation's shared
 * _DicMagic. If no condition was given, it builds one on the internal column. It then maps each
 * entry of _INumbers through _ReturnRNoInterne into _IMappedNo, which _SqlQuery substitutes into
 * the condition. After _Execute, on a TLR daemon with MAJUpdate set, a copy without UField entries
 * or the internal column is queued through AddUpdate. The instruction then switches to Replicateur
 * and adds its NoReturn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using logger;
using DalvaFen;
using RepGestionSQL;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class InsUpdateConditionMagic: InstructionUpdate
    {
		#region Attribut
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
        /// <summary>
        /// Excluded from both binary and XML serialization, so it is empty after deserialization
        /// until _WriteSql rebuilds it from _INumbers.
        /// </summary>
        [NonSerialized,XmlIgnore]
        protected string[] _IMappedNo = new string[0];
		#endregion

        #region Constructeurs
        public InsUpdateConditionMagic() { }
        public InsUpdateConditionMagic(string table, Field[] modifs)
            : base(table, modifs, "")
        { }
        public InsUpdateConditionMagic(string table, Field[] modifs, string condition)
            : base(table, modifs, "")
        {
            _Condition = condition;
        }
        public InsUpdateConditionMagic(string table, Field[] modifs, string condition, Field[] No_Internes)
            : base(table, modifs, "")
        {
            _Condition = condition;
            _INumbers = No_Internes;
        }
        /// <summary>
        /// These overloads chain to the matching constructor and then only set Erreur from the
        /// flag.
        /// </summary>
        public InsUpdateConditionMagic(bool ErrSiPasDeTupleTrouve) { Erreur = ErrSiPasDeTupleTrouve; }
        public InsUpdateConditionMagic(string table, Field[] modifs, bool ErrSiPasDeTupleTrouve)
            : this(table, modifs) { Erreur = ErrSiPasDeTupleTrouve; }
        public InsUpdateConditionMagic(string table, Field[] modifs, string condition, bool ErrSiPasDeTupleTrouve)
            : this(table, modifs, condition) { Erreur = ErrSiPasDeTupleTrouve; }
        public InsUpdateConditionMagic(string table, Field[] modifs, string condition, Field[] No_Internes, bool ErrSiPasDeTupleTrouve)
            : this(table, modifs, condition, No_Internes) { Erreur = ErrSiPasDeTupleTrouve; }
        #endregion

        public override bool CompareTo(Instruction Instr)
        {
            // Two instructions are equal when StaticCompareTo returns 0.
            return TemplateObjet.AutoObject.StaticCompareTo(this, Instr) == 0; 
        }


        protected internal override string _SqlQuery()
        {
            StringBuilder resQuery = new StringBuilder();
            resQuery.Append("UPDATE ");
            resQuery.Append(_Table);
            resQuery.Append(" SET ");
            foreach (Field fieldChamp in _Fields)
            {
                resQuery.Append(fieldChamp.Champ);
                resQuery.Append(" = ");
                resQuery.Append(fieldChamp.SafeValue(_Operation._Environment, _Operation._SqlConnection));
                resQuery.Append(", ");
            }
            // Drops the trailing ", " left by the last assignment.
            resQuery = resQuery.Remove(resQuery.Length - 2, 2);
            resQuery.AppendFormat(" WHERE ");
            // _Condition is a composite format string and _IMappedNo supplies its arguments. For
            // example, condition "no_x = '{0}'" with mapped value "42" gives "WHERE no_x = '42'".
            // Literal braces in a condition must be doubled.
            resQuery.AppendFormat(_Condition, _IMappedNo);
            return resQuery.ToString();
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            if (TypeInstruction == TypeInstruction.Requete)
            {
                List<Field> modifs = new List<Field>();
                foreach (Field f in _Fields)
                {
                    if (f is MagicField)
                    {
                        uint id = (f as MagicField).MagicID;
                        // An empty or "%nil%" value is taken from a number stored earlier in the
                        // same operation. If none is stored, an empty value throws, but "%nil%" is
                        // silently left unchanged. A non-empty value is recorded only if the id is
                        // not already present, so the first value stored wins.
                        if ((f.Value == "") || (f.Value == "%nil%"))
                        {
                            if (Operation._EspaceOperation._DicMagic.ContainsKey(id))
                            {
                                modifs.Add(new Field(f.Champ, Operation._EspaceOperation._DicMagic[id].Valeur));
                            }
                            else if (f.Value != "%nil%")
                                throw new UEG_Exception(16777373);
                        }
                        else
                            if (!Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id, f.Value,true));
                    }
                }
                // Resolved fields are appended after the loop so _Fields is not changed while it
                // is being enumerated.
                foreach (Field modif in modifs)
                {
                    _Fields.Add(modif);
                }
            }
            if (_Condition == "")
            {
                // Default condition matches the internal column against its own value. If
                // ChampInterne() is "no_client" with value "7", the condition becomes "no_client =
                // '{0}'" and _INumbers holds that one field.
                _Condition = String.Format(@"{0} = {1}", ChampInterne(), "'{0}'");
                _INumbers = new Field[] { new Field(ChampInterne(), _Fields.ValeurChamp(ChampInterne())) };
            }
            NoReturn noreturn = new NoReturn(this, _Table);
            _ChangeNumeroKey();
            int i = 0;
            _IMappedNo = new string[_INumbers.Length];
            foreach (Field champ in _INumbers)
            {
                // The key is the column name without its first three characters, e.g. "no_article"
                // gives "article". A name shorter than three characters throws
                // ArgumentOutOfRangeException.
                string key = champ.Champ.Substring(3);
                _IMappedNo[i] = _ReturnRNoInterne(champ.Champ, champ.Value, key);
                // The mapped value is also written back into _INumbers, so the follow-up
                // instruction built below carries the mapped numbers.
                champ.Value = _IMappedNo[i];
                i++;
            }

            _Execute();
            // An instruction that arrived as Replicateur queues no follow-up.
            if (TypeInstruction != TypeInstruction.Replicateur)
            {
                if (_Operation._Environment.Daemon.IsTLR && MAJUpdate)
                {
                    Fields fields = new Fields();
                    foreach (Field field in _Fields)
                    {
                        if (field as UField != null)
                            continue;
                        if (field.Champ != _ChampInterne)
                            fields.Add(field);
                    }
                    if (fields.Count > 0)
                    {
                        InsUpdateConditionMagic iuc = new InsUpdateConditionMagic(_Table, fields.ToArray(), _Condition, _INumbers, Erreur);
                        iuc.DNRAM = DNRAM;
                        AddUpdate(iuc);
                    }
                }
            }
            // Switching to Replicateur makes a later _WriteSql on this object skip magic
            // resolution and the follow-up.
            TypeInstruction = TypeInstruction.Replicateur;
            NoReturns.Add(noreturn);
        }
    }
}
