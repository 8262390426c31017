/*
 * Updates one row identified by its internal number, with behaviour chosen by TypeInstruction.
 * Outside Replicateur mode, magic fields are resolved or recorded in the operation's shared
 * _DicMagic, and a non-zero _NumeroMagic is swapped for its stored number. The number is copied
 * onto the NoReturn and the update executed. In Replicateur mode, the number is translated with
 * _ChangeNumeroKey and the row's existence checked. Unique-field conflicts are reconciled by
 * remapping to the number already in use, and on a TLR daemon a follow-up update may be queued.
 * Both paths end in Replicateur mode with the NoReturn added. The cascade members toggle MAJUpdate
 * and the mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IOLicence;
using logger;
using DalvaFen;
using RepGestionSQL;
using Filters;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class InsUpdateMagic : InstructionIU, IInstructionCascade
    {
        /// <summary>
        /// Serialized as XML attributes rather than elements.
        /// </summary>
        [XmlAttribute("Numero")]
        public string Numero
        {
            get { return _Numero; }
            set { _Numero = value; }
        }
        [XmlAttribute("Magic")]
        public uint NumeroMagic
        {
            get { return _NumeroMagic; }
            set { _NumeroMagic = value; }
        }

        protected string _Numero = "";
        /// <summary>
        /// Zero means no magic number, so _Numero is used as given.
        /// </summary>
        protected uint _NumeroMagic = 0;
        /// <summary>
        /// Gates the follow-up update on TLR daemons; StopCascade clears it.
        /// </summary>
        public bool MAJUpdate = true;

        #region Constructeurs
        public InsUpdateMagic() { }
        public InsUpdateMagic(string table, Field[] fields, string Numero)
            : base(table, fields)
        {
            _Numero = Numero;
        }
        public InsUpdateMagic(string table, Fields fields, string Numero)
            : base(table, fields)
        {
            _Numero = Numero;
        }
        public InsUpdateMagic(string table, Field[] fields, MagicNumber Numero)
            : base(table, fields)
        {
            _NumeroMagic = Numero.Magic;
        }
        public InsUpdateMagic(string table, Fields fields, MagicNumber Numero)
            : base(table, fields)
        {
            _NumeroMagic = Numero.Magic;
        }
        #endregion


        public override bool CompareTo(Instruction Instr)
        {
            return (TemplateObjet.AutoObject.StaticCompareTo(this, Instr) == 0);
        }

        protected internal override string _SqlQuery()
        {
            StringBuilder resQuery = new StringBuilder();
            resQuery.Append("UPDATE ");
            resQuery.Append(_Table);
            resQuery.Append(" SET ");
            UField uChamp;
            foreach (Field fieldChamp in _Fields)
            {
                uChamp = fieldChamp as UField;
                // A UField renders a relative assignment. Column "stock", Action "+" and value 5
                // give "stock = stock + 5".
                if (uChamp != null)
                {
                    resQuery.Append(uChamp.Champ);
                    resQuery.Append(" = ");
                    resQuery.Append(uChamp.Champ);
                    resQuery.Append(" ");
                    resQuery.Append(uChamp.Action);
                    resQuery.Append(" ");
                    resQuery.Append(uChamp.SafeValue(_Operation._Environment, _Operation._SqlConnection));
                    resQuery.Append(", ");
                }
                else
                {
                    resQuery.Append(fieldChamp.Champ);
                    resQuery.Append(" = ");
                    resQuery.Append(fieldChamp.SafeValue(_Operation._Environment, _Operation._SqlConnection));
                    resQuery.Append(", ");
                }
            }
            resQuery = resQuery.Remove(resQuery.Length - 2, 2);
            // Null is treated as empty and quotes are doubled, so O'1 becomes 'O''1'.
            resQuery.AppendFormat(" WHERE {0} = '{1}'", _ChampInterne, (_Numero ?? "").Replace("'", "''"));
            return resQuery.ToString();
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn noreturn = new NoReturn(this, _Table);
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                // The incoming number is added as an internal-column field so _ChangeNumeroKey can
                // translate it; the translated value is then read back.
                _Fields.Add(new Field(ChampInterne(), _Numero));
                _ChangeNumeroKey();
                _Numero = _Fields.ValeurChamp(ChampInterne());
                if (_Exist(_Numero))
                {
                    // When a unique field already matches a row, _ReturnChampUnique gives that
                    // row's number. If it differs from ours, the mapping is recorded, the number
                    // warped, and the update retargeted to the existing row.
                    if (!_ExistChampUnique(true))
                    {
                        _Execute();
                    }
                    else
                    {
                        string goodnum = _ReturnChampUnique();
                        string badnum = _Numero;
                        if (goodnum == badnum)
                            _Execute();
                        else
                        {
                            _GestionMappage(badnum, goodnum);
                            _WarpNoInterne(badnum, goodnum);
                            // Re-adding the internal column with goodnum makes the executed update
                            // carry the reconciled number.
                            _Fields.Add(new Field(_ChampInterne, goodnum));
                            _Numero = goodnum;
                            _Execute();
                        }
                    }
                    if (_Operation._Environment.Daemon.IsTLR && MAJUpdate)
                    {
                        Fields fields = new Fields();
                        foreach (Field field in _Fields)
                        {
                            // UField entries and the internal column are left out, and nothing is
                            // queued if no plain field remains.
                            if (field as UField != null)
                                continue;
                            if (field.Champ != _ChampInterne)
                                fields.Add(field);
                        }
                        if (fields.Count > 0)
                        {
                            InsUpdateMagic iu = new InsUpdateMagic(_Table, fields, _Numero);
                            iu.DNRAM = DNRAM;
                            AddUpdate(iu);
                        }
                    }
                }
                else
                {
                    // A missing row is only logged. The instruction still becomes Replicateur and
                    // adds its NoReturn.
                    LogWarning(new UEG_Exception(33554547, _Fields.ValeurChamp(_ChampInterne), _Table));
                }
            }
            else
            {
                List<Field> modifs = new List<Field>();
                foreach (Field f in _Fields)
                {
                    if (f is MagicField)
                    {
                        uint id = (f as MagicField).MagicID;
                        // Unlike InsUpdateConditionMagic, an empty or "%nil%" value with no stored
                        // number always throws here.
                        if ((f.Value == "") || (f.Value == "%nil%"))
                        {
                            if (Operation._EspaceOperation._DicMagic.ContainsKey(id))
                            {
                                modifs.Add(new Field(f.Champ, Operation._EspaceOperation._DicMagic[id].Valeur));
                            }
                            else
                                throw new UEG_Exception(16777373);
                        }
                        else
                        {
                            if (!Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id,f.Value,true));
                        }
                    }
                }
                foreach (Field modif in modifs)
                {
                    _Fields.Add(modif);
                }
                // A non-zero magic number must already have been stored by an earlier instruction
                // in the operation, or the update fails.
                if (_NumeroMagic != 0)
                    if (Operation._EspaceOperation._DicMagic.ContainsKey(_NumeroMagic))
                    {
                        _Numero = Operation._EspaceOperation._DicMagic[_NumeroMagic].Valeur;
                    }
                    else
                        throw new UEG_Exception(16777373);
                // Convert.ToInt64 throws FormatException if _Numero is not numeric, for example
                // when it is empty.
                noreturn.No_Interne = Convert.ToInt64(_Numero);
                _Execute();

            }
            TypeInstruction = TypeInstruction.Replicateur;

            NoReturns.Add(noreturn);
        }

        #region IInstructionCascade Membres

        /// <summary>
        /// Disables the TLR follow-up update for this instruction.
        /// </summary>
        public void StopCascade()
        {
            MAJUpdate = false;
        }

        public bool DoCascade()
        {
            return MAJUpdate;
        }

        /// <summary>
        /// Forces the Replicateur path on the next _WriteSql.
        /// </summary>
        public void SetReplicateurInstruction()
        {
            TypeInstruction = TypeInstruction.Replicateur;
        }

        public Instruction GetInstruction()
        {
            return this;
        }

        #endregion
    }
}
