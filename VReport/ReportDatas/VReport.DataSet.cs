/*
 * Collects report rows into a tree rooted at a "TOTAL" line, then flattens that tree into an
 * ordered list of lines for display, graphs and dumps. Init copies the parent report's level,
 * detail, survey and column definitions into arrays and gives each one its position in the
 * incoming rows. AddData checks and normalizes each row before passing it to the root line, and
 * any added row drops the cached list. Linearize then prepares sorting, finalizes and relativizes
 * the tree, flattens it, applies column calculations and caches the result that Datas, the
 * enumerator, InitBiggestValues, RawDump and MakeSyntheticGraph read.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using TemplateObjet;
using logger;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using VReport.Configuration;
using VReport.Graphs.TypeDonnees;
using VReport.Graphs;
using VReport.Constantes;
using VReport.ReportDatas;
using LoadResources;

namespace VReport.ReportDatas
{
    public class DataSet : IEnumerable<DataSetLine>
    {
#region VARIABLES
        /// <summary>
        /// Largest value over all level definitions, rebuilt from scratch by each call to
        /// InitBiggestValues.
        /// </summary>
        public BiggestValueInfo BiggestReferenceValue;

        /// <summary>
        /// Number of values each row passed to AddData must hold: one per level, detail and survey,
        /// plus each column's data and one extra slot for each column with a detail element.
        /// </summary>
        internal Int32 _nbWaitedDatas = 0;
        internal Int32 _nbLevels = 0;
        internal Int32 _nbDetails = 0;
        internal Int32 _nbSurveys = 0;
        /// <summary>
        /// Number of survey and column data values only, without level, detail or extra detail
        /// slots; this is the size given to the root line.
        /// </summary>
        internal Int32 _nbDatas = 0;
        internal Int32 _nbExtendedDatas = 0;
        internal Int32 _nbAddedDataRows = 0;
        /// <summary>
        /// Used only as the initial capacity of the flattened list; Clear sets it to 1.
        /// </summary>
        internal Int32 _nbApproxRow = 0;
        /// <summary>
        /// Details come right after levels in the row layout, so Init sets this to _nbLevels.
        /// </summary>
        internal Int32 _indexDetails = 0;
        internal Int32 _indexLevels = 0;
        internal ElementParameter[] _AllsDef = null;
        internal ColumnParameter[] _ColumnsDef = null;
        internal ColumnParameter[] _DetailedColumnsDef = null;
        internal LevelParameter[] _LevelsDef = null;
        internal DetailParameter[] _DetailsDef = null;
        internal SurveyParameter[] _SurveysDef = null;

        internal VReport _parentReport = null;

        internal DataSetLine _TotalLevel = null;

        /// <summary>
        /// Flattened list built by Linearize or Resort; Clear and each added row set it back to
        /// null, so Datas is null until the next linearization.
        /// </summary>
        private List<DataSetLine> _CacheDatas = null;

        internal ProgressTraitment _ComputeTraitment = null;

        internal Boolean _HandleGT = false;

        /// <summary>
        /// Pour chaque index de donnée de la colonne, indique l'index de la vraie donnée (en fonction des colonnes
        /// déjà ajoutées)
        /// </summary>
        private readonly Dictionary<int, int> _CorrelColumnToOriginalData = new Dictionary<int,int>();

        /// <summary>
        /// Libelle de la monnaie utilisée dans le tableau
        /// </summary>
        protected string _LibelleMonnaie = "";
#endregion

        /// <summary>
        /// The constructor replaces this default before Init runs, so every element is initialised
        /// with the culture passed in.
        /// </summary>
        public System.Globalization.CultureInfo RenderCulture = LoadPack.CurrentCulture;

        public DataSet(ProgressTraitment InitTraitment, ISqlConnectionsPool SQLLink, VReport ParentReport, System.Globalization.CultureInfo CultureProvider)
        {
            RenderCulture = CultureProvider;
            // Init needs RenderCulture already set, because it passes it to each element's own
            // Init.
            Init(InitTraitment, SQLLink, ParentReport);
        }

        /// <summary>
        /// Resets the largest-value trackers of levels, columns, lines and surveys, then recomputes
        /// the reference value from the levels. It reads Datas, so it relies on Linearize or Resort
        /// having filled the cache.
        /// </summary>
        public virtual void InitBiggestValues()
        {
            foreach (LevelParameter l in _LevelsDef)
                l.BiggestValue = new BiggestValueInfo();
            foreach (ColumnParameter c in _ColumnsDef)
                c.BiggestValue = new BiggestValueInfo();

            // With LevelsOnlyInHierarchicView set, the root TOTAL line is left out, so its grand
            // totals do not count as the largest values.
            if ((_parentReport.Options & ReportOptions.LevelsOnlyInHierarchicView) > 0)
                foreach (DataSetLine l in Datas)
                    { if (l != _TotalLevel) l.InitBiggestValue(); }
            else
                foreach (DataSetLine l in Datas)
                    l.InitBiggestValue();

            foreach (SurveyParameter s in _SurveysDef)
                s.OnInitBiggestValue(this);

            // Built only after every level has refreshed its BiggestValue, so it takes the largest
            // of the new values.
            BiggestReferenceValue = new BiggestValueInfo();

            foreach (LevelParameter l in _LevelsDef)
                BiggestReferenceValue.TakeBiggest(l.BiggestValue);
        }

        /// <summary>
        /// Lets each definition consolidate its data in a fixed order: each column followed by its
        /// detail element, then levels, details and surveys. It reads the parent report's lists,
        /// not this set's reordered arrays.
        /// </summary>
        public void ConsolidateData(ProgressTraitment Traitment, IParamsValues UserParam, ISqlConnectionsPool Lieur)
        {
            foreach (ColumnParameter ColProp in (List<ColumnParameter>)_parentReport.ColumnsDesc)
            {
                ColProp.ConsolidateData(Traitment, UserParam, Lieur, this);
                if (ColProp.DetailsElement != null)
                    ColProp.DetailsElement.ConsolidateData(Traitment, UserParam, Lieur, this, ColProp);
            }
            foreach (LevelParameter LevProp in (List<LevelParameter>)_parentReport.LevelsDesc)
                LevProp.ConsolidateData(Traitment, UserParam, Lieur, this);
            foreach (DetailParameter DetProp in (List<DetailParameter>)_parentReport.DetailsDesc)
                DetProp.ConsolidateData(Traitment, UserParam, Lieur, this);
            foreach (SurveyParameter SurProp in (List<SurveyParameter>)_parentReport.SurveysDesc)
                SurProp.ConsolidateData(Traitment, UserParam, Lieur, this);
        }

        /// <summary>
        /// Rebuilds original data on the root line, flattens the tree depth-first into a new list,
        /// then runs the columns' relative calculations on that list.
        /// </summary>
        protected virtual List<DataSetLine> OnLinearize(ProgressTraitment Traitment)
        {
            List<DataSetLine> ReturnValue = new List<DataSetLine>(_nbApproxRow);
            _TotalLevel.RepopulateOriginalData();
            _TotalLevel.Linearize(ReturnValue);
            CalculColumnsAdditions(Traitment, ReturnValue);
            return ReturnValue;
        }

        /// <summary>
        /// For each column whose presentation is not Normal and that has a calculation attribute,
        /// builds the calculation and runs it either over the whole list or within each level, as
        /// the attribute's method says. Presentations without an attribute are skipped.
        /// </summary>
        private void CalculColumnsAdditions(ProgressTraitment CalculTraitment, List<DataSetLine> publishingList)
        {
            foreach (ColumnParameter col in _ColumnsDef) {
                if (col.Presentation != ReportRelativeOp.Normal) {
                    var info = DataSetCalculInfosAttribute.ReturnAttribute(col.Presentation);
                    if (info != null) {
                        var calc = info.CreateDataSetCalcul(this, col);
                        switch (info.Method) {
                            case DataSetCalculInfosAttribute.DataSetCalculMethod.FromTotal:
                                calc.CalculOnSameContext(CalculTraitment, publishingList);
                                break;
                            case DataSetCalculInfosAttribute.DataSetCalculMethod.FromLevel:
                                calc.CalculOnLevelContext(CalculTraitment, publishingList);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full rebuild. The correlation map is emptied so original data indices are given out
        /// again from 0, resolvables and sort order are prepared before finalizing, and
        /// relativizing is done before flattening so the calculations see relative values.
        /// </summary>
        public List<DataSetLine> Linearize(ProgressTraitment Traitment)
        {
            _CorrelColumnToOriginalData.Clear();

            foreach (ColumnParameter column in _ColumnsDef)
                column.ResolveResolvables();

            _ComputeTraitment = Traitment;
            PrepareDataSort();
            _TotalLevel.DataFinalize();
            DataRelativize();
            List<DataSetLine> ReturnValue = OnLinearize(Traitment);

            // Runs after flattening, so each detailed column's merge keys are complete when sorted
            // key lists are built.
            RegroupDetailedColumns();

            _CacheDatas = ReturnValue;
            return _CacheDatas;
        }

        /// <summary>
        /// Returns each extended info's merge key in list order, duplicates included.
        /// </summary>
        public List<Object> GetDifferentColumnsDetailsValues(ColumnParameter ep)
        {
            List<Object> Content = new List<Object>(ep.ExDataInfos.Count);
            foreach (ColumnParameter.ExtendedInfo ei in ep.ExDataInfos)
                Content.Add(ei.MergeKey);
            return Content;
        }

        /// <summary>
        /// Collects distinct values for one element by using them as dictionary keys. Columns are
        /// read by DataStockIndex; details and levels by their 1-based position, so the second
        /// level gives i = 2. Surveys return null, and any other element gives an empty list.
        /// </summary>
        public List<Object> GetDifferentValues(ElementParameter ep)
        {
            Dictionary<Object, Boolean> Content = new Dictionary<Object, Boolean>();
            if (ep is ColumnParameter)
                _TotalLevel.GetDifferentValuesOnColumn(((ColumnParameter)ep).DataStockIndex, Content);
            else if (ep is DetailParameter) {
                Int32 i = 0;
                foreach (DetailParameter o in _DetailsDef) {
                    i++;
                    if (o == (DetailParameter)ep)
                        break;
                }
                _TotalLevel.GetDifferentValuesOnDetail(i, Content);
            }
            else if (ep is LevelParameter) {
                Int32 i = 0;
                foreach (LevelParameter o in _LevelsDef) {
                    i++;
                    if (o == (LevelParameter)ep)
                        break;
                }
                _TotalLevel.GetDifferentValuesOnLevel(i, Content);
            }
            else if (ep is SurveyParameter) {
                return null;
            }

            List<Object> Values = new List<Object>();
            Values.AddRange(Content.Keys);
            return Values;
        }

        /// <summary>
        /// Walks the tree for relativizing only when at least one column uses a
        /// relative-from-column, from-level or from-total presentation; otherwise the tree is not
        /// touched.
        /// </summary>
        private void DataRelativize()
        {
            Boolean relativize = false;
            foreach (ColumnParameter c in _ColumnsDef)
                if (c.Presentation == ReportRelativeOp.RelativeFromColumn || c.Presentation == ReportRelativeOp.RelativeFromLevel
                    || c.Presentation == ReportRelativeOp.RelativeFromTotal) {
                    relativize = true;
                    break;
                }

            if (relativize == false)
                return;

            _TotalLevel.Relativize();
        }

        /// <summary>
        /// Each detail and level sort description prepares against this set before any flattening
        /// uses it.
        /// </summary>
        private void PrepareDataSort()
        {
            foreach (DetailParameter dp in _DetailsDef)
                dp.SortDescription.PrepareSort(this);
            foreach (LevelParameter lp in _LevelsDef)
                lp.SortDescription.PrepareSort(this);
        }

        /// <summary>
        /// Sorts again without finalizing, relativizing or regrouping detailed columns, and
        /// replaces the cache with the newly flattened list.
        /// </summary>
        public List<DataSetLine> Resort(ProgressTraitment Traitment)
        {
            _ComputeTraitment = Traitment;
            PrepareDataSort();
            _CacheDatas = OnLinearize(Traitment);
            return _CacheDatas;
        }

        /// <summary>
        /// Sets the culture on every element and resolves its title again; lines already built are
        /// not changed here.
        /// </summary>
        public void ChangeCulture(CultureInfo NewRenderCulture)
        {
            RenderCulture = NewRenderCulture;
            foreach (ElementParameter ep in _AllsDef) {
                ep.RenderCulture = NewRenderCulture;
                ep.ResolveTitle(Report);
            }
        }

        /// <summary>
        /// One line of text per cached line, so Linearize or Resort must have run first.
        /// </summary>
        public String RawDump(Boolean Format)
        {
            StringBuilder Buff = new StringBuilder();
            foreach (DataSetLine l in Datas)
                Buff.AppendLine(l.ToString(Format));

            return Buff.ToString();
        }

        /// <summary>
        /// Sorts by display order both this set's array and the parent report's column list, so
        /// later ConsolidateData and graph passes see the new order too. Levels and details below
        /// sort only the local array.
        /// </summary>
        public void ReOrganizeColumns()
        {
            List<ColumnParameter> tab = new List<ColumnParameter>(_ColumnsDef);
            tab.Sort(VisualElementParameter.SortByOrder);
            _parentReport.ColumnsDesc.Sort(VisualElementParameter.SortByOrder);
            _ColumnsDef = tab.ToArray();
        }

        public void ReOrganizeLevels()
        {
            List<LevelParameter> tab = new List<LevelParameter>(_LevelsDef);
            tab.Sort(VisualElementParameter.SortByOrder);
            _LevelsDef = tab.ToArray();
        }

        public void ReOrganizeDetails()
        {
            List<DetailParameter> tab = new List<DetailParameter>(_DetailsDef);
            tab.Sort(VisualElementParameter.SortByOrder);
            _DetailsDef = tab.ToArray();
        }

        /// <summary>
        /// Resolves operands only for active conditions: style and multi-column display conditions
        /// for columns, style and show conditions for levels and details.
        /// </summary>
        public void RefreshConditions()
        {
            foreach (ColumnParameter cp in _ColumnsDef) {
                if (cp.StyleCondition.IsActive)
                    cp.StyleCondition.ResolveOperandes(this);
                if (cp.ShowLineMultiColumnsCondition.IsActive)
                    cp.ShowLineMultiColumnsCondition.ResolveOperandes(this);
            }

            foreach (LevelParameter lp in _LevelsDef) {
                if (lp.StyleCondition.IsActive)
                    lp.StyleCondition.ResolveOperandes(this);
                if (lp.ShowCondition.IsActive)
                    lp.ShowCondition.ResolveOperandes(this);
            }

            foreach (DetailParameter dp in _DetailsDef) {
                if (dp.StyleCondition.IsActive)
                    dp.StyleCondition.ResolveOperandes(this);
                if (dp.ShowCondition.IsActive)
                    dp.ShowCondition.ResolveOperandes(this);
            }
        }

        public void ReOrganizeAll()
        {
            ReOrganizeColumns();
            ReOrganizeDetails();
            ReOrganizeLevels();
        }

        /// <summary>
        /// Builds the row layout. Levels take indices from 0, details follow, then surveys, then
        /// columns; a column with a detail element takes one extra index before its data. Example:
        /// 2 levels, 1 detail, no survey, column A with 1 value and detailed column B with 2
        /// values: A gets index 3, B gets 4, indexData ends at 7 and inDataCursor at 3.
        /// </summary>
        public void Init(ProgressTraitment InitTraitment, ISqlConnectionsPool SQLLink, VReport ParentReport)
        {
            _parentReport = ParentReport;

            // Holds every element in the same order as the layout: levels, details, surveys,
            // columns.
            _AllsDef = new ElementParameter[(
                _parentReport.LevelsDesc.Count +
                _parentReport.DetailsDesc.Count +
                _parentReport.ColumnsDesc.Count +
                _parentReport.SurveysDesc.Count
                )];
            Int32 appendix = 0;

            _nbLevels = 0;
            _LevelsDef = new LevelParameter[_parentReport.LevelsDesc.Count];
            foreach (LevelParameter lev in (List<LevelParameter>)_parentReport.LevelsDesc) {
                _LevelsDef[_nbLevels] = lev;
                _AllsDef[appendix++] = lev;
                // The level's own position is passed, and the counter is increased after the call.
                lev.Init(RenderCulture, ParentReport.UserParams, SQLLink, InitTraitment, _nbLevels++);
            }

            _nbDetails = 0;
            _DetailsDef = new DetailParameter[_parentReport.DetailsDesc.Count];
            foreach (DetailParameter det in (List<DetailParameter>)_parentReport.DetailsDesc) {
                _DetailsDef[_nbDetails] = det;
                _AllsDef[appendix++] = det;
                // Detail positions start right after the last level.
                det.Init(RenderCulture, ParentReport.UserParams, SQLLink, InitTraitment, _nbLevels + _nbDetails++);
            }

            _indexLevels = 0;
            _indexDetails = _indexLevels + _nbLevels;

            // Counts only survey and column data, giving each its offset in the root line's data
            // store.
            Int32 inDataCursor = 0;
            _nbSurveys = 0;
            _SurveysDef = new SurveyParameter[_parentReport.SurveysDesc.Count];
            foreach (SurveyParameter det in (List<SurveyParameter>)_parentReport.SurveysDesc) {
                _SurveysDef[_nbSurveys] = det;
                _AllsDef[appendix++] = det;
                det.SurveyInit(RenderCulture, ParentReport.UserParams, SQLLink, InitTraitment, _nbLevels + _nbDetails + _nbSurveys++, inDataCursor);
                inDataCursor += det.NbDataUsed;
            }

            _nbExtendedDatas = 0;
            Int32 indexColumn = 0;
            _ColumnsDef = new ColumnParameter[_parentReport.ColumnsDesc.Count];
            Int32 indexData = _nbLevels + _nbDetails + _nbSurveys;
            List<ColumnParameter> DetailedColumns = new List<ColumnParameter>();
            foreach (ColumnParameter col in (List<ColumnParameter>)_parentReport.ColumnsDesc) {
                _ColumnsDef[indexColumn++] = col;
                _AllsDef[appendix++] = col;
                col.InitColumn(RenderCulture, ParentReport.UserParams, SQLLink, InitTraitment, indexData, inDataCursor);
                if (col.DetailsElement != null) {
                    // Reserves the extra row slot for the column's detail value.
                    indexData++;
                    DetailedColumns.Add(col);
                }
                Int32 NbData = col.NbDataUsed;
                indexData += NbData;
                inDataCursor += NbData;
            }
            _DetailedColumnsDef = DetailedColumns.ToArray();

            // Conditions may refer to other elements, so they are resolved only after every
            // element has been initialised.
            RefreshConditions();

            _nbDatas = inDataCursor;
            _nbWaitedDatas = indexData;

            // Starts with an empty root line sized to _nbDatas.
            Clear();
        }

        public void Clear()
        {
            // The root line holds _nbDatas values and is labelled "TOTAL".
            _TotalLevel = new DataSetLine(this, null, 0, 0, "TOTAL", _nbDatas);
            _CacheDatas = null;
            _nbApproxRow = 1;
            _nbAddedDataRows = 0;
        }

        /// <summary>
        /// Checks the row length, normalizes values in place, counts the row, drops the cache and
        /// passes the row to the root line. The caller's array is changed, because Datas is the
        /// params array itself.
        /// </summary>
        public void AddData2(DataRelevance Mode, params Object[] Datas)
        {
            if (Datas.Length != _nbWaitedDatas)
                throw new ArgumentException(LoadPack.StringFormat("Nombre incorrect de données (Passées : {0}, nécessaires : {1} !", Datas.Length, _nbWaitedDatas));

            // In level, detail and survey slots, a string made only of "¤" is replaced by null
            // before grouping.
            for (Int32 i = 0; i < _nbLevels + _nbDetails + _nbSurveys; i++) {
                if (Datas[i] is String && (String)Datas[i] == "¤")
                    Datas[i] = null;
            }

            _nbAddedDataRows++;
            _CacheDatas = null;
            foreach (ColumnParameter c in _ColumnsDef) {
                for (Int32 i = 0; i < c.NbDataUsed; i++) {
                    Int32 Index = c.DataIndex + i;
                    // DBNull from a database reader becomes null, so null checks further on cover
                    // both.
                    if (Datas[Index] is System.DBNull)
                        Datas[Index] = null;
                    Object d = Datas[Index];
                    if (d != null) {
                        // Numeric kinds are turned into Decimal and text into string; a value that
                        // fails to convert is left as passed, and the row is still added.
                        try {
                            switch (c.Composantes[i].Type) {
                                case ElementFieldType.Money:
                                case ElementFieldType.UnitPrice:
                                case ElementFieldType.Quantity:
                                case ElementFieldType.Percentage:
                                case ElementFieldType.Multiplic:
                                    if (!(d is Decimal)) Datas[Index] = Convert.ToDecimal(d);
                                    break;
                                case ElementFieldType.Reference:
                                case ElementFieldType.CodeBon:
                                case ElementFieldType.Enum:
                                    break;
                                case ElementFieldType.Texte:
                                    if (!(d is string)) Datas[Index] = d.ToString();
                                    break;
                            }
                        }
                        catch { }
                    }
                }
            }
            _TotalLevel.AddData(Datas, Mode);
        }
        /// <summary>
        /// Adds a row as primary data.
        /// </summary>
        public void AddData(params Object[] Datas)
        {
            AddData2(DataRelevance.Primary, Datas);
        }

        /// <summary>
        /// Starts with a line graph when the first level is a date or time period, otherwise with a
        /// histogram, then lets the options switch it. With neither PrimaryCourbe nor
        /// PrimaryHistogramme set, a date level gives Ligne, histogram, then Ligne again. It needs
        /// at least one level, or the list index throws.
        /// </summary>
        public TypeGraphSerie TypeOfSyntheticGraph(ReportOptions Options)
        {
            TypeGraphSerie Ret = TypeGraphSerie.Histogramme;
            switch (((List<LevelParameter>)Report.LevelsDesc)[0].Type) {
                case ElementFieldType.Date:
                case ElementFieldType.Semaine:
                case ElementFieldType.Quinzaine:
                case ElementFieldType.Mois:
                case ElementFieldType.Trimestre:
                case ElementFieldType.Heure:
                    Ret = TypeGraphSerie.Ligne;
                    break;
            }
            if ((Options & ReportOptions.PrimaryCourbe) == 0 && Ret == TypeGraphSerie.Ligne)
                Ret = TypeGraphSerie.Histogramme;
            if ((Options & ReportOptions.PrimaryHistogramme) == 0 && Ret == TypeGraphSerie.Histogramme)
                Ret = TypeGraphSerie.Ligne;
            return Ret;
        }

        /// <summary>
        /// Builds one series per visible, graph-enabled numeric column, with one point per child of
        /// the root line, labelled by the first level's format of the child key.
        /// </summary>
        public Stat MakeSyntheticGraph(Stat StatGraph, ReportOptions Options)
        {
            // No root, no children or more than 200 children gives a new empty Stat, and the one
            // passed in is not used.
            if (MainTotalLevelLine == null || MainTotalLevelLine.Childs == null || MainTotalLevelLine.Childs.Count == 0 || MainTotalLevelLine.Childs.Count > 200)
                return new Stat();

            Stat st = StatGraph;
            if (st == null)
                st = new Stat();
    
            // EndStat in finally closes the update even on the early return below.
            st.BeginStat();
            try {
                st.Clear();
                if (this == null || MainTotalLevelLine == null)
                    return st;

                List<ColumnParameter> Products = new List<ColumnParameter>();
                foreach (ColumnParameter cp in (List<ColumnParameter>)Report.ColumnsDesc) {
                    if (cp.Visible && cp.ShowOnGraphics) {
                        cp.ResolveTitle(Report);
                        switch (cp.Type) {
                            case ElementFieldType.Money:
                            case ElementFieldType.UnitPrice:
                            case ElementFieldType.Quantity:
                            case ElementFieldType.Percentage:
                            case ElementFieldType.Multiplic:
                                Products.Add(cp);
                                break;
                        }
                    }
                }

                if (Products.Count > 0 && Report.LevelsDesc.Count > 0 && MainTotalLevelLine.Childs != null) {
                    String Format = "#0.00";
                    TypeGraphSerie Types = TypeOfSyntheticGraph(Options);

                    Dictionary<ColumnParameter, Serie> printedSeries = new Dictionary<ColumnParameter, Serie>();
                    foreach (ColumnParameter cp in Products) {
                        switch (cp.Type) {
                            case ElementFieldType.Money:
                            case ElementFieldType.UnitPrice:
                            case ElementFieldType.Multiplic:
                                Format = "#0.00";
                                break;
                            case ElementFieldType.Quantity:
                                Format = "#0";
                                break;
                        }
                        // Percentage keeps the Format left by the previous column, since the
                        // switch above does not set it.
                        foreach (DataSetLine dl in MainTotalLevelLine.Childs) {
                            String appLabel = ((List<LevelParameter>)Report.LevelsDesc)[0].Format(dl.Key).Text;
                            if (!printedSeries.ContainsKey(cp))
                                printedSeries.Add(cp, new Serie(cp.CompleteLocalizedTitle, Format, Types));

                            Object valObj = dl.ColumnsDatas[cp.DataStockIndex];
                            // A "-" placeholder is skipped, so that label has no point in the
                            // series.
                            if (valObj is String && ((String)valObj) == "-")
                                continue;
                            Decimal val = Convert.ToDecimal(valObj);

                            printedSeries[cp].Add(appLabel, val);
                        }
                    }
                    if (printedSeries.Count > 0) {
                        foreach (KeyValuePair<ColumnParameter, Serie> kvp in printedSeries)
                            st.Add(kvp.Key.Type.ToString(), kvp.Value);
                    }
                }
            }
            finally { st.EndStat(); }
            return st;
        }

        #region IEnumerable<DataSetLine> Members

        /// <summary>
        /// Both enumerators read Datas, which is null until Linearize or Resort has run;
        /// enumerating before then throws NullReferenceException.
        /// </summary>
        public IEnumerator<DataSetLine> GetEnumerator()
        {
            return Datas.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Datas.GetEnumerator();
        }

        #endregion

        public virtual List<DataSetLine> Datas
        {
            get
            {
                return _CacheDatas;
            }
        }

        public VReport Report
        {
            get { return _parentReport; }
        }

        public Int32 NbDataWaited
        {
            get { return _nbWaitedDatas; }
        }

        public Int32 NbAddedDataRows
        {
            get { return _nbAddedDataRows; }
        }

        /// <summary>
        /// Returns _nbApproxRow, which Clear sets to 1.
        /// </summary>
        public Int32 NbGeneratedRows
        {
            get { return _nbApproxRow; }
        }

        public String LibelleMonnaie
        {
            get{return _LibelleMonnaie;}
        }

        public DataSetLine MainTotalLevelLine
        {
            get { return _TotalLevel; }
        }

        public void ObtainInfos(out Int32 nbLevels, out Int32 nbDetails)
        {
            nbLevels = _nbLevels;
            nbDetails = _nbDetails;
        }

        /// <summary>
        /// Null is stored as an empty string, so LibelleMonnaie never returns null.
        /// </summary>
        public void SetLibelleMonnaie(String LibelleMonnaie)
        {
            _LibelleMonnaie = LibelleMonnaie;
            if (_LibelleMonnaie == null) _LibelleMonnaie = "";
        }

        /// <summary>
        /// Groups detailed columns that share a detail element UID. Each one lists the others in
        /// SameDetailColumns and gets their merge keys with index -1 when it lacks them. Example: X
        /// and Y share a UID, so X gets [Y] and Y gets [X]. Sorted key lists are then built for
        /// every column.
        /// </summary>
        private void RegroupDetailedColumns()
        {
            foreach (ColumnParameter c1 in _DetailedColumnsDef) {
                // Reset first so repeated linearizations do not keep stale groupings.
                c1.SameDetailColumns = null;
                foreach (ColumnParameter c2 in _DetailedColumnsDef) {
                    if (c1 != c2 && c2.DetailsElement.UID == c1.DetailsElement.UID) {
                        if (c1.SameDetailColumns == null)
                            c1.SameDetailColumns = new List<ColumnParameter>();
                        c1.SameDetailColumns.Add(c2);
                        foreach (ColumnParameter.ExtendedInfo ei in c2.ExDataInfos) {
                            if (!c1.ExDataInfos.Contains(ei)) {
                                c1.ExDataInfos.Add(new ColumnParameter.ExtendedInfo(-1, ei.MergeKey));
                            }
                        }
                    }
                }
            }
            foreach (ColumnParameter c1 in _ColumnsDef)
                c1.GenerateSortedDKeyList();
        }

        /// <summary>
        /// Ajoute une index correspondant à son index original.
        /// Retourne l'index original.
        /// </summary>
        public int AssureExistsAndGetOriginalDataIndex(int DataIndex)
        {
            // The first request for an index gets the next free number and later requests get the
            // same one. Calls with 7, 3, 7 return 0, 1, 0. Numbering starts again at each
            // Linearize, which empties the map.
            lock (_CorrelColumnToOriginalData) {
                // Regarde si l'index existe, retourne alors la vraie donnée.
                if (_CorrelColumnToOriginalData.ContainsKey(DataIndex))
                    return _CorrelColumnToOriginalData[DataIndex];
    
                // Ajout de l'index qui n'exitait pas, et retourne la nouvelle donnée.
                Int32 index = _CorrelColumnToOriginalData.Count;
                _CorrelColumnToOriginalData.Add(DataIndex, index);
                return index;
            }
        }

        /// <summary>
        /// Dit s'il existe ou non une donnée originelle correspondant à l'index passé.
        /// </summary>
        public bool OriginalDataIndexExists(int DataIndex)
        {
            // Uses the same lock as AssureExistsAndGetOriginalDataIndex, so a check is never made
            // while an add is in progress.
            lock (_CorrelColumnToOriginalData) {
                // Regarde si l'index existe.
                if (_CorrelColumnToOriginalData.ContainsKey(DataIndex))
                    return true;

                return false;
            }
        }
    }
}
