/*
 * Computes auto-filled column values for insert instructions during replication, either by running
 * an SQL query or by reusing a value already known for the same magic identifier. CalCul is the
 * entry point. It reads the target field from the instruction and looks for a stored value in the
 * shared DicMagic dictionary. If none is found, it calls the virtual CalculChampAuto, then writes
 * the result back into the instruction's fields. A value computed once is kept in _DonneeCalcul
 * and can be pushed to other AutoCalCul instances listed in Liens. AutoNumFacture builds a
 * per-year numbering query and caches running maxima per operation space.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    #region Cls AutoCalCul
    [Serializable]
    public abstract class AutoCalCul
    {
        // Protected:
        protected MagicNumber _IdAuto;
        protected string _ChampAutoCalcul = "";

        private string _SQLAutoCalcul = "";
        private string _SQLAutoCalculMainTable = "";

        /// <summary>
        /// Names of fields in the instruction whose values fill the {0}, {1}, … placeholders of the
        /// SQL template, in this order.
        /// </summary>
        protected string[] _SQLReference = new string[] { };
        private TLiens _Liens = new TLiens();

        /// <summary>
        /// Once non-empty, this value is reused by later CalCul calls instead of querying again.
        /// _IdAffect on a linked instance can also set it from outside.
        /// </summary>
        protected internal string _DonneeCalcul = "";

        // Interface Module:
        [NonSerialized, XmlIgnore]
        public readonly bool IsInt64 = false;

        #region interface Xml
        [XmlAttribute("ChAuto")]
        public string ChampAutoCalcul
        {
            get { return _ChampAutoCalcul; }
            set { _ChampAutoCalcul = value; }
        }
        public string[] SQLReference { get { return _SQLReference; } set { _SQLReference = value; } }
        [XmlAttribute("Id")]
        public UInt32 IdAuto { get { return _IdAuto.Magic; } set { _IdAuto = new MagicNumber(value); } }
        protected void SetSQLAutoCalcul(string SQLAutoCalcul, string SqlMainTable)
        {
            _SQLAutoCalcul = SQLAutoCalcul;
            _SQLAutoCalculMainTable = SqlMainTable;
        }
        #endregion
        public TLiens Liens { get { return _Liens; } }
        public AutoCalCul()
        {
            // _IdAuto has no initializer, so a fresh magic number is always created here; XML
            // deserialization can then replace it through IdAuto.
            if (_IdAuto == null)
                _IdAuto = MagicNumber.CreateMagic();
        }
        public AutoCalCul(string ChampAutoCalcul, int SQLAutoCalcul, params string[] SQLReference)
            : this()
        {
            _ChampAutoCalcul = ChampAutoCalcul;
            _SQLReference = SQLReference;
        }
        protected AutoCalCul(bool IsInt64)
            : this()
        {
            this.IsInt64 = IsInt64;
        }
        protected internal virtual void CalCul(InstructionInsert InstructionInsert, NoReturns NoReturns, Dictionary<UInt32, NoReturns.IDRetour> DicMagic)
        {
            // A missing field, or a field that only holds a reference, means the value must be
            // produced; a concrete value is only recorded.
            Field FieldChampAutoCalcul = InstructionInsert.Fields.ReturnObject(_ChampAutoCalcul);
            if ((FieldChampAutoCalcul == null) || (FieldChampAutoCalcul.IsRef()))
            {
                UInt32 MagicID = 0;
                if ((FieldChampAutoCalcul != null) && (FieldChampAutoCalcul as MagicField) != null)
                {
                    MagicID = (FieldChampAutoCalcul as MagicField).MagicID;
                    // Another insert already resolved this magic identifier, so its value is
                    // copied and no query runs.
                    if (DicMagic.ContainsKey(MagicID))
                    {
                        _DonneeCalcul = DicMagic[MagicID].Valeur;
                        InstructionInsert.Fields.Add(new Field(FieldChampAutoCalcul.Champ, DicMagic[MagicID].Valeur));
                        return;
                    }
                }
                if (_DonneeCalcul == "")
                {
                    _DonneeCalcul = CalculChampAuto(InstructionInsert);
                    if (Liens.Count > 0)
                    {
                        // Hands the value just computed to the instances whose ids are in Liens,
                        // so they reuse it instead of computing their own.
                        _IdAffect(InstructionInsert, _DonneeCalcul);
                    }
                }
                InstructionInsert.Fields.Add(new Field(_ChampAutoCalcul, _DonneeCalcul));
                if ((FieldChampAutoCalcul != null) && ((FieldChampAutoCalcul as MagicField) != null))
                {
                    // Only reached when DicMagic had no entry for MagicID, so Add does not meet a
                    // duplicate key here.
                    DicMagic.Add(MagicID, new NoReturns.IDRetour(MagicID, _DonneeCalcul, this.IsInt64));
                }
            }
            else if (FieldChampAutoCalcul != null)
            {
                // For a concrete magic field, an entry already in DicMagic wins over the field's
                // own value. The field's value is stored only when the identifier is new.
                if ((FieldChampAutoCalcul as MagicField) != null) //Priorité aux constantes Magiques
                {
                    UInt32 MagicID = (FieldChampAutoCalcul as MagicField).MagicID;
                    if (!DicMagic.ContainsKey(MagicID))
                    {
                        DicMagic.Add(MagicID, new NoReturns.IDRetour(MagicID, FieldChampAutoCalcul.Value, this.IsInt64));
                    }
                    _DonneeCalcul = DicMagic[MagicID].Valeur;
                }
            }
        }
        protected virtual string CalculChampAuto(InstructionInsert InstructionInsert)
        {
            string SQLResultCommand = "";
            System.Data.IDbCommand SelectCommand = null;
            try
            {
                SelectCommand = InstructionInsert._Operation._SqlConnection.CreateCommand();
                // PostgreSQL keeps this exclusive lock until the enclosing transaction ends.
                // Concurrent writers computing the next value from the same table therefore wait
                // for each other.
                SelectCommand.CommandText = string.Format("LOCK TABLE {0} IN EXCLUSIVE MODE", _SQLAutoCalculMainTable);
                SelectCommand.ExecuteNonQuery();
                SelectCommand.Dispose();

                SelectCommand = InstructionInsert._Operation._SqlConnection.CreateCommand();
                if (_SQLReference.Length > 0)
                {
                    string[] Args = new string[_SQLReference.Length];
                    for (int i = 0; i < _SQLReference.Length; i++)
                    {
                        // Single quotes are doubled so the value fits inside a quoted SQL literal
                        // in the template. A null value becomes an empty placeholder.
                        Args[i] = InstructionInsert.Fields.ReturnObject(_SQLReference[i]).Value?.Replace("'", "''");
                    }
                    SQLResultCommand = String.Format(_SQLAutoCalcul, Args);
                }
                else
                {
                    SQLResultCommand = _SQLAutoCalcul;
                }
                SelectCommand.CommandText = SQLResultCommand;
                return Convert.ToString(SelectCommand.ExecuteScalar());
            }
            catch (Exception Ex)
            {
                // Wraps any failure and carries the SQL text that was built, which is empty if the
                // lock step failed.
                throw new UEG_Exception(Ex, 0, new object[] { SQLResultCommand });
            }
            finally
            {
                SelectCommand?.Dispose();
            }
        }
        private void _IdAffect(Instruction Instruction, string Donnee)
        {
            // The id map is built only once per operation space, by the first instance that needs
            // it, and later calls reuse it.
            if (Instruction._Operation._EspaceOperation._DicAutoID == null)
            {
                Instruction._Operation._EspaceOperation._DicAutoID = new Dictionary<UInt32, AutoCalCul>();
                _IdRef(Instruction._Operation._EspaceOperation._DicAutoID, Instruction._DernierList());
            }
            foreach (UInt32 item in Liens)
            {
                try
                {
                    // Ids not present in the map throw here and are skipped by the empty catch.
                    Instruction._Operation._EspaceOperation._DicAutoID[item]._DonneeCalcul = Donnee;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Walks the instruction tree depth-first and registers every AutoCalCul of every insert by
        /// magic number. The first instance seen for a number is kept.
        /// </summary>
        private void _IdRef(Dictionary<UInt32, AutoCalCul> DicAutoID, Instructions Instructions)
        {
            InstructionInsert II;
            foreach (Instruction item in Instructions)
            {
                if (item as InstructionInsert != null)
                {
                    II = item as InstructionInsert;
                    foreach (AutoCalCul item2 in II.AutoCalCuls)
                    {
                        if (!DicAutoID.ContainsKey(item2._IdAuto.Magic))
                        {
                            DicAutoID.Add(item2._IdAuto.Magic, item2);
                        }
                    }
                }
                this._IdRef(DicAutoID, item.Instructions);
            }
        }
    }
    #endregion
    #region Cls AutoNumFacture
    [Serializable]
    public class AutoNumFacture : AutoCalCul
    {
        /// <summary>
        /// Uses the protected constructor so the numbers produced here are flagged as 64-bit in
        /// IDRetour entries.
        /// </summary>
        public AutoNumFacture() : base(true) { }
        public AutoNumFacture(string ChampAutoCalcul, string No_Ref, string ChampDate)
            : this()
        {
            _ChampAutoCalcul = ChampAutoCalcul;
            this._No_Ref = No_Ref;
            this._ChampDate = ChampDate;
        }

        protected string _ChampDate = "";
        protected string _No_Ref = "";

        #region interface Xml
        public string ChampDate { get { return _ChampDate; } set { _ChampDate = value; } }
        [XmlAttribute("Ref")]
        public string No_Ref { get { return _No_Ref; } set { _No_Ref = value; } }
        #endregion

        protected internal override void CalCul(InstructionInsert InstructionInsert, NoReturns NoReturns, Dictionary<UInt32, NoReturns.IDRetour> DicMagic)
        {
            // Generated values keep this node's NUR in the low 14 bits, and the counter steps by
            // 16384. The quoted {0} and {1} stay literal here and are filled later with the
            // reference and date values. Example: with NUR 3 and existing values 16387 and 32771,
            // the query returns 32768+16387 = 49155; with no matching rows it returns 16387.
            base.SetSQLAutoCalcul(String.Format("SELECT CASE WHEN max({2} & ~{0}) + {3} is null THEN {1} ELSE max({2} & ~{0})+ {1} END FROM {4} WHERE ({2} & {0} = {3}) AND {5} = {6} AND date_part('years', {7}) = date_part('years', timestamp {8})"
                        , 16383L
                        , 16384L + InstructionInsert.NUR
                        , _ChampAutoCalcul
                        , InstructionInsert.NUR
                        , InstructionInsert.Table
                        , _No_Ref
                        , "'{0}'"
                        , _ChampDate
                        , "'{1}'"
                    )
                    , InstructionInsert.Table);

            // Placeholder {0} gets the reference field's value and {1} the date field's value.
            _SQLReference = new string[] { _No_Ref, _ChampDate };
            base.CalCul(InstructionInsert, NoReturns, DicMagic);
        }

        protected override string CalculChampAuto(InstructionInsert InstructionInsert)
        {
            // One counter per table, NUR, reference value, licence and year of the date field,
            // kept for the lifetime of the operation space.
            string KeyMax = String.Format(
                "{0}-{1}-{2}-{3}-{4}"
                , InstructionInsert.Table
                , InstructionInsert.NUR
                , InstructionInsert.Fields.ReturnObject(_No_Ref).Value
                , InstructionInsert._Operation._Environment.Daemon.Licence.LicenceID
                , DalvaFen.StringSQL.FromSQLDateTime(InstructionInsert.Fields.ReturnObject(_ChampDate).Value).Year
            );
            if (!InstructionInsert._Operation._EspaceOperation._MaxCode.ContainsKey(KeyMax))
            {
                // The first number for a key comes from the database and seeds the cache.
                string DefaultCode = base.CalculChampAuto(InstructionInsert);
                InstructionInsert._Operation._EspaceOperation._MaxCode.Add(KeyMax, Convert.ToInt64(DefaultCode));
                return DefaultCode;
            }
            else
            {
                // Later numbers for the same key never touch the database. Adding 16384 bumps the
                // counter and keeps the NUR bits. Example: cached 49155 gives 65539.
                long Result = InstructionInsert._Operation._EspaceOperation._MaxCode[KeyMax] + 16384L;
                InstructionInsert._Operation._EspaceOperation._MaxCode[KeyMax] = Result;
                return Result.ToString();
            }
        }
    }
    #endregion
}
