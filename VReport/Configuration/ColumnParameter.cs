using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using LoadResources;
using RepGestionSQL;
using logger;
using VReport.Utilitaires;
using VReport.Constantes;
using DynamicCodes;
using VReport.ReportDatas;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using TemplateObjet;

namespace VReport.Configuration
{
    /// <summary>
    /// Classe représentant un élément colonne dans le contexte d'un document imprimé
    /// </summary>
    [Serializable]
    public class ColumnParameter : VisualElementParameter, IDynamicCaller
    {
        /// <summary>
        /// Index de la column dans les données de type colonne (index, en partant de 0, de la colonne parmi toutes les colonnes)
        /// </summary>
        [NonClone]
        [XmlIgnore]
        public int DataStockIndex;

        /// <summary>
        /// Tableau des index de données pour chaque diviseur de détails
        /// </summary>
        [NonClone]
        [XmlIgnore]
        public List<object> ExDataInfosSortedKeys;

        /// <summary>
        /// Colonne de détail correspondant à la requête SQL associée à cette colonne
        /// </summary>
        public DetailParameter DetailsElement = null;

        /// <summary>
        /// Titre d'entête de la colonne
        /// </summary>
        public LocalizableString Header = new LocalizableString();

        /// <summary>
        /// Formule à appliquer à l'élément VReport.Configuration.ElementParameter.LibRequest, syntaxe VReports dérivée de la programmation SQL
        /// </summary>
        public string Formula = "";

        public bool FormulaHandleNull = false;

        /// <summary>
        /// Indique si les valeurs nulles sont à omettre dans le document imprimé - au sens le plus strict de la valeur nulle classique en programmation - pas les valeurs <>IsNull
        /// </summary>
        public bool ClearZeros = true;

        public string FixedSizeTo = null;

        /// <summary>
        /// Indique quelle opération doit subir cette colonne pour le rendu final
        /// </summary>
        public ReportRelativeOp Presentation = ReportRelativeOp.Normal;

        /// <summary>
        /// Indique si cette colonne doit ressortir dans les graphiques associés au document
        /// </summary>
        public bool ShowOnGraphics = true;

        /// <summary>
        /// Condition d'affichage - et partiellement de format pour cette colonne
        /// </summary>
        public ElementCondition ShowLineMultiColumnsCondition = new ElementCondition();

        /// <summary>
        /// Composantes agrégées utilisées pour fournire la donnée de  colonne :
        /// paramètrage unique pour relations avec les colonnes et pour les familles/groupes
        /// </summary>
        public ColumnComposanteParameter[] Composantes = null;

        [NonClone]
        [XmlIgnore]
        public List<ColumnParameter> SameDetailColumns = null;

        /// <summary>
        /// Dictionnaire (HashTable) associé à la donnee colonne associant chaque detail/critère de détail à une donnée brute et le nombre de données brutes associées à ce détail - structure dynamique (Dictionnaire).
        /// </summary>
        [NonClone]
        [XmlIgnore]
        public ExtendedInfos ExDataInfos = null;   
        
        /// <summary>
        /// Number of Data column use by this Column, Composantes effective size
        /// </summary>
        [XmlIgnore]
        public override int NbDataUsed { get { return Composantes.Length; } }

        /// <summary>
        /// Tells if we need to backup original data (for Ecart/diff calculus)
        /// </summary>
        [XmlIgnore]
        internal bool resolvedNeedOriginalData = false;

        /// <summary>
        /// Tells if we need to format it in percentage
        /// </summary>
        [XmlIgnore]
        internal bool resolvedIsPercentage = false;

        /// <summary>
        /// Formule compilée associée à la formule de la donnée colonne
        /// </summary>
        public DynamicMathFormula DynFormula = null;

        public class ExtendedInfo
        {
            /// <summary>
            /// Indexe d'une des données supplémentaires de la colonne des données
            /// </summary>
            public readonly int DataIndex;

