using System;
using System.Collections.Generic;
using System.Text;

using RepGestionSQL;
using System.Data;
using TemplateObjet;
using DalvaFen;
using DalvaFen.Constantes;
using NetworkLayer.Comm;
using logger;
using System.Xml.Serialization;
using LoadResources;
using RepGestionBase;
using System.ComponentModel;
using System.Collections;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Un contenant d'instruction
    /// </summary>
    [Serializable]
    public abstract class Instruction: IAutoObject, ICloneable, IComparable
    {
        #region Membres

        #region Objets
        /// <summary>
        /// Parent d'opération
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected internal Operation _Operation = null;

        /// <summary>
        /// Liste des liens XML
        /// </summary>
        private TLiens _Liens = new TLiens();

        /// <summary>
        /// Parent
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected internal Instructions Parent = null;

        /// <summary>
        /// Numéro interne
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected string _ChampInterne;

        /// <summary>
        /// Instructions sous-jacentes
        /// </summary>
        protected Instructions _Instructions = new Instructions();

        /// <summary>
        /// Identificateur de l'instruction
        /// </summary>
        protected MagicNumber _IdInsttruction;


        /// <summary>
        /// Pour bloquer le buffer
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected static readonly object ObjSync = new object();
        #endregion

        #region Buffer statique de mapping
        /// <summary>
        /// Pour connaître quel NUR a déjà été chargé dans le buffer
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected static Dictionary<string, bool> _DicNurMapping = new Dictionary<string, bool>();

        /// <summary>
        /// Buffer pour le mapping
        /// </summary>
        [NonSerialized, XmlIgnore]
        protected static Dictionary<string, bool> _DicMapping = null;
        #endregion

        #region Divers
        /// <summary>
        /// Gestion d'erreur si l'opération ne change rien
        /// </summary>
        protected bool _ErreurSiPasDeModif = true;

        /// <summary>
        /// Table
        /// </summary>
        protected string _Table = "";
        #endregion

        #endregion

        #region Propriétés
        /// <summary>
        /// Gestion d'erreur si l'opération ne change rien
        /// </summary>
        [XmlAttribute("Er"), DefaultValue(true)]
        public bool Erreur
        {
            get { return _ErreurSiPasDeModif; }
            set { _ErreurSiPasDeModif = value; }
        }

        /// <summary>
        /// Securité de l'opération
        /// </summary>
        [XmlAttribute("Security"), DefaultValue(TALDABEXCrypting.IfNetworkUnsure)]
        public TALDABEXCrypting Security = TALDABEXCrypting.IfNetworkUnsure;

        /// <summary>
        /// Type de l'instruction
        /// </summary>
        [XmlAttribute("TIns"), DefaultValue(TypeInstruction.Requete)]
        public TypeInstruction TypeInstruction = TypeInstruction.Requete;


        /// <summary>
        /// Table
        /// </summary>
        [XmlAttribute("Tb")]
        public string Table
        {
            get { return _Table; }
            // Table names are stored lower-case and trimmed so they match schema lookups and
            // mapping keys; assigning null throws.
            set { _Table = value.ToLower().Trim(); }
        }

        /// <summary>
        /// Si l'instruction doit être exécutée en DMAN avec dans la base centrale
        /// </summary>
        [XmlAttribute("DNRAM"), DefaultValue(false)]
        public bool DNRAM = false;

        /// <summary>
        /// Identificateur de l'instruction
        /// </summary>
        [XmlAttribute("Id")]
        public UInt32 IdInsttruction
        {
            get { return _IdInsttruction.Magic; }
            set { _IdInsttruction = new MagicNumber(value); }
        }

        /// <summary>
        /// Les instructions sous-jacentes
        /// </summary>
        [XmlArray("Ins"), XmlArrayItem("Inp")]
        public Instructions Instructions
        {
            get { return _Instructions; }
        }

        /// <summary>
        /// Retourne la liste des liens XML
        /// </summary>
        public TLiens Liens
        {
            get { return _Liens; }
        }

        /// <summary>
        /// NUR
        /// </summary>
        public int NUR
        {
            // Only valid once _InitEnvironement has set _Operation; before that this dereferences
            // null.
            get { return _Operation._Environment.Daemon.Environment.NUR; }
        }
        #endregion

        #region Déclareurs
        /// <summary>
        /// Une instruction
        /// </summary>
        public Instruction()
        {
            // Sub-instructions point back to this one so they can reach their owner.
            _Instructions.InstructionParent = this;
            // Each new instruction gets a fresh id; deserialization later overwrites it through
            // the IdInsttruction setter.
            if (_IdInsttruction == null) _IdInsttruction = MagicNumber.CreateMagic();
        }

        /// <summary>
        /// Déclarareur
        /// </summary>
        /// <param name="table">Table</param>
        public Instruction(string table)
            : this()
        {
            // Same normalisation as the Table setter, kept here because the constructor writes the
            // field directly.
            _Table = table.ToLower().Trim();
        }
        #endregion

        #region Méthodes
        #region Types Converter
        /// <summary>
        /// Compare des instructions
        /// </summary>
        /// <param name="Instr">Instruction</param>
        /// <returns>True si identique</returns>
        public virtual bool CompareTo(Instruction Instr)
        {
            return AutoObject.StaticCompareTo(this, Instr) == 0;
        }

        /// <summary>
        /// Retourne le nom de la classe
        /// </summary>
        /// <returns>Nom de la classe</returns>
        public override string ToString()
        {
            return this.GetType().ToString() + " : Table (" + _Table + ")";
        }
        #endregion

        #region Environment
        /// <summary>
        /// Phase d'affectation de l'environnement
        /// </summary>
        /// <param name="Operation">Opération</param>
        protected virtual void _InitEnvironement(Operation Operation)
        {
            _Operation = Operation;
            // The primary key column is only resolved when a table is set, since ChampInterne
            // throws for unknown tables.
            if (_Table != "")
                _ChampInterne = ChampInterne(_Table);
        }
        #endregion

        #region Sécurité
        /// <summary>
        /// Fait une requete inherente à cette instruction
        /// </summary>
        /// <returns>SQL Générée</returns>
        protected internal abstract string _SqlQuery();

        /// <summary>
        /// Fait une écriture inteligente dans un stream de l'instruction
        /// </summary>
        /// <param name="Operation">Operation utilisé</param>
        /// <param name="Version">Version de l'opérateur</param>
        /// <param name="NoReturns">On ne retourne pas</param>
        protected internal abstract void _WriteSql(Operation Operation, double Version, NoReturns NoReturns);

        /// <summary>
        /// Retourne le niveau de securité de l'instruction, et si des sous-jacents n'aurait pas un niveau de sécurité plus élèvé qu'eux !
        /// </summary>
        public NetworkLayer.Comm.TALDABEXCrypting GetSecurity()
        {
            // Walks the whole sub-instruction tree and returns the highest crypting level found.
            lock (this)
            {
                // ForceCrypting is treated as the top level, so the walk stops as soon as it is
                // seen.
                if (Security == NetworkLayer.Comm.TALDABEXCrypting.Always) return Security;
                NetworkLayer.Comm.TALDABEXCrypting Security2, MaxSecurity = Security;

                foreach (Instruction A in _Instructions)
                {
                    Security2 = A.GetSecurity();
                    if (Security2 > MaxSecurity)
                    {
                        MaxSecurity = Security2;
                        if (MaxSecurity == NetworkLayer.Comm.TALDABEXCrypting.Always)
                            return MaxSecurity;
                    }
                }

                return MaxSecurity;
            }
        }
        #endregion

        #region Execution
        /// <summary>
        /// Passage de requete SQL
        /// </summary>
        protected virtual void _Execute(string sql)
        {
            // An empty query is skipped, so subclasses can return "" to mean "nothing to run".
            if (sql != "")
            {
                try
                {
                    SQLDirectReader Rdr = new SQLDirectReader(_Operation._SqlConnection, TypeQuery.NonQuery, sql);
                    Rdr.DatasTraitment += SQLDirectReader.ReadNbModifDataTraitment;
                    Rdr.Execute(_Operation._OperationProgressTraitment);
                    // ReadNbModifDataTraitment leaves the affected-row count in ContextReturnData.
                    int NbModifs = (int)Rdr.ContextReturnData;
                    _Operation._EspaceOperation.Results._NbModifs += NbModifs;
                    // A statement that changes no row is logged, not thrown, so the operation
                    // carries on; set Erreur to false to silence it.
                    if (NbModifs == 0 && _ErreurSiPasDeModif)
                    {
                        _Operation._Environment.Daemon.ALogs.Encapsulate(new UEG_Exception(0x3000006, sql));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including the cast above, is rethrown wrapped with the SQL text
                    // for diagnosis.
                    throw new UEG_Exception(ex, 0x1000005, sql);
                }
            }

        }

        /// <summary>
        /// Passage de requete SQL
        /// </summary>
        protected virtual void _Execute(List<string> Sqls)
        {
            // Statements run in order and the first failure stops the rest; earlier ones are not
            // undone here.
            foreach (string sql in Sqls)
            {
                try
                {
                    _Execute(sql);
                }
                catch (Exception Ex)
                {
                    throw new UEG_Exception(Ex, 0, sql);
                }
            }
        }

        /// <summary>
        /// Executes the operation in the Central
        /// </summary>
        protected virtual void _Execute()
        {
            _Execute(_SqlQuery());
        }
        #endregion

        #region MagasIn
        /// <summary>
        /// Retourne une valeur sous forme de littéral chaîne (E'...') insérable dans une requête
        /// </summary>
        /// <param name="valeur">Valeur</param>
        /// <returns>Littéral échappé</returns>
        private static string EchappeSql(string valeur)
        {
            // Null is written as an empty literal, not SQL NULL.
            if (valeur == null) return "E''";
            // Backslashes are doubled because E'' strings treat them as escapes; quotes are
            // doubled for standard SQL. Example: O'B\x becomes E'O''B\\x'.
            return "E'" + valeur.Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Ajoute un paramètre chaîne à une commande
        /// </summary>
        /// <param name="command">Commande</param>
        /// <param name="nom">Nom du paramètre</param>
        /// <param name="valeur">Valeur</param>
        private static void AjouteParametre(IDbCommand command, string nom, string valeur)
        {
            IDbDataParameter parametre = command.CreateParameter();
            parametre.ParameterName = nom;
            parametre.DbType = DbType.String;
            // Sent untyped, as EchappeSql's literal: PostgreSQL gives it the column's type (a bigint key compared
            // with a text value has no operator)
            if (parametre is Npgsql.NpgsqlParameter)
                ((Npgsql.NpgsqlParameter)parametre).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
            // Null is sent as an empty string, matching EchappeSql.
            parametre.Value = valeur == null ? string.Empty : valeur;
            command.Parameters.Add(parametre);
        }

        /// <summary>
        /// Vérifie l'existence d'un numéro Intèrne
        /// </summary>
        /// <param name="no_interne">Numéro interne</param>
        /// <returns>vrai si il existe</returns>
        protected virtual bool _Exist(string no_interne)
        {
            IDbCommand Command = _Operation._SqlConnection.CreateCommand();

            try
            {
                // Table and column names cannot be parameters, so they are formatted in; only the
                // value is bound.
                Command.CommandText = string.Format("SELECT count(*) FROM {0} WHERE {1} = @no_interne", _Table, _ChampInterne);
                AjouteParametre(Command, "no_interne", no_interne.Trim().ToLower());
                // Returns true only for exactly one row; duplicates count as "not existing".
                return Convert.ToInt64(Command.ExecuteScalar()) == 1;
            }
            catch (Exception ex)
            {
                throw new UEG_Exception(ex, 0x1000003, Command.CommandText);
            }
        }

        /// <summary>
        /// Retourne le champ interne de la table
        /// </summary>
        /// <returns>champ interne</returns>
        public virtual string ChampInterne()
        {
            return _ChampInterne;
        }

        /// <summary>
        /// Retourne le champ interne de la table
        /// </summary>
        /// <param name="table">Nom de la table</param>
        /// <returns>champ interne</returns>
        public virtual string ChampInterne(string table)
        {
            InfoTable Champ = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(table.ToLower().Trim());
            if (Champ == null) throw new Exception(LoadPack.StringFormat("La table «{0}» recherchée dans ChampInterne est introuvable !", table));
            // Uses the first column of the primary key, so composite keys resolve to their leading
            // column.
            return Champ.Champs[Champ.ClePrimaire.Index[0]].Nom;
        }

        /// <summary>
        /// Effectue la traduction des numéros interne en fonction de la zone de mappage
        /// </summary>
        /// <param name="VNoInterne">Numéro dans l'instruction</param>
        /// <param name="RNoInterne">NUmérot correspondant dans la base</param>
        protected virtual void _GestionMappage(string VNoInterne, string RNoInterne)
        {
            _GestionMappage(VNoInterne, RNoInterne, _Table);
        }

        /// <summary>
        /// Effectue la traduction des numéros interne en fonction de la zone de mappage
        /// </summary>
        /// <param name="VNoInterne">Numéro dans l'instruction</param>
        /// <param name="RNoInterne">NUmérot correspondant dans la base</param>
        protected virtual void _GestionMappage(string VNoInterne, string RNoInterne, string table)
        {
            // Identical numbers need no mapping row.
            if (VNoInterne == RNoInterne) return;

            string SQLDebug = "";
            IDbCommand pCommand = null;

            try
            {
                pCommand = _Operation._SqlConnection.CreateCommand();
                _LogInfos(LoadPack.StringFormat("Mappage du numéro {0} vers le numéro {1} de la table {2}", VNoInterne, RNoInterne, table));
                // Si il n'existe pas, on le cré
                SQLDebug = "SELECT count(*) FROM mappage WHERE nomtable = @nomtable AND vno_interne = @vno_interne";
                pCommand.CommandText = SQLDebug;
                pCommand.Parameters.Clear();
                AjouteParametre(pCommand, "nomtable", table);
                AjouteParametre(pCommand, "vno_interne", VNoInterne);

                // Insert-then-update: the row is created with the target number if missing, and
                // the UPDATE below always runs so an existing row is repointed too.
                if (Convert.ToInt64(pCommand.ExecuteScalar()) == 0)
                {
                    SQLDebug = "INSERT INTO mappage (nomtable, vno_interne, rno_interne) VALUES(@nomtable, @vno_interne, @rno_interne)";
                    using (IDbCommand insertCommand = _Operation._SqlConnection.CreateCommand())
                    {
                        insertCommand.CommandText = SQLDebug;
                        AjouteParametre(insertCommand, "nomtable", table);
                        AjouteParametre(insertCommand, "vno_interne", VNoInterne);
                        AjouteParametre(insertCommand, "rno_interne", RNoInterne);
                        _Operation._EspaceOperation.Results._NbModifs += insertCommand.ExecuteNonQuery();
                    }

                    // A table that just gained its first mapping row is added to the shared cache
                    // so later lookups stop skipping it; nothing is added if the cache isn't
                    // loaded yet.
                    lock (ObjSync)
                    {
                        string test = string.Format("{0}-{1}-{2}", table, NUR, _Operation._Environment.Daemon.Licence.LicenceID);
                        if(_DicMapping != null && !_DicMapping.ContainsKey(test))
                        {
                            _DicMapping.Add(test, true);
                        }
                    }
                }

                SQLDebug = "UPDATE mappage SET rno_interne = @rno_interne WHERE nomtable = @nomtable AND vno_interne = @vno_interne";
                pCommand.CommandText = SQLDebug;
                pCommand.Parameters.Clear();
                AjouteParametre(pCommand, "rno_interne", RNoInterne);
                AjouteParametre(pCommand, "nomtable", table);
                AjouteParametre(pCommand, "vno_interne", VNoInterne);

                // Zero rows updated means the row vanished between the insert and the update,
                // which is treated as an error.
                if (pCommand.ExecuteNonQuery() == 0)
                {
                    throw new UEG_Exception(0x1000005, pCommand.CommandText);
                }
            }
            catch (Exception E)
            {
                throw new UEG_Exception(E, 0x1000005, SQLDebug);
            }
            finally
            {
                if (pCommand != null) pCommand.Dispose();
            }
        }

        /// <summary>
        /// Vide le buffer de mapping
        /// </summary>
        public static void ClearBuffer()
        {
            // Drops both caches together so the next ChargerMappage reloads table names from the
            // database.
            lock (ObjSync)
            {
                _DicNurMapping.Clear();
                _DicMapping = null;
            }
        }

        /// <summary>
        /// Charge le mapping
        /// </summary>
        protected bool ChargerMappage(string PTable)
        {
            // Table names are loaded once per NUR and licence pair into the shared cache; callers
            // must hold ObjSync, as every caller here does.
            string key = string.Format("{0}-{1}", NUR, _Operation._Environment.Daemon.Licence.LicenceID);

            // On charge le cache
            if (_DicMapping == null)
            {
                _DicMapping = new Dictionary<string, bool>();
                _RechercheMapping(_DicMapping);
                _DicNurMapping.Add(key, true);
            }
            else
            {
                if (!_DicNurMapping.ContainsKey(key))
                {
                    _RechercheMapping(_DicMapping);
                    _DicNurMapping.Add(key, true);
                }
            }

            string testPTable = string.Format("{0}-{1}-{2}", PTable, NUR, _Operation._Environment.Daemon.Licence.LicenceID);
            // True means "skip mapping": the table has no mapping rows, or the instruction's own
            // table starts with an underscore (note this tests Table, not PTable).
            return (!_DicMapping.ContainsKey(testPTable) || Table[0] == '_');
        }

        /// <summary>
        /// Effectue la traduction des numéros interne en fonction de la zone de mappage
        /// </summary>
        /// <param name="VNoInterne">Numéro dans l'instruction</param>
        /// <returns>Numéro interne local</returns>
        public virtual string _ReturnRNoInterne(string champ, string VNoInterne, string Table)
        {
            lock (ObjSync)
            {
                
                // Shortcut avoids a query for tables known to have no mapping.
                if (ChargerMappage(Table)) return VNoInterne;

                // "null" and "%nil%" are placeholder values and are returned unmapped.
                if (VNoInterne != "null" && VNoInterne != "%nil%")
                {
                    IDbCommand RNoInterne = _Operation._SqlConnection.CreateCommand();

                    try
                    {
                        RNoInterne.CommandText = "SELECT rno_interne FROM mappage WHERE nomtable = @nomtable AND vno_interne = @vno_interne";
                        AjouteParametre(RNoInterne, "nomtable", Table);
                        AjouteParametre(RNoInterne, "vno_interne", VNoInterne);
                        object obj = RNoInterne.ExecuteScalar();
                        // Follows chains: if a maps to b and b to c, a resolves to c. A cycle in
                        // mappage would recurse without end.
                        if (obj != null) return _ReturnRNoInterne(champ, obj.ToString(), Table);
                        return VNoInterne;
                    }
                    catch (Exception Ex)
                    {
                        throw new UEG_Exception(Ex, 0x1000003, RNoInterne.CommandText);
                    }
                }

                return VNoInterne;
            }
        }

        /// <summary>
        /// Change les numéros d'une colonne pour beaucoups
        /// </summary>
        /// <param name="Champ">champ</param>
        /// <param name="Objs">Liste d'objet</param>
        protected void TraitementMasseMappage(string Table, string Champ, IEnumerable<IMasseMappableObject> Objs)
        {
            lock (ObjSync)
            {
                
                // Loads all mappings for the table in one query instead of one per object.
                if (ChargerMappage(Table)) return;

                IDbCommand RNoInterne = _Operation._SqlConnection.CreateCommand();

                try
                {
                    RNoInterne.CommandText = "SELECT rno_interne, vno_interne FROM mappage WHERE nomtable = @nomtable";
                    AjouteParametre(RNoInterne, "nomtable", Table);
                    Dictionary<string, string> dicZonesMappage = new Dictionary<string, string>();
                    IDataReader Rdr = RNoInterne.ExecuteReader();

                    try
                    {
                        while (Rdr.Read()) dicZonesMappage.Add(Rdr.GetString(1), Rdr.GetString(0));
                    }
                    finally
                    {
                        if (Rdr != null) Rdr.Close();
                        Rdr = null;
                    }

                    string oldNumero;
                    foreach (IMasseMappableObject A in Objs)
                    {
                        oldNumero = A.GetNo(Champ);
                        // Empty numbers are left as they are.
                        if (oldNumero != "")
                            A.ChangeNo(Champ, RetourMapping(dicZonesMappage, oldNumero));
                    }
                }
                catch (Exception Ex)
                {
                    throw new UEG_Exception(Ex, 0x1000003, RNoInterne.CommandText);
                }
            }
        }

        /// <summary>
        /// Change les numéros d'une colonne pour beaucoups
        /// </summary>
        /// <param name="Numeros">Liste des numéros</param>
        protected List<string> TraitementMasseMappage(List<string> Numeros)
        {
            lock (ObjSync)
            {
                
                // This overload always uses the instruction's own Table.
                if (ChargerMappage(Table)) return Numeros;

                IDbCommand RNoInterne = _Operation._SqlConnection.CreateCommand();

                try
                {
                    RNoInterne.CommandText = "SELECT rno_interne, vno_interne FROM mappage WHERE nomtable = @nomtable";
                    AjouteParametre(RNoInterne, "nomtable", Table);
                    Dictionary<string, string> dicZonesMappage = new Dictionary<string, string>();
                    IDataReader Rdr = RNoInterne.ExecuteReader();

                    try
                    {
                        while (Rdr.Read()) dicZonesMappage.Add(Rdr.GetString(1), Rdr.GetString(0));
                    }
                    finally
                    {
                        if (Rdr != null) Rdr.Close();
                        Rdr = null;
                    }

                    List<string> listeRetour = new List<string>();
                    foreach (string A in Numeros)
                    {
                        listeRetour.Add(RetourMapping(dicZonesMappage, A));
                    }

                    return listeRetour;
                }
                catch (Exception Ex)
                {
                    throw new UEG_Exception(Ex, 0x1000003, RNoInterne.CommandText);
                }
            }
        }

        /// <summary>
        /// Fait le mappage sur le numéro par rapport au numéro initiale
        /// </summary>
        /// <param name="dicMappage">dictionnaire de mapping</param>
        /// <param name="No">numéro</param>
        /// <returns>NUmero mappé</returns>
        private string RetourMapping(Dictionary<string, string> dicMappage, string No)
        {
            if (dicMappage.ContainsKey(No))
            {
                // Same chain-following as _ReturnRNoInterne, applied in memory; a cycle would
                // overflow the stack.
                return RetourMapping(dicMappage, dicMappage[No]);
            }
            return No;
        }
        #endregion

        #region Logs
        /// <summary>
        /// Log un message d'information
        /// </summary>
        /// <param name="Msg">Message d'information</param>
        protected void _LogInfos(string Msg)
        {
            _Operation._Environment.Daemon.Information(Msg);
        }

        /// <summary>
        /// Log un avertissement
        /// </summary>
        /// <param name="Err">Exception</param>
        protected void LogWarning(Exception Err)
        {
            _Operation._Environment.Daemon.AddLogWarning(Err);
        }

        /// <summary>
        /// Log une erreur
        /// </summary>
        /// <param name="Err">Exception</param>
        protected void LogError(Exception Err)
        {
            _Operation._Environment.Daemon.AddLogError(Err);
        }
        #endregion

        #region Comparateurs
        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns>new instance</returns>
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns>new instance</returns>
        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        /// <summary>
        /// Compares with another object
        /// </summary>
        /// <param name="obj">other</param>
        /// <returns>value</returns>
        public int CompareTo(Object obj)
        {
            if (obj is Instruction)
            {
                // The other instruction is cloned and given this id so the id never affects the
                // comparison and the original is left untouched.
                Instruction Instr = (Instruction)(obj as Instruction).Clone();
                Instr._IdInsttruction = _IdInsttruction;
                return AutoObject.StaticCompareTo(this, Instr);
            }
            // Non-instructions are ordered by type name; a null obj throws here.
            return GetType().ToString().CompareTo(obj.GetType().ToString());
        }

        /// <summary>
        /// Compares with another object
        /// </summary>
        /// <param name="obj">other</param>
        /// <returns>value</returns>
        public int CompareTo(Hashtable Analyse, Object obj)
        {
            if (obj is Instruction)
            {
                Instruction Instr = (Instruction)(obj as Instruction).Clone();
                Instr._IdInsttruction = _IdInsttruction;
                return AutoObject.StaticCompareTo(Analyse, this, Instr);
            }
            return GetType().ToString().CompareTo(obj.GetType().ToString());
        }
        #endregion

        #region Id
        /// <summary>
        /// Recherche une instruction à partir de son Magic
        /// </summary>
        /// <param name="IdInsttruction">ID de l'instruction</param>
        /// <returns>L'instruction si elle a été trouvée, ou null sinon</returns>
        protected internal Instruction _RechIdInst(uint IdInsttruction)
        {
            Instructions Instructions = _DernierList();

            // The id index is built lazily from the operation's whole instruction tree, once per
            // operation space.
            if (_Operation._EspaceOperation._DicID == null)
            {
                _Operation._EspaceOperation._DicID = new Dictionary<UInt32, Instruction>();
                _ImplemanteDicID(Instructions);
            }

            try
            {
                // An unknown id returns null instead of throwing.
                return _Operation._EspaceOperation._DicID[IdInsttruction];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Implement ID dictionnary
        /// </summary>
        /// <param name="Instructions"></param>
        protected internal void _ImplemanteDicID(Instructions Instructions)
        {
            foreach (Instruction I in Instructions)
            {
                // Duplicate ids across the tree make Add throw.
                _Operation._EspaceOperation._DicID.Add(I.IdInsttruction, I);
                if (I.Instructions.Count > 0)
                {
                    _ImplemanteDicID(I.Instructions);
                }
            }
        }

        /// <summary>
        /// Retourne la liste d'instructions parente
        /// </summary>
        /// <returns>Liste des instructions</returns>
        protected internal Instructions _DernierList()
        {
            return _Operation.Instructions;
        }
        #endregion

        /// <summary>
        /// Recherche le mapping
        /// </summary>
        /// <param name="DicMapping"></param>
        protected void _RechercheMapping(Dictionary<string, bool> DicMapping)
        {
            IDbCommand RNoInterne = _Operation._SqlConnection.CreateCommand();
            RNoInterne.CommandText = "SELECT DISTINCT nomtable FROM mappage";
            IDataReader Rdr = null;

            try
            {
                Rdr = RNoInterne.ExecuteReader();
                while (Rdr.Read())
                {
                    // Keys combine table, NUR and licence in the same "table-NUR-licence" form as
                    // ChargerMappage's test key.
                    string key = string.Format("{0}-{1}-{2}", Rdr.GetString(0), NUR, _Operation._Environment.Daemon.Licence.LicenceID);
                    if (!DicMapping.ContainsKey(key)) DicMapping.Add(key, true);
                }
            }
            finally
            {
                if (Rdr != null) Rdr.Close();
                Rdr = null;
            }
        }

        #region Gestion des requetes de mise à jour des synonymes
        /// <summary>
        /// Retourne une liste de requetes pour la table parent
        /// </summary>
        /// <param name="table">Nom de la table</param>
        /// <param name="OldNo">Ancien numéro</param>
        /// <param name="NewNo">Nouveau numéro</param>
        /// <returns>La liste des requetes</returns>
        public List<string> GenerationQuery(string table, string OldNo, string NewNo)
        {
            List<string> List = new List<string>();
            InfoTable Infos;

            Infos = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(table);
            if (Infos != null)
            {
                InfoTable foreignInfos;
                string Query;
                foreach (DescriptionRelation R in Infos.RelationDescendante)
                {
                    // Relations whose name starts with "view" are skipped; shorter names are
                    // checked without Substring so it cannot throw.
                    if (R.Name.Length < 4 || R.Name.Substring(0, 4).ToLower() != "view")
                    {
                        foreignInfos = _Operation._Environment.Daemon.SqlPool.BaseSchema.ReturnObject(R.ForeignTable);
                        // Only the first foreign column is updated; values are escaped since this
                        // SQL is built as text. A relation to a table missing from the schema
                        // throws here.
                        Query = string.Format("UPDATE {0} SET {1} = {2} WHERE {1} = {3}", R.ForeignTable, foreignInfos.Champs[R.ForeignIndex[0]].Nom, EchappeSql(NewNo), EchappeSql(OldNo));
                        List.Add(Query);
                    }
                }
            }

            return List;
        }
        #endregion

        #region Execution
        /// <summary>
        /// Passage de requete SQL
        /// </summary>
        protected void AddUpdate(IInstructionCascade Ins)
        {
            // An instruction that refuses to cascade marks the queued one as a replicator
            // instruction.
            if (this is IInstructionCascade && !(this as IInstructionCascade).DoCascade())
                Ins.SetReplicateurInstruction();

            // On stop la cascade si on est sur un tlr
            if (_Operation._Environment.Daemon.IsTLR) 
            {
                Ins.StopCascade();
            }

            AddDifferer(TagOperation.UpDate, Ins.GetInstruction());
        }


        /// <summary>
        /// Passage d'une requete SQL pour traitement
        /// </summary>
        protected void _Execute(string Query, SQLDirectReader.DataTraitmentEventHandler DatasTraitment)
        {
            SQLDirectReader Rdr = new SQLDirectReader(new SqlDirectConnection(_Operation._Environment.Daemon.SqlPool, _Operation._SqlConnection), Query);
            Rdr.DatasTraitment += DatasTraitment;
            Rdr.Execute(_Operation._OperationProgressTraitment);
        }
        #endregion

        #region Differer
        /// <summary>
        /// Ajoutes l'instruction à travailler en différer
        /// </summary>
        /// <param name="TagOperation">Type de l'opération</param>
        /// <param name="instruction">Instruction</param>
        /// <param name="Key">Clef de la liste</param>
        /// <param name="Unique">Si on a une seule instruction</param>
        /// <param name="MaxInstruction">Nombre d'instruction maximum</param>
        protected void AddDifferer(TagOperation TagOperation, Instruction instruction, string Key = "", bool Unique = false, int MaxInstruction = 30)
        {
            Instructions instrs = new Instructions();
            instrs.Add(instruction);
            AddDifferer(TagOperation, instrs, Key, Unique, MaxInstruction);
        }

        /// <summary>
        /// Ajoutes l'instruction à travailler en différer
        /// </summary>
        /// <param name="TagOperation">Type de l'opération</param>
        /// <param name="instruction">Instruction</param>
        /// <param name="Key">Clef de la liste</param>
        /// <param name="Unique">Si on a une seule instruction</param>
        /// <param name="MaxInstruction">Nombre d'instruction maximum</param>
        protected void AddDifferer(TagOperation TagOperation, Instructions instructions, string Key = "", bool Unique = false, int MaxInstruction = 30)
        {
            bool Crear = false;

            if(!_Operation._EspaceOperation._DicOperation.ContainsKey(TagOperation))
            {
                _Operation._EspaceOperation._DicOperation.Add(TagOperation, new Dictionary<string, List<RepJob>>());
            }

            if(!_Operation._EspaceOperation._DicOperation[TagOperation].ContainsKey(Key))
            {
                _Operation._EspaceOperation._DicOperation[TagOperation].Add(Key, new List<RepJob>());
                Crear = true;
            }

            // With Unique, instructions are only queued the first time the key is seen; later
            // calls are dropped.
            if (!Unique || (Crear && Unique))
            {
                int count = _Operation._EspaceOperation._DicOperation[TagOperation][Key].Count;
                // A new job starts when Unique, when the list is empty, or when the last job holds
                // more than MaxInstruction; with the default 30 a job can reach 31 before
                // rollover.
                if (Unique || count == 0 || _Operation._EspaceOperation._DicOperation[TagOperation][Key][count - 1].Instructions.Count > MaxInstruction)
                    _Operation._EspaceOperation._DicOperation[TagOperation][Key].Add(RepJobDif(TagOperation, instructions, Key));
                else
                {
                    _Operation._EspaceOperation._DicOperation[TagOperation][Key][count - 1].Instructions.Add(instructions);
                }
            }
        }

        /// <summary>
        /// Création de RepJob
        /// </summary>
        /// <param name="Instruction">Instruction</param>
        /// <returns>RepJobDif/param>
        private RepJob RepJobDif(TagOperation TagOperation, Instruction Instruction, string Key)
        {
            Instructions instrs = new Instructions();
            instrs.Add(Instruction);
            return RepJobDif(TagOperation, instrs, Key);
        }

        /// <summary>
        /// Création de RepJob
        /// </summary>
        /// <param name="Instructions">Instructions</param>
        /// <returns>RepJobDif/param>
        private RepJob RepJobDif(TagOperation TagOperation, Instructions Instructions, string Key)
        {
            RepJob rjJob = new RepJob(Instructions);
            rjJob.F = OperationFlag.OFDiffOperation;

            switch (TagOperation)
            {
                case TagOperation.Solde:
                    rjJob.No_Magasins = _Operation.No_Magasins;
                    rjJob.Priority = RepPriorities.RepSchedule;
                    break;
                case TagOperation.PlanAchat:
                    rjJob.No_Magasins = _Operation.No_Magasins;
                    rjJob.Priority = RepPriorities.RepSchedule;
                    break;
                case TagOperation.ArticleInv:
                    rjJob.No_Magasins = _Operation.No_Magasins;
                    rjJob.Priority = RepPriorities.HighPriority;
                    break;
                case TagOperation.SoldeGenerationArticle:
                    // For this tag the key is used as the single target store number.
                    rjJob.No_Magasins = new string[] { Key };
                    rjJob.Priority = RepPriorities.LowPriority;
                    break;
                default:
                    rjJob.No_Magasins = _Operation.No_Magasins;
                    rjJob.Priority = _Operation.Priority;
                    break;
            }
            
            // Every deferred job is flagged automatic and starts with OA set to 0.
            rjJob.OA = 0;
            return rjJob;
        }
        #endregion
        #endregion
    }
}
