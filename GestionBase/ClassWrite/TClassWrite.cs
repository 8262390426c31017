/*
 * Maps an object to one database row by reflection over its prefixed private fields, and builds
 * both the SQL that loads it and the instructions that write it back. Reading starts at Read or
 * ExecuteReader. These assemble a SELECT that joins each non-list linked object in _ListClass and
 * run it through a SQLDirectReader. Construction and AutoRemplisage then fill the objects from the
 * rows, and a separate query runs for each linked list found along the way. Writing starts at
 * InstructionWrite, which turns the fields into an insert when the key is empty or an update
 * otherwise, and nests the instructions of linked objects. Around a query that joins more tables
 * than the PostgreSQL geqo_threshold setting, that setting is raised and then restored, through
 * one static value shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using logger;
using TemplateObjet;
using RepGestionBase.Replication;
using RepGestionSQL;
using DalvaFen;


namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Derived classes declare their columns as private or internal fields named with a
    /// three-character prefix, and the type name without its first letter is the table name.
    /// </summary>
    public abstract class TClassWrite : ITClassWrite, IAutoObject, ICloneable, IComparable
    {
        public delegate void PTClassWrite(TClassWrite ClassWrite);

        /// <summary>
        /// Carries the list that hooked instructions are added to. For an object that writes
        /// itself, this is the nested list of its own instruction; otherwise it is the list
        /// InstructionWrite returns.
        /// </summary>
        public class InstructionsRenderedEventArgs
        {
            public readonly Instructions RenderedInstructions = null;
            internal InstructionsRenderedEventArgs(Instructions RenderedInstructions)
            {
                this.RenderedInstructions = RenderedInstructions;
            }
        }

        /// <summary>
        /// Delegate handling the InstructionsRendered event
        /// </summary>
        /// <param name="Source">The object whose instructions were rendered</param>
        /// <param name="Args">The event parameter</param>
        public delegate void
         InstructionsRenderedEventHandler(TClassWrite Source, InstructionsRenderedEventArgs Args)
        ;
        /// <summary>
        /// Event triggered when instructions have just been rendered.
        /// </summary>
        public event InstructionsRenderedEventHandler InstructionsRendered = null;
        /// <summary>
        /// Set this field to add implicit intructions to the rendered one. This enable to hook this process.
        /// </summary>
        public Instructions InstructionsToRender = null;

        /// <summary>
        /// Field name prefixes read by ListeDesChamps: _C_ marks a plain column, _U_ a column
        /// selected as UPPER(...), and _I_ the key column. The rest of the name after the three
        /// characters is the column name.
        /// </summary>
        protected const string DebutChamp = "_C_";
        protected const string DebutUChamp = "_U_";
        protected const string DebutNoInterne = "_I_";

        /// <summary>
        /// List of the fields of the instruction
        /// </summary>
        protected internal List<ChampTCW> _ListChamps = null; // RwArrayClone

        /// <summary>
        /// An array of declared auto calc members
        /// </summary>
        protected internal AutoCalCul[] _AutoCalCul = new AutoCalCul[0]; // AArrayClone

        /// <summary>
        /// Tells if the object is modifed and need Update to be written
        /// </summary>
        protected internal bool _Modifier = false; // Boolean Clone

        /// <summary>
        /// The last instruction produced by InstructionWrite, kept so that a linked object such as
        /// TListeSequencePhoto can attach links to it.
        /// </summary>
        protected internal Instruction _Instruction = null; // Clone Optimal

        /// <summary>
        /// Text placed right after WHERE by ExecuteReader. Construction sets it on linked lists so
        /// they select their rows by the parent's key.
        /// </summary>
        private string _Conditions = ""; // Clone Optimal

        /// <summary>
        /// Linked objects used for reading, built by GetITClassWrite. It is rebuilt after cloning
        /// rather than copied.
        /// </summary>
        [NonClone]
        protected internal List<ITClassWrite> _ListClass = null; // Clone Manuel
        /// <summary>
        /// Linked lists met while reading rows. ExecuteReader clears it before the main query and
        /// runs each one after.
        /// </summary>
        protected internal List<ITClassWrites> _TListSDs = new List<ITClassWrites>();

        /// <summary>
        /// Join settings: an alias that replaces the table name in column references, the join
        /// kind, extra text after the root table in FROM, and a condition. That condition replaces
        /// the ON clause of this object's join and, for the root, is ANDed to the WHERE.
        /// </summary>
        private string _AliasTable = ""; // ShallowCopy
        private string _Jointure = "LEFT"; // ShallowCopy
        private string _AddJoin = ""; // ShallowCopy
        private string _AddOn = ""; // ShallowCopy
        /// <summary>
        /// Reader giving the connection and cancellation checks for every query. It must be set
        /// before ExecuteReader, since GetConnection reads it.
        /// </summary>
        [NonClone]
        internal SQLDirectReader _Traitment = null;
        [NonClone]
        private object[] _Parametres = null; // valeurs @p0, @p1... de _Conditions

        /// <summary>
        /// Reflection data cached once per instance by the constructor and reused by every
        /// reflective pass below.
        /// </summary>
        [NonClone]
        private Type _Type = null;
        [NonClone]
        private FieldInfo _No_FieldInfo = null;
        [NonClone]
        private FieldInfo[] _ListeFieldInfos = null;

        public SQLDirectReader Traitment { get { return _Traitment; } set { _Traitment = value; } }

        public Instruction Instruction { get { return _Instruction; } }

        public virtual string AddOn { get { return _AddOn; }set { _AddOn = value; } }
        /// <summary>
        /// Jointure is stored in upper case, and AliasTable and AddJoin in lower case, whatever
        /// case the caller gives.
        /// </summary>
        public virtual string Jointure { get { return _Jointure; } set { _Jointure = value.ToUpper(); } }
        public virtual string AliasTable { get { return _AliasTable; } set { _AliasTable = value.ToLower(); } }
        public virtual string AddJoin { get { return _AddJoin; } set { _AddJoin = value.ToLower(); } }

        public List<ChampTCW> ListChamps { get { return _ListChamps; } }
        /// <summary>
        /// Reads the _I_ field. A class without one throws UEG_Exception here, and
        /// IsCreateInstruction, InstructionWrite, Construction and ToString all reach this getter.
        /// </summary>
        public virtual string No_Interne { get {
            if (_No_FieldInfo != null)
                return (string)_No_FieldInfo.GetValue(this);
            else 
                throw new UEG_Exception(ErrorCodes.ClassWriteTableSansNoInterne, _Type.ToString());
        } }
        /// <summary>
        /// Example: a key field _I_No_Photo gives No_Photo.
        /// </summary>
        public virtual string Champ_No_Interne { get { return _No_FieldInfo.Name.Substring(3); } }

        public bool Modifier { get { return _Modifier; } }
        public string Conditions { get { return _Conditions; } set { _Conditions = value; } }




        /// <summary>
        /// Field initializers of a derived class run before this base constructor, so linked
        /// objects such as TListeSequencePhoto's _Photo are already assigned when GetITClassWrite
        /// reads them. At least one prefixed field must exist, because _ListChamps[0] is read.
        /// </summary>
        public TClassWrite()
        {
            _Type = this.GetType();
            // This must be filled first, since ListeDesChamps and GetITClassWrite both iterate it.
            _ListeFieldInfos = _Type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);

            _ListChamps = ListeDesChamps();
            _ListClass = GetITClassWrite();
            // Relies on ListeDesChamps having put the _I_ field first. Without such a field, the
            // lookup yields null and No_Interne throws later.
            _No_FieldInfo = _Type.GetField(DebutNoInterne + _ListChamps[0].Name, BindingFlags.NonPublic | BindingFlags.Instance);
        }
        /// <summary>
        /// Teste l'ensembles des champs de l'objet pour savoir si l'un d'entre eux est modifié.
        /// </summary>
        /// <returns>True si un des Champs de l'objet est modifié.</returns>
        public virtual bool IsGetModif()
        {
            // A change anywhere in the _ListClass tree, checked recursively, counts as a change of
            // this object.
            if (_Modifier)
                return true;
            else
            {
                foreach (ITClassWrite i in _ListClass)
                {
                    if (i.IsGetModif())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// define if an instruction need to be create for this objet, a for one of sun objet.
        /// </summary>
        /// <returns>if True, create an instruction</returns>
        public virtual bool IsCreateInstruction()
        {
            // A null key is refused. An empty key means the row does not exist yet, so an insert
            // is needed even without any change.
            if(No_Interne == null)
                throw new UEG_Exception(ErrorCodes.NoInterneNonAffecter);

            if (_Modifier || No_Interne.Length == 0)
                return true;
            else
            {
                // Otherwise an instruction is needed as soon as any non-null linked object needs
                // one, checked recursively.
                foreach (ITClassWrite i in _ListClass)
                {
                    if (i == null)
                        continue;

                    if (i.IsCreateInstruction())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Retourne le nom de la table associée à la classe courante.
        /// </summary>
        /// <returns>Le nom de la table en minuscules.</returns>
        public virtual string GetNameTable()
        {
            // Drops the first character of the type name, so TPhoto gives photo.
            return _Type.Name.Substring(1).ToLower();
        }

        /// <summary>
        /// Construit la liste des champs de la table (exemple: TClasse devient et.no_classe, et.adnom_classe, etc.)
        /// </summary>
        /// <param name="Alias">Le nom de la table</param>
        /// <returns>l'ensemble des champs de la base ce terminant par un " ".</returns>
        protected internal string BuildChampsSql(string Alias)
        {
            // Each column ends with ", " and ExecuteReader trims the last one. For alias p, key
            // No_Photo and a _U_ field Nom, the result is "p.no_photo, UPPER(p.nom), ". After
            // upper-casing, these same texts are the keys GetIndex looks up.
            string Chaine = ""; ;
            for (int i = 0; i < _ListChamps.Count; i++)
            {
                if (_ListChamps[i].Upper)
                {
                    Chaine += string.Format("UPPER({0}.{1}), ", Alias, _ListChamps[i].Name.ToLower());
                }
                else
                    Chaine += string.Format("{0}.{1}, ", Alias, _ListChamps[i].Name.ToLower());
            }
            return Chaine;
        }

        /// <summary>
        /// Récupère la liste de tous les champs de la classe courante.
        /// Exemple:
        /// ("_C_No_Classe" == _ListChamps[0]) avec la valeur no_classe.
        /// </summary>
        /// <returns>La liste des champs de la classe courante.</returns>
        public List<ChampTCW> ListeDesChamps()
        {
            // The _I_ field is inserted at index 0, so the key is _ListChamps[0]. Other columns
            // follow in the order reflection returns the fields.
            List<ChampTCW> ListChamps = new List<ChampTCW>();

            foreach (FieldInfo Field in _ListeFieldInfos)
            {
                if (Field.Name.Substring(0, 3) == DebutChamp)
                {
                    ListChamps.Add(new ChampTCW(Field.Name.Substring(3), Field));
                }

                if (Field.Name.Substring(0, 3) == DebutUChamp)
                {
                    ListChamps.Add(new ChampTCW(Field.Name.Substring(3), Field, true));
                }
                else if (Field.Name.Substring(0, 3) == DebutNoInterne)
                {
                    ListChamps.Insert(0, new ChampTCW(Field.Name.Substring(3), Field));
                }
            }
            return ListChamps;
        }

        public virtual void AutoClean()
        {
            // Empties the link lists of the auto calc members, so each InstructionWrite starts
            // without links left by an earlier call.
            foreach (AutoCalCul i in _AutoCalCul)
            {
                i.Liens.Clear();
            }
        }

        public override string ToString()
        {
            string Chaine = "ClassWrite : no_interne = " + No_Interne.ToString() + " eventadd : ";
            if (InstructionsRendered == null)
                Chaine += "no";
            else
                Chaine += "yes";

            return Chaine;
        }
        /// <summary>
        /// Write instructions for this object
        /// </summary>
        /// <returns>An Instructions list</returns>
        public virtual Instructions InstructionWrite()
        {
            // Links from a previous render are cleared before new instructions can add theirs.
            AutoClean();
            Instructions _Instructions = new Instructions();


            if (IsCreateInstruction())
            {
                Fields _Fields = new Fields();

                AutoFields(_Fields);


                Instruction Ins = null;

                // An empty key gives an insert, with the auto calc members passed along. Otherwise
                // the result is an update keyed on No_Interne, with the key column added to the
                // fields with its current value.
                if (No_Interne.Length == 0)
                    Ins = new InstructionInsert(GetNameTable(), _Fields, _AutoCalCul);
                else
                {
                    _Fields.Add(new Field(_ListChamps[0].Name, No_Interne));
                    Ins = new InstructionUpdate(GetNameTable(), _Fields, No_Interne);
                }

                // Kept so linked objects can attach their links to this instruction.
                _Instruction = Ins;

                _Instructions.Add(Ins);

                // The hook and the event see the nested list of the new instruction before the
                // linked objects' instructions are added to it.
                OnInstructionsRenderer(Ins.Instructions);

                InsertList(Ins.Instructions);

            }
            else
            {
                // Nothing in _ListClass needs writing here. The hook still runs, and InsertList
                // still checks every writable linked field, which may include fields left out of
                // _ListClass.
                OnInstructionsRenderer(_Instructions);
                InsertList(_Instructions);
            }

            return _Instructions;
        }

        public void OnInstructionsRenderer(Instructions List)
        {
            // InstructionsToRender is added as one entry on every render; it is not reset
            // afterwards.
            if (InstructionsToRender != null)
                List.Add(InstructionsToRender);

            if (InstructionsRendered != null)
            {
                InstructionsRendered(this, new InstructionsRenderedEventArgs(List));
            }

        }

        protected void InsertList(Instructions Instructions)
        {
            // Reads the fields' current values rather than _ListClass, and filters on NonWrited
            // instead of NonReaded, so the objects written can differ from those read. Null fields
            // are skipped because "is" fails on null. Each linked object's returned list is added
            // as a single entry.
            List<ITClassWrite> Liste = new List<ITClassWrite>();
            foreach (FieldInfo i in _ListeFieldInfos)
            {
                if (i.GetValue(this) is ITClassWrite)
                {
                    if (i.GetCustomAttributes(typeof(NonWrited), false).Length == 0)
                    {
                        Liste.Add(i.GetValue(this) as ITClassWrite);
                    }
                }
            }

            foreach (ITClassWrite i in Liste)
            {
                if (i.IsCreateInstruction())
                    Instructions.Add(i.InstructionWrite());
            }
        }
        /// <summary>
        /// cette methode permet de construire un object à partir des informations d'un enregistrement
        /// </summary>
        /// <param name="Reader">un lecteur de données SqlDataReader</param>
        /// <param name="ListeChampRequete">la liste des champs de la requête</param>
        public virtual void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            // This object is filled only while its key is empty. The first row fills it, and later
            // rows of the same result leave it as read. A key read as null becomes %nil%.
            string _NoInterne = No_Interne;

            if (_NoInterne == null || _NoInterne == "")
                AutoRemplisage(Reader, ListeChampRequete);

            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites)
                {
                    // A linked list is queued once, and only when this object has a real key. Its
                    // condition matches its rows' key column to this key, with quotes doubled.
                    // Example: alias listesequencephoto, key No_Photo and value O'A give
                    // listesequencephoto.No_Photo = 'O''A'.
                    if (ListSDs.IndexOf(i as ITClassWrites) < 0 && No_Interne != "" && No_Interne != "%nil%")
                    {
                        i.Conditions = string.Format("{2}.{1} = '{0}'", No_Interne.Replace("'", "''"), _ListChamps[0].Name, i.GetAliasTable());
                        ListSDs.Add(i as ITClassWrites);
                    }
                }
                else
                {
                    // Non-list links were joined into the same SELECT, so they are filled from the
                    // same row and the same column map.
                    i.Construction(Reader, ListeChampRequete, ListSDs);
                }
            }
        }

        /// <summary>
        /// Remplit un hashtable des chaap de la requete et des index correspondant ex: hash["NO_CLASSE"] == 5 
        /// </summary>
        /// <param name="ListeChampRequete">hashtable a remplir</param>
        protected internal HashTableClone GetListeChampRequete(string SqlRequete)
        {
            // Example: "SELECT p.no_photo, UPPER(p.md5) FROM photo AS p" keeps " P.NO_PHOTO,
            // UPPER(P.MD5)" and gives P.NO_PHOTO → 0 and UPPER(P.MD5) → 1. The text must start
            // with SELECT and contain " FROM ". Keys are trimmed and upper case, which matches
            // GetIndex.
            string ChaineChamp = SqlRequete.ToUpper();
            ChaineChamp = ChaineChamp.Substring(0, ChaineChamp.ToUpper().IndexOf(" FROM "));
            ChaineChamp = ChaineChamp.Remove(0, "SELECT".Length);
            // Scan des mots clées

            string[] Champ = ChaineChamp.Split(',');
            HashTableClone Table = new HashTableClone();

            int i = 0;
            foreach (string j in Champ)
            {
                Table.Add(j.Trim(), i);
                i++;
            }

            return Table;
        }

        public int GetIndex(string Donnee, HashTableClone ListeChampRequete)
        {
            // Looks up ALIAS.NAME in upper case. If that lookup or its cast to int throws, it
            // retries with the UPPER(...) form that BuildChampsSql produces for _U_ fields.
            // Example: alias photo and field MD5 try PHOTO.MD5, then UPPER(PHOTO.MD5).
            string Field = GetAliasTable() + "." + Donnee;

            try
            {
                return (int)ListeChampRequete[Field.ToUpper()];
            }
            catch
            {
                return (int)ListeChampRequete[string.Format("UPPER({0})", Field.ToUpper())];
            }
        
        }

        /// <summary>
        /// Remplit les champs de la classe avec les attributs associer a cette classe.
        /// </summary>
        /// <param name="Reader">Un lecteur sql positionné sur l'enregistrement considéré.</param>
        /// 
        /// <remarks>Assigne les valeurs aux champs du lecteur de données suivant la concordance des
        /// types entre la classe courante et le lecteur de données. La liste des champs définie dans
        /// la classe est concidéré comme étant les champs courant du lecteur.</remarks>
        protected virtual void AutoRemplisage(IDataReader Reader, HashTableClone ListeChampRequete)
        {
            foreach (ChampTCW Data in _ListChamps)
            {
                FieldInfo Field = Data.FieldInfo;

                // The index is looked up before the null check on Field, so every entry needs a
                // matching column in the query.
                int Index = GetIndex(Data.Name, ListeChampRequete);

                // Each field type maps to one reader getter; TypeQuarantaine is read as an int and
                // then cast. Any other field type throws UEG_Exception.
                if (Field != null)
                {
                    // A number or flag of an object the row lacks (a left join without a match:
                    // a sale without a card) keeps its default, as a missing date does.
                    if (Field.FieldType != typeof(string) && Reader.IsDBNull(Index))
                        continue;
                    // Strings are read even when the column may be null. A null result is stored
                    // as %nil%, the marker that ReadOk and Construction treat as no key.
                    if (Field.FieldType == typeof(string))
                    {
                        string S = Reader.GetString(Index);

                        if (S == null)
                            S = "%nil%";

                        Field.SetValue(this, S);
                    }
                    else if (Field.FieldType == typeof(int))
                        Field.SetValue(this, Reader.GetInt32(Index));
                    else if (Field.FieldType == typeof(long))
                        Field.SetValue(this, Reader.GetInt64(Index));
                    else if (Field.FieldType == typeof(decimal))
                        Field.SetValue(this, Reader.GetDecimal(Index));
                    else if (Field.FieldType == typeof(TimeSpan))
                        Field.SetValue(this, (TimeSpan)Reader.GetValue(Index));
                    else if (Field.FieldType == typeof(DateTime))
                    {
                        if (!Reader.IsDBNull(Index))
                            Field.SetValue(this, Reader.GetDateTime(Index));
                        else
                        {
                            Field.SetValue(this, DateTime.MinValue);
                        }
                    }
                    else if (Field.FieldType == typeof(Int16))
                        Field.SetValue(this, Reader.GetInt16(Index));
                    else if (Field.FieldType == typeof(byte))
                        Field.SetValue(this, Reader.GetByte(Index));
                    else if (Field.FieldType == typeof(bool))
                        Field.SetValue(this, Reader.GetBoolean(Index));
                    else if (Field.FieldType == typeof(double))
                        Field.SetValue(this, Reader.GetDouble(Index));
                    else if (Field.FieldType == typeof(float))
                        Field.SetValue(this, Reader.GetFloat(Index));
                    else if (Field.FieldType == typeof(TypeQuarantaine))
                        Field.SetValue(this, (TypeQuarantaine)Reader.GetInt32(Index));
                    else
                        throw new UEG_Exception(ErrorCodes.TypeNonConformeBD);
                }
            }
        }

        /// <summary>
        /// Remplit un champ de la requete sql avec les valeurs de la classe courante
        /// </summary>
        /// <param name="fields">la liste des champs de la requete</param>
        public virtual void AutoFields(Fields fields)
        {
            // Uses every declared column, key included.
            AutoFields(fields, _ListChamps);
        }

        protected internal void AutoFields(Fields fields, List<ChampTCW> ListeChamps)
        {
            // Each value is turned into text for a Field. Integers and bool use ToString, so bool
            // gives True or False. Double, float, decimal, TimeSpan and DateTime use the StringSQL
            // formatters, and TypeQuarantaine uses its int value. A null value gives a null field,
            // and any other type throws.
            foreach (ChampTCW Data in ListeChamps)
            {
                FieldInfo Field = Data.FieldInfo;
                if (Field != null)
                {
                    if (Field.GetValue(this) == null)
                    {
                        fields.Add(new Field(Data.Name, null));
                    }
                    else if (Field.FieldType == typeof(string))
                        fields.Add(new Field(Data.Name, (string)Field.GetValue(this)));
                    else if (Field.FieldType == typeof(int))
                        fields.Add(new Field(Data.Name, Field.GetValue(this).ToString()));
                    else if (Field.FieldType == typeof(long))
                        fields.Add(new Field(Data.Name, Field.GetValue(this).ToString()));
                    else if (Field.FieldType == typeof(Int16))
                        fields.Add(new Field(Data.Name, Field.GetValue(this).ToString()));
                    else if (Field.FieldType == typeof(byte))
                        fields.Add(new Field(Data.Name, Field.GetValue(this).ToString()));
                    else if (Field.FieldType == typeof(bool))
                        fields.Add(new Field(Data.Name, Field.GetValue(this).ToString()));
                    else if (Field.FieldType == typeof(double))
                        fields.Add(new Field(Data.Name, StringSQL.FormatSQLDouble((double)Field.GetValue(this))));
                    else if (Field.FieldType == typeof(decimal))
                        fields.Add(new Field(Data.Name, StringSQL.FormatSQLDecimal((decimal)Field.GetValue(this))));
                    else if (Field.FieldType == typeof(TimeSpan))
                        fields.Add(new Field(Data.Name, StringSQL.FormatSQLTime((TimeSpan)Field.GetValue(this))));
                    else if (Field.FieldType == typeof(DateTime))
                    {
                        DateTime DTime = (DateTime)Field.GetValue(this);

                        // DateTime.MinValue is the default a date keeps when its column is null on
                        // read, and it is written back as %nil%.
                        if (DTime == DateTime.MinValue)
                        {
                            fields.Add(new Field(Data.Name, "%nil%"));
                        }
                        else
                            fields.Add(new Field(Data.Name, StringSQL.FormatSQLDateTime(DTime)));
                    }
                    else if (Field.FieldType == typeof(float))
                        fields.Add(new Field(Data.Name, StringSQL.FormatSQLDouble((double)(float)Field.GetValue(this))));
                    else if (Field.FieldType == typeof(TypeQuarantaine))
                        fields.Add(new Field(Data.Name, ((int)Field.GetValue(this)).ToString()));
                    else
                        throw new UEG_Exception(ErrorCodes.TypeNonConformeBD);
                }
            }
        }
        /// <summary>
        /// get the list of ITClassWrite member
        /// </summary>
        /// <returns></returns>
        protected List<ITClassWrite> GetITClassWrite()
        {
            // Takes a snapshot of the linked objects at call time, excluding fields marked
            // NonReaded and null fields. A field reassigned later is not reflected until Clone
            // rebuilds the list.
            List<ITClassWrite> Liste = new List<ITClassWrite>();
            foreach (FieldInfo i in _ListeFieldInfos)
            {
                if (i.GetValue(this) is ITClassWrite)
                {
                    if (i.GetCustomAttributes(typeof(NonReaded), false).Length == 0)
                    {
                        Liste.Add(i.GetValue(this) as ITClassWrite);
                    }
                }
            }

            return Liste;
        }
        /// <summary>
        /// Construit la requête SQL pour la sélection des champs de la classe courante
        /// </summary>
        /// <returns>Les champs SQL de la classe courante</returns>
        public virtual string SqlChamp()
        {
            // Own columns come first, then, depth first, those of each non-list linked object.
            // Lists are loaded by their own queries, so they add no columns.
            string SqlChp = BuildChampsSql(GetAliasTable());

            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites)
                    continue;

                SqlChp += i.SqlChamp();
            }

            return SqlChp;
        }

        public string ReturnLien(string LienRef)
        {
            // Example: with No_Lien No_Photo, an object that has a No_Photo field joins on
            // no_photo. Otherwise it joins on its own key column on both sides.
            foreach(ChampTCW Tc in _ListChamps)
            {
                if(Tc.Name.ToLower() == LienRef.ToLower())
                {
                    return LienRef.ToLower();
                }
            }

            return _ListChamps[0].Name.ToLower();
        }
        /// <summary>
        /// Construit une chaîne SQL représentant la liaison entre des tables
        /// </summary>
        /// <param name="TableLien">Nom de la table liée</param>
        /// <param name="No_Lien">Nom du champ faisant la liaison</param>
        /// <returns>Chaîne de la requête SQL</returns>
        public virtual string SqlJoin(string TableLien, string No_Lien, ref int Cpt)
        {            

            // Example: table photo, alias p, LEFT join, parent alias seq and link No_Photo give
            // "LEFT JOIN photo AS p ON(seq.no_photo = p.no_photo) ". A non-empty AddOn replaces
            // the whole ON condition.
            string TableNameAlias = GetNameTable();

            if (_AliasTable.Length != 0)
                TableNameAlias += " AS " + _AliasTable;

            string s = "";

            string StrJoin = "";
            if(_AddOn == "")
                StrJoin = string.Format("{0}.{1} = {2}.{1}", TableLien, ReturnLien(No_Lien), GetAliasTable());
            else
                StrJoin = _AddOn;

            s = string.Format("{1} JOIN {0} ON({2}) ", TableNameAlias, _Jointure, StrJoin);

            // Cpt counts the tables of the FROM clause. Nested links add theirs and join on this
            // object's key.
            Cpt++;

            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites)
                    continue;

                s += i.SqlJoin(GetAliasTable(), _ListChamps[0].Name.ToLower(), ref Cpt);
            }

            return s;
        }

        /// <summary>
        /// Construit une chaîne SQL représentant la liaison entre des tables
        /// </summary>
        /// <returns>Chaîne de la requête SQL</returns>
        public virtual string SqlJoin(ref int Cpt)
        {
            // Root form: only the table and its alias, with the linked objects joined after it.
            string TableNameAlias = GetNameTable();

            if (_AliasTable.Length != 0)
                TableNameAlias += " AS " + _AliasTable;

            string s = string.Format("{0} ", TableNameAlias); // No_Lien

            Cpt++;

            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites)
                    continue;

                s += i.SqlJoin(GetAliasTable(), _ListChamps[0].Name.ToLower(), ref Cpt);
            }

            return s;
        }

        /// <summary>
        /// Permet d'executer une requête SQL en accord avec les champs et les
        /// tables de la classe courante.
        /// </summary>
        /// 
        /// <remarks>Les objets SQL NE SONT PAS RENVOYé EN CAS D'ECHEC.</remarks>
        public virtual void ExecuteReader()
        {
            // Serialises reads of this object. Read takes the same lock first, which is allowed
            // since Monitor locks are re-entrant.
            lock(this)
            {
            string TableNameAlias = GetNameTable();

            if (_AliasTable.Length != 0)
                TableNameAlias += " AS " + _AliasTable;

            // La liste des champs de la requête
            string ChaineChamp = BuildChampsSql(GetAliasTable());

            string ChaineJoin = "";
            // La condition de la requête.
            int Occur = 1;
            // Occur starts at 1 for the root table, and each SqlJoin call adds its own table.
            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites)
                    continue;
                ChaineChamp += i.SqlChamp();
                ChaineJoin += i.SqlJoin(GetAliasTable(), _ListChamps[0].Name.ToLower(), ref Occur);
            }
            // The root table and AddJoin come first, then the joins of linked objects.
            ChaineJoin = string.Format("{0} {1} ", TableNameAlias, _AddJoin) + ChaineJoin;
 
            IDbConnection Connection = GetConnection();

            // PostgreSQL switches to its genetic optimizer once a query has geqo_threshold FROM
            // items. GetGeqo reads the value once. SetGeqo raises it to Occur + 5 when Occur is
            // larger, and RestaureGeqo sets it back. Example: threshold 12 and 14 tables give SET
            // 19, then SET 12.
            GetGeqo(_Traitment,Connection);

            SetGeqo(_Traitment, Connection, Occur);

            // Création de la requête SQL
            string Chaine = "SELECT " + ChaineChamp.TrimEnd(new char[] { ' ', ',' })
                                + " FROM " + ChaineJoin
                                + " WHERE " + _Conditions;

            if (AddOn != "")
                Chaine += string.Format(" AND ({0})",AddOn);


            SQLDirectReader Reader = null;

            // _Parametres are set only during Read with values. ParametresJointure gathers the
            // named parameters of linked objects' joins.
            Reader = CreeLecteur(Connection, Chaine, _Parametres, ParametresJointure(), Read_DatasTraitment);

            // Cleared before the read, since Construction fills it row by row through
            // Read_DatasTraitment.
            _TListSDs.Clear();
            Reader.Execute(_Traitment);

            RestaureGeqo(_Traitment, Connection, Occur);

            // Each queued list runs its own query on the same reader after the main one has
            // finished, using the condition Construction gave it. CancelCheck lets a cancellation
            // stop the loop before each list.
            for (int i = 0; i < _TListSDs.Count; i++)
            {
                _TListSDs[i].Traitment = _Traitment;
                _Traitment.CancelCheck();
                _TListSDs[i].ExecuteReader();
            }

            }
        }

        public IDbConnection GetConnection()
        {
            // Traitment must be set before this is called.
            return Traitment.SQLConnection;
        }

        protected void Read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.CancelCheck();
            // The column map is built from the text actually executed, so indexes match the SELECT
            // order.
            HashTableClone ListeChampRequete = GetListeChampRequete(SqlDataResult.Query.Query);

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Construction(SqlDataResult.DataReader, ListeChampRequete, _TListSDs);
            }
        }

        public virtual void Read(string Conditions)
        {
            lock (this)
            {
                _Conditions = Conditions;
            }
            ExecuteReader();
        }

        /// <summary>
        /// Lecture dont les valeurs sont passées en paramètres : Conditions les nomme @p0, @p1...
        /// dans l'ordre de Valeurs.
        /// </summary>
        public void Read(string Conditions, params object[] Valeurs)
        {
            // The condition, the values and the read all happen under one lock. The values are
            // cleared in finally, so a later Read(Conditions) does not send them.
            lock (this)
            {
                _Conditions = Conditions;
                _Parametres = Valeurs;
                try { ExecuteReader(); }
                finally { _Parametres = null; }
            }
        }

        /// <summary>
        /// Valeurs des paramètres nommés que les jointures des objets liés (non listes) mettent
        /// dans la requête (voir AjouteParametresJointure).
        /// </summary>
        internal Dictionary<string, object> ParametresJointure()
        {
            // Only non-list TClassWrite links contribute, the same links ExecuteReader joins. A
            // key given twice keeps the last value.
            Dictionary<string, object> Parametres = new Dictionary<string, object>();
            foreach (ITClassWrite i in _ListClass)
            {
                if (i is ITClassWrites || !(i is TClassWrite))
                    continue;
                ((TClassWrite)i).AjouteParametresJointure(Parametres);
            }
            return Parametres;
        }

        /// <summary>
        /// Ajoute les paramètres nommés de la jointure de l'objet (SqlJoin) puis ceux de ses objets liés.
        /// </summary>
        protected virtual void AjouteParametresJointure(Dictionary<string, object> Parametres)
        {
            // The base version adds nothing of its own and only recurses into linked objects. A
            // derived class that puts named parameters into its SqlJoin text overrides it.
            foreach (KeyValuePair<string, object> Parametre in ParametresJointure())
                Parametres[Parametre.Key] = Parametre.Value;
        }

        /// <summary>
        /// Lecteur de la requête Chaine ; avec des valeurs (@p0, @p1... de Parametres, paramètres
        /// nommés des jointures), la commande est créée sur la connexion du lecteur et les reçoit.
        /// </summary>
        internal static SQLDirectReader CreeLecteur(IDbConnection Connection, string Chaine, object[] Parametres, Dictionary<string, object> Jointure, SQLDirectReader.DataTraitmentEventHandler Traitement)
        {
            SQLDirectReader Reader = null;

            // Without any value the query text runs as is. Otherwise the command is built by hand
            // so parameters can be attached to it.
            if (Parametres == null && Jointure.Count == 0)
            {
                Reader = new SQLDirectReader(Connection, Chaine);
                Reader.DatasTraitment += Traitement;
                return Reader;
            }

            Reader = new SQLDirectReader(Connection);
            Reader.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                SQLQuery Query = new SQLQuery(0, Chaine);
                IDbCommand Command = Lecteur.CreateCommand(Query);
                try
                {
                    // Positional values become @p0, @p1... in order. Example: Read("p.md5 = @p0",
                    // "abc") sends @p0 = abc.
                    for (int i = 0; Parametres != null && i < Parametres.Length; i++)
                        AjouteParametre(Command, "@p" + i, Parametres[i]);
                    foreach (KeyValuePair<string, object> Parametre in Jointure)
                        AjouteParametre(Command, Parametre.Key, Parametre.Value);
                    SQLReaderResult Result = new SQLReaderResult(Query, Command.ExecuteReader());
                    // The data reader is closed even if the handler throws, and the command is
                    // then released and disposed.
                    try { Traitement(Lecteur, Result); }
                    finally { Result.DataReader.Close(); }
                }
                finally
                {
                    Lecteur.CloseCommand(Command);
                    Command.Dispose();
                }
            };
            return Reader;
        }

        private static void AjouteParametre(IDbCommand Command, string Nom, object Valeur)
        {
            IDbDataParameter Parameter = Command.CreateParameter();
            Parameter.ParameterName = Nom;
            // ADO.NET needs DBNull.Value rather than null for a SQL NULL parameter.
            Parameter.Value = Valeur ?? DBNull.Value;
            Command.Parameters.Add(Parameter);
        }

        public virtual string GetAliasTable()
        {
            // Used to qualify every column and join condition of this object.
            if (_AliasTable.Length != 0)
                return _AliasTable;
            else
                return GetNameTable();
        }

        public void ForceNew()
        {
            // Clears the modified flag on this object and, recursively, on every read link.
            _Modifier = false;
            foreach(ITClassWrite i in _ListClass)
            {
                i.ForceNew();
            }
        }

        public bool ReadOk()
        {
            // True only when a key was read; %nil% means a left join found no row.
            return No_Interne != null && No_Interne != "" && No_Interne != "%nil%";
        }


        public virtual object Clone()
        {
            // _ListClass is NonClone, so it is rebuilt from the clone's own fields and points at
            // the cloned links.
            TClassWrite Ret = (TClassWrite)AutoObject.StaticClone(this);
            Ret._ListClass = Ret.GetITClassWrite();
            return Ret;
        }

        public virtual object CloneLecture()
        {
            // MemberwiseClone copies references, so other fields such as _ListChamps are shared
            // with the source. Every linked field, NonReaded ones included, gets its own
            // CloneLecture, but only fields not marked NonReaded enter _ListClass.
            TClassWrite Ret = (TClassWrite)MemberwiseClone();
            Ret._ListClass = new List<ITClassWrite>();

            foreach (FieldInfo i in _ListeFieldInfos)
            {
                if (i.GetValue(this) is ITClassWrite)
                {
                    i.SetValue(Ret,((i.GetValue(this) as ITClassWrite).CloneLecture()));

                    if (i.GetCustomAttributes(typeof(NonReaded), false).Length == 0)
                    {
                        Ret._ListClass.Add(i.GetValue(Ret) as ITClassWrite);
                    }
                }
            }

            return Ret;
        }

        public object Clone(System.Collections.Hashtable Analyse)
        {
            // Analyse maps source objects to clones already made, so an object reached twice in
            // one cloning yields the same clone.
            if (Analyse.ContainsKey(this))
            {
                return Analyse[this];
            }
            else
            {
                TClassWrite Ret = (TClassWrite)AutoObject.StaticClone(Analyse, this);
                Ret._ListClass = Ret.GetITClassWrite();
                return Ret;
            }
        }

        public int CompareTo(System.Collections.Hashtable Analyse, object obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int CompareTo(object obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Serialises every geqo read and change. Geqo_threshold is static, shared by every
        /// instance and connection, and 0 means not yet read.
        /// </summary>
        private static readonly object _MutexGeqo = new object();
        public static int Geqo_threshold = 0;
        public static void GetGeqo(ProgressTraitment Source, IDbConnection Connextion)
        {
            lock (_MutexGeqo)
            {

            // The server value is read once; later calls reuse it.
            if (Geqo_threshold == 0)
            {
                SQLDirectReader Reader = new SQLDirectReader(Connextion, "SHOW geqo_threshold");
                Reader.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        Geqo_threshold = SqlDataResult.DataReader.GetInt32(0);
                };

                Reader.Execute(Source);
            }

            }
        }
        public static void SetGeqo(ProgressTraitment Source, IDbConnection Connextion, int Cpt)
        {
            lock (_MutexGeqo)
            {

            // Raised only when this query has more tables than the threshold, with a margin of 5.
            if (Cpt > Geqo_threshold)
            {
                SQLDirectReader Reader = new SQLDirectReader(Connextion, string.Format("SET geqo_threshold = {0}", Cpt + 5));
                Reader.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        Geqo_threshold = SqlDataResult.DataReader.GetInt32(0);
                };
                Reader.Execute(Source);
            }
            }
        }
        public static void RestaureGeqo(ProgressTraitment Source, IDbConnection Connextion, int Cpt)
        {

            lock (_MutexGeqo)
            {

            // Uses the same test as SetGeqo, so it undoes only a change SetGeqo made, writing back
            // the value held in Geqo_threshold.
            if (Cpt > Geqo_threshold)
            {
                SQLDirectReader Reader = new SQLDirectReader(Connextion, string.Format("SET geqo_threshold = {0}", Geqo_threshold));
                Reader.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        Geqo_threshold = SqlDataResult.DataReader.GetInt32(0);
                };
                Reader.Execute(Source);
            }

            }
        }
    }
}
