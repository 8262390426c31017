/*
 * Holds the selectable items of one filter category, both keyed by identifier and in the order
 * they were added. It fills them from an overridable custom source, an enum, a SQL query and fixed
 * rows, all described by an ExtractCategoryInfos. Both constructors call Initialize, which works
 * out the tables the query reads and the disk cache path. Load asks the repository link when those
 * tables last changed and may keep the in-memory copy or restore an XML disk cache. Otherwise
 * LoadFromBase rebuilds the items, the branch label table and the depth, and may write the disk
 * cache back. A static lock lets only one category load at a time, and the instance lock guards
 * the collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using TemplateObjet;

using RepGestionSQL;
using DalvaFen;
using NetworkLayer.Comm;
using RepClient;
using logger;
using LoadResources;

namespace Filters.Extractor
{
    public class ExtractCategory : System.Collections.IEnumerable
    {
        #region Private Members

        /// <summary>
        /// Shared by every instance, so two categories never load at the same moment, even
        /// different ones.
        /// </summary>
        private static readonly object _Lecture = new object();

        /// <summary>
        /// Tables parsed from the retrieval query in Initialize; their names are sent to the
        /// repository to learn when their data last changed.
        /// </summary>
        private TableFromQuery[] _InvolvedTables = null;

        /// <summary>
        /// UTC time the held items date from: the moment of the last base load, or the date stored
        /// in the disk cache file. Load compares change dates against it. The default value means
        /// never loaded, so any real date forces a load.
        /// </summary>
        private DateTime _MemoryCacheTimeStamp = new DateTime();
        /// <summary>
        /// Set per category in Initialize by putting the category Id into BaseCachePath.
        /// </summary>
        private string _CachePath="";

        /// <summary>
        /// Number of branch entries on the first item, recomputed after each load; zero when there
        /// are no items or the first item has no branches.
        /// </summary>
        private int _LevelsDepth = 0;

        /// <summary>
        /// Distinct branch labels, placed at the indexes stored in each item's Branches array;
        /// rebuilt by LoadFromBase and restored by LoadFromCache.
        /// </summary>
        private string[] Branches = new string[0];

        /// <summary>
        /// Format string with one placeholder for the category Id; for example, Id "Famille" gives
        /// "./Cache/filtercache-Famille.xml".
        /// </summary>
        public static string BaseCachePath = "./Cache/filtercache-{0}.xml";

        /// <summary>
        /// Process-wide switches read by Load and SaveToCache: the disk cache is off and the memory
        /// cache on unless changed.
        /// </summary>
        public static bool GeneralUseDiskCache = false;
        public static bool GeneralUseMemoryCache = true;

        #endregion

        #region Protected

        /// <summary>
        /// Items in insertion order, which is also the order the enumerator returns.
        /// </summary>
        protected List<ExtractItem> SortedElements = new List<ExtractItem>();

        /// <summary>
        /// The same items keyed by Identifier; every load path adds with Add, so a duplicate
        /// identifier throws.
        /// </summary>
        protected Dictionary<string, ExtractItem> Elements = new Dictionary<string, ExtractItem>();

        #endregion


        public virtual int Count
        {
            get
            {
                return Elements.Count;
            }
        }

        /// <summary>
        /// Number
        /// </summary>
        public int LevelsDepth
        {
            get
            {
                return _LevelsDepth;
            }
        }

        /// <summary>
        /// UTC time of the data currently held, equal to the internal timestamp that Load checks.
        /// </summary>
        public DateTime DataValidityDate
        {
            get { return _MemoryCacheTimeStamp; }
        }

        // A redéfinir dans les classes dérivées si nécessaire
        protected virtual ExtractItem[] CustomizedRetrieveData(TemplateObjet.ProgressTraitment TraitmentReader)
        {
            // Returning null lets LoadFromBase fall through to the enum and SQL sources; a
            // non-null array takes their place.
            return null;
        }

        /// <summary>
        /// Describes the category's sources, title and caching flag; both constructors set it and
        /// every load path reads it.
        /// </summary>
        public ExtractCategoryInfos ExtractInfos = null;

        public virtual ExtractItem this[string key]
        {
            get
            {
                // Returns null rather than throwing when the key is absent.
                lock (this)
                {
                    if (Elements.ContainsKey(key))
                       return Elements[key];
                    else
                       return null;
                }
            }
        }

        public ExtractCategory(ExtractCategoryInfos ExtractInfos)
        {
            this.ExtractInfos = ExtractInfos;

            Initialize();
        }

        /// <summary>
        /// An empty schema name gives a default description with no query, no enum and no fixed
        /// rows, so Load returns at once without loading anything.
        /// </summary>
        public ExtractCategory(Assembly Assembly, string XMLSchemaName)
        {
            if (XMLSchemaName != "")
                ExtractInfos = GetSchemaInfos(Assembly, XMLSchemaName);
            else
                ExtractInfos = new ExtractCategoryInfos();

            Initialize();
        }

        public void Initialize()
        {
            // Newlines and carriage returns become spaces before the query is parsed, so a query
            // written over several lines reaches the parser on one line.
            _InvolvedTables = FilterComponent.ExtractTablesFromQuery(ExtractInfos.RetrieveDataSqlQuery.Replace("\n", " ").Replace("\r", " ").Trim());

            lock (_CachePath)
            {
                _CachePath = String.Format(BaseCachePath, ExtractInfos.Id);
            }
        }

        public override string ToString()
        {
            if (ExtractInfos != null)
               return ExtractInfos.Id;
            else
               return "ExtractCategory";
        }

        protected ExtractCategoryInfos GetSchemaInfos(Assembly Assembly, string XMLSchemaName)
        {
            ExtractCategoryInfos ExtractController = null;

            Stream XmlStream = null;

            try
            {
                // Reads the embedded resource named XMLSchemaName and deserialises it; the finally
                // block closes the stream even when deserialisation throws.
                XmlStream = Assembly.GetManifestResourceStream(XMLSchemaName);
                ExtractController = ExtractCategoryInfos.LoadFromXML(XmlStream);
            }
            finally
            {
                if (XmlStream != null)
                    XmlStream.Close();
            }

            return ExtractController;
        }



        #region IEnumerable Membres

        public IEnumerator GetEnumerator()
        {
            return SortedElements.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Turns a branch index taken from an item's Branches array into its label; an index
        /// outside the table throws.
        /// </summary>
        public string GetBranch(int NoBranch)
        {
            return Branches[NoBranch];
        }

        public virtual void Load(ProgressTraitment TraitmentReader, FilterComponent ParentComponent)
        {
            // Nothing to load when there is no query, no enum and no fixed rows; the current items
            // are left as they are.
            if (ExtractInfos.RetrieveDataSqlQuery.Length == 0 && ExtractInfos.RetrieveFromEnum == "" && (this.ExtractInfos.CustomizedDatas == null || this.ExtractInfos.CustomizedDatas.Length == 0))
               return;

            // The static lock is taken before the instance lock, which keeps the order the same on
            // every load.
            lock (_Lecture)
            {
                lock (this)
                {
                    // Cache checks apply only to cached categories that have a query, since only
                    // they have tables whose change dates can be asked for; all other categories
                    // always reload from the base.
                    if (this.ExtractInfos.bNeedCache && ExtractInfos.RetrieveDataSqlQuery.Length > 0)
                    {
                        RepStream Rep = ParentComponent.GetRepLink();

                        // Without a repository link, or with both caches switched off, the data is
                        // reloaded on every call.
                        if ((ExtractCategory.GeneralUseMemoryCache || ExtractCategory.GeneralUseDiskCache) && Rep != null)
                        {
                            // On recherche dans le cache
                            DateTime RepDate = DateTime.Now.ToUniversalTime();

                            // The change date starts at the current time. If the reply carries no
                            // dates, the memory check fails and the disk file would have to be
                            // dated in the future, so the data is reloaded.
                            if (_InvolvedTables != null)
                            {
                                // Builds a comma-terminated list; for example, tables "vente" and
                                // "client" give "vente,client,".
                                string strtable = "";

                                foreach (TableFromQuery tbl in _InvolvedTables)
                                    strtable += tbl.Table + ",";

                                RepMessage psmr = Rep.Send(TraitmentReader, TALDABEXPacket.BuildQuery("querycache", strtable));

                                // Entries 1 and 2 of the reply are read as SQL date-times, and the
                                // later of the two becomes the change date. With three entries or
                                // fewer, entry 0 is ignored and, below three, the current time
                                // stays.
                                if (psmr.StringDatas.Length > 2)
                                {
                                    RepDate = StringSQL.FromSQLDateTime(psmr.StringDatas[1]);
                                    DateTime UQDate = StringSQL.FromSQLDateTime(psmr.StringDatas[2]);

                                    if (UQDate > RepDate)
                                        RepDate = UQDate;
                                }

                                // The memory copy is kept only when it is at least as new as the
                                // table change date, the connection date and the user parameters'
                                // validity date, all compared in UTC. Example: data loaded at
                                // 10:05, tables changed at 10:00, connected at 09:00, parameters
                                // valid since 08:00, so Load returns and nothing is reloaded.
                                if ((ExtractCategory.GeneralUseMemoryCache && RepDate <= this._MemoryCacheTimeStamp && Rep.ConnectionDate.ToUniversalTime() <= _MemoryCacheTimeStamp && ParentComponent.UserParams.ValidityDate.ToUniversalTime() <= _MemoryCacheTimeStamp))
                                   return;

                                if (ExtractCategory.GeneralUseDiskCache)
                                {
                                    lock (_CachePath)
                                    {
                                        if (File.Exists(_CachePath))
                                        {
                                            try
                                            {
                                                DateTime ParamsDate = ParentComponent.UserParams.ValidityDate.ToUniversalTime();

                                                // The disk file must be at least as new as the later
                                                // of the parameter validity date and the table
                                                // change date.
                                                if (LoadFromCache(ParamsDate > RepDate ? ParamsDate : RepDate))
                                                    return;
                                            }
                                            catch (Exception ex)
                                            {
                                                // An exception here is logged as a warning and the
                                                // method goes on to load from the base below.
                                                RensarenLogs.logs.AddWarning(new UEG_Exception(ex, 33554500, _CachePath));
                                                RensarenLogs.logs.AddWarning("Chargement depuis la base...");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached when the category is not cached, has no repository link, or when
                    // both caches are stale.
                    LoadFromBase(TraitmentReader, ParentComponent.GetLieur(), ParentComponent.UserParams);

                    _MemoryCacheTimeStamp = DateTime.Now.ToUniversalTime();
                }
            }
        }

        /// <summary>
        /// Reads a cache file whose first line is a SQL date-time and whose remainder is an
        /// ExtractCategoryXMLCache document. It returns true only after replacing the branches,
        /// both collections and the depth. It returns false when the file is older than RepDate or
        /// reading fails. An IOException is returned silently; other errors are logged as warnings.
        /// </summary>
        private bool LoadFromCache(DateTime RepDate)
        {
            try
            {
                StreamReader FileStream = new StreamReader(_CachePath, Encoding.UTF8);

                try
                {
                    DateTime CacheDate = StringSQL.FromSQLDateTime(FileStream.ReadLine());

                    // The finally block still closes the file on this early return.
                    if (CacheDate < RepDate)
                       return false;

                    RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Chargement données filtre '{0}' depuis le cache disque...", ExtractInfos.ExtractTitle));

                    // Deserialises the rest of the stream, after the date line already read.
                    ExtractCategoryXMLCache e = SerializableXml<ExtractCategoryXMLCache>.LoadFromXML(FileStream);
                    Branches = e.Branches;
                    SortedElements.Clear();
                    Elements.Clear();
                    SortedElements.AddRange(e.ExtractItems);

                    // A duplicate identifier in the file makes Add throw; the outer catch logs it
                    // and returns false, and Load then reloads from the base.
                    foreach (ExtractItem elm in SortedElements)
                       Elements.Add(elm.Identifier, elm);

                    _LevelsDepth = 0;

                    if (SortedElements.Count > 0 && SortedElements[0].Branches != null)
                       _LevelsDepth = SortedElements[0].Branches.Length;

                    // Takes the file's date rather than the current time, so later checks compare
                    // against when the data was written.
                    _MemoryCacheTimeStamp = CacheDate;
                }
                finally
                {
                    FileStream.Close();
                }

                return true;
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur au chargement du filtre depuis le disque"), ex));
            }

            return false;
        }




        /// <summary>
        /// Overwrites the cache file with the current UTC time on the first line, followed by the
        /// branches and items as XML. It does nothing when the disk cache is off or the category is
        /// not cached. Write errors are logged as warnings and not thrown.
        /// </summary>
        private void SaveToCache()
        {
            if (!GeneralUseDiskCache)
               return;

            try
            {
                lock (this)
                {
                    if (this.ExtractInfos.bNeedCache)
                    {
                        lock (_CachePath)
                        {
                            StreamWriter FileStream = new StreamWriter(_CachePath, false, Encoding.UTF8);

                            try
                            {
                                ExtractCategoryXMLCache e = new ExtractCategoryXMLCache(Branches, SortedElements.ToArray());

                                FileStream.WriteLine(StringSQL.FormatSQLDateTime(DateTime.Now.ToUniversalTime()));
                                e.SaveAsXML(FileStream);
                            }
                            finally
                            {
                                FileStream.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddWarning(new UEG_Exception(ex, 33554501, _CachePath));
            }
        }

        /// <summary>
        /// Rebuilds the items from the sources. It first tries the CustomizedRetrieveData override,
        /// then the enum named in RetrieveFromEnum, and only if both give nothing, the SQL query.
        /// Fixed rows are then appended. The branch table, depth and timestamp are recomputed, and
        /// the disk cache is written for cached categories.
        /// </summary>
        public void LoadFromBase(ProgressTraitment ReaderTraitment, ISqlConnectionsPool Lieur, TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            RensarenLogs.logs.AddDebugMsg(LoadPack.StringFormat("Chargement données filtre '{0}' depuis la base...", ExtractInfos.ExtractTitle));

            SQLReadParams ReadParams = new SQLReadParams();

            lock (this)
            {
                ExtractItem[] CustomizedItems = null;

                // Both collections are emptied before any source is read, so the result holds only
                // the items of this load.
                Elements.Clear();
                SortedElements.Clear();

                CustomizedItems = CustomizedRetrieveData(ReaderTraitment);

                // Each enum value becomes an item whose identifier is its integer value as text
                // and whose title is its description for the current culture. For example, value 3
                // described as "Annulé" gives item "3" titled "Annulé". Values without a
                // description are skipped.
                if (CustomizedItems == null && ExtractInfos.RetrieveFromEnum != "")
                {
                    Array values = Enum.GetValues(Type.GetType(ExtractInfos.RetrieveFromEnum));

                    List<ExtractItem> ei = new List<ExtractItem>(values.Length);

                    foreach (object o in values)
                    {
                        string s = Convert.ToString(Convert.ToInt32(o));
                        string d = EnumDescription.ReturnDescriptionIfExists(LoadPack.CurrentCulture, o);

                        if (d != "")
                           ei.Add(new ExtractItem(s, d, new int[] { }));
                    }


                    CustomizedItems = ei.ToArray();
                }
                


                if (CustomizedItems != null)
                {
                    foreach (ExtractItem item in CustomizedItems)
                    {
                        Elements.Add(item.Identifier, item);
                        SortedElements.Add(item);
                    }
                }
                else if (ExtractInfos.RetrieveDataSqlQuery != "")
                {
                    // Each result set goes to the handler below. ReadParams is passed through
                    // ContextData so that branch numbering continues into the fixed rows added
                    // afterwards.
                    SQLDirectReader sqlDataReader = new SQLDirectReader(Lieur, ExtractInfos.RetrieveDataSqlQuery);

                    sqlDataReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(sqlDataReader_DatasTraitment);
                    sqlDataReader.ContextData = ReadParams;

                    sqlDataReader.Execute(ReaderTraitment);
                }

                // Fixed rows are appended after whichever source ran. Cell 0 is the identifier,
                // the last cell the title, and the middle cells branch labels numbered with the
                // same table as the query rows. For example, {"A1","Nord","Ville","Lille"} gives
                // item "A1" titled "Lille" with two branch indexes.
                if (ExtractInfos.CustomizedDatas != null)
                {
                    foreach (ExtractDataRow elm in ExtractInfos.CustomizedDatas)
                    {
                        // A row needs at least an identifier and a title.
                        if (elm.DataRow.Length < 2)
                           throw new ArgumentException();

                        // Lets the progress object stop the load between rows.
                        ReaderTraitment.CancelCheck();

                        int[] Branches = null;

                        // With exactly two cells the item's Branches stays null.
                        if (elm.DataRow.Length > 2)
                        {
                            Branches = new int[elm.DataRow.Length - 2];

                            for (int i = 1; i < elm.DataRow.Length - 1; i++)
                            {
                                string chp = elm.DataRow[i];

                                if (ReadParams.branches.ContainsKey(chp))
                                   Branches[i - 1] = ReadParams.branches[chp].Index;
                                else
                                {
                                    Branches[i - 1] = ReadParams.nb_branches;

                                    // For fixed rows the stored value is the label string itself.
                                    _KeyDonne kd = new _KeyDonne(ReadParams.nb_branches, chp);

                                    ReadParams.branches.Add(chp, kd);

                                    ReadParams.nb_branches++;
                                }
                            }
                        }

                        ExtractItem ei = new ExtractItem(elm.DataRow[0].Trim(), elm.DataRow[elm.DataRow.Length - 1], Branches);

                        Elements.Add(ei.Identifier, ei);
                        SortedElements.Add(ei);
                    }
                }

                // Each collected label is formatted with ExtractItem.Format and stored at its own
                // index, so GetBranch(i) returns the label for branch index i.
                Branches = new string[ReadParams.branches.Count];

                foreach (KeyValuePair<string, _KeyDonne> kp in ReadParams.branches)
                    Branches[kp.Value.Index] = ExtractItem.Format(UserParam, kp.Value.Champs);

                _LevelsDepth = 0;

                if (SortedElements.Count > 0 && SortedElements[0].Branches != null)
                    _LevelsDepth = SortedElements[0].Branches.Length;

                // Set here, so a cached save below and the caller's timestamp both follow the
                // completed load.
                _MemoryCacheTimeStamp = DateTime.Now.ToUniversalTime();

                if (this.ExtractInfos.bNeedCache)
                   SaveToCache();
            }
        }

        /// <summary>
        /// Handles one SQL result set, row by row. Column 0 is read as a string identifier and the
        /// last column is kept as the raw title object. Each middle column is turned into a branch
        /// key and given an index, reusing the index of a key already seen in this load.
        /// </summary>
        void sqlDataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            SQLReadParams ReadParams = (SQLReadParams)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                int nbColumn = SqlDataResult.DataReader.FieldCount;

                // A row needs at least an identifier column and a title column.
                if (nbColumn < 2)
                   throw new ArgumentException();

                // Note: Une barre de progression avec une requête renvoyant autant de données qu'il y a de produits n'a aucun sens

                int[] Branches = null;

                if (nbColumn > 2)
                {
                    Branches = new int[nbColumn - 2];

                    for (int i = 1; i < nbColumn - 1; i++)
                    {
                        object chp = SqlDataResult.DataReader.GetValue(i);

                        string r = "";

                        // Array cells are joined into one key text; for example, object[]{1, 12}
                        // gives the key "112".
                        if (chp is object[])
                        {
                            object[] list = (chp as object[]);

                            foreach (object o in list)
                                r += Convert.ToString(o);
                        }
                        else
                        {
                            r = Convert.ToString(chp);
                        }

                        if (ReadParams.branches.ContainsKey(r))
                           Branches[i - 1] = ReadParams.branches[r].Index;
                        else
                        {
                            Branches[i - 1] = ReadParams.nb_branches;

                            // The raw cell value is stored, not the key text, so array cells reach
                            // ExtractItem.Format and are formatted by their type tag.
                            _KeyDonne kd = new _KeyDonne(ReadParams.nb_branches, chp);

                            ReadParams.branches.Add(r, kd);

                            ReadParams.nb_branches++;
                        }
                    }
                }

                string id = SqlDataResult.DataReader.GetString(0).Trim();

                ExtractItem ei = new ExtractItem(id, SqlDataResult.DataReader.GetValue(nbColumn - 1), Branches);

                try
                {
                    // A duplicate identifier makes Add throw, and the exception is rethrown
                    // wrapped, which ends the load.
                    Elements.Add(ei.Identifier, ei);
                }
                catch (Exception ex)
                {
                    throw new UEG_Exception(ex, 16777347);
                }

                // Added to the ordered list only after the keyed add succeeds, so both collections
                // hold the same items.
                SortedElements.Add(ei);
            }
        }

        /// <summary>
        /// Per-load state shared by the SQL handler and the fixed-row loop: the next free branch
        /// index and the map from key text to its assigned index.
        /// </summary>
        private class SQLReadParams
        {
            /// <summary>
            /// Grows together with branches, so it always equals branches.Count.
            /// </summary>
            public int nb_branches = 0;
            public Dictionary<string, _KeyDonne> branches = new Dictionary<string, _KeyDonne>();
        }

        /// <summary>
        /// A branch's index together with the raw value later formatted into its label.
        /// </summary>
        private class _KeyDonne
        {
            public int Index = 0;
            public object Champs = null;

            public _KeyDonne(int Index, object Champs)
            {
                this.Index = Index;
                this.Champs = Champs;
            }
        }
    }
}
