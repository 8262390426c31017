/*
 * Builds and runs a managed report from an EMEdition definition. LoadReportFromBdd or LoadReport
 * first fills the definition, the user's rights and the element library. PreCompute then turns the
 * computed levels, details and columns into VReport descriptors, adding comparative and evolution
 * column clones when a comparative filter is set, and builds and works a QueryPlan. Compute
 * applies the main, basic and comparative filters to that plan, checks that the data uses a single
 * currency, and streams the rows into a DataSet through CollectData and CollectComparativeData. It
 * then consolidates the data, fills the evolution columns and runs the formatters. The instance
 * holds the state these steps share: _Params, both filter components, _FilterQuery, the last SQL
 * filter snapshots read by FilterChanged, and the resulting _EditionSet.
 */
using System;
using VReport;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Xml.Serialization;

using TemplateObjet.ParamsControl;
using TemplateObjet;

using LoadResources;

using logger;

using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Constantes;

using ManagedReports.Params;
using ManagedReports.Elements;
using ManagedReports.Constantes;

using ManagedReports.QueryComputer;

using RepGestionSQL;
using DalvaFen;

using Filters;
using Filters.Extractor;
using static Filters.Extractor.Filters;

using InfosReaders;

using VReport.Formaters;
using IOLicence.Distribution;

using VReport.Graphs;
using VReport.Graphs.TypeDonnees;

using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using TemplateObjet.API;

using static PlugIns.PluginSelectList;

using DataSet = VReport.ReportDatas.DataSet;

namespace ManagedReports
{
    /// <summary>
    /// Classe permettant de gérer achainement d'événements lors de la génération de rapports. Cette classe
    /// regroupe tout les éléments de gestion d'un rapport, mais pas directement le contrôle graphique du
    /// rapport.
    /// </summary>
    public class ManagedReport
    {
        /// <summary>
        /// Classe permettant de définir des arguments de gestion de rapport
        /// </summary>
        public class MngReportArgs
		    {
		        /// <summary>
		        /// Formatters that Compute runs in array order on the finished DataSet, one
		        /// progress step each; Compute skips rendering when this is null.
		        /// </summary>
		        public readonly VReportFormater[] Formaters;
		        /// <summary>
		        /// When set, Compute restricts copies of the main and comparative filters to this
		        /// currency through RestrictToMoney. Compute keeps its own local copy of this value
		        /// and may replace it when the filters resolve to exactly one currency.
		        /// </summary>
		        public InfosMonnaie Monnaie = null;
						
						/// <summary>
						/// Debugger à utiliser pour la génération de la cervo.
						/// </summary>
						public QueryPlanDebugger Debugger = null;
		        
		        /// <summary>
		        /// With the params form, a call with no formatter gives an empty array rather than
		        /// null, so Compute's null check only matters when null is passed explicitly.
		        /// </summary>
		        public MngReportArgs (params VReportFormater[] Formaters)
		        {
		            this.Formaters = Formaters;
		        }
		    }
		    
		    /// <summary>
		    /// Prototype de délégué pour le traitement d'un appel à la classe Cervo Requester.
		    /// </summary>
        public delegate void AlterCervoWorkEventHandler (ManagedReport Report, QueryPlan Plan);

				/// <summary>
				/// Méthode appellée quand un rapport est génèré, si on veut surcharger la création d'un jeu de données par un autre système, on 
				/// doit le faire ici.
				/// </summary>
		    public delegate DataSet CreateDataSetEventHandler(ProgressTraitment Traitment, RepGestionSQL.ISqlConnectionsPool DbLinker, VReport.VReport ParentReport, CultureInfo RenderCulture);

        #region Paramètres

				/// <summary>
				/// Paramètres utilisateur régissant l'accès aux analyse distante, et les permissions dans les diffusions
				/// </summary>
        public TemplateObjet.ParamsControl.IParamsValues UserParam;
        
        /// <summary>
        /// Lien de base de données
        /// </summary>
        public readonly ISqlConnectionsPool DbLinker;
        
        /// <summary>
        /// Paramètres de ce rapport. (ne pas modifier directement, utiliser la propriété Parametres à la place)
        /// </summary>
        internal EMEdition _Params = new EMEdition ();
        
        /// <summary>
        /// Droits de ce rapport pour l'utilisateur en cours
        /// </summary>
        public readonly EMElementsRightsCatalog.EMElementsRights CurrentRights = null;
        
        /// <summary>
        /// Paramètres de ce rapport.
        /// </summary>
        public EMEdition Parametres
        {
            get
            {
                return _Params;
            }
            // Replaces the whole definition without sorting it or reinitialising its elements;
            // LoadReportFromBdd follows this setter with LoadReport, which does both.
            set
            {
            		_Params = value;
            }
        }

				/// <summary>
		    /// Element actuellement chargé
		    /// </summary>
        public readonly EMElementLibrary ElementsCollection = new EMElementLibrary ();
        
        List<EMEditionColumn> _wrkColumns = new List<EMEditionColumn> ();
        /// <summary>
        /// Read only by SearchLevelForUIDs, which returns -1 when this list is null.
        /// </summary>
        List<EMEditionLevel> _wrkLevels = new List<EMEditionLevel> ();
        List<EMEditionDetail> _wrkDetails = new List<EMEditionDetail> ();
        
        #endregion
        
        #region Résultat du traitement
        
        /// <summary>
        /// EditionSet résultant
        /// </summary>
        DataSet _EditionSet = null;
        
        #endregion
        
        #region Filtres
        
        /// <summary>
        /// Main filter. SetFilters assigns it, and PreCompute installs a default from
        /// GetNewFilterComponent when it is still null. From then on Compute reads its extraction,
        /// XMLFilter and SQLFilter.
        /// </summary>
        Filters.FilterComponent _MainExtractComponent = null;
        /// <summary>
        /// Comparative filter; null means no comparison. When set, it makes PreCompute add
        /// comparative and evolution columns and makes Compute run a second query pass and compute
        /// the evolutions.
        /// </summary>
        Filters.FilterComponent _ComparativeExtractComponent = null;
        

        /// <summary>
        /// Filter query taken from the QueryPlan during the last PreCompute. It is also handed to
        /// the main filter, and to the currency-restricted filter copies in Compute.
        /// </summary>
        string _FilterQuery = "";
        /// <summary>
        /// Snapshots of the main and comparative SQLFilter taken at the end of a successful
        /// Compute; FilterChanged compares them with the current filters.
        /// </summary>
        string _LastMainSQLFilter = "";
        string _LastComparativeSQLFilter = "";
        
        /// <summary>
        /// Requête de filtrage calculée lors du dernier précalcul
        /// </summary>
        public string FilterQuery
        {
            get
            {
                return _FilterQuery;
            }
        }
        
        #endregion       
        
        #region Lecture du rapport
        
        /// <summary>
        /// Autorise à publier les filtres dans les rapports générés (par défaut = true)
        /// </summary>
        public bool PublishFilters = true;
        
        /// <summary>
        /// Defini si l'on utilise pas une table temporaire pour les données de vues
        /// </summary>
        public bool UseSolidView = true;
        
        /// <summary>
        /// Culture de rendu de l'édition (attention, en définir une différente de la culture de l'interface peut causer des erreurs de formatage)
        /// </summary>
        public CultureInfo RenderCulture = LoadPack.CurrentCulture;

        /// <summary>
        /// Autorise à ne pas vérifier si les niveaux exportés n'ont pas subis de changement de monnaies (attention, cela peut induire en erreur l'utilisateur !)
        /// </summary>
        bool _ByPassMoneyChecks = false;
        
