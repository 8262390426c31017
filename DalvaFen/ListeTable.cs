/*
 * Turns the schema description from a schema handler into a two-level lookup: table name, then
 * field name, then TClassChampStruct. Each entry records the field's type category, size,
 * nullability, primary-key and unique-index membership, and read/write mode. Generation builds a
 * fresh map, and CloneChamp hands out copies of one table's fields. Both take the same static
 * lock. TClassChampStruct maps PostgreSQL udt names to TypeDeChamps and forces fields whose names
 * begin with t_ to be read-only.
 */
using System;
using System.Collections.Generic;
using DalvaFen.SchemaHandler;

namespace DalvaFen
{
    /// <summary>
    /// The outer key is InfoTable.Table, which Npgsql_Handler stores in lowercase. The inner key is
    /// the field name.
    /// </summary>
    public class ListeTable : Dictionary<string, Dictionary<string, TClassChampStruct>>
    {
        /// <summary>
        /// Builds a new map under the lock from every InfoTable in InfoTables. The first failing
        /// table or field aborts the whole call with a nested exception, and no partial map is
        /// returned.
        /// </summary>
        public static ListeTable Generation(InfoTables InfoTables)
        {
            lock (_Mutex)
            {
                ListeTable res = new ListeTable();
                foreach (InfoTable Table in InfoTables)
                {
                    // Only names that begin with _view are skipped, and they get no entry. A name
                    // that merely contains _view later on is kept.
                    if (Table.Table.IndexOf("_view") == 0)
                        continue;
                    try
                    {
                        // A null index means no primary key was found. Views from Npgsql_Handler
                        // get an empty array, so they pass. The thrown exception is wrapped again
                        // by the table-level catch below.
                        if (Table.ClePrimaire.Index == null)
                            throw new Exception(LoadResources.LoadPack.StringFormat("Clé primaire manquante !"));
                        String ClePrimaire = "";
                        // Only a single-column key names a field. For a composite key ClePrimaire
                        // stays empty and no field is flagged: a key over (societe, code) marks
                        // neither field.
                        if (Table.ClePrimaire.Index.Length == 1)
                        {
                            ClePrimaire = Table.Champs[Table.ClePrimaire.Index[0]].Nom;
                        }

                        Dictionary<String, TClassChampStruct> Champ;
                        // Add throws on a repeated table name, which aborts the generation.
                        res.Add(Table.Table, Champ = new Dictionary<String, TClassChampStruct>());
                        foreach (DescriptionChamp item in Table.Champs)
                        {
                            try
                            {
                                bool UseCleUnique = false;
                                // A field counts as unique if it appears in any unique index with
                                // at least one column, even as one column of a multi-column index.
                                // The match is by reference against Champs entries, and break
                                // leaves only the inner loop.
                                if (Table.Index != null)
                                foreach (DescriptionCle cle in Table.Index)
                                {
                                    if (!cle.Unique)
                                        continue;
                                    if (cle.Index == null || cle.Index.Length == 0)
                                        continue;
                                    foreach (int Pos in cle.Index)
                                        if ((object)item == (object)Table.Champs[Pos])
                                        {
                                            UseCleUnique = true;
                                            break;
                                        }
                                }

                                // The string-typed constructor is used here, so udt-name mapping
                                // and the t_ read-only rule both apply.
                                TClassChampStruct newStruct = new TClassChampStruct(item.Nom, Table.Table, ClePrimaire == item.Nom, UseCleUnique,
                                                                                    item.TypeChamp, item.Taille,item.NotNull);

                                Champ.Add(item.Nom, newStruct);
                            }
                            catch (Exception ex)
                            {
                                // Errors nest: the field message wraps the cause and is wrapped
                                // again with the table name.
                                throw new Exception(LoadResources.LoadPack.StringFormat("Erreur lors de l'inspection du champs «{0}»", item.Nom), ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(LoadResources.LoadPack.StringFormat("Erreur lors de l'inspection de la structure sur la table «{0}»", Table.Table), ex);
                    }
                }

                return res;
            }
        }

        private static readonly object     _Mutex = new object();
        /// <summary>
        /// Static shared slot; nothing in this class assigns it.
        /// </summary>
        public static  ListeTable TableRefGeneral = null;

        /// <summary>
        /// Returns a new dictionary of Clone copies of one table's fields, so callers can change
        /// TypeChamp without altering the shared map. Any failure, including an unknown table name,
        /// is rethrown as UEG_Exception with the table-missing message.
        /// </summary>
        public Dictionary<String, TClassChampStruct> CloneChamp(String Table)
        {
            lock (_Mutex)
            {
                try
                {
                    Dictionary<String, TClassChampStruct> props = this[Table];
                    Dictionary<String, TClassChampStruct> out_ = new Dictionary<String, TClassChampStruct>();
                    foreach (TClassChampStruct item in props.Values)
                    {
                        out_.Add(item.Champ, (TClassChampStruct)item.Clone());
                    }
                    return out_;
                }
                catch (Exception ex)
                {
                    throw new logger.UEG_Exception(ex, 0x010000A3, new Object[] { LoadResources.LoadPack.StringFormat("la table {0} n'existe pas", Table) });
                }
            }
        }
    }


    /// <summary>
    /// Describes one column. Every public field is readonly, and only TypeChamp can change after
    /// construction.
    /// </summary>
    public class TClassChampStruct : ICloneable
    {
        public enum TypeDeChamps
        {
            Inconnue,
            Int,
            Numeric,
            Date,
            Bool,
            String,
            Timestamp,
            Double,
            NumericArray
        }

        public readonly String          Champ = "";
        public readonly String          Table = "";
        public readonly bool            ClePrimaire = false;
        public readonly bool UseCleUnique = false;
        public readonly TypeDeChamps    Type = TypeDeChamps.Inconnue;
        private TypeRW                  _TypeChamp = TypeRW.LectureEcriture;
        public readonly Decimal         Taille = 0;
        public readonly bool            NotNull = false;
        /// <summary>
        /// True when the field name starts with t_ in any case. Only the string-typed constructor
        /// sets it.
        /// </summary>
        public readonly bool IsVarTrigger = false;
        
        private TClassChampStruct() { }
        /// <summary>
        /// Chains to the TypeDeChamps constructor, which does not compute IsVarTrigger. Here it
        /// therefore stays false and TypeChamp is stored without masking.
        /// </summary>
        public TClassChampStruct(String Champ, String Table, bool ClePrimaire, bool UseCleUnique, TypeDeChamps Type, Decimal Taille, bool NotNull, TypeRW TypeChamp)
            : this(Champ, Table, ClePrimaire, UseCleUnique, Type, Taille, NotNull)
        {
            this.TypeChamp = TypeChamp;
        }
        public TClassChampStruct(String Champ, String Table, bool ClePrimaire, bool UseCleUnique, String Type, Decimal Taille, bool NotNull)
        {
            this.Champ = Champ;
            this.Table = Table;
            this.ClePrimaire = ClePrimaire;
            this.UseCleUnique = UseCleUnique;
            this.NotNull = NotNull;

            // The prefix test needs two characters. A field such as t_total starts as Lecture, and
            // the setter keeps it within Lecture afterwards.
            if (Champ.Length >= 2)
            {
                IsVarTrigger = Champ.Substring(0, 2).ToLower() == "t_"; // varible trigger :: ne peut être écrire
                if (IsVarTrigger)
                    _TypeChamp = TypeRW.Lecture;
            }

            // The _int test is case-sensitive and runs before ToLower, so _int4 or _int8 become
            // NumericArray. Otherwise the lowercased name picks the category, and array or any
            // unlisted name leaves Inconnue.
            if (Type.StartsWith("_int"))
                this.Type = TypeDeChamps.NumericArray;
            else
            switch (Type.ToLower())
            {
                case "int2":        //int
                case "int4":
                case "int8":
                    this.Type = TypeDeChamps.Int;
                    break;
                case "numeric":     //numéro
                    this.Type = TypeDeChamps.Numeric;
                    break;
                case "date":        //de date
                    this.Type = TypeDeChamps.Date;
                    break;
                case "time":
                case "timestamp":   //date avec heure
                    this.Type = TypeDeChamps.Timestamp;
                    break;
                case "bool":        //booléen
                    this.Type = TypeDeChamps.Bool;
                    break;
                case "float4":      //double
                case "float8":
                case "double precision":
                    this.Type = TypeDeChamps.Double;
                    break;
                case "bpchar":      //chaine
                case "char":
                case "varchar":
                case "text":
                    this.Type = TypeDeChamps.String;
                    break;
                case "array":
                    break;
                default:
                    this.Type = TypeDeChamps.Inconnue;
                    break;
            }

            this.Taille = Taille;
        }
        public TClassChampStruct(String Champ, String Table, bool ClePrimaire, bool UseCleUnique, TypeDeChamps Type, Decimal Taille, bool NotNull)
        {
            this.Champ = Champ;
            this.Table = Table;
            this.ClePrimaire = ClePrimaire;
            this.UseCleUnique = UseCleUnique;
            this.Type = Type;
            this.Taille = Taille;
            this.NotNull = NotNull;
        }


        public TypeRW TypeChamp
        {
            get
            {
                return _TypeChamp;
            }
            set
            {
                // The bitwise AND keeps only the Lecture bit of the requested mode, so a trigger
                // field cannot gain write access.
                if (IsVarTrigger)
                    _TypeChamp = value & TypeRW.Lecture;
                else
                    _TypeChamp = value;
            }
        }


        #region ICloneable Membres

        /// <summary>
        /// Copies every field, so the copy keeps its access mode.
        /// IsVarTrigger is carried over to the copy.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
