/*
 * Holds a report connector's field definitions and their SQL parts, and turns raw result rows into
 * display text, leaving the actual row and total queries to subclasses through OnFetchDatas and
 * OnFetchTotal. The constructor builds a FieldDataDefinition for each described field, splits it
 * into one or more FieldDataComposante entries keyed by unique UIDs, then runs OnInit and Sort,
 * both of which clear the caches. FetchDatas computes the total row once per cache generation,
 * fetches a page, and declares every value it sees to the label wrappers so labels can be looked
 * up later. Detail keys, auto-filter values and the ordered-key cache are shared state guarded by
 * locks, and InvalidateCache resets them whenever sorting or filters change.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using ManagedReports.Elements;
using RepGestionBase;
using RepMetier;
using TemplateObjet.API;

using web_ui.Common;
using DynamicCodes;
using VReport.ReportDatas;
using web_ui.Base;

namespace web_ui.Connectors
{
    public abstract class GenericConnector
	{

        /// <summary>
        /// Field definitions keyed by their final UID. AddNewField writes that UID back into the
        /// field description, so GetFieldDataDefinitionFor can find a definition from the same
        /// field object later.
        /// </summary>
        private ConcurrentDictionary<string, FieldDataDefinition> __DataDefinitions = new ConcurrentDictionary<string, FieldDataDefinition>();

        /// <summary>
        /// Every SQL part of every field, keyed by a UID that is unique across the connector. Each
        /// part's DataIndex is the dictionary count at the moment it was created, so indexes follow
        /// insertion order.
        /// </summary>
        protected ConcurrentDictionary<string, FieldDataComposante> DataComposantes = new ConcurrentDictionary<string, FieldDataComposante>();

        public readonly ConnectorDesc GlobalDefinition;

        public abstract int TotalRows
        {
            get;        
        }

        /// <summary>
        /// True once at least one field has produced a SQL part, either from an SQL element or from
        /// an operation element's primary data.
        /// </summary>
        public bool Inited
        {
            get
            {
                return this.DataComposantes.Count > 0;
            }
        }

        /// <summary>
        /// Set by Totalize whenever any field uses DispatchFromTotal; FetchDatas then loads the
        /// total row. _HaveTotalized makes that load happen only once until InvalidateCache clears
        /// it.
        /// </summary>
        private bool _Totalize = false;
        private bool _HaveTotalized = false;
        protected SComputedField[] SortingFields = null;

        protected ComputedField DetailField = null;
        /// <summary>
        /// Detail keys mapped to a flag, created only when a valid DetailBy field exists and locked
        /// on itself for every access. A null dictionary turns off all detail-key bookkeeping.
        /// </summary>
        private Dictionary<object, bool> _DetailsPK = null;
        /// <summary>
        /// Cached result of FetchOrderedDetailsKey; InvalidateDetails clears it.
        /// </summary>
        private List<object> _CacheDetailsPKOrdered = null;
        public LibWrapper DetailsLibWrapper = null;

        public EMSQLElement Detail
        {
            get
            {
                if (this.DetailField != null)
                    return this.DetailField.Element;
                return null;
            }
        }

        #region Gestion de la pagination

        /// <summary>
        /// Returns the declared detail keys in order: natural sort when there is no label wrapper,
        /// otherwise the wrapper's sorted label order, keeping only keys that were declared. Keys
        /// flagged false are then trimmed from both ends but kept in the middle. For example,
        /// A(false) B(true) C(false) D(true) E(false) gives B C D. The list is cached and the same
        /// instance is returned until the details are invalidated.
        /// </summary>
        public virtual List<object> FetchOrderedDetailsKey(ContexteMetier context)
        {
            List<object> toRet = _CacheDetailsPKOrdered;
            if (toRet == null)
            {
                toRet = new List<object>();

                if (this._DetailsPK != null)
                {
                    lock (this._DetailsPK)
                    {
                        if (this.DetailsLibWrapper == null)
                        {
                            toRet.AddRange(this._DetailsPK.Keys);
                            toRet.Sort();
                        }
                        else
                        {
                            foreach (LibWrapper.ElementLibWithKey k in this.DetailsLibWrapper.FetchSortedLibs(context))
                            {
                                if (this._DetailsPK.ContainsKey(k.Key))
                                    toRet.Add(k.Key);
                            }
                        }

                        //这里是放在锁里的
                        while (toRet.Count > 0)
                        {
                            if (_DetailsPK[toRet[0]] == true)
                                break;
                            toRet.RemoveAt(0);
                        }
                        // Same trimming from the end of the list.
                        while (toRet.Count > 0)
                        {
                            int last = toRet.Count - 1;
                            if (_DetailsPK[toRet[last]] == true)
                                break;
                            toRet.RemoveAt(last);
                        }     
                    }
                }
                _CacheDetailsPKOrdered = toRet;
            }
            return toRet;
        }

        #endregion


        public void Totalize()
        {
            this._Totalize = true;
        }

		/// <summary>
		/// Takes the business environment, the session's element library and the rights from the
		/// HTTP context, then hands off to the main constructor.
		/// </summary>
		public GenericConnector(HTTPContext httpContext, ConnectorDesc listDescription)
            : this(httpContext.MetierEnv, httpContext.Session.ElementsLibrary, httpContext.ElementRights, listDescription)
		{
            
		}

        /// <summary>
        /// Builds a comma-separated list of SQL-escaped, single-quoted detail keys and skips null
        /// keys. The first ", " is removed at the end, so keys 1 and 2 give '1', '2', and no keys
        /// gives an empty string.
        /// </summary>
        protected string GetDetailsKeys()
        {
            StringBuilder toRet = new StringBuilder();
            lock (this._DetailsPK)
            {
                foreach (KeyValuePair<object, bool> k in this._DetailsPK)
                {
                    if (k.Key != null)
                    {
                        toRet.Append(", '");
                        toRet.Append(TemplateObjet.API.FormatString.SqlEscape(k.Key.ToString()));
                        toRet.Append("'");
                    }
                }
                if (toRet.Length > 0)
                    toRet.Remove(0, 2);
            }
            return toRet.ToString();        
        }


        /// <summary>
        /// Records a detail key once, keeping the flag from its first declaration; later duplicates
        /// are ignored. New keys are also declared to the detail label wrapper. Nothing happens
        /// when detail tracking is off.
        /// </summary>
        protected void DeclareDetailsKey(object key, bool use = true)
        {
            if (this._DetailsPK != null)
            {
                lock (this._DetailsPK)
                {
                    if (!this._DetailsPK.ContainsKey(key))
                    {
                        this._DetailsPK.Add(key, use);
                        if (this.DetailsLibWrapper != null)
                            this.DetailsLibWrapper.Declare(key);
                    }
                }
            }
        
        }


        #region Gestion du tri

        /// <summary>
        /// Turns the sort descriptions into SComputedField entries and skips null entries and any
        /// whose element can't be resolved. It passes the rest to OnSort and then clears the
        /// caches, because the previous ordering and totals no longer apply. A null array sorts by
        /// nothing.
        /// </summary>
        public void Sort(EMElementLibrary library, params ConnectorDesc.SortingField[] sortingFields)
        {
            List<SComputedField> elts = new List<SComputedField>();
            if (sortingFields != null)
            {
                foreach ( ConnectorDesc.SortingField sf in sortingFields)
                {
                    if (sf != null)
                    {
                        SComputedField elt = new SComputedField(library, sf.UID, sf.LibUID, sf.CustomElement, sf.Ascending);
                        if (elt.IsValid)
                            elts.Add(elt);
                    }
                }
            }
            this.OnSort(library, elts.ToArray());
            this.InvalidateCache();
        }

        /// <summary>
        /// Subclasses override this to apply the sort to their query; the base only stores the
        /// fields.
        /// </summary>
        protected virtual void OnSort(EMElementLibrary library, SComputedField[] sortElements)
        {
            this.SortingFields = sortElements;
        }


        #endregion

        #region Gestion des colonnes

        /// <summary>
        /// Order matters here. The detail field comes first, then the total flag, then each field
        /// is added, then OnInit and Sort run. OnInit, OnSort and OnCreateComposante are virtual
        /// and run before a derived class's constructor body does. A DetailBy element that can't be
        /// resolved leaves detail tracking off.
        /// </summary>
        public GenericConnector(ContexteMetier context, EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights libraryRights, ConnectorDesc listDescription)
        {
            this.GlobalDefinition = listDescription;
            if (listDescription.DetailBy != null)
            {
                this.DetailField = new ComputedField(library, listDescription.DetailBy.UID, listDescription.DetailBy.LibUID, listDescription.DetailBy.CustomElement);
                if (!this.DetailField.IsValid)
                    this.DetailField = null;
                if (this.DetailField != null)
                {
                    this._DetailsPK = new Dictionary<object, bool>();
                    if (this.DetailField.LibQuerySelected != null)
                        this.DetailsLibWrapper = new LibWrapper(this.DetailField.LibQuerySelected);
                }
            }

            // A single DispatchFromTotal field is enough to require the total row for the whole
            // connector.
            foreach (ConnectorDesc.Field f in GlobalDefinition.Fields)
            {
                if (f.ValueRecompute == ValueTransformation.DispatchFromTotal)
                    this.Totalize();
            }
            foreach (ConnectorDesc.Field field in listDescription.Fields)
            {
                this.AddNewField(library, libraryRights, field);
            }
            this.OnInit(context, library, libraryRights);
            this.Sort(library, GlobalDefinition.SortBy);
        }

        /// <summary>
        /// Prepares one described field: it initialises it against the library, records the user's
        /// rights on its element, fills in a default data operation from the element type, and may
        /// pick a label query. It then registers the field's SQL parts and finally the definition
        /// itself under a unique UID. Elements that are neither SQL nor operation elements get no
        /// parts, and a UID collision in the dictionaries throws NotSupportedException.
        /// </summary>
        protected void AddNewField(EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights rights, ConnectorDesc.Field field)
        {
            field.Init(library);
            FieldDataDefinition newData = new FieldDataDefinition(this, field);
            newData.Rights = rights[library, field.Element];
            if (field.Element != null)
            {              
                //Wildcard de l'affichage des données
                if (field.DataOperation == DataOperation.None)
                    field.DataOperation = ConnectorDesc.Field.GetDefaultOperationFor(field.Element.Type);

                #region Recherchedes libellés
   
                // Only text fields with no label query chosen and at least one label query
                // available get one picked automatically. The first query whose flattened, trimmed
                // text does not start with "{" is used.
                if (field.Element.Type == VReport.Constantes.ElementFieldType.Texte && string.IsNullOrEmpty(field.LibUID) && field.Element.SQLGetRowLibs.Length > 0)
                {
                    //Recherche du premier libellé non dynamique
                    foreach (ManagedReports.Elements.EMSQLQuery mLib in newData.Element.SQLGetRowLibs)
                    {
                        string q = mLib.SQLQuery.Replace("\n", " ").Trim();
                        if (!q.StartsWith("{"))
                        {
                            //Le premier requete ne démarrant pas par {, il s'agit du bon
                            field.LibUID = mLib.UID;
                            break;
                        }
                    }
                }
                

                if (field.LibUID != null && field.LibUID.Length > 0)
                {
                    //Ajoute un wrapper pour les libellés de la colonne
                    newData.LibWrapper = new LibWrapper(field.Element, field.LibUID);
                }
                #endregion
            }

            // An SQL element has exactly one part, and it uses the field's own data operation.
            EMSQLElement sqlElement = newData.Element as EMSQLElement;
            if (sqlElement != null)
            {
                FieldDataComposante composante = this.OnCreateComposante(new FieldDataComposante(this.FindUniqueComposanteUID(newData.OriginalDefinition.UID), newData, this.DataComposantes.Count, sqlElement, newData.OriginalDefinition.DataOperation));
                if (!this.DataComposantes.TryAdd(composante.UID, composante))
                    throw new NotSupportedException("Identifiant déjà distribué !");
                newData.Composantes = new FieldDataComposante[] { composante };
            }
            else
            {
                // An operation element gets one part per primary-data entry. Each part's operation
                // comes from that entry's aggregation mode, and its UID comes from that entry's
                // SQL element UID.
                EMOperationElement operationElement = newData.Element as EMOperationElement;
                if (operationElement != null)
                {
                    newData.Composantes = new FieldDataComposante[operationElement.PrimaryData.Length];
                    for (int i = 0; i < operationElement.PrimaryData.Length; ++i)
                    {
                        ManagedReports.Elements.EMOperationComposante operation = operationElement.PrimaryData[i];
                        FieldDataComposante composante = this.OnCreateComposante(new FieldDataComposante(this.FindUniqueComposanteUID(operation.SqlElement.UID), newData, this.DataComposantes.Count, operation.SqlElement, SqlConnector.AggregatModeToDataOperation(operation.AgregatMode)));
                        if (!this.DataComposantes.TryAdd(composante.UID, composante))
                            throw new NotSupportedException("Identifiant déjà distribué !");
                        newData.Composantes[i] = composante;
                    }
                }
            }

            // The final UID replaces the one in the description itself, so two fields with the
            // same UID end up with different ones.
            string uid = this.FindUniqueElementUID(newData.OriginalDefinition.UID);
            newData.OriginalDefinition.UID = uid;
            if (!this.__DataDefinitions.TryAdd(uid, newData))
                throw new NotSupportedException("Identifiant déjà distribué !");

        }


        /// <summary>
        /// Returns the UID unchanged if it is free. Otherwise it drops the part after the last '/',
        /// if there is one, and adds "/n", counting up from 2. For example, "sales" taken gives
        /// "sales/2", then "sales/3"; "a/b" taken gives "a/2".
        /// </summary>
        private string FindUniqueComposanteUID(string originalUID)
        {
            if ( !this.DataComposantes.ContainsKey(originalUID) )
                return originalUID;

            string toRetBase = "";
            int i = 1;
            int slashIndex = originalUID.LastIndexOf('/');
            if ( slashIndex >= 0 )
                toRetBase = originalUID.Substring(0, slashIndex);
            else
                toRetBase = originalUID;
            ++i;
            while (this.DataComposantes.ContainsKey(toRetBase + "/" + i.ToString()))
                ++i;
            return toRetBase + "/" + i.ToString();
        }
        /// <summary>
        /// Same suffix scheme as FindUniqueComposanteUID, but checked against the field definitions
        /// instead of the SQL parts.
        /// </summary>
        private string FindUniqueElementUID(string originalUID)
        {
            if (!this.__DataDefinitions.ContainsKey(originalUID))
                return originalUID;

            string toRetBase = "";
            int i = 1;
            int slashIndex = originalUID.LastIndexOf('/');
            if (slashIndex >= 0)
                toRetBase = originalUID.Substring(0, slashIndex);
            else
                toRetBase = originalUID;
            ++i;
            while (this.__DataDefinitions.ContainsKey(toRetBase + "/" + i.ToString()))
                ++i;
            return toRetBase + "/" + i.ToString();
        }

        #endregion

        #region Gestion des filtres dynamiques

        private readonly object _AutoFilterDataSyncObj = new object();
        /// <summary>
        /// Filter values by slot number, created on first use and padded with nulls. Every read and
        /// write goes through _AutoFilterDataSyncObj.
        /// </summary>
        private List<object> _AutoFilterData = null;
      
        /// <summary>
        /// Slot numbers above 100 throw. Lower numbers grow the list with null slots up to the
        /// requested index, so setting slot 3 on an empty list gives [null, null, null, value].
        /// </summary>
        private void __SetAutoFilterData(int no, object value)
        { 
            if ( no > 100 )
                throw new NotSupportedException("Le système ne gère pas plus de 100 filtres automatisés pour une même requête !");
            lock (this._AutoFilterDataSyncObj)
            {
                if (this._AutoFilterData == null)
                    this._AutoFilterData = new List<object>();
                while (this._AutoFilterData.Count < (no + 1))
                    this._AutoFilterData.Add(null);
                this._AutoFilterData[no] = value;
            }
        }

        /// <summary>
        /// Stores the value and takes a copy of all slots while holding the lock, then calls
        /// OnChangeWhereData outside it. The nested lock in __SetAutoFilterData is allowed because
        /// Monitor locks are re-entrant.
        /// </summary>
        public void SetAutoFilterData(int no, object value)
        {
            object[] filters = null;
            lock (this._AutoFilterDataSyncObj)
            { 
                __SetAutoFilterData(no, value);
                filters = this._AutoFilterData.ToArray();
            }
            this.OnChangeWhereData(filters);
        }

        /// <summary>
        /// Sets several slots under one lock, so the change handler runs once and sees all of them.
        /// </summary>
        public void SetAutoFilterData(params KeyValuePair<int, object>[] values)
        {
            object[] filters = null;
            lock (this._AutoFilterDataSyncObj)
            { 
                foreach ( KeyValuePair<int, object> k in values )
                    __SetAutoFilterData(k.Key, k.Value);
                filters = this._AutoFilterData.ToArray();
            }
            this.OnChangeWhereData(filters);
        }

        /// <summary>
        /// Returns null when no filter has been set yet or when the slot is past the end of the
        /// list.
        /// </summary>
        public object GetAutoFilterData(int no)
        {
            List<object> filtersSource = this._AutoFilterData;
            if (filtersSource != null)
            {
                lock (this._AutoFilterDataSyncObj)
                {
                    if (filtersSource.Count > no)
                        return filtersSource[no];
                }
            }
            return null;
        }
        public object[] GetAutoFilterData()
        {           
            lock (this._AutoFilterDataSyncObj)
            { 
                return this._AutoFilterData.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Aggregate row loaded by OnFetchTotal; DispatchFromTotal fields divide each row's value
        /// by the matching value in this row.
        /// </summary>
        private MetierData _TotalRow = null;

        public MetierData TotalRow
        {
            get
            {
                return _TotalRow;
            }
        }

        #region Events


        /// <summary>
        /// Base reaction to a filter change: clearing the caches forces the totals and detail keys
        /// to be rebuilt on the next fetch.
        /// </summary>
        protected virtual void OnChangeWhereData(object[] filterData)
        {
            this.InvalidateCache();
        }

        protected virtual void OnInit(ContexteMetier context, EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights libraryRights)
        {
            this.InvalidateCache();
        }
        #endregion

        #region Classes

        /// <summary>
        /// Runtime view of one column: its element, its SQL parts, an optional compiled formula for
        /// operation elements, an optional label wrapper and the user's right to read it.
        /// </summary>
        public class FieldDataDefinition : IDynamicCaller
        {
            public readonly GenericConnector ParentConnector;
            public readonly ConnectorDesc.Field OriginalDefinition;
            public readonly DynamicCodes.DynamicMathFormula DynamicFormula = null;
            public readonly EMElement Element;
            public LibWrapper LibWrapper = null;
            public FieldDataComposante[] Composantes = null;
            public bool Rights = false;
           

            public FieldDataDefinition(GenericConnector parentConnector, ConnectorDesc.Field originalDefinition)
            {
                this.ParentConnector = parentConnector;
                this.OriginalDefinition = originalDefinition;
                this.Element = originalDefinition.Element;
                // If the formula fails to compile, DynamicFormula stays null and GetRawData falls
                // back to reading the first part directly.
                if (this.Element is ManagedReports.Elements.EMOperationElement)
                { 
                    try
                    {
                        this.DynamicFormula = DynamicCodes.DynamicMathFormula.CacheDynamicMathFormula(((ManagedReports.Elements.EMOperationElement)this.Element).ExecutableFormula);
                    }
                    catch
                    { 
                    }
                }
            }

            /// <summary>
            /// Declares every raw value of this column in the fetched rows to the label wrapper, so
            /// FetchLibelle can resolve those values when formatting.
            /// </summary>
            internal void ScanDatas(ContexteMetier context, IEnumerable<MetierData> dataList)
            {
                if (this.LibWrapper == null)
                    return;
                foreach (MetierData row in dataList)
                {
                    object elt = this.GetRawData(context, row);
                    this.LibWrapper.Declare(elt);
                }
            }


            /// <summary>
            /// Applies the field's case setting. Any setting not listed returns the text unchanged.
            /// </summary>
            private string TransformText(string originalText)
            {
                switch ( OriginalDefinition.Transformation )
                { 
                    case TextTransformation.Lowercase:
                        return originalText.ToLower();
                    case TextTransformation.UcFirst:
                        return FormatString.UcFirst(originalText);
                    case TextTransformation.UcWords:
                        return FormatString.UcWords(originalText);
                    case TextTransformation.Uppercase:
                        return originalText.ToUpper();
                   default:
                        return originalText;
                }
            }

            /// <summary>
            /// Computes a cell's value. It returns null if the user has no rights; otherwise it
            /// reads the first part directly, or evaluates the formula over all parts. With
            /// transform set, a DispatchFromTotal field is divided by the same computation done on
            /// the total row. Any exception results in null.
            /// </summary>
            public object GetRawData(ContexteMetier context, MetierData row, object indice = null, bool transform = true)
            {
                try
                {
                    //Gestion des droits sur les structures
                    if (!this.Rights)
                        return null;

                    object elt = null;
                    if (this.DynamicFormula == null)
                    {
                        if (this.Composantes.Length > 0)
                            elt = row.GetElement(this.Composantes[0].UID, this.Composantes[0].Element.SQLField.SQLField, indice);
                    }
                    else
                    {
                        // Unless the formula handles nulls itself, a missing part is replaced by
                        // the element type's transformed null value, so the formula still gets one
                        // argument per part.
                        EMOperationElement mathElement = (this.Element as EMOperationElement);
                        bool handleNull = false;
                        if (mathElement != null)
                            handleNull = mathElement.FormulaHandleNull;
                        object[] composantes = new object[Composantes.Length];
                        for (int pos = 0; pos < Composantes.Length; ++pos)
                        {
                            object element_formule = row.GetElement(this.Composantes[pos].UID, Composantes[pos].Element.SQLField.SQLField, indice);
                            if (element_formule != null || handleNull)
                                composantes[pos] = row.GetElement(this.Composantes[pos].UID, Composantes[pos].Element.SQLField.SQLField, indice);
                            else
                                composantes[pos] = DataSetLine.GetTransformedNullObject(mathElement.Type);
                        }
                        elt = DynamicFormula.Evaluate(this, composantes);
                    }
                    if (transform)
                    {
                        // Worked example: a row value of 25 and a total of 200 give 0.125. A zero
                        // total gives 0, and a missing total row or a null total value gives null.
                        // The recursive call passes transform false so the total itself is not
                        // divided.
                        if (this.OriginalDefinition.ValueRecompute == ValueTransformation.DispatchFromTotal)
                        {
                            MetierData totalRow = this.ParentConnector._TotalRow;
                            if (totalRow != null)
                            {
                                object totalValue = this.GetRawData(context, totalRow, indice, false);
                                if (totalValue != null)
                                {
                                    decimal total = Convert.ToDecimal(totalValue);
                                    if (total != 0.0M)
                                    {
                                        return Convert.ToDecimal(elt) / total;
                                    }
                                    return 0.0M;
                                }
                                elt = null;
                            }
                            else
                                elt = null;
                        }
                    }
                    return elt;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Renders the raw value as text in the user's profile culture, choosing the format
            /// from the element type. DispatchFromTotal fields are always shown as percentages.
            /// With HideWhenEmpty, a null or zero numeric value becomes an empty string; without
            /// it, null shows as zero.
            /// </summary>
            public string GetFormatedData(ContexteMetier context, MetierData row, object indice = null)
            {
                object elt = this.GetRawData(context, row, indice);
                VReport.Constantes.ElementFieldType outType = this.Element.Type;
                if (this.OriginalDefinition.ValueRecompute == ValueTransformation.DispatchFromTotal)
                {
                    outType = VReport.Constantes.ElementFieldType.Percentage;
                }

               
                string toRet = "";
                switch (outType)
                {
                    // Text values are replaced by their label. A value with no wrapper or no label
                    // found is shown as "?#" followed by the raw value.
                    case VReport.Constantes.ElementFieldType.Texte:
                        if (elt != null)
                        {
                            if (this.LibWrapper != null)
                            {
                                VReport.Configuration.ElementParameter.ElementLib lib = this.LibWrapper.FetchLibelle(context, elt);
                                if (lib != null)
                                    toRet = this.TransformText(lib.Libelle);
                                else
                                    toRet = this.TransformText("?#" + Convert.ToString(elt));
                            }
                            else
                                toRet = this.TransformText("?#" + Convert.ToString(elt));
                        }
                        break;
                    // An empty value gives no image tag; otherwise the value is placed as the id
                    // in an image URL.
                    case VReport.Constantes.ElementFieldType.RefPhoto:
                        if (elt != null)
                        {
                            toRet = elt.ToString();
                            if ( toRet != "")
                              toRet = "<img src='/core/photo?type=small&amp;isDiapo=vrai&amp;id=" + toRet + "' />";
                        }
                        break;
                    case VReport.Constantes.ElementFieldType.Percentage:
                        if (elt == null)
                        {
                            if (!this.OriginalDefinition.HideWhenEmpty)
                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:P2}", 0);
                        }
                        else
                        {
                            decimal percent = Convert.ToDecimal(elt);
                            if (percent != 0.0M || !this.OriginalDefinition.HideWhenEmpty)
                            {
                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:P2}", elt);
                            }
                        }
                        break;
                    case VReport.Constantes.ElementFieldType.Money:
                        if (elt == null)
                        {
                            if (!this.OriginalDefinition.HideWhenEmpty)
                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:F2}", 0);
                        }
                        else
                        {
                            decimal percent = Convert.ToDecimal(elt);
                            if (percent != 0.0M || !this.OriginalDefinition.HideWhenEmpty)
                            {
                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:F2}", elt);
                            }
                        }
                        break;
                    case VReport.Constantes.ElementFieldType.UnitPrice:
                    case VReport.Constantes.ElementFieldType.Multiplic:
                        if (elt == null)
                        {
                            if (!this.OriginalDefinition.HideWhenEmpty)
                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:F2}", 0);
                        }
                        else
                        {
                            decimal percent = Convert.ToDecimal(elt);
                            if (percent != 0.0M || !this.OriginalDefinition.HideWhenEmpty)
                            {

                                toRet = string.Format(context.UserParam.ProfilCulture, "{0:F2}", elt);
                            }
                        }
                        break;
                    case VReport.Constantes.ElementFieldType.Quantity:
                        if (elt == null)
                        {
                            if (!this.OriginalDefinition.HideWhenEmpty)
                                toRet = Convert.ToString(0, context.UserParam.ProfilCulture);
                        }
                        else
                        {
                            // A quantity is checked for zero as an integer, but an average is
                            // printed with two decimals because it can be fractional.
                            int n = Convert.ToInt32(elt);
                            if (n != 0 || !this.OriginalDefinition.HideWhenEmpty)
                            {
                                if (this.OriginalDefinition.DataOperation != DataOperation.Avg)
                                    toRet = Convert.ToString(elt, context.UserParam.ProfilCulture);
                                else
                                    toRet = string.Format(context.UserParam.ProfilCulture, "{0:F2}", elt);
                            }
                        }
                        break;
                    case VReport.Constantes.ElementFieldType.CodeBon:
                        if (elt != null)
                        {
                            // The low 14 bits become the first number and the remaining high bits
                            // become a six-digit zero-padded second number. For example, 16385
                            // gives "1-000001".
                            long siret = Convert.ToInt64(elt);
                            toRet = string.Format("{0}-{1:000000}", (siret & ((1 << 14) - 1)), siret >> 14);
                        }
                        else
                            toRet = "";
                        break;
                    case VReport.Constantes.ElementFieldType.Enum:
                        if ( elt != null )
                        {
                            // The value is parsed as a name or number of the element's enum type.
                            // The localised description is split on ':' or '='; the second part is
                            // used unless a short label is asked for or that part is missing or
                            // blank.
                            object enumValue = Enum.Parse(this.Element.EnumType, Convert.ToString(elt));
                            string[] enumSplittedDesc = TemplateObjet.EnumDescription.ReturnDescription(context.UserParam.ProfilCulture, enumValue).Split(new char[] { ':', '=' });
                            if (this.OriginalDefinition.ShortLibelle || enumSplittedDesc.Length < 2 || enumSplittedDesc[1].Trim() == "")
                            {
                                toRet = enumSplittedDesc[0].Trim();
                            }
                            else
                            {
                                toRet = enumSplittedDesc[1].Trim();
                            }
                        }
                        else
                            toRet = "";
                        break;
                    case VReport.Constantes.ElementFieldType.Date:
                        if (elt != null)
                        {
                            // Dates may come as DateTime, as SQL date strings or as anything
                            // Convert understands. The general "g" format is used, and " 00:00" is
                            // removed so a midnight value shows only the date.
                            DateTime date = DateTime.Now;
                            if (elt is DateTime)
                                date = (DateTime)elt;
                            else if (elt is string)
                                date = DalvaFen.StringSQL.FromSQLDateTime((string)elt);
                            else
                                date = Convert.ToDateTime(elt);
                            toRet = date.ToString("g", context.UserParam.ProfilCulture).Replace(" 00:00", "");
                        }
                        else
                            toRet = "";
                        break;
                    default:                    
                        if (elt != null)
                            toRet = this.TransformText(Convert.ToString(elt, context.UserParam.ProfilCulture));
                        break;
                }

                return toRet;

            }
        }

        /// <summary>
        /// One SQL column read for a field. UID is the key used with MetierData.GetElement, and
        /// Parent points back to the owning definition.
        /// </summary>
        public class FieldDataComposante
        { 
             public readonly string UID;
             public readonly DataOperation Operation;
             public readonly FieldDataDefinition Parent;
             public readonly int DataIndex;
             public readonly EMSQLElement Element;

             /// <summary>
             /// Copies every field from another part, so OnCreateComposante overrides can build a
             /// subclass that carries the same identity.
             /// </summary>
             public FieldDataComposante(FieldDataComposante other)
             {
                 this.UID = other.UID;
                 this.Operation = other.Operation;
                 this.DataIndex = other.DataIndex;
                 this.Element = other.Element;
                 this.Parent = other.Parent;
             }

             public FieldDataComposante(string uid, FieldDataDefinition parent, int index, EMSQLElement element, DataOperation operation)
             {
                 this.UID = uid;
                 this.Operation = operation;
                 this.Parent = parent;
                 this.DataIndex = index;
                 this.Element = element;
             }
        }

        #endregion

        #region Computed fields


        /// <summary>
        /// Champ traité par l'objet (clef de pagination / jointure)
        /// </summary>
        protected class ComputedField
        {
            public bool IsValid
            {
                get
                {
                    return (this.Element != null);
                }
            }
            public readonly EMSQLElement Element = null;

            public readonly EMSQLQuery LibQuerySelected = null;

            /// <summary>
            /// Resolves the element from the library by UID unless a custom element is given. When
            /// a label UID is given, it also picks the matching label query, if there is one.
            /// IsValid is false when the element is not an SQL element or can't be found.
            /// </summary>
            public ComputedField(EMElementLibrary library, string uid, string libuid = null, EMSQLElement customElt = null)
            {
                if (customElt == null)
                    this.Element = library[uid] as EMSQLElement;
                else
                    this.Element = customElt;
              

                if (this.Element != null)
                {
                    if (libuid != null && this.Element.SQLGetRowLibs != null)
                    {
                        foreach (EMSQLQuery q in Element.SQLGetRowLibs)
                        {
                            if (q.UID == libuid)
                            {
                                this.LibQuerySelected = q;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tri
        /// </summary>
        protected class SComputedField : ComputedField
        {
            public bool Ascending = true;
            public SComputedField(EMElementLibrary library, string uid, string libuid = null, EMSQLElement customElt = null, bool ascending = true)
                : base(library, uid, libuid, customElt)
            {
                this.Ascending = ascending;
            }
        }

        #endregion

        /// <summary>
        /// Falls back to "??" when the connector has no description.
        /// </summary>
        public override string ToString()
        {
            if (this.GlobalDefinition == null)
                return "??";
            return this.GlobalDefinition.ToString();
        }

        /// <summary>
        /// Hook that lets subclasses wrap or replace each SQL part before it is registered. The
        /// returned object's UID is the one used as the dictionary key.
        /// </summary>
        protected virtual FieldDataComposante OnCreateComposante(FieldDataComposante primaryDefinition)
        {
            return primaryDefinition;
        }

        public FieldDataDefinition GetFieldDataDefinitionFor(ConnectorDesc.Field field)
        {
            FieldDataDefinition toRet = null;
            if ( this.__DataDefinitions.TryGetValue(field.UID, out toRet) )
                return toRet;
            return null;
        }

        /// <summary>
        /// Loads the total row first if it is needed and not yet loaded. A negative start becomes
        /// 0. A len of -1 or any positive len is passed to OnFetchDatas; any other len returns an
        /// empty list without querying. After fetching, column values and all detail keys are
        /// declared to their label wrappers.
        /// </summary>
        public List<MetierData> FetchDatas(ContexteMetier context, int start = 0, int len = -1)
        {
            if (this._Totalize && !this._HaveTotalized)
            {
                this._HaveTotalized = true;
                this._TotalRow = this.OnFetchTotal(context);
            }
            if (start < 0)
                start = 0;
            if (len > 0 || len == -1)
            {
                List<MetierData> toRet = this.OnFetchDatas(context, start, len);
                foreach (FieldDataDefinition ffDef in this.__DataDefinitions.Values)
                    ffDef.ScanDatas(context, toRet);
                if (this._DetailsPK != null && this.DetailsLibWrapper != null)
                { 
                    // The detail keys are enumerated here under the same lock that other accesses
                    // take.
                    lock (this._DetailsPK)
                    {
                        foreach(object k in this._DetailsPK.Keys )
                            this.DetailsLibWrapper.Declare(k);
                    }
                }
                return toRet;
            }
            return new List<MetierData>();
        }


        /// <summary>
        /// Clears both the ordered-key cache and the declared detail keys, so the next fetch
        /// declares them again.
        /// </summary>
        protected virtual void InvalidateDetails()
        {
            if (_CacheDetailsPKOrdered != null)
                _CacheDetailsPKOrdered = null;
            if (this._DetailsPK != null)
            {
                lock (this._DetailsPK)
                {
                    this._DetailsPK.Clear();
                }
            }
      
        }
        /// <summary>
        /// Marking the total as not loaded makes the next FetchDatas query it again.
        /// </summary>
        public virtual void InvalidateCache()
        {
            this._HaveTotalized = false;
            this.InvalidateDetails();
        }



        /// <summary>
        /// Must return the aggregate row used by DispatchFromTotal fields, or null if there is
        /// none.
        /// </summary>
        protected abstract MetierData OnFetchTotal(ContexteMetier context);

        /// <summary>
        /// Must return the rows for the page. Subclasses may call DeclareDetailsKey while doing so.
        /// </summary>
        protected abstract List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len);
       
	}
}