        /// <summary>
        /// Returns false when no main filter exists, and true when the main SQL filter differs from
        /// the last computed one. With no comparative filter, it is true only if the last run had a
        /// comparative filter: for example, a run computed with comparative filter "X" leaves "X"
        /// stored, and removing the filter gives "X" != "" and so true. Otherwise it compares the
        /// comparative SQL filter with its snapshot.
        /// </summary>
        public bool FilterChanged
        {
            get
            {
                if (_MainExtractComponent == null)
                    return false;
                else if (_LastMainSQLFilter != _MainExtractComponent.SQLFilter)
                    return true;
                else
                {
                    if (_ComparativeExtractComponent == null)
                    {
                        if (_LastComparativeSQLFilter != "")
                            return true;
                    }
                    else
                    {
                        if (_LastComparativeSQLFilter != _ComparativeExtractComponent.SQLFilter)
                            return true;
                    }
                    
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Raised by PreCompute after the plan's start indices are set and before Cervo.Work, so
        /// handlers can alter the plan before its queries are built.
        /// </summary>
        public event AlterCervoWorkEventHandler AlterCervoWork;
        
        #endregion
        
        #region Distribution

        /// <summary>
        /// Calls PreOrder on the current definition before wrapping it, so the distributed
        /// definition comes out in the state PreOrder leaves it.
        /// </summary>
        public DistributionFile<EMEdition> GetDistribution ()
        {
            _Params.PreOrder();
            return new DistributionFile<EMEdition> (_Params);
        }
        
        /// <summary>
        /// Replaces the definition directly. Unlike LoadReportFromBdd, it does not sort the element
        /// lists or reload rights and elements; LoadReport does that.
        /// </summary>
        public void LoadFromDistribution (DistributionFile<EMEdition> Distribution)
        {
            _Params = Distribution.Data;
        }
        
        #endregion
        #region CreateDataset

/// <summary>
        /// Evènement déclanchés lors de l'appel à la création à un création de rapport
        /// </summary>
        public event CreateDataSetEventHandler CreateDataSet;
 
        #endregion

		/// <summary>
		    /// Autorise à ne pas vérifier si les niveaux exportés n'ont pas subis de changement de monnaies (attention, cela peut induire en erreur l'utilisateur !)
		    /// </summary>
		    public bool MoneyChecksByPass
		    {
		        // When true, Compute does not throw MultiMoneyReportException if the filters span
		        // several currencies.
		        get
		        {
		            return _ByPassMoneyChecks;
		        }
		        
		        set
		        {
		            _ByPassMoneyChecks = value;
		        }
		    }

        /// <summary>
        /// Initialisation d'une classe de gestion de rapport.
        /// </summary>
        /// <param name="DbLinker">Lien de base de données (sur un serveur postgreSQL en général)</param>
        /// <param name="UserParam">Paramètres utilisateur connecté</param>
        public ManagedReport (ISqlConnectionsPool DbLinker, IParamsValues UserParam) : this(DbLinker, UserParam,  new EMElementsRightsCatalog ())
        {
        }
        
        /// <summary>
        /// Rafraichit les styles des élements
        /// </summary>
        public void InvalidateStyle ()
        {
        }
        
        /// <summary>
        /// A invalider après que l'on ait modifier les informations relatives aux éléments
        /// </summary>
        public void InvalidateData ()
        {
        }
        
        /// <summary>
        /// Initialisation d'une classe de gestion de rapport, avec un catalogue de droits imposé.
        /// </summary>
        /// <param name="DbLinker">Lien de base de données (sur un serveur postgreSQL en général)</param>
        /// <param name="UserParam">Paramètres utilisateur connecté</param>
        /// <param name="RightsCatalog">Catalogue des droits</param>
        public ManagedReport (ISqlConnectionsPool DbLinker, IParamsValues UserParam,  EMElementsRightsCatalog RightsCatalog)
        {
        		// The pool is stored before anything else, because LoadRights, LoadElements, the
        		// filter components and the queries all borrow connections from it.
        		this.DbLinker = DbLinker;
            this.UserParam = UserParam;
            
            // Rights come from the catalog for the user's profile number, so UserParam must not be
            // null here.
            CurrentRights = RightsCatalog.GetRightsForProfil (this.UserParam.No_Profil);
            
            // The author is recorded as "Username (licence name)". The creation and modification
            // dates are both set to the moment of construction.
            _Params.Author = string.Format ("{0} ({1})", UserParam.Username, UserParam.Licence.Name);
            _Params.DateCreate = DateTime.Now;
            _Params.DateLastModif = DateTime.Now;
            // The default path and title are set, translated, only for the current interface
            // culture.
            _Params.Path[LoadPack.CurrentCulture] = LoadPack.Translate ("Mes analyses");
            _Params.Title[LoadPack.CurrentCulture] = LoadPack.Translate ("Rapport sans nom");
        }
        
        /// <summary>
        /// Initialisation d'une classe de gestion de rapport. A utiliser lors de tests, car cette fonction permet d'imposer une collection maître (pour
        /// éviter que l'application prenne la collection par défaut en comptant sur les états tout neufs de la base de données).
        /// </summary>
        /// <param name="DbLinker">Lien de base de données (sur un serveur postgreSQL en général)</param>
        /// <param name="UserParam">Paramètres utilisateur connecté</param>
        /// <param name="Collection">Collection maîtresse (peut être nulle...)</param>
        public ManagedReport (ISqlConnectionsPool DbLinker, IParamsValues UserParam,  EMElementLibrary Collection) : this (DbLinker, UserParam)
        {
            // Runs after the two-argument constructor, which has already built the default empty
            // library. A null Collection keeps that default.
            if (Collection != null)
                ElementsCollection = Collection;
        }
        
        /// <summary>
        /// Renvoi le filtre associé aux paramètres donnée (depuis un déclenchement des traitements)
        /// </summary>
        public virtual FilterComponent GetNewFilterComponent ()
        {
            // Returns a fresh user filter with an empty third argument and the built-in categories
            // added. Compute and PreCompute use it as the blank template for their evaluation,
            // basic-state and store-loading filters, so an override changes all of them.
            Filters.UserFilterComponent v = new UserFilterComponent (DbLinker, UserParam, "");
            v.AddBuiltinCategories ();
            
            return v;
        }
        
        /// <summary>
        /// Obtient la liste des monnaies actuellement utilisées dans les filtres
        /// </summary>
        /// <param name="magasins">Magasins correspondant à la base de données (si spécifié à nul, un objet placeholder est utilisé)</param>
        /// <returns></returns>
        public InfosMonnaie[] GetFilterMoneyUsed (InfosMagasins magasins)
        {
            // Uses the current main and comparative filters with no progress object; when magasins
            // is null, the store information is then loaded without one.
            return GetFilterMoneyUsed (null, magasins, _MainExtractComponent, _ComparativeExtractComponent);
        }
        
        /// <summary>
        /// Obtient la liste des monnaies actuellement utilisées dans les filtres
        /// </summary>
        /// <param name="magasins">Magasins correspondant à la base de données (si spécifié à nul, un objet placeholder est utilisé)</param>
        /// <returns></returns>
        public InfosMonnaie[] GetFilterMoneyUsed (ProgressTraitment traitment, InfosMagasins magasins, FilterComponent mainFilterComponent, FilterComponent secondFilterComponent)
        {
            // The first pass looks for any computed level, detail or column whose element is Money
            // or UnitPrice. Without one the method returns an empty array, so currency checks only
            // apply to reports that carry monetary data.
            bool compute = false;
            
            foreach (EMEditionLevel lvl in _Params.Levels)
            {
                if (lvl.Compute)
                {
                    if (lvl._Element.Type == ElementFieldType.Money || lvl._Element.Type == ElementFieldType.UnitPrice)
                        compute = true;
                }
            }
            
            foreach (EMEditionDetail lvl in _Params.Details)
            {
                if (lvl.Compute)
                {
                    if (lvl._Element.Type == ElementFieldType.Money || lvl._Element.Type == ElementFieldType.UnitPrice)
                        compute = true;
                }
            }
            
            foreach (EMEditionColumn lvl in _Params.Columns)
            {
                if (lvl.Compute)
                {
                    if (lvl._Element.Type == ElementFieldType.Money || lvl._Element.Type == ElementFieldType.UnitPrice)
                        compute = true;
                }
            }
            
            // Also returns empty when the main filter cannot span several currencies;
            // mainFilterComponent must not be null.
            if (!compute || !mainFilterComponent.CanMultiMonnaies ())
                return new InfosMonnaie[0];
            
            // Loads the store information from the database with a blank filter when the caller
            // gave none.
            if (magasins == null)
                magasins = InfosMagasin.CreateFromBase (traitment, DbLinker, GetNewFilterComponent ());
            
            // Union of the currencies selected by the main filter and, if given, the second
            // filter, without duplicates. For example, main {EUR, CHF} and second {CHF, USD} give
            // {EUR, CHF, USD}.
            List<InfosMonnaie> monnaies = new List<InfosMonnaie> ();
            monnaies.AddRange (magasins.GetSelectedMonnaies (mainFilterComponent));
            if (secondFilterComponent != null)
            {
                foreach (InfosMonnaie test in magasins.GetSelectedMonnaies (secondFilterComponent))
                {
                    if (!monnaies.Contains (test))
                        monnaies.Add (test);
                }
            }
            
            return monnaies.ToArray ();
        }
        
        /// <summary>
        /// Recalcule le sorting en fonction du context d'édition (éléments de calculs...)
        /// </summary>
        /// <param name="Report">Rapport dont il faut recalculer le tri</param>
        public void RecomputeSorting (VReport.VReport Report)
        {
            // A single sorter built from the edition's SortUID is shared by every level and detail
            // descriptor of the report; column descriptors are not touched.
            DataSetSorter NDesc = new DataSetSorter (_Params.SortUID);
            
            foreach (LevelParameter p in Report.LevelsDesc)
                p.SortDescription = NDesc;
                
            foreach (DetailParameter p in Report.DetailsDesc)
                p.SortDescription = NDesc;
        }
        
        /// <summary>
        /// Assure l'usage des colonnes comparatifs avec les colonnes principales
        /// </summary>
        public void AssureComparativeColumnsAreGood ()
        {
            // Keeps the derived columns in line with their source column: the comparative clone is
            // visible only if the source is visible and CompareWF is set, and both evolution
            // clones follow the source's visibility. Links left null, as when no comparative
            // filter exists, are skipped.
            foreach (EMEditionColumn k in _Params.Columns)
            {
                if (k.CompareModeFilter2Column != null)
                    k.CompareModeFilter2Column.Visible = k.Visible && k.CompareWF;
                if (k.CompareModeEvolutionPercColumn != null)
                    k.CompareModeEvolutionPercColumn.Visible = k.Visible;
                if (k.CompareModeEvolutionQteColumn != null)
                    k.CompareModeEvolutionQteColumn.Visible = k.Visible;
            }
        }
        
        #region Code de création de la cervo...
        
        /// <summary>
        /// Prédéfini le rapport en fonction des filtres et du rapport
        /// </summary>
        public void PreCompute (ProgressTraitment Traitment)
        {
            // Runs the full precomputation only for its side effects on this instance
            // (_FilterQuery, default main filter, quarantine setting); the built report and plan
            // are discarded.
            QueryPlan Cervo;
            PreCompute(Traitment, null, out Cervo);
        }
        
        /// <summary>
        /// Prédéfini le rapport en fonction des filtres et du rapport, en envoyant un debug de la cervo
        /// </summary>
        public QueryPlanDebugger Explain (ProgressTraitment Traitment)
        {
            // Hands the debugger to PreCompute so the plan writes its trace into it; the report
            // that is built is not used.
            QueryPlanDebugger Debugger = CreateQueryPlanDebugger (Traitment);
            QueryPlan Cervo;
            
            VReport.VReport Report = PreCompute (Traitment, Debugger, out Cervo);
            
            return Debugger;
        }
        
        private QueryPlanDebugger CreateQueryPlanDebugger (ProgressTraitment Traitment)
        {
            // Root debug node titled with the report title. Three entries are added under it:
            // product version, connection type with server version, and edition UID.
            QueryPlanDebugger Debugger = new QueryPlanDebugger (LoadPack.StringFormat ("Calcul du plan de requêtes pour le rapport «{0}»", _Params.Title));
            
            // The connection is borrowed only to read ServerVersion. The finally block returns it
            // to the pool even when building an entry throws. The cast requires the pool's
            // connections to derive from DbConnection.
            DbConnection Tmp = (DbConnection)DbLinker.GetConnection (Traitment);
            try
            {
                Debugger.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Version de Rensaren : {0}", LoadPack.ProductTrunk + "/" + LoadPack.ProductRelease)));
                Debugger.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Base de données : {0}", Tmp.GetType().ToString() + " " + Tmp.ServerVersion)));
                            
                Debugger.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("GUID Analyse : {0}", _Params.EditionUID)));
            }
            finally
            {
                DbLinker.Delock (Tmp);
            }
            
            return Debugger;
        }
        
        /// <summary>
        /// Prédéfini le rapport en fonction des filtres et du rapport
        /// </summary>
        private VReport.VReport PreCompute (ProgressTraitment Traitment, QueryPlanDebugger DebugLog, out QueryPlan Cervo)
        {
            // Elements are initialised with the current rights before anything is read from them,
            // because each EM element's _Element, which is added to the report below, depends on
            // that initialisation.
            InitializeElements ();
            // CancelCheck calls between the phases let a user abort a long precomputation early.
            Traitment.CancelCheck ();
            
            VReport.VReport Report = new VReport.VReport (UserParam);
            
            // The report name is set only when the title has text; otherwise the report keeps its
            // default name.
            if (Parametres.Title.ToString () != "")
                Report.SetName (Parametres.Title);

            // The ColonneSolde option shows the global total column by clearing
            // DoNotHaveGlobalTotalColumn; without the option the flag is set and that column is
            // hidden.
            if  ((_Params.EMOptions & EMEditionOptions.ColonneSolde) > 0)
                Report.Options &= ~ReportOptions.DoNotHaveGlobalTotalColumn;
            else
                Report.Options |= ReportOptions.DoNotHaveGlobalTotalColumn;
            
            // Contribution des niveaux
            int StartIndexForProduction = 0;
            {
                // StartIndexForProduction counts value slots in a query row. Each computed level,
                // then each computed detail, adds its NbDataUsed in list order. For example,
                // levels using 2 and 1 values and one detail using 1 value put the first column
                // value at index 4.
                foreach (EMEditionLevel Element in _Params.Levels)
                {
                    if (Element.Compute)
                    {
                        Report.LevelsDesc.Add (Element._Element);
                        StartIndexForProduction += Element._Element.NbDataUsed;
                    }
                }
            }
            
            Traitment.CancelCheck ();
            
            // Usage des détails
            {
                foreach (EMEditionDetail Element in _Params.Details)
                {
                    if (Element.Compute)
                    {
                        Report.DetailsDesc.Add (Element._Element);
                        StartIndexForProduction += Element._Element.NbDataUsed;
                    }
                }
            }
            
            Traitment.CancelCheck ();
            
            // Must run after the levels and details are added, since it assigns the sorter to
            // exactly those descriptors.
            RecomputeSorting (Report);
            
            Traitment.CancelCheck ();
            
            // Execution des colonnes et sigma
            bool SurveyOfTaillesHaveMade = false;
            // Captures the index where column values start, just after the level and detail
            // values. It becomes Cervo.StartIndexColumns and the split point used by
            // CollectComparativeData.
            int StartIndexForComparative = StartIndexForProduction;
            {
                foreach (EMEditionColumn Element in _Params.Columns)
                {
                    // These links are cleared for every column, computed or not, so clones from an
                    // earlier precomputation never survive into this one.
                    Element.CompareModeFilter2Column = null;
                    Element.CompareModeEvolutionQteColumn = null;
                    Element.CompareModeEvolutionPercColumn = null;
                    
                    if (Element.Compute)
                    {
                        // Columns and their active detail add their slots after the level and
                        // detail values. Continuing the example, columns using 1 and 2 values
                        // bring StartIndexForProduction to 7, the start of the comparative data.
                        StartIndexForProduction += Element._Element.NbDataUsed;
                        
                        if (Element.ColumnsDetail != null)
                        {
                            if (Element.ColumnsDetail.Compute)
                            {
                                // The survey parameter is added at most once per report, for the
                                // first computed column detail built on this template UID.
                                if (Element.ColumnsDetail.TemplateElement.UID == "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}" &&
                                    !SurveyOfTaillesHaveMade)
                                {
                                    Report.SurveysDesc.Add (new GrTaillesSurveyParameter ());
                                    SurveyOfTaillesHaveMade = true;
                                }
                                
                                // A detail is linked only when it exists and is computed; in every
                                // other case the link is cleared, so a detail linked earlier is
                                // not reused.
                                Element._Element.DetailsElement = Element.ColumnsDetail._Element;
                                StartIndexForProduction += Element.ColumnsDetail._Element.NbDataUsed; // On utilise le détail
                            }
                            else
                                Element._Element.DetailsElement = null;
                        }
                        else
                            Element._Element.DetailsElement = null;
                        
                        // With a comparative filter, main columns are labelled "Filtre principal"
                        // in every neutral culture; without one, their header is emptied.
                        if (_ComparativeExtractComponent != null)
                        {
                            foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                                Element._Element.Header[Culture] = LoadPack.Translate (Culture, "Filtre principal");
                        }
                        else
                        {
                            foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                                Element._Element.Header[Culture] = "";
                        }
                        
                        Report.ColumnsDesc.Add (Element._Element);
                    }
                }
            }
            
            Traitment.CancelCheck ();
            
            if (_ComparativeExtractComponent != null)
            {
                // Execution des colonnes de comparaisons si un filtre comparatif est spécifié
                {
                    foreach (EMEditionColumn Element in _Params.Columns)
                    {
                        // Clones the main column descriptor. The clone has no detail, the
                        // comparative header, visibility from CompareWF, and is kept off the
                        // graphs. Its link is stored on the EM column so
                        // AssureComparativeColumnsAreGood and Compute can find it.
                        ColumnParameter Alter = (ColumnParameter)AutoObject.StaticClone (Element._Element);
                        
                        Alter.DetailsElement = null; // Pas de détail
                        foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                            Alter.Header[Culture] = LoadPack.Translate (Culture, "Filtre comparatif");
                        Alter.Visible = Element.CompareWF;
                        Alter.ShowOnGraphics = false;
                        
                        Element.CompareModeFilter2Column = Alter;
                        
                        // All comparative clones are appended after every main column, and the
                        // evolution clones after all comparative clones, so the descriptors keep
                        // that order in the report.
                        Report.ColumnsDesc.Add (Alter);
                    }
                }
                
                // Execution des colonnes d'évolution
                {
                    foreach (EMEditionColumn Element in _Params.Columns)
                    {
                        // Evolution ne connaissant pas les détails...
                        if (Element.EvolutionQteWF && Element._Element.IsEvolutionComputable)
                        {
                            ColumnParameter Alter = (ColumnParameter)AutoObject.StaticClone (Element._Element);
                            
                            Alter.DetailsElement = null; // Pas de détail
                            // The quantity variant is marked as a difference, typed Quantity and
                            // kept off the graphs. The percentage variant below is typed
                            // Percentage and keeps the graph setting of its source.
                            Alter.DataAreDiff = true;
                            Alter.ShowOnGraphics = false;
                            Alter.Type = ElementFieldType.Quantity ;
                            foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                                Alter.Header[Culture] = LoadPack.Translate (Culture, "Evolutions FC > FP");
                            
                            Element.CompareModeEvolutionQteColumn = Alter;
                            
                            Report.ColumnsDesc.Add (Alter);
                        }
                        
                        // Evolution ne connaissant pas les détails...
                        if (Element.EvolutionPercWF && Element._Element.IsEvolutionComputable)
                        {
                            ColumnParameter Alter = (ColumnParameter)AutoObject.StaticClone (Element._Element);
                            
                            Alter.DetailsElement = null; // Pas de détail
                            Alter.DataAreDiff = true;
                            Alter.Type = ElementFieldType.Percentage ;
                            foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                                Alter.Header[Culture] = LoadPack.Translate (Culture, "Evolutions FC > FP");
                            
                            Element.CompareModeEvolutionPercColumn = Alter;
                            
                            Report.ColumnsDesc.Add (Alter);
                        }
                    }
                }
            }
            
            AssureComparativeColumnsAreGood ();
            
            QueryPlanDebugger Dbg = DebugLog;
            
            // With no debugger given, one is still created when the log's worst mode is Debug, so
            // the plan is traced in debug logging anyway.
            if (Dbg == null && RensarenLogs.logs.WorstMode == LogType.Debug)
                Dbg = CreateQueryPlanDebugger (Traitment);
            
            // The plan receives this manager and the index where column values start. The
            // comparative start index is set only when a comparative filter exists, and
            // CollectComparativeData reads it to place comparative values.
            Cervo = new QueryPlan (this, Dbg);
            Cervo.StartIndexColumns = StartIndexForComparative;
            
            if (_ComparativeExtractComponent != null)
                Cervo.StartIndexForComparativeData = StartIndexForProduction;
            
            // Handlers run before Work, so anything they change is taken into account when the
            // plan is worked.
            if (AlterCervoWork != null)
                AlterCervoWork (this, Cervo);
            
            // The debug trace is written to the log after the plan is worked, and the filter
            // section below is added to it afterwards.
            Cervo.Work ();
            
            if (Dbg != null)
                RensarenLogs.logs.AddDebugMsg (Dbg.ToString ());
            
            // The default main filter is installed only after the plan is worked. From here
            // _MainExtractComponent is not null, which the quarantine block, the FilterQuery call
            // below and Compute depend on.
            if (_MainExtractComponent == null)
                SetFilters (GetNewFilterComponent ());
            
            _FilterQuery = Cervo.FilterQuery;
            
            // Gestion des quarantaines
            if  ((_Params.EMOptions & EMEditionOptions.RQ) > 0)
            {
                // Après avoir récupéré la query, on peut obtenir la quarantaine paramétrée
                FilterComponent BasicState = GetNewFilterComponent ();
                // With the RQ option, a blank filter gets the main filter's extraction and the
                // edition's basic XML filters. Its resulting IncludeQuarantineDatas is copied to
                // the main filter and, if present, the comparative filter.
                BasicState.MakeSameExtractionThan (_MainExtractComponent);
                BasicState.XMLFilter = _Params.EditionBasicFilters;
                
                _MainExtractComponent.IncludeQuarantineDatas = BasicState.IncludeQuarantineDatas;
                
                if (_ComparativeExtractComponent != null)
                    _ComparativeExtractComponent.IncludeQuarantineDatas = BasicState.IncludeQuarantineDatas;
            }
            
            // The main filter receives the plan's filter query, and the currency and quarantine
            // filters in Compute start from it.
            _MainExtractComponent.FilterQuery (_FilterQuery);
            
            if (Dbg != null)
            {
                // A debugger created here for the debug log is a root, with no section above it.
                Dbg = (Dbg.Section ?? Dbg).AddInner (new QueryPlanDebugger (LoadPack.Translate ("Données annexes")));
                // Under the "Données annexes" node, a child node collects the label query of every
                // Reference-typed level, detail, column detail and column. A failing element is
                // skipped silently so the rest of the trace is still written.
                Dbg = Dbg.AddInner (new QueryPlanDebugger (LoadPack.Translate ("Requête d'obtention des libellés des références...")));
        
                foreach (EMEditionLevel Element in _Params.Levels)
                {
                    try
                    {
                        if (Element.TemplateElement.Type == ElementFieldType.Reference)
                            Dbg.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Niveau «{0}» : {1}", Element.ToString (), Element._Element.LibRequest)));
                    }
                    catch {}
                }
                
                foreach (EMEditionDetail Element in _Params.Details)
                {
                    try
                    {
                        if (Element.TemplateElement.Type == ElementFieldType.Reference)
                            Dbg.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Détail «{0}» : {1}", Element.ToString (), Element._Element.LibRequest)));
                    }
                    catch {}
                }
                
                foreach (EMEditionColumn Element in _Params.Columns)
                {
                    try
                    {
                        if (Element.ColumnsDetail != null && Element.ColumnsDetail.TemplateElement.Type == ElementFieldType.Reference)
                            Dbg.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Détail «{0} » de colonne «{1}» : {2}", Element.ColumnsDetail.ToString (), Element.ToString (), Element.ColumnsDetail._Element.LibRequest)));

                        if (Element.TemplateElement.Type == ElementFieldType.Reference)
                            Dbg.AddInner (new QueryPlanDebugger (LoadPack.StringFormat ("Colonne «{0}» : {1}", Element.ToString (), Element._Element.LibRequest)));
                    }
                    catch {}
                }
                
                // Climbs back one node from the label-query node, then adds the chosen filter
                // query as text under a node of its own.
                Dbg = Dbg.Section;
                Dbg = Dbg.AddInner (new QueryPlanDebugger (LoadPack.Translate ("Requête de filtrage choisie")));
                
                Dbg.AddInner (new QueryPlanDebugger (Cervo.FilterQuery));
            }
            
            return Report;
        }

        /// <summary>
        /// Returns the position, counted from 1 among computed levels only, of the last level whose
        /// UID_Element matches any given UID, or -1 when none does. For example, computed levels A,
        /// B, C with B matching give 2; ExtractToXMLFilter compares this value with
        /// DataSetLine.Level.
        /// </summary>
        private int SearchLevelForUIDs (params string[] UIDs)
        {
            if (_wrkLevels == null)
                return -1;
            
            int Rep = -1;
            int i = 0;
            foreach (EMEditionLevel Lvl in _Params.Levels)
            {
                if (Lvl.Compute)
                {
                    i+=1;
                    foreach (string AUID in UIDs)
                    {
                        if (Lvl.UID_Element == AUID)
                        {
                            Rep = i;
                        }
                    }
                }
            }
            return Rep;
        }

        /// <summary>
        /// Reads the TypeParamConvertorAttribute on the enum value; any TypeParam used for
        /// extraction must carry one, otherwise this throws with the value in the message.
        /// </summary>
        private TypeParamConvertorAttribute GetExtractToFilterTypesConvertor (TypeParam ExportFilterType)
        {
            TypeParamConvertorAttribute v = (TypeParamConvertorAttribute)EnumDescription.ReturnAttribute (typeof (TypeParamConvertorAttribute), ExportFilterType);
            
            if (v == null)
                throw new Exception (LoadPack.StringFormat ("Le type d'exportation de filtre spécifié «{0}» est mal défini !", ExportFilterType));
            
            return v;
        }
        
        /// <summary>
        /// Test si l'on peut utiliser l'exportation des filtres (répond à la question : y a t 'il des filtres pour extraire un filtre, correspondant à la question)
        /// </summary>
        /// <param name="ExportFilterType">Type de filtre que l'on souhaite extraire</param>
        public bool CanExtractToFilter (TypeParam ExportFilterType)
        {
            // False until a Compute has produced a data set; after that, true only when a computed
            // level matches the convertor's UIDs.
            if (_EditionSet == null)
                return false;
            
            if (SearchLevelForUIDs(GetExtractToFilterTypesConvertor (ExportFilterType).UIDs) >= 0)
                return true;
            
            return false;
        }
        
        /// <summary>
        /// Extrait vers un filtre XML les données autorisées
        /// </summary>
        /// <param name="ExportFilterType">Type de filtre que l'on souhaite extraire</param>
        public string ExtractToXMLFilter (TypeParam ExportFilterType)
        {
            // Returns an empty string when no computed level matches or when no data set has been
            // computed yet.
            TypeParamConvertorAttribute Convertor = GetExtractToFilterTypesConvertor (ExportFilterType);
            int LVL = SearchLevelForUIDs (GetExtractToFilterTypesConvertor (ExportFilterType).UIDs);
            
            if (LVL < 0)
                return "";
            
            if (_EditionSet == null)
                return "";
            
            // The new filter targets the convertor's tables and starts by excluding every id; only
            // keys of qualifying lines are then included.
            FilterComponent filter = GetNewFilterComponent ();
            filter.FilterQuery ("FROM " + Convertor.FiltreTables);
            filter.ExcludeAll (Convertor.FiltreId);

            foreach (VReport.ReportDatas.DataSetLine AL in _EditionSet)
            {
                // Only lines at the matched level count, and only if the line and every ancestor
                // up its Parent chain are shown. A hidden parent therefore drops all of its
                // children.
                if (AL.Level == LVL)
                {
                    bool AreSelected = true;
                    
                    // On vérifi que tous les parents sont bien affichés
                    for (VReport.ReportDatas.DataSetLine Parent = AL; Parent != null; Parent = Parent.Parent)
                    {
                        if (!Parent.IsShown ())
                        {
                            AreSelected = false;
                            break;
                        }
                    }
                    
                    if (AreSelected)
                    {
                        // Lines with a null key or a key whose text is empty add nothing to the
                        // filter.
                        if (AL.Key != null)
                        {
                            string CleStyle = AL.Key.ToString ();
                            if (CleStyle != "")
                                filter.Include (Convertor.FiltreId, AL.Key.ToString ());
                        }
                    }
                }
            }
            
            return filter.XMLFilter;
        }

        #endregion
        #region Calcul du rapport

        #region Events

        /// <summary>
        /// DatasTraitment handler for the main query pass. One buffer sized NbDataWaited is filled
        /// row by row and passed to AddData2, with the relevance of an MRSQLSelectQuery or Primary
        /// for any other query.
        /// </summary>
        void CollectData (SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            object[] Values = new object [_EditionSet.NbDataWaited];
            VReport.Constantes.DataRelevance Relevance = VReport.Constantes.DataRelevance.Primary;
            
            if (ReaderResult.Query is MRSQLSelectQuery)
                Relevance = ((MRSQLSelectQuery)ReaderResult.Query).Relevance;
            
            while (ReaderResult.DataReader.Read ())
            {
                // Checked on every row so a cancellation stops a long read between rows.
                Reader.CancelCheck ();

                ReaderResult.DataReader.GetValues (Values);
                
                _EditionSet.AddData2 (Relevance, Values);
            }
        }
        
        /// <summary>
        /// Handler for the comparative pass; the QueryPlan comes from the reader's ContextData,
        /// which Compute sets before executing.
        /// </summary>
        void CollectComparativeData (SQLDirectReader Reader, SQLReaderResult ReaderResult)
        {
            QueryPlan Cervo = (QueryPlan)Reader.ContextData;
            
            object[] Values = new object [_EditionSet.NbDataWaited];

            while (ReaderResult.DataReader.Read ())
            {
                object[] UsedValues = new object [ReaderResult.DataReader.FieldCount];
                Reader.CancelCheck ();

                // Comparative rows hold level and detail values followed by the column values for
                // the comparative filter only.
                ReaderResult.DataReader.GetValues (UsedValues);

                // Réparti les résultats
                int CurIdx = 0;
                
                // Remaps a row into the main layout. For example, with StartIndexColumns 4 and
                // StartIndexForComparativeData 7, a 7-field row gives Values[0..3] = row[0..3],
                // Values[4..6] = null (main columns) and Values[7..9] = row[4..6]. Values must
                // hold at least that many slots.
                for (int i = 0; i < Cervo.StartIndexColumns; i++)
                    Values[CurIdx++] = UsedValues[i];
                    
                for (int i = Cervo.StartIndexColumns; i < Cervo.StartIndexForComparativeData; i++)
                    Values[CurIdx++] = null;
                
                // On recopie dans une autre série les valeurs du filtre secondaire
                for (int i = Cervo.StartIndexColumns; i < UsedValues.Length; i++)
                    Values[CurIdx++] = UsedValues[i];
                        
                // Comparative rows go through AddData with no relevance argument, unlike the main
                // rows.
                _EditionSet.AddData (Values);
            }
        }
        
        #endregion

        /// <summary>
        /// Obtient les paramètres d'un rapport depuis leur noInterne dans la base de données
        /// </summary>
        /// <param name="Traitment">Gestionnaire d'informations liées au traitement de cette édition</param>
        /// <param name="no_interne">NoInterne de l'analyse</param>
        /// <param name="uid">UID de l'analyse</param>
        public bool LoadReportFromBdd (ProgressTraitment Traitment, string no_interne = null, string uid = null)
        {
            // Returns false when neither identifier is given. no_interne takes precedence over
            // uid, and the chosen value is escaped with SqlEscape before it is put between quotes.
            if (no_interne == null && uid == null)
                return false; // Trop tôt...
            
            string Query;
            
            if (no_interne != null)
                Query = string.Format ("SELECT xml_def FROM mr_report WHERE no_mr_report = '{0}'", FormatString.SqlEscape (no_interne));
            else
                Query = string.Format ("SELECT xml_def FROM mr_report WHERE uid_export = '{0}'", FormatString.SqlEscape (uid));
            
            string xmlDef = null;
            
            SQLDirectReader Reader = new SQLDirectReader (DbLinker, Query);
            // Reads every returned row, so when several rows match, the last row's xml_def wins.
            Reader.DatasTraitment += delegate (SQLDirectReader reader, SQLReaderResult result)
            {
                while (result.DataReader.Read ())
                    xmlDef = result.DataReader.GetString(0);
            };
            Reader.Execute (Traitment);
            
            // False when no row matched, leaving the current definition unchanged.
            if (xmlDef == null)
                return false;
            
            // Replaces the definition, then runs LoadReport to sort it and reload rights and
            // elements before any computation.
            Parametres = SerializableXml <EMEdition>.LoadFromXMLWithError (xmlDef);
            LoadReport (Traitment);
            
            return true;
        }
        
        /// <summary>
        /// Charge l'ensemble des datas dans le rapport courant
        /// </summary>
        /// <param name="Traitment">Gestionnaire d'informations liées au traitement de cette édition</param>
        /// <param name="Stats">Statistiques de progression (peut être nul)</param>
        public void LoadReport (ProgressTraitment Traitment, ProgressStats Stats = null)
        {
            // Reports steps 0 and 1 of a three-step progress: one before sorting and rights, one
            // before the element library reload.
            if (Stats != null)
            {
                Stats.ChangeToStep (0, 3);
                Stats.CurrentNbMade++;
            }
            
            // PreCompute walks these lists in their current order, so this sort fixes where each
            // element's values sit in a query row.
            _Params.Columns.Sort (EMEditionElement<ColumnParameter>.SortByOrder);
            _Params.Levels.Sort (EMEditionElement<LevelParameter>.SortByOrder);
            _Params.Details.Sort (EMEditionElement<DetailParameter>.SortByOrder);
            
            LoadRights (Traitment);
            
            if (Stats != null)
            {
                Stats.ChangeToStep (1, 3);
                Stats.CurrentNbMade++;
            }
            
            LoadElements (Traitment);
        }
        
        /// <summary>
        /// Charge les droits pour l'élément courant
        /// </summary>
        public void LoadRights (ProgressTraitment Traitment)
        {
            // Borrows a pooled connection for the rights reload and returns it in finally, even if
            // Reload throws.
            IDbConnection Tmp = DbLinker.GetConnection (Traitment);
            
            try
            {
                CurrentRights.Reload (Traitment, Tmp);
            }
            finally
            {
                DbLinker.Delock (Tmp);
            }
        }
        
        /// <summary>
        /// Recharge la collection des éléments depuis la base de données
        /// </summary>
        public void LoadElements (ProgressTraitment InitTraitment)
        {
        		// The lock on this instance serialises concurrent reloads of the element library
        		// through the same manager.
        		lock (this)
        		{
		            ElementsCollection.ReloadFromBdd (InitTraitment, DbLinker);
        		}
		    }
        
        /// <summary>
        /// Initialise les paramètres pour l'usage courant, c'est à dire, définit le libellé des éléments en fonction des droits de l'utilisateur
        /// </summary>
        public void InitializeElements ()
        {
            // Obtient l'utilisateur courant
            EMElementsRightsCatalog.EMElementsRights Rights = CurrentRights;
            
            // Throws when no rights exist for the user's profile, so PreCompute and Compute cannot
            // run without them.
            if (Rights == null)
                throw new Exception (LoadPack.Translate ("Droits non trouvés"));
            
            foreach (EMEditionColumn Element in _Params.Columns)
            {
                try
                {
                    // Column details are switched off temporarily while a comparative filter
                    // exists and switched back on otherwise, which matches PreCompute clearing
                    // details on comparative clones.
                    if (Element.ColumnsDetail != null)
                    {
                        // Cas d'un autofiltrage de l'état état
                        if (_ComparativeExtractComponent == null)
                            Element.ColumnsDetail.TemporaryDeactivated = false;
                        else
                            Element.ColumnsDetail.TemporaryDeactivated = true;
                    }
                    
                    
                    Element.Initialize (ElementsCollection, Rights);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddEntry (LogType.Error, ex);
                }
            }
            
            foreach (EMEditionLevel Element in _Params.Levels)
            {
                try
                {
                    Element.Initialize (ElementsCollection, Rights);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddEntry (LogType.Error, ex);
                }
            }
            
            foreach (EMEditionDetail Element in _Params.Details)
            {
                try
                {
                    Element.Initialize (ElementsCollection, Rights);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddEntry (LogType.Error, ex);
                }
            }
        }

        /// <summary>
        /// Calcule les étapes pour une génération de rapport
        /// </summary>
        public static void StepsCompute (ProgressTraitment Traitment, CultureInfo Culture, params VReportFormater[] Formaters)
        {
            // Registers four fixed steps plus one per formatter. Compute advances one step before
            // querying, before shaping, before the filter update and before each formatter, so
            // passing the same formatter list keeps the counts aligned.
            Traitment.Stats.ClearSteps();
            Traitment.Stats.AddStep (new ProgressStep (LoadPack.Translate ("Construction de l'édition"), LoadPack.Translate ("Le logiciel rassemble vos demandes afin de composer de lui même les interrogations serveurs à effectuer..."), false));
            Traitment.Stats.AddStep (new ProgressStep (LoadPack.Translate ("Interrogation du serveur"), LoadPack.Translate ("Les requêtes sont envoyées au serveur de bases de données, ce dernier calcule le résultat et le renvoi. Cette opération peut prendre beaucoup de temps..."), false));
            Traitment.Stats.AddStep (new ProgressStep (LoadPack.StringFormat ("Mise en forme des données en {0}", Culture.DisplayName), LoadPack.Translate ("Les données collectées sont mises en forme, puis triées, enfin, les formules et calculs sont appliqués..."), false));
            Traitment.Stats.AddStep (new ProgressStep (LoadPack.Translate ("Mise à jour des filtres"), LoadPack.Translate ("Le logiciel interroge le serveur afin de mettre les filtres sélectionnés à jour..."), false));
            
            if (Formaters != null)
            {
                foreach (VReportFormater Formater in Formaters)
                    Traitment.Stats.AddStep (new ProgressStep (LoadPack.Translate (Formater.ToString ()), LoadPack.Translate ("Les données sont formatées, stylisées et exportées à votre convenance avant de vous être finalement affichées..."), false));
            }
        }
        
        /// <summary>
        /// Calcule la colonne correspondant au rapport (et à la colonne choisie par l'utilisateur)
        /// </summary>
        public VReport.Graphs.TypeDonnees.Stat MakeSyntheticGraph (DataSet DataSet, VReport.Graphs.TypeDonnees.Stat StatGraph, ReportOptions GraphOptions)
        {
            // Reuses the given Stat or creates one, and empties it between BeginStat and EndStat.
            // With a null DataSet the empty Stat is returned; otherwise the DataSet's result is
            // returned, which may be another instance.
            VReport.Graphs.TypeDonnees.Stat Dest = StatGraph;
            
            if (Dest == null)
                Dest = new VReport.Graphs.TypeDonnees.Stat ();
            
            Dest.BeginStat ();
            try
            {
                Dest.Clear ();
            }
            finally
            {
                Dest.EndStat ();
            }
            
            if (DataSet != null)
                Dest = DataSet.MakeSyntheticGraph (Dest, GraphOptions);
            
            return Dest;
        }

        /// <summary>
        /// Calcule le rapport (ou recalcule l'usage de la column nulle final selon l'usage du compteur sigma). Attention, si le rapport
        /// est calculé, le formatage est également effectué (comme cela le programme n'a jamais affaire à des rapports bruts).
        /// </summary>
        /// <returns>Jeu de données généré par cette méthode</returns>
        public DataSet Compute (ProgressTraitment Traitment, MngReportArgs Args, ProgressStats stats = null)
        {
            // Start time for the phase timings logged at the end of a successful run.
            DateTime StartComputation = DateTime.Now;
            
            if (stats != null)
                stats.ChangeToStep (0, 1);
            
            // Store information is loaded once and reused for every currency check and restriction
            // in this run.
            InfosMagasins magasins = InfosMagasin.CreateFromBase (Traitment, DbLinker, GetNewFilterComponent ());
            InfosMonnaie Monnaie = Args.Monnaie;
            
            QueryPlan Cervo;
                        
            // Pré-lit le jeu de données pour optimisation de l'affichage (le temps d'appel de la Cervo Request)
            VReport.VReport Report = PreCompute (Traitment, Args.Debugger, out Cervo);
            
            // Eval copies the main filter's extraction and XML, so the currency restriction never
            // alters the caller's filter. The restriction is applied only when a currency is
            // forced in Args.
            Filters.FilterComponent Eval = GetNewFilterComponent();
            Eval.MakeSameExtractionThan (_MainExtractComponent);
            Eval.XMLFilter = _MainExtractComponent.XMLFilter;
            if (Monnaie != null)
            {
                Eval.FilterQuery (_FilterQuery);
                magasins.RestrictToMoney (Eval, Monnaie);
            }
            
            // Applies the main evaluation to the plan, publishing its textual filters only when
            // PublishFilters is true.
            Cervo.ApplyFilters (Traitment, Eval, true, PublishFilters);
            
            // Test additionnel : On test si quarantaines il y a
            if (_Params.EditionBasicFilters != null && _Params.EditionBasicFilters != "")
            {
                // The edition's basic filters are applied to the plan as a second, unpublished
                // filter, with quarantine data excluded unless the RQ option is set.
                FilterComponent BasicState = GetNewFilterComponent();
                BasicState.MakeSameExtractionThan (_MainExtractComponent);
                BasicState.XMLFilter = _Params.EditionBasicFilters;
                
                if  ((_Params.EMOptions & EMEditionOptions.RQ) == 0)
                {
                    BasicState.IncludeQuarantineDatas = QuarantineState.No;
                    BasicState.Invalidate ();
                }
                
                Cervo.ApplyFilters (Traitment, BasicState, true, false);
                // Currencies are first taken from Eval; if more than one is found, the basic-state
                // filter decides. For example, Eval gives {EUR, CHF} and the basic state {EUR}, so
                // the report currency becomes EUR.
                InfosMonnaie[] AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, Eval, null);
                if (AllMonnaies.Length > 1)
                {
                    // Non, ce n'est pas sale, il faut absolument en effet que je modifie aussi les filtres
                    AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, BasicState, null);
                }
                
                // More than one currency without the bypass aborts the run; exactly one becomes
                // the report currency; none keeps the forced currency or null.
                if (AllMonnaies.Length > 1 && !_ByPassMoneyChecks)
                    throw new MultiMoneyReportException ();
                
                if (AllMonnaies.Length == 1)
                    Monnaie = AllMonnaies[0];
            }
            else
            {
                InfosMonnaie[] AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, Eval, null);
                if (AllMonnaies.Length > 1 && !_ByPassMoneyChecks)
                    throw new MultiMoneyReportException ();
                
