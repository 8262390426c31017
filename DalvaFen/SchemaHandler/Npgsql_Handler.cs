/*
 * Reads the public schema of a PostgreSQL database through catalog queries and fills infoTables
 * with tables, views, columns, primary keys, foreign-key relations and secondary indexes,
 * returning warnings as strings. The queries run in sequence and each reader is closed in a
 * finally block. Later stages depend on earlier ones: columns attach only to listed tables, and
 * primary key names must be known before key columns are matched. Relations reuse the column lists
 * from key_column_usage, and indexes resolve attribute numbers against OrdinalPosition. Other
 * errors propagate as exceptions.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace DalvaFen.SchemaHandler
{
    public class Npgsql_Handler : ISchemaHandler
    {
        #region _private_list_

        /// <summary>
        /// One row of key_column_usage: a column belonging to a named constraint.
        /// </summary>
        private class _infoKey
        {
            public String Key_name;
            public String Table_Name;
            public String Column_Name;
        }

        #endregion

        /// <summary>
        /// Accepts either the single-letter codes of pg_constraint (confupdtype, confdeltype) or
        /// the spelled-out rule names, in any case. Any other string yields NoAction, and a null
        /// Action throws on ToLower.
        /// </summary>
        public static ActionRule ConvertToActionRule(String Action)
        {
            switch (Action.ToLower())
            {
                case "c":
                case "cascade":
                    return ActionRule.Cascade;
                case "n":
                case "set null":
                    return ActionRule.SetToNull;
                case "d":
                case "set default":
                    return ActionRule.SetToDefault;
                case "r":
                case "restrict":
                    return ActionRule.Restrict;
                case "a":
                case "no action":
                    return ActionRule.NoAction; ;
            }

            return ActionRule.NoAction;
        }        
        /// <summary>
        /// Uses the same scheme for match types: f/full, p/partial, u/none. Any other code falls
        /// back to None.
        /// </summary>
        public static RelationType ConvertToRelationType(String Type)
        {
            switch (Type.ToLower())
            {
                case "f":
                case "full":
                    return RelationType.Full;
                case "p":
                case "partial":
                    return RelationType.Partial;
                case "u":
                case "none":
                    return RelationType.None;
            }

            return RelationType.None;
        }


        /// <summary>
        /// Returns messages for conditions it tolerates rather than fails on. infoTables is only
        /// added to, never replaced.
        /// </summary>
        public String[] ComputeSchema(ref InfoTables infoTables, IDbConnection Connection)
        {
            System.Collections.Generic.List<String> List = new List<String>();

            #region Tables

            IDbCommand ComTable = Connection.CreateCommand();
            // Lists only ordinary tables of schema public. Names and owners are lowercased so that
            // later lookups with lowercased catalog names match.
            ComTable.CommandText = "select tablename, tableowner FROM pg_catalog.pg_tables WHERE schemaname = 'public'";
            IDataReader ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            InfoTable InfoTable;
            try
            {
                while (ReadTable.Read())
                {
                    InfoTable = new InfoTable();
                    InfoTable.Table = ReadTable.GetString(ReadTable.GetOrdinal("tablename")).ToLower();
                    InfoTable.Owner = ReadTable.GetString(ReadTable.GetOrdinal("tableowner")).ToLower();
                    InfoTable.TypeTable = TypeTable.Table;
                    infoTables.Add(InfoTable);
                    // The key is flagged unique up front; its name and columns are filled in by
                    // later regions.
                    InfoTable.ClePrimaire.Unique = true;
                }
            }
            finally
            {
                ReadTable.Close();
            }
            #endregion

            #region Views

            ComTable = Connection.CreateCommand();
            ComTable.CommandText = "SELECT c.relname AS tablename FROM pg_class c LEFT JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind = 'v'::\"char\" AND n.nspname = 'public' ";
            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            try
            {
                while (ReadTable.Read())
                {
                    InfoTable = new InfoTable();
                    InfoTable.Table = ReadTable.GetString(ReadTable.GetOrdinal("tablename")).ToLower();
                    InfoTable.TypeTable = TypeTable.View;
                    
                    // Views get an empty key name and an empty, non-null index array. This lets
                    // ListeTable.Generation accept them without a primary key.
                    InfoTable.ClePrimaire.Cle = "";
                    InfoTable.ClePrimaire.Index = new int[0];
                    InfoTable.ClePrimaire.Unique = true;
                    infoTables.Add(InfoTable);
                }
            }
            finally
            {
                ReadTable.Close();
            }
            #endregion

            #region Colonnes
            ComTable = Connection.CreateCommand();
            ComTable.CommandText =
                "select table_name, column_name, is_nullable, udt_name, numeric_precision, numeric_scale," +
                "       character_maximum_length, ordinal_position " +
                "FROM information_schema.columns " +
                "WHERE table_catalog = current_database() AND table_schema = 'public' ";
            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            DescriptionChamp InfoChamp;
            try
            {
                while (ReadTable.Read())
                {
                    // information_schema.columns also lists view columns, so views receive fields.
                    // Rows for names absent from infoTables are dropped.
                    InfoTable = infoTables.ReturnObject(ReadTable.GetString(ReadTable.GetOrdinal("table_name")).ToLower());
                    if (InfoTable != null)
                    {
                        InfoChamp = new DescriptionChamp();
                        InfoChamp.Nom = ReadTable.GetString(ReadTable.GetOrdinal("column_name")).ToLower();
                        // is_nullable holds YES or NO; anything other than yes counts as NOT NULL.
                        if (ReadTable.GetString(ReadTable.GetOrdinal("is_nullable")).ToLower() == "yes")
                            InfoChamp.NotNull = false;
                        else
                            InfoChamp.NotNull = true;
                        InfoChamp.TypeChamp = ReadTable.GetString(ReadTable.GetOrdinal("udt_name")).ToLower();
                        // OrdinalPosition equals the column's attribute number, which the index
                        // region matches against pg_index.indkey.
                        InfoChamp.OrdinalPosition = ReadTable.GetInt32(ReadTable.GetOrdinal("ordinal_position"));

                        // Numeric size packs precision and scale into one decimal: numeric(10,2)
                        // gives 10 + 2/100 = 10.02.
                        if (InfoChamp.TypeChamp.ToLower() == "numeric")
                        {
                            int prec = Convert.ToInt32(ReadTable.GetString(ReadTable.GetOrdinal("numeric_precision")));
                            int scal = Convert.ToInt32(ReadTable.GetString(ReadTable.GetOrdinal("numeric_scale")));
                            InfoChamp.Taille = prec + ((Decimal)scal) / 100;
                        }
                        else
                        {
                            String L = ReadTable.GetString(ReadTable.GetOrdinal("character_maximum_length"));
                            if (L == "" || L == null)
                            {
                                // With no character length, the size is the bit precision divided
                                // by 8 in integer arithmetic. For example, int4 has precision 32
                                // and gets 4, and int2 gets 2.
                                InfoChamp.Taille = Convert.ToInt32(ReadTable.GetString(ReadTable.GetOrdinal("numeric_precision"))) / 8; // byte sur binaire 
                            }
                            else
                                InfoChamp.Taille = Convert.ToInt32(L);
                        }

                        InfoTable.Champs.Add(InfoChamp);
                    }
                }
            }
            finally
            {
                ReadTable.Close();
            }
            #endregion

            #region ClePrimaireName
             // PrimaireKey
            ComTable = Connection.CreateCommand();
            // Records only the name of each primary-key constraint, so the next region can tell
            // which constraint's columns form the key.
            ComTable.CommandText = "select c.conname, r.relname FROM pg_catalog.pg_constraint AS c "+
                "LEFT JOIN pg_catalog.pg_class AS r ON (r.oid = c.conrelid) "+
                "LEFT JOIN pg_namespace n ON n.oid = c.connamespace "+
                "WHERE c.contype = 'p' AND n.nspname = 'public'";
            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            try
            {
                while (ReadTable.Read())
                {
                    InfoTable = infoTables.ReturnObject(ReadTable.GetString(ReadTable.GetOrdinal("relname")).ToLower());
                    if (InfoTable != null)
                    {
                        InfoTable.ClePrimaire.Cle = ReadTable.GetString(ReadTable.GetOrdinal("conname")).ToLower();
                    }
                }
            }
            finally
            {
                ReadTable.Close();
            }
            #endregion

            #region Relations
            // Maps each constraint name, trimmed and lowercased, to its columns. Used for primary
            // keys here and for both ends of foreign keys below.
            Dictionary<String, List<_infoKey>> ListeConstraint = new Dictionary<string, List<_infoKey>>();
            // PrimaireKey
            ComTable = Connection.CreateCommand();
            ComTable.CommandText = "select constraint_name, table_name, column_name "+
                "from information_schema.key_column_usage " +
                "where constraint_catalog = current_database() AND constraint_schema = 'public' " +
                "ORDER BY ordinal_position";
            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());

            _infoKey Key;
            List<int> ListIndex;

            try
            {
                while (ReadTable.Read())
                {
                    Key = new _infoKey();
                    Key.Key_name = ReadTable.GetString(ReadTable.GetOrdinal("constraint_name")).ToLower().Trim() ;
                    Key.Table_Name = ReadTable.GetString(ReadTable.GetOrdinal("table_name")).ToLower();
                    Key.Column_Name = ReadTable.GetString(ReadTable.GetOrdinal("column_name")).ToLower();
                    if (ListeConstraint.ContainsKey(Key.Key_name))
                        ListeConstraint[Key.Key_name].Add(Key);
                    else
                        ListeConstraint.Add(Key.Key_name, new List<_infoKey>(new _infoKey[] { Key }));
                    InfoTable = infoTables.ReturnObject(Key.Table_Name);
                    if (InfoTable != null)
                    {
                        // Columns of the named primary key are appended one per row. If no key
                        // name was found, the first constraint seen for the table is adopted as
                        // its key. Example: with a at Champs position 1 and b at 0, key (a, b)
                        // yields Index [1, 0].
                        if (InfoTable.ClePrimaire.Cle == Key.Key_name || InfoTable.ClePrimaire.Cle == null)
                        {
                            ListIndex = new List<int>();
                            if (InfoTable.ClePrimaire.Index != null)
                                ListIndex.AddRange(InfoTable.ClePrimaire.Index);
                            ListIndex.Add(InfoTable.Champs.ReturnPos(Key.Column_Name));
                            InfoTable.ClePrimaire.Cle = Key.Key_name;
                            InfoTable.ClePrimaire.Index = ListIndex.ToArray();
                        }
                    }
                }
            }
            finally
            {
                ReadTable.Close();
            }
            //------------------------
            ComTable = Connection.CreateCommand();
            // Lists foreign keys between ordinary tables of schema public, with the name of the
            // primary or unique constraint each one references and single-letter match, update and
            // delete codes.
            ComTable.CommandText = "SELECT con.conname::information_schema.sql_identifier AS constraint_name, pkc.conname::information_schema.sql_identifier AS unique_constraint_name, con.confmatchtype::information_schema.character_data AS match_option, con.confupdtype::information_schema.character_data AS update_rule, " +
                " con.confdeltype::information_schema.character_data AS delete_rule " +
                "FROM pg_namespace ncon JOIN pg_constraint con ON ncon.oid = con.connamespace JOIN pg_class c ON con.conrelid = c.oid " +
                "LEFT JOIN (pg_constraint pkc JOIN pg_namespace npkc ON pkc.connamespace = npkc.oid) ON con.confrelid = pkc.conrelid AND information_schema._pg_keysequal(con.confkey, pkc.conkey) " +
                "WHERE c.relkind = 'r'::\"char\" AND con.contype = 'f'::\"char\" AND((pkc.contype = ANY (ARRAY['p'::\"char\", 'u'::\"char\"])) OR pkc.contype IS NULL) " +
                "AND ncon.nspname = 'public' AND npkc.nspname = 'public'";
            
            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            try
            {
                while (ReadTable.Read())
                {

                    String ConstraintName = ReadTable.GetString(ReadTable.GetOrdinal("constraint_name")).ToLower().Trim();
                    // Every foreign key must have been seen in key_column_usage; otherwise the
                    // whole computation fails here.
                    if (!ListeConstraint.ContainsKey(ConstraintName))
                        throw new Exception(LoadResources.LoadPack.StringFormat("Clé «{0}» manquante !", ConstraintName));
                    List<_infoKey> ClePri = ListeConstraint[ConstraintName];
                    // ClePri holds the referencing columns and CleRef the referenced ones. The
                    // first entry of each gives the table name.
                    InfoTable ClePriTable = infoTables.ReturnObject(ClePri[0].Table_Name);
                    List<_infoKey> CleRef = ListeConstraint[ReadTable.GetString(ReadTable.GetOrdinal("unique_constraint_name")).ToLower()];
                    InfoTable CleRefTable = infoTables.ReturnObject(CleRef[0].Table_Name);

                    ActionRule CR = ConvertToActionRule(ReadTable.GetString(ReadTable.GetOrdinal("update_rule")));
                    ActionRule CD = ConvertToActionRule(ReadTable.GetString(ReadTable.GetOrdinal("delete_rule")));
                    RelationType Type = ConvertToRelationType(ReadTable.GetString(ReadTable.GetOrdinal("match_option")));

                    ListIndex = new List<int>();
                    // Column names become positions in each table's Champs list, in key order, so
                    // Index[i] pairs with ForeignIndex[i].
                    foreach (_infoKey item in ClePri)
                    {
                        Key = item;
                        ListIndex.Add(ClePriTable.Champs.ReturnPos(Key.Column_Name));
                    }

                    List<int> ListIndex1 = new List<int>();
                    foreach (_infoKey item in CleRef)
                    {
                        Key = item;
                        ListIndex1.Add(CleRefTable.Champs.ReturnPos(Key.Column_Name));
                    }    

                    // Example: if commande.client_id references client.id, commande gets a
                    // RelationMontante pointing to client. Both relations carry the foreign key's
                    // name and rules.
                    DescriptionRelation InfoRelation = new DescriptionRelation();
                    InfoRelation.Name = ClePri[0].Key_name;
                    InfoRelation.ForeignTable = CleRef[0].Table_Name;
                    InfoRelation.TypeUpdate = CR;
                    InfoRelation.TypeDelete = CD;
                    InfoRelation.TypeRelation = Type;
                    InfoRelation.Index = ListIndex.ToArray();
                    InfoRelation.ForeignIndex = ListIndex1.ToArray();
                    
                    ClePriTable.RelationMontante.Add(InfoRelation);

                    // This is the mirror entry: client gets a RelationDescendante pointing to
                    // commande, with the two index arrays swapped.
                    DescriptionRelation InfoRefRelation = new DescriptionRelation();
                    InfoRefRelation.Name = ClePri[0].Key_name;
                    InfoRefRelation.ForeignTable = ClePri[0].Table_Name;
                    InfoRefRelation.TypeUpdate = CR;
                    InfoRefRelation.TypeDelete = CD;
                    InfoRefRelation.TypeRelation = Type;
                    InfoRefRelation.Index = ListIndex1.ToArray();
                    InfoRefRelation.ForeignIndex = ListIndex.ToArray();
                    

                    CleRefTable.RelationDescendante.Add(InfoRefRelation);
                }
            }
            finally
            {
                ReadTable.Close();
            }

            #endregion

            #region IndexKey

            ComTable = Connection.CreateCommand();
            // Selects non-primary indexes on ordinary tables of schema public. indkey lists the
            // indexed attribute numbers separated by spaces.
            ComTable.CommandText = "SELECT c.relname AS tablename, i.relname AS indexname, x.indkey, x.indisunique "+
                               "FROM pg_index x "+
                               "JOIN pg_class c ON c.oid = x.indrelid "+
                               "JOIN pg_class i ON i.oid = x.indexrelid "+
                               "LEFT JOIN pg_namespace n ON n.oid = c.relnamespace "+
                               "LEFT JOIN pg_tablespace t ON t.oid = i.reltablespace "+
                               "WHERE c.relkind = 'r'::\"char\" AND i.relkind = 'i'::\"char\" and n.nspname = 'public' " +
                               "and x.indisprimary = false";

            ReadTable = new RepGestionSQL.SQLDataReaderConversion(ComTable.ExecuteReader());
            try
            {
                // Keyed by lowercase index name, the form AddContrainte looks up.
                Dictionary<String, DescriptionCle> DicCles = new Dictionary<string, DescriptionCle>();
                while (ReadTable.Read())
                {
                    InfoTable = infoTables.ReturnObject(ReadTable.GetString(ReadTable.GetOrdinal("tablename")).ToLower());
                    if (InfoTable != null)
                    {
                        DescriptionCle InfoCle = new DescriptionCle();
                        InfoCle.Cle = ReadTable.GetString(ReadTable.GetOrdinal("indexname")).ToLower();
                        InfoCle.Unique = Convert.ToBoolean(ReadTable.GetString(ReadTable.GetOrdinal("indisunique")));

                        ListIndex = new List<int>();
                        foreach (String Ind in ReadTable.GetString(ReadTable.GetOrdinal("indkey")).Split(' '))
                        {
                            int NoOrdre = Convert.ToInt32(Ind);
                            // Attribute number 0 marks an expression column, and a unique index
                            // containing one is reported as a warning. Since 0 matches no
                            // OrdinalPosition, which starts at 1, it is left out of the index
                            // array.
                            if (NoOrdre == 0 && InfoCle.Unique)
                            {
                                List.Add(LoadResources.LoadPack.StringFormat("L'index unique {0} comporte des champs non supportés !", InfoCle.Cle));
                            }
                            // Translates the attribute number into the field's position in Champs.
                            // A number with no matching field adds nothing.
                            for (int Y = 0; Y < InfoTable.Champs.Count; Y++)
                            {
                                if (InfoTable.Champs[Y].OrdinalPosition == NoOrdre)
                                {
                                    ListIndex.Add(Y);
                                    break;
                                }
                            }

                        }

                        InfoCle.Index = ListIndex.ToArray();
                        InfoTable.Index.Add(InfoCle);

                        DicCles.Add(InfoCle.Cle, InfoCle);
                    }
                }
                try
                {
                    // Constructed only to set Contrainte on known indexes. If one is missing, its
                    // message becomes a warning and the schema is still returned.
                    new AddContrainte(DicCles);
                }
                catch (Exception Ex)
                {
                    List.Add(Ex.Message);
                }
            }
            finally
            {
                ReadTable.Close();
            }
            return List.ToArray();
            #endregion
        }
    }
}
