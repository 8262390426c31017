/*
 * Turns a user's category selection into SQL conditions for a base query. FilterQuery parses the
 * query's FROM clause and matches its tables against the allowed extraction categories and the
 * database schema, recording which categories can filter it. Selections live in _Selection:
 * include or exclude per item, date and decimal ranges, and dynamic searches. RefreshCache turns
 * them into cached WHERE, HAVING and XML strings, and the mutating methods mark that cache stale
 * through bIsSelectionCacheValid. Dynamic searches are held by child components keyed
 * "category-save-group", and CalculListe nests each child's SQL as INTERSECT subqueries. Static
 * state (built-in categories, the dynamic search registry and DataFilters) must be built by
 * ReconstructBuildinCategories before instances use categories, and session-forced conditions are
 * ANDed onto each result.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Data;
using RepClient;
using RepGestionSQL;
using VReport;
using logger;
using PlugIns;
using Filters.Extractor;
using LoadResources;
using Filters.Dynamique;
using Parametre;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen;


#endregion

namespace Filters
{
    public abstract class FilterComponent : System.ComponentModel.Component, IEnumerable
    {
        #region Variables membres
        /// <summary>
        /// Forced session filters; RefreshCache ANDs their SQL onto this component's own condition.
        /// ApplyForcedDataFilters replaces this with the session component's own selection object,
        /// so later changes there show up here too.
        /// </summary>
        public Filters.Extractor.Filters CurrentSessionForcedFilters = new Filters.Extractor.Filters();
        /// <summary>
        /// Dynamic child components of the forced session filter. They are passed to
        /// ComputeSQLForFilters together with CurrentSessionForcedFilters so forced dynamic
        /// categories can build their subqueries. Replaced by reference in ApplyForcedDataFilters.
        /// </summary>
        public Dictionary<string, FilterComponent> CurrentSessionForcedFilterComponents = new Dictionary<string, FilterComponent>();
        /// <summary>
        /// When true, AddBuiltinCategories drops the categories that the user's behaviour settings
        /// mark as never used; exposed as ControlInterphace.
        /// </summary>
        private bool _ControlInterface = true;
        /// <summary>
        /// XML of the session's forced filter, handed on to each child built by
        /// CreateFilterComponent and to each clone built by CreateFromFilterComponent.
        /// </summary>
        private string _ForcedXMLFilter = "";
        /// <summary>
        /// Gates all dynamic-search handling: pruning in RefreshCache, child creation in the
        /// XMLFilter setter, the dynamic Include/Exclude helpers, and CalculListe, which returns
        /// "0" while it is off.
        /// </summary>
        private bool _ActifDynamique = true;
        /// <summary>
        /// When false, FilterQuery skips categories flagged Having and RefreshCache leaves
        /// SQLFilterHaving empty.
        /// </summary>
        private bool _ActiveHaving = false;
        /// <summary>
        /// Category ids that FilterQuery skips, compared case-sensitively against ExtractInfos.Id.
        /// </summary>
        protected List<string> _ExcludeId = new List<string>();
        /// <summary>
        /// When non-empty, FilterQuery keeps only the categories whose id is listed here; an empty
        /// list keeps them all.
        /// </summary>
        protected List<string> _IncludeId = new List<string>();
        /// <summary>
        /// Contient les catégories pouvant être extraites.
        /// </summary>
        private List<ExtractCategory> PossiblesCategories = new List<ExtractCategory>();
        /// <summary>
        /// Contient les tables qux-quelles les catégories ne doivent pas l'appliquer
        /// </summary>
        private Dictionary<string, string> _PrecisingTables = null;
        /// <summary>
        /// Contient les catégories dont l'extraction est reconnue comme possible par l'utilisateur,
        /// affecté par les contraintes logiques
        /// </summary>
        private List<ExtractCategory> CategoriesOK = new List<ExtractCategory>();
        /// <summary>
        /// Contient les catégories dont l'extraction est reconnue comme impossible par l'utilisateur,
        /// </summary>
        private List<string> CategoriesKO = new List<string>();
        /// <summary>
        /// Contient les catégories pour le filtre courant
        /// </summary>
        private Dictionary<string, SQLExtractedCategory> _ChoosenExtractionCategories = new Dictionary<string, SQLExtractedCategory>();
        /// <summary>
        /// Child components for dynamic searches, keyed "CategoryID-SaveId-GroupKey" as built with
        /// string.Format throughout. Each child's XML is mirrored into the matching DynamiqueSave.
        /// </summary>
        private Dictionary<string, FilterComponent> _FilterComponents = new Dictionary<string, FilterComponent>();
        /// <summary>
        /// Lowercased table names filled by FixExcludeTable. FilterQuery ignores these tables
        /// entirely, so they offer neither categories nor quarantine columns.
        /// </summary>
        private Dictionary<string, bool> _ExcludeTable = new Dictionary<string, bool>();
        /// <summary>
        /// Base query given to the last FilterQuery or to the constructor.
        /// ComputePossibleCategories and PreciseTableToUse re-run FilterQuery with it when it is
        /// non-empty.
        /// </summary>
        private string _SQLQuery = "";
        /// <summary>
        /// Owner number and name of a saved filter, exposed through No_OwnedFilter and
        /// Name_OwnedFilter and cleared by ResetFilter.
        /// </summary>
        internal string _NoOwnedFilter = "";
        internal string _NameOwnedFilter = "";        
        /// <summary>
        /// User settings. AddBuiltinCategories reads their Comportement, and they are passed into
        /// each SQLExtractedCategory and into textual representations.
        /// </summary>
        public IParamsValues UserParams = null;
        /// <summary>
        /// When true, IsAuthorizedByForcedFilter and the two-key indexer consult
        /// CurrentSessionForcedFilters; when false they ignore forced exclusions.
        /// </summary>
        public bool DoNotLoadForcedFilters = true;
        /// <summary>
        /// Stored, and copied by MakeSameExtractionThan; setting it through the property raises
        /// both change events.
        /// </summary>
        private bool _RestrictQuarantines = false;
        #endregion

        #region sEvents

        /// <summary>
        /// Se déclenche au changement de la sélection interne au composant
        /// </summary>
        [Description("Evènement de changement de sélection"), Category("Comportement")]
        public event EventHandler SelectionChanged = null;
        /// <summary>
        /// Se déclenche au changement de requête sélectionnée
        /// </summary>
        [Description("Changement de requête de base"), Category("Comportement")]
        public event EventHandler QueryFilterChanged = null;

        #endregion

        #region Constructeurs


        /// <summary>
        /// Registers with a designer container when one is given; InitializeComponent then creates
        /// the private container released in Dispose.
        /// </summary>
        public FilterComponent(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            if (container != null)
                container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Chains to the container constructor with no container.
        /// </summary>
        public FilterComponent() : this((IContainer)null) { }

        /// <summary>
        /// Stores the base query without running FilterQuery, so no category is chosen until
        /// FilterQuery runs or a change to the allowed categories triggers it.
        /// </summary>
        public FilterComponent(string SqlQuery) : this((IContainer)null)
        {
            _SQLQuery = SqlQuery;
        }
        #endregion

        #region Méthodes Abstraites
        /// <summary>
        /// Connection pool whose BaseSchema FilterQuery uses to look up tables and columns; it is
        /// also handed to every child and clone.
        /// </summary>
        public abstract RepGestionSQL.ISqlConnectionsPool GetLieur();
        public abstract RepClient.RepStream GetRepLink();
        #endregion

        #region Méthodes
        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        /// <param name="disposing">Indique si les ressources managées doivent être libérées.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only when managed resources are being disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Designer container created by InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Mise en cache des opérations
        /// <summary>
        /// Variables indiquant si le cache de la sélection est valide
        /// </summary>
        private bool bIsSelectionCacheValid = false;
        /// <summary>
        /// Variables pour la mise en cache de la sélection
        /// </summary>
        private string SQLCache = "";
        /// <summary>
        /// HAVING part of the cached selection; it stays "" when ActiveHaving is off or no selected
        /// Having category yields SQL.
        /// </summary>
        private string SQLCacheHaving = "";
        /// <summary>
        /// Cached XML of the selection; "" means no active filter and drives FilterActive.
        /// </summary>
        private string XMLCache = "";

        #endregion
        /// <summary>
        /// Variables utilisées pour la gestion de la quarantaine
        /// </summary>
        private List<string> QuarantineTables = new List<string>();
        /// <summary>
        /// Set by FilterQuery when at least one table of the base query has a quarantaine column;
        /// while false, RefreshCache adds no quarantine condition.
        /// </summary>
        private bool bQuarantineAvailable = false;
        /// <summary>
        /// Column name looked up in the schema and used in every COALESCE expression.
        /// </summary>
        private const string QuarantaineField = "quarantaine";
        /// <summary>
        /// Bitwise OR of each quarantine table's column, or "0" when there is none; rebuilt on each
        /// cache refresh.
        /// </summary>
        private string _ColonneQuarantaine;
        /// <summary>
        /// True when XMLCache was non-empty after the last refresh.
        /// </summary>
        private bool bFilterActive = false;
        /// <summary>
        /// Updated only by the two-key indexer setter.
        /// </summary>
        private DateTime _LastModifiedSelectionCache = DateTime.Now;
        /// <summary>
        /// Current selection, holding one Filter per category id. It is also the lock object of
        /// most accessors, and RAWFilter can replace it.
        /// </summary>
        private Filters.Extractor.Filters _Selection = new Filters.Extractor.Filters();

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion


        /// <summary>
        /// Resets the static DataFilters to a fixed list of FROM fragments with empty conditions;
        /// ApplyForcedDataFilters later fills in each condition. Called at the end of
        /// ReconstructBuildinCategories.
        /// </summary>
        private static void _CreateDataFilters()
        {
            DataFilters.Clear();
            DataFilters.Add("sous_famille AS sf", "");
            DataFilters.Add("magasin AS mag LEFT JOIN societe AS soc ON (mag.no_societe = soc.no_societe)", "");
            DataFilters.Add("familleclient", "");
            DataFilters.Add("fournisseur", "");
            DataFilters.Add("marque", "");
            DataFilters.Add("categorie1", "");
            DataFilters.Add("categorie2", "");
            DataFilters.Add("categorie3", "");
            DataFilters.Add("categorie4", "");
            DataFilters.Add("entvte", "");
            DataFilters.Add("vendeur", "");
            DataFilters.Add("_view_magasinc", "");
            DataFilters.Add("_view_magasind", "");
            DataFilters.Add("achats", "");
            DataFilters.Add("compte", "");
            DataFilters.Add("enttra", "");
            DataFilters.Add("ligtra", "");
        }

        /// <summary>
        /// For each DataFilters fragment, computes the forced session filter's WHERE condition. For
        /// example, key "fournisseur" runs FilterQuery("FROM fournisseur ") on the session
        /// component and stores its SQLFilter. The results are static and shared by all instances.
        /// </summary>
        public void ApplyForcedDataFilters(FilterComponent SessionForcedFilters, string XMLFilter)
        {
            _ForcedXMLFilter = XMLFilter;
            // The keys are copied to an array first because the loop writes DataFilters[name], and
            // writing through the dictionary while enumerating its keys would throw.
            string[] names = new string[DataFilters.Count];
            DataFilters.Keys.CopyTo(names, 0);

            // The session component is prepared in order: dynamic handling on so its XML recreates
            // children, built-ins added so FilterQuery has categories to match, then its XML
            // loaded.
            SessionForcedFilters.ActifDynamique = true;
            SessionForcedFilters.AddBuiltinCategories();
            SessionForcedFilters.XMLFilter = XMLFilter;
            // Shares the session component's selection and children by reference rather than
            // copying them.
            CurrentSessionForcedFilters = SessionForcedFilters._Selection;
            CurrentSessionForcedFilterComponents = SessionForcedFilters._FilterComponents;

            string query;
            foreach (string name in names)
            {
                query = "FROM " + name + " ";
                SessionForcedFilters.FilterQuery(query);
                // Quarantine is set to Yes so the stored condition carries no quarantine clause.
                // This happens after FilterQuery but before SQLFilter is read, so the refresh sees
                // it.
                SessionForcedFilters.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Yes;
                DataFilters[name] = SessionForcedFilters.SQLFilter;
            }
        }

        /// <summary>
        /// Retourne la liste des catégories de filtre intégrées.
        /// </summary>
        /// <param name="Assembly">L'assembly concernée</param>
        /// <returns>List des catégories de filtre intégrées pour cet assembly</returns>
        public static string[] AutoDetectBuildInCategories(Assembly Assembly)
        {
            // On prépare le filtre possible
            List<string> FiltersCategoriesPossibles = new List<string>();
            // Keeps the manifest resources whose name contains ".Categories." and ".xml" past the
            // first character. The result is null, not empty, when none match, which
            // ReconstructBuildinCategories checks.
            foreach (string String in Assembly.GetManifestResourceNames())
            {
                if (String.IndexOf(".Categories.") > 0 && String.IndexOf(".xml") > 0)
                {
                    FiltersCategoriesPossibles.Add(String);
                    continue;
                }
            }

            if (FiltersCategoriesPossibles.Count > 0)
                return FiltersCategoriesPossibles.ToArray();
            else return null;
        }

        /// <summary>
        /// Assigne la selection automatique pour permettre justement 
        /// d'être au préalable sélectionné lors de la prochaine génération de payload...
        /// Car les deux composants n'ont pas le même _SQLQuery... (Le compoent courant possédant les jointures pour le GROUP BY)
        /// </summary>
        /// <param name="Filter"></param>
        public void MakeSameExtractionThan(FilterComponent Filter)
        {
            // Copies the allowed and forbidden category lists and the quarantine flag from Filter,
            // then recomputes. If this component already has a base query, the recompute also
            // re-runs FilterQuery. CreateFromFilterComponent uses this so a clone offers the same
            // categories.
            lock (this)
            {
                this.CategoriesKO.Clear();
                this.CategoriesOK.Clear();
                this.CategoriesOK.AddRange(Filter.CategoriesOK);
                this.CategoriesKO.AddRange(Filter.CategoriesKO);
                this.RestrictQuarantines = Filter._RestrictQuarantines;
                ComputePossibleCategories();
            }
        }
        
        /// <summary>
        /// Calcul la sélection des catégories possibles en fonction de ce qui a été 
        /// spécifiquement autorisé par l'utilisateur.
        /// </summary>
        private void ComputePossibleCategories()
        {
            // PossiblesCategories becomes CategoriesOK minus the ids in CategoriesKO, compared
            // lowercased because KO ids are stored lowercased. Example: OK holds Marque and
            // Magasin and KO holds "marque", so only Magasin remains. Duplicates in CategoriesOK
            // stay duplicated.
            lock (this)
            {
                PossiblesCategories.Clear();

                // On parcourt toutes les catégories extractibles
                foreach (ExtractCategory Category in CategoriesOK)
                {
                    // Si elle ne figure pas dans la liste des catégories impossible à charger
                    if (!CategoriesKO.Contains(Category.ExtractInfos.Id.ToLower()))
                        PossiblesCategories.Add(Category);
                }
                // Re-runs the table matching so _ChoosenExtractionCategories follows the new
                // possible list; skipped while there is no query.
                if (_SQLQuery != "")
                    FilterQuery(_SQLQuery);
            }
        }
        
        /// <summary>
        /// Enumerates KeyValuePair&lt;string, SQLExtractedCategory&gt; entries of the chosen
        /// categories, which CategoriesList relies on.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _ChoosenExtractionCategories.GetEnumerator();
        }
        /// <summary>
        /// Exact-case key lookup among the chosen categories.
        /// </summary>
        public bool Contains(string IdExtraction)
        {
            return _ChoosenExtractionCategories.ContainsKey(IdExtraction);
        }

        /// <summary>
        /// Parses the FROM clause of a query into distinct tables with aliases, in order of
        /// appearance. Example: "SELECT a FROM entvte AS e LEFT JOIN ligvte l ON (e.n = l.n) WHERE
        /// x" gives entvte/e at index 0 and ligvte/l at index 1.
        /// </summary>
        public static Filters.Extractor.TableFromQuery[] ExtractTablesFromQuery(string SqlQuery)
        {
            Dictionary<string, Filters.Extractor.TableFromQuery> DicTables = new Dictionary<string, Filters.Extractor.TableFromQuery>();
            List<Filters.Extractor.TableFromQuery> ListTables = new List<Filters.Extractor.TableFromQuery>();

            // On nettoie la requête SQL en supprimant tous les passages dans des sous-requêtes SQL
            int Niveau = 0;
            // Drops every parenthesised part, nested or not, together with its parentheses, so
            // subqueries, function calls and join conditions cannot add tables. The text is
            // lowercased, so later keyword and table comparisons are in lowercase.
            StringBuilder sbSql = new StringBuilder(SqlQuery.Length);

            foreach (char c in SqlQuery.ToLower())
            {
                if (c == '(') Niveau++;
                else if (c == ')') Niveau--;
                else if (Niveau == 0) sbSql.Append(c);
            }
            // Spaces around commas make "a,b" split into "a", ",", "b", so the comma acts as an
            // implicit join token.
            string SqlQueryMod = sbSql.Replace(",", " , ").ToString();

            sbSql = null;

            // On repère les habituelles où le caractère "," donne
            // une requête implicite plutôt qu'une explicite

            // Repère les post-FROM
            bool Listage = false,
                Walker = false,
                Skip = false;

            Filters.Extractor.TableFromQuery LastTableAdded = null;

            // Tokens are split on space, line feed and carriage return; empty tokens from repeated
            // separators are skipped.
            foreach (string Str in SqlQueryMod.Split(new char[]{' ', (char)0x0a, (char)0x0d}))
            {
                if (Str == "") continue;

                // Listage is set by "from". Walker means the next word is a table name. Skip
                // ignores words after ON/USING until the next join keyword or comma.
                if (Listage)
                {
                    // Clause keywords end the FROM list.
                    if (Str == "where" || Str == "order"
                            || Str == "group"
                            || Str == "limit" || Str == "having"
                            )
                        break;
                    else switch (Str)
                        {
                            case "as":
                                continue;
                            case "right":
                            case "left":
                            case "inner":
                            case "outer":
                            case "join":
                            case ",":
                                Walker = true;
                                Skip = false;
                                continue;
                            case "on":
                            case "using":
                                Skip = true;
                                continue;
                            default:
                                // Cas des saisie de table
                                if (Skip) continue; // Cas des conditions sur la jointure qui peuvent contenir des doublons de table
                                // Any other word after a table becomes its alias. A table already
                                // seen is not added again and LastTableAdded is reset, so an alias
                                // that follows a duplicate is dropped.
                                if (Walker)
                                {
                                    LastTableAdded = null;
                                    // On est dans le cas d'une table à mettre dans un alias ou rien
                                    if (!DicTables.ContainsKey(Str))
                                    {
                                        // Table and alias both start as the table name; the index
                                        // is the insertion position.
                                        LastTableAdded = new Filters.Extractor.TableFromQuery(Str, Str, DicTables.Count);
                                        DicTables.Add(Str, LastTableAdded);
                                        ListTables.Add(LastTableAdded);
                                    }
                                    Walker = false;
                                }
                                else if (LastTableAdded != null) LastTableAdded.Alias = Str; // On a saisie l'alias
                                break;
                        }
                }
                else
                {
                    // Words before FROM, such as the SELECT list, are ignored; the first "from"
                    // starts the listing.
                    if (Str == "from")
                    {
                        Listage = true;
                        Walker = true;
                    }
                }
            }
            return ListTables.ToArray();
        }


        /// <summary>
        /// Adds the static built-in categories to the allowed list, skipping those that the user's
        /// Comportement marks Jamais, when UserParams is set and ControlInterphace is true.
        /// ReconstructBuildinCategories must have run first; otherwise _BuiltinCategories is null
        /// and the loop throws. Each call appends to CategoriesOK again.
        /// </summary>
        public void AddBuiltinCategories()
        {
            List<ExtractCategory> FinalCategory = new List<ExtractCategory>();
            // On applique la liste des catégorie d'extraction en fonction des paramètres du client...
            // Sinon on les ajoute
            foreach (ExtractCategory Category in _BuiltinCategories)
            {
                if (UserParams != null && _ControlInterface)
                {
                    // Fourteen ids are checked case-sensitively, each against its own setting:
                    // Categorie1-4, Niveau1-4 and Decimal.pva to Decimal.pvf. A null Comportement
                    // keeps every category.
                    PreParamsComportement C = UserParams.Comportement;
                    if (C != null && (
                        (Category.ExtractInfos.Id == "Categorie1" && C.UCategorie1 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Categorie2" && C.UCategorie2 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Categorie3" && C.UCategorie3 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Categorie4" && C.UCategorie4 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Niveau1" && C.UNiveau1 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Niveau2" && C.UNiveau2 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Niveau3" && C.UNiveau3 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Niveau4" && C.UNiveau4 == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pva" && C.UTarificationA == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pvb" && C.UTarificationB == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pvc" && C.UTarificationC == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pvd" && C.UTarificationD == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pve" && C.UTarificationE == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        || (Category.ExtractInfos.Id == "Decimal.pvf" && C.UTarificationF == (int)PreParamsComportement.TypeUtilisation.Jamais)
                        ))
                        continue;
                }
                FinalCategory.Add(Category);
            }
            // AddPossibleExtraction recomputes the possible categories and re-runs FilterQuery if
            // a query is set.
            this.AddPossibleExtraction(FinalCategory);
        }

        /// <summary>
        /// Reconstruit les catégories de filtre intégrées.
        /// </summary>
        public static void ReconstructBuildinCategories()
        {
            // On prépare le filtre possible
            List<ExtractCategory> FinalCategory = new List<ExtractCategory>();
            // Maps each id loaded so far to its resource name (or, for plugin categories, to the
            // id itself) so duplicate ids can be detected.
            Dictionary<string, string> Filtres = new Dictionary<string,string>();
            Filters.Dynamique.FiltreDynamique DynFilter = new Filters.Dynamique.FiltreDynamique();

            // Only the executing assembly's own resources are scanned here; plugins follow below.
            string[] ListBuildInCategories = AutoDetectBuildInCategories(System.Reflection.Assembly.GetExecutingAssembly());
            if (ListBuildInCategories != null)
            {
                foreach (string String in ListBuildInCategories)
                {
                    ExtractCategory Filtre = new ExtractCategory(System.Reflection.Assembly.GetExecutingAssembly(), String);
                    // A duplicate id among the assembly's own resources throws out of this method
                    // before any static field is replaced.
                    if (Filtres.ContainsKey(Filtre.ExtractInfos.Id))
                        throw new Exception(LoadResources.LoadPack.StringFormat("La catégorie de filtre «{0}» rentre en conflit avec la catégorie «{1}» préalablement chargée !!", String, Filtres[Filtre.ExtractInfos.Id]));
                    Filtres.Add(Filtre.ExtractInfos.Id, String);
                    FinalCategory.Add(Filtre);
                }
            }

            // Registers the executing assembly with the dynamic search registry under the
            // "TypeDynamique" argument; plugin entries are added after it.
            DynFilter.AddAssembly(System.Reflection.Assembly.GetExecutingAssembly(), "TypeDynamique");

            // Chargement des catégories dynamiques venant des plugins 
            foreach (Plugin plug in PluginManager.DefaultManager)
            {
                if (plug != null)
                {
                    // Errors from one plugin, including a duplicate category id, are caught and
                    // logged as a warning. Categories that plugin added before the error stay in
                    // the list, and loading continues with the next plugin.
                    try
                    {
                        IEnumerable<ExtractCategory> list = (IEnumerable<ExtractCategory>)plug.GetFiltersCategories();
                        if (list != null)
                        {
                            foreach (ExtractCategory category in list)
                            {
                                if (Filtres.ContainsKey(category.ExtractInfos.Id))
                                {
                                    throw new Exception(LoadResources.LoadPack.StringFormat("La catégorie de filtre «{0}» rentre en conflit avec la catégorie «{1}» préalablement chargée !!", category.ExtractInfos.ExtractTitle, Filtres[category.ExtractInfos.Id]));
                                }
                                Filtres.Add(category.ExtractInfos.Id, category.ExtractInfos.Id);
                                FinalCategory.Add(category);
                            }
                        }

                        // Comma-separated list; each trimmed, non-empty entry is registered with
                        // the plugin's assembly.
                        string NoItemPlugin = plug.GetFiltersDynamiqueCategories();
                        if (NoItemPlugin != null)
                        {
                            foreach (string t in NoItemPlugin.Split(','))
                            {
                                string desc = t.Trim();
                                if (desc != "")
                                    DynFilter.AddAssembly(plug.Assembly, desc);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        RensarenLogs.logs.AddWarning(new Exception(LoadResources.LoadPack.StringFormat("Erreur au chargement des catégories de filtre possible pour le plugin «{0}»", plug.ToString()), e));
                    }
                }
            }

            // The statics are only replaced here, at the end. DataFilters is then reset,
            // discarding conditions computed earlier by ApplyForcedDataFilters.
            _FiltreDynamique = DynFilter;
            _BuiltinCategories = FinalCategory.ToArray();
            _CreateDataFilters();
        }
        #region Sélections possibles et sélection en cours
        /// <summary>
        /// Autorise des catégories pour la sélection de données.
        /// </summary>
        /// <param name="Categories">Liste de catégories autorisées</param>
        public void AddPossibleExtraction(IEnumerable<ExtractCategory> Categories)
        {
            // Appends the categories without filtering duplicates; a null list adds nothing but
            // still triggers the recompute.
            lock (this)
            {
                if (Categories != null)
                    CategoriesOK.AddRange(Categories);
                ComputePossibleCategories();
            }
        }

        /// <summary>
        /// Interdit la sélection de filtre sur les catégories spécifiés.
        /// </summary>
        /// <param name="Categories_Id">Liste des IDs de catégories interdites</param>
        public void AddImpossibleExtraction(IEnumerable<string> Categories_Id)
        {
            // A null list clears every prohibition instead of adding none. Ids are stored
            // lowercased so ComputePossibleCategories can compare them case-insensitively.
            lock (this)
            {
                if (Categories_Id != null)
                {
                    foreach (string String in Categories_Id)
                        CategoriesKO.Add(String.ToLower());
                }
                else
                    CategoriesKO.Clear();
                ComputePossibleCategories();
            }
        }

        /// <summary>
        /// Supprime des interdictions de sélection
        /// </summary>
        /// <param name="Categories_Id">Liste des ID de catégories autorisables</param>
        public void RevokeImpossibleExtraction(IEnumerable<string> Categories_Id)
        {
            // Removes the lowercased ids; a null list removes nothing but still recomputes.
            lock (this)
            {
                if (Categories_Id != null)
                {
                    foreach (string String in Categories_Id)
                        CategoriesKO.Remove(String.ToLower());
                }
                ComputePossibleCategories();
            }
        }
        #endregion

        /// <summary>
        /// Efface la sélection courante
        /// </summary>
        public void ResetFilter()
        {
            // Clears the cached XML and owner data, then passes an empty XML to the XMLFilter
            // setter, which reloads the selection, invalidates the cache and raises
            // SelectionChanged outside design mode.
            XMLCache = "";
            _NoOwnedFilter = "";
            _NameOwnedFilter = "";
            XMLFilter = "";
        }

        /// <summary>
        /// Builds a filter over FROM entvte restricted to the given shops, a Date.Vte range and,
        /// unless AllCaisse, a Caisse range. The pattern is ExcludeAll on a category followed by
        /// Include of the listed items, so only those items pass. The Date.Vte filter must be a
        /// DateFilter, otherwise the cast throws.
        /// </summary>
        public static FilterComponent CreateForEntvte(RepGestionSQL.ISqlConnectionsPool Lieur,
            IParamsValues UserParams,
            System.DateTime DateDeb, System.DateTime DateFin, bool AllCaisse, int CaisseDeb, int CaisseFin, IEnumerable<string> Mags)
        {
            // On trie par magasins
            Filters.Extractor.Filter Filter = null;
            FilterComponent Filtre = new UserFilterComponent(Lieur, UserParams, "", "FROM entvte");
            Filtre.RAWFilter.ExcludeAll("Magasin");
            Filter = Filtre.RAWFilter["Magasin"];
            foreach (string Mag in Mags)
                Filter.Datas.Add(Mag, Filters.Extractor.Filter.FilterMode.Include);

            //Filtre dates
            Filtre.RAWFilter.ExcludeAll("Date.Vte");
            ((DateFilter)Filtre.RAWFilter["Date.Vte"]).FirstDate = DateDeb;
            ((DateFilter)Filtre.RAWFilter["Date.Vte"]).LastDate = DateFin;

            // The range is inclusive: CaisseDeb 2 and CaisseFin 4 add "2", "3" and "4". CaisseDeb
            // greater than CaisseFin adds nothing, leaving every Caisse excluded.
            if (!AllCaisse)
            {
                Filtre.RAWFilter.ExcludeAll("Caisse");
                Filter = Filtre.RAWFilter["Caisse"];
                for (int i = CaisseDeb; i <= CaisseFin; i++)
                    Filter.Datas.Add(i.ToString(), Filters.Extractor.Filter.FilterMode.Include);
            }
            return Filtre;
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the internal list.
        /// </summary>
        public Filters.Extractor.ExtractCategory[] GetPossiblesCategories()
        {
            return PossiblesCategories.ToArray();
        }

        #region Méthodes publiques
        /// <summary>
        /// Retourne les filtres de texte qui résultent de cette sélection
        /// </summary>
        /// <returns>Tableau de filtre de type FilterShowData (cle, Valeur) </returns>
        public FilterShowData[] GetTextualFilters(ProgressTraitment ReaderTraitment, System.Globalization.CultureInfo Culture)
        {
            // The cache is refreshed first. Then, for each selected category that FilterQuery
            // chose, the category's data is reloaded if stale and its title and text are added.
            // Categories whose text is empty are left out.
            if (!bIsSelectionCacheValid)
                RefreshCache();
            List<FilterShowData> ListFilter = new List<FilterShowData>();

            // _Lecture is a static lock shared by all instances, so only one component at a time
            // builds texts and reloads category data here; _Selection is locked inside it.
            lock (_Lecture)
            {
                lock (_Selection)
                {
                    foreach (KeyValuePair<string, Filters.Extractor.Filter> Pair in _Selection)
                    {
                        if (_ChoosenExtractionCategories.ContainsKey(Pair.Key))
                        {
                            // Calcule des données si elles n'ont pas déjà été chargées
                            SQLExtractedCategory Category = _ChoosenExtractionCategories[Pair.Key];

                            // Example: data dated 10:00 and read at 11:30 gives 1.5 hours, which
                            // is more than 1, so the data is reloaded first.
                            if ((DateTime.Now - Category.Category.DataValidityDate).TotalHours > 1)
                                // SI les données datent de plus d'une heure...
                                Category.Category.Load(ReaderTraitment, this);

                            string TextualRepresentation = Pair.Value.GetTextualRepresentation(Culture, Category.Category, UserParams);
                            if (TextualRepresentation != "")
                                ListFilter.Add(new FilterShowData(Category.Category.ExtractInfos.GetLocalizedTitle(Category.UserParams), TextualRepresentation + "."));
                        }
                    }
                }
            }

            // Adds one line describing the quarantine state; a state outside the three cases adds
            // none.
            switch (_Selection.QuarantineMethod)
            {
                case Filters.Extractor.Filters.QuarantineState.Yes:
                    ListFilter.Add(new FilterShowData(LoadPack.Translate(Culture, "Quarantaine désactivée"), LoadPack.Translate(Culture, "les données mises en quarantaine apparaissent") + "."));
                    break;
                case Filters.Extractor.Filters.QuarantineState.No:
                    ListFilter.Add(new FilterShowData(LoadPack.Translate(Culture, "Quarantaine activée"), LoadPack.Translate(Culture, "les données mises en quarantaine sont filtrées et n'apparaissent pas") + "."));
                    break;
                case Filters.Extractor.Filters.QuarantineState.Only:
                    ListFilter.Add(new FilterShowData(LoadPack.Translate(Culture, "Quarantaine visualisée"), LoadPack.Translate(Culture, "seules les données mises en quarantaine apparaissent") + "."));
                    break;
            }

            // Sorted with FilterShowData's default comparison.
            ListFilter.Sort();

            return ListFilter.ToArray();
        }

        /// <summary>
        /// Indique si la donnée n'est pas exclue par les filtres forcés de la session
        /// </summary>
        public bool IsAuthorizedByForcedFilter(string CategoryID, string NoItem)
        {
            // When DoNotLoadForcedFilters is false, every item is authorised. Otherwise only an
            // explicit Exclude in that category's forced filter refuses the item.
            if (DoNotLoadForcedFilters)
            {
                if (CurrentSessionForcedFilters.ContainsKey(CategoryID))
                {
                    if (CurrentSessionForcedFilters[CategoryID][NoItem] == Filters.Extractor.Filter.FilterMode.Exclude)
                        return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Détermine si on peut filtrer sur la quarantaine ou non.
        /// </summary>
        public bool QuarantineAvailable
        {
            // Computed by FilterQuery; false until a query with a quarantaine column has been
            // analysed.
            get { return bQuarantineAvailable; }
        }

        /// <summary>
        /// Si les informations de Quarantaine sont incluses dans le résultat, sinon elles sont filtrées...
        /// </summary>
        [Description("Indique si l'on doit include dans la sélection les données placées en quarantaine"), Category("Comportement")]
        public Filters.Extractor.Filters.QuarantineState IncludeQuarantineDatas
        {
            get
            {
                return _Selection.QuarantineMethod;
            }
            set
            {
                // The cache is invalidated only when the state really changes, but
                // SelectionChanged fires on every set outside design mode. Children built by
                // CreateFilterComponent route that event to their parent's handler, which
                // invalidates the parent.
                if (_Selection != null)
                {
                    if (_Selection.QuarantineMethod != value)
                        bIsSelectionCacheValid = false;
                    _Selection.QuarantineMethod = value;

                    if (SelectionChanged != null && !Parametre.Params.DesignMode)
                        SelectionChanged(this, System.EventArgs.Empty);
                }
            }
        }

        #region Fonctions liés à l'accès aux catégories de sélection
        [Browsable(false)]
        public int Count
        {
            // Number of categories chosen for the base query, not the number of categories with a
            // selection.
            get { return _ChoosenExtractionCategories.Count; }
        }

        [Browsable(false)]
        public int PossiblesCategoriesCount
        {
            // Same value as PossiblesCategoriesNb.
            get { return PossiblesCategories.Count; }
        }

        [Browsable(false)]
        public DateTime LastModifiedSelectionCache
        {
            get
            {
                // Time of the last change made through the two-key indexer setter; other mutators
                // leave it unchanged.
                return _LastModifiedSelectionCache;
            }
        }

        /// <summary>
        /// Obtient ou définit si cette donnée ne doit pas figurer dans la liste
        /// </summary>
        [Browsable(false)]
        public bool this[string CategoryID, string NoItem]
        {
            // A forced exclusion wins when forced filters are consulted. A category absent from
            // the selection lets every item through; otherwise the result is true only for an
            // explicit Include, whatever the Filter indexer returns for an unknown item.
            get 
            {
                lock (_Selection)
                {
                    if (DoNotLoadForcedFilters)
                    {
                        if (CurrentSessionForcedFilters.ContainsKey(CategoryID))
                        {
                            if (CurrentSessionForcedFilters[CategoryID][NoItem] == Filters.Extractor.Filter.FilterMode.Exclude)
                                return false;
                        }
                    }
                    if (_Selection.ContainsKey(CategoryID))
                    {
                        if (_Selection[CategoryID][NoItem] == Filters.Extractor.Filter.FilterMode.Include)
                            return true;
                        else return false;
                    }
                    else return true;
                }
            }
            set
            {
                // Creates the category's filter on demand, then invalidates the cache, stamps the
                // time and raises SelectionChanged while still holding the lock.
                lock (_Selection)
                {
                    if (!_Selection.ContainsKey(CategoryID))
                        _Selection.CreateFilter(CategoryID);

                    if (value)
                        _Selection[CategoryID][NoItem] = Filters.Extractor.Filter.FilterMode.Include;
                    else
                        _Selection[CategoryID][NoItem] = Filters.Extractor.Filter.FilterMode.Exclude;

                    bIsSelectionCacheValid = false;
                    _LastModifiedSelectionCache = System.DateTime.Now;
                    if (SelectionChanged != null)
                        SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public string CategoriesList
        {
            // Lists the ids that are both chosen and selected, lowercased and wrapped in commas so
            // callers can search for ",id,". Example: Magasin and Marque both chosen and selected
            // give ",magasin,marque,"; none gives ",".
            get
            {
                string s = "";
                foreach (KeyValuePair<string, Filters.Extractor.SQLExtractedCategory> P in this)
                {
                    if (_Selection.ContainsKey(P.Key))
                        s += "," + P.Key.ToLower();
                }
                return s + ",";
            }
        }
        [Browsable(false)]
        public int PossiblesCategoriesNb
        {
            get { return PossiblesCategories.Count; }
        }

        /// <summary>
        /// Null when FilterQuery did not choose the category.
        /// </summary>
        [Browsable(false)]
        public Filters.Extractor.SQLExtractedCategory this[string CategoryID]
        {
            get 
            {
                if (_ChoosenExtractionCategories.ContainsKey(CategoryID))
                    return _ChoosenExtractionCategories[CategoryID];
                else return null;
            }
        }
        #endregion

        /// <summary>
        /// Construit la requête SQL qui est ajoutée après la condition WHERE de la requête SQL
        /// si ce filtre existe.
        /// Sinon la fonction retourne ""
        /// La chaîne est construite au moment de l'accès
        /// </summary>
        [Browsable(false)]
        public string SQLFilter
        {
            get
            {
                // Locks this and then _Selection, the same order ComputePossibleCategories
                // followed by FilterQuery uses, and refreshes the cache if needed. Returns "" when
                // no condition applies.
                lock (this)
                {
                    lock (_Selection)
                    {
                        if (!bIsSelectionCacheValid)
                            RefreshCache();
                        return SQLCache;
                    }
                }
            }
        }

        [Browsable(false)]
        public string SQLFilterHaving
        {
            get
            {
                // "" unless ActiveHaving is on and some selected Having category yields SQL.
                lock (_Selection)
                {
                    if (!bIsSelectionCacheValid)
                        RefreshCache();
                    return SQLCacheHaving;
                }
            }
        }

        [Browsable(false)]
        public string ColonneQuarantaine
        {
            get
            {
                // An SQL expression that is non-zero when any quarantine column of the query's
                // tables is set, or "0" when the query has no quarantine table.
                lock (_Selection)
                {
                    if (!bIsSelectionCacheValid)
                        RefreshCache();
                    return _ColonneQuarantaine;
                }
            }
        }

        /// <summary>
        /// Construit la condition SQL correspondant aux filtres donnés
        /// </summary>
        /// <param name="Filters">Les filtres à traduire</param>
        /// <param name="Having">Indique si l'on traite les catégories de type HAVING</param>
        /// <param name="FilterComponents">Les composants des filtres dynamiques</param>
        private string ComputeSQLForFilters(Filters.Extractor.Filters Filters, bool Having, Dictionary<string, FilterComponent> FilterComponents)
        {
            // The result is "(" plus the parts joined by " AND " plus ")", and "()" means nothing
            // applies, which RefreshCache turns into "". Example: Magasin and Marque both
            // generating SQL give "(partA AND partB)".
            StringBuilder strSQL = new StringBuilder();
            lock (Filters)
            {
                strSQL.Append("(");
                bool bFirst = true;
                foreach (KeyValuePair<string, Filters.Extractor.Filter> Pair in Filters)
                {
                    StringBuilder strPart = new StringBuilder();
                    try
                    {
                        string CategoryID = Pair.Key;
                        Filters.Extractor.Filter Filter = Pair.Value;
                        // A category produces no SQL, even when selected, if FilterQuery did not
                        // choose it for the base query or if its Having flag differs from the
                        // requested pass.
                        if (_ChoosenExtractionCategories.ContainsKey(CategoryID))
                        {
                            if (_ChoosenExtractionCategories[CategoryID].Category.ExtractInfos.Having != Having)
                                continue;

                            // " AND " goes into strPart first and is only copied into strSQL when
                            // the part produces SQL, so a category that yields nothing leaves no
                            // dangling AND.
                            if (!bFirst)
                                strPart.Append(" AND ");

                            // Computed dynamic categories become "(qualifiedName IN(subquery))".
                            // CalculListe returns "0" when there is nothing to compute, which
                            // gives IN(0).
                            if (Filter.ModeDynamique && Filter.CalculDynamique)
                            {
                                string strListe = CalculListe(Filters, CategoryID, FilterComponents);
                                if (strListe != "")
                                {
                                    strPart.Append("(");
                                    strPart.Append(_ChoosenExtractionCategories[CategoryID].SQLQualifiedName);
                                    strPart.Append(" IN(");
                                    strPart.Append(strListe);
                                    strPart.Append("))");
                                    bFirst = false;
                                    strSQL.Append(strPart.ToString());
                                }
                            }
                            else if (Filter.GenerateSQL(strPart, _ChoosenExtractionCategories[CategoryID], Filter.ModeDynamique && !Filter.CalculDynamique))
                            {
                                // GenerateSQL reports whether it wrote a condition; its last
                                // argument is true for dynamic mode without computation.
                                strSQL.Append(strPart.ToString());
                                bFirst = false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Une catégorie en erreur ne laisse passer aucune donnée
                        RensarenLogs.logs.AddWarning(e);
                        // A failing category is logged and replaced by "(1 = 0)", so the whole
                        // condition matches no rows instead of silently dropping that category.
                        if (!bFirst)
                            strSQL.Append(" AND ");
                        strSQL.Append("(1 = 0)");
                        bFirst = false;
                    }
                }
                strSQL.Append(")");
                return strSQL.ToString();
            }
        }

        /// <summary>
        /// Actualise le cache de la sélection
        /// </summary>
        private void RefreshCache()
        {
            // Before computing SQL, drops dynamic saves that have no child component under
            // "Category-SaveId-GroupKey" and copies each child's current XML into its save; groups
            // left empty are removed. Removals are collected and applied after each loop because
            // changing a collection while enumerating it throws.
            if (_ActifDynamique)
            {
                List<int> listId;
                List<string> listIdFiltre;
                foreach (KeyValuePair<string, Filters.Extractor.Filter> filter in _Selection)
                {
                    listId = new List<int>();
                    foreach (KeyValuePair<int, DynamiqueSaves> dynSave in filter.Value.DataDynamique)
                    {
                        listIdFiltre = new List<string>();
                        foreach (DynamiqueSave save in dynSave.Value.Values)
                        {
                            string key = string.Format("{0}-{1}-{2}", filter.Key, save.Id, dynSave.Key);
                            if (_FilterComponents.ContainsKey(key))
                            {
                                string strXml = _FilterComponents[key].XMLFilter;
                                save.XMLFilter = strXml;
                            }
                            else listIdFiltre.Add(save.Id);

                        }

                        foreach (string strId in listIdFiltre)
                        {
                            dynSave.Value.Remove(strId);
                        }
                        if (dynSave.Value.Count == 0)
                            listId.Add(dynSave.Key);
                    }
                    foreach (int i in listId)
                    {
                        filter.Value.DataDynamique.Remove(i);
                    }

                }
            }

            // The WHERE pass always runs; the HAVING pass runs only when enabled.
            SQLCache = ComputeSQLForFilters(_Selection, false, _FilterComponents);
            if (_ActiveHaving)
                SQLCacheHaving = ComputeSQLForFilters(_Selection, true, _FilterComponents);
            XMLCache = _Selection.ToXML();

            // "()" from an empty pass is turned into "".
            if (SQLCacheHaving == "()" || !_ActiveHaving)
            {
                SQLCacheHaving = "";
            }
            if (SQLCache == "()")
            {
                SQLCache = "";
                // With no WHERE condition, quarantine Yes and no HAVING, the XML is cleared so
                // FilterActive reports no filter.
                if (_Selection.QuarantineMethod == Filters.Extractor.Filters.QuarantineState.Yes && SQLCacheHaving == "")
                    XMLCache = "";
            }
            // Forced session conditions are built with the forced filter's own children. Length >
            // 3 skips the empty "()". This is why SQLFilter can be non-empty while FilterActive is
            // false.
            string strForcedFilter = ComputeSQLForFilters(CurrentSessionForcedFilters, false, CurrentSessionForcedFilterComponents);
            if (strForcedFilter.Length > 3)
            {
                if (SQLCache.Length > 0)
                    SQLCache += " AND ";
                SQLCache += strForcedFilter;
            }

            if (XMLCache == "")
                bFilterActive = false;
            else bFilterActive = true;

            // With quarantine state No, rows need every quarantine column at zero; with Only, rows
            // need at least one set. Example with aliases e and l: "( COALESCE(e.quarantaine, 0) |
            // COALESCE(l.quarantaine, 0) ) = 0" appended after "AND ".
            if (bQuarantineAvailable)
            {
                // On ajoute au filtre SQL l'exclusion des lignes mises en quarantaine
                if (IncludeQuarantineDatas == Filters.Extractor.Filters.QuarantineState.No)
                {
                    string Requete = "";
                    if (QuarantineTables.Count > 0)
                    {
                        StringBuilder strCondition = new StringBuilder();
                        foreach (string table in QuarantineTables)
                        {
                            string Tablealias = table;
                            strCondition.AppendFormat("| COALESCE({0}.{1}, 0) ", Tablealias, QuarantaineField);
                        }
                        // Removes the leading "|" of the first term, then wraps the OR chain in
                        // parentheses.
                        strCondition.Remove(0, 1);
                        strCondition.Insert(0, '(');
                        strCondition.Append(") = 0");
                        Requete = strCondition.ToString();
                    }
                    if (Requete != "")
                    {
                        if (SQLCache != "")
                            SQLCache += "AND ";
                        SQLCache += "(" + Requete.Trim() + ") ";
                    }
                }
                else if (IncludeQuarantineDatas == Filters.Extractor.Filters.QuarantineState.Only)
                {
                    string Requete = "";
                    if (QuarantineTables.Count > 0)
                    {
                        StringBuilder strCondition = new StringBuilder();
                        foreach (string table in QuarantineTables)
                        {
                            string Tablealias = table;
                            strCondition.AppendFormat("| COALESCE({0}.{1}, 0) ", Tablealias, QuarantaineField);
                        }
                        // Same construction as above, compared with <> 0.
                        strCondition.Remove(0, 1);
                        strCondition.Insert(0, '(');
                        strCondition.Append(") <> 0");
                        Requete = strCondition.ToString();
                    }
                    if (Requete != "")
                    {
                        if (SQLCache != "")
                            SQLCache += "AND ";
                        SQLCache += "(" + Requete.Trim() + ") ";
                    }
                }
            }

            // Built whatever the quarantine state or availability. Substring(2) drops the leading
            // "| ", so aliases e and l give "COALESCE(e.quarantaine, 0) | COALESCE(l.quarantaine,
            // 0)".
            if (QuarantineTables.Count > 0)
            {
                StringWriter strCondition = new StringWriter();
                foreach (string table in QuarantineTables)
                {
                    string Tablealias = table;
                    strCondition.Write(string.Format("| COALESCE({0}.{1}, 0) ", Tablealias, QuarantaineField));
                }
                strCondition.Flush();
                _ColonneQuarantaine = strCondition.ToString().Substring(2).Trim();
            }
            else
            {
                _ColonneQuarantaine = "0";
            }

            // The cache is marked valid only after every string has been rebuilt.
            bIsSelectionCacheValid = true;
        }

        /// <summary>
        /// Obtient ou définit la sélection en format XML.
        /// Cette propriété construit la sélection à partir d'un XML (AU CHARGEMENT SEULEMENT)
        /// ou
        /// Cette propriété retourne "" si aucun filtre est défini.
        /// </summary>
        [Description("Obtient ou définit la sélection en format XML"), Category("Données")]
        public string XMLFilter
        {
            get
            {
                lock (_Selection)
                {
                   // Returns "" when no filter is active.
                   if (!bIsSelectionCacheValid)
                        RefreshCache();
                    return XMLCache;
                }
            }
            set
            {
                lock (_Selection)
                {
                    // Loads the selection. When dynamic handling is on, it then makes sure each
                    // dynamic save has a child component, creating it from the registry
                    // definition, and pushes the save's XML into that child, which recurses
                    // through the child's own setter. Saves whose id is not in the registry get no
                    // child and are dropped by the next RefreshCache. _FiltreDynamique must be set
                    // before this runs with dynamic saves.
                    _Selection.LoadFromXML(value);

                    if (_ActifDynamique)
                    {
                        string key;
                        FilterComponent filtre;

                        foreach (KeyValuePair<string, Filters.Extractor.Filter> filter in _Selection)
                        {
                            foreach (KeyValuePair<int, DynamiqueSaves> dynSave in filter.Value.DataDynamique)
                            {
                                foreach (DynamiqueSave save in dynSave.Value.Values)
                                {
                                    key = string.Format("{0}-{1}-{2}", filter.Key, save.Id, dynSave.Key);
                                    if (!_FilterComponents.ContainsKey(key))
                                    {
                                        //Création du FilterComponent correspondant
                                        if (_FiltreDynamique.DicDonnee.ContainsKey(save.Id))
                                        {
                                            filtre = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[save.Id]);
                                            filtre.XMLFilter = save.XMLFilter;
                                        }
                                    }
                                    else
                                    {
                                        if (_FiltreDynamique.DicDonnee.ContainsKey(save.Id))
                                        {
                                            filtre = _FilterComponents[key];
                                            filtre.XMLFilter = save.XMLFilter;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // SQLCache is emptied and the cache invalidated; the event is raised after
                    // leaving the lock, and not in design mode.
                    bIsSelectionCacheValid = false;
                    SQLCache = "";
                }
                if (SelectionChanged != null && !Parametre.Params.DesignMode)
                    SelectionChanged(this, System.EventArgs.Empty);
            }
        }

        [Browsable(false)]
        public Filters.Extractor.Filters RAWFilter
        {
            get
            {
                // Returns the live selection object, not a copy; edits made through it neither
                // touch the cache flag nor raise events.
                return _Selection;
            }
            set
            {
                // The lock is taken on the previous selection object, and the cache flag is left
                // as it is.
                lock (_Selection)
                {
                    _Selection = value;
                    if (SelectionChanged != null)
                        SelectionChanged(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Retourne l'état de filtre
        /// </summary>
        [Browsable(false)]
        public bool FilterActive { get { return bFilterActive; } }

        /// <summary>
        /// Gestionnaire des filtres dynamiques chargés
        /// </summary>
        public static Filters.Dynamique.FiltreDynamique FiltreDynamique
        {
            // Null until ReconstructBuildinCategories runs.
            get { return _FiltreDynamique; }
        }

        /// <summary>
        /// Composants de filtre des filtres dynamiques
        /// </summary>
        public Dictionary<string, FilterComponent> FilterComponents
        {
            get { return _FilterComponents; }
        }

        [Browsable(false)]
        public string ForcedXMLFilter
        {
            get { return _ForcedXMLFilter; }
        }

        [Browsable(false), DefaultValue(true)]
        public bool ControlInterphace
        {
            get { return _ControlInterface; }
            set { _ControlInterface = value; }
        }

        [Browsable(true), DefaultValue(true)]
        [Description("Active ou non la gestion des filtres dynamique"), Category("Données")]
        public bool ActifDynamique
        {
            get { return _ActifDynamique; }
            set { _ActifDynamique = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ExcludeId
        {
            // Read only by FilterQuery, so changes take effect at the next FilterQuery.
            get { return _ExcludeId; }
            set { _ExcludeId = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> IncludeId
        {
            get { return _IncludeId; }
            set { _IncludeId = value; }
        }

        /// <summary>
        /// Requête SQL de base sélectionnée (SELECT DISTINCT XXXX FROM YYYYY WHERE XXXX)
        /// </summary>
        [Category("FilterComponent")]
        public string FilteredSQLQuery
        {
            // Base query given to the last FilterQuery or to the constructor.
            get { return _SQLQuery; }
        }

        /// <summary>
        /// Obtient ou définit le propriétaire du filtre
        /// </summary>
        [Browsable(false)]
        public string No_OwnedFilter
        {
            get { return _NoOwnedFilter; }
            set { _NoOwnedFilter = value; }
        }

        /// <summary>
        /// Obtient ou définit le nom du filtre
        /// </summary>
        [Browsable(false)]
        public string Name_OwnedFilter
        {
            get { return _NameOwnedFilter; }
            set { _NameOwnedFilter = value; }
        }

        [Browsable(true), DefaultValue(false)]
        public bool ActiveHaving
        {
            // Read by FilterQuery and RefreshCache. Set it before FilterQuery, because Having
            // categories are kept only if it was true when FilterQuery ran.
            get { return _ActiveHaving; }
            set { _ActiveHaving = value; }
        }

        [Browsable(true), DefaultValue(false)]
        public bool RestrictQuarantines
        {
            get { return _RestrictQuarantines; }
            set
            {
                _RestrictQuarantines = value;
                OnQueryFilterChanged();
            }
        }

        /// <summary>
        /// Construit la sélection à l'aide d'une requête SQL
        /// </summary>
        /// <param name="SqlQuery"></param>
        public void FilterQuery(string SqlQuery)
        {
            // In design mode it returns at once and raises no event.
            if (Parametre.Params.DesignMode) return;
            lock (_Selection)
            {
                // Chosen categories are cleared first; an empty query leaves none chosen, but the
                // events still fire at the end.
                _SQLQuery = SqlQuery;
                bIsSelectionCacheValid = false;
                // On efface l'existant...
                _ChoosenExtractionCategories.Clear();

                // On prépare une nouvelle extraction
                if (SqlQuery != "")
                {
                    NetworkLayer.Utilitaires.TALDABEXChrono Chrono = new NetworkLayer.Utilitaires.TALDABEXChrono();
                    Chrono.Start();

                    // Loads the built-in categories on first use, when nothing is allowed yet.
                    if (!(CategoriesOK.Count > 0))
                        AddBuiltinCategories();

                    TableFromQuery[] ListTable = ExtractTablesFromQuery(SqlQuery);

                    Dictionary<string, string> DicTables = new Dictionary<string, string>();
                    // Quarantine availability and tables are recomputed for each query.
                    bQuarantineAvailable = false;

                    QuarantineTables.Clear();

                    RepGestionSQL.ISqlConnectionsPool Lieur = GetLieur();

                    foreach (TableFromQuery Table in ListTable)
                    {
                        // Table names from ExtractTablesFromQuery are lowercase, matching the
                        // lowercased keys stored by FixExcludeTable.
                        if (_ExcludeTable.ContainsKey(Table.Table))
                        {
                            continue;
                        }

                        // Tables missing from the schema still go into DicTables but cannot supply
                        // a quarantine column.
                        InfoTable infotable = Lieur.BaseSchema.ReturnObject(Table.Table);
                        if (infotable != null && infotable.Champs.ReturnObject(QuarantaineField) != null)
                        {
                            bQuarantineAvailable = true;
                            QuarantineTables.Add(Table.Alias);
                        }

                        // ExtractTablesFromQuery returns each table once, so this Add never meets
                        // a duplicate key.
                        DicTables.Add(Table.Table, Table.Alias);
                    }


                    if (PossiblesCategories.Count > 0)
                    {
                        // Exclude and include ids are loaded into hash tables, so repeated ids
                        // collapse.
                        Hashtable HKo = new Hashtable();
                        foreach (string Excluded in _ExcludeId)
                        {
                            string Id = Excluded;
                            if (!HKo.ContainsKey(Id))
                                HKo.Add(Id, 0);
                        }
                        Hashtable HOk = new Hashtable();
                        foreach (string Included in _IncludeId)
                        {
                            string Id = Included;
                            if (!HOk.ContainsKey(Id))
                                HOk.Add(Id, 0);
                        }
                        // On ne proposera que des catégories de charactéristiques correspondante aux tables utilisées
                        foreach (ExtractCategory Ec in PossiblesCategories)
                        {
                            // Skips excluded ids and, while HAVING is off, Having categories. If
                            // an include list exists, ids missing from it are skipped too.
                            if (HKo.ContainsKey(Ec.ExtractInfos.Id)
                                || (Ec.ExtractInfos.Having && !_ActiveHaving)
                                )
                                continue;

                            if (HOk.Count != 0 && !HOk.ContainsKey(Ec.ExtractInfos.Id))
                                continue;

                            ExtractFieldInfos[] ArrayConcernedFields = Ec.ExtractInfos.ConcernedFields;

                            // Cas des précisions de table dans l'édition des paramètres
                            if (_PrecisingTables != null)
                            {
                                // Precise-table entries are keyed by lowercased id. Wildcard
                                // fields are cloned through an XML round trip with their table
                                // replaced, so the shared category metadata stays untouched;
                                // fields naming another table are dropped. Example: precise table
                                // "fournisseur" turns a "*" field into a fournisseur field and
                                // drops a field bound to "marque".
                                string Id = Ec.ExtractInfos.Id.ToLower();
                                if (_PrecisingTables.ContainsKey(Id))
                                {
                                    string WantedTablePrecise = _PrecisingTables[Id].ToLower();
                                    // On garde tous les catégories concernées par les tables sélectionnées
                                    // Pour cela on teste les ExtractFieldInfos de la catégorie
                                    List<ExtractFieldInfos> ListConcerned = new List<ExtractFieldInfos>();
                                    foreach (ExtractFieldInfos FieldInfos in Ec.ExtractInfos.ConcernedFields)
                                    {
                                        if (FieldInfos.Table == "*")
                                        {
                                            // On clone l'objet des métadonnées pour les transformer en des métadonnées
                                            // concentrant son action sur des tables sélectionnées
                                            ExtractFieldInfos PreciseFieldInfo = ExtractFieldInfos.LoadFromXML(FieldInfos.ToXml());
                                            PreciseFieldInfo.Table = WantedTablePrecise;
                                            ListConcerned.Add(PreciseFieldInfo);
                                        }
                                        else if (FieldInfos.Table.ToLower() == WantedTablePrecise)
                                        {
                                            ListConcerned.Add(FieldInfos);
                                        }
                                    }
                                    ArrayConcernedFields = ListConcerned.ToArray();
                                }
                            }

                            // Balayage des tables concernées
                            foreach (ExtractFieldInfos FieldInfos in ArrayConcernedFields)
                            {
                                // A wildcard field binds to the first query table in DicTables
                                // order that is not in ExceptionsTables (matched case-sensitively)
                                // and whose schema has the field. A fixed-table field binds only
                                // if that table appears in the query.
                                if (FieldInfos.Table == "*")
                                {
                                    // On va chercher des exceptions avec les tables où l'on nesouhaite pas ce type de champ de filtre
                                    foreach (KeyValuePair<string, string> KeyValue in DicTables)
                                    {
                                        string table = KeyValue.Key;
                                        if (FieldInfos.ExceptionsTables != null)
                                        {
                                            bool bException = false;
                                            foreach (string Exception in FieldInfos.ExceptionsTables)
                                            {
                                                if (Exception == table)
                                                {
                                                    bException = true;
                                                    break;
                                                }
                                            }
                                            if (bException)
                                                continue;
                                        }

                                        InfoTable Infos = Lieur.BaseSchema.ReturnObject(table);
                                        if (Infos != null && Infos.Champs.ReturnPos(FieldInfos.Field) >= 0)
                                        {
                                            SQLExtractedCategory SEC = new SQLExtractedCategory(this.UserParams, Ec, DicTables, table, FieldInfos);
                                            // The first matching field info wins because of the
                                            // break, and the ContainsKey check keeps a category's
                                            // first binding, so field order in the metadata
                                            // decides the table. Each SQLExtractedCategory
                                            // receives the full table-to-alias map.
                                            if (!_ChoosenExtractionCategories.ContainsKey(Ec.ExtractInfos.Id))
                                                _ChoosenExtractionCategories.Add(Ec.ExtractInfos.Id, SEC);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (DicTables.ContainsKey(FieldInfos.Table))
                                    {
                                        SQLExtractedCategory SEC = new SQLExtractedCategory(this.UserParams, Ec, DicTables, FieldInfos.Table, FieldInfos);
                                        if (!_ChoosenExtractionCategories.ContainsKey(Ec.ExtractInfos.Id))
                                            _ChoosenExtractionCategories.Add(Ec.ExtractInfos.Id, SEC);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    Chrono.Stop();
                    // Matching time is logged at debug level with the query.
                    logger.RensarenLogs.logs.AddDebugMsg(string.Format("Calcul du filtre exploitable : {0} pour la requête {1}", LoadResources.LoadPack.FormatDuration(Chrono.ElapsedTime), SqlQuery));
                }
            }

            // Events are raised after the lock is released.
            OnQueryFilterChanged();
        }

        /// <summary>
        /// Raises QueryFilterChanged and then SelectionChanged; overrides should call the base
        /// method to keep both events.
        /// </summary>
        protected virtual void OnQueryFilterChanged()
        {
            if (QueryFilterChanged != null)
                QueryFilterChanged(this, EventArgs.Empty);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public void RegisterAllFilters()
        {
            // Cas particuler où l'on veut accumuler plusieurs extractions possibles.

            AddBuiltinCategories();
            // Registers every possible category without a table binding: null map, empty table and
            // empty field info. Dictionary.Add throws ArgumentException for an id already present,
            // so no base query should have chosen categories beforehand.
            foreach (ExtractCategory Ec in PossiblesCategories)
            {
                _ChoosenExtractionCategories.Add(Ec.ExtractInfos.Id, new SQLExtractedCategory(this.UserParams, Ec, null, "", new ExtractFieldInfos()));
            }
        }


        public ExtractCategory GetCategoryById(string Category_Id)
        {
            lock (this)
            {
                // Case-insensitive search among the possible categories; returns null when none
                // matches.
                string LoweredId = Category_Id.ToLower();
                foreach (ExtractCategory Ec in PossiblesCategories)
                {
                    if (Ec.ExtractInfos.Id.ToLower() == LoweredId)
                        return Ec;
                }
                return null;
            }
        }

        public void PreciseTableToUse(string Category_Id, string Table)
        {
            // Built-ins are loaded first, as in FilterQuery. Keys are lowercased to match the
            // lookup in FilterQuery, where the table value is lowercased as well. The block that
            // follows re-runs FilterQuery so a query that is already set uses the new table at
            // once.
            if (!(CategoriesOK.Count > 0))
                AddBuiltinCategories();

            string LoweredId = Category_Id.ToLower();
            if (_PrecisingTables == null)
                _PrecisingTables = new Dictionary<string, string>();
            if (_PrecisingTables.ContainsKey(LoweredId))
                _PrecisingTables[LoweredId] = Table;
            else
                _PrecisingTables.Add(LoweredId, Table);
            {
                if (_SQLQuery != "")
                    FilterQuery(_SQLQuery);
            }
        }

        public void ResetPreciseTableToUse()
        {
            // Does not re-run FilterQuery, so chosen categories keep their bindings until the next
            // FilterQuery.
            if (_PrecisingTables != null)
            {
                _PrecisingTables.Clear();
                _PrecisingTables = null;
            }
        }

        /// <summary>
        /// Charge forcée les données de toutes les catégories de ce filtre
        /// </summary>
        /// <param name="TraitmentReader"></param>
        public void LoadAllDatas(ProgressTraitment TraitmentReader)
        {
            // On en profite pour accumuler les dates des données
            lock (this)
            {
                // Loads the data of each chosen category while holding lock(this).
                foreach (KeyValuePair<string, SQLExtractedCategory> Pair in _ChoosenExtractionCategories)
                    Pair.Value.Category.Load(TraitmentReader, this);

            }
        }

        /// <summary>
        /// Efface le cache pour forcer la reconstitution
        /// des clauses SQL à la prochaine demande d'accès au filtre
        /// </summary>
        public void Invalidate()
        {
            // Propagates into every child so their SQL, used inside CalculListe subqueries, is
            // rebuilt as well.
            bIsSelectionCacheValid = false;

            foreach (FilterComponent composant in _FilterComponents.Values)
            {
                composant.Invalidate();
            }
        }

        /// <summary>
        /// Exclus toutes les cases de la catégorie
        /// </summary>
        /// <param name="CategoryID">Id de la catégorie à fitrer</param>
        public void ExcludeAll(string CategoryID)
        {
            // This and the following single-category mutators create the filter on demand,
            // invalidate the cache and raise SelectionChanged, but do not stamp
            // LastModifiedSelectionCache.
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);
            _Selection[CategoryID].ExcludeAll();
            bIsSelectionCacheValid = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Supprime la selection de la catégorie
        /// </summary>
        /// <param name="CategoryID">Id de la catégorie à fitrer</param>
        public void Remove(string CategoryID)
        {
            // An unknown id is ignored and raises no event.
            if (_Selection.ContainsKey(CategoryID))
            {
                _Selection.Remove(CategoryID);
                bIsSelectionCacheValid = false;
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Inclus toutes les cases de la catégorie
        /// </summary>
        /// <param name="CategoryID">Id de la catégorie à fitrer</param>
        public void IncludeAll(string CategoryID)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);
            _Selection[CategoryID].IncludeAll();
            bIsSelectionCacheValid = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Inclus une case donnée de la catégorie
        /// </summary>
        /// <param name="CategoryID">Id de la catégorie à fitrer</param>
        /// <param name="No_Item">Numéro de la case à filtrer</param>
        public void Include(string CategoryID, string No_Item)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);
            _Selection[CategoryID][No_Item] = Filters.Extractor.Filter.FilterMode.Include;
            bIsSelectionCacheValid = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public void Include(string GroupDynamiqueID, string FiltreDynamiqueID, string CategoryID, string No_Item)
        {
            // Applies the change inside the child component of a dynamic search. It turns on mode
            // and computation for the group category (creating its filter), ensures group 0 exists
            // named "Sans nom", and ensures the save exists. It then creates the child if the
            // registry knows the search, applies the change, sets SaveMode and copies the child's
            // XML back. Only group 0 is used; an id missing from the registry makes
            // _FilterComponents[key] throw KeyNotFoundException.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                // Example key: group "Client" and search "S1" give "Client-S1-0".
                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }

                _FilterComponents[key].Include(CategoryID, No_Item);
                // SaveMode is set on the child's category after the change.
                _FilterComponents[key]._Selection[CategoryID].SaveMode = Filters.Extractor.Filter.FilterMode.Include;
                // Copying the XML back keeps the save in step with the child, so an XML export and
                // reload recreate the same child.
                filtre.DataDynamique[0][FiltreDynamiqueID].XMLFilter = _FilterComponents[key].XMLFilter;
            }
        }

        public void Exclude(string GroupDynamiqueID, string FiltreDynamiqueID, string CategoryID, string No_Item)
        {
            // Same steps as the four-argument Include, applying Exclude in the child; SaveMode is
            // set the same way.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }

                _FilterComponents[key].Exclude(CategoryID, No_Item);
                _FilterComponents[key]._Selection[CategoryID].SaveMode = Filters.Extractor.Filter.FilterMode.Include;
                filtre.DataDynamique[0][FiltreDynamiqueID].XMLFilter = _FilterComponents[key].XMLFilter;
            }
        }

        public void ExcludeAll(string GroupDynamiqueID, string FiltreDynamiqueID, string CategoryID)
        {
            // Same steps again, excluding every item of the category in the child.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }

                _FilterComponents[key].ExcludeAll(CategoryID);
                _FilterComponents[key]._Selection[CategoryID].SaveMode = Filters.Extractor.Filter.FilterMode.Include;
                filtre.DataDynamique[0][FiltreDynamiqueID].XMLFilter = _FilterComponents[key].XMLFilter;
            }
        }

        /// <summary>
        /// Exclus une case donnée de la catégorie
        /// </summary>
        /// <param name="CategoryID">Id de la catégorie à filtrer</param>
        /// <param name="No_Item">Numéro de la case à filtrer</param>
        public void Exclude(string CategoryID, string No_Item)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);
            _Selection[CategoryID][No_Item] = Filters.Extractor.Filter.FilterMode.Exclude;
            bIsSelectionCacheValid = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public void ForceSelectListe(string CategoryID, List<string> ListNo)
        {
            // The filter is created outside the lock, then its items are replaced under it by the
            // given numbers, each marked Include, with SaveMode Include. An empty list leaves no
            // items.
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            lock (_Selection)
            {
                _Selection[CategoryID].Datas.Clear();
                foreach (string no in ListNo)
                {
                    _Selection[CategoryID].Datas.Add(no, Filters.Extractor.Filter.FilterMode.Include);
                }
                _Selection[CategoryID].SaveMode = Filters.Extractor.Filter.FilterMode.Include;
            }
            bIsSelectionCacheValid = false;
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public Filters.Extractor.Filter GetRawFilter(string CategoryId)
        {
            // Returns null for a category not in the selection; no filter is created.
            if (_Selection.ContainsKey(CategoryId))
                return _Selection[CategoryId];
            else return null;
        }

        public DateFilter GetRawDateFilter(string CategoryId)
        {
            return GetRawDateFilter(CategoryId, false);
        }

        public DecimalFilter GetRawDecimalFilter(string CategoryId)
        {
            return GetRawDecimalFilter(CategoryId, false);
        }

        public DateFilter GetRawDateFilter(string CategoryId, bool CreateIfNotExists)
        {
            Filters.Extractor.Filter Filter = GetRawFilter(CategoryId);
            // With CreateIfNotExists, a missing filter is created in the selection even when it
            // turns out not to be a DateFilter, in which case null is still returned.
            if (Filter == null && CreateIfNotExists)
            {
                Filter = _Selection.CreateFilter(CategoryId);
            }
            if (Filter is DateFilter)
                return (DateFilter)Filter;
            else return null;
        }

        public DecimalFilter GetRawDecimalFilter(string CategoryId, bool CreateIfNotExists)
        {
            Filters.Extractor.Filter Filter = GetRawFilter(CategoryId);
            // Same rule for DecimalFilter: the filter may be created and null still returned.
            if (Filter == null && CreateIfNotExists)
            {
                Filter = _Selection.CreateFilter(CategoryId);
            }
            if (Filter is DecimalFilter)
                return (DecimalFilter)Filter;
            else return null;
        }

        public void SetQuarantaineForDynamicFilter(string GroupDynamiqueID, string FiltreDynamiqueID, Filters.Extractor.Filters.QuarantineState QuarantineState)
        {
            // Same setup as the dynamic Include, then sets the child's quarantine state and
            // invalidates it. The child's SelectionChanged reaches the parent's handler and
            // invalidates the parent's cache; the save's XML is not copied back here.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }

                _FilterComponents[key].IncludeQuarantineDatas = QuarantineState;
                _FilterComponents[key].Invalidate();
            }
        }

        public DateFilter GetRawDateFilter(string GroupDynamiqueID, string FiltreDynamiqueID, string CategoryID, bool CreateIfNotExists)
        {
            // Returns the child's date filter after the same setup, or null when dynamic handling
            // is off. The setup switches the group to dynamic mode and may add group 0 and a save
            // even though this is a read.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }
                return _FilterComponents[key].GetRawDateFilter(CategoryID, CreateIfNotExists);
            }
            return null;
        }

        public DecimalFilter GetRawDecimalFilter(string GroupDynamiqueID, string FiltreDynamiqueID, string CategoryID, bool CreateIfNotExists)
        {
            // Same as the dynamic date variant, returning the child's decimal filter.
            if (_ActifDynamique)
            {
                SetModeDynamique(GroupDynamiqueID, true);
                SetCalculDynamique(GroupDynamiqueID, true);
                Filters.Extractor.Filter filtre = _Selection[GroupDynamiqueID];
                DynamiqueSaves saves;
                DynamiqueSave save;
                if (filtre.DataDynamique.Count == 0)
                {
                    saves = new DynamiqueSaves(LoadResources.LoadPack.Translate("Sans nom"), 0);
                    filtre.DataDynamique.Add(0, saves);
                }
                if (!filtre.DataDynamique[0].ContainsKey(FiltreDynamiqueID))
                {
                    save = new DynamiqueSave(FiltreDynamiqueID, "");
                    filtre.DataDynamique[0].Add(FiltreDynamiqueID, save);
                }

                string key = string.Format("{0}-{1}-{2}", GroupDynamiqueID, FiltreDynamiqueID, 0);
                if (!_FilterComponents.ContainsKey(key))
                {
                    //Création du FilterComponent correspondant
                    if (_FiltreDynamique.DicDonnee.ContainsKey(FiltreDynamiqueID))
                    {
                        FilterComponent composant = CreateFilterComponent(key, _FiltreDynamique.DicDonnee[FiltreDynamiqueID]);
                    }
                }
                return _FilterComponents[key].GetRawDecimalFilter(CategoryID, CreateIfNotExists);
            }
            return null;
        }

        public DictionaryBis<int, DynamiqueSaves> GetDataDynamique(string CategoryID)
        {
            // Reading creates an empty filter for an unknown category, which then appears in the
            // selection and its XML; the cache flag is not touched.
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            return _Selection[CategoryID].DataDynamique;
        }

        public bool GetCalculDynamique(string CategoryID)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            return _Selection[CategoryID].CalculDynamique;
        }

        public bool GetModeDynamique(string CategoryID)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            return _Selection[CategoryID].ModeDynamique;
        }

        public void SetCalculDynamique(string CategoryID, bool CalculDynamique)
        {
            // Both dynamic setters create the filter if needed and invalidate the cache without
            // raising an event.
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            _Selection[CategoryID].CalculDynamique = CalculDynamique;
            bIsSelectionCacheValid = false;
        }

        public void SetModeDynamique(string CategoryID, bool ModeDynamique)
        {
            if (!_Selection.ContainsKey(CategoryID))
                _Selection.CreateFilter(CategoryID);

            _Selection[CategoryID].ModeDynamique = ModeDynamique;
            bIsSelectionCacheValid = false;
        }

        internal void AddFilterComponent(string Cle, FilterComponent FilterComponent)
        {
            // An existing key keeps its component; a new one invalidates the parent's cache. No
            // event subscription is made here, only in CreateFilterComponent.
            if (!_FilterComponents.ContainsKey(Cle))
            {
                _FilterComponents.Add(Cle, FilterComponent);
                bIsSelectionCacheValid = false;
            }
        }

        public FilterComponent GetFilterComponent(string Cle)
        {
            if (_FilterComponents.ContainsKey(Cle))
                return _FilterComponents[Cle];
            else return null;
        }

        public IEnumerable<FilterComponent> GetFilterComponentsList()
        {
            // Returns an empty array when no child dictionary exists.
            if (_FilterComponents == null)
                return new FilterComponent[0];
            else
                return _FilterComponents.Values;
        }

        public void RemoveFilterComponent(string Cle)
        {
            // Removing a child invalidates the cache, and the next RefreshCache drops the save
            // that pointed to it.
            if (_FilterComponents.ContainsKey(Cle))
            {
                _FilterComponents.Remove(Cle);
                bIsSelectionCacheValid = false;
            }
        }

        public FilterComponent CreateFilterComponent(string Cle, ParamDynamique ParamDynamique)
        {
            // Returns the existing child for the key, or builds and registers a new one. A new
            // child is subscribed so its edits invalidate this parent, gets quarantine No and
            // HAVING on, and has dynamic handling off, so children do not nest further searches.
            FilterComponent composant = GetFilterComponent(Cle);
            if (composant == null)
            {
                composant = new UserFilterComponent(GetLieur(), UserParams, _ForcedXMLFilter);
                composant.SelectionChanged += new EventHandler(filterComponent_SelectionChanged);
                composant.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
                composant.ActiveHaving = true;
                composant.ActifDynamique = false;

                // Format "CatA,tableA;CatB,tableB" gives PreciseTableToUse("CatA","tableA") and
                // then ("CatB","tableB"). A part without a comma makes r[1] throw
                // IndexOutOfRangeException.
                string prec = ParamDynamique.PreciseTableToUse;
                if (prec != "" && prec != null)
                {
                    foreach(string p in prec.Split(';'))
                    {
                        string[] r = p.Split(',');
                        composant.PreciseTableToUse(r[0].Trim(), r[1].Trim());
                    }
                }

                // Semicolon-separated ids, each trimmed before being added.
                string ex = ParamDynamique.ExcludeId;
                if (ex != "" && ex != null)
                {
                    foreach (string e in ex.Split(';'))
                    {
                        composant.ExcludeId.Add(e.Trim());
                    }
                }

                string inc = ParamDynamique.IncludeId;
                if (inc != "" && inc != null)
                {
                    foreach (string e in inc.Split(';'))
                    {
                        composant.IncludeId.Add(e.Trim());
                    }
                }

                // Precise tables, excluded ids and included ids are all set before FilterQuery,
                // the only place where they are applied.
                composant.FilterQuery(ParamDynamique.SQLQuerie);
                AddFilterComponent(Cle, composant);
            }
            return composant;
        }

        private void filterComponent_SelectionChanged(object sender, EventArgs e)
        {
            // Any child change marks this cache stale, so the next SQLFilter read rebuilds the IN
            // subquery.
            bIsSelectionCacheValid = false;
        }

        #region Gestion des filtres dynamiques
        public string CalculListe(string CategoryID)
        {
            // Public form over this component's own selection and children.
            return CalculListe(_Selection, CategoryID, _FilterComponents);
        }

        private string CalculListe(Filters.Extractor.Filters SelectFilters, string CategoryID, Dictionary<string, FilterComponent> FilterComponents)
        {
            // Creates the filter if missing. Returns "0", used as IN(0), when the category is not
            // in dynamic mode, has no groups, or dynamic handling is off.
            if (!SelectFilters.ContainsKey(CategoryID))
                SelectFilters.CreateFilter(CategoryID);
            if (SelectFilters[CategoryID].ModeDynamique == false || SelectFilters[CategoryID].DataDynamique.Count <= 0 || !_ActifDynamique)
                return "0";

            StringBuilder strSQL = new StringBuilder();
            string strSelectSQL = "";
            string strWhereSQL = "";
            // Picks the outer SELECT (SQLRecherche) and the column (ChampsRecherche) from the
            // first save in the first group that has both a child and a registry entry. Both
            // breaks mean only the first group is searched; with no such save, both strings stay
            // "".
            foreach (KeyValuePair<int, DynamiqueSaves> GroupeDyn in SelectFilters[CategoryID].DataDynamique)
            {
                foreach (DynamiqueSave SaveDyn in GroupeDyn.Value.Values)
                {
                    //Si la recherche existe bien dans les données sauvegardées
                    string key = string.Format("{0}-{1}-{2}", CategoryID, SaveDyn.Id, GroupeDyn.Key);
                    if (FilterComponents.ContainsKey(key))
                    {
                        if (_FiltreDynamique.DicDonnee.ContainsKey(SaveDyn.Id))
                        {
                            strSelectSQL = _FiltreDynamique.DicDonnee[SaveDyn.Id].SQLRecherche;
                            strWhereSQL = _FiltreDynamique.DicDonnee[SaveDyn.Id].ChampsRecherche;
                            break;
                        }
                    }
                }
                break;
            }
            strSQL.AppendFormat("{0} WHERE ", strSelectSQL);
            foreach (KeyValuePair<int, DynamiqueSaves> GroupeDyn in SelectFilters[CategoryID].DataDynamique)
            {
                // A group without saves filters on the column alone: Include gives "col <> 0" and
                // Exclude gives "col = 0", each followed by " AND ".
                if (GroupeDyn.Value.Count == 0)
                {
                    //S'il n'y a pas de recherche sauvegardées (on ignore tout)
                    if (GroupeDyn.Value.FilterMode == Filters.Extractor.Filter.FilterMode.Include)
                        strSQL.AppendFormat("{0} <> 0 AND ", strWhereSQL);
                    else
                        strSQL.AppendFormat("{0} = 0 AND ", strWhereSQL);
                    continue;
                }
                StringBuilder strIntersect = new StringBuilder();
                strIntersect.Append("(");

                // Each save adds "<SQLQuerie> [WHERE child SQL] [GROUP BY ... HAVING ...]
                // INTERSECT ", so a row must satisfy every search of the group.
                foreach (DynamiqueSave SaveDyn in GroupeDyn.Value.Values)
                {
                    //Si la recherche existe bien dans les données sauvegardées
                    string key = string.Format("{0}-{1}-{2}", CategoryID, SaveDyn.Id, GroupeDyn.Key);
                    if (FilterComponents.ContainsKey(key))
                    {
                        if (_FiltreDynamique.DicDonnee.ContainsKey(SaveDyn.Id))
                        {
                            ParamDynamique Param = _FiltreDynamique.DicDonnee[SaveDyn.Id];
                            FilterComponent filtre = FilterComponents[key];
                            strIntersect.Append(Param.SQLQuerie);
                            string sql = filtre.SQLFilter;
                            if (sql != "")
                            {
                                strIntersect.Append(" WHERE ");
                                strIntersect.Append(sql);
                            }

                            string sqlHaving = filtre.SQLFilterHaving;
                            if (sqlHaving != "")
                            {
                                // GROUP BY columns come from the search query's select list:
                                // "SELECT DISTINCT no_client FROM entvte" is lowercased, loses
                                // "select" and "distinct", and is cut before "from" and trimmed,
                                // giving "no_client".
                                string strSelectHaving = Param.SQLQuerie.ToLower();
                                strSelectHaving = strSelectHaving.Replace("select", "");
                                strSelectHaving = strSelectHaving.Replace("distinct", "");
                                strSelectHaving = strSelectHaving.Substring(0, strSelectHaving.IndexOf("from") - 1).Trim();
                                strIntersect.Append(" GROUP BY ");
                                strIntersect.Append(strSelectHaving);
                                strIntersect.Append(" HAVING ");
                                strIntersect.Append(sqlHaving);
                            }

                            strIntersect.Append(" INTERSECT ");

                        }
                    }
                }
                // Removes the nine letters of the last "INTERSECT", keeping the spaces around it,
                // then closes the parenthesis. Saves A and B give "(qA WHERE fA INTERSECT qB WHERE
                // fB  )".
                strIntersect.Remove(strIntersect.Length - 10, 9);
                strIntersect.Append(")");
                // Groups are joined by " OR ": Include gives "col IN((...))" and Exclude gives
                // "col NOT IN((...))".
                if (GroupeDyn.Value.FilterMode == Filters.Extractor.Filter.FilterMode.Include)
                    strSQL.AppendFormat("{1} IN({0}) OR ", strIntersect.ToString(), strWhereSQL);
                else
                    strSQL.AppendFormat("{1} NOT IN({0}) OR ", strIntersect.ToString(), strWhereSQL);
            }
            // Cuts the final " OR", leaving a trailing space. Example result: "<SQLRecherche>
            // WHERE col IN((qA INTERSECT qB  )) ".
            strSQL.Remove(strSQL.Length - 4, 3);
            return strSQL.ToString();
        }

        #region Modif problème auto-referentiel dic _FilterComponents (cf mode dynjamique visualisation visiteur avec graph couple)
        public void RemoveDataDynamique(string CategoryID, int Id)
        {
            // The category must already exist in the selection; an unknown group id is ignored.
            // Neither the cache flag nor the child components are touched.
            if (_Selection[CategoryID].DataDynamique.ContainsKey(Id))
                _Selection[CategoryID].DataDynamique.Remove(Id);
        }
        #endregion
        #endregion

        #region Gestion de la commande FixExcludeTable qui - comme son nom l'indique - accepte (en entrée sous forme d'un string[] -conversion interne dans un Dict.) des tables qui ne doivent pas être appelées dans FilterQuery
        /// <summary>
        /// Replaces the excluded table set with trimmed, lowercased names; a repeated name makes
        /// Add throw ArgumentException. It takes effect at the next FilterQuery.
        /// </summary>
        public void FixExcludeTable(params string[] TablesExclude)
        {
            // on efface tout ce qui a déjà enregistré
            _ExcludeTable.Clear();

            // ensuite on enregistre chaque table contenue dans le meta-param TablesExclude
            foreach (string s in TablesExclude) _ExcludeTable.Add(s.Trim().ToLower(), true);

        }
        #endregion

        public bool CanMultiMonnaies()
        {               
            // True when Magasin, MagasinCli, Societe, Pays or Monnaie (exact case) is among the
            // categories chosen for the query.
            return this._ChoosenExtractionCategories.ContainsKey("Magasin") || this._ChoosenExtractionCategories.ContainsKey("MagasinCli") || this._ChoosenExtractionCategories.ContainsKey("Societe") || this._ChoosenExtractionCategories.ContainsKey("Pays") || this._ChoosenExtractionCategories.ContainsKey("Monnaie");
        }
        #endregion


        /// <summary>
        /// Creates a new instance of FilterComponent with the same filter extraction configuration
        /// </summary>
        /// <returns></returns>
        public FilterComponent CreateFromFilterComponent()
        {
            // The clone's steps run in order. Categories are copied first, and the flags are set
            // before FilterQuery because it reads ActiveHaving. The XML is loaded last so its
            // setter sees ActifDynamique and recreates the dynamic children. Reading
            // this.XMLFilter may refresh this component's cache.
            FilterComponent newInstance = new UserFilterComponent(GetLieur(), UserParams, _ForcedXMLFilter);
            newInstance.MakeSameExtractionThan(this);
            newInstance.ActifDynamique = this.ActifDynamique;
            newInstance.ActiveHaving = this.ActiveHaving;
            newInstance.FilterQuery(this.FilteredSQLQuery);
            newInstance.XMLFilter = this.XMLFilter;
            return newInstance;
        }

        /// <summary>
        /// Static map from a FROM fragment to the forced session condition, shared by every
        /// instance and reset to empty conditions by _CreateDataFilters.
        /// </summary>
        public static Dictionary<string, string> DataFilters = new Dictionary<string, string>();
        /// <summary>
        /// Built-in categories; null until ReconstructBuildinCategories runs.
        /// </summary>
        private static Extractor.ExtractCategory[] _BuiltinCategories = null;
        /// <summary>
        /// Static lock object that serialises GetTextualFilters across all instances.
        /// </summary>
        private static readonly object _Lecture = new object();
        /// <summary>
        /// Dynamic search registry, whose DicDonnee maps a search id to its ParamDynamique; null
        /// until ReconstructBuildinCategories runs.
        /// </summary>
        private static Filters.Dynamique.FiltreDynamique _FiltreDynamique = null;
    }
}