            /// <summary>
            /// Valeur de clé de fusion pour différencier une colonne sous-données
            /// </summary>
            public readonly object MergeKey;

            public BiggestValueInfo BiggestValue;

            /// <summary>
            /// Initialise les informations supplémentaires de la colonne
            /// </summary>
            /// <param name="Index">Indexe d'une des données supplémentaires de la colonne des données</param>
            /// <param name="Data">Valeur de clé de fusion de la sous-donnée</param>
            internal ExtendedInfo(int Index, object Data)
            {
                DataIndex = Index;
                BiggestValue = null;
                MergeKey = Data;
            }
        }

        public class ExtendedInfos : HashedList<ExtendedInfo>
        {
            protected override object GetKey(ExtendedInfo item)
            {
                return item.MergeKey;
            }
        }

        public ColumnParameter()
        {
            LibFormat = InitDefaultLibFormat(Type);
        }

        /// <summary>
        /// Initialise les paramètres pour une ColonneParam
        /// </summary>
        /// <param name="Culture">Culture à utiliser pour cette colonne</param>
        /// <param name="Order">Ordre d'apparition de la colonne</param>
        /// <param name="UID">UID sur 3 caractères de la colonne</param>
        /// <param name="Title">Titre de la Colonne</param>
        /// <param name="Name">Titre secondaire de la Colonne</param>
        /// <param name="Legend">Légende de la colonne (utilisé pour la globalisation)</param>
        /// <param name="DataType">Type de données correspond</param>
        /// <param name="Agregat">Mode d'aggr&gat à appliquer aux données de type Quantité ou Money</param>
        public ColumnParameter(CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend, ElementFieldType DataType = ElementFieldType.Reference, VReportAgregatMode Agregat = VReportAgregatMode.Invariant)
            : base(Culture, Order, UID, Title, Name, Legend, DataType)
        {
            // Builds the single default composante before the format is chosen, so Type is already
            // set from DataType.
            CreateNoFormulaColumns(DataType, Agregat);
            LibFormat = InitDefaultLibFormat(Type);
        }
        /// <summary>
        /// Initialise les paramètres pour une ColonneParam
        /// </summary>
        /// <param name="Culture">Culture à utiliser pour cette colonne</param>
        /// <param name="Order">Ordre d'apparition de la colonne</param>
        /// <param name="UID">UID sur 3 caractères de la colonne</param>
        /// <param name="Title">Titre de la Colonne</param>
        /// <param name="Name">Titre secondaire de la Colonne</param>
        /// <param name="Legend">Légende de la colonne (utilisé pour la globalisation)</param>
        /// <param name="DataType">Type de données correspond</param>
        /// <param name="Agregat">Mode d'aggr&gat à appliquer aux données de type Quantité ou Money</param>
        /// <param name="LibRequest">Donnée associé, pour le soustotal elle peut être nulle.</param>
        public ColumnParameter(CultureInfo Culture, int Order, string UID, string Title, string Name, string Legend, ElementFieldType DataType, VReportAgregatMode Agregat, string LibRequest)
            : this(Culture, Order, UID, Title, Name, Legend, DataType, Agregat)
        {
            this.LibRequest = LibRequest;
            LibFormat = InitDefaultLibFormat(Type);
        }


        public void CreateNoFormulaColumns(ElementFieldType Type, VReportAgregatMode Agregat)
        {
            this.Type = Type;
            // A column without a formula always has exactly one composante; code reading
            // Composantes[0] relies on this.
            Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(Type) };
            Composantes[0].AgregatMode = Agregat;
            // The requested aggregate mode is applied first and then restricted to what the
            // composante type allows.
            Composantes[0].RestrictAgregat();
            LibFormat = InitDefaultLibFormat(this.Type);
        }


