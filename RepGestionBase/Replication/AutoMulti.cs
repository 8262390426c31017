/*
 * Generates values whose low 14 bits hold the insert's NUR and whose upper bits advance by 16384,
 * counted over the whole table rather than per reference. The first value for a table, NUR and
 * licence comes from the SQL built in CalCul. Later ones come from a static dictionary shared
 * across instances and operations, guarded by a lock, until ClearBuffer empties it.
 */
using System;
using System.Xml.Serialization;
using RepGestionSQL;
using System.Collections.Generic;
using DalvaFen;
using NetworkLayer.Comm;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class AutoMulti : AutoCalCul
    {   public AutoMulti() 
            :base(true)
        {   }
        public AutoMulti(string ChampAutoCalcul)
            :this()
        {   _ChampAutoCalcul = ChampAutoCalcul;
        }

        /// <summary>
        /// Example with NUR 3: no rows gives 16387, while a stored max of 49155 masks to 49152 and
        /// yields 49152 + 16387 = 65539.
        /// </summary>
        protected internal override void CalCul(InstructionInsert InstructionInsert, NoReturns NoReturns, Dictionary<uint, NoReturns.IDRetour> DicMagic)
        {   SetSQLAutoCalcul(string.Format("SELECT CASE WHEN max({2} & ~{0}) + {3} is null THEN {1} ELSE max({2} & ~{0})+ {1} END " +
                                          "FROM {4} " +
                                          "WHERE ({2} & {0} = {3})", 16383L, 16384L + InstructionInsert.NUR, _ChampAutoCalcul, InstructionInsert.NUR, InstructionInsert.Table), InstructionInsert.Table);
            base.CalCul(InstructionInsert, NoReturns, DicMagic);
        }

        private static readonly object ObjSync = new object();
        private static Dictionary<string, long> _MaxMulti = new Dictionary<string, long>();

        protected override string CalculChampAuto(InstructionInsert InstructionInsert)
        {   lock (ObjSync)
            {   // on recupère RefAuto dans la base des données
                string Cle = string.Format("{0}-{1}-{2}", InstructionInsert.Table, InstructionInsert.NUR, InstructionInsert._Operation._Environment.Daemon.Licence.LicenceID);

                if (!_MaxMulti.ContainsKey(Cle))
                {   string Max = base.CalculChampAuto(InstructionInsert);

                    _MaxMulti.Add(Cle, Convert.ToInt64(Max));
                    return Max;
                }
                else
                {   long NewValue = _MaxMulti[Cle] + 16384;

                    _MaxMulti[Cle] = NewValue;
                    return NewValue.ToString();
                }
            }
        }

        public static void ClearBuffer()
        {   lock (ObjSync)
                _MaxMulti.Clear();
        }
    }
}
