using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using TemplateObjet;
using PlugIns;
using ManagedReports.Elements;
using InfosReaders;
using VReport;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;
using ManagedReports.Constantes;
using System.Collections.Generic;
using logger;
using DalvaFen;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using LoadResources;
using VReport.Configuration;
using VReport.Constantes;
using ManagedReports.Params;
using Filters;

namespace ManagedReports
{
	public class MultiMoneyReportException : Exception
	{
        public MultiMoneyReportException() : base(LoadPack.Translate("L'édition ne peut pas mélanger plusieurs monnaies : vous devez choisir une monnaie d'analyse !"))
		{
		}
	}
}

namespace ManagedReports.Params
{
	#region EMEdition
	/// <summary>
	/// Class servant à définir une édition milieu
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(Color))]
	public class EMEdition : SerializableXml<EMEdition>, ICloneable
	{
        /// <summary>
        /// Clean order of the specified report - if you add or remote informations, it can be needed !
        /// </summary>
        public void PreOrder()
        {
            // Renumbering starts at the first element whose Order is 0, and every element after it
            // is renumbered in list order from 1, whatever its stored Order. Elements before it
            // keep their Order. For example, orders 3, 0, 5 become 3, 1, 2.
            int icnt = 0;
            foreach (EMEditionColumn cc in Columns)
                if (cc.Order == 0 || icnt > 0)
                    cc.Order = ++icnt;
            icnt = 0;
            foreach (EMEditionLevel level in Levels)
                if (level.Order == 0 || icnt > 0)
                    level.Order = ++icnt;
            icnt = 0;
            foreach (EMEditionDetail detail in Details)
                if (detail.Order == 0 || icnt > 0)
                    detail.Order = ++icnt;
        }
		#region SQL_SearchNoInterneEdition
		private void SearchNoInterne_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Reader.ContextReturnData = Convert.ToString(SqlDataResult.ScalarResult);
		}
		#endregion

		/// <summary>
		/// Retourne un tableau d'instructions copiant l'objet dans la base de données ou le mettant à jour
		/// </summary>
		public Instructions GetSaveInstruction(string No_Profil, ProgressTraitment SaveTraitment)
		{
			// Orders are normalised before ToXml runs below, so the saved xml_def holds the
			// renumbered values.
			PreOrder();

			Instructions RetourTable;
			InstructionIU InstIU;
			Fields Champs = new Fields();
			Champs.Add(new Field("uid_export", EditionUID),
				new Field("options", Convert.ToInt32(EMOptions).ToString()), new RefXMLField("xml_def", ToXml()));
			Champs.AddLocalisableField("libelle", Title);
			Champs.AddLocalisableField("loc_path", Path);
			// An empty No_Interne means the report has never been saved. It is inserted with the
			// given profile. Otherwise the existing row is updated and no_profil is left as it is.
			if (No_Interne == "")
			{
				Champs.Add(new Field("no_profil", No_Profil));
				InstIU = new InstructionInsert("mr_report", Champs);
			}
			else InstIU = new InstructionUpdate("mr_report", Champs, No_Interne);
			RetourTable = new Instructions();
			RetourTable.Add(InstIU);
			return RetourTable;
		}
        /// <summary>
        /// No interne de l'édition dans la bdd
        /// </summary>
        [System.NonSerialized, System.Xml.Serialization.XmlIgnore]
		public string No_Interne = "";
        /// <summary>
        /// Options de l'édition
        /// </summary>
        public EMEditionOptions EMOptions = EMEditionOptions.Filters | EMEditionOptions.ModePortrait;
        /// <summary>
        /// UID Unique de l'édition
        /// </summary>
		public string EditionUID = System.Guid.NewGuid().ToString("B");
        /// <summary>
        /// Titre de l'édition
        /// </summary>
		public LocalizableString Title = new LocalizableString();
        /// <summary>
        /// Chemin de l'édition
        /// </summary>
		public LocalizableString Path = new LocalizableString();
        /// <summary>
        /// Notes sur l'édition
        /// </summary>
		public LocalizableString Notes = new LocalizableString();
        /// <summary>
        /// Auteur de l'édition
        /// </summary>
		public string Author = LoadPack.Translate("Inconnu");
        /// <summary>
        /// Description du triage
        /// </summary>
		public VReport.Configuration.DataSetSorter.Descriptor[] SortUID = new VReport.Configuration.DataSetSorter.Descriptor[] { new VReport.Configuration.DataSetSorter.Descriptor("", ReportSortOrder.Descending) };
        /// <summary>
        /// Date de création de l'édition
        /// </summary>
		public DateTime DateCreate = System.DateTime.Now;
        /// <summary>
        /// Date de sa dernière modification
        /// </summary>
		public DateTime DateLastModif = System.DateTime.Now;
        /// <summary>
        /// Définition des colonnes dans l'édition
        /// </summary>
		public List<EMEditionColumn> Columns = new List<EMEditionColumn>();
        /// <summary>
        /// Définition des niveaux dans l'édition
        /// </summary>
		public List<EMEditionLevel> Levels = new List<EMEditionLevel>();
        /// <summary>
        /// Définition des détails dans l'édition
        /// </summary>
		public List<EMEditionDetail> Details = new List<EMEditionDetail>();
        /// <summary>
        /// Condition de base sur les filtres pour l'édition
        /// </summary>
        [DefaultValue("")]
		public string EditionBasicFilters = "";

		public EMEdition() { }

		public override object Clone()
		{
			return TemplateObjet.AutoObject.StaticClone(this);
		}

        public void ScratchFromThis()
        {
            // Clearing No_Interne and generating a new UID makes the next GetSaveInstruction
            // insert a new row instead of overwriting the source report.
            this.No_Interne = "";
            this.EditionUID = System.Guid.NewGuid().ToString("B");
            this.DateCreate = System.DateTime.Now;
            // The Detail option is cleared on the copy, and all other options are kept.
            this.EMOptions &= ~EMEditionOptions.Detail;
        }
	}
	[Serializable]
	public class EMEditionElement<ElementType> : EMEditionElement where ElementType : VisualElementParameter, new()
	{
        /// <summary>
		/// Est ce que l'élément est calculable suivant les paramètres de l'édition...
		/// </summary>
		public virtual bool Compute
		{
			get
			{
				// An element is computed only when it has been resolved against the catalogue, is
				// visible, is allowed by rights and is not temporarily turned off.
				return TemplateElement != null && Visible && RightsAreOKAY && !TemporaryDeactivated;
			}
		}
        /// <summary>
		/// <b>Si vrai</b>, l'élément sera utilisée lors de l'analyse, ou bien il sera éludé
		/// </summary>
        [DefaultValue(true)]
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				_Visible = value;
                // The wrapped drawing element is kept in step once it exists, so later changes
                // reach it without calling Initialize again.
                if (_Element != null) _Element.Visible = _Visible;
			}
		}
        /// <summary>
		/// L'ordre d'utilisation de l'élément, dans le sens des X si colonne, dans le sens des Y pour les autres et sans influence pour les détails
		/// </summary>
		public int Order
		{
			get { return _Order; }
			set
			{
				_Order = value;
				if (_Element != null) _Element.Order = _Order;
			}
		}
        /// <summary>
        /// UID dans notre catalogue de l'élément
        /// </summary>
		public string UID_Element = "";
        /// <summary>
        /// UID dans notre catalogue du retourneur de libellé
        /// </summary>
        [DefaultValue("")]
		public string UID_LibRetriever = "";
        /// <summary>
		/// L'apparence dans le style normal de l'élément
		/// </summary>
		public ElementStyle NormalStyle = new ElementStyle();
        /// <summary>
		/// L'apparence dans le style conditionnel de l'élément si il peut être appliqué
		/// </summary>
		public ElementStyle StyleOnCondition = new ElementStyle();
        /// <summary>
		/// Légende à forcer dans l'élément pour l'analyse
		/// </summary>
        [DefaultValue(null)]
		public LocalizableString ForceTitle = null;
        /// <summary>
		/// La transformation du texte à appliquer lors du dessin, ou non
		/// </summary>
        [DefaultValue(TextTransformations.None)]
		public TextTransformations TTransform = TextTransformations.None;
        /// <summary>
        /// Format du libellé de l'élément lors de la récupération
        /// </summary>
        [DefaultValue(ReportLibFormat.Longest)]
        public ReportLibFormat LibFormat = ReportLibFormat.Longest;
        /// <summary>
		/// Condition d'application du style conditionnel à l'élément
		/// </summary>
		public ElementCondition StyleCondition = new ElementCondition();
        /// <summary>
		/// Hauteur forcée à la photo pour l'élément
		/// </summary>
        [DefaultValue(30f)]
		public float PhotoHeight = 30f;
        /// <summary>
		/// Tag pour l'élément
		/// </summary>
        [DefaultValue(null)]
		public object Tag = null;
        /// <summary>
		/// Element EMElement de l'élément en question
		/// </summary>
		[NonSerialized()]
		internal ElementType _Element = default(ElementType);
        /// <summary>
        /// Instance de l'élément dans la collection des EMElement
        /// </summary>
        [System.NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
		public EMElement TemplateElement = null;
        /// <summary>
        /// Ne pas utiliser cet élément temporairement
        /// </summary>
        [System.NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
        public bool TemporaryDeactivated = false;
        /// <summary>
        /// <b>Si vrai</b>, l'élément est actif suivant les droits
        /// </summary>
        [System.NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
        public bool RightsAreOKAY = true;
        /// <summary>
		/// <b>Si vrai</b>, l'élément est utilisée lors de l'analyse, ou bien il est éludé
		/// </summary>
        [NonSerialized]
        private bool _Visible = true;
        /// <summary>
		/// L'ordre d'utilisation de l'élément, dans le sens des X si colonne, dans le sens des Y pour les autres et sans influence pour les détails
		/// </summary>
        [NonSerialized]
        private int _Order = 0;

		public EMEditionElement()
		{
		}

		public EMEditionElement(string UID)
		{
			UID_Element = UID;
		}
        /// <summary>
        /// Retourne la définition de la légende de l'élément, vérifie sa validité et effectue les conversions
        /// </summary>
        public virtual LocalizableString GetTitle()
        {
            LocalizableString Head = null;
            // A ForceTitle whose text is empty counts as absent. The title falls back to the
            // template title, then to the template name (none when the element left the library),
            // then to an empty string, so the result is never null.
            if (ForceTitle != null && ForceTitle.ToString() != "") Head = ForceTitle;
            else if (this.TemplateElement != null) Head = this.TemplateElement.Title;
            if (Head == null && this.TemplateElement != null) Head = this.TemplateElement.Name;
            if (Head == null) Head = new LocalizableString(); 
            return Head;
        }

        public override string ToString()
        {
            return _Element.ToString();
        }
        /// <summary>
        /// Retourne l'élément issu de la collection d'élément utilisé par la bibliothèque de dessin
        /// </summary>
        public EMElement GetTemplateElement()
        {
            return this.TemplateElement;
        }
		internal virtual void _Initialize(EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
		{
			_Element.Title = GetTitle();
			// Rights are checked only for catalogued elements that have an internal number and
			// need a right. All other elements stay enabled.
			if (this.TemplateElement != null && Rights != null && this.TemplateElement.InternalNo != "" && this.TemplateElement.NeedRight)
                RightsAreOKAY = Rights[TemplateElement.UID];
            else RightsAreOKAY = true;
            _Element.EnumType = TemplateElement.EnumType;
            _Element.LibRequest = "";
            // Label and quantity queries are resolved only for text elements.
            if (this.TemplateElement.Type == ElementFieldType.Texte)
            {
                if (UID_LibRetriever != "")
                {
                    EMSQLQuery LibQuery = TemplateElement.GetQuery(UID_LibRetriever);
                    if (LibQuery != null)
                    {
                        _Element.LibRequest = LibQuery.SQLQuery;
                    }
                    else RensarenLogs.logs.AddWarning(LoadPack.StringFormat("Requête de libellé introuvable pour l'élément {0}, utilisation de la requête par défaut", _Element.ToString()));
                }
                // If no retriever is named or the named one is missing, the first label query of
                // the template is used. Its UID is written back so the report keeps that choice.
                if (_Element.LibRequest == "")
                {
                    if (TemplateElement.SQLGetRowLibs.Length > 0)
                    {
                        UID_LibRetriever = TemplateElement.SQLGetRowLibs[0].UID;
                        _Element.LibRequest = TemplateElement.SQLGetRowLibs[0].SQLQuery;
                    }
                    else RensarenLogs.logs.AddWarning(LoadPack.StringFormat("Aucune requête de libellé par défaut trouvée pour l'élément «{0}»", _Element.ToString()));
                }
                // The drawing library reads the labels of its Reference elements only
                if (_Element.LibRequest != "")
                    _Element.Type = ElementFieldType.Reference;
                _Element.QuaRequest = TemplateElement.QuaRequest;
                // "(none)" means the quantity request is turned off on purpose. Only an empty or
                // null value triggers the derivation below.
                if (_Element.QuaRequest == "(none)")
                {
                    _Element.QuaRequest = "";
                }
                else if (_Element.QuaRequest == "" || _Element.QuaRequest == null)
                {
                    // Only the first SQL field is examined. With field "t.no_client" and needed
                    // table "t", the value becomes "no_client" and then "client". A field without
                    // the "no_" prefix leaves the request empty.
                    foreach (EMSQLField SQLField in this.TemplateElement.SqlFields)
                    {
                        string FieldName = SQLField.SQLField.ToLower();
                        foreach (string NeededTable in SQLField.NeededTables)
                        {
                            FieldName = FieldName.Replace(NeededTable + ".", "");
                        }
                        if (FieldName.StartsWith("no_")) _Element.QuaRequest = FieldName.Replace("no_", "");
                        break;
                    }
                }
            }
			// Display settings are copied on every call, so edits made since the last Initialize
			// reach the drawing element.
			_Element.Visible = Visible;
			_Element.Order = Order;
			_Element.NormalStyle = NormalStyle;
			_Element.StyleOnCondition = StyleOnCondition;
			_Element.StyleCondition = StyleCondition;
			_Element.TextTransformation = TTransform;
			_Element.LibFormat = LibFormat;
			_Element.PhotoHeight = PhotoHeight;
			_Element.Tag = Tag;
		}
        /// <summary>
        /// Initializes the BASIC PROPERTIES of the report element
        /// </summary>
        public virtual void BaseInitialize(EMElementLibrary Collection, EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            _Element.Name = TemplateElement.Name;
            _Element.Legend = TemplateElement.Legend;
            _Element.Type = TemplateElement.Type;
            _Element.Visible = Visible;
            _Element.Order = Order;
            if (this.TemplateElement != null && Rights != null && this.TemplateElement.InternalNo != "" && this.TemplateElement.NeedRight)
                RightsAreOKAY = Rights[TemplateElement.UID];
            else RightsAreOKAY = true;
        }
        /// <summary>
        /// Initialise l'objet EMElement utilisé par la bibliothèque de dessin (définit les structures)
        /// </summary>
        public void Initialize(EMElementLibrary Collection, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            // The element is looked up by UID_Element. If it is not found, TemplateElement is
            // reset to null before throwing, so Compute then returns false.
            EMElement TemplateElement = Collection[UID_Element];
            if (TemplateElement == null)
            {
                this.TemplateElement = null;
                throw new Exception(LoadPack.StringFormat("L'élément {0} est introuvable dans la collection des briques d'édition!", UID_Element));
            }
            this.TemplateElement = TemplateElement;
            // The drawing element and its base properties are created only once. Later calls only
            // refresh them through _Initialize.
            if (_Element == null)
            {
                _Element = new ElementType();
                _Element.UID = UID_Element;
                BaseInitialize(Collection, TemplateElement, Rights);
            }
            _Initialize(TemplateElement, Rights);

        }
        /// <summary>
        /// Refreshes this element according to the current template and formula... Version 3.3 update
        /// </summary>
        public virtual void ApplyDefaults()
        {
        }
		/// <summary>
		/// Classe permettant de trier un tableau d'EMEditionElement par order croissant
		/// </summary>
		public static int SortByOrder(EMEditionElement<ElementType> x, EMEditionElement<ElementType> y)
		{
			// Ascending by Order. Equal orders compare as 0, so their relative order after sorting
			// is not fixed.
			if (x.Order < y.Order) return -1;
			else if (x.Order > y.Order) return 1;
			else return 0;
		}
        /// <summary>
        /// Returns the element inside
        /// </summary>
        public ElementParameter GetElement()
        {
            return _Element;
        }
	}
    [Serializable]
    public class EMEditionColumn : EMEditionElement<ColumnParameter>
    {
		/// <summary>
		/// Est ce que l'élément est calculable suivant les paramètres de l'édition...
		/// </summary>
		public override bool Compute
		{
			get
			{
				// Unlike other elements, visibility does not decide whether a column is computed.
				// A hidden column is still calculated.
				return TemplateElement != null && RightsAreOKAY && !TemporaryDeactivated; // Visible sert désormais pour l'affichage immédiat des colonnes !
			}
		}
        /// <summary>
        /// L'élément pour avoir les détails inscrits
        /// </summary>
        [DefaultValue(null)]
		public EMEditionDetail ColumnsDetail = null;
        /// <summary>
        /// <b>Si vrai</b>, les informations nulles dans les colonnes seront cachées
        /// </summary>
        [DefaultValue(true)]
		public bool ClearZeros = true;
        /// <summary>
        /// <b>Si vrai</b>, le résultat de la colonne apparaîtra dans les graphiques
        /// </summary>
        [DefaultValue(true)]
		public bool CompareWF = true;
        /// <summary>
        /// <b>Si vrai</b>, l'évolution de la colonne en quantité apparaîtra dans les graphiques
        /// </summary>
        [DefaultValue(false)]
		public bool EvolutionQteWF = false;
        /// <summary>
        /// <b>Si vrai</b>, l'évolution de la colonne en pourcentage apparaîtra dans les graphiques
        /// </summary>
        [DefaultValue(true)]
		public bool EvolutionPercWF = true;
        /// <summary>
        /// Type de pertinence de la donnée sur cette colonne (pertinente ? secondaire ? à cacher, etc.)
        /// </summary>
        [DefaultValue(DataRelevance.Primary)]
        public DataRelevance Relevance = DataRelevance.Primary;
        /// <summary>
        /// Méthode de présentation des données : normale, en quantité et en pourcentage, ou bien en alternance lignes en quantité, lignes en pourcentage
        /// </summary>
        [DefaultValue(ReportRelativeOp.Normal)]
		public ReportRelativeOp Presentation = ReportRelativeOp.Normal;
        /// <summary>
        /// Méthode d'agrégation des données - option rarement utilisée
        /// </summary>
        [DefaultValue(VReportAgregatMode.Sum)]
		public VReportAgregatMode Agregate = VReportAgregatMode.Sum;
        /// <summary>
        /// Conteneur temporaire utile pour le filtrage en mode comparaison
        /// </summary>
        [NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
        public ColumnParameter CompareModeFilter2Column = null;
        /// <summary>
        /// Conteneur temporaire utile pour la création de la colonne évolution en quantité en mode comparaison
        /// </summary>
        [NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
        public ColumnParameter CompareModeEvolutionQteColumn = null;
        /// <summary>
        /// Conteneur temporaire utile pour la création de la colonne évolution en pourcentage en mode comparaison
        /// </summary>
        [NonSerialized, System.Xml.Serialization.XmlIgnore, TemplateObjet.NonClone]
        public ColumnParameter CompareModeEvolutionPercColumn = null;
        public EMEditionColumn() { LibFormat = ReportLibFormat.Longest; }
        public EMEditionColumn(string UID) : base(UID) { LibFormat = ReportLibFormat.Longest; }
        public override void ApplyDefaults()
        {
            base.ApplyDefaults();
            // This needs _Element, so Initialize must have run first.
            Agregate = ColumnComposanteParameter.GetDefaultValue(_Element.Type);
        }
        internal override void _Initialize(EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            base._Initialize(TemplateElement, Rights);
            _Element.ClearZeros = ClearZeros;
            _Element.Presentation = Presentation;
            _Element.ShowOnGraphics = CompareWF;
            if (ColumnsDetail != null)
            {
                // The detail was already fully initialised in BaseInitialize. Here only its
                // display settings are refreshed, using its own template.
                ColumnsDetail._Initialize(ColumnsDetail.TemplateElement, Rights);
            }
            if (TemplateElement is EMSQLElement)
            {
                // For SQL elements, BaseInitialize created exactly one component, so index 0 is
                // always present.
                _Element.Composantes[0].AgregatMode = Agregate;
                _Element.Composantes[0].RestrictAgregat();
            }
        }
        /// <summary>
        /// Initializes the BASIC PROPERTIES of the report element
        /// </summary>
        public override void BaseInitialize(EMElementLibrary Collection, EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            base.BaseInitialize(Collection, TemplateElement, Rights);
            
            if (ColumnsDetail != null)
            {
                // The column detail always uses the normal label format, whatever was saved.
                ColumnsDetail.LibFormat = ReportLibFormat.Longest;
                ColumnsDetail.Initialize(Collection, Rights);
                _Element.DetailsElement = ColumnsDetail._Element;
                // The reference is dropped when the detail produced no drawing element.
                if (_Element.DetailsElement == null) ColumnsDetail = null;
            }
            
            if (TemplateElement is EMSQLElement)
            {
                // An SQL element has no formula and a single component of its own type.
                _Element.Formula = "";
                _Element.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(TemplateElement.Type) };
            }
            else if (TemplateElement is EMOperationElement)
            {
                EMOperationElement OpElement = (EMOperationElement)TemplateElement;
                _Element.Formula = OpElement.ExecutableFormula;
                _Element.FormulaHandleNull = OpElement.FormulaHandleNull;
                if (OpElement.PrimaryData != null)
                {
                    // An operation gets one component per primary data entry, in the same order,
                    // each with the aggregation mode declared on its operand. When PrimaryData is
                    // null, the components are left unchanged.
                    _Element.Composantes = new ColumnComposanteParameter[OpElement.PrimaryData.Length];
                    int Indice = 0;
                    foreach (EMOperationComposante OpComposant in OpElement.PrimaryData)
                    {
                        ColumnComposanteParameter Composante = new ColumnComposanteParameter(OpComposant.SqlElement.Type);
                        Composante.AgregatMode = OpComposant.AgregatMode;
                        _Element.Composantes[Indice++] = Composante;
                    }
                }
            }
        }
        /// <summary>
        /// Indique si cette colonne doit être recherchée pour l'opérande spécifié
        /// </summary>
        public bool IsColumnSearchedForOperandResolution(string OperandUID)
        {
            return _Element.IsColumnSearchedForOperandResolution(OperandUID);
        }
        /// <summary>
        /// Retourne l'UID de l'opérande en fonction du résultat concernant cette colonne... Les composantes doivent être en place... Reverse de IsColumnSearchedForOperandResolution
        /// </summary>
        public string GetUIDForOperand()
        {
            return _Element.GetUIDForOperand();
        }
    }
    /// <summary>
    /// Classe servant à décrire un détail dans l'édition
    /// </summary>
    [Serializable]
    public class EMEditionDetail : EMEditionElement<DetailParameter>
    {
        /// <summary>
        /// Condition d'application du détail dans l'édition
        /// </summary>
        public ElementCondition ShowCondition = new ElementCondition();
        /// <summary>
        /// Limite du nombre de détails
        /// </summary>
        [DefaultValue(0)]
        public int LimitResults = 0;
        public EMEditionDetail() { }
        public EMEditionDetail(string UID) : base(UID) { }
        internal override void _Initialize(EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            base._Initialize(TemplateElement, Rights);
            _Element.ShowCondition = ShowCondition;
            _Element.LimitResults = LimitResults;
        }
    }
    /// <summary>
    /// Classe servant à décrire un niveau dans l'édition
    /// </summary>
    [Serializable]
    public class EMEditionLevel : EMEditionElement<LevelParameter>
    {
        /// <summary>
        /// <b>Si vrai</b>, génère la coupure de page avant l'affichage de la ligne de niveau et du premier détail le cas échéant
        /// </summary>
        [DefaultValue(false)]
        public bool BreakPage = false;
        /// <summary>
        /// Condition d'application du niveau dans l'édition
        /// </summary>
        public ElementCondition ShowCondition = new ElementCondition();
        /// <summary>
        /// Limite du nombre de détails
        /// </summary>
        [DefaultValue(0)]
        public int LimitResults = 0;

        public EMEditionLevel() { }
        public EMEditionLevel(string UID) : base(UID) { }
        internal override void _Initialize(EMElement TemplateElement, ManagedReports.Elements.EMElementsRightsCatalog.EMElementsRights Rights)
        {
            base._Initialize(TemplateElement, Rights);
            _Element.BreakPage = BreakPage;
            _Element.ShowCondition = ShowCondition;
            _Element.LimitResults = LimitResults;
        }
    }
	#endregion
}

namespace ManagedReports
{
    public class PluginInfos : Plugin
    {
        protected override string GetName()
        {
            return "ManagedReports";
        }
        /// <summary>
        /// Spécifie la liste des paramètres à utiliser, au choix du développeur de greffon
        /// </summary>
        /// <param name="Params">Paramètres passés</param>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("Theme", "VReport", LoadPack.Translate("Analyses"), ""));
            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("VReport", "VReportO", LoadPack.Translate("Options de dessin"), ""));
			Params.AddParam(new TemplateObjet.ParamsControl.Param("VReportO", "VReport_Legends", LoadPack.Translate("Légendes des données"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.UserOption, LoadPack.Translate("Par défaut, édite les légendes des colonnes sur les éditions")));
			Params.AddParam(new TemplateObjet.ParamsControl.Param("VReportO", "VReport_Filters", LoadPack.Translate("Filtres des données"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.UserOption, LoadPack.Translate("Par défaut, édite le résumé des filtres des données sur les éditions")));
			Params.AddParam(new TemplateObjet.ParamsControl.Param("VReportO", "VReport_NoEmptyLines", LoadPack.Translate("Oter les lignes vides des analyses"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.UserOption, LoadPack.Translate("Par défaut, n'édite pas les lignes entièrement vierges lors des analyses")));
        }
        /// <summary>
        /// Lors du chargement des entrées de menu standard, celles-ci sont recalculées pour chaque générique
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            PluginEntry[] ChoixCreateGenEdition = new PluginEntry[]
            {
            };
            return ChoixCreateGenEdition;
        }
    }
}

namespace ManagedReports.QueryComputer
{
	/// <summary>
	/// Classe étendue pour les requêtes créées pour ManagedReports. Elle gère de nouveaux modes comme le niveau de pertinence des résultats et en cache les ressources afin d'accélérer les accès.
	/// </summary>
	public class MRSQLSelectQuery : SQLSelectQuery
	{
        /// <summary>
        /// Miss des champs root avec test des nulls
        /// </summary>
        public int RootMiss
        {
            get
            {
                // A negative value means not computed yet. The result is cached after the first
                // read and is never recomputed.
                if (_RootMiss < 0)
                {
                    _RootMiss = 0;
                    int Shifter = 0;
                    foreach (string FieldSQL in this.GetSelectFieldsCopy())
                    {
                        if (FieldSQL == "'¤'") _RootMiss += (1 << Shifter);
                        Shifter++;
                    }
                }
                return _RootMiss;
            }
        }
        /// <summary>
		/// Pertinence des données obtenues avec cette requête
		/// </summary>
        public DataRelevance Relevance = DataRelevance.Primary;
        /// <summary>
		/// La pertinence des réponses obtenues avec cette requête
		/// </summary>
		public int Miss = 0;
        /// <summary>
        /// Variable interne pour RootMiss
        /// </summary>
        private int _RootMiss = -1;
        /// <summary>
        /// Constructeur avec la politique magique des titres
        /// </summary>
        public MRSQLSelectQuery() : base(SQLSelectQuery.SpecialFields.MagicTitlesPolicy) { }

        /// <summary>
		/// Permet de trier les requêtes par ordre croissant de pertinence
		/// </summary>
		public static int MissSorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
		{
			// Ascending: a query with a smaller Miss sorts first.
			if (Query1.Miss > Query2.Miss) return 1;
			else if (Query1.Miss < Query2.Miss) return -1;
			else return 0;
		}
        /// <summary>
        /// Permet de trier les requêtes par ordre croissant de précision des résultats avec test sur les nulls des colonnes...
        /// </summary>
        public static int RootMissSorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
        {
            // Ties on RootMiss are broken by Miss.
            if (Query1.RootMiss > Query2.RootMiss) return 1;
            else if (Query1.RootMiss < Query2.RootMiss) return -1;
            else return MissSorter(Query1, Query2);
        }
		/// <summary>
		/// Permet de trier les requêtes en fonction des types de rapport et de leurs précisions
		/// </summary>
		public static int PrimarySorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
		{
			// Queries of equal relevance are ordered by RootMiss, then by Miss. A Primary query
			// sorts before a query of any other relevance.
			if (Query1.Relevance == Query2.Relevance)
				{
                    return RootMissSorter(Query1, Query2);
				}
			else if (Query1.Relevance == VReport.Constantes.DataRelevance.Primary) return -1;
			else return 1;
		}
	}
    /// <summary>
    /// Classe gérant les correspondances multibase pour ManagedReport !
    /// </summary>
    public class CompatibilityGroups
    {
        /// <summary>
        /// Retourne le champ qui s'adaptera le mieux suivant la table donnée et les préférences associées dans la structure de la base de données.
        /// Retourne null si aucun champ ne convient.
        /// </summary>
        /// <param name="BaseSchema">Structure de la base.</param>
        /// <param name="field">Champ par défaut.</param>
        /// <param name="table">Table où doit se trouver le champ par défaut.</param>
        public string TranslateIntoCompatible(InfoTables BaseSchema, string field, string table, bool UsingSchema)
        {
            SqlField SrcField = new SqlField(field);

            // Explicit compatibility groups take priority over the schema. The first field of a
            // matching group that lies in the requested table is returned.
            if (_DataFinder.ContainsKey(SrcField))
            {
                foreach (List<SqlField> FindResult in _DataFinder[SrcField])
                {
                    foreach (SqlField TargetField in FindResult)
                        if (TargetField.table == table)	// Il ne passe jamais dans le cas table/champ
                        {
                            return TargetField.ToString();
                        }
                }
            }

            if (UsingSchema)
            {
                bool ignorerPertinence = false;
                // A source table whose name starts with "___" is never resolved through the
                // schema.
                if (SrcField.table.StartsWith("___")) return null;

                // Null is returned if the source table, the target table or the source field is
                // unknown in the schema.
                InfoTable itSrc = BaseSchema.ReturnObject(SrcField.table);
                if (itSrc == null) return null;
                InfoTable itTarget = BaseSchema.ReturnObject(table);
                if (itTarget == null) return null;

                DescriptionChamp SrcDescField = itSrc.Champs.ReturnObject(SrcField.field);
                if (SrcDescField == null) return null;

                // Compatibilité en fonction du type du champ datetime
                switch (SrcDescField.TypeChamp.ToLower())
                {
                    case "date":
                    case "datetime":
                    case "timestamp":
                    case "timestamp without zone":
                    case "timestamp with zone":
                        ignorerPertinence = true;
                        break;
                }

                // Compatibilité en fonction des noms du champ
                if (ignorerPertinence || SrcField.field.StartsWith("no_"))
                {
                    // Single-column indexes are tried before the plain field list, so an indexed
                    // match wins over an unindexed one.
                    foreach (DescriptionCle Key in itTarget.Index)
                        if (Key.Index.Length == 1)
                        {
                            DescriptionChamp TargetDescField = itTarget.Champs[Key.Index[0]];
                            if (ignorerPertinence)
                            {
                                if (TargetDescField.TypeChamp == SrcDescField.TypeChamp) return table + "." + TargetDescField.Nom;
                            }
                            else
                            {
                                if (TargetDescField.Nom == SrcDescField.Nom) return table + "." + TargetDescField.Nom;
                            }
                        }
                    foreach (DescriptionChamp TargetDescField in itTarget.Champs)
                    {
                        if (ignorerPertinence)
                        {
                            if (TargetDescField.TypeChamp == SrcDescField.TypeChamp) return table + "." + TargetDescField.Nom;
                        }
                        else
                        {
                            if (TargetDescField.Nom == SrcDescField.Nom) return table + "." + TargetDescField.Nom;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Résout les champs non connus dans une requête pour se qui es de la présence dans la base de données
        /// </summary>
        public string ResolveCompatibility(InfoTables BaseSchema, string sqlExpression, string table, out bool all_resolved, 
            out ResolvedField[] resolved_fields, bool UsingSchema)
        {
            List<ResolvedField> ListResolvedFields = new List<ResolvedField>();
            // The pattern has a capturing group, so Split also returns the matched table.field
            // pieces, and the loop sees them as separate entries.
            Regex FieldFinder = new Regex(@"([a-z0-9_]+\.[a-z0-9_]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            all_resolved = true;
            StringBuilder hold = new StringBuilder();
            string[] split = FieldFinder.Split(sqlExpression);
            foreach (string Contents in split)
            {
                // A space is written before every piece, including the first. With input "a.b+1",
                // the output is " x.y +1", so spacing differs from the input.
                hold.Append(" ");
                if (FieldFinder.IsMatch(Contents))
                {
                    string translated = TranslateIntoCompatible(BaseSchema, Contents, table, UsingSchema);
                    if (translated != null)
                    {
                        hold.Append(translated);
                        ListResolvedFields.Add(new ResolvedField(new SqlField(Contents), new SqlField(translated)));
                    }
                    else
                    {
                        hold.Append(Contents);
                        // Unresolved fields are kept as they were written, and the caller is told
                        // through all_resolved.
                        all_resolved = false;
                    }
                }
                else hold.Append(Contents);
            }
            // Only fields that were actually translated are listed here, in order of appearance.
            resolved_fields = ListResolvedFields.ToArray();
            return hold.ToString();
        }
        /// <summary>
		/// Structure contenant les champs traduits automatiquement en les champs qu'on a demandé initialement
		/// </summary>
        public class ResolvedField
        {
            public readonly SqlField OriginalField;
            public readonly SqlField TranslatedField;
            internal ResolvedField(SqlField originalField, SqlField translatedField)
            {
                OriginalField = originalField;
                TranslatedField = translatedField;
            }
        }
        /// <summary>
		/// Structure permettant de décrire un champ complet sous forme TABLE.CHAMP ou XXX.CHAMP
		/// </summary>
        public struct SqlField
        {
            public string field;
            public string table;
            public override string ToString()
            {
                return table + "." + field;
            }
            public SqlField(string rootField)
            {
                // Table and field are lower-cased and trimmed, so lookups ignore case. Any part
                // after the second dot is dropped. Text without a dot throws ArgumentException.
                string[] Elements = rootField.Split('.');
                if (Elements.Length > 1)
                {
                    table = Elements[0].ToLower().Trim();
                    field = Elements[1].ToLower().Trim();
                }
                else throw new ArgumentException(rootField);
            }
        };
        /// <summary>
        /// Dictionnaire contenant tous les champs appartenant aux mêmes groupements et classés par table
        /// </summary>
        private Dictionary<SqlField, List<List<SqlField>>> _DataFinder = null;

        /// <summary>
        /// Initialise la structure des compatibilités
        /// </summary>
        /// <param name="list_compatibilities">Liste des compatibilités</param>
        public CompatibilityGroups(params string[][] list_compatibilities)
        {
            // Each group maps every one of its fields to the same list instance. Looking up any
            // member therefore returns the whole group.
            _DataFinder = new Dictionary<SqlField, List<List<SqlField>>>();

            if (list_compatibilities != null)
            {
                foreach (string[] fields in list_compatibilities)
                {
                    // Null groups are skipped. A field that appears in several groups gets one
                    // entry per group.
                    if (fields != null)
                    {
                        List<SqlField> fieldslist = new List<SqlField>();
                        foreach (string field in fields)
                        {
                            // The group list is filled while it is being registered. It is
                            // complete only after this loop ends, and all its members share it.
                            SqlField sqlfield = new SqlField(field);
                            fieldslist.Add(sqlfield);
                            if (!_DataFinder.ContainsKey(sqlfield)) _DataFinder.Add(sqlfield, new List<List<SqlField>>());
                            // List Contains compares references, so a field repeated inside one
                            // group points to that group only once.
                            if (!_DataFinder[sqlfield].Contains(fieldslist)) _DataFinder[sqlfield].Add(fieldslist);
                        }
                    }
                }
            }

        }
    }

}