        /// <summary>
        /// Date-like and reference types default to the shortest label; every other type gets the
        /// longest.
        /// </summary>
        public static ReportLibFormat InitDefaultLibFormat(ElementFieldType Type)
        {
            switch (Type)
            {
                case Constantes.ElementFieldType.Reference:
                case Constantes.ElementFieldType.Date:
                case Constantes.ElementFieldType.Semaine:
                case Constantes.ElementFieldType.Quinzaine:
                case Constantes.ElementFieldType.Mois:
                case Constantes.ElementFieldType.Trimestre:
                    return ReportLibFormat.Shortest;
                default:
                    return ReportLibFormat.Longest;
            }
        }

        /// <summary>
        /// Returns the complete legend for this element
        /// </summary>
        /// <param name="Culture">Culture to use to render the legend</param>
        /// <returns>Complete legend for this element</returns>
        public override string GetCompleteLegend(CultureInfo Culture)
        {
            string MyLegend = "";
            VReportAgregatMode AggrMode = Composantes[0].AgregatMode;
            // List mode and formula columns show the bare name, since an "aggregate of" prefix
            // would not describe them.
            if (AggrMode == VReportAgregatMode.List || Formula != "")
            {
                MyLegend = Name[Culture];
            }
            else
            {
                MyLegend = Name[Culture];
                if (MyLegend == "")
                    MyLegend = Title[Culture];
                // Example: with mode Sum and name "CA" this gives the localized "Somme de CA"
                // form, using the enum description.
                MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} de {1}", TemplateObjet.EnumDescription.ReturnDescription(Culture, Composantes[0].AgregatMode), MyLegend);
            }


