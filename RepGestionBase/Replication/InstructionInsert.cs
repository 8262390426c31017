using System;
using System.Data;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using logger;
using TemplateObjet;
using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Insert instruction that allocates a per-site internal key when none is supplied, runs its
    /// auto-calculations, then replays its child instructions in replicator mode.
    /// </summary>
    [Serializable()]
    public class InstructionInsert : InstructionIU
    {
        [XmlArray("AutoCs"), XmlArrayItem("AutoC")]
        public AutoCalCuls AutoCalCuls { get { return _AutoCalCuls; } }
        /// <summary>
        /// Filled by the constructors taking AutoCalCul values; each is run before the key is
        /// allocated in _WriteSql.
        /// </summary>
        protected AutoCalCuls _AutoCalCuls = new AutoCalCuls();

        #region contructeurs
        public InstructionInsert() { }
        public InstructionInsert(string table, params Field[] fields) : base(table, fields) { }
        public InstructionInsert(string table, Fields fields) : base(table, fields) { }
        public InstructionInsert(string table, Field[] fields, params AutoCalCul[] AutoCalCul) : this(table, fields) { _AutoCalCuls.AddRange(AutoCalCul); }
        public InstructionInsert(string table, Fields fields, params AutoCalCul[] AutoCalCul) : this(table, fields) { _AutoCalCuls.AddRange(AutoCalCul); }
        #endregion

        #region Méthodes
        /// <summary>
        /// Builds "INSERT INTO table (a ,b) VALUES (x, y)"; assumes at least one field, since both
        /// trims remove two characters unconditionally.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            //INSERT INTO client (champs1, champs2) VALUES (37, "Lui")
            StringBuilder strsql = new StringBuilder(); //'on utilise un stringbuilder car il gère les modification de chaine de caractère plus rapide

            //entete de la requete
            strsql.Append("INSERT INTO ");
            strsql.Append(_Table);
            strsql.Append(" (");

            //on parcours la liste des champs pour établir la liste des champs à modifier
            foreach (Field item in _Fields) strsql.AppendFormat("{0} ,", item.Champ);
            // Each name is followed by " ,", so removing two characters drops exactly the last
            // separator; with no fields this would cut into "( ".
            strsql = strsql.Remove(strsql.Length - 2, 2); //on supprime la dernière virgule de séparation
            strsql.Append(") VALUES (");

            //on parcours la liste des champs pour établir la liste des valeurs
            foreach (Field item in _Fields)
            {
                // Pour permetre l'insert dans une table avec une unicité sur une colonne texte
                if (item as AutoIncrementStringField != null && TypeInstruction == TypeInstruction.Requete)
                    ((AutoIncrementStringField)item).AssureUnicity(_Operation._OperationProgressTraitment, _Operation._SqlConnection, Table);

                strsql.Append(item.SafeValue(this._Operation._Environment, _Operation._SqlConnection, false));
                strsql.Append(", ");
            }

            strsql = strsql.Remove(strsql.Length - 2, 2);//on supprime la dernière virgule de séparation
            strsql.Append(")");

            return strsql.ToString();
        }

        /// <summary>
        /// Replicator mode goes through the existence and unique-field checks; any other mode
        /// allocates a new internal key if none is given and inserts directly.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, Table);
            if (TypeInstruction == TypeInstruction.Replicateur) WriteSqlReplicateur();
            else
            {
                //calcul des clés automatiques                
                foreach (var AutoCalCul in _AutoCalCuls) AutoCalCul.CalCul(this, NoReturns, Operation._EspaceOperation._DicMagic);
                // A key already present in the fields is kept as is, so replicated rows keep the
                // number assigned on their origin site.
                if (!RechercheNoInterne())
                {
                    NoReturn.No_Interne = CalNoInterne();
                    string NoInterneStr = NoReturn.No_Interne.ToString();
                    _Fields.Add(new Field(ChampInterne(), NoInterneStr));
                    // The new key is both added as a field and forced, so the SQL and the returned
                    // NoReturn carry the same number.
                    _ForceNoInterne(NoInterneStr);
                }

                _Execute();

            }
            // Set before the children run so that a later replay of this instruction takes the
            // replicator path.
            TypeInstruction = TypeInstruction.Replicateur;

            if (Instructions.Count != 0)
            {

                foreach (Instruction Instruction in Instructions)
                {
                    Instruction._WriteSql(Operation, Version, NoReturns);
                }
            }

            // Added after the children, so their NoReturns come before this one in the list.
            NoReturns.Add(NoReturn);
        }

        [NonSerialized()][XmlIgnore] static readonly object ObjSyncMaxNoInterne = new object();
        /// <summary>
        /// Process-wide cache of the last allocated internal key, keyed "table-NUR-licence"; every
        /// access goes through ObjSyncMaxNoInterne.
        /// </summary>
        [NonSerialized()][XmlIgnore] static Dictionary<string, Int64> _ListeH = new Dictionary<string, Int64>(); //list des valeurs du maximum

        /// <summary>
        /// Replay path: skips rows already present, turns a clash on a unique field into an update,
        /// and otherwise inserts.
        /// </summary>
        protected void WriteSqlReplicateur()
        {
            _ChangeNumeroKey();

            // On test si la ligne a déjà été ajouté à celle-ci
            if (!_Exist())
            {
                //On teste l'existance de la ligne, si elle existe pas on l'ajoutée sinon, on effectue une modification
                if (!_ExistChampUnique())
                {
                    // On test la présence d'une clef unique
                    _Execute();

                    //Si le site participant est BASE CENTRALE lors de l'insertion 
                    //d'un article, il faut creer une instruction de type insert to update pour le No_Article pour realiser
                    //le mappage dans les changement. En effet la replicateur regardera le dernier changement effectué pour un no_article 
                    //et mettra a jour ce champ dans l'instruction de type insert to update

                    if (_Operation._Environment.Daemon.IsTLR && _ForceUpdateMaster)
                    {
                        //On fait une liste des champs sans les champs Uid
                        Fields NewFields = new Fields();
                        foreach (Field Field in _Fields)
                        {
                            // Uid fields and the internal key are left out so the update never
                            // overwrites the receiving site's own identifiers.
                            if (Field as UField != null) continue;
                            if (Field.Champ == _ChampInterne) continue;
                            NewFields.Add(Field);
                        }

                        if (NewFields.Count > 0)
                        {
                            //Récupère les champs uniques depuis la liste des champs de l'instruction
                            string ChampU = _ReturnChampUnique(ref NewFields);
                            InstructionUpdate Instr = new InstructionUpdate(_Table, NewFields, ChampU);

                            AddUpdate(Instr); // le AddUpdate est generique dans Instruction 
                        }
                    }
                }
                else
                {
                    //Récupère l'instruction pour la modification
                    Fields NewFields = new Fields();
                    foreach (Field Field in _Fields)
                    {
                        //  Test la présence d'un Uid dans le fied
                        if (Field as UField != null) continue;
                        if (Field.Champ == _ChampInterne) continue;
                        NewFields.Add(Field);
                    }

                    if (NewFields.Count > 0)
                    {
                        //Récupère les champs uniques depuis la liste des champs de l'instruction
                        string ChampU = _ReturnChampUnique(ref NewFields);
                        // The incoming internal key is needed to map it onto the existing row's
                        // key found through the unique field.
                        string NI_Value = _Fields.ValeurChamp(_ChampInterne);

                        // Gestion du mappage selon les paramètres envoyés...
                        _GestionMappage(NI_Value, ChampU);

                        // On teste le type du site TLR
                        if (_Operation._Environment.Daemon.IsTLR)
                        {
                            InstructionUpdate Instr = new InstructionUpdate(_Table, NewFields, ChampU);
                            AddUpdate(Instr);// le AddUpdate est generique dans Instruction 
                        }
                    }
                }
            }
            else
            {
                // Mise en place des messages d'alerte
                LogWarning(new FENBEZO_Exception(Error.UEGE_IMPOSSIBLE_RECORD_ALREADY_EXISTE, 
                                             Table, _Fields.ValeurChamp(_ChampInterne)
                                            ));
            }
        }

        protected bool RechercheNoInterne()
        {
            return RechercheNoInterne(Table);
        }

        /// <summary>
        /// True when the fields already carry a value for the internal-key column; an empty value
        /// counts as absent.
        /// </summary>
        protected bool RechercheNoInterne(string autretable)
        {
            string ChampMax = ChampInterne(autretable);
            string MaxInterne = _Fields.ValeurChamp(ChampMax);
            return (MaxInterne != "");
        }

        /// <summary>
        /// The low 14 bits (0x3FFF) hold the site number NUR, the rest a counter; this steps the
        /// counter by one and reapplies NUR. Example with NUR 5: 0x8005 -&gt; 0x8000 + 0x4000 + 5 =
        /// 0xC005.
        /// </summary>
        public Int64 IncNoInterne(Int64 NoInterne)
        {
            return (NoInterne & ~0x3FFFL) + 0x4000L + NUR;
        }

        /// <summary>
        /// Seeds the cache from the database: the larger of the highest key ending in NUR within
        /// the table and the value stored in maxtable, then caches it.
        /// </summary>
        public static Int64 PreLoadMaxNoInterne(IDbConnection SqlConnection, string Table, string NoInterneField, string LicenceID, int NUR)
        {
            IDbCommand Command = SqlConnection.CreateCommand();

            Int64 MaxInterne = 0;
            Int64 maxNoInterneTable = 0;

            int tmpcnt = 0;

            // Held across both queries and the cache update so no concurrent allocation can read a
            // stale maximum in between.
            lock (ObjSyncMaxNoInterne)
            {
                #region MaxNoInterne Table
                try
                {
                    // On met le CommandTimeout à 3 heures pour éviter une Exception lorsque le serveur est trop long
                    Command.CommandTimeout = 3*60*60;
                    // On calcul max(no_interne & ~0x3FFF avec 0x3FFF = 16383
                    Command.CommandText = string.Format("SELECT CASE WHEN max({1} & ~{0}) + {2} is null THEN {2} ELSE max({1} & ~{0})+ {2} END FROM {3} WHERE {1} & {0} = {2}", 
                                                                        EspaceOperation.MASK, NoInterneField, NUR, Table);

                    MaxInterne = Convert.ToInt64(Command.ExecuteScalar());

                    Command.CommandText = String.Format("SELECT max_no_interne FROM maxtable WHERE NomTable = '{0}'", Table == null ? null : Table.Replace("'", "''"));
                    IDataReader DataReader = Command.ExecuteReader();
                    try
                    {
                        // If several maxtable rows match, the last one read wins; tmpcnt only
                        // counts them.
                        while (DataReader.Read())
                        {
                            maxNoInterneTable = DataReader.GetInt64(0);
                            tmpcnt++;
                        }
                    }
                    catch (Exception e)
                    {
                        throw new FENBEZO_Exception(e, Error.UEGE_REQUEST_EXECUTION_ERROR, new object[] { Command.CommandText });
                    }
                    finally
                    {
                        DataReader.Close();
                    }
                }
                catch (Exception e)
                {
                    throw new FENBEZO_Exception(e, Error.UEGE_REQUEST_EXECUTION_ERROR, new object[] { Command.CommandText });
                }
                finally
                {
                    Command.Dispose();
                }

                // A stored maximum whose low 14 bits are not this site's NUR means the table
                // belongs to another site numbering; a zero (no row) is accepted.
                if (((maxNoInterneTable & 0x3FFF) != NUR) && (maxNoInterneTable != 0))
                    throw new FENBEZO_Exception(Error.UEGE_ERROR_NUR, NUR, (maxNoInterneTable & 0x3FFF), maxNoInterneTable);

                if (MaxInterne < maxNoInterneTable) MaxInterne = maxNoInterneTable;

                #endregion

                SetMaxNoInterne(MaxInterne, Table, NUR, LicenceID);
                // Checked after caching, so a zero is stored in the cache before the exception is
                // thrown.
                if (MaxInterne == 0) throw new FENBEZO_Exception(Error.UEGE_REQUEST_EXECUTION_ERROR, "no_interne = 0");
                return MaxInterne;
            }
        }

        /// <summary>
        /// Returns the next internal key for this table and site, reading the database only when
        /// the cache holds no value (0).
        /// </summary>
        public Int64 CalNoInterne()
        {
            lock (ObjSyncMaxNoInterne) // Permet se proteger dans le cas d'un multithreadingue
            {
                var MaxInterne = GetMaxNoInterne();

                // Résolution du problème d'utilisation de la variable static MaxInterne pour le calcul du NoInterne 
                //  lorsque les cliens font des import de DailyUpdate sur leurs BD.
                // Pour palier à ce problème il faut passer initialiser ListeH
                if (MaxInterne == 0) // Variable non initialisée
                {
                    #region MaxNoInterne Table
                    Int64 MaxNoInterneTable = 0;

                    int Count = 0;
                    IDbCommand Command = this._Operation._SqlConnection.CreateCommand();
                    try
                    {
                        Command.CommandTimeout = 10800; // 3 heures (evite un timeout sur des requetes dans la table "place")
                        // COALESCE gives NUR on an empty table, so the first key after
                        // incrementing is 0x4000 + NUR.
                        Command.CommandText = string.Format("SELECT COALESCE(MAX({1} & ~{0}), 0) + {2} FROM {3} WHERE {1} & {0} = {2}", EspaceOperation.MASK, _ChampInterne, NUR, _Table);

                        MaxInterne = Convert.ToInt64(Command.ExecuteScalar());
                        
                        Command.CommandText = String.Format("SELECT max_no_interne FROM maxtable WHERE NomTable = '{0}'", _Table == null ? null : _Table.Replace("'", "''"));
                        IDataReader DataReader = Command.ExecuteReader();
                        try
                        {
                            while (DataReader.Read())
                            {
                                MaxNoInterneTable = DataReader.GetInt64(0);
                                Count++;
                            }
                        }
                        catch (Exception e)
                        {
                            throw new FENBEZO_Exception(e, Error.UEGE_REQUEST_EXECUTION_ERROR, Command.CommandText);
                        }
                        finally
                        {
                            DataReader.Close();
                        }
                    }
                    catch (Exception e)
                    {                        
                        throw new FENBEZO_Exception(e, Error.UEGE_REQUEST_EXECUTION_ERROR, Command.CommandText);
                    }
                    finally
                    {
                        Command.Dispose();
                    }

                    // Same site check as in PreLoadMaxNoInterne: a nonzero stored maximum must end
                    // with this site's NUR.
                    if (((MaxNoInterneTable & 0x3FFF) != NUR) && (MaxNoInterneTable != 0))
                        throw new FENBEZO_Exception(Error.UEGE_ERROR_NUR, NUR, (MaxNoInterneTable & 0x3FFF), MaxNoInterneTable);


                    if (MaxInterne < MaxNoInterneTable) MaxInterne = MaxNoInterneTable;
                    #endregion

                    // No maxtable row yet, so the entry is flagged Insert to have a row created
                    // rather than updated.
                    if (Count == 0) // la table n'existe pas encore dans la table max_no_interne
                    {
                        // la clef de dico et la valeur de max sont egales a la valeur calculee

                        if (!_Operation._EspaceOperation._DicInfoTableMax.ContainsKey(_Table))
                        {
                            Operation.InfoTableMax infotablemax = new Operation.InfoTableMax();
                            infotablemax.Insert = true;
                            infotablemax.Table = _Table;
                            infotablemax.Max = MaxInterne.ToString();

                            _Operation._EspaceOperation._DicInfoTableMax.Add(_Table, infotablemax);
                        }
                        else
                        {
                            _Operation._EspaceOperation._DicInfoTableMax[_Table].Max = MaxInterne.ToString();
                        }
                    }
                }

                // Increment and cache under the same lock, so two callers never receive the same
                // key.
                MaxInterne = IncNoInterne(MaxInterne);
                SetMaxNoInterne(MaxInterne);

                if (MaxInterne == 0)
                    throw new FENBEZO_Exception(Error.UEGE_REQUEST_EXECUTION_ERROR, "maxNoInterne = 0");

                // On ajout dans la liste des tables demandant un incrément dans la table max_no_interne
                if (!_Operation._EspaceOperation._DicInfoTableMax.ContainsKey(_Table))
                {
                    Operation.InfoTableMax infotablemax = new Operation.InfoTableMax();
                    infotablemax.Insert = false;
                    infotablemax.Table = _Table;
                    infotablemax.Max = MaxInterne.ToString();

                    _Operation._EspaceOperation._DicInfoTableMax.Add(_Table, infotablemax);
                }
                else
                {
                    _Operation._EspaceOperation._DicInfoTableMax[_Table].Max = MaxInterne.ToString();
                }

                return MaxInterne;
            }
        }

        public static Int64 GetMaxNoInterne(string Table, string LicenceID, int NUR)
        {
            // The key order here (table, NUR, licence) must match the one built in
            // SetMaxNoInterne.
            string Key = String.Format("{0}-{1}-{2}", Table, NUR, LicenceID);

            lock (ObjSyncMaxNoInterne)
            {
                if (_ListeH.ContainsKey(Key)) return _ListeH[Key];
                else return 0;
            }
        }

        protected virtual Int64 GetMaxNoInterne()
        {
            return GetMaxNoInterne(_Table, _Operation._Environment.Daemon.Licence.LicenceID, NUR);
        }

        protected virtual void SetMaxNoInterne(Int64 value)
        {
            SetMaxNoInterne(value, _Table, NUR, _Operation._Environment.Daemon.Licence.LicenceID);
        }

        protected static void SetMaxNoInterne(Int64 value, string Table, int NUR, string LicenceID)
        {
            string Key = String.Format("{0}-{1}-{2}", Table, NUR, LicenceID);

            lock (ObjSyncMaxNoInterne)
            {
                if (_ListeH.ContainsKey(Key)) _ListeH[Key] = value;
                else _ListeH.Add(Key, value);
            }
        }

        /// <summary>
        /// Emptying the cache forces the next CalNoInterne for each table to reread the maximum
        /// from the database.
        /// </summary>
        public static void ClearBuffer()
        {
            lock (ObjSyncMaxNoInterne)
            {
                _ListeH.Clear();
            }
        }
        #endregion
    }
}
