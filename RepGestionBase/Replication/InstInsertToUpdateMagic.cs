/*
 * Writes one record to SQL, either as an insert or as an update of a record that already matches
 * its unique fields. In replicator mode, the incoming internal number is kept when no match
 * exists. When a match exists, the matched number replaces the incoming one and a mapping from the
 * old number is recorded. In other modes, magic fields left empty are resolved through the
 * dictionary held by the operation's space and keyed by magic ID, so instructions sharing that
 * operation reuse one generated number. The internal number is computed for an insert or taken
 * from the match for an update. After either path the instruction is marked as replicator and its
 * NoReturn is queued.
 */
using System;
using System.Collections.Generic;
using IOLicence;
using logger;
using DalvaFen;
using RepGestionSQL;
using Filters;

namespace RepGestionBase.Replication
{
    public class InstInsertToUpdateMagic : InstructionInsert
    {
        /// <summary>
        /// Optional key column names used to find an existing record. When null, the parameterless
        /// _ReturnChampUnique lookup is used instead. The keyed constructors store them in lower
        /// case.
        /// </summary>
        public string[] LocalKeys = null;
        #region Constructeur
        public InstInsertToUpdateMagic() { }
        public InstInsertToUpdateMagic(string table, Field[] fields)
            : base(table, fields)
        { }
        public InstInsertToUpdateMagic(string table, Fields fields)
            : base(table, fields)
        { }
        /// <summary>
        /// Lowercases each key in place, so the array passed by the caller is changed as well; a
        /// null array throws on the Length read.
        /// </summary>
        public InstInsertToUpdateMagic(string table, string[] Keys, Field[] fields)
            : base(table, fields)
        {
            LocalKeys = Keys;
            for (int i = 0; i < LocalKeys.Length; i++)
                LocalKeys[i] = LocalKeys[i].ToLower();
        }
        /// <summary>
        /// Same key handling as the Field[] overload, for a Fields collection.
        /// </summary>
        public InstInsertToUpdateMagic(string table, string[] Keys, Fields fields)
            : base(table, fields)
        {
            LocalKeys = Keys;
            for (int i = 0; i < LocalKeys.Length; i++)
                LocalKeys[i] = LocalKeys[i].ToLower();
        }
        #endregion

