/*
 * Describes one report field of a given ElementFieldType and turns its raw values into display
 * text. Before formatting, the label dictionary for Reference and Enum fields must be filled.
 * LoadLibs builds it from the enum type, ConsolidateData fetches only the keys present in a
 * DataSet through SQL readers, and LoadAllRefs reads the whole label table, after which
 * ConsolidateData does nothing. A quarantine query then flags loaded labels as deleted, and
 * RefPhoto fields cache photos in a temporary store. Format, OrderKey and SearchLibelle read the
 * dictionary, let the GetLibelle event replace a label, and apply the field's culture, label
 * format and text transformation.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Data;

using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using logger;
using LoadResources;
using RepGestionSQL;

using VReport.Constantes;
using VReport.Utilitaires;
using VReport.ReportDatas;

using DataSet = VReport.ReportDatas.DataSet;

namespace VReport.Configuration
{
    /// <summary>
    /// Abstract base of report elements. The public fields are the persisted settings, and the
    /// XmlIgnore fields are rebuilt at run time by Init, the label loaders and ResolveTitle. Clone
    /// copies every field with MemberwiseClone, so a clone shares the label dictionary, photo store
    /// and event handlers of its source.
    /// </summary>
    [Serializable]
    public abstract class ElementParameter : IAutoObject, ICloneable, IComparable
    {
        #region Variables persistantes

        /// <summary>
        /// Identifier in the braced GUID form ("B" format), shown by ToString when the title is
        /// empty.
        /// </summary>
        public string UID = Guid.NewGuid().ToString("B");
        /// <summary>
        /// Localizable title, indexed by culture in IconizeOrTranslate and ComputeCompleteTitle.
        /// </summary>
        public LocalizableString Title = new LocalizableString();
        /// <summary>
        /// Set by Init. Format, SetMoneySymbole and TransformText read Comportement.TailleDecimal
        /// or pass the parameters on, so they need this set first.
        /// </summary>
        public IParamsValues UserParams = null;
        /// <summary>
        /// Selects the branch taken in Format and OrderKey, and the kind of label loading done by
        /// ConsolidateData and LoadLibs.
        /// </summary>
        public ElementFieldType Type = ElementFieldType.Texte;
        /// <summary>
        /// Applied by TransformText to almost every formatted value. The Iconize variants also
        /// change how Bool values and Enum labels are produced.
        /// </summary>
        public TextTransformations TextTransformation = TextTransformations.None;
        // Type enumeré faisant appel aux descriptions
        public Type EnumType = null;
        /// <summary>
        /// Chooses short, long or complete wording in Format and IconizeOrTranslate. For Money with
        /// no MoneyCulture, only Longest shows decimals.
        /// </summary>
        public ReportLibFormat LibFormat = ReportLibFormat.Longest;
        /// <summary>
        /// Null means amounts are shown as plain numbers. SetMoneySymbole fills it with a copy of
        /// RenderCulture that carries the symbol, and Format then uses the currency format.
        /// </summary>
        public CultureInfo MoneyCulture = null;
        /// <summary>
        /// Label query for Reference fields. It is either a SELECT returning key, order and label
        /// columns, or the {Procedure, SELECT ...} form read by ExtractTranformProc. An empty value
        /// means no labels are loaded.
        /// </summary>
        public String LibRequest = "";
        /// <summary>
        /// Quarantine query or bare table name, expanded by GetResolvedQuaRequest.
        /// </summary>
        public String QuaRequest = "";
        public Boolean DataAreDiff = false;
        /// <summary>
        /// Data column index given to Init.
        /// </summary>
        [XmlIgnore]
        [NonClone]
        public int DataIndex;
        /// <summary>
        /// Culture used for every formatted text. It defaults to LoadPack.CurrentCulture until Init
        /// replaces it.
        /// </summary>
        [XmlIgnore]
        public CultureInfo RenderCulture = LoadPack.CurrentCulture;
        [XmlIgnore]
        [NonClone]
        public BiggestValueInfo BiggestValue = null;
        /// <summary>
        /// Filled by ResolveTitle.
        /// </summary>
        [XmlIgnore]
        [NonClone]
        public String CompleteLocalizedTitle = "";
        #endregion

        #region Variables non persistantes

        /// <summary>
        /// Labels by raw key; null until LoadLibs (Enum), ConsolidateData or LoadAllRefs
        /// (Reference) builds it. Enum keys are boxed ints, and Reference keys are whatever the
        /// label query returns in its first column. Lookups therefore need the same boxed type.
        /// </summary>
        [XmlIgnore]
        [NonClone]
        private Dictionary<Object, ElementLib> __ReferencesLibs = null;
        /// <summary>
        /// Photo store created by ConsolidateData for RefPhoto fields and released by Dispose.
        /// </summary>
        [NonClone]
        [XmlIgnore]
        protected TmpPhotosFile _TmpPhotoData = null;
        /// <summary>
        /// Set by LoadAllRefs once the whole label table has loaded, so ConsolidateData returns at
        /// once instead of running a per-key query.
        /// </summary>
        [XmlIgnore]
        private Boolean _LibsAllLoaded = false;
        [XmlIgnore]
        [NonClone]
        public Object Tag = null;

        /// <summary>
        /// When true, Format prefixes positive Money, UnitPrice, Percentage, Quantity and default
        /// numeric values with "+". Zero and negative values keep their own sign.
        /// </summary>
        [XmlIgnore]
        public Boolean resolvedDataAreDiff = false;

        #endregion

        #region Constructeurs & Destructeurs

        public ElementParameter()
        {
        }

        /// <summary>
        /// The finalizer calls Dispose, so the photo store is released even when no caller disposes
        /// the element.
        /// </summary>
        ~ElementParameter()
        {
            Dispose();
        }

        /// <summary>
        /// Releases only the RefPhoto photo store; label dictionaries are left to the garbage
        /// collector.
        /// </summary>
        public void Dispose()
        {
            if (_TmpPhotoData != null)
                _TmpPhotoData.Dispose();
        }

        /// <summary>
        /// Builds an element of the given field type, with every other setting at its default.
        /// </summary>
        public ElementParameter(ElementFieldType Type)
        {
            this.Type = Type;
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// True for the five numeric types: Money, UnitPrice, Multiplic, Percentage and Quantity.
        /// </summary>
        public Boolean IsDecimal
        {
            get
            {
                if (Type == ElementFieldType.Money || Type == ElementFieldType.UnitPrice || Type == ElementFieldType.Multiplic || Type == ElementFieldType.Percentage || Type == ElementFieldType.Quantity)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Covers the same five numeric types as IsDecimal.
        /// </summary>
        public Boolean IsEvolutionComputable
        {
            get
            {
                if (Type == ElementFieldType.Money || Type == ElementFieldType.UnitPrice || Type == ElementFieldType.Multiplic || Type == ElementFieldType.Percentage || Type == ElementFieldType.Quantity)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Number of data columns the element reads. The base reads one, and overrides may report
        /// more.
        /// </summary>
        [XmlIgnore]
        public virtual int NbDataUsed
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Propriétés statiques

        /// <summary>
        /// Return a list de modes d'agrégations compatibles avec une colone de type "Type"
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public static object[] GetCompatibleAgregatModes(ElementFieldType Type)
        {
            // Each array lists the aggregation modes a column of this type may offer, and
            // Invariant is in every list. Text and dates can take Maximum and Minimum, and the
            // summable numbers add Average and Sum. UnitPrice swaps Sum for List. Types not
            // listed, such as Heure or Mois, get Invariant only.
            switch (Type)
            {
                case ElementFieldType.Reference:
                case ElementFieldType.Bool:
                case ElementFieldType.CodeBon:
                case ElementFieldType.Enum:
                    // Codes, references, booleans and enums can be listed but not summed or
                    // averaged.
                    return new object[] { VReportAgregatMode.Invariant, VReportAgregatMode.List };
                case ElementFieldType.Image:
                case ElementFieldType.RefPhoto:
                    return new object[] { VReportAgregatMode.Invariant };
                case ElementFieldType.Date:
                    return new object[] { VReportAgregatMode.Invariant, VReportAgregatMode.List, VReportAgregatMode.Maximum, VReportAgregatMode.Minimum };
                case ElementFieldType.Texte:
                    return new object[] { VReportAgregatMode.Invariant, VReportAgregatMode.List, VReportAgregatMode.Maximum, VReportAgregatMode.Minimum };
                case ElementFieldType.Money:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                case ElementFieldType.Multiplic:
                    return new object[] { VReportAgregatMode.Average, VReportAgregatMode.Invariant, VReportAgregatMode.Maximum, VReportAgregatMode.Minimum, VReportAgregatMode.Sum };
                case ElementFieldType.UnitPrice:
                    return new object[] { VReportAgregatMode.Average, VReportAgregatMode.Invariant, VReportAgregatMode.Maximum, VReportAgregatMode.Minimum, VReportAgregatMode.List };
                default:
                    return new object[] { VReportAgregatMode.Invariant };
            }
        }

        /// <summary>
        /// Return la liste des transformation de texte compatible
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public static object[] GetCompatibleTextTransformations(ElementFieldType Type, Boolean IsColumn)
        {
            // None is always first. Icon transformations appear only for Enum and Bool columns
            // (IsColumn true), EAN13 only for Texte, and EncodedPrice only for the numeric types.
            // Other types, such as Image, get None alone.
            switch (Type)
            {
                case ElementFieldType.Reference:
                case ElementFieldType.Date:
                    return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords };
                case ElementFieldType.Enum:
                    if (IsColumn)
                        return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords, TextTransformations.Iconize };
                    return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords };
                case ElementFieldType.Bool:
                    if (IsColumn)
                        return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords, TextTransformations.IconizeNo, TextTransformations.IconizeYes, TextTransformations.IconizeYesNo };
                    return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords };
                case ElementFieldType.Texte:
                    return new object[] { TextTransformations.None, TextTransformations.Upper, TextTransformations.Lower, TextTransformations.Capitalize, TextTransformations.CapitalizeAllWords, TextTransformations.EAN13 };
                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                case ElementFieldType.Multiplic:
                    return new object[] { TextTransformations.None, TextTransformations.EncodedPrice };
                default:
                    return new object[] { TextTransformations.None };
            }
        }

        #endregion

        #region Procedures statiques

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Sets the user parameters, data index and render culture before calling LoadLibs, because
        /// Enum labels are read in RenderCulture. Reference labels are not loaded here but by
        /// ConsolidateData or LoadAllRefs.
        /// </summary>
        internal virtual void Init(CultureInfo RenderCulture, IParamsValues UserParams, ISqlConnectionsPool SQLLink, ProgressTraitment InitTraitment, int DataIndex)
        {
            this.UserParams = UserParams;

            this.DataIndex = DataIndex;

            this.RenderCulture = RenderCulture;

            LoadLibs(UserParams, SQLLink, InitTraitment);
        }

        #endregion

        #region Méthodes héritées de IAutoObject

        /// <summary>
        /// Shallow copy by MemberwiseClone: reference fields such as Title, the label dictionary
        /// and the event handlers are shared with the source.
        /// </summary>
        public Object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Shows the title through LocalizableString.ToString and falls back to the UID when that
        /// is empty. The log warnings below use it to name the element.
        /// </summary>
        public override String ToString()
        {
            String UserID = Title.ToString();
            if (UserID == "") UserID = UID;
            return UserID;
        }

        /// <summary>
        /// Comparison is delegated to AutoObject.StaticCompareTo.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }

        /// <summary>
        /// Ignores the Analyse table and returns the same shallow copy as Clone().
        /// </summary>
        public object Clone(Hashtable Analyse)
        {
            return MemberwiseClone();
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Base legend: the translated generic element text. Subclasses may override it.
        /// </summary>
        public virtual string GetCompleteLegend(CultureInfo Culture)
        {
            return LoadPack.Translate("Elément d'édition");
        }

        #region Gestion des rafraichissements dynamiques

        // Special class of the delegate to trap events
        public delegate void GetLibelleHandler(ElementParameter Source, Object Data, ref ElementParameter.ElementLib Libelle);
        // Creation of the event
        public event GetLibelleHandler GetLibelle;

        #endregion

        /// <summary>
        /// Reourne une référence sur la copie chargée d'un élément de type reference
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public ElementLib SearchLibelle(object Key)
        {
            // The dictionary must be built first, by LoadLibs, ConsolidateData or LoadAllRefs. A
            // key missing from it gives null, which callers pass to GetLibelle so a handler can
            // still supply a label.
            if (__ReferencesLibs.ContainsKey(Key))
                return __ReferencesLibs[Key];
            else
                return null;
        }

        /// <summary>
        /// Return la clé de tri supposée être d'une valeur brute
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public virtual object OrderKey(object Data)
        {
            // Sort key for one raw value. A Reference sorts by the Order of its label, or by ""
            // when no label exists. An Enum sorts by its integer value, and any other type by the
            // value itself.
            switch (Type)
            {
                case ElementFieldType.Reference:
                    ElementLib lib = SearchLibelle(Data);
                    // Handlers receive the looked-up label by ref and may replace it, even when it
                    // is null.
                    if (GetLibelle != null)
                        GetLibelle(this, Data, ref lib);

                    if (lib == null)
                        return "";
                    return lib.Order;

                case ElementFieldType.Enum:
                    // Convert.ToInt32 yields the enum's underlying number, so enum values sort
                    // numerically rather than by name.
                    return Convert.ToInt32(Data);
            }
            return Data;
        }

        /// <summary>
        /// Définit le symbole monétaire utilisé pour l'affichage des montants
        /// </summary>
        /// <param name="Symbole"></param>
        public void SetMoneySymbole(string Symbole)
        {
            // An empty symbol clears MoneyCulture, so Format shows amounts as plain numbers.
            if (Symbole == "")
                MoneyCulture = null;
            else
            {
                // Skips the rebuild when the current culture already carries this symbol.
                if (MoneyCulture != null && MoneyCulture.NumberFormat.CurrencySymbol == Symbole)
                    return;

                // CultureInfo.Clone gives a writable copy, so changing the symbol and the digit
                // count leaves RenderCulture untouched. RenderCulture and UserParams must be set,
                // for example by Init, before this call.
                MoneyCulture = (CultureInfo)RenderCulture.Clone();
                MoneyCulture.NumberFormat.CurrencySymbol = Symbole.Trim();
                // Currency amounts show TailleDecimal digits; with 2, the value 1234.5 prints as
                // 1234.50 plus the symbol, with separators taken from RenderCulture.
                MoneyCulture.NumberFormat.CurrencyDecimalDigits = UserParams.Comportement.TailleDecimal;
            }
        }

        private DateTime WeekToDate(int Year, int NoSemaine)
        {
            // start at the 1st of january
            DateTime result = new DateTime(Year, 1, 1, 0, 0, 0);
            // move forward until next Monday
            for (; result.DayOfWeek != DayOfWeek.Monday; result = result.AddDays(1)) ;

            // if this day is after the 3rd of january, go back 7 days
            if (result.DayOfYear > 3)
                result = result.AddDays(-7);

            // add number of weeks
            return result.AddDays(NoSemaine * 7);
        }

        /// <summary>
        /// Lower-cases the whole string, then upper-cases its first character, so "LUNDI" gives
        /// "Lundi". An empty string is returned as is. Format uses it for day names.
        /// </summary>
        public static string UcFirst(string Donnee)
        {
            string res = Donnee.ToLower();
            if (res.Length > 0)
                res = res[0].ToString().ToUpper() + res.Substring(1);
            return res;
        }

        /// <summary>
        /// Applies TextTransformation to text that is already formatted. Upper and Lower use the
        /// string methods of the current culture, and Capitalize and CapitalizeAllWords use
        /// FormatString. EAN13 and EncodedPrice hand the text to their own formatters, and the
        /// Iconize values fall through unchanged.
        /// </summary>
        public virtual string TransformText(String Txt)
        {
            if (TextTransformation == TextTransformations.None)
                return Txt;

            switch (TextTransformation)
            {
                case TextTransformations.Capitalize:
                    return FormatString.Style(Txt);
                case TextTransformations.CapitalizeAllWords:
                    return FormatString.StylePrenom(Txt);
                case TextTransformations.EAN13:
                    return Ean13.FormatEan(Txt);
                case TextTransformations.EncodedPrice:
                    // EncodedPrice needs UserParams, since the encoding procedure receives the
                    // user parameters along with the text.
                    return DalvaFen.ProcedureFormatage.PrixAchatCode(UserParams, Txt);
                case TextTransformations.Lower:
                    return Txt.ToLower();
                case TextTransformations.Upper:
                    return Txt.ToUpper();
            }
            return Txt;
        }

        /// <summary>
        /// True for the four icon transformations. LoadLibs then stores icon names instead of
        /// descriptions for Enum labels.
        /// </summary>
        public virtual Boolean Iconized()
        {
            switch (TextTransformation)
            {
                case TextTransformations.Iconize:
                case TextTransformations.IconizeYes:
                case TextTransformations.IconizeNo:
                case TextTransformations.IconizeYesNo:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Turns a boolean into display text or an icon key. The icon modes return an icon name, or
        /// "" when nothing is drawn; IconizeYes with false gives "". Otherwise LibFormat picks the
        /// wording: Shortest gives the translated one-letter forms and Complete a sentence built
        /// from the element's name. Every other format gives the translated yes/no word, and each
        /// result passes through TransformText.
        /// </summary>
        public virtual string IconizeOrTranslate(Boolean Value)
        {
            switch (TextTransformation)
            {
                case TextTransformations.IconizeNo:
                    if (Value)
                        return "";
                    return "Annuler16";
                case TextTransformations.IconizeYes:
                    if (Value)
                        return "Coche16";
                    return "";
                case TextTransformations.IconizeYesNo:
                    if (Value)
                        return "Coche16";
                    return "Annuler16";
                default:
                    {
                        switch (LibFormat)
                        {
                            case ReportLibFormat.Shortest:
                                if (Value)
                                    return TransformText(LoadPack.Translate(RenderCulture, "O"));
                                else
                                    return TransformText(LoadPack.Translate(RenderCulture, "N"));

                            case ReportLibFormat.Complete:
                                {
                                    String name;
                                    // A VisualElementParameter is named by its Name and other
                                    // elements by their Title, both lower-cased to fit inside the
                                    // sentence.
                                    if (this is VisualElementParameter)
                                        name = ((VisualElementParameter)this).Name[RenderCulture].ToLower();
                                    else
                                        name = Title[RenderCulture].ToLower();

                                    if (Value)
                                        return TransformText(LoadPack.StringLangFormat(RenderCulture, "Est un(e) {0}", name));
                                    else
                                        return TransformText(LoadPack.StringLangFormat(RenderCulture, "N'est pas un(e) {0}", name));
                                }
                        }

                        // Reached for Longest and for any LibFormat not handled above.
                        if (Value)
                            return TransformText(LoadPack.Translate(RenderCulture, "Oui"));
                        else
                            return TransformText(LoadPack.Translate(RenderCulture, "Non"));
                    }
            }
        }

        /// <summary>
        /// Turns one raw value into printable text for this field's Type. Null and DBNull give an
        /// empty string. The marker strings "¤" and "-" are handled before the type switch, so they
        /// never reach the casts below.
        /// </summary>
        public virtual PrintableString Format(Object Data)
        {
            if (Data == null || Data is DBNull)
                return new PrintableString("");

            // "¤" is shown as the translated word "Autres", whatever the field type.
            if (Data is string && (string)Data == "¤")
                return new PrintableString(LoadPack.Translate(RenderCulture, "Autres"));

            if (Data is string && (string)Data == "-")
                return new PrintableString("-");

            switch (Type)
            {
                case ElementFieldType.Enum:
                    // Enum labels are keyed by int, so the raw value is converted first. A missing
                    // label shows "?? " followed by the raw value, for example "?? 7".
                    int EnumID = Convert.ToInt32(Data);
                    ElementLib lib = SearchLibelle(EnumID);
                    if (GetLibelle != null)
                        GetLibelle(this, EnumID, ref lib);

                    if (lib == null)
                        return new PrintableString("?? " + Data.ToString());

                    return new PrintableString(TransformText(lib.Libelle));

                case ElementFieldType.Reference:
                    // The Deleted flag set by the quarantine pass is passed to PrintableString
                    // along with the label.
                    lib = SearchLibelle(Data);
                    if (GetLibelle != null)
                        GetLibelle(this, Data, ref lib);

                    if (lib == null)
                        return new PrintableString("?? " + Data.ToString());

                    return new PrintableString(TransformText(lib.Libelle), lib.Deleted);

                case ElementFieldType.CodeBon:
                    {
                        long no_bon;
                        // A slip key that is not a packed number (the composite keys of 051's
                        // slips) takes the label its report gives it, else is shown as it is.
                        if (!long.TryParse(Convert.ToString(Data), out no_bon))
                        {
                            lib = null;
                            if (GetLibelle != null)
                                GetLibelle(this, Data, ref lib);
                            return new PrintableString(lib == null ? Data.ToString() : TransformText(lib.Libelle));
                        }
                        // A packed number holds two parts. The low 14 bits (mask 16383) are
                        // printed first, and the remaining high bits second, padded to six digits.
                        // For example, 409607 = 25 × 16384 + 7 gives "7-000025".
                        return new PrintableString(String.Format("{0}-{1:000000}", no_bon & 16383, no_bon >> 14));
                    }

                case ElementFieldType.Image:
                    // Les photos sont imprimables, mais on met le texte brut dans le PdfRow pour faire des mesures
                    // dessus. Dans le cas d'une colonne simple, pas de problème puisque la photo est prise pour
                    // la taille max de la colonne, mais dans le cas d'une colonne redimenssionnable agrandir, la
                    // mesure sera faussée par la présence des chemins complets de la photo dans la case (vu que pas prévu).
                    // D'où le fait que Format() retourne le chemin de la photo au lieu de la photo elle-même.
                    if (Data is string)
                        return new PrintableString((string)Data);

                    // Non-string values go through Convert.ToString, which uses the current
                    // culture.
                    return new PrintableString(Convert.ToString(Data));

                case ElementFieldType.Texte:
                    if (Data is string)
                        return new PrintableString(TransformText((string)Data));

                    return new PrintableString(TransformText(Convert.ToString(Data)));

                case ElementFieldType.Date:
                    // Shortest shows the short date alone. Other formats add " - " and the day
                    // name with a leading capital, such as "Lundi" in fr-FR.
                    switch (LibFormat)
                    {
                        case ReportLibFormat.Shortest:
                            return new PrintableString(TransformText(((DateTime)Data).ToString("d", RenderCulture)));
                        default:
                            return new PrintableString(TransformText(((DateTime)Data).ToString("d", RenderCulture) + " - " + UcFirst(((DateTime)Data).ToString("dddd", RenderCulture))));
                    }

                case ElementFieldType.Bool:
                    // Numbers and "True"/"False" strings are converted to bool first; a value
                    // Convert.ToBoolean cannot read throws.
                    if (!(Data is Boolean))
                        Data = Convert.ToBoolean(Data);

                    return new PrintableString(IconizeOrTranslate((Boolean)Data));

                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                    // Data must be a boxed decimal when resolvedDataAreDiff is set, since only
                    // then is the unboxing cast reached. EncodedPrice formats without decimals
                    // before encoding. Without MoneyCulture, only Longest keeps TailleDecimal
                    // digits: 12.25 with TailleDecimal 2 in en-US gives "12.25", "+12.25" in diff
                    // mode and "12" with Shortest.
                    if (!resolvedDataAreDiff || (decimal)Data <= 0)
                    {
                        if (TextTransformation == TextTransformations.EncodedPrice)
                            return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n0}", Data)));
                        else if (MoneyCulture == null)
                        {
                            if (LibFormat == ReportLibFormat.Longest)
                                return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
                            else
                                return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n0}", Data)));
                        }
                        else
                            return new PrintableString(TransformText(String.Format(MoneyCulture, "{0:c}", Data)));
                    }
                    else
                    {
                        if (TextTransformation == TextTransformations.EncodedPrice)
                            return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:n0}", Data)));
                        else if (MoneyCulture == null)
                        {
                            if (LibFormat == ReportLibFormat.Longest)
                                return new PrintableString("+" + TransformText(String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
                            else
                                return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:n0}", Data)));
                        }
                        else
                            return new PrintableString(TransformText("+" + String.Format(MoneyCulture, "{0:c}", Data)));
                    }

                case ElementFieldType.Percentage:
                    // The p2 format multiplies by 100, so 0.125 gives "12.50%" in en-US. Positive
                    // values gain "+" in diff mode.
                    if (!resolvedDataAreDiff || (decimal)Data <= 0)
                        return new PrintableString(TransformText(String.Format(RenderCulture, "{0:p2}", Data)));
                    else
                        return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:p2}", Data)));

                case ElementFieldType.Quantity:
                    // Quantities are shown without decimals, so 1234 gives "1,234" in en-US.
                    if (!resolvedDataAreDiff || (decimal)Data <= 0)
                        return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n0}", Data)));
                    else
                        return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:n0}", Data)));

                case ElementFieldType.Heure:
                    // Data is an hour from 0 to 23. A date in the current year carries it so that
                    // the culture's short time pattern applies: 14 gives "2:00 PM" in en-US and
                    // "14:00" in fr-FR.
                    DateTime heure = new DateTime(DateTime.Now.Year, 1, 1, Convert.ToInt32(Data), 0, 0);
                    return new PrintableString(TransformText(heure.ToString("t", RenderCulture)));

                case ElementFieldType.Trimestre:
                    // Expects "year-quarter" text. Quarter N makes the long form start 3 × (N − 1)
                    // months after January, so quarter 2 spans April to June. Month names come
                    // from the current thread culture, since ToString("MMMM") is given none.
                    String[] trim = ((String)Data).Split('-');
                    int NoTrim = Convert.ToInt32(trim[1].Trim());

                    switch (LibFormat)
                    {
                        case ReportLibFormat.Shortest:
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Trime. {0}/{1}", NoTrim, trim[0])));
                        default:
                            DateTime dt = new DateTime(Convert.ToInt32(trim[0].Trim()), 1, 1).AddMonths((NoTrim - 1) * 3);
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Trimestre {0}/{1} : de {2} à {3}", NoTrim, trim[0], dt.ToString("MMMM"), dt.AddMonths(2).ToString("MMMM"))));
                    }

                case ElementFieldType.Mois:
                    // Any parse or conversion failure in this case shows "inconnu" instead of
                    // throwing.
                    try
                    {
                        // String values are "year-month". Shortest swaps the parts into
                        // "month/year" as typed, and other formats print the culture's year-month
                        // pattern. A value without "-" gives "?".
                        if (Data is string)
                        {
                            String[] moi = ((String)Data).Split('-');

                            if (moi.Length > 1)
                            {
                                switch (LibFormat)
                                {
                                    case ReportLibFormat.Shortest:
                                        return new PrintableString(TransformText(moi[1] + "/" + moi[0]));
                                    default:
                                        DateTime dt = new DateTime(Convert.ToInt32(moi[0].Trim()), 1, 1).AddMonths(Convert.ToInt32(moi[1].Trim()) - 1);
                                        return new PrintableString(TransformText(dt.ToString("Y")));
                                }
                            }
                            else
                                return new PrintableString("?");
                        }
                        else
                        {
                            // Numeric values are month numbers from 1 to 12, mapped to translated
                            // short or full names; anything else gives "?".
                            switch (LibFormat)
                            {
                                case ReportLibFormat.Shortest:
                                    switch (Convert.ToInt32(Data))
                                    {
                                        case 1: return new PrintableString(LoadPack.Translate(RenderCulture, "Jan."));
                                        case 2: return new PrintableString(LoadPack.Translate(RenderCulture, "Fév."));
                                        case 3: return new PrintableString(LoadPack.Translate(RenderCulture, "Mar."));
                                        case 4: return new PrintableString(LoadPack.Translate(RenderCulture, "Avr."));
                                        case 5: return new PrintableString(LoadPack.Translate(RenderCulture, "Mai."));
                                        case 6: return new PrintableString(LoadPack.Translate(RenderCulture, "Jui."));
                                        case 7: return new PrintableString(LoadPack.Translate(RenderCulture, "Jul."));
                                        case 8: return new PrintableString(LoadPack.Translate(RenderCulture, "Aoû."));
                                        case 9: return new PrintableString(LoadPack.Translate(RenderCulture, "Sep."));
                                        case 10: return new PrintableString(LoadPack.Translate(RenderCulture, "Oct."));
                                        case 11: return new PrintableString(LoadPack.Translate(RenderCulture, "Nov."));
                                        case 12: return new PrintableString(LoadPack.Translate(RenderCulture, "Déc."));
                                        default: return new PrintableString("?");
                                    }
                                case ReportLibFormat.Longest:
                                default:
                                    switch (Convert.ToInt32(Data))
                                    {
                                        case 1: return new PrintableString(LoadPack.Translate(RenderCulture, "Janvier"));
                                        case 2: return new PrintableString(LoadPack.Translate(RenderCulture, "Févier"));
                                        case 3: return new PrintableString(LoadPack.Translate(RenderCulture, "Mars"));
                                        case 4: return new PrintableString(LoadPack.Translate(RenderCulture, "Avril"));
                                        case 5: return new PrintableString(LoadPack.Translate(RenderCulture, "Mai"));
                                        case 6: return new PrintableString(LoadPack.Translate(RenderCulture, "Juin"));
                                        case 7: return new PrintableString(LoadPack.Translate(RenderCulture, "Juillet"));
                                        case 8: return new PrintableString(LoadPack.Translate(RenderCulture, "Août"));
                                        case 9: return new PrintableString(LoadPack.Translate(RenderCulture, "Septembre"));
                                        case 10: return new PrintableString(LoadPack.Translate(RenderCulture, "Octobre"));
                                        case 11: return new PrintableString(LoadPack.Translate(RenderCulture, "Novembre"));
                                        case 12: return new PrintableString(LoadPack.Translate(RenderCulture, "Décembre"));
                                        default: return new PrintableString("?");
                                    }
                            }
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }

                case ElementFieldType.Quinzaine:
                    try
                    {
                        // Data is the SQL date text of the fortnight's first day. The end shown is
                        // 13 days later, so the range covers 14 days inclusive.
                        DateTime dt = DalvaFen.StringSQL.FromSQLDateTime((String)Data);
                        switch (LibFormat)
                        {
                            case ReportLibFormat.Shortest:
                                return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Du {0} au {1}", dt.ToString("d", RenderCulture), dt.AddDays(13).ToString("d", RenderCulture))));
                            default:
                                return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Semaines du {0} au {1}", dt.ToString("d", RenderCulture), dt.AddDays(13).ToString("d", RenderCulture))));
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }

                case ElementFieldType.Semaine:
                    try
                    {
                        // Same as Quinzaine, but the end is 6 days after the start, covering 7
                        // days.
                        DateTime dt = DalvaFen.StringSQL.FromSQLDateTime((String)Data);
                        switch (LibFormat)
                        {
                            case ReportLibFormat.Shortest:
                                return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Du {0} au {1}", dt.ToString("d", RenderCulture), dt.AddDays(6).ToString("d", RenderCulture))));
                            default:
                                return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Semaine du {0} au {1}", dt.ToString("d", RenderCulture), dt.AddDays(6).ToString("d", RenderCulture))));
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }

                case ElementFieldType.RefPhoto:
                default:
                    // RefPhoto and unlisted types print as numbers with TailleDecimal digits; the
                    // decimal cast is reached only in diff mode.
                    if (!resolvedDataAreDiff || (decimal)Data <= 0)
                        return new PrintableString(TransformText(String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
                    else
                        return new PrintableString(TransformText("+" + String.Format(RenderCulture, "{0:n" + UserParams.Comportement.TailleDecimal + "}", Data)));
            }
        }

        /// <summary>
        /// Overload without a master column: keys come from this element's own values in the
        /// DataSet.
        /// </summary>
        public void ConsolidateData(ProgressTraitment ConsolidateTraitment, IParamsValues UserParam, ISqlConnectionsPool SQLLink, DataSet Set)
        {
            ConsolidateData(ConsolidateTraitment, UserParam, SQLLink, Set, null);
        }

        /// <summary>
        /// Loads only what the values present in Set need, for the Reference and RefPhoto types;
        /// other types are left untouched. It does nothing once LoadAllRefs has loaded the full
        /// label table. With a master column, the keys come from that column's detail values
        /// instead of this element's own.
        /// </summary>
        public void ConsolidateData(ProgressTraitment ConsolidateTraitment, IParamsValues UserParam, ISqlConnectionsPool SQLLink, DataSet Set, ColumnParameter MasterColumnForDetail)
        {
            if (_LibsAllLoaded)
                return;

            switch (Type)
            {
                case ElementFieldType.Reference:
                    {
                        // The dictionary is rebuilt on each call. An empty LibRequest leaves it
                        // empty, so every label then shows as "?? value".
                        __ReferencesLibs = new Dictionary<object, ElementLib>();

                        if (LibRequest == "")
                            break;

                        List<Object> Keys = null;
                        List<Object> Values;
                        if (MasterColumnForDetail != null)
                            Values = Set.GetDifferentColumnsDetailsValues(MasterColumnForDetail);
                        else
                            Values = Set.GetDifferentValues(this);

                        if (Values != null)
                        {
                            Keys = new List<Object>();
                            foreach (Object Value in Values)
                            {
                                // Null, empty, "0", "-" and "¤" are not real keys and are left out
                                // of the WHERE lists.
                                if (Value == null)
                                    continue;

                                String StrValue = Convert.ToString(Value);
                                if (StrValue != "" && StrValue != "0" && StrValue != "-" && StrValue != "¤")
                                    Keys.Add(Value);
                            }
                        }

                        MethodInfo TransformProc;
                        String cube = LibRequest;
                        // cube becomes the inner SELECT when LibRequest uses the {Procedure,
                        // SELECT ...} form. The NotSupportedException thrown for an unknown
                        // procedure is not caught here and reaches the caller.
                        ExtractTranformProc(out TransformProc, ref cube);

                        SQLQuery[] Queries;
                        // Under 10000 keys, the query is filtered on the key column. With more
                        // keys, or when the DataSet gives no value list, the whole label table is
                        // read in one query.
                        if (Keys != null && Keys.Count < 10000)
                        {
                            // Recherche de l'expression de la clé (première colonne du select)
                            String KeyColumn = "";
                            int Depth = 0;
                            String Distinct = "select distinct";
                            // Finds the first column of the select list, whose expression becomes
                            // the key column of the WHERE. With "select distinct on (expr)", the
                            // parenthesised ON expression must be skipped first. For example,
                            // "select distinct on (a.id) a.id, a.lib from t" and "select a.id,
                            // a.lib from t" both give a.id, leading spaces aside.
                            int Start = cube.IndexOf(Distinct, 0, StringComparison.CurrentCultureIgnoreCase);

                            if (Start >= 0)
                            {
                                Start += Distinct.Length;
                                Boolean NoDistinctOn = false;

                                while (cube[Start] != '(' && Start < cube.Length)
                                {
                                    // A comma before any '(' means a plain DISTINCT with no ON
                                    // clause, so the scan restarts right after the keyword.
                                    if (cube[Start] == ',')
                                    {
                                        Start = cube.IndexOf(Distinct) + Distinct.Length;
                                        NoDistinctOn = true;
                                        break;
                                    }
                                    Start++;
                                }

                                // Depth counts nested parentheses, so an ON expression containing
                                // function calls is skipped whole.
                                if (!NoDistinctOn)
                                {
                                    // Sauter l'expression du DISTINCT ON (...)
                                    Start++;
                                    Depth = 1;
                                    while (Depth != 0 && Start < cube.Length)
                                    {
                                        switch (cube[Start])
                                        {
                                            case '(':
                                                Depth++;
                                                break;
                                            case ')':
                                                Depth--;
                                                break;
                                        }
                                        Start++;
                                    }
                                }
                            }
                            else
                                Start = cube.IndexOf("select ", 0, StringComparison.CurrentCultureIgnoreCase) + 7;

                            // Copies characters up to the first comma outside parentheses, which
                            // ends the first column.
                            Depth = 0;
                            for (int Pos = Start; Pos < cube.Length; Pos++)
                            {
                                switch (cube[Pos])
                                {
                                    case ',':
                                        if (Depth == 0)
                                            Pos = cube.Length;
                                        break;
                                    case '(':
                                        Depth++;
                                        KeyColumn += cube[Pos];
                                        break;
                                    case ')':
                                        Depth--;
                                        KeyColumn += cube[Pos];
                                        break;
                                    default:
                                        KeyColumn += cube[Pos];
                                        break;
                                }
                            }

                            // " WHERE {0}" is appended to the request, so a label query filtered
                            // here cannot carry its own WHERE or trailing clauses.
                            // GetQueriesForWhere fills {0} from KeyColumn and the keys, and may
                            // return several queries.
                            Queries = SQLQuery.GetQueriesForWhere(cube + " WHERE {0}", KeyColumn, Keys);
                        }
                        else
                            Queries = new SQLQuery[] { new SQLQuery(0, cube) };

                        if (Queries.Length > 0)
                        {
                            try
                            {
                                // The context array order (procedure, dictionary, user parameters)
                                // is the order in which LibReader_DatasTraitment reads the entries
                                // back by position.
                                SQLDirectReader LibReader = new SQLDirectReader(SQLLink, Queries);
                                LibReader.ContextData = new Object[] { TransformProc, __ReferencesLibs, UserParam };
                                LibReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LibReader_DatasTraitment);
                                LibReader.Execute(ConsolidateTraitment);
                            }
                            catch (Exception e)
                            {
                                // A failed label query is logged as a warning, and the report goes
                                // on with whatever labels were read.
                                RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()), e));
                            }

                            // Si demandé, charger également la quarantaine
                            if (!Set.Report.SkipQuarantaine)
                            {
                                try
                                {
                                    // This local shadows the QuaRequest field and holds its
                                    // resolved form.
                                    String QuaRequest = GetResolvedQuaRequest();
                                    if (QuaRequest != "")
                                    {
                                        SQLDirectReader QuaReader = new SQLDirectReader(SQLLink, QuaRequest);
                                        QuaReader.ContextData = new Object[] { __ReferencesLibs };
                                        QuaReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(QuarantaineReader_DatasTraitment);
                                        QuaReader.Execute(ConsolidateTraitment);
                                    }
                                }
                                catch (Exception e)
                                {
                                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des quarantaines pour «{0}», vous n'aurez aucun marqueur de quarantaine !", ToString()), e));
                                }
                            }
                        }
                        break;
                    }

                case ElementFieldType.RefPhoto:
                    {
                        // Photos are stored in a TmpPhotosFile, which Dispose releases.
                        _TmpPhotoData = new TmpPhotosFile(4096);

                        // DISTINCT ON keeps one row per photo sequence. The ORDER BY makes it the
                        // row with the lowest index, then the lowest photo number, among photos
                        // that have data.
                        String PhotoRequest = "SELECT DISTINCT ON (s.no_sequencephoto) s.no_sequencephoto, s.index, p.no_photo, p.data FROM listesequencephoto AS s LEFT JOIN photo AS p ON (p.no_photo = s.no_photo) WHERE p.no_photo > 0 AND p.data IS NOT NULL AND ({0}) ORDER BY s.no_sequencephoto, s.index ASC, p.no_photo ASC";

                        List<Object> PhotoKeys = new List<Object>();
                        List<Object> PhotoValues;
                        if (MasterColumnForDetail != null)
                            PhotoValues = Set.GetDifferentColumnsDetailsValues(MasterColumnForDetail);
                        else
                            PhotoValues = Set.GetDifferentValues(this);

                        // Same key filter as for labels, except that "¤" is not excluded here.
                        foreach (Object Value in PhotoValues)
                        {
                            if (Value == null)
                                continue;

                            String StrValue = Convert.ToString(Value);
                            if (StrValue != "" && StrValue != "0" && StrValue != "-")
                                PhotoKeys.Add(Value);
                        }

                        // Unlike labels, photos are always filtered by key on s.no_sequencephoto,
                        // whatever the key count.
                        SQLQuery[] PhotoQueries = SQLQuery.GetQueriesForWhere(PhotoRequest, "s.no_sequencephoto", PhotoKeys);
                        if (PhotoQueries.Length > 0)
                        {
                            try
                            {
                                // The photo store is the reader's context object and is read back
                                // by PhotosReader_DatasTraitment.
                                SQLDirectReader PhotoReader = new SQLDirectReader(SQLLink, PhotoQueries);
                                PhotoReader.ContextData = _TmpPhotoData;
                                PhotoReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(PhotosReader_DatasTraitment);
                                PhotoReader.Execute(ConsolidateTraitment);
                            }
                            catch (Exception e)
                            {
                                // A photo failure is logged as a warning and does not stop the
                                // report.
                                RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des photos pour «{0}», vous n'aurez aucune photo !", ToString()), e));
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Stores each row's sequence key (column 0) with its photo data (column 3) through
        /// StoreBased64Photo. CancelCheck is called before each row is stored.
        /// </summary>
        private void PhotosReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            TmpPhotosFile TmpPhotoData = (TmpPhotosFile)Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                TmpPhotoData.StoreBased64Photo(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(3));
            }
        }

        /// <summary>
        /// Retourne le premier champ retourné par la requête non vide.
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="Pos"></param>
        /// <returns></returns>
        public static string GetLibFromQueryResults(IDataReader Reader, int Pos)
        {
            // Scans the columns from Pos rightward and returns the first one whose trimmed text is
            // non-empty, or "" when all are blank. Columns "" and " Red " at Pos 2 and 3 give
            // "Red". Pos must be a valid column index.
            while (true)
            {
                string val = Reader.GetString(Pos);

                if (val != null)
                {
                    val = val.Trim();

                    if (val != "")
                        return val;
                }

                Pos++;

                if (!(Reader.FieldCount > Pos))
                    break;
            }
            return "";
        }

        /// <summary>
        /// A label request is either a plain "SELECT ..." or "{Procedure, SELECT ...}". In the
        /// second form the braces are removed, LibRequest is replaced by the inner query, and the
        /// named public static method of DalvaFen.ProcedureFormatage is returned.
        /// </summary>
        private void ExtractTranformProc(out MethodInfo TransformProc, ref string LibRequest)
        {
            TransformProc = null;

            // Analyser la requête, recherche du motif {Procédure, Requête}
            string cube = LibRequest.Trim().Replace("\n", "").Replace("\r", "");
            // Upper-casing only serves the SELECT test, so a lower-case "select" also counts as a
            // direct query.
            string cubeUpper = cube.ToUpper();
            // Pas de select direct : la requête est encapsulée avec une procédure de formatage
            if (cubeUpper.StartsWith("SELECT ") == false)
            {
                string AliasName = "";

                // Drops the first and last characters (the braces) and splits at the first comma
                // only, so the inner query keeps its own commas. "{Proc, SELECT id, ord, lib FROM
                // t}" gives alias "Proc" and "SELECT id, ord, lib FROM t".
                String[] t = cube.Substring(1, cube.Length - 2).Split(new char[] { ',' }, 2);
                if (t.Length == 2)
                {
                    AliasName = t[0].Trim();
                    LibRequest = t[1].Trim();
                    // GetMethod finds a public method by that exact name. LibReader_DatasTraitment
                    // invokes it as a static method with the user parameters and the label
                    // columns.
                    TransformProc = typeof(DalvaFen.ProcedureFormatage).GetMethod(AliasName);
                }

                // A text with no comma, or one naming no such method, throws NotSupportedException
                // naming the alias.
                if (TransformProc == null)
                    throw new NotSupportedException(LoadPack.StringFormat("La procédure de formatage «{0}» n'est pas supportée par cette version !", AliasName));
            }
        }

        public string GetResolvedQuaRequest()
        {
            // Empty or null means no quarantine check.
            if (QuaRequest == "" || QuaRequest == null)
                return "";

            // Line breaks become spaces, and the whole text is lower-cased, literals included. A
            // full SELECT is used as is. A bare table name such as "article" becomes SELECT
            // no_article FROM article WHERE quarantaine <> 0, so that table needs a no_<name>
            // column and a quarantaine column.
            string q = QuaRequest.Replace('\n', ' ').Replace('\r', ' ').Trim().ToLower();
            if (q.StartsWith("select "))
                return q;

            return String.Format("SELECT no_{0} FROM {0} WHERE quarantaine <> 0", q);
        }

        /// <summary>
        /// Loads the complete label table for a Reference, whatever keys the data uses; other types
        /// only get LoadLibs. On success, _LibsAllLoaded makes later ConsolidateData calls skip
        /// their per-key queries.
        /// </summary>
        public void LoadAllRefs(IParamsValues UserParam, ISqlConnectionsPool SQLLink, DataSet Set, ProgressTraitment TraitmentReader)
        {
            if (Type != ElementFieldType.Reference)
            {
                LoadLibs(UserParam, SQLLink, TraitmentReader);
                return;
            }

            __ReferencesLibs = new Dictionary<object, ElementLib>();

            if (LibRequest != "")
            {
                MethodInfo TransformProc;
                String cube;

                try
                {
                    cube = LibRequest;

                    ExtractTranformProc(out TransformProc, ref cube);

                    // No WHERE is added, so every row of the label query is read.
                    SQLDirectReader LibReader = new SQLDirectReader(SQLLink, cube);
                    LibReader.ContextData = new Object[] { TransformProc, __ReferencesLibs, UserParam };
                    LibReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LibReader_DatasTraitment);
                    LibReader.Execute(TraitmentReader);
                    // Set only after Execute returns without error, so a failed load still lets
                    // ConsolidateData retry with keys.
                    _LibsAllLoaded = true;
                }
                catch (Exception e)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()), e));
                }

                // Si demandé, charger également la quarantaine	
                if (!Set.Report.SkipQuarantaine)
                {
                    try
                    {
                        String QuaRequest = GetResolvedQuaRequest();
                        if (QuaRequest != "")
                        {
                            SQLDirectReader QuaReader = new SQLDirectReader(SQLLink, QuaRequest);
                            QuaReader.ContextData = new Object[] { __ReferencesLibs };
                            QuaReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(QuarantaineReader_DatasTraitment);
                            QuaReader.Execute(TraitmentReader);
                        }
                    }
                    catch (Exception e)
                    {
                        RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des quarantaines pour «{0}», vous n'aurez aucun marqueur de quarantaine !", ToString()), e));
                    }
                }
            }
        }

        /// <summary>
        /// Flags as deleted each loaded label whose key equals column 0 of a quarantine row; keys
        /// with no label are ignored. Keys match by Equals on the boxed values, so both queries
        /// must return the key column in the same type; a boxed int never equals a boxed long.
        /// </summary>
        private void QuarantaineReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<Object, ElementLib> LibrairieResult = (Dictionary<Object, ElementLib>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Object Key = SqlDataResult.DataReader.GetValue(0);

                if (LibrairieResult.ContainsKey(Key))
                    LibrairieResult[Key].Deleted = true;
            }
        }

        /// <summary>
        /// Only Enum fields get labels here, one per value of EnumType, keyed by its int value.
        /// Every other type leaves the dictionary as it is.
        /// </summary>
        public void LoadLibs(IParamsValues UserParam, ISqlConnectionsPool SQLLink, ProgressTraitment TraitmentReader)
        {
            if (Type == ElementFieldType.Enum)
            {
                __ReferencesLibs = new Dictionary<object, ElementLib>();
                try
                {
                    foreach (object c in Enum.GetValues(EnumType))
                    {
                        ElementLib lib = null;
                        // Iconized elements keep the icon name from EnumDescription.ReturnIcon as
                        // their label; the others get the description in RenderCulture.
                        if (Iconized())
                        {
                            // Pour ne pas avoir de soucis lors de la réimpression
                            lib = new ElementLib(c, EnumDescription.ReturnIcon(c), false);
                        }
                        else
                            lib = new ElementLib(c, EnumDescription.ReturnDescription(RenderCulture, c), false);

                        // Add throws on a repeated int value, such as two enum names sharing one
                        // number. The catch then logs a warning, and the dictionary keeps the
                        // values added before it.
                        __ReferencesLibs.Add(Convert.ToInt32(c), lib);
                    }
                }
                catch (Exception e)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.StringFormat("Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()), e));
                }
            }
        }

        /// <summary>
        /// Reads label rows laid out as key, order, then label columns. Column 0 is the key, column
        /// 1 the sort order, and from column 2 on the first non-blank column is the label.
        /// </summary>
        private void LibReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            MethodInfo TransformProc;
            Dictionary<Object, ElementLib> LibrairieResult;
            IParamsValues UserParam;
            Object Key, Libelle, Order;
            int i;

            TransformProc = (MethodInfo)Reader.ContextDatas[0];
            LibrairieResult = (Dictionary<Object, ElementLib>)Reader.ContextDatas[1];
            UserParam = (IParamsValues)Reader.ContextDatas[2];
            Object[] formatprms;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Key = SqlDataResult.DataReader.GetValue(0);
                Order = SqlDataResult.DataReader.GetValue(1);
                Libelle = GetLibFromQueryResults(SqlDataResult.DataReader, 2);

                // A null or empty-string order falls back to the label, so such rows sort
                // alphabetically by label.
                if (Order == null || (Order is string && (string)Order == ""))
                    Order = Libelle;

                if (TransformProc == null)
                {
                    // The first row for a key wins; later rows with the same key are ignored.
                    if (!LibrairieResult.ContainsKey(Key))
                        LibrairieResult.Add(Key, new ElementLib(Order, (string)Libelle));
                }
                else
                {
                    // With a procedure, every column from index 2 on is passed raw as one object
                    // array after the user parameters, and the procedure's string result becomes
                    // the label. A row (5, 'A', x, y) thus calls the procedure with UserParam and
                    // [x, y].
                    formatprms = new Object[SqlDataResult.DataReader.FieldCount - 2];
                    for (i = 0; i < formatprms.Length; i++)
                        formatprms[i] = SqlDataResult.DataReader.GetValue(2 + i);

                    if (!LibrairieResult.ContainsKey(Key))
                        LibrairieResult.Add(Key, new ElementLib(Order, (string)TransformProc.Invoke(null, new Object[] { UserParam, formatprms })));
                }
            }
        }

        #endregion

        #region Méthodes pour le diaporama

        /// <summary>
        /// Méthode de base pour la concaténation des libellés complets
        /// </summary>
        /// <param name="renderCulture"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string ComputeCompleteTitle(CultureInfo renderCulture, ElementParameter element)
        {
            // Base title text in the given culture. ResolveTitle stores it, and derived classes
            // may build a longer title.
            return element.Title[renderCulture];
        }

        /// <summary>
        /// Détermine le titre localisé de l'élément, de façon résolue, en fonction de la culture runtime
        /// </summary>
        /// <param name="ParentReport"></param>
        public virtual void ResolveTitle(VReport ParentReport)
        {
            // Uses RenderCulture, so it should run after Init has set the culture.
            CompleteLocalizedTitle = ComputeCompleteTitle(RenderCulture, this);
        }

        #endregion

        #region Classes

        /// <summary>
        /// One loaded label: the display text, the value used to sort it, and a deleted flag set by
        /// the quarantine pass and passed on to PrintableString.
        /// </summary>
        public class ElementLib
        {
            public String Libelle;
            public Object Order;
            public Boolean Deleted = false;

            public ElementLib(Object Order, String Libelle)
            {
                this.Libelle = Libelle;
                this.Order = Order;
            }

            /// <summary>
            /// Used by LoadLibs to build enum labels with an explicit deleted flag.
            /// </summary>
            public ElementLib(Object Order, String Libelle, Boolean Deleted)
                : this(Order, Libelle)
            {
                this.Deleted = Deleted;
            }

            /// <summary>
            /// Debug text such as "Red (3)": the label, then the order.
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0} ({1})", Libelle, Order);
            }

            #region Méthodes statiques

            /// <summary>
            /// Comparison for List.Sort by Order. Values that are null or not IComparable sort
            /// after all others, and two such values compare equal. The rest use CompareTo, which
            /// needs both Orders to be of comparable types; an int compared with a string throws.
            /// </summary>
            public static int Sorter(ElementLib e1, ElementLib e2)
            {
                IComparable o1 = e1.Order as IComparable;
                IComparable o2 = e2.Order as IComparable;

                if (o1 == null && o2 == null)
                    return 0;
                else if (o1 == null)
                    return 1;
                else if (o2 == null)
                    return -1;

                return o1.CompareTo(o2);
            }

            #endregion
        }

        #endregion
    }
}