                if (AllMonnaies.Length == 1)
                    Monnaie = AllMonnaies[0];
            }
            
            // Activités post-traitement...
            Report.SkipQuarantaine = !Cervo.HaveQuarantines;
            
            // Mise à jour de la query...
            SQLQuery[] FilteredQueries = Cervo.FilteredQueries;

            // When the plan yields no queries, no data set is built and Compute returns null.
            if (FilteredQueries.Length >= 1)
            {
                Traitment.CancelCheck ();
// Prise en compte des vues pour optimisation
                if (UseSolidView)
                {
                    // Queries whose lowercased text contains "_view_" are rewritten to read
                    // temporary copies. Each referenced view not starting with "_view_d_" is
                    // handled once per run: it is dropped if present, recreated as a local
                    // temporary table, and given a btree index on every column whose name starts
                    // with "no_". For example, "a_view_b" becomes "a_solid_view_b".
                    List<SQLQuery> NewQueries = new List<SQLQuery> ();
                    List<string> vParsedTable = new List<string> ();
                    
                    foreach (SQLQuery query in FilteredQueries)
                    {
                        // Check si c'est une vue
                        string theSql = query.Query.ToLower ();
                        if (theSql.IndexOf ("_view_") >= 0)
                        {
                        
                            foreach (TableFromQuery t in FilterComponent.ExtractTablesFromQuery (theSql))
                            {
                                if (t.Table.IndexOf ("_view_") >= 0 && !vParsedTable.Contains (t.Table))
                                {
                                    if (!t.Table.StartsWith ("_view_d_")) // The view is a done...
                                    {
                                        // Table names come from the lowercased query text, while
                                        // the schema lookup below uses that same name.
                                        string NTable = t.Table.Replace ("_view_", "_solid_view_");
                                        NewQueries.Add (new SQLQuery (0, string.Format ("DROP TABLE IF EXISTS {0}", NTable)));
                                        NewQueries.Add (new SQLQuery (0, string.Format ("CREATE LOCAL TEMPORARY TABLE {0} AS SELECT * FROM {1}", NTable, t.Table)));
                                        vParsedTable.Add (t.Table);
                                        
                                        foreach (DescriptionChamp x in DbLinker.BaseSchema.ReturnObject (t.Table).Champs)
                                        {
                                            if (x.Nom.StartsWith ("no_"))
                                                NewQueries.Add (new SQLQuery (0, string.Format ("CREATE INDEX ix_{0}{1} ON {0} USING btree({1})", NTable, x.Nom)));
                                        }
                                    }
                                }
                            }
                        
                            // Every handled view name is replaced case-insensitively in the
                            // query's original text, so the rewrite also catches names written
                            // with other casing. The rewritten query keeps its UID, while the
                            // preparatory statements use 0.
                            string execSql = query.Query;
                            foreach (string MN in vParsedTable)
                                execSql = Regex.Replace (execSql, Regex.Escape (MN), MN.Replace ("_view_", "_solid_view_"), RegexOptions.IgnoreCase);
                            
                            NewQueries.Add (new SQLQuery (query.UID, execSql));
                        }
                        else
                            NewQueries.Add (query);
                    }
                    
                    if (NewQueries.Count > 0)
                        FilteredQueries = NewQueries.ToArray ();
                }
            
                // Sélection des données !
                DateTime M0 = DateTime.Now;
                
                if (stats != null)
                    stats.ChangeToStep (stats.CurrentStepIndex + 1, 1);
                
                // Queries run in list order, so the temporary tables are created before the
                // queries that read them. Each statement is logged as a notice just before it
                // executes.
                SQLDirectReader Reader = new SQLDirectReader (DbLinker, FilteredQueries);
                Reader.TryToDoNotPreloadReader = true;

                Reader.BeforeSQLExecute += delegate (SQLDirectReader reader, SQLDirectReader.BeforeSQLExecuteEventArgs args)
                {
                    RensarenLogs.logs.AddNotice (LoadPack.StringFormat ("Requête exécutée pour l'édition : {0}", args.Query.Query));
                };
                
                Reader.DatasTraitment += CollectData;
                // When a CreateDataSet handler is attached, its result replaces the default
                // DataSet; with several handlers, C# returns the last handler's value.
                if  (CreateDataSet == null)
                    _EditionSet = new DataSet (Traitment, DbLinker, Report, RenderCulture);
                else
                    _EditionSet = CreateDataSet (Traitment, DbLinker, Report, RenderCulture);
                        
                // Must follow the assignment of _EditionSet, because RefreshOptions reads the
                // report of the current data set.
                RefreshOptions ();
                
                // Streams every result set into CollectData.
                Reader.Execute (Traitment);
            
                Traitment.CancelCheck ();
                
                // The report's shown filters are replaced with the textual filters the plan holds
                // after the main pass.
                Report.ClearShowedFilters();
                Report.AddShowedFilter(Cervo.TextualFilters);
                
                // Vérification sur les données comparatives
                if (_ComparativeExtractComponent != null)
                {
                    RensarenLogs.logs.AddDebugMsg (LoadPack.Translate ("Requêtes pour les données comparatives..."));

                    // The comparative pass mirrors the main one with a copy of the comparative
                    // filter. It uses the currency settled by the main pass, and its own currency
                    // check can abort the run but never changes that currency.
                    FilterComponent ComparativeEval = GetNewFilterComponent();
                    ComparativeEval.MakeSameExtractionThan (_ComparativeExtractComponent);
                    ComparativeEval.XMLFilter = _ComparativeExtractComponent.XMLFilter;
                    if (Monnaie != null)
                    {
                        ComparativeEval.FilterQuery (_FilterQuery);
                        magasins.RestrictToMoney (ComparativeEval, Monnaie);
                    }
                    
                    Cervo.ApplyFilters (Traitment, ComparativeEval, false, true);
                    

                    // Test additionnel : On test si quarantaines il y a
                    if (_Params.EditionBasicFilters != null && _Params.EditionBasicFilters != "")
                    {
                        FilterComponent BasicState = GetNewFilterComponent();
                        BasicState.MakeSameExtractionThan (_ComparativeExtractComponent);
                        BasicState.XMLFilter = _Params.EditionBasicFilters;
                        
                        if  ((_Params.EMOptions & EMEditionOptions.RQ) == 0)
                        {
                            BasicState.IncludeQuarantineDatas = QuarantineState.No;
                            BasicState.Invalidate ();
                        }
                        
                        Cervo.ApplyFilters (Traitment, BasicState, true, false);
                        InfosMonnaie[] AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, ComparativeEval, null);
                        if (AllMonnaies.Length > 1)
                        {
                            // Non, ce n'est pas sale, il faut absolument en effet que je modifie aussi les filtres
                            AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, BasicState, null);
                        }
                        if (AllMonnaies.Length > 1 && !_ByPassMoneyChecks)
                            throw new MultiMoneyReportException ();
                    }
                    else
                    {
                        InfosMonnaie[] AllMonnaies = GetFilterMoneyUsed (Traitment, magasins, ComparativeEval, null);
                        if (AllMonnaies.Length > 1 && !_ByPassMoneyChecks)
                            throw new MultiMoneyReportException ();
                    }
                    
