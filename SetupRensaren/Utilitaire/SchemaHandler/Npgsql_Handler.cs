/*
 * Reads the public schema of the connected PostgreSQL database from its catalogs and fills an
 * InfoTables collection with tables, views, columns, primary keys, foreign key relations and
 * secondary indexes. ComputeSchema runs seven queries in a fixed order, each through its own
 * reader that is closed in a finally block. Each later pass looks up tables and column positions
 * built by earlier ones, so the passes cannot be reordered. Two static converters turn catalog
 * rule and match codes into ActionRule and RelationType values. ComputeSchema returns false only
 * when attaching the fixed index constraints fails; other errors propagate as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SetupRensaren.Utilitaire.DalvaFen;

namespace SetupRensaren.Utilitaire.SchemaHandler
{
    public class Npgsql_Handler : ISchemaHandler
    {

        /// <summary>
        /// Accepts both the spelled-out rule names and the single-letter pg_constraint codes,
        /// ignoring case. Any unrecognised value, like "a", gives NoAction. A null argument throws
        /// at ToLower.
        /// </summary>
        static public ActionRule ConvertToActionRule(String Action)
        {
            switch (Action.ToLower())
            {
                case "cascade":
                case "c":
                    return ActionRule.Cascade;
                case "set null":
                case "n":
                    return ActionRule.SetToNull;
                case "set default":
                case "d":
                    return ActionRule.SetToDefault;
                case "restrict":
                case "r":
                    return ActionRule.Restrict;
                case "no action":
                case "a":
                default:
                    return ActionRule.NoAction;
            }
        }

        /// <summary>
        /// Works like the rule converter, but for match types: full and partial are accepted as
        /// words or letters, and anything else gives None.
        /// </summary>
        static public RelationType ConvertToRelationType(String Type)
        {
            switch (Type.ToLower())
            {
                case "full":
                case "f":
                    return RelationType.Full;
                case "partial":
                case "p":
                    return RelationType.Partial;
                case "none":
                case "u":
                default:
                    return RelationType.None;
            }
        }

        #region implémente ISchemaHandler

        /// <summary>
        /// Fills infoTables in place and never replaces the reference. Tables start with a unique
        /// primary key descriptor whose name and columns are set by later passes, while views get
        /// an empty key up front.
        /// </summary>
        public bool ComputeSchema(ref InfoTables infoTables, IDbConnection Connection)
        {
            IDbCommand cmdSql;
            IDataReader reader;
            InfoTable TableCreate;
            DescriptionChamp DescriptionChamp;
            int nb, nd;
            string Size;
            Dictionary<String, DalvaFen.DescriptionCle> dicCle;

            // déterminer la liste des tables
            cmdSql = Connection.CreateCommand();
            // Only schema 'public' is read. Names are lowercased here and in every later lookup,
            // so matching never depends on case.
            cmdSql.CommandText = "select tablename, tableowner FROM pg_catalog.pg_tables WHERE schemaname = 'public'";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                while (reader.Read())
                {
                    TableCreate = new InfoTable();
                    TableCreate.Table = reader.GetString(reader.GetOrdinal("tablename")).ToLower();
                    TableCreate.Owner = reader.GetString(reader.GetOrdinal("tableowner")).ToLower();
                    TableCreate.TypeTable = TypeTable.Table;
                    TableCreate.ClePrimaire.Unique = true;
                    infoTables.Add(TableCreate);
                }
            }
            finally
            {
                reader.Close();
            }

            // déterminer la liste des vues
            cmdSql = Connection.CreateCommand();
            // Views get an empty key name and no key columns. Because the key-column pass only
            // fills a key whose name is null or equal to the constraint, no constraint is ever
            // assigned to a view.
            cmdSql.CommandText =
                "SELECT c.relname AS tablename FROM pg_class c LEFT JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind = 'v'::\"char\" AND n.nspname = 'public' ";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                while (reader.Read())
                {
                    TableCreate = new InfoTable();
                    TableCreate.Table = reader.GetString(reader.GetOrdinal("tablename")).ToLower();
                    TableCreate.TypeTable = TypeTable.View;
                    TableCreate.ClePrimaire.Cle = "";
                    TableCreate.ClePrimaire.Index = new int[0] { };
                    TableCreate.ClePrimaire.Unique = true;
                    infoTables.Add(TableCreate);
                }
            }
            finally
            {
                reader.Close();
            }

            // determiner la liste des champs des tables
            cmdSql = Connection.CreateCommand();
            cmdSql.CommandText = "select table_name, column_name, is_nullable, udt_name, numeric_precision, numeric_scale, character_maximum_length FROM information_schema.columns WHERE table_catalog = current_database() AND table_schema = 'public'";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                while (reader.Read())
                {
                    // Rows whose table lookup gives null, such as tables outside the list built
                    // above, are skipped.
                    TableCreate = infoTables.ReturnObject(reader.GetString(reader.GetOrdinal("table_name")).ToLower());
                    if (TableCreate != null)
                    {
                        DescriptionChamp = new DescriptionChamp();
                        DescriptionChamp.Nom = reader.GetString(reader.GetOrdinal("column_name")).ToLower();
                        if (reader.GetString(reader.GetOrdinal("is_nullable")).ToLower() == "yes")
                            DescriptionChamp.NotNull = true;
                        else
                            DescriptionChamp.NotNull = false;

                        DescriptionChamp.TypeChamp = reader.GetString(reader.GetOrdinal("udt_name")).ToLower();
                        if (DescriptionChamp.TypeChamp.ToLower() == "numeric")
                        {
                            nb = Convert.ToInt32(reader.GetString(reader.GetOrdinal("numeric_precision")));
                            nd = Convert.ToInt32(reader.GetString(reader.GetOrdinal("numeric_scale")));
                            // Precision and scale are packed into one decimal: the integer part is
                            // the precision and the hundredths are the scale. For example,
                            // numeric(10,2) gives 10 + 2/100m = 10.02. The m suffix keeps the
                            // division from truncating to zero.
                            DescriptionChamp.Taille = nb + nd / 100m;
                        }
                        else
                        {
                            Size = reader.GetString(reader.GetOrdinal("character_maximum_length"));
                            // Types without a character length get a size of numeric_precision in
                            // bits divided by 8, using integer division. For example, int4 reports
                            // 32 and gets 4, and int8 reports 64 and gets 8.
                            if (Size == "" || Size == null)
                            {
                                DescriptionChamp.Taille = Convert.ToInt32(reader.GetString(reader.GetOrdinal("numeric_precision"))) / 8;
                            }
                            else
                                DescriptionChamp.Taille = Convert.ToInt32(Size);
                        }

                        // The key, relation and index passes below turn column names into
                        // positions in this list, so this pass must come before them.
                        TableCreate.Champs.Add(DescriptionChamp);
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            // determiner la liste des clés Primaires
            cmdSql = Connection.CreateCommand();
            // Reads primary key constraint names without a schema filter; rows for tables not in
            // infoTables are dropped. Only the name is stored here, and the key columns are filled
            // by the next pass.
            cmdSql.CommandText = "select c.conname, r.relname FROM pg_catalog.pg_constraint AS c LEFT JOIN pg_catalog.pg_class AS r ON (r.oid = c.conrelid) WHERE c.contype = 'p'";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                while (reader.Read())
                {
                    TableCreate = infoTables.ReturnObject(reader.GetString(reader.GetOrdinal("relname")).ToLower());
                    if (TableCreate != null)
                    {
                        TableCreate.ClePrimaire.Cle = reader.GetString(reader.GetOrdinal("conname")).ToLower();
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            // recherche de toutes les clés
            Dictionary<String, List<_infoKey>> DictX = new Dictionary<string, List<_infoKey>>();

            cmdSql = Connection.CreateCommand();
            // DictX groups the columns of every primary, unique and foreign key constraint by
            // lowercased name. Thanks to ORDER BY ordinal_position they stay in key order, and the
            // foreign key pass reuses the groups.
            cmdSql.CommandText = "select constraint_name, table_name, column_name from information_schema.key_column_usage where constraint_catalog = current_database() AND constraint_schema = 'public' ORDER BY ordinal_position";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                _infoKey infoKey;
                while (reader.Read())
                {
                    infoKey = new _infoKey();
                    infoKey.Key_name = reader.GetString(reader.GetOrdinal("constraint_name")).ToLower().Trim();
                    infoKey.Table_Name = reader.GetString(reader.GetOrdinal("table_name")).ToLower();
                    infoKey.Column_Name = reader.GetString(reader.GetOrdinal("column_name")).ToLower();
                    if (DictX.ContainsKey(infoKey.Key_name))
                        DictX[infoKey.Key_name].Add(infoKey);
                    else
                        DictX.Add(infoKey.Key_name, new List<_infoKey> { infoKey });

                    // description
                    TableCreate = infoTables.ReturnObject(infoKey.Table_Name);
                    if (TableCreate != null)
                    {
                        // Columns are appended when the row belongs to the table's primary key, or
                        // when no key name is known yet. In that case the first constraint met for
                        // the table is adopted as its key, and once Cle is set, rows from other
                        // constraints no longer match. For example, a key on (id, ligne) yields
                        // Index [pos(id), pos(ligne)].
                        if (TableCreate.ClePrimaire.Cle == infoKey.Key_name || TableCreate.ClePrimaire.Cle == null)
                        {
                            // ajout de la clé
                            List<int> ListInt = new List<int>();
                            // Index can still be null when the first key column arrives, hence the
                            // check before copying.
                            if (TableCreate.ClePrimaire.Index != null)
                                ListInt.AddRange(TableCreate.ClePrimaire.Index);
                            ListInt.Add(TableCreate.Champs.ReturnPos(infoKey.Column_Name));
                            TableCreate.ClePrimaire.Cle = infoKey.Key_name;
                            TableCreate.ClePrimaire.Index = ListInt.ToArray();
                        }
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            // recherche des clés etrangères
            cmdSql = Connection.CreateCommand();
            // Pairs each foreign key with the primary or unique constraint on the referenced table
            // whose columns equal the referenced column list. It also returns the raw match,
            // update and delete codes.
            cmdSql.CommandText = @"SELECT con.conname::information_schema.sql_identifier AS constraint_name, pkc.conname::information_schema.sql_identifier AS unique_constraint_name, con.confmatchtype::information_schema.character_data AS match_option, con.confupdtype::information_schema.character_data AS update_rule, 
    con.confdeltype::information_schema.character_data AS delete_rule
   FROM pg_namespace ncon
   JOIN pg_constraint con ON ncon.oid = con.connamespace
   JOIN pg_class c ON con.conrelid = c.oid
   LEFT JOIN (pg_constraint pkc
   JOIN pg_namespace npkc ON pkc.connamespace = npkc.oid) ON con.confrelid = pkc.conrelid AND information_schema._pg_keysequal(con.confkey, pkc.conkey)
  WHERE c.relkind = 'r'::""char""
  AND con.contype = 'f'::""char"" AND ((pkc.contype = ANY (ARRAY['p'::""char"", 'u'::""char""])) OR pkc.contype IS NULL)
  AND ncon.nspname = 'public' AND npkc.nspname = 'public'";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                ActionRule OnUpdate;
                ActionRule OnDelete;
                RelationType TypeRelation;
                string Key_name;
                List<_infoKey> ListKeys;
                List<_infoKey> ListForeign;
                InfoTable TableUp;
                List<int> IndexKey;
                List<int> IndexForeign;
                while (reader.Read())
                {
                    Key_name = reader.GetString(reader.GetOrdinal("constraint_name")).ToLower().Trim();
                    // A foreign key missing from DictX aborts the whole read with an exception
                    // rather than returning false. For the referenced constraint on the lines
                    // below, the dictionary indexer itself throws KeyNotFoundException when the
                    // name is absent.
                    if (!DictX.ContainsKey(Key_name))
                        throw new Exception(String.Format("Clé «{0}» manquante !", Key_name));
                    ListKeys = DictX[Key_name];
                    // TableUp is the referencing table and TableDown the referenced one. Both
                    // sides list their column positions in key order, so IndexKey[i] pairs with
                    // IndexForeign[i].
                    TableUp = infoTables.ReturnObject(ListKeys[0].Table_Name);
                    ListForeign = DictX[reader.GetString(reader.GetOrdinal("unique_constraint_name")).ToLower()];
                    InfoTable TableDown = infoTables.ReturnObject(ListForeign[0].Table_Name);

                    IndexKey = new List<int>();
                    foreach (_infoKey infoKey in ListKeys)
                        IndexKey.Add(TableUp.Champs.ReturnPos(infoKey.Column_Name));

                    IndexForeign = new List<int>();
                    foreach (_infoKey infoKey in ListForeign)
                        IndexForeign.Add(TableDown.Champs.ReturnPos(infoKey.Column_Name));

                    OnUpdate = ConvertToActionRule(reader.GetString(reader.GetOrdinal("update_rule")));
                    OnDelete = ConvertToActionRule(reader.GetString(reader.GetOrdinal("delete_rule")));
                    TypeRelation = ConvertToRelationType(reader.GetString(reader.GetOrdinal("match_option")));

                    // The relation is recorded twice. On the referencing table it is an upward
                    // relation pointing at the referenced table. On the referenced table it is
                    // mirrored as a downward relation, with the index arrays swapped and the
                    // referencing table as ForeignTable. Both copies carry the same name and
                    // rules, and each gets fresh arrays from ToArray.
                    DescriptionRelation Relation;
                    Relation = new DescriptionRelation();
                    Relation.Name = ListKeys[0].Key_name;
                    Relation.ForeignTable = ListForeign[0].Table_Name;
                    Relation.TypeUpdate = OnUpdate;
                    Relation.TypeDelete = OnDelete;
                    Relation.TypeRelation = TypeRelation;
                    Relation.Index = IndexKey.ToArray();
                    Relation.ForeignIndex = IndexForeign.ToArray();

                    TableUp.RelationMontante.Add(Relation);

                    Relation = new DescriptionRelation();
                    Relation.Name = ListKeys[0].Key_name;
                    Relation.ForeignTable = ListKeys[0].Table_Name;
                    Relation.TypeUpdate = OnUpdate;
                    Relation.TypeDelete = OnDelete;
                    Relation.TypeRelation = TypeRelation;
                    Relation.Index = IndexForeign.ToArray();
                    Relation.ForeignIndex = IndexKey.ToArray(); ;

                    TableDown.RelationDescendante.Add(Relation);

                }
            }
            finally
            {
                reader.Close();
            }

            // recherche des index
            cmdSql = Connection.CreateCommand();
            // Reads only secondary indexes (indisprimary = false) of ordinary tables in public.
            // Each one is also put into dicCle, keyed by lowercased index name, for AddContrainte.
            cmdSql.CommandText = "SELECT c.relname AS tablename, i.relname AS indexname, x.indkey, x.indisunique FROM pg_index x JOIN pg_class c ON c.oid = x.indrelid JOIN pg_class i ON i.oid = x.indexrelid LEFT JOIN pg_namespace n ON n.oid = c.relnamespace LEFT JOIN pg_tablespace t ON t.oid = i.reltablespace WHERE c.relkind = 'r'::\"char\" AND i.relkind = 'i'::\"char\" AND n.nspname = 'public' AND x.indisprimary = false";
            reader = new RepGestionSQL.SQLDataReaderConversion(cmdSql.ExecuteReader());
            try
            {
                DescriptionCle dc;
                dicCle = new Dictionary<string, DescriptionCle>();
                while (reader.Read())
                {
                    TableCreate = infoTables.ReturnObject(reader.GetString(reader.GetOrdinal("tablename")).ToLower());
                    if (TableCreate != null)
                    {
                        dc = new DescriptionCle();
                        dc.Cle = reader.GetString(reader.GetOrdinal("indexname")).ToLower();
                        // Convert.ToBoolean needs a text form such as True or False here.
                        dc.Unique = Convert.ToBoolean(reader.GetString(reader.GetOrdinal("indisunique")));
                        List<int> Index = new List<int>();
                        // indkey lists 1-based column numbers separated by spaces. Subtracting 1
                        // gives zero-based positions, so "2 3" becomes [1, 2].
                        foreach (string sIndex in reader.GetString(reader.GetOrdinal("indkey")).Split(' '))
                            Index.Add(Convert.ToInt32(sIndex) - 1);
                        dc.Index = Index.ToArray();

                        TableCreate.Index.Add(dc);

                        // Dictionary.Add throws ArgumentException if an index name repeats.
                        dicCle.Add(dc.Cle, dc);
                    }
                }

                // AddContrainte throws when one of its five expected indexes is missing, and the
                // method then returns false. Everything gathered so far stays in infoTables, and
                // the finally block still closes the reader.
                try
                {
                    new AddContrainte(dicCle);
                }
                catch
                {
                    return false;
                }
            }
            finally
            {
                reader.Close();
            }

            return true;
        }
        #endregion
        /// <summary>
        /// Holds one key_column_usage row, with all three names lowercased.
        /// </summary>
        private class _infoKey
        {
            public string Key_name;
            public string Table_Name;
            public string Column_Name;
        }
    }


}