            switch (Presentation)
            {
                case ReportRelativeOp.RelativeFromLevel:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en % par rapport au niveau supérieur", MyLegend);
                    break;
                case ReportRelativeOp.RelativeFromTotal:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en % par rapport au total général", MyLegend);
                    break;
                case ReportRelativeOp.RelativeFromColumn:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en % par rapport au total de la colonne", MyLegend);
                    break;
                case ReportRelativeOp.Cumul:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en données cumulées", MyLegend);
                    break;
                case ReportRelativeOp.CumulForEachLevel:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en données cumulées par niveau", MyLegend);
                    break;
                case ReportRelativeOp.PercentageCumulFromLevel:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en % de données cumulées relatives au niveau supérieur", MyLegend);
                    break;
                case ReportRelativeOp.PercentageCumulFromTotal:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "{0} en % de données cumulées relatives au total général", MyLegend);
                    break;
                case ReportRelativeOp.EcartMoyenneFromTotal:
                    // The gap-from-mean phrasings embed the legend mid-sentence, hence the
                    // lowercase.
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "Ecart de la moyenne par rapport au total de {0}", MyLegend.ToLower());
                    break;
                case ReportRelativeOp.EcartMoyenneFromLevel:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "Ecart de la moyenne par rapport au niveau supérieur de {0}", MyLegend.ToLower());
                    break;
                case ReportRelativeOp.PercentageEcartMoyenneFromTotal:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "% d'écart de la moyenne par rapport au total de {0}", MyLegend.ToLower());
                    break;
                case ReportRelativeOp.PercentageEcartMoyenneFromLevel:
                    MyLegend = LoadResources.LoadPack.StringLangFormat(Culture, "% d'écart de la moyenne par rapport au niveau supérieur de {0}", MyLegend.ToLower());
                    break;
            }

            // A non-empty custom legend is appended in parentheses after the computed text, e.g.
            // "Somme de CA (net)".
            String Legend = this.Legend[Culture];
            if (Legend != "")
                MyLegend = MyLegend + " (" + Legend + ")";
            return MyLegend;

        }

        public Image FormatImage(object Data)
        {
            // Nulls, DBNull and the "-" placeholder produce no image.
            if (Data == null || Data is System.DBNull || (Data is string && (string)Data == "-"))
                return null;
            if (ClearZeros && Data is decimal && (decimal)Data == 0)
                return null;
            try
            {
                // Any failure while loading the photo yields no image instead of stopping the
                // render.
                return _TmpPhotoData.GetPhoto(Convert.ToString(Data));
            }
            catch
            {
                return null;
            }

        }

        public PrintableString DetailedFormat(object Data)
        {
            if (resolvedIsPercentage)
            {
                if ((Data == null) || (Data is DBNull))
                    return new PrintableString("");
                if (ClearZeros && Data is decimal && (decimal)Data == 0)
                    return new PrintableString("");
                // Only positive differences get an explicit "+"; zero and negatives print as
                // formatted. Example: 0.125 as a diff prints "+12.50 %" in the render culture's
                // percent format.
                if ((!resolvedDataAreDiff) || ((decimal)Data <= 0))
                    return new PrintableString(String.Format(RenderCulture, "{0:p2}", Data));
                else
                    return new PrintableString("+" + String.Format(RenderCulture, "{0:p2}", Data));

            }
            else
                return Format(Data);
        }

        public override PrintableString Format(Object Data)
        {
            if ((Data == null) || (Data is DBNull))
                return new PrintableString("");

            if (ClearZeros && Data is decimal && (decimal)Data == 0)
                return new PrintableString("");

            if (resolvedIsPercentage && Data is decimal)
            {
                // A detailed column shown relative to its own column total skips percent
                // formatting here and falls through to the normal formatting below.
                if (Presentation != ReportRelativeOp.RelativeFromColumn || DetailsElement == null)
                {
                    if ((!resolvedDataAreDiff) || ((decimal)Data <= 0))
                        return new PrintableString(TransformText(String.Format(RenderCulture, "{0:p2}", Data)));
                    else
                        return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:p2}", Data)));
                }
            }


            // Quantity averages use the user's decimal count instead of the base integer-style
            // formatting; a "+" marks positive differences.
            if (Composantes[0].AgregatMode == VReportAgregatMode.Average && Type == ElementFieldType.Quantity)
            {
                if (Data == null)
                    return new PrintableString("");
                else if ((!resolvedDataAreDiff) || ((decimal)Data <= 0))
                    return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
                else
                    return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
            }
            else if (Composantes[0].AgregatMode == VReportAgregatMode.List && Data is List<object>)
            {
                //Concaténation à la louche
                StringBuilder ConcatStr = new StringBuilder();
                foreach (object Item in ((List<object>)Data))
                {
                    String str = base.Format(Item).Text;
                    if (str != "")
                    {
                        // Each non-empty item is prefixed with ", "; the leading separator is cut
                        // off afterwards. Example: items 3, "", 5 give "3, 5".
                        ConcatStr.Append(", "); ConcatStr.Append(str);
                    }
                }
                // Fewer than two characters means no item produced text, so an empty string is
                // returned.
                if (ConcatStr.Length >= 2)
                    return new PrintableString(ConcatStr.ToString(2, ConcatStr.Length - 2));
                else
                    return new PrintableString("");
            }
            else
                return base.Format(Data);
        }

        internal void InitColumn(CultureInfo RenderCulture, IParamsValues UserParams, ISqlConnectionsPool SQLLink , ProgressTraitment InitTraitment, int DataIndex, int DataStockIndex)
        {

            this.DataStockIndex = DataStockIndex;
            if (DetailsElement != null)
            {
                // With details, the column's own data sits one index after the detail element's,
                // which is initialised at DataIndex.
                Init(RenderCulture, UserParams, SQLLink, InitTraitment, DataIndex + 1);
                this.ExDataInfos = new ExtendedInfos();

                DetailsElement.Init(RenderCulture, UserParams, SQLLink, InitTraitment, DataIndex);
            }
            else
            {
                Init(RenderCulture, UserParams, SQLLink, InitTraitment, DataIndex);
                // Without details, all detail-related structures are reset so values from a
                // previous initialisation cannot leak.
                ExDataInfos = null;
                ExDataInfosSortedKeys = null;
                SameDetailColumns = null;
            }

            if (Formula != "")
            {
                try
                {
                    DynFormula = DynamicMathFormula.CacheDynamicMathFormula(Formula);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddEntry(LogType.Error, new Exception(LoadPack.StringFormat("Erreur sur la formule de la donnée «{0} - {1}», les données issues de cette formule seront manquantes!", Title.ToString(), Name.ToString()), ex));
                    // A formula that fails to compile is replaced by "null" so the column yields
                    // missing values instead of aborting the report.
                    DynFormula = DynamicMathFormula.CacheDynamicMathFormula("null"); //Bloque le calcul car formule syntaxiquement incompatible
                }
            }
        }

        internal void InitBiggestValue()
        {
            foreach (ExtendedInfo ExInfo in ExDataInfos)
                ExInfo.BiggestValue = null;
        }

        internal int SearchBiggestValue(List<object> Datas, int Index)
        {
            // The main value is measured first; detail values can only raise the returned font
            // size.
            int BiggestFontSize = BiggestValue.Add(this, Datas[Index]);

            if (DetailsElement != null)
            {
                int DatasCount = Datas.Count;
                foreach (ExtendedInfo ExInfo in ExDataInfos)
                {
                    // Detail indexes outside the current line's data are skipped, as a line may
                    // carry fewer values than detail keys known.
                    if (ExInfo.DataIndex >= 0 && ExInfo.DataIndex < DatasCount)
                    {
                        if (ExInfo.BiggestValue == null)
                            ExInfo.BiggestValue = new BiggestValueInfo();
                        int BigF = ExInfo.BiggestValue.AddDetailed(this, Datas[ExInfo.DataIndex]);
                        if (BigF > BiggestFontSize)
                            BiggestFontSize = BigF;

                    }
                }

            }
            return BiggestFontSize;
        }



        public override void ResolveTitle(VReport parentReport)
        {
            // The aggregate symbol appears only for non-formula columns and when the report does
            // not disable totalisation signs.
            CompleteLocalizedTitle = ComputeCompleteTitle(RenderCulture, ElementParameter.ComputeCompleteTitle(RenderCulture, this),Formula=="" && (parentReport.Options & ReportOptions.NoColumnTotalizationSigle) == 0, Composantes[0].AgregatMode, Presentation);
        }

        /// <summary>
        /// Returns : the legend string for this element
        /// </summary>
        /// <returns>String representing tihs element as its legend</returns>
        public override string ToString()
        {
            return ComputeCompleteTitle(RenderCulture, ElementParameter.ComputeCompleteTitle(RenderCulture, this), Formula == "", Composantes[0].AgregatMode, Presentation);
        }
        /// <summary>
        /// Calcule  le titre de l'élément, sans tenir compte de l'agrégat ou d'un futur groupage de la donnée
        /// </summary>
        /// <returns>Retourne le titre de la donnée élément</returns>
        public static String GetTitleWithAgregat(CultureInfo renderCulture, Constantes.VReportAgregatMode aggrMode, String baseTitre)
        {
            // Example: Sum with "CA" gives "ΣCA"; List and other modes leave the title unchanged.
            switch (aggrMode)
            {
                case Constantes.VReportAgregatMode.Sum:
                    return 'Σ' + baseTitre;
                case Constantes.VReportAgregatMode.Average:
                    return '≈' + baseTitre;
                case Constantes.VReportAgregatMode.Maximum:
                    return '↑' + baseTitre;
                case Constantes.VReportAgregatMode.Minimum:
                    return '↓' + baseTitre;
                default:
                    return baseTitre;
            }
        }

        public static String ComputeCompleteTitle(CultureInfo renderCulture, String baseTitre, bool showAggr, Constantes.VReportAgregatMode aggrMode, ReportRelativeOp opMode)
        {
            string titre = baseTitre;

            if (showAggr)
                titre = GetTitleWithAgregat(renderCulture, aggrMode, titre);

            if (opMode == ReportRelativeOp.Normal)
                return titre;



            // The presentation prefix is added in front of the aggregate symbol, e.g.
            // RelativeFromTotal with Sum gives "%ΣCA".
            switch (opMode)
            {
                case ReportRelativeOp.RelativeFromColumn:
                    titre = "%o." + titre;
                    break;
                case ReportRelativeOp.RelativeFromLevel:
                    titre = "%n." + titre;
                    break;
                case ReportRelativeOp.RelativeFromTotal:
                    titre = "%" + titre;
                    break;
                case ReportRelativeOp.Cumul:
                    titre = "(c) " + titre;
                    break;
                case ReportRelativeOp.CumulForEachLevel:
                    titre = "(cn) " + titre;
                    break;
                case ReportRelativeOp.PercentageCumulFromLevel:
                    titre = "(%cn) " + titre;
                    break;
                case ReportRelativeOp.PercentageCumulFromTotal:
                    titre = "(%c) " + titre;
                    break;
                case ReportRelativeOp.EcartMoyenneFromTotal:
                    titre = "[+/-] " + titre;
                    break;
                case ReportRelativeOp.EcartMoyenneFromLevel:
                    titre = "(+/-) " + titre;
                    break;
                case ReportRelativeOp.PercentageEcartMoyenneFromTotal:
                    titre = "[%+/-] " + titre;
                    break;
                case ReportRelativeOp.PercentageEcartMoyenneFromLevel:
                    titre = "(%+/-) " + titre;
                    break;
            }

            return titre;
        }

        public void GenerateSortedDKeyList()
        {
            if (ExDataInfos == null) return;
            ExDataInfosSortedKeys = new List<object>();
            // Reference details are sorted by the order key the detail element supplies for each
            // merge key; other types by the merge key value itself.
            if (DetailsElement.Type == ElementFieldType.Reference)
            {
                List<object[]> SortAssistList = new List<object[]>();
                foreach (ExtendedInfo eInfo in ExDataInfos)
                    SortAssistList.Add(new object[] { eInfo.MergeKey, DetailsElement.OrderKey(eInfo.MergeKey) });
                SortAssistList.Sort(ColumnDetailsSorter);
                foreach (object[] objs in SortAssistList)
                    ExDataInfosSortedKeys.Add(objs[0]);
            }
            else
            {
                foreach (ExtendedInfo eInfo in ExDataInfos)
                    ExDataInfosSortedKeys.Add(eInfo.MergeKey);

                ExDataInfosSortedKeys.Sort(ExDataInfosComparer);
            }
        }

        private int ExDataInfosComparer(object Obj1, object Obj2)
        {
            if (Obj1 is System.DBNull)
                Obj1 = null;
            if (Obj2 is System.DBNull)
                Obj2 = null;
            // "¤" and DBNull are treated like null, so these keys all sort together before every
            // non-null key.
            if (Obj1 is string && (string)Obj1 == "¤")
                Obj1 = null;
            if (Obj2 is string && (string)Obj2 == "¤")
                Obj2 = null;
            if (Obj1 == null || Obj2 == null)
            {
                if (Obj1 == null && Obj2 != null) //Pour les doubles nulls, pas de réordonancement, on laisse les deux éléments en l'état
                    return -1;
                else if (Obj1 != null && Obj2 == null)
                    return 1;
                else
                    return 0;
            }
            else
                return ((IComparable)Obj1).CompareTo(Obj2);
        }

        private int ColumnDetailsSorter(object[] obj1, object[] obj2)
        {
            // Order keys must be mutually comparable; the cast throws otherwise.
            return ((IComparable)obj1[1]).CompareTo((IComparable)obj2[1]);
        }

        /// <summary>
        /// Operand identifier format: "UID/Presentation/AggregateMode".
        /// </summary>
        public string GetUIDForOperand()
        {
            return UID + "/" + Presentation.ToString() + "/" + Composantes[0].AgregatMode.ToString();
        }

        public Boolean IsColumnSearchedForOperandResolution(string OperandUID)
        {
            string[] UIDs = OperandUID.Split(new char[] { '/' });
            // Three-part identifiers must match UID, presentation and aggregate; anything shorter
            // is compared as a plain UID. Unknown enum names make Enum.Parse throw.
            if (UIDs.Length > 2)
            {
                if (UIDs[0] != UID)
                {
                    return false;
                }
                else
                {
                    ReportRelativeOp EscanPresent = (ReportRelativeOp)Enum.Parse(typeof(ReportRelativeOp), UIDs[1]);
                    if (EscanPresent != Presentation) return false;
                    VReportAgregatMode EscanAggr = (VReportAgregatMode)Enum.Parse(typeof(VReportAgregatMode), UIDs[2]);
                    if (EscanAggr != Composantes[0].AgregatMode) return false;
                    return true;

                }
            }
            else
                return UID == OperandUID;
        }
        /// <summary>
        /// Resolves some values accessed a lot
        /// </summary>
        internal void ResolveResolvables()
        {
            ReportRelativeOpComportementAttribute Comportement = ReportRelativeOpComportementAttribute.ReturnAttribute(Presentation);
            // Without a behaviour attribute on the presentation the resolved flags keep their
            // previous values.
            if (Comportement != null)
            {
                this.resolvedNeedOriginalData = Comportement.NeedOriginalDataBackup;
                this.resolvedIsPercentage = Comportement.IsPercentage;
                this.resolvedDataAreDiff = Comportement.IsDataDiff;
            }
        }

        /// <summary>
        /// Normal is always offered; cumulative modes only for additive types, and unit prices get
        /// just the gap and relative modes.
        /// </summary>
        public static object[] GetAvailablePresentations(Constantes.ElementFieldType type)
        {
            List<Object> ret = new List<Object>();
            ret.Add(Constantes.ReportRelativeOp.Normal);
            switch (type)
            {
                case Constantes.ElementFieldType.Money:
                case Constantes.ElementFieldType.Quantity:
                case Constantes.ElementFieldType.Percentage:
                case Constantes.ElementFieldType.Multiplic:
                    ret.Add(Constantes.ReportRelativeOp.Cumul);
                    ret.Add(Constantes.ReportRelativeOp.PercentageCumulFromTotal);
                    ret.Add(Constantes.ReportRelativeOp.CumulForEachLevel);
                    ret.Add(Constantes.ReportRelativeOp.PercentageCumulFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.EcartMoyenneFromTotal);
                    ret.Add(Constantes.ReportRelativeOp.EcartMoyenneFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.PercentageEcartMoyenneFromTotal);
                    ret.Add(Constantes.ReportRelativeOp.PercentageEcartMoyenneFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromColumn);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromTotal);
                    break;
                case Constantes.ElementFieldType.UnitPrice:
                    ret.Add(Constantes.ReportRelativeOp.EcartMoyenneFromTotal);
                    ret.Add(Constantes.ReportRelativeOp.EcartMoyenneFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.PercentageEcartMoyenneFromTotal);
                    ret.Add(Constantes.ReportRelativeOp.PercentageEcartMoyenneFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromColumn);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromLevel);
                    ret.Add(Constantes.ReportRelativeOp.RelativeFromTotal);
                    break;
            }
            return ret.ToArray();
        }



        public PrintableString GetFormatedFromResultLine(DataSetLine line)
        {
            return Format(line.ColumnsDatas[DataStockIndex]);
        }

        public Image GetImageFromResultLine(DataSetLine line)
        {
            return FormatImage(line.ColumnsDatas[DataStockIndex]);
        }
    }
}