        /// <summary>
        /// Builds an UPDATE that sets every current field to its SafeValue result, joined by
        /// commas: fields a and b give "a = x, b = y" once the trailing separator is trimmed. The
        /// record is targeted through the internal-number column. Numero has its single quotes
        /// doubled, and null becomes an empty string.
        /// </summary>
        public virtual string SqlQueryUpdate(string Numero)
        {
            String maj = "";
            foreach (Field field in _Fields)
            {
                maj += field.Champ + " = " + field.SafeValue(_Operation._Environment, _Operation._SqlConnection) + ", ";
            }
            maj = maj.TrimEnd(',', ' ');
            return String.Format(@"UPDATE {0} SET {1} WHERE {2} = '{3}'", _Table, maj, _ChampInterne, (Numero ?? "").Replace("'", "''"));
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn noreturn = new NoReturn(this, _Table);
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey();
                // No record matches the unique fields, so the incoming internal number is kept as
                // it is and the record is inserted.
                if (!_ExistChampUnique())
                {
                    // The number is parsed from the record's own internal field; a non-numeric
                    // value makes Convert.ToInt64 throw.
                    noreturn.No_Interne = Convert.ToInt64(_Fields.ValeurChamp(_ChampInterne));
                    _Fields.Add(new Field(ChampInterne(), noreturn.No_Interne.ToString()));
                    _ForceNoInterne(noreturn.No_Interne.ToString());
                    _Execute();
                }
                else
                {
                    // A match exists, so the update targets the matched record's number. An empty
                    // lookup result falls back to the record's own number, and no mapping is made.
                    // For example, a lookup of 42 with own number 17 records 17 mapped to 42 and
                    // updates record 42.
                    string maxnum = "";
                    if (LocalKeys == null)
                        maxnum = _ReturnChampUnique();
                    else
                        maxnum = _ReturnChampUnique(LocalKeys);
                    string current = _Fields.ValeurChamp(_ChampInterne);
                    if (maxnum == "")
                        maxnum = current;
                    
                    if (maxnum != current)
                        _GestionMappage(current, maxnum);
                    
                    noreturn.No_Interne = Convert.ToInt64(maxnum);
                    _Fields.Add(new Field(ChampInterne(), noreturn.No_Interne.ToString()));
                    _ForceNoInterne(noreturn.No_Interne.ToString());
                    // The UPDATE is built from _Fields after the internal-number field was added
                    // above, so that field is written too.
                    _Execute(SqlQueryUpdate(maxnum));
                }
            }
            else
            {
                // Non-replicator insert path: the AvantCreation hook runs first, then magic fields
                // are resolved before the insert.
                if (!_ExistChampUnique())
                {
                    AvantCreation();
                    List<Field> modifs = new List<Field>();
                    bool noInterneCalcule = false;
                    foreach (Field f in _Fields)
                    {
                        if (f is MagicField)
                        {
                            uint id = (f as MagicField).MagicID;
                            // An empty or %nil% magic field takes the value already stored for its
                            // ID. Otherwise, if it is the internal-number field, a new number from
                            // CalNoInterne is generated and stored under that ID for later
                            // instructions. Any other empty magic field throws, while %nil% is
                            // left unchanged.
                            if ((f.Value == "") || (f.Value == "%nil%"))
                            {
                                if (Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                {
                                    modifs.Add(new Field(f.Champ, Operation._EspaceOperation._DicMagic[id].Valeur));
                                }
                                else if (ChampInterne() == f.Champ)
                                {
                                    string total = CalNoInterne().ToString();
                                    modifs.Add(new Field(f.Champ, total));
                                    Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id, total, true));
                                    noInterneCalcule = true;
                                }
                                else if (f.Value != "%nil%")
                                    throw new UEG_Exception(16777373);
                            }
                            else
                            {
                                // A magic field that already holds a value counts as the internal
                                // number when it is that field. Its value is registered under its
                                // ID unless one is already stored, so the first value seen for an
                                // ID wins.
                                if (ChampInterne() == f.Champ)
                                {
                                    noInterneCalcule = true;
                                }

                                if (!Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                    Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id, f.Value, true));
                            }
                        }
                    }
                    // When no magic field supplied or produced the internal number, one is
                    // computed here without being stored in the dictionary.
                    if (!noInterneCalcule)
                    {
                        string total = CalNoInterne().ToString();
                        modifs.Add(new Field(ChampInterne(), total));
                    }
                    // Changes are collected and added only after the loop, so _Fields is not
                    // modified while it is being enumerated.
                    foreach (Field modif in modifs)
                    {
                        _Fields.Add(modif);
                    }

                    _Execute();
                }
                else
                {
                    // Update path for a record that already matches. Magic fields are resolved the
                    // same way as on the insert path, but the internal number is the matched
                    // number instead of a newly computed one.
                    string maxnum;
                    if (LocalKeys == null)
                        maxnum = _ReturnChampUnique();
                    else
                        maxnum = _ReturnChampUnique(LocalKeys);
                    List<Field> modifs = new List<Field>();
                    bool noInterneCalcule = false;
                    foreach (Field f in _Fields)
                    {
                        if (f is MagicField)
                        {
                            uint id = (f as MagicField).MagicID;
                            if ((f.Value == "") || (f.Value == "%nil%"))
                            {
                                if (Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                {
                                    modifs.Add(new Field(f.Champ, Operation._EspaceOperation._DicMagic[id].Valeur));
                                }
                                else if (ChampInterne() == f.Champ)
                                {
                                    modifs.Add(new Field(f.Champ, maxnum));
                                    Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id, maxnum, true));
                                    noInterneCalcule = true;
                                }
                                else if (f.Value != "%nil%")
                                    throw new UEG_Exception(16777373);
                            }
                            else
                            {
                                if (ChampInterne() == f.Champ)
                                {
                                    noInterneCalcule = true;
                                }

                                if (!Operation._EspaceOperation._DicMagic.ContainsKey(id))
                                    Operation._EspaceOperation._DicMagic.Add(id, new NoReturns.IDRetour(id, f.Value, true));
                            }
                        }
                    }
                    if (!noInterneCalcule)
                    {
                        modifs.Add(new Field(ChampInterne(), maxnum));
                    }
                    foreach (Field modif in modifs)
                    {
                        _Fields.Add(modif);
                    }
                    // No mapping is recorded on this path, unlike the replicator update.
                    _Execute(SqlQueryUpdate(maxnum));
                }
            }
            // Both paths end marked as replicator, so any later call to _WriteSql on this instance
            // takes the replicator branch.
            TypeInstruction = TypeInstruction.Replicateur;
            NoReturns.Add(noreturn);
        }

        /// <summary>
        /// Empty hook, called only before the non-replicator insert.
        /// </summary>
        protected virtual void AvantCreation() { }
    }
}
