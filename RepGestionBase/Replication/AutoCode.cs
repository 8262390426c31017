/*
 * Generates per-reference numbers whose low 14 bits carry the insert's NUR and whose upper bits
 * count up in steps of 16384. CalCul builds the SQL that finds the next free value among rows
 * sharing the same reference field, and the optional second reference, then hands off to the base
 * class. CalculChampAuto runs that query once per key and afterwards increments a value cached in
 * the operation space.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class AutoCode : AutoCalCul
    {   public AutoCode() 
            :base(true)
        {   }
        public AutoCode(string ChampAutoCalcul, string No_Ref, string No_Ref2 = "")
            :this()
        {   _ChampAutoCalcul = ChampAutoCalcul;
            _No_Ref = No_Ref;
            _No_Ref2 = No_Ref2;
        }

        [XmlAttribute("Ref")]
        public string No_Ref
        {   get { return _No_Ref; }
            set { _No_Ref = value; }
        }

        [XmlAttribute("Ref2")]
        public string No_Ref2
        {   get { return _No_Ref2; }
            set { _No_Ref2 = value; }
        }

        protected string _No_Ref2 = "";
        protected string _No_Ref = "";

        /// <summary>
        /// Trace with NUR 5: no matching rows gives 16384 + 5 = 16389, while a stored max of 32773
        /// masks to 32768 and yields 32768 + 16389 = 49157. The {0} and {1} markers stay in the
        /// query text, paired with the field names listed in _SQLReference.
        /// </summary>
        protected internal override void CalCul(InstructionInsert InstructionInsert, NoReturns NoReturns, Dictionary<uint, NoReturns.IDRetour> DicMagic)
        {   SetSQLAutoCalcul(string.Format("SELECT CASE WHEN max({2} & ~{0}) + {3} is null THEN {1} ELSE max({2} & ~{0})+ {1} END " +
                                      "FROM {4} WHERE ({2} & {0} = {3}) AND {5} = {6}{7}"
                            , 16383L, 16384L + InstructionInsert.NUR
                            , _ChampAutoCalcul, InstructionInsert.NUR, InstructionInsert.Table
                            , _No_Ref, "'{0}'", _No_Ref2 == "" ? "" : string.Format(" AND {0} = {1}", _No_Ref2, "{1}")), InstructionInsert.Table);
            if (_No_Ref2 != "")
                this._SQLReference = new string[] { _No_Ref, _No_Ref2 };
            else
                this._SQLReference = new string[] { _No_Ref };
            base.CalCul(InstructionInsert, NoReturns, DicMagic);
        }

        protected override string CalculChampAuto(InstructionInsert InstructionInsert)
        {   // on recupère RefAuto dans la base des données
            // The key includes both reference values and the licence, so each reference gets its
            // own counter within one operation space.
            string Cle = string.Format("{0}-{1}-{2}-{3}-{4}", InstructionInsert.Table, InstructionInsert.NUR
                            , InstructionInsert.Fields.ReturnObject(_No_Ref).Value, InstructionInsert._Operation._Environment.Daemon.Licence.LicenceID
                            , _No_Ref2 == "" ? "" : InstructionInsert.Fields.ReturnObject(_No_Ref2).Value);

            if (!InstructionInsert._Operation._EspaceOperation._MaxCode.ContainsKey(Cle))
            {   string Max = base.CalculChampAuto(InstructionInsert);

                // Convert.ToInt64 throws if the query result is not numeric.
                InstructionInsert._Operation._EspaceOperation._MaxCode.Add(Cle, Convert.ToInt64(Max));
                return Max;
            }
            else
            {   long NewValue = InstructionInsert._Operation._EspaceOperation._MaxCode[Cle] + 16384;

                InstructionInsert._Operation._EspaceOperation._MaxCode[Cle] = NewValue;
                return NewValue.ToString();
            }
        }
    }
}