                    // Mise à jour de la query...
                    FilteredQueries = Cervo.FilteredQueries;

                    // If the plan has no queries for the comparative filter, the run returns null
                    // even though main data was collected, and the filter snapshots are not
                    // updated.
                    if (FilteredQueries.Length < 1)
                        return null;
                    
                    SQLDirectReader Reader2 = new SQLDirectReader (DbLinker, FilteredQueries);
                    Reader2.TryToDoNotPreloadReader = true;
                    
                    Reader2.BeforeSQLExecute += delegate (SQLDirectReader reader, SQLDirectReader.BeforeSQLExecuteEventArgs args)
                    {
                        RensarenLogs.logs.AddNotice (LoadPack.StringFormat ("Requête exécutée pour l'édition : {0}", args.Query.Query));
                    };
                    
                    Reader2.DatasTraitment += CollectComparativeData;
                    // The plan travels to CollectComparativeData through ContextData, which
                    // supplies the split indices for each row.
                    Reader2.ContextData = Cervo;
                    Reader2.Execute (Traitment);
                    
                    Report.ClearShowedComparativeFilters();
                    Report.AddShowedComparativeFilter(Cervo.TextualFilters);
                }
                
                DateTime M1 = DateTime.Now;
                
                if (stats != null)
                    stats.ChangeToStep (stats.CurrentStepIndex + 1, 1);
                
                // Mise à jour du compteur sigma si besoin
                _EditionSet.ConsolidateData (Traitment, UserParam, DbLinker);
                _EditionSet.Linearize (Traitment);
                
                if (_ComparativeExtractComponent != null)
                {
                    // calcul de l'évolution
                    foreach (EMEditionColumn Column in _Params.Columns)
                    {
                        // For each line, VFC is the main value and VFP the comparative one. The
                        // quantity evolution is VFC - VFP, and the percentage is (VFC - VFP) / VFP
                        // as a fraction. For example, 120 against 100 gives 20 and 0.2. When VFP
                        // is 0 the percentage is 1 if VFC is non-zero and 0 otherwise.
                        // Convert.ToDecimal turns null into 0, and a value that fails to convert
                        // leaves the line unchanged.
                        if (Column.CompareModeFilter2Column != null && (Column.CompareModeEvolutionQteColumn != null || Column.CompareModeEvolutionPercColumn != null))
                        {
                            foreach (DataSetLine Line in _EditionSet)
                            {
                                try
                                {
                                    decimal VFC = Convert.ToDecimal (Line.ColumnsDatas[Column._Element.DataStockIndex]);
                                    decimal VFP = Convert.ToDecimal (Line.ColumnsDatas[Column.CompareModeFilter2Column.DataStockIndex]);
                                    
                                    if (Column.CompareModeEvolutionQteColumn != null)
                                        Line.ColumnsDatas[Column.CompareModeEvolutionQteColumn.DataStockIndex] = (VFC - VFP);
                                    
                                    if (Column.CompareModeEvolutionPercColumn != null)
                                    {
                                        if (VFP != 0)
                                            Line.ColumnsDatas[Column.CompareModeEvolutionPercColumn.DataStockIndex] = ((VFC - VFP) / VFP);
                                        else
                                        {
                                            if (VFC != 0)
                                                Line.ColumnsDatas[Column.CompareModeEvolutionPercColumn.DataStockIndex] = 1m;
                                            else
                                                Line.ColumnsDatas[Column.CompareModeEvolutionPercColumn.DataStockIndex] = 0m; // Division par zéro
                                        }
                                    }
                                }
                                catch {}
                            }
                        }
                    }
                }
                
                DateTime M2 = DateTime.Now;
                
                if (stats != null)
                    stats.ChangeToStep (stats.CurrentStepIndex + 1, 1);
                
                // Mise à jour des informations...
                _LastMainSQLFilter = _MainExtractComponent.SQLFilter;

                if (_ComparativeExtractComponent != null)
                    _LastComparativeSQLFilter = _ComparativeExtractComponent.SQLFilter;
                else
                    _LastComparativeSQLFilter = "";
                
                // Calcul des formateurs (rendu le cas échéant)...
                if (Monnaie != null) _EditionSet.SetLibelleMonnaie(FormatString.Style (Monnaie.Nom));
                else _EditionSet.SetLibelleMonnaie("");
                
                
                // Formatters render the data set in array order, with a cancellation check after
                // each one.
                if (Args.Formaters != null)
                {
                    foreach (VReportFormater Formater in Args.Formaters)
                    {
                        if (stats != null)
                            stats.ChangeToStep (stats.CurrentStepIndex + 1, 1);
                        
                        Formater.Render (_EditionSet);
                        
                        Traitment.CancelCheck ();
                    }
                }
                
                DateTime M3 = DateTime.Now;
                
                if (stats != null)
                    stats.CurrentNbMade++;
                
                // Total time runs from the start of Compute to the end of rendering. The rate is
                // rows added per second: for example, 50,000 rows in 2,500 ms give 20,000 records
                // per second. The logged phases are start to M0, M0 to M1, M1 to M2 and M2 to M3.
                double TotalMilliseconds = (M3 - StartComputation).TotalMilliseconds;
                
                StringBuilder el = new StringBuilder ();
                el.Append (LoadPack.StringFormat ("Edition {0} en {3} générée en {1:F0}ms ({2})", Parametres.Title, TotalMilliseconds, LoadPack.StringFormat ("{0} lignes de données analysées pour {1} lignes synthétiques générées ({2:F2} enregistrements/seconde)", _EditionSet.NbAddedDataRows, _EditionSet.NbGeneratedRows, _EditionSet.NbAddedDataRows / (TotalMilliseconds / 1000)), RenderCulture.DisplayName));
                el.Append (" - "); el.Append (LoadPack.StringFormat ("Initialisation : {0:F0}ms", (M0-StartComputation).TotalMilliseconds));
                el.Append (" - "); el.Append (LoadPack.StringFormat ("Interrogation serveur : {0:F0}ms", (M1-M0).TotalMilliseconds));
                el.Append (" - "); el.Append (LoadPack.StringFormat ("Mise en forme des données : {0:F0}ms", (M2-M1).TotalMilliseconds));
                el.Append (" - "); el.Append (LoadPack.StringFormat ("Mise en forme des données : {0:F0}ms", (M2-M1).TotalMilliseconds));
                el.Append (" - "); el.Append (LoadPack.StringFormat ("Rendu de l'analyse : {0:F0}ms", (M3-M2).TotalMilliseconds));
                RensarenLogs.logs.AddNotice (el.ToString ());
                
                // The returned data set is also kept in _EditionSet for CanExtractToFilter,
                // ExtractToXMLFilter and RefreshOptions.
                return _EditionSet;
            }
            
            return null;
        }
        
        #endregion

        /// <summary>
        /// Filtres principaux pour la donnée actuelle de focus
        /// </summary>
        public void SetFilters (FilterComponent Filters)
        {
            // Stores the caller's instance, which PreCompute later updates with quarantine
            // settings and the filter query. RestrictQuarantines follows the RQ option as it
            // stands at this call, so changing the options later does not update it. Null is
            // accepted, and PreCompute then installs a default filter.
            _MainExtractComponent = Filters;

            if (_MainExtractComponent != null)
            {
                _MainExtractComponent.RestrictQuarantines = (Parametres.EMOptions & EMEditionOptions.RQ) > 0;
            }
        }
        /// <summary>
        /// Filtres comparatif pour la donnée actuelle de focus
        /// </summary>
        public void SetComparativeFilters (FilterComponent Filters)
        {
            // Same rule as SetFilters; passing null turns comparison off for the next PreCompute
            // and Compute.
            _ComparativeExtractComponent = Filters;

            if (_ComparativeExtractComponent != null)
                _ComparativeExtractComponent.RestrictQuarantines = (Parametres.EMOptions & EMEditionOptions.RQ) > 0;
        }

				/// <summary>
				/// Refraichit les options (notament les graphiques)
				/// </summary>
				public void RefreshOptions ()
				{
				    // Copies the three graph option bits from the edition options onto the report
				    // of the current data set. This does nothing before a data set exists, and it
				    // can be called after the options change to update the graphs without
				    // recomputing.
				    if (_EditionSet != null)
				    {
				        VReport.VReport Report = _EditionSet.Report;
				        
				        if (Report != null)
				        {
				            if  ((_Params.EMOptions & EMEditionOptions.PrimaryHistogramme) != 0)
				                Report.Options |= ReportOptions.PrimaryHistogramme;
				            else
				                Report.Options &= ~ReportOptions.PrimaryHistogramme;
				                
				            if  ((_Params.EMOptions & EMEditionOptions.PrimaryCourbe) != 0)
				                Report.Options |= ReportOptions.PrimaryCourbe;
				            else
				                Report.Options &= ~ReportOptions.PrimaryCourbe;
				                
				            if  ((_Params.EMOptions & EMEditionOptions.PrimaryCamembert) != 0)
				                Report.Options |= ReportOptions.PrimaryCamembert;
				            else
				                Report.Options &= ~ReportOptions.PrimaryCamembert;
				        }
				    }
				}
		}
}
