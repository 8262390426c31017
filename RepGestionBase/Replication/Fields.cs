using System;
using System.Data;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Field whose string value is made unique within a table column by appending a counter suffix
    /// such as " (2)".
    /// </summary>
    [Serializable]
    public class AutoIncrementStringField : Field
    {
        public AutoIncrementStringField ()
        {
        }

        public AutoIncrementStringField (string champ, string value) : base (champ, value)
        {
        }

        /// <summary>
        /// Tries Value first, then "Value (2)", "Value (3)" and so on, counting matching rows for
        /// each candidate. The first candidate with no match is stored back into Value. For
        /// example, if "Dupont" and "dupont (2)" already exist, No=1 and No=2 both find a match and
        /// the result is "Dupont (3)". The loop has no upper bound and ends only when a free
        /// candidate is found.
        /// </summary>
        public void AssureUnicity (TemplateObjet.ProgressTraitment AssureTraitment, IDbConnection SqlConnection, string table)
        {
            int No = 1;

            while (true) {
                string Valeur;

                if (No > 1)
                    Valeur = Value + string.Format (" ({0})", No);
                else
                    Valeur = Value;
                // Reset on every candidate; if the reader yields no rows it stays 0 and the
                // candidate counts as free.
                int count = 0;
                // Single quotes are doubled so the candidate sits inside a SQL string literal, and
                // null becomes an empty string. LOWER on both sides makes the comparison
                // case-insensitive.
                RepGestionSQL.SQLDirectReader SqlReader = new RepGestionSQL.SQLDirectReader (SqlConnection, string.Format ("SELECT count({0}) FROM {1} WHERE LOWER({0}) = LOWER('{2}')", Champ, table, (Valeur ?? "").Replace ("'", "''")));

                // The callback stores the first column of the last row read into the captured
                // count, which is tested once Execute returns.
                SqlReader.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult) {
                    while (SqlDataResult.DataReader.Read ())
                        count = SqlDataResult.DataReader.GetInt32 (0);
                };

                SqlReader.Execute (AssureTraitment);

                if (count <= 0) {
                    Value = Valeur;
                    break;
                }
                  
                No++;
            }
        }
    }

    /// <summary>
    /// Field whose value is written as a quoted literal, with the tokens "%nil%" and "%now%" mapped
    /// to SQL null and now().
    /// </summary>
    [Serializable]
    public class NumField : Field
    {
        public NumField ()
        {
        }

        /// <summary>
        /// Unlike the other constructors, this one does not call the base constructor and
        /// lowercases the column name itself.
        /// </summary>
        public NumField (string champ, string Value)
        {
            Champ = champ.ToLower ();
            this.Value = Value;
        }
        public NumField (string champ, int Value) : base (champ, Value)
        {
        }

        public NumField (string champ, long Value) : base (champ, Value)
        {
        }
        public NumField (string champ, decimal Value) : base (champ, Value)
        {
        }
        public NumField (string champ, double Value) : base (champ, Value)
        {
        }
        public NumField (string champ, DateTime Value) : base (champ, Value)
        {
        }

        public NumField (string champ, bool Value) : base (champ, Value)
        {
        }
        /// <summary>
        /// Condition true yields a comparison fragment for a WHERE clause, and false yields a bare
        /// value for an INSERT. For example, "O'Brien" gives "= 'O''Brien'" or "'O''Brien'". Null
        /// or "%nil%" gives " is null" or "null", and "%now%" gives the now() call.
        /// </summary>
        public override string SafeValue (RepEnvironment Environment, IDbConnection SqlConnection, bool Condition)
        {
            if (Value == null || Value == "%nil%") {
                if (Condition)
                    return " is null";
                else
                    return "null";                
            }
            else if (Value == "%now%") {
                if (Condition)
                    return "= now()";
                else
                    return "now()";

            }
            else {
                if (Condition)
                    return string.Format ("= '{0}'", Value.Replace ("'", "''"));
                else
                    return string.Format ("'{0}'", Value.Replace ("'", "''"));              
                
            }
        }
    }
    /// <summary>
    /// Insert into a link table that is only performed when no row already matches the values of
    /// the table's foreign-key columns.
    /// </summary>
    public class InstInsertLienMagic : InstructionIU
    {
        public InstInsertLienMagic ()
        {
        }

        public InstInsertLienMagic (string table, Field[] fields) : base (table, fields)
        {
        }

        public InstInsertLienMagic (string table, Fields fields) : base (table, fields)
        {
        }
        /// <summary>
        /// Builds "INSERT INTO t (a, b) VALUES (...)" from every field in order, using each field's
        /// SafeValue with Condition false. With NumFields a="1" and b=null this gives "INSERT INTO
        /// t (a, b) VALUES ('1', null)".
        /// </summary>
        protected internal override string _SqlQuery ()
        {
            string Champs = "";

            foreach (Field F in _Fields) {
                Champs = Champs + F.Champ + ", ";               
            }

            // TrimEnd strips the trailing ", " left by the loop; with no fields both lists end up
            // empty.
            Champs = Champs.TrimEnd (new char[] { ',', ' ' });

            string Valeurs = "";

            foreach (Field F in _Fields) {
                Valeurs = Valeurs + F.SafeValue (_Operation._Environment, _Operation._SqlConnection, false) + ", ";               
            }

            Valeurs = Valeurs.TrimEnd (new char[] { ',', ' ' });
            return string.Format ("INSERT INTO {0} ({1}) VALUES ({2})", _Table, Champs, Valeurs);
        }

        /// <summary>
        /// Loads the control columns, resolves magic fields, counts existing rows matching the
        /// control columns, and inserts only when that count is zero. The instruction is then
        /// marked as Replicateur and its return entry is added either way.
        /// </summary>
        protected internal override void _WriteSql (Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement (Operation);
            NoReturn Retour = new NoReturn (this, Table);
            _ChangeNumeroKey ();
            string Requete = "";
            bool InsertionRequise = false;
            try {
                // Magic fields are resolved only while the instruction is still of type Requete.
                if (TypeInstruction == DalvaFen.TypeInstruction.Requete) {
                    System.Collections.Generic.List<Field> Chaps = new System.Collections.Generic.List<Field> ();

                    foreach (Field F in _Fields) {                        

                        // An empty or "%nil%" magic field takes the value already registered for
                        // its MagicID in the operation's shared _DicMagic. If nothing is
                        // registered, an empty field throws, while "%nil%" is left unchanged. A
                        // non-empty field registers its own value unless the ID is already taken,
                        // so the first registration wins.
                        if (F as MagicField != null) {
                            uint Magic = (F as MagicField).MagicID;
                            if (F.Value == "" || F.Value == "%nil%") {
                                if (Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                    // Resolved values are collected in Chaps and appended after
                                    // the loop instead of while _Fields is being enumerated. The
                                    // original magic field stays in _Fields.
                                    Chaps.Add (new Field (F.Champ, Operation._EspaceOperation._DicMagic [Magic].Valeur));
                                }
                                else if (F.Value != "%nil%")
                                    throw new logger.UEG_Exception (16777373);
                            }
                            else {
                                if (!Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                    Operation._EspaceOperation._DicMagic.Add (Magic, new NoReturns.IDRetour (Magic, F.Value, true));
                                }
                            }
                        }


                    }

                    foreach (Field F in Chaps) {
                        _Fields.Add (F);
                    }
                }

                // At least one control column is required; _InitEnvironement builds them from the
                // table's upward relations.
                if (_ChampControl.Count == 0)
                    throw new logger.UEG_Exception (16777348, _Table);

                string control = "";

                // Only the first element of each key, the column name, is used. Keys whose field
                // value is an empty string are skipped. For example, idA="5" and idB="" give " AND
                // idA = '5'".
                foreach (RepGestionBase.Replication.Cle cle in _ChampControl) {
                    string valeur = _Fields.ValeurChamp (cle [0]);
                    if (valeur != "")
                        control += string.Format (" AND {0} = '{1}'", cle [0], (valeur ?? "").Replace ("'", "''"));
                }

                // Substring(4) drops the leading " AND". If every control value was empty, control
                // is "" and Substring throws; the catch below wraps that error.
                control = control.Substring (4);

                //trouver tous les champs qui correspondent
                using (IDbCommand Sqlcmd = _Operation._SqlConnection.CreateCommand ()) {

                Requete = string.Format ("SELECT count(*) FROM {0} WHERE {1}", Table, control);
                Sqlcmd.CommandText = Requete;
                // Zero matching rows means the link does not exist yet and must be inserted.
                if (Convert.ToInt64 (Sqlcmd.ExecuteScalar ()) == 0)
                    InsertionRequise = true;
                }

            }
            catch (Exception e) {
                // Any failure is rethrown together with the query text, which is still empty if
                // the failure came before the SELECT was built.
                throw new logger.UEG_Exception (e, 0, Requete);
            }

            // _Execute runs outside the try, so its errors are not wrapped with the SELECT text.
            if (InsertionRequise)
                _Execute ();

            // Once written, the instruction is Replicateur, so a later call skips magic
            // resolution.
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
            NoReturns.Add (Retour);
        }

        /// <summary>
        /// Rebuilds _ChampControl from the table schema; clearing it first keeps repeated calls
        /// from piling up keys. Each Cle holds the local column of the relation's first index and
        /// the foreign table name.
        /// </summary>
        protected override void _InitEnvironement (Operation Operation)
        {
            _Operation = Operation;
            DalvaFen.InfoTable ptable = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject (_Table);
            _ChampControl.Clear ();
            foreach (DalvaFen.DescriptionRelation r in ptable.RelationMontante) {
                _ChampControl.Add (new Cle (new string[] { ptable.Champs [r.Index [0]].Nom, r.ForeignTable }));
            }
        }

    }

    [Serializable]
    public class InsInsertMagic : InstructionInsert
    {
        public InsInsertMagic ()
        {
        }

        public InsInsertMagic (string table, Field[] fields) : base (table, fields)
        {
        }

        public InsInsertMagic (string table, Fields fields) : base (table, fields)
        {
        }

        public InsInsertMagic (string table, Field[] fields, params AutoCalCul[] AutoCalCul) : base (table, fields, AutoCalCul)
        {
        }

        public InsInsertMagic (string table, Fields fields, params AutoCalCul[] AutoCalCul) : base (table, fields, AutoCalCul)
        {
        }
        /// <summary>
        /// Replicateur instructions go to WriteSqlReplicateur. Otherwise magic fields are resolved,
        /// auto-calculations run, the internal number column is given a value, and the insert is
        /// executed.
        /// </summary>
        protected internal override void _WriteSql (Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement (Operation);
            NoReturn Retour = new NoReturn (this, Table);

            if (TypeInstruction == DalvaFen.TypeInstruction.Replicateur) {
                WriteSqlReplicateur ();

            }
            else {

                System.Collections.Generic.List<Field> Chaps = new System.Collections.Generic.List<Field> () ;

                // This first pass runs only when auto-calculations exist, so they can see resolved
                // magic values and _DicMagic entries. Unlike the later pass, an unresolved empty
                // magic field does not throw here.
                if (_AutoCalCuls.Count > 0) {

                    foreach (Field F in _Fields) {           
                        if (F as MagicField != null) {
                            uint Magic = (F as MagicField).MagicID;
                            if (F.Value == "" || F.Value == "%nil%") {
                                if (Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                    Chaps.Add (new Field (F.Champ, Operation._EspaceOperation._DicMagic [Magic].Valeur));
                                }
                            }
                            else {
                                if (!Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                    Operation._EspaceOperation._DicMagic.Add (Magic, new NoReturns.IDRetour (Magic, F.Value, true));
                                }
                            }
                        }
                    }

                    foreach (Field F in Chaps) {
                        _Fields.Add (F);
                    }

                    foreach (AutoCalCul Auto in _AutoCalCuls) {
                        Auto.CalCul (this, NoReturns, Operation._EspaceOperation._DicMagic);
                    }
                }

                // Records whether a magic field covers the column returned by ChampInterne, so
                // that a second number is not generated for it below.
                bool ChampMagic = false;
                foreach (Field F in _Fields) {

                    if (F as MagicField != null) {
                        uint Magic = (F as MagicField).MagicID;
                        if (F.Value == "" || F.Value == "%nil%") {
                            if (Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                Chaps.Add (new Field (F.Champ, Operation._EspaceOperation._DicMagic [Magic].Valeur));
                            }
                            else if (ChampInterne () == F.Champ) {
                                string No = CalNoInterne ().ToString ();
                                Chaps.Add (new Field (F.Champ, No));
                                Operation._EspaceOperation._DicMagic.Add (Magic, new NoReturns.IDRetour (Magic, No, true));
                                ChampMagic = true;
                            }
                            else if (F.Value != "%nil%")
                                throw new logger.UEG_Exception (16777373);
                        }
                        else {
                            if (ChampInterne () == F.Champ) {
                                ChampMagic = true;
                            }
                            if (!Operation._EspaceOperation._DicMagic.ContainsKey (Magic)) {
                                Operation._EspaceOperation._DicMagic.Add (Magic, new NoReturns.IDRetour (Magic, F.Value, true));
                            }
                        }
                    }
                }

                // When no magic field covered the internal column, a number is computed and added
                // without being registered in _DicMagic.
                if (!ChampMagic) {
                    string No = CalNoInterne ().ToString ();
                    Chaps.Add (new Field (ChampInterne (), No));
                }



                foreach (Field F in Chaps) {
                    _Fields.Add (F);
                }


                // The insert runs only after every resolved and generated field has been appended.
                _Execute ();
            }

            // Marking the instruction as Replicateur routes any later call through
            // WriteSqlReplicateur.
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
            NoReturns.Add (Retour);
        }
    }
}
